using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal unsafe struct CopyOnlyValue
    {
        /// <summary>
        /// An empty copy is enough here because the value has no state to duplicate.
        /// </summary>
        [SpecialName]
        public static void CopyFrom(CopyOnlyValue* e, CopyOnlyValue* f)
        {
        }
    }
    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    internal unsafe struct CopyOnlyHandle
    {
        /// <summary>
        /// The body is empty, so copying transfers nothing. The handle is not duplicated.
        /// </summary>
        [SpecialName]
        public static void CopyFrom(CopyOnlyHandle* e, CopyOnlyHandle* f)
        {
        }
    }
}
