using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// std::string: buffer at 4, length at 20, capacity at 24 (the stand-in in stubs/StdString.cs).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal struct basic_string
    {
    }

    /// <summary>
    /// std::logic_error: its message, a std::string, at 12.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [NativeCppClass]
    internal struct logic_error
    {
    }

    /// <summary>
    /// A vector of 28-byte strings: iterator proxy at 0, allocator at 8, begin at 12, end at 16,
    /// capacity end at 20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct StringVector
    {
    }

    /// <summary>
    /// A vector of 72-byte sections, laid out as StringVector.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct SectionVector
    {
    }

    /// <summary>
    /// The vectors' base: the iterator proxy pointer at 0.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct StringVectorVal
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct SectionVectorVal
    {
    }

    /// <summary>
    /// A checked const iterator: its container at 0, the element pointer at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct StringVectorConstIterator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct SectionVectorConstIterator
    {
    }

    [NativeCppClass]
    internal struct StringAllocator
    {
    }

    [NativeCppClass]
    internal struct SectionAllocator
    {
    }
}
