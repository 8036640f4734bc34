using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace std
{
    /// <summary>The allocator of a vector of CIniFile::section: it has no state.</summary>
    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    internal struct SectionAllocator
    {
        /// <summary>
        /// An empty copy constructor, so copying leaves This untouched.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyConstruct(SectionAllocator* This, SectionAllocator* other)
        {
        }
    }
}
