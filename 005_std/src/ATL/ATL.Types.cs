using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// The regular expression: its CAtlArray of 8-byte instructions at 4 (buffer at 4, count at
    /// 8), and its state in the ints up to 28.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct CAtlRegExp
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal struct INSTRUCTION
        {
        }
    }

    [NativeCppClass]
    internal struct CAtlREMatchContext
    {
        [NativeCppClass]
        internal struct MatchGroup
        {
        }
    }

    /// <summary>
    /// CAutoVectorPtr&lt;void*&gt;: a pointer to an array that Free deletes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CAutoVectorPtrOfPointers
    {
    }

    /// <summary>
    /// CAutoVectorPtr&lt;CAtlREMatchContext::MatchGroup&gt;, the match context's groups.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CAutoVectorPtrOfMatchGroups
    {
    }

    /// <summary>
    /// CAtlArray&lt;void*&gt;: buffer at 0, size at 4, capacity at 8, grow-by at 12; 4-byte
    /// pointer elements.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct CAtlArrayOfPointers
    {
    }

    /// <summary>
    /// CAtlArray&lt;CAtlRegExp::INSTRUCTION&gt;: the same array with 8-byte instruction elements.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct CAtlArrayOfInstructions
    {
    }

    /// <summary>
    /// CStringT's base, whose GetString the phone check calls.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CSimpleStringT
    {
    }
}
