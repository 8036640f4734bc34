using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std
{
    /// <summary>
    /// A std::string, a native block of 28 bytes. Copying and releasing go through Module1 so the
    /// native ownership rules apply.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [UnsafeValueType]
    [DebugInfoInPDB]
    internal unsafe struct basic_string
    {
        [SpecialName]
        public static void CopyFrom(basic_string* self, basic_string* other)
        {
            // Copies other into self. self must point to storage of the full 28-byte size.
            Module1.CopyElement(self, other);
        }
        [SpecialName]
        public static void Release(basic_string* self)
        {
            Module1.DestroyElement(self);
        }
    }
}
