// Stand-in for MFC's application side as the programs call it: CWinApp (the app object where
// AfxGetApp finds it), runtime classes with their CreateObject factories, message maps and the
// dispatch of a message to its handler, the single-document template that opens the document, the
// main frame and its view, CFrameWnd::GetActiveDocument, CDocument::OnCloseDocument, and the
// message loop of CWinApp::Run. No screen is drawn: a frame or view is a window record
// (stubs/Windows.cs) owned by its object, and each top-level window prints one line (its class and
// title) to stderr. The loop ends on WM_QUIT; when the program's standard input ends, the main
// frame is sent WM_CLOSE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

[StructLayout(LayoutKind.Sequential, Size = 124)]
internal struct CDocument
{
}

/// <summary>CView: a CWnd with the document at 84.</summary>
[StructLayout(LayoutKind.Sequential, Size = 88)]
internal struct CView
{
}

[StructLayout(LayoutKind.Sequential, Size = 164)]
internal struct CFormView
{
}

[StructLayout(LayoutKind.Sequential, Size = 232)]
internal struct CFrameWnd
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct IDispatch
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct tagVARIANT
{
}

/// <summary>One entry of a message map: the message, notification code, first and last control
/// id, the handler's signature (AfxSig_*) and the handler.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct AFX_MSGMAP_ENTRY
{
  internal uint nMessage, nCode, nID, nLastID, nSig;
  internal IntPtr pfn;

  internal AFX_MSGMAP_ENTRY(uint message, uint code, uint id, uint lastId, uint sig, IntPtr handler)
  {
    nMessage = message;
    nCode = code;
    nID = id;
    nLastID = lastId;
    nSig = sig;
    pfn = handler;
  }
}

internal partial class Module1
{
  /// <summary>The handlers' signatures: vv void(this), lwl LRESULT(this, WPARAM, LPARAM), vw
  /// void(this, UINT), vws void(this, UINT, LPCSTR), is int(this, LPCREATESTRUCT) (-1 fails the
  /// creation), vNMHDRpl void(this, NMHDR*, LRESULT*) for a WM_NOTIFY of its code from its control,
  /// vwww void(this, UINT, UINT, UINT) for keys (the key, its repeat count and flags from lParam),
  /// vbw void(this, BOOL, UINT) for WM_SHOWWINDOW, hDWw HBRUSH(this, CDC*, CWnd*, UINT) for WM_CTLCOLOR.</summary>
  internal const uint AfxSig_end = 0u, AfxSig_vv = 1u, AfxSig_lwl = 2u, AfxSig_vw = 3u, AfxSig_vws = 4u, AfxSig_is = 5u, AfxSig_vNMHDRpl = 6u, AfxSig_vwww = 7u, AfxSig_vbw = 8u, AfxSig_hDWw = 9u;

  internal const uint WM_CREATE = 1u, WM_DESTROY = 2u, WM_CLOSE = 16u, WM_QUIT = 18u, WM_CTLCOLOR = 25u, WM_SETTINGCHANGE = 26u, WM_NOTIFY = 78u, WM_COMMAND = 273u, WM_TIMER = 275u, WM_USER = 1024u;

  private static int s_mainWnd;
  private static uint s_lastRegisteredMessage = 0xC000u;
  private static readonly Dictionary<string, uint> s_registeredMessages = new Dictionary<string, uint>();
  private static readonly Dictionary<int, int> s_documentFrames = new Dictionary<int, int>();

  /// <summary>A message map: the base map's getter (null for none) and the entries, ended by an empty one.</summary>
  internal static unsafe AFX_MSGMAP* NewMessageMap(delegate*<AFX_MSGMAP*> getBaseMap, params AFX_MSGMAP_ENTRY[] entries)
  {
    var entryTable = (AFX_MSGMAP_ENTRY*) Module1.NewZeroed((uint) (entries.Length + 1) * 24u);
    for (int i = 0; i < entries.Length; i++)
      entryTable[i] = entries[i];
    var map = (AFX_MSGMAP*) Module1.@new(8u);
    *(void**) map = getBaseMap;
    *(AFX_MSGMAP_ENTRY**) ((nint) map + 4) = entryTable;
    return map;
  }

  private static IntPtr s_emptyMessageMap;

  /// <summary>The message map of a base class that adds no entries (CStatusBar's, CView's).</summary>
  internal static unsafe AFX_MSGMAP* GetBaseMessageMap()
  {
    if (s_emptyMessageMap == IntPtr.Zero)
      s_emptyMessageMap = (IntPtr) Module1.NewMessageMap(null);
    return (AFX_MSGMAP*) s_emptyMessageMap;
  }

  /// <summary>RegisterWindowMessageA: one message number per name, from 0xC000.</summary>
  internal static unsafe uint RegisterWindowMessageA(sbyte* lpString)
  {
    lock (s_registeredMessages)
    {
      string name = new string(lpString);
      if (!s_registeredMessages.TryGetValue(name, out uint message))
        s_registeredMessages[name] = message = s_lastRegisteredMessage++;
      return message;
    }
  }

  /// <summary>CWnd::WindowProc: the message reaches the first handler for it in the owner's map (or
  /// its base maps); what none handles gets the default: WM_CLOSE closes the window (a frame's
  /// document first), and the main window's end posts WM_QUIT. WM_CTLCOLORMSGBOX to WM_CTLCOLORSTATIC
  /// reach an ON_WM_CTLCOLOR entry (WM_CTLCOLOR) with their control type, as MFC sends them.</summary>
  internal static unsafe int DispatchWindowMessage(int hWnd, uint message, uint wParam, int lParam)
  {
    uint ctlType = message - 0x132u;
    if (ctlType <= 6u)
      message = WM_CTLCOLOR;
    WindowRecord w = Module1.GetWindowRecord(hWnd);
    if (w == null || w.Object == 0)
      return 0;
    void* self = (void*) w.Object;
    void** vtable = *(void***) self;
    void* getMap = vtable == null ? null : vtable[2];
    for (AFX_MSGMAP* map = getMap == null ? null : ((delegate*<void*, AFX_MSGMAP*>) getMap)(self); map != null; map = *(void**) map == null ? null : ((delegate*<AFX_MSGMAP*>) *(void**) map)())
    {
      for (AFX_MSGMAP_ENTRY* e = *(AFX_MSGMAP_ENTRY**) ((nint) map + 4); e->nSig != AfxSig_end; e++)
      {
        bool command = message == WM_COMMAND && e->nMessage == WM_COMMAND && e->nCode == (wParam >> 16) && (wParam & 0xFFFFu) >= e->nID && (wParam & 0xFFFFu) <= e->nLastID;
        bool notify = message == WM_NOTIFY && e->nMessage == WM_NOTIFY && e->nCode == (uint) ((int*) lParam)[2] && (uint) ((int*) lParam)[1] >= e->nID && (uint) ((int*) lParam)[1] <= e->nLastID;
        if (!command && !notify && (message == WM_COMMAND || message == WM_NOTIFY || e->nMessage != message))
          continue;
        switch (e->nSig)
        {
          case AfxSig_vv: ((delegate*<void*, void>) e->pfn)(self); return 0;
          case AfxSig_lwl: return ((delegate*<void*, uint, int, int>) e->pfn)(self, wParam, lParam);
          case AfxSig_vw: ((delegate*<void*, uint, void>) e->pfn)(self, wParam); return 0;
          case AfxSig_vbw: ((delegate*<void*, int, uint, void>) e->pfn)(self, (int) wParam, (uint) lParam); return 0;
          case AfxSig_vws: ((delegate*<void*, uint, sbyte*, void>) e->pfn)(self, wParam, (sbyte*) lParam); return 0;
          case AfxSig_is: return ((delegate*<void*, void*, int>) e->pfn)(self, (void*) lParam);
          case AfxSig_vNMHDRpl:
            int result = 0;
            ((delegate*<void*, void*, int*, void>) e->pfn)(self, (void*) lParam, &result);
            return result;
          case AfxSig_vwww: ((delegate*<void*, uint, uint, uint, void>) e->pfn)(self, wParam, (uint) lParam & 0xFFFFu, (uint) lParam >> 16); return 0;
          case AfxSig_hDWw:
            var dc = new CDC { _hDC = (HDC__*) wParam };
            return (int) ((delegate*<void*, CDC*, CWnd*, uint, void*>) e->pfn)(self, &dc, Module1.WindowFromHandle((HWND__*) lParam), ctlType);
        }
      }
    }
    if (message == WM_CLOSE)
    {
      int document = (int) Module1.FrameGetActiveDocument(hWnd);
      if (document != 0)
        ((delegate*<void*, void>) (*(void***) document)[0])((void*) document);
      else
        Module1.DestroyMainOrChild(hWnd);
    }
    return 0;
  }

  static partial void DispatchToOwner(int hWnd, uint Msg, uint wParam, int lParam, ref int result) => result = Module1.DispatchWindowMessage(hWnd, Msg, wParam, lParam);

  private static void DestroyMainOrChild(int hWnd)
  {
    Module1.DestroyWindow(hWnd);
    if (hWnd == s_mainWnd)
    {
      s_mainWnd = 0;
      Module1.PostQuitMessage(0);
    }
  }

  /// <summary>CFrameWnd::GetActiveDocument: the document the frame shows; null for none.</summary>
  internal static unsafe CDocument* FrameGetActiveDocument(int hFrame)
  {
    lock (s_documentFrames)
      return (CDocument*) (s_documentFrames.TryGetValue(hFrame, out int d) ? d : 0);
  }

  /// <summary>CDocument::OnCloseDocument: the frames that show the document close.</summary>
  internal static unsafe void DocumentOnCloseDocument(CDocument* document)
  {
    var frames = new List<int>();
    lock (s_documentFrames)
      foreach (var pair in s_documentFrames)
        if (pair.Value == (int) document)
          frames.Add(pair.Key);
    foreach (int frame in frames)
    {
      lock (s_documentFrames)
        s_documentFrames.Remove(frame);
      Module1.DestroyMainOrChild(frame);
    }
  }

  /// <summary>CWnd::WindowProc: the message goes through the window's message map.</summary>
  internal static unsafe int WndWindowProc(CWnd* c, uint message, uint wParam, int lParam) => Module1.DispatchWindowMessage((int) c->_hWnd, message, wParam, lParam);

  /// <summary>CDocument::OnNewDocument: the new document starts unmodified (flag at +72).</summary>
  internal static unsafe int DocumentOnNewDocument(CDocument* document)
  {
    *(int*) ((nint) document + 72) = 0;
    return 1;
  }

  /// <summary>CDocument::SaveModified: with no one to ask, closing may go on.</summary>
  internal static unsafe int DocumentSaveModified(CDocument* document) => 1;

  private static IntPtr s_propertySheetClass, s_propertyPageClass, s_objectClass, s_documentClass, s_formViewClass, s_frameClass, s_statusBarClass, s_windowClass;

  internal static unsafe CRuntimeClass* ObjectRuntimeClass() => BaseRuntimeClass(ref s_objectClass, "CObject", 4);

  internal static unsafe CRuntimeClass* DocumentRuntimeClass() => BaseRuntimeClass(ref s_documentClass, "CDocument", 124);

  internal static unsafe CRuntimeClass* FormViewRuntimeClass() => BaseRuntimeClass(ref s_formViewClass, "CFormView", 164);

  internal static unsafe CRuntimeClass* PropertySheetRuntimeClass() => BaseRuntimeClass(ref s_propertySheetClass, "CPropertySheet", 116);

  internal static unsafe CRuntimeClass* PropertyPageRuntimeClass() => BaseRuntimeClass(ref s_propertyPageClass, "CPropertyPage", 116);

  private static unsafe AFX_MSGMAP* s_dialogMap;

  /// <summary>CDialog's message map: IDOK (1) is OnOK, IDCANCEL (2) ends the dialog with IDCANCEL.</summary>
  internal static unsafe AFX_MSGMAP* DialogMessageMap() => s_dialogMap != null ? s_dialogMap : (s_dialogMap = Module1.NewMessageMap(null,
    new AFX_MSGMAP_ENTRY(WM_COMMAND, 0, 1, 1, AfxSig_vv, (IntPtr) (delegate*<CDialog*, void>) &DialogOnOK),
    new AFX_MSGMAP_ENTRY(WM_COMMAND, 0, 2, 2, AfxSig_vv, (IntPtr) (delegate*<CDialog*, void>) &DialogOnCancel)));

  internal static unsafe void DialogOnCancel(CDialog* c) => Module1.EndDialog(c, 2);

  /// <summary>CDialog::GetMessageMap, for a dialog class with no map of its own.</summary>
  internal static unsafe AFX_MSGMAP* DialogGetMessageMap(CDialog* c) => Module1.DialogMessageMap();

  /// <summary>CCmdTarget::BeginWaitCursor: no screen, so no cursor changes.</summary>
  internal static void BeginWaitCursor(nint target)
  {
  }

  internal static unsafe CRuntimeClass* FrameWndRuntimeClass() => BaseRuntimeClass(ref s_frameClass, "CFrameWnd", 232);

  internal static unsafe CRuntimeClass* StatusBarRuntimeClass() => BaseRuntimeClass(ref s_statusBarClass, "CStatusBar", 168);

  internal static unsafe CRuntimeClass* WndRuntimeClass() => BaseRuntimeClass(ref s_windowClass, "CWnd", 84);

  /// <summary>CRuntimeClass::CreateObject.</summary>
  internal static unsafe void* CreateObject(CRuntimeClass* c) => ((delegate*<void*>) *(void**) ((nint) c + 12))();

  internal static unsafe string RuntimeClassName(CRuntimeClass* c) => Marshal.PtrToStringAnsi(*(IntPtr*) c);

  /// <summary>CSingleDocTemplate::OpenDocumentFile(NULL): makes the document, the frame and its view
  /// from their runtime classes; the frame is created (WM_CREATE) before the view, the view
  /// (AFX_IDW_PANE_FIRST) gets the document at 84 and its first UpdateData(FALSE)
  /// (CFormView::OnInitialUpdate), and the frame, shown, becomes the main window. A document's
  /// vtable slot [0] is its OnCloseDocument. Null when a creation fails.</summary>
  internal static unsafe CFrameWnd* OpenDocumentFile(CRuntimeClass* documentClass, CRuntimeClass* frameClass, CRuntimeClass* viewClass, string title)
  {
    void* document = Module1.CreateObject(documentClass);
    void* frame = Module1.CreateObject(frameClass);
    int hFrame = Module1.AttachNewWindow(frame, 0, 0, title);
    Console.Error.WriteLine($"window: {Module1.RuntimeClassName(frameClass)} \"{title}\"");
    lock (s_documentFrames)
      s_documentFrames[hFrame] = (int) document;
    s_mainWnd = hFrame;
    if (Module1.SendMessageA(hFrame, WM_CREATE, 0u, 0) == -1)
      return null;
    void* view = Module1.CreateObject(viewClass);
    *(void**) ((nint) view + 84) = document;
    int hView = Module1.AttachNewWindow(view, hFrame, 59648, "");
    if (Module1.SendMessageA(hView, WM_CREATE, 0u, 0) == -1)
      return null;
    Module1.UpdateData((CWnd*) view, 0);
    Module1.ShowWindow((HWND__*) hFrame, 1);
    return (CFrameWnd*) frame;
  }

  /// <summary>The main window's HWND (CWinThread::m_pMainWnd's), 0 once it is gone.</summary>
  internal static int GetMainWindow() => s_mainWnd;

  /// <summary>AfxGetApp's answer: the app object is kept at the module state's +4.</summary>
  internal static unsafe void SetCurrentApp(void* app) => *(void**) ((nint) Module1.AfxGetModuleState() + 4) = app;

  internal static unsafe void* AfxGetApp() => *(void**) ((nint) Module1.AfxGetModuleState() + 4);

  /// <summary>CWinThread::Run: dispatches the queued messages until WM_QUIT and returns its exit
  /// code. A reader thread watches input (the program's standard input) and sends the main window
  /// WM_CLOSE when it ends.</summary>
  internal static int RunMessageLoop(TextReader input)
  {
    var watcher = new Thread(() =>
    {
      while (input.ReadLine() != null)
      {
      }
      Module1.PostMessageA(s_mainWnd, WM_CLOSE, 0u, 0);
    }) { IsBackground = true };
    watcher.Start();
    QueuedMessage msg;
    while (Module1.GetMessageA(out msg) != 0)
      Module1.DispatchWindowMessage(msg.HWnd, msg.Message, msg.WParam, msg.LParam);
    return (int) msg.WParam;
  }

  /// <summary>CWnd's accessibility (IAccessible) as a window without an accessible proxy gives
  /// it: children are simple elements, the name is the window's text, and nothing is on screen.</summary>
  internal static unsafe int WndGetAccessibleChild(CWnd* c, tagVARIANT varChild, IDispatch** ppdispChild)
  {
    *ppdispChild = null;
    return 1; // S_FALSE
  }

  internal static unsafe int WndGetAccessibleChildCount(CWnd* c) => Module1.GetChildWindows((int) c->_hWnd).Count;

  internal static unsafe int WndGetAccessibleName(CWnd* c, tagVARIANT varChild, char** pszName)
  {
    *pszName = (char*) Marshal.StringToBSTR(Module1.GetWindowRecord((int) c->_hWnd)?.Text ?? "");
    return 0;
  }

  internal static unsafe int WndGetAccessibleLocation(CWnd* c, tagVARIANT varChild, int* pxLeft, int* pyTop, int* pcxWidth, int* pcyHeight)
  {
    *pxLeft = *pyTop = *pcxWidth = *pcyHeight = 0;
    return 0;
  }

  internal static unsafe int WndHitTestAccessible(CWnd* c, int xLeft, int yTop, tagVARIANT* pvarChild)
  {
    *(short*) pvarChild = 0; // VT_EMPTY: the point isn't on the window
    return 1;
  }

  /// <summary>CFormView::OnCreate: the default creation succeeds (0).</summary>
  internal static unsafe int FormViewOnCreate(CFormView* c, tagCREATESTRUCTA* lpCreateStruct) => Module1.WindowDefault((CWnd*) c);
}
