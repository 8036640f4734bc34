using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(64)]
internal struct ResourceGuard
{
    /// <summary>
    /// An 8-byte native object; destroying it calls DestroyResourceGuard.
    /// </summary>
    [SpecialName]
    public unsafe static void Destruct(ResourceGuard* This)
    {
        Module1.DestroyResourceGuard(This);
    }
}
