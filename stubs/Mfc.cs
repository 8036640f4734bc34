// Stand-in for MFC's windows and dialogs as the parts call them (CWnd, CDialog, CDataExchange with
// DDX_Control, DDX_Text for strings and numbers, DDX_Check, DDX_Radio, DDV_MaxChars and
// DDV_MinMaxInt, UpdateData, CenterWindow, EndDialog, CWnd::FromHandle and GetDlgItem,
// CStringArray::SetAtGrow, SetSize and destructor, CObArray::SetAtGrow and InsertAt,
// CWnd::EnableWindow and SetFocus, DDX_DateTimeCtrl and CDateTimeCtrl::GetTime, DoModal,
// AfxMessageBox, AfxGetModuleState, CRuntimeClass and RUNTIME_CLASS(CDialog)). A CWnd holds its
// HWND at +32 and its vtable at +0; of the vtable this stand-in calls three slots, [0]
// DoDataExchange, [1] OnInitDialog and [2] GetMessageMap, which the parts' constructors fill (see
// NewVtable). The dialog templates are missing, so a dialog's controls come into being when the
// code looks one up or binds it. A message box prints its text to stderr and returns IDOK. No
// screen is drawn.
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CObject
{
}

/// <summary>CWnd: vtable at +0, HWND at +32.</summary>
[StructLayout(LayoutKind.Explicit, Size = 84)]
internal unsafe struct CWnd
{
  [FieldOffset(32)] internal HWND__* _hWnd;
}

[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct CEdit
{
}

/// <summary>A date-time picker: its record's text is the time shown, "yyyy-MM-dd HH:mm:ss" (UTC).</summary>
[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct CDateTimeCtrl
{
}

/// <summary>CObArray: vtable +0, m_pData +4 (object pointers), m_nSize +8, m_nMaxSize +12, m_nGrowBy +16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct CObArray
{
}

[StructLayout(LayoutKind.Explicit, Size = 84)]
internal unsafe struct CComboBox
{
  [FieldOffset(32)] internal HWND__* _hWnd;
}

[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct CListCtrl
{
}

[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct CToolTipCtrl
{
}

[StructLayout(LayoutKind.Sequential, Size = 116)]
internal struct CDialog
{
}

/// <summary>m_bSaveAndValidate +0, m_pDlgWnd +4 (m_idLastControl +8 and m_bEditLastControl +12 go unused).</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CDataExchange
{
}

/// <summary>m_lpszClassName +0, m_nObjectSize +4, m_wSchema +8, m_pfnCreateObject +12,
/// m_pfnGetBaseClass +16, m_pNextClass +20, m_pClassInit +24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct CRuntimeClass
{
}

/// <summary>pfnGetBaseMap +0, lpEntries +4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct AFX_MSGMAP
{
}

/// <summary>CStringArray: vtable +0, m_pData +4 (CString slots), m_nSize +8, m_nMaxSize +12,
/// m_nGrowBy +16.</summary>
[StructLayout(LayoutKind.Explicit, Size = 20)]
internal struct CStringArray
{
  [FieldOffset(8)] internal int m_nSize;
}

internal struct CWinApp
{
}

/// <summary>CArchive: its stream at 0 and its mode at 24 (stubs/Archive.cs).</summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct CArchive
{
}

internal struct CDumpContext
{
}

/// <summary>MFC's CUserException: an exchange that failed its check, already reported.</summary>
internal class UserException : Exception
{
}

internal partial class Module1
{
  private static IntPtr s_moduleState, s_dialogClass;

  /// <summary>A vtable with the three slots this stand-in calls: DoDataExchange, OnInitDialog and
  /// GetMessageMap (null where the class has no message map).</summary>
  internal static unsafe void** NewVtable(void* doDataExchange, void* onInitDialog, void* getMessageMap = null)
  {
    void** vtable = (void**) Module1.@new(12u);
    vtable[0] = doDataExchange;
    vtable[1] = onInitDialog;
    vtable[2] = getMessageMap;
    return vtable;
  }

  /// <summary>size zeroed bytes on the native heap.</summary>
  private static unsafe void* NewZeroed(uint size) => Module1.calloc(size, 1u);

  /// <summary>CDialog::CDialog() for a dialog made with Create: the object starts zeroed, with
  /// no window; the derived class's constructor sets the vtable.</summary>
  internal static unsafe void DialogConstruct(CDialog* c)
  {
    for (int i = 0; i < 116; i++)
      ((byte*) c)[i] = 0;
  }

  /// <summary>CDialog::~CDialog: its window goes (WM_DESTROY first) with the controls in it.</summary>
  internal static unsafe void DialogDestruct(CDialog* c)
  {
    if (*(int*) ((nint) c + 32) != 0)
      Module1.DestroyWindow(*(int*) ((nint) c + 32));
    *(int*) ((nint) c + 32) = 0;
  }

  /// <summary>A window for a CWnd: its record, owned by the object, and its HWND at +32.</summary>
  internal static unsafe int AttachNewWindow(void* c, int hWndParent, int id, string text)
  {
    int hWnd = Module1.CreateWindowRecord(hWndParent, id);
    WindowRecord w = Module1.GetWindowRecord(hWnd);
    w.Object = (int) c;
    w.Text = text ?? "";
    *(int*) ((nint) c + 32) = hWnd;
    return hWnd;
  }

  /// <summary>CDialog::Create: makes the dialog's window, sends it WM_CREATE (-1 from a handler
  /// fails the creation), then WM_INITDIALOG (OnInitDialog through the vtable). Nonzero when the
  /// window exists.</summary>
  internal static unsafe int DialogCreate(CDialog* c, sbyte* lpszTemplateName, CWnd* pParentWnd)
  {
    Module1.AttachNewWindow(c, pParentWnd == null ? 0 : *(int*) ((nint) pParentWnd + 32), 0, null);
    if (Module1.SendMessageA(*(int*) ((nint) c + 32), 1u, 0u, 0) == -1)
    {
      Module1.DialogDestruct(c);
      return 0;
    }
    ((delegate*<CDialog*, int>) (*(void***) c)[1])(c);
    return 1;
  }

  /// <summary>CDialog::OnInitDialog: moves the members into the controls.</summary>
  internal static unsafe int DialogOnInitDialog(CDialog* c)
  {
    Module1.UpdateData((CWnd*) c, 0);
    return 1;
  }

  /// <summary>CWnd::UpdateData: runs DoDataExchange through the vtable, saving the controls into
  /// the members when bSaveAndValidate is nonzero; 0 when a check failed.</summary>
  internal static unsafe int UpdateData(CWnd* c, int bSaveAndValidate)
  {
    int* dx = stackalloc int[4];
    dx[0] = bSaveAndValidate;
    dx[1] = (int) c;
    try
    {
      ((delegate*<CWnd*, CDataExchange*, void>) (*(void***) c)[0])(c, (CDataExchange*) dx);
      return 1;
    }
    catch (UserException)
    {
      return 0;
    }
  }

  /// <summary>CDataExchange::PrepareCtrl: the control's HWND in the dialog being exchanged.</summary>
  private static unsafe int PrepareCtrl(CDataExchange* pDX, int nIDC) => Module1.GetDlgItem(*(int*) (*(int*) ((nint) pDX + 4) + 32), nIDC);

  /// <summary>DDX_Control: binds the member to the control once.</summary>
  internal static unsafe void DDX_Control(CDataExchange* pDX, int nIDC, CWnd* rControl)
  {
    if (*(int*) ((nint) rControl + 32) == 0)
      *(int*) ((nint) rControl + 32) = Module1.PrepareCtrl(pDX, nIDC);
  }

  /// <summary>DDX_Text for a CString: the control's text into the member when saving, the
  /// member into the control otherwise.</summary>
  internal static unsafe void DDX_Text(CDataExchange* pDX, int nIDC, void* value)
  {
    WindowRecord w = Module1.GetWindowRecord(Module1.PrepareCtrl(pDX, nIDC));
    if (*(int*) pDX != 0)
      Module1.SetStringText(value, w.Text);
    else
      w.Text = Module1.GetStringText(value);
  }

  /// <summary>DDV_MaxChars: when saving, a value longer than nChars is reported and fails the
  /// exchange (no one types here, so the edit's own limit is not set).</summary>
  internal static unsafe void DDV_MaxChars(CDataExchange* pDX, void* value, int nChars)
  {
    if (*(int*) pDX != 0 && Module1.GetStringText(value).Length > nChars)
    {
      Module1.AfxMessageBox($"Please enter no more than {nChars} characters.", 48u, 61704u);
      throw new UserException();
    }
  }

  /// <summary>DDX_Text for an int: the control's text parsed when saving (a text that isn't a
  /// number is reported and fails the exchange), the number as text otherwise.</summary>
  internal static unsafe void DDX_Text(CDataExchange* pDX, int nIDC, int* value)
  {
    WindowRecord w = Module1.GetWindowRecord(Module1.PrepareCtrl(pDX, nIDC));
    if (*(int*) pDX == 0)
      w.Text = value->ToString();
    else if (!int.TryParse(w.Text.Trim(), out *value))
    {
      Module1.AfxMessageBox("Please enter an integer.", 48u, uint.MaxValue);
      throw new UserException();
    }
  }

  /// <summary>DDX_Text for a float, in the invariant culture: the control's text parsed when saving (a
  /// text that isn't a number is reported and fails the exchange), the number as text otherwise.</summary>
  internal static unsafe void DDX_Text(CDataExchange* pDX, int nIDC, float* value)
  {
    WindowRecord w = Module1.GetWindowRecord(Module1.PrepareCtrl(pDX, nIDC));
    if (*(int*) pDX == 0)
      w.Text = value->ToString("G6", System.Globalization.CultureInfo.InvariantCulture);
    else if (!float.TryParse(w.Text.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out *value))
    {
      Module1.AfxMessageBox("Please enter a number.", 48u, uint.MaxValue);
      throw new UserException();
    }
  }

  /// <summary>DDV_MinMaxInt: when saving, a value outside [minVal, maxVal] is reported and fails the exchange.</summary>
  internal static unsafe void DDV_MinMaxInt(CDataExchange* pDX, int value, int minVal, int maxVal)
  {
    if (*(int*) pDX != 0 && (value < minVal || value > maxVal))
    {
      Module1.AfxMessageBox($"Please enter an integer between {minVal} and {maxVal}.", 48u, uint.MaxValue);
      throw new UserException();
    }
  }

  /// <summary>DDX_Check: the check box's state (0, 1, or 2 for indeterminate) to and from the member.</summary>
  internal static unsafe void DDX_Check(CDataExchange* pDX, int nIDC, int* value)
  {
    WindowRecord w = Module1.GetWindowRecord(Module1.PrepareCtrl(pDX, nIDC));
    if (*(int*) pDX != 0)
      *value = w.Check;
    else
      w.Check = *value;
  }

  /// <summary>DDX_Radio: the group of radio buttons with ids from nIDC on; the member holds the index
  /// of the checked one, -1 for none. When saving, the group ends at the first id with no button.</summary>
  internal static unsafe void DDX_Radio(CDataExchange* pDX, int nIDC, int* value)
  {
    int dialog = *(int*) (*(int*) ((nint) pDX + 4) + 32);
    Module1.PrepareCtrl(pDX, nIDC);
    if (*(int*) pDX != 0)
    {
      *value = -1;
      for (int i = 0; Module1.FindChildWindow(dialog, nIDC + i) != 0; i++)
        if (Module1.GetWindowRecord(Module1.FindChildWindow(dialog, nIDC + i)).Check != 0)
        {
          *value = i;
          break;
        }
      return;
    }
    for (int i = 0; i <= *value || Module1.FindChildWindow(dialog, nIDC + i) != 0; i++)
      Module1.GetWindowRecord(Module1.GetDlgItem(dialog, nIDC + i)).Check = i == *value ? 1 : 0;
  }

  /// <summary>CWnd::FromHandle: the CWnd that owns the window; a window with none gets a permanent
  /// CWnd of its own. Null for no window.</summary>
  internal static unsafe CWnd* WindowFromHandle(HWND__* hWnd)
  {
    WindowRecord w = Module1.GetWindowRecord((int) hWnd);
    if (w == null)
      return null;
    if (w.Object == 0)
    {
      w.Object = (int) Module1.NewZeroed(84u);
      ((CWnd*) w.Object)->_hWnd = hWnd;
    }
    return (CWnd*) w.Object;
  }

  /// <summary>CWnd::GetDlgItem: the control's CWnd.</summary>
  internal static unsafe CWnd* GetDlgItemWnd(CWnd* c, int nID) => Module1.WindowFromHandle((HWND__*) Module1.GetDlgItem((int) c->_hWnd, nID));

  /// <summary>CWnd::GetDescendantWindow: a child of that id at any depth, or null.</summary>
  internal static unsafe CWnd* GetDescendantWindow(HWND__* hWnd, int nID, int bOnlyPerm)
  {
    int found = Module1.FindChildWindow((int) hWnd, nID);
    if (found != 0)
      return Module1.WindowFromHandle((HWND__*) found);
    foreach (int child in Module1.GetChildWindows((int) hWnd))
    {
      CWnd* deeper = Module1.GetDescendantWindow((HWND__*) child, nID, bOnlyPerm);
      if (deeper != null)
        return deeper;
    }
    return null;
  }

  /// <summary>CWnd::ShowWindow.</summary>
  internal static unsafe int WndShowWindow(CWnd* c, int nCmdShow) => Module1.ShowWindow(c->_hWnd, nCmdShow);

  /// <summary>CWnd::IsWindowEnabled.</summary>
  internal static unsafe int IsWndEnabled(CWnd* c) => Module1.GetWindowRecord((int) c->_hWnd)?.Enabled == false ? 0 : 1;

  /// <summary>CWnd::OnSettingChange: the default procedure has nothing to do.</summary>
  internal static unsafe void WndOnSettingChange(CWnd* c, uint uFlags, sbyte* lpszSection)
  {
  }

  /// <summary>CWnd::PreCreateWindow and its frame and view forms: the styles stand as they are.</summary>
  internal static unsafe int WndPreCreateWindow(void* c, tagCREATESTRUCTA* cs) => 1;

  /// <summary>CDialog::EndDialog: the dialog's result is kept at +112 (m_nModalResult) and its window goes.</summary>
  internal static unsafe void EndDialog(CDialog* c, int nResult)
  {
    *(int*) ((nint) c + 112) = nResult;
    Module1.DialogDestruct(c);
  }

  /// <summary>CDialog::OnOK: saves the controls into the members, then ends the dialog with IDOK.</summary>
  internal static unsafe void DialogOnOK(CDialog* c)
  {
    if (Module1.UpdateData((CWnd*) c, 1) != 0)
      Module1.EndDialog(c, 1);
  }

  /// <summary>CStringArray::SetAtGrow: grows the array (new slots empty) to hold nIndex, then assigns.</summary>
  internal static unsafe void SetAtGrow(CStringArray* c, int nIndex, void* newElement)
  {
    if (nIndex >= *(int*) ((nint) c + 8))
      Module1.SetSlotArraySize(c, nIndex + 1);
    Module1.CopyStringHandle(*(int**) ((nint) c + 4) + nIndex, newElement);
  }

  /// <summary>SetSize for an array of 4-byte slots (CObArray, CStringArray): new slots are zeroed
  /// (null pointers, empty strings); the storage only grows.</summary>
  private static unsafe void SetSlotArraySize(void* c, int nNewSize)
  {
    int size = *(int*) ((nint) c + 8);
    if (nNewSize > *(int*) ((nint) c + 12))
    {
      int* data = (int*) Module1.NewZeroed((uint) nNewSize * 4u);
      for (int i = 0; i < size; i++)
        data[i] = (*(int**) ((nint) c + 4))[i];
      Module1.delete(*(void**) ((nint) c + 4));
      *(int**) ((nint) c + 4) = data;
      *(int*) ((nint) c + 12) = nNewSize;
    }
    for (int i = size; i < nNewSize; i++)
      (*(int**) ((nint) c + 4))[i] = 0;
    *(int*) ((nint) c + 8) = nNewSize;
  }

  /// <summary>CStringArray::SetSize: the strings past the new size are freed.</summary>
  internal static unsafe void StringArraySetSize(CStringArray* c, int nNewSize, int nGrowBy)
  {
    for (int i = nNewSize; i < *(int*) ((nint) c + 8); i++)
      Module1.DestroyStringHandle(*(int**) ((nint) c + 4) + i);
    Module1.SetSlotArraySize(c, nNewSize);
  }

  /// <summary>CStringArray's destructor: its strings and storage are freed.</summary>
  internal static unsafe void DestroyStringArray(CStringArray* c)
  {
    Module1.StringArraySetSize(c, 0, -1);
    Module1.delete(*(void**) ((nint) c + 4));
    *(int*) ((nint) c + 4) = *(int*) ((nint) c + 12) = 0;
  }

  /// <summary>CObArray::SetAtGrow: grows the array (new slots null) to hold nIndex, then stores the pointer.</summary>
  internal static unsafe void ObArraySetAtGrow(CObArray* c, int nIndex, CObject* newElement)
  {
    if (nIndex >= *(int*) ((nint) c + 8))
      Module1.SetSlotArraySize(c, nIndex + 1);
    (*(CObject***) ((nint) c + 4))[nIndex] = newElement;
  }

  /// <summary>CObArray::InsertAt: nCount copies of the pointer at nIndex, the elements from there moved up.</summary>
  internal static unsafe void ObArrayInsertAt(CObArray* c, int nIndex, CObject* newElement, int nCount)
  {
    int size = *(int*) ((nint) c + 8);
    Module1.SetSlotArraySize(c, Math.Max(size, nIndex) + nCount);
    CObject** data = *(CObject***) ((nint) c + 4);
    for (int i = size - 1; i >= nIndex; i--)
      data[i + nCount] = data[i];
    for (int i = 0; i < nCount; i++)
      data[nIndex + i] = newElement;
  }

  /// <summary>CWnd::EnableWindow.</summary>
  internal static unsafe int EnableWindow(CWnd* c, int bEnable) => Module1.EnableWindow((int) c->_hWnd, bEnable);

  /// <summary>CWnd::SetFocus: the window that had the focus, null for none.</summary>
  internal static unsafe CWnd* SetFocus(CWnd* c) => Module1.WindowFromHandle((HWND__*) Module1.SetFocus((int) c->_hWnd));

  /// <summary>CDateTimeCtrl::GetTime for a CTime (seconds since 1970): GDT_VALID (0), or GDT_NONE
  /// (1) with the time kept when the picker shows none.</summary>
  internal static unsafe uint DateTimeGetTime(CDateTimeCtrl* c, void* time)
  {
    if (!DateTime.TryParseExact(Module1.GetWindowRecord(*(int*) ((nint) c + 32))?.Text, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out DateTime shown))
      return 1u;
    *(long*) time = new DateTimeOffset(shown, TimeSpan.Zero).ToUnixTimeSeconds();
    return 0u;
  }

  /// <summary>DDX_DateTimeCtrl for a CTime: the picker's time into the member when saving, the
  /// member's time into the picker otherwise.</summary>
  internal static unsafe void DDX_DateTimeCtrl(CDataExchange* pDX, int nIDC, void* value)
  {
    int hWnd = Module1.PrepareCtrl(pDX, nIDC);
    if (*(int*) pDX != 0)
      Module1.DateTimeGetTime((CDateTimeCtrl*) Module1.WindowFromHandle((HWND__*) hWnd), value);
    else
      Module1.GetWindowRecord(hWnd).Text = DateTimeOffset.FromUnixTimeSeconds(*(long*) value).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
  }

  /// <summary>CDialog::DoModal: no one can answer a dialog here, so it opens (OnInitDialog moves its
  /// members into its controls), prints one line to stderr with the texts it shows, and is closed
  /// at once as by its Cancel button: IDCANCEL (2).</summary>
  internal static unsafe int DialogDoModal(CDialog* c)
  {
    Module1.DialogCreate(c, null, null);
    var texts = new System.Collections.Generic.List<string>();
    var children = Module1.GetChildWindows(*(int*) ((nint) c + 32));
    children.Sort();
    foreach (int child in children)
      if (Module1.GetWindowRecord(child).Text.Length > 0)
        texts.Add(Module1.GetWindowRecord(child).Text);
    Console.Error.WriteLine("dialog: " + string.Join(" | ", texts));
    Module1.DialogDestruct(c);
    return 2;
  }

  /// <summary>CWnd::CenterWindow: no screen, so nothing moves.</summary>
  internal static unsafe void CenterWindow(CWnd* c, int pAlternateOwner)
  {
  }

  /// <summary>CDialog::PreTranslateMessage: no dialog keys to translate here, so the message goes on.</summary>
  internal static unsafe int DialogPreTranslateMessage(CDialog* c, tagMSG* pMsg) => 0;

  /// <summary>CListCtrl::InsertItem: the item's text goes into the list's items at nItem (the end
  /// when past it); its index is returned.</summary>
  internal static unsafe int ListInsertItem(CListCtrl* c, uint nMask, int nItem, sbyte* lpszItem, uint nState, uint nStateMask, int nImage, int lParam)
  {
    WindowRecord w = Module1.GetWindowRecord(*(int*) ((nint) c + 32));
    if (w == null)
      return -1;
    nItem = Math.Min(Math.Max(nItem, 0), w.Items.Count);
    w.Items.Insert(nItem, lpszItem == null ? "" : new string(lpszItem));
    return nItem;
  }

  /// <summary>CWnd::Default: the default window procedure has nothing to do.</summary>
  internal static unsafe int WindowDefault(CWnd* c) => 0;

  /// <summary>AfxMessageBox: prints the text to stderr; the parts' boxes have one button, OK (IDOK, 1).</summary>
  internal static int AfxMessageBox(string lpszText, uint nType, uint nIDHelp)
  {
    Console.Error.WriteLine(lpszText);
    return 1;
  }

  /// <summary>AfxGetModuleState: the module state; m_pCurrentWinApp at +4 is null in a library.</summary>
  internal static unsafe void* AfxGetModuleState()
  {
    if (s_moduleState == IntPtr.Zero)
      s_moduleState = (IntPtr) Module1.NewZeroed(64u);
    return (void*) s_moduleState;
  }

  /// <summary>A CRuntimeClass: its name, object size, CreateObject factory and base-class getter.</summary>
  internal static unsafe CRuntimeClass* NewRuntimeClass(string name, int size, void* createObject, void* getBaseClass)
  {
    var c = (CRuntimeClass*) Module1.NewZeroed(28u);
    *(IntPtr*) c = Marshal.StringToHGlobalAnsi(name);
    *(int*) ((nint) c + 4) = size;
    *(ushort*) ((nint) c + 8) = 65535;
    *(void**) ((nint) c + 12) = createObject;
    *(void**) ((nint) c + 16) = getBaseClass;
    return c;
  }

  /// <summary>The runtime class of an MFC base class, made once.</summary>
  private static unsafe CRuntimeClass* BaseRuntimeClass(ref IntPtr cache, string name, int size)
  {
    if (cache == IntPtr.Zero)
      cache = (IntPtr) Module1.NewRuntimeClass(name, size, null, null);
    return (CRuntimeClass*) cache;
  }

  /// <summary>RUNTIME_CLASS(CDialog).</summary>
  internal static unsafe CRuntimeClass* DialogRuntimeClass() => BaseRuntimeClass(ref s_dialogClass, "CDialog", 116);

  /// <summary>CWnd::GetDlgCtrlID: the control's id, 0 for a window that isn't one.</summary>
  internal static unsafe int GetDlgCtrlID(CWnd* c) => Module1.GetWindowRecord((int) c->_hWnd)?.Id ?? 0;

  /// <summary>CWnd::SetWindowText.</summary>
  internal static unsafe void SetWindowText(CWnd* c, sbyte* lpszString)
  {
    WindowRecord w = Module1.GetWindowRecord((int) c->_hWnd);
    if (w != null)
      w.Text = new string(lpszString);
  }

  /// <summary>CWnd::DestroyWindow: the window goes (WM_DESTROY first) and the CWnd no longer has one.</summary>
  internal static unsafe int WndDestroyWindow(CWnd* c)
  {
    int result = Module1.DestroyWindow((int) c->_hWnd);
    c->_hWnd = null;
    return result;
  }

  /// <summary>DDX_CBIndex: the combo box's selected index (-1 for none) to and from the member.</summary>
  internal static unsafe void DDX_CBIndex(CDataExchange* pDX, int nIDC, int* index)
  {
    WindowRecord w = Module1.GetWindowRecord(Module1.PrepareCtrl(pDX, nIDC));
    if (*(int*) pDX != 0)
      *index = w.Selection;
    else
      w.Selection = *index;
  }

  /// <summary>CWinApp::EndWaitCursor: there is no cursor to restore.</summary>
  internal static unsafe void EndWaitCursor(int app)
  {
  }

  /// <summary>CToolTipCtrl::DelTool: no tooltip is shown here, so there is no tool to remove.</summary>
  internal static unsafe void ToolTipDelTool(CToolTipCtrl* c, CWnd* pWnd, uint nIDTool)
  {
  }
}
