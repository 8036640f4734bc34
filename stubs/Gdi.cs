// Stand-in for GDI and the resource calls that the parts make (GetStockObject, CFont::FromHandle,
// DrawIconEx, BitBlt, LoadIconA, AfxFindResourceHandle, GetModuleHandleA, LoadLibraryA). Nothing is
// drawn: a drawing call succeeds with no effect, a stock object or icon is a handle of its own (the
// art is missing, so every icon is a blank placeholder), and no Windows library can be loaded.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HDC__
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HFONT__
{
}

/// <summary>CDC: the device context's handle at 4.</summary>
[StructLayout(LayoutKind.Explicit, Size = 12)]
internal unsafe struct CDC
{
  [FieldOffset(4)] internal HDC__* _hDC;
}

/// <summary>CFont (a CGdiObject): the font's handle at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CFont
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CRect
{
  internal int _left, _top, _right, _bottom;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct tagSIZE
{
  internal int _cx, _cy;
}

internal partial class Module1
{
  private static readonly Dictionary<int, IntPtr> s_fonts = new Dictionary<int, IntPtr>();
  private static int s_lastGdiHandle = 0x60000000;

  /// <summary>GetStockObject: one handle per stock object (index 0 to 19), 0 for others.</summary>
  internal static unsafe void* GetStockObject(int i) => i < 0 || i > 19 ? null : (void*) (0x5F000000 + i * 4);

  /// <summary>CFont::FromHandle: one CFont per font handle; null for none.</summary>
  internal static unsafe CFont* FontFromHandle(int hFont)
  {
    if (hFont == 0)
      return null;
    lock (s_fonts)
    {
      if (!s_fonts.TryGetValue(hFont, out IntPtr font))
      {
        s_fonts[hFont] = font = (IntPtr) Module1.NewZeroed(8u);
        *(int*) (font + 4) = hFont;
      }
      return (CFont*) font;
    }
  }

  internal static unsafe CFont* FontFromHandle(HFONT__* hFont) => Module1.FontFromHandle((int) hFont);

  internal static unsafe int DrawIconEx(HDC__* hdc, int xLeft, int yTop, HICON__* hIcon, int cxWidth, int cyWidth, uint istepIfAniCur, void* hbrFlickerFreeDraw, uint diFlags) => hIcon == null ? 0 : 1;

  internal static unsafe int BitBlt(HDC__* hdc, int x, int y, int cx, int cy, HDC__* hdcSrc, int x1, int y1, uint rop) => hdc == null ? 0 : 1;

  /// <summary>LoadIconA: a new blank icon's handle for the resource id.</summary>
  internal static unsafe HICON__* LoadIconA(HINSTANCE__* hInstance, uint lpIconName) => (HICON__*) (s_lastGdiHandle += 4);

  /// <summary>AfxFindResourceHandle: the program's own module holds every resource.</summary>
  internal static unsafe HINSTANCE__* AfxFindResourceHandle(uint lpszName, uint lpszType) => Module1.GetModuleHandleA(null);

  /// <summary>GetModuleHandleA: the program's module for null; no other module is loaded (error 126).</summary>
  internal static unsafe HINSTANCE__* GetModuleHandleA(sbyte* lpModuleName)
  {
    if (lpModuleName == null)
      return (HINSTANCE__*) 0x400000;
    Module1.SetLastError(126u);
    return null;
  }

  /// <summary>LoadLibraryA: Windows libraries can't be loaded here (ERROR_MOD_NOT_FOUND, 126).</summary>
  internal static unsafe HINSTANCE__* LoadLibraryA(sbyte* lpLibFileName)
  {
    Module1.SetLastError(126u);
    return null;
  }
}
