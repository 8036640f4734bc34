using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace std
{
    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    internal struct StringHeader
    {
        /// <summary>
        /// An empty copy constructor, so copying leaves This untouched.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyConstruct(StringHeader* This, StringHeader* other)
        {
        }
    }
}
