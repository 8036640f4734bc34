// Stand-in for the C++ standard library's std::string (28 bytes, as Visual C++ 2008 lays it out:
// +4 the buffer, +20 the length, +24 the capacity) and for the std::vector helpers that move such
// strings: the vector header keeps its begin, end and capacity-end pointers at +12, +16 and +20.
// Here the text always lives on the native heap, and the capacity is at least 16, so the buffer
// slot always holds a pointer. Pointers are taken as void*, so each part's own type names pass.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
  /// <summary>The text of a std::string.</summary>
  internal static unsafe string GetStdStringText(void* s) => *(int*) ((IntPtr) s + 20) == 0 ? "" : Marshal.PtrToStringAnsi(*(IntPtr*) ((IntPtr) s + 4), *(int*) ((IntPtr) s + 20));

  /// <summary>Gives a constructed std::string (or raw memory, when constructing) the text.</summary>
  internal static unsafe void SetStdStringText(void* s, string text, bool constructed = true)
  {
    if (constructed)
      Module1.DestroyElement(s);
    text = text ?? "";
    *(IntPtr*) ((IntPtr) s + 4) = Marshal.StringToHGlobalAnsi(text);
    *(int*) ((IntPtr) s + 20) = text.Length;
    *(int*) ((IntPtr) s + 24) = Math.Max(text.Length, 16);
  }

  /// <summary>std::string::c_str.</summary>
  internal static unsafe sbyte* GetStdStringChars(void* s)
  {
    if (*(IntPtr*) ((IntPtr) s + 4) == IntPtr.Zero)
      Module1.SetStdStringText(s, "", false);
    return (sbyte*) *(IntPtr*) ((IntPtr) s + 4);
  }

  /// <summary>std::string's copy constructor.</summary>
  internal static unsafe void ConstructStdString(void* e, void* other) => Module1.SetStdStringText(e, Module1.GetStdStringText(other), false);

  /// <summary>std::string's assignment; assigning a string to itself keeps it.</summary>
  internal static unsafe void CopyElement(void* e, void* other)
  {
    if ((IntPtr) e != (IntPtr) other)
      Module1.SetStdStringText(e, Module1.GetStdStringText(other));
  }

  /// <summary>Assignment used when records shift inside one array; the source stays valid.</summary>
  internal static unsafe void MoveElement(void* e, void* other) => Module1.CopyElement(e, other);

  /// <summary>std::string's destructor: frees the text and leaves an empty string.</summary>
  internal static unsafe void DestroyElement(void* e)
  {
    Marshal.FreeHGlobal(*(IntPtr*) ((IntPtr) e + 4));
    *(IntPtr*) ((IntPtr) e + 4) = IntPtr.Zero;
    *(int*) ((IntPtr) e + 20) = 0;
    *(int*) ((IntPtr) e + 24) = 15;
  }

  /// <summary>vector&lt;string&gt;::clear: destroys the strings and keeps the storage.</summary>
  internal static unsafe void ClearStringVector(void* v)
  {
    for (int p = *(int*) ((IntPtr) v + 12); p != *(int*) ((IntPtr) v + 16); p += 28)
      Module1.DestroyElement((void*) p);
    *(int*) ((IntPtr) v + 16) = *(int*) ((IntPtr) v + 12);
  }

  /// <summary>Copy-constructs the strings [first, last) into raw storage at dest; returns the end.</summary>
  internal static unsafe void* CopyConstructStrings(void* v, void* first, void* last, void* dest)
  {
    for (; (IntPtr) first != (IntPtr) last; first = (void*) ((IntPtr) first + 28))
    {
      Module1.ConstructStdString(dest, first);
      dest = (void*) ((IntPtr) dest + 28);
    }
    return dest;
  }

  /// <summary>vector&lt;string&gt;'s _Buy: storage for count strings, none built; false for 0.</summary>
  internal static unsafe bool AllocateStringVector(void* v, uint count)
  {
    *(int*) ((IntPtr) v + 12) = *(int*) ((IntPtr) v + 16) = *(int*) ((IntPtr) v + 20) = 0;
    if (count == 0U)
      return false;
    if (count > 153391689U)
      Module1.ThrowVectorTooLong();
    int buffer = (int) Module1.@new(count * 28U);
    *(int*) ((IntPtr) v + 12) = *(int*) ((IntPtr) v + 16) = buffer;
    *(int*) ((IntPtr) v + 20) = buffer + (int) count * 28;
    return true;
  }

  /// <summary>ios_base::setf(flags, mask): the format flags (at +16) under mask take flags' bits; returns the old flags.</summary>
  internal static unsafe int IosSetFlags(void* ios, int flags, int mask)
  {
    int old = *(int*) ((IntPtr) ios + 16);
    *(int*) ((IntPtr) ios + 16) = (old & ~mask) | (flags & mask);
    return old;
  }

  /// <summary>vector's _Xlen: more elements were asked for than a vector can hold.</summary>
  internal static void ThrowVectorTooLong() => throw new ArgumentOutOfRangeException("_Count", "vector<T> too long");

  /// <summary>Destroys the strings of a vector and frees its storage.</summary>
  internal static unsafe void DestroyStringVector(void* v)
  {
    Module1.ClearStringVector(v);
    Module1.delete((void*) *(int*) ((IntPtr) v + 12));
    *(int*) ((IntPtr) v + 12) = *(int*) ((IntPtr) v + 16) = *(int*) ((IntPtr) v + 20) = 0;
  }
}
