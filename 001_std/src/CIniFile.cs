/*
 * Declares opaque layouts for a 116-byte INI file object and its nested 72-byte section;
 * destroying a section is delegated to DestroyIniSection.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 116)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
[UnsafeValueType]
internal struct CIniFile
{
  [StructLayout(LayoutKind.Sequential, Size = 72)]
  [NativeCppClass]
  [DebugInfoInPDB]
  [MiscellaneousBits(65)]
  internal struct section
  {
    [SpecialName]
    public static unsafe void Destruct(section* This) => Module1.DestroyIniSection(This);
  }
}
