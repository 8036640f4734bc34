// Stand-in for MFC's windows and dialogs as the parts call them (CWnd, CDialog, CDataExchange with
// DDX_Control, DDX_Text and DDV_MaxChars, UpdateData, CenterWindow, AfxMessageBox,
// AfxGetModuleState). A CWnd holds its HWND at +32 and its vtable at +0; of
// the vtable this stand-in calls two slots, [0] DoDataExchange and [1] OnInitDialog, which the
// parts' constructors fill (see NewVtable). The dialog templates are missing, so a dialog's
// controls come into being when the code looks one up or binds it. A message box prints its text
// to stderr and returns its default button. No screen is drawn.
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CObject
{
}

/// <summary>CWnd: vtable at +0, HWND at +32.</summary>
[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct CWnd
{
}

[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct CEdit
{
}

[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct CComboBox
{
}

[StructLayout(LayoutKind.Sequential, Size = 116)]
internal struct CDialog
{
}

/// <summary>m_bSaveAndValidate +0, m_pDlgWnd +4, m_idLastControl +8, m_bEditLastControl +12.</summary>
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
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct CStringArray
{
}

internal struct CWinApp
{
}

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

  /// <summary>A vtable with the two slots this stand-in calls: DoDataExchange and OnInitDialog.</summary>
  internal static unsafe void** NewVtable(void* doDataExchange, void* onInitDialog)
  {
    void** vtable = (void**) Module1.@new(8u);
    vtable[0] = doDataExchange;
    vtable[1] = onInitDialog;
    return vtable;
  }

  /// <summary>size zeroed bytes from operator new.</summary>
  private static unsafe void* NewZeroed(uint size)
  {
    byte* p = (byte*) Module1.@new(size);
    for (uint i = 0; i < size; i++)
      p[i] = 0;
    return p;
  }

  /// <summary>CDialog::CDialog() for a dialog made with Create: the object starts zeroed, with
  /// no window; the derived class's constructor sets the vtable.</summary>
  internal static unsafe void DialogConstruct(CDialog* c)
  {
    for (int i = 0; i < 116; i++)
      ((byte*) c)[i] = 0;
  }

  /// <summary>CDialog::~CDialog: its window, with the controls in it, goes.</summary>
  internal static unsafe void DialogDestruct(CDialog* c)
  {
    if (*(int*) ((nint) c + 32) != 0)
      Module1.DestroyWindow(*(int*) ((nint) c + 32));
    *(int*) ((nint) c + 32) = 0;
  }

  /// <summary>CDialog::Create: makes the dialog's window, then sends it WM_INITDIALOG
  /// (OnInitDialog through the vtable). Nonzero when the window exists.</summary>
  internal static unsafe int DialogCreate(CDialog* c, sbyte* lpszTemplateName, CWnd* pParentWnd)
  {
    int parent = pParentWnd == null ? 0 : *(int*) ((nint) pParentWnd + 32);
    *(int*) ((nint) c + 32) = Module1.CreateWindowRecord(parent, 0);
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
    dx[2] = 0;
    dx[3] = 0;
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

  /// <summary>CDataExchange::PrepareCtrl and PrepareEditCtrl: the control's HWND, remembered as
  /// the last one exchanged.</summary>
  private static unsafe int PrepareCtrl(CDataExchange* pDX, int nIDC, bool edit)
  {
    *(int*) ((nint) pDX + 8) = nIDC;
    *(int*) ((nint) pDX + 12) = edit ? 1 : 0;
    return Module1.GetDlgItem(*(int*) (*(int*) ((nint) pDX + 4) + 32), nIDC);
  }

  /// <summary>DDX_Control: binds the member to the control once.</summary>
  internal static unsafe void DDX_Control(CDataExchange* pDX, int nIDC, CWnd* rControl)
  {
    if (*(int*) ((nint) rControl + 32) == 0)
      *(int*) ((nint) rControl + 32) = Module1.PrepareCtrl(pDX, nIDC, false);
  }

  /// <summary>DDX_Text for a CString: the control's text into the member when saving, the
  /// member into the control otherwise.</summary>
  internal static unsafe void DDX_Text(CDataExchange* pDX, int nIDC, void* value)
  {
    WindowRecord w = Module1.GetWindowRecord(Module1.PrepareCtrl(pDX, nIDC, true));
    if (*(int*) pDX != 0)
      Module1.SetStringText(value, w.Text);
    else
      w.Text = Module1.GetStringText(value);
  }

  /// <summary>DDV_MaxChars: when saving, a value longer than nChars is reported and fails the
  /// exchange; otherwise the last edit control is limited to nChars (EM_LIMITTEXT).</summary>
  internal static unsafe void DDV_MaxChars(CDataExchange* pDX, void* value, int nChars)
  {
    if (*(int*) pDX != 0 && Module1.GetStringText(value).Length > nChars)
    {
      Module1.AfxMessageBox($"Please enter no more than {nChars} characters.", 48u, 61704u);
      throw new UserException();
    }
    if (*(int*) ((nint) pDX + 8) != 0 && *(int*) ((nint) pDX + 12) != 0)
      Module1.SendMessageA(Module1.GetDlgItem(*(int*) (*(int*) ((nint) pDX + 4) + 32), *(int*) ((nint) pDX + 8)), 197u, (uint) nChars, 0);
  }

  /// <summary>CWnd::CenterWindow: no screen, so nothing moves.</summary>
  internal static unsafe void CenterWindow(CWnd* c, int pAlternateOwner)
  {
  }

  /// <summary>CWnd::Default: the default window procedure has nothing to do.</summary>
  internal static unsafe int WindowDefault(CWnd* c) => 0;

  /// <summary>AfxMessageBox: prints the text to stderr and returns the default (first) button.</summary>
  internal static int AfxMessageBox(string lpszText, uint nType, uint nIDHelp)
  {
    Console.Error.WriteLine(lpszText);
    switch (nType & 15u)
    {
      case 2u: return 3; // IDABORT
      case 3u: case 4u: return 6; // IDYES
      case 5u: return 4; // IDRETRY
      default: return 1; // IDOK
    }
  }

  /// <summary>AfxGetModuleState: the module state; m_pCurrentWinApp at +4 is null in a library.</summary>
  internal static unsafe void* AfxGetModuleState()
  {
    if (s_moduleState == IntPtr.Zero)
      s_moduleState = (IntPtr) Module1.NewZeroed(64u);
    return (void*) s_moduleState;
  }

  /// <summary>RUNTIME_CLASS(CDialog).</summary>
  internal static unsafe CRuntimeClass* DialogRuntimeClass()
  {
    if (s_dialogClass == IntPtr.Zero)
    {
      s_dialogClass = (IntPtr) Module1.NewZeroed(28u);
      *(IntPtr*) s_dialogClass = Marshal.StringToHGlobalAnsi("CDialog");
      *(int*) ((nint) s_dialogClass + 4) = 116;
      *(ushort*) ((nint) s_dialogClass + 8) = 65535;
    }
    return (CRuntimeClass*) s_dialogClass;
  }
}
