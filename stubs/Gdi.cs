// Stand-in for GDI and the resource calls that the parts make (GetStockObject, CFont::FromHandle,
// DrawIconEx, BitBlt, LoadIconA, AfxFindResourceHandle, GetModuleHandleA, LoadLibraryA,
// GetProcAddress). Nothing is drawn: a drawing call succeeds with no effect, a stock object or icon
// is a handle of its own (the art is missing, so every icon is a blank placeholder), and no Windows
// library can be loaded. Device contexts, fonts, pens, bitmaps (the print layout's calls) and icons
// are records behind their handles, and a global memory block is native heap whose handle is its
// address: a font keeps its LOGFONT, a bitmap its size and bits, and a device context answers
// GetDeviceCaps from its record (the screen: 96 pixels per inch and no margin; a printer made by
// CreateDCA: 600 pixels per inch and a quarter-inch unprintable margin).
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
[StructLayout(LayoutKind.Explicit, Size = 8)]
internal unsafe struct CFont
{
  [FieldOffset(4)] internal void* m_hObject;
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

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CGdiObject
{
}

[StructLayout(LayoutKind.Sequential, Size = 60)]
internal struct tagLOGFONTA
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HBRUSH__
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HBITMAP__
{
}

/// <summary>What GDI keeps for one object: its kind, a font's LOGFONT, a bitmap's size and bits,
/// a device context's resolution and margin.</summary>
internal sealed class GdiRecord
{
  internal string Kind;
  internal byte[] Data;
  internal int Width, Height, BitsPixel, PixelsPerInch, Margin;
}

internal partial class Module1
{
  private static readonly Dictionary<int, IntPtr> s_fonts = new Dictionary<int, IntPtr>();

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
  internal static unsafe HICON__* LoadIconA(HINSTANCE__* hInstance, uint lpIconName) => (HICON__*) AddGdiRecord(new GdiRecord { Kind = "icon" });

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

  /// <summary>LoadLibraryA: Windows libraries can't be loaded here (ERROR_MOD_NOT_FOUND, 126); a
  /// device's library that a stand-in simulates (stubs/Mk21.cs) loads as that stand-in.</summary>
  internal static unsafe HINSTANCE__* LoadLibraryA(sbyte* lpLibFileName)
  {
    HINSTANCE__* module = null;
    Module1.LoadDeviceLibrary(new string(lpLibFileName), ref module);
    if (module == null)
      Module1.SetLastError(126u);
    return module;
  }

  static unsafe partial void LoadDeviceLibrary(string path, ref HINSTANCE__* module);

  /// <summary>GetProcAddress: a simulated library's entry point; null (ERROR_PROC_NOT_FOUND, 127) otherwise.</summary>
  internal static unsafe void* GetProcAddress(HINSTANCE__* hModule, sbyte* lpProcName)
  {
    void* proc = null;
    Module1.FindDeviceProc(hModule, new string(lpProcName), ref proc);
    if (proc == null)
      Module1.SetLastError(127u);
    return proc;
  }

  static unsafe partial void FindDeviceProc(HINSTANCE__* module, string name, ref void* proc);

  /// <summary>FreeLibrary: nonzero for a loaded (simulated) library.</summary>
  internal static unsafe int FreeLibrary(HINSTANCE__* hLibModule) => hLibModule == null ? 0 : 1;

  private static readonly Dictionary<int, GdiRecord> s_gdi = new Dictionary<int, GdiRecord>();
  private static int s_lastGdiRecord = 0x20000;

  private static int AddGdiRecord(GdiRecord r)
  {
    lock (s_gdi)
    {
      s_lastGdiRecord += 4;
      s_gdi[s_lastGdiRecord] = r;
      return s_lastGdiRecord;
    }
  }

  private static GdiRecord GetGdiRecord(int h)
  {
    lock (s_gdi)
      return s_gdi.TryGetValue(h, out GdiRecord r) ? r : null;
  }

  /// <summary>GetDC: a device context on the screen (or a window: the same screen).</summary>
  internal static int GetDC(int hWnd) => AddGdiRecord(new GdiRecord { Kind = "dc", PixelsPerInch = 96 });

  /// <summary>ReleaseDC and DeleteDC: the device context goes.</summary>
  internal static int ReleaseDC(int hWnd, int hdc) => DeleteObject(hdc);

  /// <summary>CreateDCA: a device context for the named device, taken to be a printer.</summary>
  internal static unsafe int CreateDCA(sbyte* lpszDriver, sbyte* lpszDevice, sbyte* lpszOutput, void* lpInitData) => AddGdiRecord(new GdiRecord { Kind = "dc", PixelsPerInch = 600, Margin = 150 });

  /// <summary>GetDeviceCaps: LOGPIXELSX/Y (88, 90), PHYSICALOFFSETX/Y (112, 113); 0 for others.</summary>
  internal static int GetDeviceCaps(int hdc, int index)
  {
    GdiRecord r = GetGdiRecord(hdc);
    if (r == null || r.Kind != "dc")
      return 0;
    switch (index)
    {
      case 88: case 90: return r.PixelsPerInch;
      case 112: case 113: return r.Margin;
      default: return 0;
    }
  }

  /// <summary>CreateFontIndirectA: a font handle keeping a copy of the LOGFONT.</summary>
  internal static unsafe int CreateFontIndirectA(tagLOGFONTA* lplf)
  {
    byte[] data = new byte[60];
    Marshal.Copy((IntPtr) lplf, data, 0, 60);
    return AddGdiRecord(new GdiRecord { Kind = "font", Data = data });
  }

  /// <summary>CreatePen: a pen handle (style, width and colour are not needed to draw nothing).</summary>
  internal static int CreatePen(int iStyle, int cWidth, uint color) => AddGdiRecord(new GdiRecord { Kind = "pen" });

  /// <summary>CreateBitmap: a bitmap of that size whose bits are copied from lpBits (or zero).</summary>
  internal static unsafe int CreateBitmap(int nWidth, int nHeight, uint nPlanes, uint nBitCount, void* lpBits)
  {
    byte[] bits = new byte[((nWidth * (int) (nPlanes * nBitCount) + 15) & ~15) / 8 * nHeight];
    if (lpBits != null)
      Marshal.Copy((IntPtr) lpBits, bits, 0, bits.Length);
    return AddGdiRecord(new GdiRecord { Kind = "bitmap", Width = nWidth, Height = nHeight, BitsPixel = (int) (nPlanes * nBitCount), Data = bits });
  }

  /// <summary>GetObjectA: a font's LOGFONT (60 bytes) or a bitmap's BITMAP (24 bytes: type,
  /// width, height, width bytes, planes, bits per pixel, bits); the bytes written, 0 for others.</summary>
  internal static unsafe int GetObjectA(int h, int c, void* pv)
  {
    GdiRecord r = GetGdiRecord(h);
    byte[] data = r?.Kind == "font" ? r.Data : null;
    if (r?.Kind == "bitmap")
    {
      data = new byte[24];
      fixed (byte* p = data)
      {
        *(int*) (p + 4) = r.Width;
        *(int*) (p + 8) = r.Height;
        *(int*) (p + 12) = r.Data.Length / Math.Max(r.Height, 1);
        *(ushort*) (p + 16) = 1;
        *(ushort*) (p + 18) = (ushort) r.BitsPixel;
      }
    }
    if (data == null)
      return 0;
    int n = Math.Min(c, data.Length);
    Marshal.Copy(data, 0, (IntPtr) pv, n);
    return n;
  }

  /// <summary>GetDIBits: copies the bitmap's rows, last row first, with each row padded to 4 bytes,
  /// into lpvBits; returns the lines copied.</summary>
  internal static unsafe int GetDIBits(int hdc, int hbm, uint start, uint cLines, void* lpvBits, void* lpbmi, uint usage)
  {
    GdiRecord r = GetGdiRecord(hbm);
    if (r?.Kind != "bitmap" || lpvBits == null)
      return 0;
    int source = r.Data.Length / Math.Max(r.Height, 1), stride = ((r.Width * r.BitsPixel + 31) & ~31) / 8;
    int lines = (int) Math.Min(cLines, (uint) r.Height - start);
    for (int i = 0; i < lines; i++)
      Marshal.Copy(r.Data, (r.Height - 1 - (int) start - i) * source, (IntPtr) ((byte*) lpvBits + i * stride), source);
    return lines;
  }

  /// <summary>DeleteObject: the handle goes.</summary>
  internal static int DeleteObject(int ho)
  {
    lock (s_gdi)
      return s_gdi.Remove(ho) ? 1 : 0;
  }

  /// <summary>Rectangle: nothing is drawn; nonzero for a device context.</summary>
  internal static int Rectangle(int hdc, int left, int top, int right, int bottom) => GetGdiRecord(hdc)?.Kind == "dc" ? 1 : 0;

  internal static unsafe int SetRect(tagRECT* lprc, int xLeft, int yTop, int xRight, int yBottom)
  {
    int* r = (int*) lprc;
    r[0] = xLeft;
    r[1] = yTop;
    r[2] = xRight;
    r[3] = yBottom;
    return 1;
  }

  internal static unsafe int OffsetRect(tagRECT* lprc, int dx, int dy)
  {
    int* r = (int*) lprc;
    r[0] += dx;
    r[1] += dy;
    r[2] += dx;
    r[3] += dy;
    return 1;
  }

  /// <summary>CWnd::OnCtlColor: the default brush (the dialog face's, a stock object here).</summary>
  internal static unsafe HBRUSH__* DialogOnCtlColor(CWnd* c, CDC* pDC, CWnd* pWnd, uint nCtlColor) => (HBRUSH__*) Module1.GetStockObject(0);

  /// <summary>CGdiObject::Attach: keeps the handle at +4; 0 for no handle.</summary>
  internal static unsafe int AttachGdiHandle(CGdiObject* c, void* hObject)
  {
    if (hObject == null)
      return 0;
    *(int*) ((nint) c + 4) = (int) hObject;
    return 1;
  }

  /// <summary>GlobalAlloc: a block on the native heap, zeroed for GMEM_ZEROINITIAL (0x40); its
  /// handle is its address, which GlobalLock returns.</summary>
  internal static unsafe int GlobalAlloc(uint uFlags, uint dwBytes) => (int) ((uFlags & 0x40) != 0 ? Module1.calloc(dwBytes, 1u) : Module1.malloc(dwBytes));

  internal static unsafe void* GlobalLock(int hMem) => (void*) hMem;

  /// <summary>GlobalUnlock: 0, the block is no longer locked.</summary>
  internal static int GlobalUnlock(uint hMem) => 0;

  /// <summary>GlobalFree: frees the block; 0 on success.</summary>
  internal static unsafe int GlobalFree(int hMem)
  {
    Module1.free((void*) hMem);
    return 0;
  }

  /// <summary>LoadBitmapA: the art is missing, so each bitmap resource is a blank 1x1 placeholder.</summary>
  internal static unsafe HBITMAP__* LoadBitmapA(HINSTANCE__* hInstance, uint lpBitmapName) => (HBITMAP__*) Module1.CreateBitmap(1, 1, 1u, 1u, null);
}
