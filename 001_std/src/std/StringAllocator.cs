using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace std
{
    /// <summary>The allocator of a vector of std::string: it has no state.</summary>
    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    internal struct StringAllocator
    {
        /// <summary>
        /// An empty copy constructor, so copying leaves This untouched.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyConstruct(StringAllocator* This, StringAllocator* other)
        {
        }
    }
}
