using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// A 4-byte native string handle. Copies must go through bmw and release through bmx.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    internal struct StringHandle
    {
        [SpecialName]
        public unsafe static void CopyConstruct(StringHandle* This, StringHandle* other)
        {
            Module1.bmw(This, other);
        }

        [SpecialName]
        public unsafe static void Destruct(StringHandle* This)
        {
            Module1.bmx(This);
        }
    }
}
