// Stand-in for ATL/MFC's CString (CStringT<char>) as the parts hold it: a 4-byte slot with a
// pointer to a NUL-terminated ANSI buffer on the native heap; 0 is the empty string. Slots are
// taken as void*, so each part's own name for the type passes.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
  /// <summary>The text of a CString slot.</summary>
  internal static unsafe string GetStringText(void* slot) => Marshal.PtrToStringAnsi(*(IntPtr*) slot) ?? "";

  /// <summary>Replaces the slot's buffer with a copy of text.</summary>
  internal static unsafe void SetStringText(void* slot, string text)
  {
    IntPtr old = *(IntPtr*) slot;
    *(IntPtr*) slot = string.IsNullOrEmpty(text) ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(text);
    if (old != IntPtr.Zero)
      Marshal.FreeHGlobal(old);
  }

  /// <summary>CString::operator=(const CString&amp;); assigning a string to itself keeps it.</summary>
  internal static unsafe void* CopyStringHandle(void* e, void* other)
  {
    if ((IntPtr) e != (IntPtr) other)
      Module1.SetStringText(e, Module1.GetStringText(other));
    return e;
  }

  /// <summary>CString::operator=(LPCSTR), the characters' address given as a number.</summary>
  internal static unsafe void* CopyStringHandle(void* e, int psz)
  {
    Module1.SetStringText(e, Marshal.PtrToStringAnsi((IntPtr) psz));
    return e;
  }

  /// <summary>CString's copy constructor: the new slot gets its own copy.</summary>
  internal static unsafe void ConstructStringHandle(void* e, void* other)
  {
    *(IntPtr*) e = IntPtr.Zero;
    Module1.SetStringText(e, Module1.GetStringText(other));
  }

  /// <summary>CString's destructor: frees the buffer and leaves the slot empty.</summary>
  internal static unsafe void DestroyStringHandle(void* e) => Module1.SetStringText(e, null);

  /// <summary>CSimpleStringT::Empty.</summary>
  internal static unsafe void EmptyString(void* slot) => Module1.SetStringText(slot, null);

  /// <summary>CSimpleStringT::IsEmpty.</summary>
  internal static unsafe bool IsStringEmpty(void* slot) => Module1.GetStringText(slot).Length == 0;

  private static IntPtr s_emptyString;

  /// <summary>CSimpleStringT::GetString: the slot's buffer; an empty string gives "".</summary>
  internal static unsafe sbyte* GetString(void* slot)
  {
    if (*(IntPtr*) slot != IntPtr.Zero)
      return (sbyte*) *(IntPtr*) slot;
    if (s_emptyString == IntPtr.Zero)
      s_emptyString = Marshal.StringToHGlobalAnsi("");
    return (sbyte*) s_emptyString;
  }

  /// <summary>CStringT::Compare: case-sensitive, below, equal to or above zero as strcmp.</summary>
  internal static unsafe int CompareStrings(void* slot, sbyte* text) => Math.Sign(string.CompareOrdinal(Module1.GetStringText(slot), new string(text)));

  /// <summary>CString's default constructor: the empty string.</summary>
  internal static unsafe void InitializeString(void* slot) => *(IntPtr*) slot = IntPtr.Zero;
}
