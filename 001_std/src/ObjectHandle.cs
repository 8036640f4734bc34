using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
[NativeCppClass]
internal struct ObjectHandle
{
  /// <summary>
  /// An 8-byte native object; destroying it calls DestroyObjectHandle.
  /// </summary>
  [SpecialName]
  public static unsafe void Destruct(ObjectHandle* This) => Module1.DestroyObjectHandle(This);
}
