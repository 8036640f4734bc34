using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// std::string, 28 bytes (stubs/StdString.cs); copying and destruction go through the module helpers, never
    /// through a bitwise copy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct basic_string
    {
        [SpecialName]
        public unsafe static void CopyConstruct(basic_string* This, basic_string* other)
        {
            Module1.ConstructStdString(This, other);
        }

        [SpecialName]
        public unsafe static void Destruct(basic_string* This)
        {
            Module1.DestroyElement(This);
        }
    }
}
