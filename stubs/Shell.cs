// Stand-in for the shell's notification-area (tray) icons, Shell_NotifyIconA: nothing is shown;
// each icon (its window and id) is kept in memory with its tip, so NIM_ADD fails for an icon that
// is there and NIM_MODIFY/NIM_DELETE for one that isn't, as the shell does.
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>NOTIFYICONDATAA (version 3, 508 bytes).</summary>
[StructLayout(LayoutKind.Explicit, Size = 508)]
internal unsafe struct _NOTIFYICONDATAA
{
  [FieldOffset(0)] internal uint cbSize;
  [FieldOffset(4)] internal HWND__* hWnd;
  [FieldOffset(8)] internal uint uID;
  [FieldOffset(12)] internal uint uFlags;
  [FieldOffset(16)] internal uint uCallbackMessage;
  [FieldOffset(20)] internal HICON__* hIcon;
  [FieldOffset(24)] internal fixed sbyte szTip[128];
  [FieldOffset(152)] internal uint dwState;
  [FieldOffset(156)] internal uint dwStateMask;
}

/// <summary>What the shell keeps for one tray icon.</summary>
internal sealed class TrayIconRecord
{
  internal string Tip = "";
}

internal partial class Module1
{
  private static readonly Dictionary<long, TrayIconRecord> s_trayIcons = new Dictionary<long, TrayIconRecord>();

  /// <summary>The tray icon of that window and id, or null.</summary>
  internal static TrayIconRecord GetTrayIcon(int hWnd, uint uID)
  {
    lock (s_trayIcons)
      return s_trayIcons.TryGetValue((long) hWnd << 32 | uID, out TrayIconRecord icon) ? icon : null;
  }

  /// <summary>Shell_NotifyIconA: NIM_ADD (0), NIM_MODIFY (1), NIM_DELETE (2); with the flag NIF_TIP (4)
  /// the tip is set (the callback message, icon and state show nothing here). Nonzero on success.</summary>
  internal static unsafe int Shell_NotifyIconA(uint dwMessage, _NOTIFYICONDATAA* lpData)
  {
    long key = (long) (int) lpData->hWnd << 32 | lpData->uID;
    lock (s_trayIcons)
    {
      s_trayIcons.TryGetValue(key, out TrayIconRecord icon);
      if (dwMessage == 2u)
        return s_trayIcons.Remove(key) ? 1 : 0;
      if ((dwMessage == 0u) == (icon != null) || dwMessage > 2u)
        return 0;
      if (icon == null)
        s_trayIcons[key] = icon = new TrayIconRecord();
      if ((lpData->uFlags & 4u) != 0)
        icon.Tip = new string(lpData->szTip);
      return 1;
    }
  }
}
