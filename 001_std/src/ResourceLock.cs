using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
internal struct ResourceLock
{
    /// <summary>
    /// An 8-byte native object; destroying it calls DestroyResourceLock.
    /// </summary>
    [SpecialName]
    public unsafe static void Destruct(ResourceLock* This)
    {
        Module1.DestroyResourceLock(This);
    }
}
