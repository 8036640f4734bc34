using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
    /// <summary>The allocator of a vector of strings.</summary>
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal unsafe struct StringAllocator
    {
        /// <summary>
        /// An empty copy is enough here because the value has no state to duplicate.
        /// </summary>
        [SpecialName]
        public static void CopyFrom(StringAllocator* self, StringAllocator* other)
        {
        }
    }
    /// <summary>The allocator of a vector of CIniFile sections.</summary>
    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    internal unsafe struct SectionAllocator
    {
        /// <summary>
        /// The body is empty, so copying transfers nothing: the allocator has no state.
        /// </summary>
        [SpecialName]
        public static void CopyFrom(SectionAllocator* self, SectionAllocator* other)
        {
        }
    }
}
