// Stand-in for the C runtime's heap and checks that the parts call (operator new/delete, malloc,
// _invalid_parameter_noinfo, the unwinding delete of a half-built object), its string, number and
// memory functions (atoi, ceil, vsprintf_s over a va_list of 4-byte slots), and the managed at-exit
// lists (the process's and the domain's, which the module start-up sets up): functions recorded
// there run once, last first, when the lists are run at unload. Memory lives on the native heap, so
// its pointers fit the parts' 4-byte slots on the 32-bit runtime.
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

  /// <summary>malloc: size bytes on the native heap, not cleared.</summary>
  internal static unsafe void* malloc(uint size) => Module1.@new(size);

  /// <summary>___CxxCallUnwindDelDtor: when a constructor throws, the object's storage is released
  /// by its deleting destructor.</summary>
  internal static unsafe void ___CxxCallUnwindDelDtor(delegate*<void*, void> pDtor, void* pThis) => pDtor(pThis);

  /// <summary>atoi: optional spaces and sign, then decimal digits up to the first other character;
  /// 0 when there are none.</summary>
  internal static unsafe int atoi(sbyte* str)
  {
    while (*str == ' ' || (*str >= 9 && *str <= 13))
      str++;
    bool negative = *str == '-';
    if (*str == '-' || *str == '+')
      str++;
    int value = 0;
    for (; *str >= '0' && *str <= '9'; str++)
      value = unchecked(value * 10 + (*str - '0'));
    return negative ? -value : value;
  }

  internal static double ceil(double x) => Math.Ceiling(x);

  /// <summary>vsprintf_s: formats into buffer (at most sizeOfBuffer bytes with the NUL) from a va_list
  /// whose ints and pointers take 4 bytes and doubles 8, as on 32-bit x86. The flags - 0 + and space,
  /// width, precision and the conversions d i u x X c s f % are supported. Returns the length, or -1
  /// (with an empty buffer) when the text doesn't fit, an argument is null or a conversion unknown.</summary>
  internal static unsafe int vsprintf_s(sbyte* buffer, uint sizeOfBuffer, sbyte* format, sbyte* argptr)
  {
    if (buffer == null || format == null || sizeOfBuffer == 0u)
      return -1;
    var text = new System.Text.StringBuilder();
    for (sbyte* f = format; *f != 0; f++)
    {
      if (*f != '%')
      {
        text.Append((char) (byte) *f);
        continue;
      }
      string flags = "";
      while (*++f == '-' || *f == '+' || *f == ' ' || *f == '0')
        flags += (char) *f;
      int width = 0, precision = -1;
      for (; *f >= '0' && *f <= '9'; f++)
        width = width * 10 + (*f - '0');
      if (*f == '.')
        for (precision = 0, f++; *f >= '0' && *f <= '9'; f++)
          precision = precision * 10 + (*f - '0');
      while (*f == 'l' || *f == 'h')
        f++;
      string item, sign = "";
      char conversion = (char) *f;
      switch (conversion)
      {
        case 'd': case 'i':
          int i = *(int*) argptr; argptr += 4;
          item = Math.Abs((long) i).ToString();
          sign = i < 0 ? "-" : flags.Contains("+") ? "+" : flags.Contains(" ") ? " " : "";
          break;
        case 'u': item = (*(uint*) argptr).ToString(); argptr += 4; break;
        case 'x': case 'X': item = (*(uint*) argptr).ToString(conversion.ToString()); argptr += 4; break;
        case 'c': item = ((char) (byte) *(int*) argptr).ToString(); argptr += 4; break;
        case 's':
          sbyte* str = *(sbyte**) argptr; argptr += 4;
          if (str == null) { *buffer = 0; return -1; }
          item = new string(str);
          if (precision >= 0 && item.Length > precision) item = item.Substring(0, precision);
          break;
        case 'f':
          double d = *(double*) argptr; argptr += 8;
          sign = d < 0 ? "-" : flags.Contains("+") ? "+" : flags.Contains(" ") ? " " : "";
          item = Math.Abs(d).ToString("F" + (precision < 0 ? 6 : precision), System.Globalization.CultureInfo.InvariantCulture);
          break;
        case '%': item = "%"; break;
        default: *buffer = 0; return -1;
      }
      if (precision >= 0 && "diuxX".IndexOf(conversion) >= 0)
        item = item.PadLeft(precision, '0');
      int pad = width - sign.Length - item.Length;
      if (pad <= 0)
        text.Append(sign).Append(item);
      else if (flags.Contains("-"))
        text.Append(sign).Append(item).Append(' ', pad);
      else if (flags.Contains("0") && conversion != 's' && conversion != 'c')
        text.Append(sign).Append('0', pad).Append(item);
      else
        text.Append(' ', pad).Append(sign).Append(item);
    }
    if (text.Length >= sizeOfBuffer)
    {
      *buffer = 0;
      return -1;
    }
    for (int n = 0; n < text.Length; n++)
      buffer[n] = (sbyte) text[n];
    buffer[text.Length] = 0;
    return text.Length;
  }

  /// <summary>_isnan: nonzero for a NaN.</summary>
  internal static int _isnan(double x) => double.IsNaN(x) ? 1 : 0;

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

  /// <summary>_atexit_m_appdomain: records func in the domain's at-exit list, growing it when full;
  /// 0 on success, -1 when the list was never set up.</summary>
  internal static unsafe int _atexit_m_appdomain(delegate*<void> func) => AddToExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain, ref __exit_list_size_app_domain, func);

  /// <summary>_atexit_m: the same for the process's managed at-exit list (_initatexit_m sets it up).</summary>
  internal static unsafe int _atexit_m(delegate*<void> func) => AddToExitList(ref __onexitbegin_m, ref __onexitend_m, ref __exit_list_size, func);

  private static unsafe int AddToExitList(ref void* listBegin, ref void* listEnd, ref uint size, delegate*<void> func)
  {
    if (listBegin == null)
      return -1;
    void** begin = (void**) listBegin;
    void** end = (void**) listEnd;
    uint count = (uint) (end - begin);
    if (count == size)
    {
      size *= 2;
      begin = (void**) Marshal.ReAllocHGlobal((IntPtr) begin, (IntPtr) (size * 4));
      end = begin + count;
      listBegin = begin;
    }
    *end = func;
    listEnd = end + 1;
    return 0;
  }

  /// <summary>Runs a list's functions once, last registered first, and frees it.</summary>
  private static unsafe void RunExitList(ref void* listBegin, ref void* listEnd)
  {
    if (listBegin == null)
      return;
    void** begin = (void**) listBegin;
    void** end = (void**) listEnd;
    listBegin = listEnd = null;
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

  /// <summary>The start-up of a program whose part carries no C++/CLI start-up code of its own: the
  /// process's and the domain's at-exit lists (32 slots each) are set up, and run once, the
  /// domain's first, when the process ends.</summary>
  internal static unsafe void RunModuleStartup()
  {
    if (__onexitbegin_m != null)
      return;
    __onexitbegin_m = __onexitend_m = (void*) Marshal.AllocHGlobal(128);
    __onexitbegin_app_domain = __onexitend_app_domain = (void*) Marshal.AllocHGlobal(128);
    __exit_list_size = __exit_list_size_app_domain = 32u;
    AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
    {
      _app_exit_callback();
      _exit_callback();
      Console.Out.Flush();
      Console.Error.Flush();
    };
  }

  /// <summary>operator delete on a pointer kept in an int slot.</summary>
  internal static unsafe void delete(int p) => Module1.delete((void*) p);

  internal static unsafe void delete(uint p) => Module1.delete((void*) p);
}
