using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 116)]
[NativeCppClass]
internal struct CIniFile
{
    /// <summary>
    /// A section: three string vectors of 24 bytes at 0, 24 and 48.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [NativeCppClass]
    internal struct section
    {
    }
}
