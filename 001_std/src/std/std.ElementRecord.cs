using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// A 28-byte native record; copying and destruction go through the module helpers, never
    /// through a bitwise copy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct ElementRecord
    {
        [SpecialName]
        public unsafe static void CopyConstruct(ElementRecord* This, ElementRecord* other)
        {
            Module1.ConstructStdString(This, other);
        }

        [SpecialName]
        public unsafe static void Destruct(ElementRecord* This)
        {
            Module1.DestroyElement(This);
        }
    }
}
