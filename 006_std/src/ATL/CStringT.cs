using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace ATL
{
    /// <summary>
    /// The CString: a 4-byte native wrapper around one text buffer. Copies and releases go through
    /// Module1 to keep its ownership consistent.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    internal unsafe struct CStringT
    {
        [SpecialName]
        public static void CopyFrom(CStringT* self, CStringT* other)
        {
            // Copies other into self through the native copy routine rather than as raw bytes.
            Module1.CopyStringHandle(self, other);
        }
        [SpecialName]
        public static void Release(CStringT* self)
        {
            Module1.DestroyStringHandle(self);
        }
    }
}
