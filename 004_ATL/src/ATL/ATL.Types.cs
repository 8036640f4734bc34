using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>CTime: a 64-bit time_t.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CTime
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CTimeSpan
    {
    }

    /// <summary>CStringT's base, whose GetString, IsEmpty and Empty the code calls.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CSimpleStringT
    {
    }

    /// <summary>A CAtlArray: data 0, count 4, size 8, grow step 12.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct InstructionBuffer
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct PointerBuffer
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct Disassembler
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        internal struct INSTRUCTION
        {
        }
    }
}
