// Stand-in for the C runtime's heap and checks that the parts call (operator new/delete,
// _invalid_parameter_noinfo), its string and memory functions, and the managed at-exit lists
// (the process's and the domain's, which the module start-up sets up): functions recorded there
// run once, last first, when the lists are run at unload. Memory lives on the native heap, so its
// pointers fit the parts' 4-byte slots on the 32-bit runtime.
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

  /// <summary>calloc: count * size zeroed bytes on the native heap; null when the total overflows.</summary>
  internal static unsafe void* calloc(uint count, uint size)
  {
    ulong total = (ulong) count * size;
    if (total > int.MaxValue)
      return null;
    IntPtr p = Marshal.AllocHGlobal((int) Math.Max(total, 1UL));
    for (ulong i = 0; i < total; i++)
      ((byte*) p)[i] = 0;
    return (void*) p;
  }

  /// <summary>free: releases what calloc gave; a null pointer is ignored.</summary>
  internal static unsafe void free(void* p) => Module1.delete(p);

  /// <summary>memmove_s: 0, or EINVAL (22) for a null pointer, or ERANGE (34) when count exceeds
  /// the destination's size (the destination is then zeroed).</summary>
  internal static unsafe int memmove_s(void* dest, uint destSize, void* src, uint count)
  {
    if (count == 0)
      return 0;
    if (dest == null)
      return 22;
    if (src == null || count > destSize)
    {
      for (uint i = 0; i < destSize; i++)
        ((byte*) dest)[i] = 0;
      return src == null ? 22 : 34;
    }
    Buffer.MemoryCopy(src, dest, destSize, count);
    return 0;
  }

  /// <summary>memcpy_s: as memmove_s, for ranges that don't overlap.</summary>
  internal static unsafe int memcpy_s(void* dest, uint destSize, void* src, uint count) => Module1.memmove_s(dest, destSize, src, count);

  /// <summary>strncmp: compares at most count bytes as unsigned chars, stopping at a NUL.</summary>
  internal static unsafe int strncmp(sbyte* left, sbyte* right, uint count)
  {
    for (uint i = 0; i < count; i++)
    {
      int d = (byte) left[i] - (byte) right[i];
      if (d != 0 || left[i] == 0)
        return d;
    }
    return 0;
  }

  /// <summary>_strnicmp: strncmp with ASCII letters compared as lower case.</summary>
  internal static unsafe int _strnicmp(sbyte* left, sbyte* right, uint count)
  {
    for (uint i = 0; i < count; i++)
    {
      int l = (byte) left[i], r = (byte) right[i];
      int d = (l >= 'A' && l <= 'Z' ? l + 32 : l) - (r >= 'A' && r <= 'Z' ? r + 32 : r);
      if (d != 0 || l == 0)
        return d;
    }
    return 0;
  }

  /// <summary>_strlwr_s: lowers ASCII letters in place; EINVAL (22) for a null buffer or one with
  /// no NUL within size.</summary>
  internal static unsafe int _strlwr_s(sbyte* s, uint size)
  {
    if (s == null)
      return 22;
    uint n = 0;
    while (n < size && s[n] != 0)
      n++;
    if (n == size)
      return 22;
    for (uint i = 0; i < n; i++)
      if (s[i] >= 'A' && s[i] <= 'Z')
        s[i] += 32;
    return 0;
  }

  // The lists' ends are kept as void*: this Mono cannot type a field as a pointer to a function pointer.
  internal static unsafe void* __onexitbegin_m, __onexitend_m, __onexitbegin_app_domain, __onexitend_app_domain;
  internal static uint __exit_list_size, __exit_list_size_app_domain;

  /// <summary>EncodePointer: the stand-in keeps pointers as they are.</summary>
  internal static unsafe void* _encode_pointer(void* p) => p;

  internal static unsafe void* _decode_pointer(void* p) => p;

  /// <summary>_atexit_m_appdomain: records func in the domain's at-exit list, growing it when full;
  /// 0 on success, -1 when the list was never set up.</summary>
  internal static unsafe int _atexit_m_appdomain(delegate*<void> func) => AddToExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain, ref __exit_list_size_app_domain, func);

  /// <summary>_atexit_m: the same for the process's managed at-exit list (_initatexit_m sets it up).</summary>
  internal static unsafe int _atexit_m(delegate*<void> func) => AddToExitList(ref __onexitbegin_m, ref __onexitend_m, ref __exit_list_size, func);

  private static unsafe int AddToExitList(ref void* encodedBegin, ref void* encodedEnd, ref uint size, delegate*<void> func)
  {
    if (encodedBegin == null)
      return -1;
    void** begin = (void**) _decode_pointer(encodedBegin);
    void** end = (void**) _decode_pointer(encodedEnd);
    uint count = (uint) (end - begin);
    if (count == size)
    {
      size *= 2;
      begin = (void**) Marshal.ReAllocHGlobal((IntPtr) begin, (IntPtr) (size * 4));
      end = begin + count;
      encodedBegin = _encode_pointer(begin);
    }
    *end = func;
    encodedEnd = _encode_pointer(end + 1);
    return 0;
  }

  /// <summary>Runs a list's functions once, last registered first, and frees it.</summary>
  private static unsafe void RunExitList(ref void* encodedBegin, ref void* encodedEnd)
  {
    if (encodedBegin == null)
      return;
    void** begin = (void**) _decode_pointer(encodedBegin);
    void** end = (void**) _decode_pointer(encodedEnd);
    encodedBegin = encodedEnd = null;
    while (end > begin)
    {
      void* func = *--end;
      if (func != null)
        ((delegate*<void>) func)();
    }
    Marshal.FreeHGlobal((IntPtr) begin);
  }

  /// <summary>Runs the domain's at-exit list.</summary>
  internal static unsafe void _app_exit_callback() => RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);

  /// <summary>Runs the process's managed at-exit list.</summary>
  internal static unsafe void _exit_callback() => RunExitList(ref __onexitbegin_m, ref __onexitend_m);
}
