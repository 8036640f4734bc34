using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// A vector of 28-byte records (std::strings): allocator at 8, begin at 12, end at 16,
    /// capacity end at 20.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct RecordVector
    {
    }

    /// <summary>
    /// A vector of 72-byte sections, laid out as RecordVector.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct SectionVector
    {
    }

    /// <summary>
    /// A buffer pointer at 0, freed as a whole.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct RecordBuffer
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct SectionBuffer
    {
    }

    /// <summary>
    /// A checked iterator into a RecordVector: its container at 0 and its position at 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct RecordIterator
    {
    }

    [NativeCppClass]
    internal struct forward_iterator_tag
    {
    }

    [NativeCppClass]
    internal struct _Nonscalar_ptr_iterator_tag
    {
    }

    [NativeCppClass]
    internal struct _Range_checked_iterator_tag
    {
    }
}
