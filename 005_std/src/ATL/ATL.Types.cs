using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// A list of 8-byte instructions: buffer at 4, count at 8, and state in the ints up to 28.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct InstructionList
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal struct INSTRUCTION
        {
        }
    }

    [NativeCppClass]
    internal struct MatchList
    {
        [NativeCppClass]
        internal struct MatchGroup
        {
        }
    }

    /// <summary>
    /// A pointer that the holder releases.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ReferenceHandle
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ReferenceHandleAlt
    {
    }

    /// <summary>
    /// An array: buffer at 0, size at 4, capacity at 8, grow-by at 12; 4-byte pointer elements.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct PointerArray
    {
    }

    /// <summary>
    /// The same array with 8-byte instruction elements.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct InstructionArray
    {
    }

    /// <summary>
    /// A CString slot read as its characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CharData
    {
    }
}
