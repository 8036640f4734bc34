using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std
{
    /// <summary>
    /// Native block of 28 bytes. Copying and releasing go through Module1 so the native ownership
    /// rules apply.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [UnsafeValueType]
    [DebugInfoInPDB]
    internal unsafe struct ResourceBlock
    {
        [SpecialName]
        public static void CopyFrom(ResourceBlock* e, ResourceBlock* f)
        {
            // Copies f into e. e must point to storage of the full 28-byte size.
            Module1.CopyElement(e, f);
        }
        [SpecialName]
        public static void Release(ResourceBlock* e)
        {
            Module1.DestroyElement(e);
        }
    }
}
