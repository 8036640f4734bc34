using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace ATL
{
    /// <summary>
    /// A 4-byte native wrapper around one handle. Copies and releases go through Module1 to keep
    /// its ownership consistent.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    internal unsafe struct HandleWrapper
    {
        [SpecialName]
        public static void CopyFrom(HandleWrapper* e, HandleWrapper* f)
        {
            // Copies f into e through the native copy routine rather than as raw bytes.
            Module1.CopyStringHandle(e, f);
        }
        [SpecialName]
        public static void Release(HandleWrapper* e)
        {
            Module1.DestroyStringHandle(e);
        }
    }
}
