using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// ATL's CString, a 4-byte slot (stubs/CString.cs). Copies must go through ConstructStringHandle and release through DestroyStringHandle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    internal struct CStringT
    {
        [SpecialName]
        public unsafe static void CopyConstruct(CStringT* This, CStringT* other)
        {
            Module1.ConstructStringHandle(This, other);
        }

        [SpecialName]
        public unsafe static void Destruct(CStringT* This)
        {
            Module1.DestroyStringHandle(This);
        }
    }
}
