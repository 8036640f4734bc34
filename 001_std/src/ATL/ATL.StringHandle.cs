using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// A 4-byte native string handle. Copies must go through ConstructStringHandle and release through DestroyStringHandle.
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
            Module1.ConstructStringHandle(This, other);
        }

        [SpecialName]
        public unsafe static void Destruct(StringHandle* This)
        {
            Module1.DestroyStringHandle(This);
        }
    }
}
