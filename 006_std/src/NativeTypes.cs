using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The native classes this part reaches, sized from the largest offset the code uses (and the
// constructors' new(N)); members that the code names are typed at their offsets.

/// <summary>The console app: a CAmverSeasApp with the data folder (a CString) at 192, the admin,
/// cruise-report and Iridium SMS stores at 196, 208 and 220, and the main frame at 232.</summary>
[StructLayout(LayoutKind.Sequential, Size = 248)]
[NativeCppClass]
internal struct CSeasConsoleApp
{
}

[StructLayout(LayoutKind.Sequential, Size = 248)]
[NativeCppClass]
internal struct CAmverSeasApp
{
}

/// <summary>The main frame: a CFrameWnd, the tray icon at 232 (680 bytes), the status bar at 912 (168).</summary>
[StructLayout(LayoutKind.Sequential, Size = 1080)]
[NativeCppClass]
internal struct CMainFrame
{
}

/// <summary>The document: a CDocument (modified flag at 72), seven counters from 124, seven pending
/// option flags from 152, the remote-command system at 180, the cache at 224, the update count at
/// 236, the view at 240 and a CString at 264.</summary>
[StructLayout(LayoutKind.Sequential, Size = 268)]
[NativeCppClass]
internal struct CSeasConsoleDoc
{
}

/// <summary>The view: a CFormView, the refresh interval at 164, the group box 1000 at 180 (180 bytes),
/// controls 1041 at 360 and 1040 at 444, control 1038 at 696.</summary>
[StructLayout(LayoutKind.Sequential, Size = 780)]
[NativeCppClass]
internal struct CSeasConsoleView
{
}

/// <summary>The remote-command system: the command list (a CStringArray) at 0, the worker's thread
/// handle at 20, its stop flag at 24, the selected command at 28, the target window at 36 and its
/// message at 40.</summary>
[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
internal struct CRemoteCommandSystem
{
}

/// <summary>The document's cache: a CStringArray's data, size and capacity.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct DocumentCache
{
}

[StructLayout(LayoutKind.Sequential, Size = 168)]
[NativeCppClass]
internal struct CSeasStatusBar
{
}

/// <summary>The type that GetCruiseSetupMessageMap, the cruise set-up dialog's GetMessageMap, is declared with.</summary>
[StructLayout(LayoutKind.Sequential, Size = 84)]
[NativeCppClass]
internal struct CListTask
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CMenu
{
}

/// <summary>The administration dialog: controls of 84 bytes with their CStrings or flags after
/// them, from 300 to 2600; the owner's admin store at 2604.</summary>
[StructLayout(LayoutKind.Sequential, Size = 2608)]
[NativeCppClass]
internal struct CAdministrationDlg
{
}

/// <summary>The automatic start-up dialog: eight check flags from 116; the document at 148.</summary>
[StructLayout(LayoutKind.Sequential, Size = 152)]
[NativeCppClass]
internal struct CAutomaticStartupDlg
{
}

/// <summary>The cruise set-up dialog: the rider's name, phone and e-mail (CStrings at 200, 288 and
/// 376), deployed XBTs at 464 and launches at 552; the cruise-report store at 556.</summary>
[StructLayout(LayoutKind.Sequential, Size = 560)]
[NativeCppClass]
internal struct CCruiseSetupDlg
{
}

/// <summary>The password dialog (002's layout): the password's CString at 116.</summary>
[StructLayout(LayoutKind.Sequential, Size = 120)]
[NativeCppClass]
internal struct CPasswordDlg
{
}

/// <summary>The remote-command dialog: controls 1036 at 116 and 1035 at 200, the radio at 284, the
/// check at 288, the edit's CString at 376; the remote-command system at 380.</summary>
[StructLayout(LayoutKind.Sequential, Size = 384)]
[NativeCppClass]
internal struct CRemoteCommandSystemDlg
{
}

/// <summary>The SMTP settings dialog: server, port, user, password CStrings at 200, 288, 376, 464,
/// the authentication flag at 468, the security combo at 472 with its CString at 556; the admin store at 560.</summary>
[StructLayout(LayoutKind.Sequential, Size = 564)]
[NativeCppClass]
internal struct CSmtpServerSettingsDlg
{
}

/// <summary>The SQLite provider: GCHandles of the last error at 0, the database path at 4 and the
/// connection string at 8; the stores are laid out the same.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CSQLiteDataProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CAdminDataProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CCruiseReportProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CIridiumSmsServiceDataProvider
{
}

/// <summary>One gcroot&lt;String^&gt; slot of the provider.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct GcRootString
{
}

/// <summary>CSerial: the last error at 4, the port's handle at 8, the event mask at 16, the
/// overlapped event at 20. Its enums take the Win32 values their callers show.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct CSerial
{
    internal enum EBaudrate { EBaudUnknown = -1, EBaud300 = 300, EBaud1200 = 1200, EBaud2400 = 2400, EBaud4800 = 4800, EBaud9600 = 9600, EBaud19200 = 19200, EBaud38400 = 38400, EBaud57600 = 57600, EBaud115200 = 115200, EBaud128000 = 128000, EBaud256000 = 256000 }

    internal enum EDataBits { EDataUnknown = -1, EData5 = 5, EData6 = 6, EData7 = 7, EData8 = 8 }

    internal enum EPort { EPortUnknownError = -1, EPortAvailable = 0, EPortNotAvailable = 1, EPortInUse = 2 }

    internal enum EEvent { EEventUnknown = -1, EEventNone = 0, EEventRecv = 1, EEventRcvEv = 2, EEventSend = 4, EEventCTS = 8, EEventDSR = 16, EEventRLSD = 32, EEventBreak = 64, EEventError = 128, EEventRing = 256 }

    internal enum EError { EErrorUnknown = 0, EErrorBreak = 16, EErrorFrame = 8, EErrorIOE = 1024, EErrorMode = 32768, EErrorOverrun = 2, EErrorRxOver = 1, EErrorParity = 4, EErrorTxFull = 256 }
}

/// <summary>CSerialEx: a CSerial with the listener thread's handle at 24 and its stop flag at 28.</summary>
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct CSerialEx
{
}

/// <summary>CSerialWnd: a CSerialEx with the window at 40, its message at 44 and lParam at 48.</summary>
[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal struct CSerialWnd
{
}

[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal struct CSerialMFC
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CPduConverter
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CSyncObject
{
}

/// <summary>A CSyncObject followed by the Win32 critical section at 8.</summary>
[StructLayout(LayoutKind.Explicit, Size = 32)]
[NativeCppClass]
internal struct CCriticalSection
{
    [FieldOffset(8)] internal _RTL_CRITICAL_SECTION _sect;
}

/// <summary>Shared memory: the mapping at 12, the view at 16, its length at 20, the read-only flag at
/// 24, the name (a CString) at 28, the already-exists, initialized and error fields at 32, 36 and 40,
/// the mutex at 48.</summary>
[StructLayout(LayoutKind.Explicit, Size = 52)]
[NativeCppClass]
internal unsafe struct CSharedMemory
{
    [FieldOffset(12)] internal void* _hSharedMemory;
    [FieldOffset(16)] internal void* _lpBase;
    [FieldOffset(20)] internal int _dwLength;
    [FieldOffset(24)] internal int _bReadOnly;
    [FieldOffset(28)] internal ATL.CStringT _sName;
    [FieldOffset(32)] internal int _bAlreadyExists;
    [FieldOffset(36)] internal int _bInitialized;
    [FieldOffset(40)] internal int _dwError;
    [FieldOffset(48)] internal void* _sect;
}

/// <summary>The ship: CStrings from 12 to 84, the call sign at 24.</summary>
[StructLayout(LayoutKind.Explicit, Size = 88)]
[NativeCppClass]
internal struct CShip
{
    [FieldOffset(24)] internal ATL.CStringT _sCallSign;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
[NativeCppClass]
internal unsafe struct CDllIsolationWrapperBase
{
    [FieldOffset(4)] internal HINSTANCE__* _hModule;
    [FieldOffset(8)] internal sbyte _bLoadedDLL;
    [FieldOffset(12)] internal ATL.CStringT _sModuleName;
}

/// <summary>The group box control (a CButton): its icon, ghosted icon, icon size, spacing, text type
/// and drawing flags from 84.</summary>
[StructLayout(LayoutKind.Explicit, Size = 180)]
[NativeCppClass]
internal unsafe struct CXGroupBox
{
    [FieldOffset(32)] internal HWND__* _hWnd;
    [FieldOffset(84)] internal HICON__* _hIcon;
    [FieldOffset(88)] internal HICON__* _hGhostedIcon;
    [FieldOffset(92)] internal tagSIZE _sizeIcon;
    [FieldOffset(100)] internal int _nSpacing;
    [FieldOffset(104)] internal uint _dwTextType;
    [FieldOffset(108)] internal int _bHasBorder;
    [FieldOffset(112)] internal int _bSoften;
    [FieldOffset(116)] internal int _bShowIcon;
    [FieldOffset(120)] internal int _bGrayIcon;
}

/// <summary>The tray icon (a CWnd): its NOTIFYICONDATA at 84, the enabled, removed, hidden and
/// show-pending flags from 592, the default menu item at 608, the animation timer at 616 and saved
/// icon at 620, the icon-state flag at 624, the last error at 628, the icon's flags kept at 672.</summary>
[StructLayout(LayoutKind.Explicit, Size = 680)]
[NativeCppClass]
internal unsafe struct CSystemTray
{
    [FieldOffset(32)] internal HWND__* _hWnd;
    [FieldOffset(84)] internal _NOTIFYICONDATAA _NotifyIconData;
    [FieldOffset(592)] internal int _bTrayIcon;
    [FieldOffset(596)] internal int _bRemoved;
    [FieldOffset(600)] internal int _bHidden;
    [FieldOffset(616)] internal uint _uTimer;
    [FieldOffset(620)] internal HICON__* _hSavedIcon;
    [FieldOffset(624)] internal int _bUseIconState;
    [FieldOffset(628)] internal int _hrLastError;
}

/// <summary>A CArray of icons: data at 4, size at 8, capacity at 12, growth at 16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct IconArray
{
}

/// <summary>A checked vector: the proxy at 0, first at 12, last at 16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct Vector
{
}

/// <summary>A vector's checked iterator: its container at 0, its position at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct VectorIterator
{
}

[StructLayout(LayoutKind.Sequential, Size = 256)]
[NativeCppClass]
internal struct FormatBuffer
{
}

namespace ATL
{
    internal struct ThunkData
    {
        /// <summary>The x86 thunk: mov dword ptr [esp+4], this; jmp proc (13 bytes, packed).</summary>
        [StructLayout(LayoutKind.Sequential, Size = 13, Pack = 1)]
        internal struct INSTRUCTION
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct COleDateTime
    {
        internal double _dt;
        internal int _status;
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct COleDateTimeSpan
    {
        internal double _span;
        internal int _status;
    }
}

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct forward_iterator_tag
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct _Nonscalar_ptr_iterator_tag
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct _Range_checked_iterator_tag
    {
    }

    /// <summary>The allocator (at 0) and the first, last and end pointers (at 4, 8, 12) of a vector.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 16)]
    internal unsafe struct EntryPair
    {
        [FieldOffset(4)] internal basic_string* _Myfirst;
        [FieldOffset(8)] internal basic_string* _Mylast;
        [FieldOffset(12)] internal basic_string* _Myend;
    }

    [StructLayout(LayoutKind.Explicit, Size = 16)]
    internal unsafe struct SectionPair
    {
        [FieldOffset(4)] internal CIniFile.section* _Myfirst;
        [FieldOffset(8)] internal CIniFile.section* _Mylast;
        [FieldOffset(12)] internal CIniFile.section* _Myend;
    }

    /// <summary>vector&lt;string&gt;: the iterator proxy at 0, the pointers at 12, 16 and 20.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal unsafe struct EntryVector
    {
        [FieldOffset(0)] internal void* _Myproxy;
        [FieldOffset(8)] internal EntryPair _Mypair;
    }

    /// <summary>vector&lt;CIniFile::section&gt;, laid out as EntryVector.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal unsafe struct SectionVector
    {
        [FieldOffset(0)] internal void* _Myproxy;
        [FieldOffset(8)] internal SectionPair _Mypair;
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal unsafe struct EntryIterator
    {
        internal void* _Mycont;
        internal basic_string* _Ptr;
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal unsafe struct EntryBufferHolder
    {
        internal basic_string* _Myptr;
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal unsafe struct SectionBufferHolder
    {
        internal CIniFile.section* _Myptr;
    }
}
