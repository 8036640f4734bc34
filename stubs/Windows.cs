// Stand-in for Windows' user interface (user32: windows, SendMessageA, EnableWindow) and kernel32's
// Sleep. No screen is drawn: each window is an in-memory record behind its HWND (text, enabled,
// read-only, check, combo items and selection); the messages the parts send act on that record.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>What Windows keeps for one window.</summary>
internal sealed class WindowRecord
{
  internal int Parent, Id, Check, Selection = -1, BigIcon, SmallIcon;
  internal string Text = "";
  internal bool Enabled = true, ReadOnly;
  internal readonly List<string> Items = new List<string>();
}

internal partial class Module1
{
  private static readonly Dictionary<int, WindowRecord> s_windows = new Dictionary<int, WindowRecord>();
  private static int s_lastHwnd = 0x10000;

  /// <summary>Makes a window record; its HWND is returned.</summary>
  internal static int CreateWindowRecord(int hWndParent, int id)
  {
    lock (s_windows)
    {
      s_lastHwnd += 4;
      s_windows[s_lastHwnd] = new WindowRecord { Parent = hWndParent, Id = id };
      return s_lastHwnd;
    }
  }

  /// <summary>The record behind hWnd; null for a window that doesn't exist.</summary>
  internal static WindowRecord GetWindowRecord(int hWnd)
  {
    lock (s_windows)
      return s_windows.TryGetValue(hWnd, out WindowRecord w) ? w : null;
  }

  /// <summary>DestroyWindow: the window and its children go.</summary>
  internal static int DestroyWindow(int hWnd)
  {
    lock (s_windows)
    {
      foreach (var child in new List<KeyValuePair<int, WindowRecord>>(s_windows))
        if (child.Value.Parent == hWnd)
          s_windows.Remove(child.Key);
      return s_windows.Remove(hWnd) ? 1 : 0;
    }
  }

  /// <summary>GetDlgItem: the dialog's control of that id. The templates are missing, so a
  /// control comes into being the first time it is looked up.</summary>
  internal static int GetDlgItem(int hDlg, int id)
  {
    lock (s_windows)
    {
      foreach (var w in s_windows)
        if (w.Value.Parent == hDlg && w.Value.Id == id)
          return w.Key;
      return GetWindowRecord(hDlg) == null ? 0 : CreateWindowRecord(hDlg, id);
    }
  }

  /// <summary>EnableWindow: nonzero when the window was disabled before.</summary>
  internal static int EnableWindow(int hWnd, int bEnable)
  {
    WindowRecord w = GetWindowRecord(hWnd);
    if (w == null)
      return 0;
    bool wasDisabled = !w.Enabled;
    w.Enabled = bEnable != 0;
    return wasDisabled ? 1 : 0;
  }

  /// <summary>SendMessageA with a string argument.</summary>
  internal static unsafe int SendMessageA(int hWnd, uint Msg, uint wParam, sbyte* lParam) => SendMessageA(hWnd, Msg, wParam, (int) lParam);

  /// <summary>SendMessageA: WM_SETICON (128) sets the big (1) or small (0) icon and returns the
  /// old one; EM_SETREADONLY (207); CB_ADDSTRING (323) appends and returns the index;
  /// CB_SELECTSTRING (333) selects the first item after wParam (-1: from the start, wrapping
  /// round) that starts with the text, ignoring case, and returns its index or CB_ERR (-1).
  /// Other messages, and windows that don't exist, answer 0.</summary>
  internal static unsafe int SendMessageA(int hWnd, uint Msg, uint wParam, int lParam)
  {
    WindowRecord w = GetWindowRecord(hWnd);
    if (w == null)
      return 0;
    switch (Msg)
    {
      case 128u:
        int old = wParam == 1u ? w.BigIcon : w.SmallIcon;
        if (wParam == 1u)
          w.BigIcon = lParam;
        else
          w.SmallIcon = lParam;
        return old;
      case 207u:
        w.ReadOnly = wParam != 0u;
        return 1;
      case 323u:
        w.Items.Add(Marshal.PtrToStringAnsi((IntPtr) lParam) ?? "");
        return w.Items.Count - 1;
      case 333u:
        string prefix = Marshal.PtrToStringAnsi((IntPtr) lParam) ?? "";
        for (int n = 1; n <= w.Items.Count; n++)
        {
          int i = ((int) wParam + n) % w.Items.Count;
          if (w.Items[i].StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            return w.Selection = i;
        }
        return -1;
      default:
        return 0;
    }
  }

  /// <summary>Sleep: milliseconds.</summary>
  internal static void Sleep(uint dwMilliseconds) => Thread.Sleep((int) dwMilliseconds);
}
