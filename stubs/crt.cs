// Stand-in for the C runtime's heap and checks that the parts call (operator new/delete,
// _invalid_parameter_noinfo). Memory lives on the native heap, so its pointers fit the parts'
// 4-byte slots on the 32-bit runtime.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
  /// <summary>operator new: size bytes on the native heap; failure throws as std::bad_alloc does.</summary>
  internal static unsafe void* @new(uint size) => (void*) Marshal.AllocHGlobal((int) Math.Max(size, 1U));

  /// <summary>operator delete: frees what @new gave; a null pointer is ignored.</summary>
  internal static unsafe void delete(void* p)
  {
    if ((IntPtr) p != IntPtr.Zero)
      Marshal.FreeHGlobal((IntPtr) p);
  }

  /// <summary>The checked iterators' report of a bad index or range: the program stops here.</summary>
  internal static void _invalid_parameter_noinfo() => throw new ArgumentException("Invalid parameter passed to C runtime function.");
}
