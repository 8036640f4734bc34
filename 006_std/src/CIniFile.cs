/*
 * Declares a 116-byte native struct with a nested 72-byte section struct. The section's Release
 * passes its own pointer to Module1.DestroySection to tear it down.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 116)]
[UnsafeValueType]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal unsafe struct CIniFile
{
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(65)]
    internal struct section
    {
        [SpecialName]
        public static void Release(section* self)
        {
            Module1.DestroySection(self);
        }
    }
}
