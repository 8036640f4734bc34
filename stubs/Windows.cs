// Stand-in for Windows' user interface (user32: windows, SendMessageA, EnableWindow, window queries,
// PostMessageA with its message queue, timers) and kernel32's Sleep and GetLastError. No screen is
// drawn: each window is an in-memory record behind its HWND (text, enabled, read-only, check, combo
// items and selection, the CWnd that owns it); the messages the parts send act on that record, and
// the rest reach the owner's message map (stubs/MfcApp.cs). Posted messages and WM_TIMER wait in
// one queue that the message loop empties; they may be posted from any thread.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>The handle types: an HWND and the others are the stand-ins' int handles.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HWND__
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HINSTANCE__
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HICON__
{
}

/// <summary>MSG: the window, the message and its parameters.</summary>
[StructLayout(LayoutKind.Explicit, Size = 28)]
internal struct tagMSG
{
  [FieldOffset(0)] internal int hwnd;
  [FieldOffset(4)] internal uint message;
  [FieldOffset(8)] internal uint wParam;
  [FieldOffset(12)] internal int lParam;
}

/// <summary>LVCOLUMNA, as it is handed to LVM_INSERTCOLUMNA.</summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct tagLVCOLUMNA
{
}

/// <summary>A notification's header: the control's HWND, its id, the code.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct tagNMHDR
{
}

/// <summary>RECT: left, top, right, bottom.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct tagRECT
{
  internal int _left, _top, _right, _bottom;
}

/// <summary>CREATESTRUCTA: style at 32, as PreCreateWindow sets it.</summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct tagCREATESTRUCTA
{
}

/// <summary>One message in the queue.</summary>
internal struct QueuedMessage
{
  internal int HWnd, LParam;
  internal uint Message, WParam;
}

/// <summary>What Windows keeps for one window.</summary>
internal sealed class WindowRecord
{
  internal int Parent, Id, Check, Selection = -1, Object;
  internal string Text = "";
  internal bool Enabled = true, ReadOnly, Visible;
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

  /// <summary>DestroyWindow: the window gets WM_DESTROY (2), then it and its children go.</summary>
  internal static int DestroyWindow(int hWnd)
  {
    SendMessageA(hWnd, 2u, 0u, 0);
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
      int found = FindChildWindow(hDlg, id);
      return found != 0 || GetWindowRecord(hDlg) == null ? found : CreateWindowRecord(hDlg, id);
    }
  }

  /// <summary>The child of that id, or 0; nothing is made.</summary>
  internal static int FindChildWindow(int hWndParent, int id)
  {
    lock (s_windows)
      foreach (var w in s_windows)
        if (w.Value.Parent == hWndParent && w.Value.Id == id)
          return w.Key;
    return 0;
  }

  internal static List<int> GetChildWindows(int hWndParent)
  {
    var children = new List<int>();
    lock (s_windows)
      foreach (var w in s_windows)
        if (w.Value.Parent == hWndParent)
          children.Add(w.Key);
    return children;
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

  /// <summary>SendMessageA: EM_SETREADONLY (207); CB_ADDSTRING (323) appends and returns the index;
  /// CB_GETCURSEL (327) and LVM_GETNEXTITEM (4108) for the selected item from the start (-1, LVNI_SELECTED)
  /// answer the selection (-1 for none); CB_SELECTSTRING (333) selects the first item after wParam (-1: from the start, wrapping
  /// round) that starts with the text, ignoring case, and returns its index or CB_ERR (-1);
  /// WM_NEXTDLGCTL (40) with lParam nonzero gives the focus to the control wParam names.
  /// Other messages, and windows that don't exist, answer 0.</summary>
  internal static unsafe int SendMessageA(int hWnd, uint Msg, uint wParam, int lParam)
  {
    WindowRecord w = GetWindowRecord(hWnd);
    if (w == null)
      return 0;
    switch (Msg)
    {
      case 40u when lParam != 0:
        SetFocus((int) wParam);
        return 0;
      case 207u:
        w.ReadOnly = wParam != 0u;
        return 1;
      case 323u:
        w.Items.Add(Marshal.PtrToStringAnsi((IntPtr) lParam) ?? "");
        return w.Items.Count - 1;
      case 327u:
        return w.Selection;
      case 4108u:
        return (wParam == uint.MaxValue && (lParam & 2) != 0 && w.Selection < w.Items.Count) ? w.Selection : -1;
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
        return DefaultSendMessage(hWnd, Msg, wParam, lParam);
    }
  }

  private static int s_focus;

  /// <summary>SetFocus: the window that had the focus (0 for none).</summary>
  internal static int SetFocus(int hWnd)
  {
    int old = s_focus;
    s_focus = hWnd;
    return old;
  }

  internal static int GetFocus() => s_focus;

  /// <summary>DragAcceptFiles (shell32): nothing can be dropped on a window here.</summary>
  internal static void DragAcceptFiles(int hWnd, int fAccept)
  {
  }

  /// <summary>GetWindow: GW_CHILD (5) gives the first child; other relations, and none, give null.</summary>
  internal static unsafe HWND__* GetWindow(int hWnd, uint uCmd)
  {
    if (uCmd != 5u)
      return null;
    foreach (int child in GetChildWindows(hWnd))
      return (HWND__*) child;
    return null;
  }

  /// <summary>GetSysColor: the classic scheme's window (5) and menu bar (30) colours; others black.</summary>
  internal static uint GetSysColor(int nIndex) => nIndex == 5 ? 0xFFFFFFu : nIndex == 30 ? 0xF0F0F0u : 0u;

  /// <summary>Sleep: milliseconds.</summary>
  internal static void Sleep(uint dwMilliseconds) => Thread.Sleep((int) dwMilliseconds);

  /// <summary>EnableWindow with an HWND__*.</summary>
  internal static unsafe int EnableWindow(HWND__* hWnd, int bEnable) => EnableWindow((int) hWnd, bEnable);

  /// <summary>SendMessageA with a pointer-sized wParam and a pointer or number lParam.</summary>
  internal static unsafe int SendMessageA(HWND__* hWnd, uint Msg, nuint wParam, void* lParam) => SendMessageA((int) hWnd, Msg, (uint) wParam, (int) lParam);

  internal static unsafe int SendMessageA(HWND__* hWnd, uint Msg, nuint wParam, int lParam) => SendMessageA((int) hWnd, Msg, (uint) wParam, lParam);

  /// <summary>The messages that SendMessageA doesn't answer itself reach the window's owner.</summary>
  private static int DefaultSendMessage(int hWnd, uint Msg, uint wParam, int lParam)
  {
    int result = 0;
    Module1.DispatchToOwner(hWnd, Msg, wParam, lParam, ref result);
    return result;
  }

  /// <summary>Hands a message to the CWnd that owns the window (stubs/MfcApp.cs, where a part has it).</summary>
  static partial void DispatchToOwner(int hWnd, uint Msg, uint wParam, int lParam, ref int result);

  [ThreadStatic] private static uint s_lastError;

  /// <summary>GetLastError: the calling thread's last error code.</summary>
  internal static uint GetLastError() => s_lastError;

  internal static void SetLastError(uint dwErrCode) => s_lastError = dwErrCode;

  private static readonly Queue<QueuedMessage> s_messages = new Queue<QueuedMessage>();

  /// <summary>PostMessageA: queues the message for the loop; 0 (error 1400) for a window that doesn't exist.</summary>
  internal static int PostMessageA(int hWnd, uint Msg, uint wParam, int lParam)
  {
    if (hWnd != 0 && GetWindowRecord(hWnd) == null)
    {
      SetLastError(1400u); // ERROR_INVALID_WINDOW_HANDLE
      return 0;
    }
    lock (s_messages)
    {
      s_messages.Enqueue(new QueuedMessage { HWnd = hWnd, Message = Msg, WParam = wParam, LParam = lParam });
      Monitor.PulseAll(s_messages);
    }
    return 1;
  }

  internal static unsafe int PostMessageA(HWND__* hWnd, uint Msg, uint wParam, int lParam) => PostMessageA((int) hWnd, Msg, wParam, lParam);

  /// <summary>PostQuitMessage: queues WM_QUIT (18), which ends the loop.</summary>
  internal static void PostQuitMessage(int nExitCode) => PostMessageA(0, 18u, (uint) nExitCode, 0);

  /// <summary>GetMessageA: waits for the next queued message; 0 for WM_QUIT.</summary>
  internal static int GetMessageA(out QueuedMessage msg)
  {
    lock (s_messages)
    {
      while (s_messages.Count == 0)
        Monitor.Wait(s_messages);
      msg = s_messages.Dequeue();
    }
    return msg.Message == 18u ? 0 : 1;
  }

  /// <summary>PeekMessageA with PM_REMOVE: takes the next queued message if there is one.</summary>
  internal static int PeekMessageA(out QueuedMessage msg)
  {
    lock (s_messages)
    {
      bool any = s_messages.Count != 0;
      msg = any ? s_messages.Dequeue() : default(QueuedMessage);
      return any ? 1 : 0;
    }
  }

  private static readonly Dictionary<long, Timer> s_timers = new Dictionary<long, Timer>();

  /// <summary>SetTimer: posts WM_TIMER (275) with the timer's id every uElapse milliseconds; a timer
  /// of the same window and id is replaced. Returns the id, or 0 for a window that doesn't exist.</summary>
  internal static unsafe uint SetTimer(int hWnd, uint nIDEvent, uint uElapse, void* lpTimerFunc)
  {
    if (GetWindowRecord(hWnd) == null)
      return 0u;
    KillTimer(hWnd, nIDEvent);
    lock (s_timers)
      s_timers[(long) hWnd << 32 | nIDEvent] = new Timer(_ => PostMessageA(hWnd, 275u, nIDEvent, 0), null, (int) uElapse, (int) Math.Max(uElapse, 1u));
    return nIDEvent;
  }

  /// <summary>KillTimer: stops the timer; 0 when there was none.</summary>
  internal static int KillTimer(int hWnd, uint uIDEvent)
  {
    lock (s_timers)
    {
      if (!s_timers.TryGetValue((long) hWnd << 32 | uIDEvent, out Timer timer))
        return 0;
      timer.Dispose();
      s_timers.Remove((long) hWnd << 32 | uIDEvent);
      return 1;
    }
  }

  internal static unsafe int KillTimer(HWND__* hWnd, nuint uIDEvent) => KillTimer((int) hWnd, (uint) uIDEvent);

  /// <summary>InvalidateRect: nothing is drawn, so there is nothing to repaint; nonzero for a window.</summary>
  internal static unsafe int InvalidateRect(HWND__* hWnd, tagRECT* lpRect, int bErase) => IsWindow(hWnd);

  /// <summary>UpdateWindow: there is nothing to draw; nonzero for a window.</summary>
  internal static unsafe int UpdateWindow(HWND__* hWnd) => IsWindow(hWnd);

  internal static unsafe HWND__* GetParent(HWND__* hWnd) => (HWND__*) (GetWindowRecord((int) hWnd)?.Parent ?? 0);

  internal static unsafe int IsWindow(HWND__* hWnd) => GetWindowRecord((int) hWnd) == null ? 0 : 1;

  /// <summary>ShowWindow: SW_HIDE (0) hides, other commands show; nonzero when it was visible.</summary>
  internal static unsafe int ShowWindow(HWND__* hWnd, int nCmdShow)
  {
    WindowRecord w = GetWindowRecord((int) hWnd);
    if (w == null)
      return 0;
    bool was = w.Visible;
    w.Visible = nCmdShow != 0;
    return was ? 1 : 0;
  }

  /// <summary>InvalidateRect with the HWND and rectangle as a window class keeps them.</summary>
  internal static unsafe int InvalidateRect(uint hWnd, int lpRect, int bErase) => InvalidateRect((HWND__*) hWnd, (tagRECT*) lpRect, bErase);

  /// <summary>SendMessageA with a string, handle or pointer argument.</summary>
  internal static unsafe int SendMessageA(int hWnd, uint Msg, uint wParam, void* lParam) => SendMessageA(hWnd, Msg, wParam, (int) lParam);

  /// <summary>IsChild: nonzero when hWnd is a child (at any depth) of hWndParent.</summary>
  internal static unsafe int IsChild(int hWndParent, HWND__* hWnd)
  {
    for (int w = GetWindowRecord((int) hWnd)?.Parent ?? 0; w != 0; w = GetWindowRecord(w)?.Parent ?? 0)
      if (w == hWndParent)
        return 1;
    return 0;
  }
}
