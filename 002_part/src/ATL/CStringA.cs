using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// CStringA: a 4-byte slot with a pointer to its text (the stand-in in stubs/CString.cs).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CStringA
    {
    }

    /// <summary>
    /// CSimpleStringA: the same slot, seen through the base class.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CSimpleStringA
    {
    }
}
