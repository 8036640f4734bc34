/*
 * Implements window plumbing for a data logger form view, a main frame and several dialogs, plus
 * serial-port worker-thread entries, copying helpers for INI-section vectors, and critical-section
 * wrappers. The window classes here reach their members through fixed byte offsets from the this
 * pointer. Their data-exchange routines pair a control ID with a window object at one offset and
 * its bound CString or int at another. Handlers usually call UpdateData(1) first, pulling control
 * values into those members, then act on them or store them. The vector helpers move 28-byte
 * string elements and 72-byte sections, each made of three string vectors.
 */
using System;
using System.Runtime.InteropServices;
using std;

internal unsafe partial class Module1
{
    /// <summary>
    /// Allocates 4300 bytes and runs the view constructor in that memory. A null allocation gives a
    /// null result instead of a constructed view.
    /// </summary>
    internal static CObject* CreateLoggerView()
    {
        CAutoImetDataLoggerView* memory = (CAutoImetDataLoggerView*) @new(4300U);
        // Becomes true only after ConstructLoggerView returns. If the constructor throws, it stays
        // false and the finally block frees the raw memory. On success the caller owns the view.
        bool constructed = false;
        CAutoImetDataLoggerView* view;
        try
        {
            if (memory != null)
                view = ConstructLoggerView(memory);
            else
                view = null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
                DeleteMemory((void*) memory);
        }
        return (CObject*) view;
    }

    /// <summary>
    /// Reports the form view runtime class as the base for this view's runtime type information.
    /// </summary>
    internal static CRuntimeClass* GetLoggerViewBaseClass() => FormViewRuntimeClass();

    internal static AFX_MSGMAP* GetLoggerViewMessageMap(CAutoImetDataLoggerView* pThis) => LoggerViewMessageMap();

    /// <summary>
    /// Runs MFC dialog data exchange for every control on the logger form. pDX sets the direction,
    /// so one list serves both loading controls from members and saving members back. Most pairs
    /// use an 84-byte window object followed by a 4-byte value member. For example, control 1023
    /// has its window at 464 and its text at 548 (464 + 84), and the next window starts at 552.
    /// </summary>
    internal static void ExchangeLoggerViewData(CAutoImetDataLoggerView* pThis, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1023, (CWnd*) ((nint) pThis + 464L));
        DDX_Text(pDX, 1023, (CString*) ((nint) pThis + 548L));
        DDX_Control(pDX, 1033, (CWnd*) ((nint) pThis + 552L));
        DDX_Text(pDX, 1033, (CString*) ((nint) pThis + 636L));
        DDX_Control(pDX, 1036, (CWnd*) ((nint) pThis + 640L));
        DDX_Text(pDX, 1036, (CString*) ((nint) pThis + 724L));
        DDX_Control(pDX, 1037, (CWnd*) ((nint) pThis + 728L));
        DDX_Text(pDX, 1037, (CString*) ((nint) pThis + 812L));
        // Check boxes bind to plain int fields at 4-byte steps from 816 through 856, and DDX_Check
        // stores the button's check state in each one.
        DDX_Check(pDX, 1007, (int*) ((nint) pThis + 816L));
        DDX_Check(pDX, 1015, (int*) ((nint) pThis + 820L));
        DDX_Check(pDX, 1017, (int*) ((nint) pThis + 824L));
        DDX_Check(pDX, 1019, (int*) ((nint) pThis + 828L));
        DDX_Check(pDX, 1021, (int*) ((nint) pThis + 832L));
        DDX_Check(pDX, 1024, (int*) ((nint) pThis + 836L));
        DDX_Check(pDX, 1032, (int*) ((nint) pThis + 840L));
        DDX_Check(pDX, 1035, (int*) ((nint) pThis + 844L));
        DDX_Check(pDX, 1040, (int*) ((nint) pThis + 848L));
        DDX_Check(pDX, 1026, (int*) ((nint) pThis + 852L));
        DDX_Check(pDX, 1038, (int*) ((nint) pThis + 856L));
        // Control 1043 is bound only as a window object and has no value member.
        DDX_Control(pDX, 1043, (CWnd*) ((nint) pThis + 2356L));
        DDX_Control(pDX, 1029, (CWnd*) ((nint) pThis + 2440L));
        DDX_Text(pDX, 1029, (CString*) ((nint) pThis + 2524L));
        DDX_Control(pDX, 1031, (CWnd*) ((nint) pThis + 2528L));
        DDX_Text(pDX, 1031, (CString*) ((nint) pThis + 2612L));
        DDX_Check(pDX, 1052, (int*) ((nint) pThis + 2616L));
        DDX_Control(pDX, 1051, (CWnd*) ((nint) pThis + 2620L));
        // Some text members sit at low offsets such as 188, 280 and 460 rather than right after
        // their control. Offsets in this list are therefore not contiguous, and each one must be
        // checked against the class layout before editing.
        DDX_Text(pDX, 1051, (CString*) ((nint) pThis + 188L));
        DDX_Control(pDX, 1056, (CWnd*) ((nint) pThis + 196L));
        DDX_Text(pDX, 1056, (CString*) ((nint) pThis + 2704L));
        DDX_Control(pDX, 1055, (CWnd*) ((nint) pThis + 2708L));
        DDX_Text(pDX, 1055, (CString*) ((nint) pThis + 280L));
        DDX_Control(pDX, 1058, (CWnd*) ((nint) pThis + 288L));
        DDX_Text(pDX, 1058, (CString*) ((nint) pThis + 2792L));
        DDX_Control(pDX, 1045, (CWnd*) ((nint) pThis + 376L));
        DDX_Text(pDX, 1045, (CString*) ((nint) pThis + 460L));
        DDX_Control(pDX, 1063, (CWnd*) ((nint) pThis + 2796L));
        DDX_Text(pDX, 1063, (CString*) ((nint) pThis + 2880L));
        DDX_Control(pDX, 1064, (CWnd*) ((nint) pThis + 2884L));
        DDX_Text(pDX, 1064, (CString*) ((nint) pThis + 2968L));
        DDX_Control(pDX, 1065, (CWnd*) ((nint) pThis + 2972L));
        DDX_Text(pDX, 1065, (CString*) ((nint) pThis + 3056L));
        DDX_Control(pDX, 1066, (CWnd*) ((nint) pThis + 3060L));
        DDX_Text(pDX, 1066, (CString*) ((nint) pThis + 3144L));
        // The window and text pointers for 1067 are kept in locals so the same pair can be passed
        // again further down the list.
        CWnd* control1067 = (CWnd*) ((nint) pThis + 3148L);
        DDX_Control(pDX, 1067, control1067);
        CString* text1067 = (CString*) ((nint) pThis + 3232L);
        DDX_Text(pDX, 1067, text1067);
        DDX_Control(pDX, 1068, (CWnd*) ((nint) pThis + 3236L));
        DDX_Text(pDX, 1068, (CString*) ((nint) pThis + 3320L));
        DDX_Control(pDX, 1067, control1067);
        DDX_Text(pDX, 1067, text1067);
        DDX_Control(pDX, 1069, (CWnd*) ((nint) pThis + 3324L));
        DDX_Text(pDX, 1069, (CString*) ((nint) pThis + 3408L));
        DDX_Control(pDX, 1070, (CWnd*) ((nint) pThis + 3412L));
        DDX_Text(pDX, 1070, (CString*) ((nint) pThis + 3496L));
        DDX_Control(pDX, 1071, (CWnd*) ((nint) pThis + 3500L));
        DDX_Text(pDX, 1071, (CString*) ((nint) pThis + 3584L));
        DDX_Control(pDX, 1072, (CWnd*) ((nint) pThis + 3588L));
        DDX_Text(pDX, 1072, (CString*) ((nint) pThis + 3672L));
        DDX_Control(pDX, 1075, (CWnd*) ((nint) pThis + 3676L));
        DDX_Text(pDX, 1075, (CString*) ((nint) pThis + 3760L));
        DDX_Control(pDX, 1073, (CWnd*) ((nint) pThis + 3764L));
        DDX_Text(pDX, 1073, (CString*) ((nint) pThis + 3848L));
        DDX_Control(pDX, 1074, (CWnd*) ((nint) pThis + 3852L));
        DDX_Text(pDX, 1074, (CString*) ((nint) pThis + 3936L));
        DDX_Control(pDX, 1076, (CWnd*) ((nint) pThis + 3940L));
        DDX_Text(pDX, 1076, (CString*) ((nint) pThis + 4024L));
        DDX_Control(pDX, 1077, (CWnd*) ((nint) pThis + 4028L));
        DDX_Text(pDX, 1077, (CString*) ((nint) pThis + 4112L));
        DDX_Control(pDX, 1078, (CWnd*) ((nint) pThis + 4116L));
        DDX_Text(pDX, 1078, (CString*) ((nint) pThis + 4200L));
        DDX_Control(pDX, 1079, (CWnd*) ((nint) pThis + 4204L));
        DDX_Text(pDX, 1079, (CString*) ((nint) pThis + 4288L));
        // This group keeps the 84-byte window/text pairing from 860 upward. Control 1027, at 2268,
        // sits after 1500 and 1039 in memory, although it is listed before them here.
        DDX_Control(pDX, 1009, (CWnd*) ((nint) pThis + 860L));
        DDX_Text(pDX, 1009, (CString*) ((nint) pThis + 944L));
        DDX_Control(pDX, 1010, (CWnd*) ((nint) pThis + 948L));
        DDX_Text(pDX, 1010, (CString*) ((nint) pThis + 1032L));
        DDX_Control(pDX, 1011, (CWnd*) ((nint) pThis + 1036L));
        DDX_Text(pDX, 1011, (CString*) ((nint) pThis + 1120L));
        DDX_Control(pDX, 1012, (CWnd*) ((nint) pThis + 1124L));
        DDX_Text(pDX, 1012, (CString*) ((nint) pThis + 1208L));
        DDX_Control(pDX, 1013, (CWnd*) ((nint) pThis + 1212L));
        DDX_Text(pDX, 1013, (CString*) ((nint) pThis + 1296L));
        DDX_Control(pDX, 1014, (CWnd*) ((nint) pThis + 1300L));
        DDX_Text(pDX, 1014, (CString*) ((nint) pThis + 1384L));
        DDX_Control(pDX, 1028, (CWnd*) ((nint) pThis + 1388L));
        DDX_Text(pDX, 1028, (CString*) ((nint) pThis + 1472L));
        DDX_Control(pDX, 1008, (CWnd*) ((nint) pThis + 1476L));
        DDX_Text(pDX, 1008, (CString*) ((nint) pThis + 1560L));
        DDX_Control(pDX, 1016, (CWnd*) ((nint) pThis + 1564L));
        DDX_Text(pDX, 1016, (CString*) ((nint) pThis + 1648L));
        DDX_Control(pDX, 1018, (CWnd*) ((nint) pThis + 1652L));
        DDX_Text(pDX, 1018, (CString*) ((nint) pThis + 1736L));
        DDX_Control(pDX, 1020, (CWnd*) ((nint) pThis + 1740L));
        DDX_Text(pDX, 1020, (CString*) ((nint) pThis + 1824L));
        DDX_Control(pDX, 1022, (CWnd*) ((nint) pThis + 1828L));
        DDX_Text(pDX, 1022, (CString*) ((nint) pThis + 1912L));
        DDX_Control(pDX, 1025, (CWnd*) ((nint) pThis + 1916L));
        DDX_Text(pDX, 1025, (CString*) ((nint) pThis + 2000L));
        DDX_Control(pDX, 1027, (CWnd*) ((nint) pThis + 2268L));
        DDX_Text(pDX, 1027, (CString*) ((nint) pThis + 2352L));
        DDX_Control(pDX, 1500, (CWnd*) ((nint) pThis + 2004L));
        DDX_Text(pDX, 1500, (CString*) ((nint) pThis + 2088L));
        DDX_Control(pDX, 1039, (CWnd*) ((nint) pThis + 2092L));
        DDX_Text(pDX, 1039, (CString*) ((nint) pThis + 2176L));
        DDX_Control(pDX, 1041, (CWnd*) ((nint) pThis + 2180L));
        DDX_Text(pDX, 1041, (CString*) ((nint) pThis + 2264L));
    }

    /// <summary>
    /// Forwards to the generic window pre-create without changing the create structure.
    /// </summary>
    internal static int PreCreateLoggerView(CAutoImetDataLoggerView* pThis, tagCREATESTRUCTA* cs)
    {
        return WndPreCreateWindow(pThis, cs);
    }

    /// <summary>
    /// Stops acquisition for the value held at offset 84. The start, port-message and destroy
    /// handlers all share that same field.
    /// </summary>
    internal static void OnDestroyLoggerView(CAutoImetDataLoggerView* pThis)
    {
        StopAcquisition(*(int*) ((nint) pThis + 84L));
    }

    /// <summary>
    /// Shows the window whose handle is stored at offset 156. The pane handles sit next to each
    /// other at 156, 160 and 164.
    /// </summary>
    internal static void ShowMetaDataPane(CAutoImetDataLoggerView* pThis)
    {
        ShowWindow((HWND__*) *(int*) ((nint) pThis + 156L), 1);
    }

    internal static void OnLoggerChoiceChanged(CAutoImetDataLoggerView* pThis)
    {
        // Copies control values into members first, so SaveLoggerViewChoices stores the user's
        // current selections rather than stale ones.
        UpdateData((CWnd*) pThis, 1);
        SaveLoggerViewChoices(pThis);
    }

    internal static void OnStartAcquisition(CAutoImetDataLoggerView* pThis)
    {
        // Pulls the form's values into members before acquisition is started, so edits made on the
        // form take effect.
        UpdateData((CWnd*) pThis, 1);
        if (IsAcquiring(*(int*) ((nint) pThis + 84L)) != 0)
            StartAcquisition(*(int*) ((nint) pThis + 84L));
        else
            StartAcquisition(*(int*) ((nint) pThis + 84L));
    }

    internal static void ShowSynopticCodePane(CAutoImetDataLoggerView* pThis)
    {
        // Uses the second of the three adjacent pane handles, at offset 160.
        ShowWindow((HWND__*) *(int*) ((nint) pThis + 160L), 1);
    }

    internal static void ShowDataSourcePane(CAutoImetDataLoggerView* pThis)
    {
        // Uses the third pane handle, at offset 164.
        ShowWindow((HWND__*) *(int*) ((nint) pThis + 164L), 1);
    }

    /// <summary>
    /// Passes the message's wParam and lParam unchanged to the port event handler for the shared
    /// value at offset 84. The handler itself always returns 0 as the message result.
    /// </summary>
    internal static int OnSerialPortMessage(CAutoImetDataLoggerView* pThis, uint wParam, int lParam)
    {
        OnPortEvent(*(int*) ((nint) pThis + 84L), wParam, lParam);
        return 0;
    }

    internal static CRuntimeClass* GetFilesLocationBaseClass() => DialogRuntimeClass();

    /// <summary>
    /// The dialog's members start at 116 rather than at the view's offsets. The two text pairs are
    /// at 116/200 and 204/288, again 84 bytes apart.
    /// </summary>
    internal static void ExchangeFilesLocationData(CFilesLocationDlg* pThis, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1054, (CWnd*) ((nint) pThis + 116L));
        DDX_Text(pDX, 1054, (CString*) ((nint) pThis + 200L));
        DDX_Control(pDX, 1057, (CWnd*) ((nint) pThis + 204L));
        DDX_Text(pDX, 1057, (CString*) ((nint) pThis + 288L));
    }

    /// <summary>
    /// Searches the descendants of the window whose HWND is stored at offset 32, matching nID.
    /// bOnlyPerm is passed through as given.
    /// </summary>
    internal static CWnd* GetChildControl(CWnd* pThis, int nID, int bOnlyPerm)
    {
        return GetDescendantWindow((HWND__*) *(int*) ((nint) pThis + 32L), nID, bOnlyPerm);
    }

    internal static CRuntimeClass* GetMainFrameBaseClass() => FrameWndRuntimeClass();

    internal static AFX_MSGMAP* GetMainFrameMessageMap(CMainFrame* pThis) => MainFrameMessageMap();

    /// <summary>
    /// Runs the base pre-create first and returns 0 at once if it fails, leaving the create
    /// structure's style field as the base left it.
    /// </summary>
    internal static int PreCreateMainFrame(CMainFrame* pThis, tagCREATESTRUCTA* cs)
    {
        if (WndPreCreateWindow(pThis, cs) == 0)
            return 0;
        *(int*) ((nint) cs + 32L) = 13500416;
        return 1;
    }

    internal static int FormatToBuffer(TextBuffer* _Dest, sbyte* _Format, sbyte* _Args)
    {
        // The capacity passed is fixed at 256, so the destination must really hold at least 256
        // bytes. The return value is whatever vsprintf_s returns.
        return vsprintf_s((sbyte*) _Dest, 256U, _Format, _Args);
    }

    internal static CRuntimeClass* GetMetaDataBaseClass() => DialogRuntimeClass();

    /// <summary>
    /// Same window/text pairing as the other dialogs, starting at 124. Controls 1004, 1005 and 1006
    /// are bound as windows only, with no value member.
    /// </summary>
    internal static void ExchangeMetaDataData(CMetaDataDlg* pThis, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1038, (CWnd*) ((nint) pThis + 124L));
        DDX_Text(pDX, 1038, (CString*) ((nint) pThis + 208L));
        DDX_Control(pDX, 1001, (CWnd*) ((nint) pThis + 212L));
        DDX_Text(pDX, 1001, (CString*) ((nint) pThis + 296L));
        DDX_Control(pDX, 1002, (CWnd*) ((nint) pThis + 300L));
        DDX_Text(pDX, 1002, (CString*) ((nint) pThis + 384L));
        DDX_Control(pDX, 1003, (CWnd*) ((nint) pThis + 388L));
        DDX_Text(pDX, 1003, (CString*) ((nint) pThis + 472L));
        DDX_Control(pDX, 1004, (CWnd*) ((nint) pThis + 476L));
        DDX_Control(pDX, 1005, (CWnd*) ((nint) pThis + 560L));
        DDX_Control(pDX, 1006, (CWnd*) ((nint) pThis + 644L));
        DDX_Control(pDX, 1034, (CWnd*) ((nint) pThis + 728L));
        DDX_Text(pDX, 1034, (CString*) ((nint) pThis + 812L));
        DDX_Control(pDX, 1035, (CWnd*) ((nint) pThis + 816L));
        DDX_Text(pDX, 1035, (CString*) ((nint) pThis + 900L));
        DDX_Control(pDX, 1061, (CWnd*) ((nint) pThis + 904L));
        DDX_Text(pDX, 1061, (CString*) ((nint) pThis + 988L));
        DDX_Control(pDX, 1060, (CWnd*) ((nint) pThis + 992L));
        DDX_Text(pDX, 1060, (CString*) ((nint) pThis + 1076L));
    }

    internal static AFX_MSGMAP* GetMetaDataMessageMap(CMetaDataDlg* pThis) => MetaDataMessageMap();

    internal static int InitMetaDataDialog(CMetaDataDlg* pThis)
    {
        // Base dialog initialisation runs first so the controls exist. Then message 128 is sent
        // twice to the window at offset 32, with wParam 1 and then 0 and the value at offset 116
        // as lParam.
        DialogOnInitDialog((CDialog*) pThis);
        SendMessageA(*(int*) ((nint) pThis + 32L), 128U, 1U, *(int*) ((nint) pThis + 116L));
        SendMessageA(*(int*) ((nint) pThis + 32L), 128U, 0U, *(int*) ((nint) pThis + 116L));
        // The lists are filled before the heading is shown and stored. Returning 1 tells MFC to
        // let the system set the initial focus.
        FillMetaDataLists(pThis);
        ShowShipHeading(pThis);
        StoreShipHeading(pThis);
        return 1;
    }

    internal static void OnMetaDataShow(CMetaDataDlg* pThis, int bShow, uint nStatus)
    {
        // Lets default processing run, then refreshes the heading. UpdateData(0) pushes members
        // back into the controls, the opposite direction of the handlers that pass 1.
        WindowDefault((CWnd*) pThis);
        ShowShipHeading(pThis);
        StoreShipHeading(pThis);
        UpdateData((CWnd*) pThis, 0);
    }

    internal static HBRUSH__* OnMetaDataCtlColor(CMetaDataDlg* pThis, CDC* pDC, CWnd* pWnd, uint nCtlColor)
    {
        // Forwards to the base dialog colour handler, so the brush is whatever the base returns.
        return DialogOnCtlColor((CWnd*) pThis, pDC, pWnd, nCtlColor);
    }

    internal static void OnSelChangeMetaDataList(CMetaDataDlg* pThis)
    {
        // Repeats the refresh done on show, so the displayed heading follows the new list
        // selection.
        ShowShipHeading(pThis);
        StoreShipHeading(pThis);
        UpdateData((CWnd*) pThis, 0);
    }

    /// <summary>
    /// Worker loop for the port-opening thread. The int at offset 4 is a stop flag, and if it is
    /// already nonzero on entry the thread returns without opening anything. While it stays zero,
    /// the loop checks every 10 ms for a request flag of 1 at offset 24. It then opens the port and
    /// clears the flag, so each request is served once.
    /// </summary>
    internal static uint OpenSerialPortThreadEntry(void* lpArg)
    {
        if (*(int*) ((nint) lpArg + 4L) == 0)
        {
            do
            {
                if (*(int*) ((nint) lpArg + 24L) == 1)
                {
                    OpenInputSerialPort((COpenInputSerialPortThread*) lpArg);
                    *(int*) ((nint) lpArg + 24L) = 0;
                }
                Sleep(10U);
            } while (*(int*) ((nint) lpArg + 4L) == 0);
        }
        return 0;
    }

    /// <summary>
    /// Returns the error value stored at offset 4 of the serial object.
    /// </summary>
    internal static int GetSerialLastError(CSerial* pThis) => *(int*) ((nint) pThis + 4L);

    /// <summary>
    /// True when the int at offset 36 is zero. The result is marshalled as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSerialExIdle(CSerialEx* pThis) => *(int*) ((nint) pThis + 36L) == 0;

    /// <summary>
    /// Thread entry that hands the argument to the read procedure and returns that procedure's exit
    /// code as the thread's result.
    /// </summary>
    internal static uint ReadSerialPortThreadEntry(void* lpArg)
    {
        return ReadInputSerialPortThreadProc((CReadInputSerialPortThread*) lpArg);
    }

    internal static CRuntimeClass* GetSetupDataSourceBaseClass() => DialogRuntimeClass();

    /// <summary>
    /// DDX_Radio stores at offset 208 the zero-based index of the checked button in the group that
    /// starts at 1501. Controls 1001 to 1006 are bound as windows only, and 1039 and 1000 carry
    /// text values.
    /// </summary>
    internal static void ExchangeSetupDataSourceData(CSetupDataSourceDlg* pThis, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1501, (CWnd*) ((nint) pThis + 124L));
        DDX_Radio(pDX, 1501, (int*) ((nint) pThis + 208L));
        DDX_Control(pDX, 1001, (CWnd*) ((nint) pThis + 212L));
        DDX_Control(pDX, 1002, (CWnd*) ((nint) pThis + 296L));
        DDX_Control(pDX, 1003, (CWnd*) ((nint) pThis + 380L));
        DDX_Control(pDX, 1004, (CWnd*) ((nint) pThis + 464L));
        DDX_Control(pDX, 1005, (CWnd*) ((nint) pThis + 548L));
        DDX_Control(pDX, 1006, (CWnd*) ((nint) pThis + 632L));
        DDX_Control(pDX, 1039, (CWnd*) ((nint) pThis + 716L));
        DDX_Text(pDX, 1039, (CString*) ((nint) pThis + 800L));
        DDX_Control(pDX, 1000, (CWnd*) ((nint) pThis + 804L));
        DDX_Text(pDX, 1000, (CString*) ((nint) pThis + 888L));
    }

    internal static AFX_MSGMAP* GetSetupDataSourceMessageMap(CSetupDataSourceDlg* pThis) => SetupDataSourceMessageMap();

    internal static void OnSetupDataSourceShow(CSetupDataSourceDlg* pThis, int bShow, uint nStatus)
    {
        // The port lists are filled before UpdateData(0) pushes member values into the controls,
        // so the stored selections have entries to land on.
        WindowDefault((CWnd*) pThis);
        FillPortLists(pThis);
        UpdateData((CWnd*) pThis, 0);
    }

    internal static void EnableSerialSourceControls(CSetupDataSourceDlg* pThis)
    {
        // Reads the radio index into offset 208 first. This method acts only when that index is 0:
        // it enables the six controls from 212 to 632 and disables those at 716 and 804. Any other
        // index leaves every control state unchanged.
        UpdateData((CWnd*) pThis, 1);
        if (*(int*) ((nint) pThis + 208L) != 0)
            return;
        EnableControl((CWnd*) ((nint) pThis + 212L));
        EnableControl((CWnd*) ((nint) pThis + 296L));
        EnableControl((CWnd*) ((nint) pThis + 380L));
        EnableControl((CWnd*) ((nint) pThis + 464L));
        EnableControl((CWnd*) ((nint) pThis + 548L));
        EnableControl((CWnd*) ((nint) pThis + 632L));
        DisableControl((CWnd*) ((nint) pThis + 716L));
        DisableControl((CWnd*) ((nint) pThis + 804L));
    }

    internal static void EnableNetworkSourceControls(CSetupDataSourceDlg* pThis)
    {
        // Mirror of the routine above, acting only when the index is 1: the six port controls are
        // disabled and the two at 716 and 804 are enabled. An index such as -1 (no button checked)
        // changes nothing in either routine.
        UpdateData((CWnd*) pThis, 1);
        if (*(int*) ((nint) pThis + 208L) != 1)
            return;
        DisableControl((CWnd*) ((nint) pThis + 212L));
        DisableControl((CWnd*) ((nint) pThis + 296L));
        DisableControl((CWnd*) ((nint) pThis + 380L));
        DisableControl((CWnd*) ((nint) pThis + 464L));
        DisableControl((CWnd*) ((nint) pThis + 548L));
        DisableControl((CWnd*) ((nint) pThis + 632L));
        EnableControl((CWnd*) ((nint) pThis + 716L));
        EnableControl((CWnd*) ((nint) pThis + 804L));
    }

    internal static void OnSelChangeDevice(CSetupDataSourceDlg* pThis)
    {
        // Each selection-change handler below has this same body: read every control into members,
        // then store the port choices. Any one change therefore saves all six settings.
        UpdateData((CWnd*) pThis, 1);
        StorePortChoices(pThis);
    }

    internal static void OnSelChangeBaudRate(CSetupDataSourceDlg* pThis)
    {
        UpdateData((CWnd*) pThis, 1);
        StorePortChoices(pThis);
    }

    internal static void OnSelChangeDataBits(CSetupDataSourceDlg* pThis)
    {
        UpdateData((CWnd*) pThis, 1);
        StorePortChoices(pThis);
    }

    internal static void OnSelChangeParity(CSetupDataSourceDlg* pThis)
    {
        UpdateData((CWnd*) pThis, 1);
        StorePortChoices(pThis);
    }

    internal static void OnSelChangeStopBits(CSetupDataSourceDlg* pThis)
    {
        UpdateData((CWnd*) pThis, 1);
        StorePortChoices(pThis);
    }

    internal static void OnSelChangeFlowControl(CSetupDataSourceDlg* pThis)
    {
        UpdateData((CWnd*) pThis, 1);
        StorePortChoices(pThis);
    }

    internal static CRuntimeClass* GetSetupRcsMessageFormatBaseClass() => DialogRuntimeClass();

    /// <summary>
    /// Same pairing as the logger view's matching block, shifted to start at 116. There are 18 edit
    /// controls, each with its text member 84 bytes after its window.
    /// </summary>
    internal static void ExchangeSetupRcsMessageFormatData(CSetupRcsMessageFormatDlg* pThis, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1063, (CWnd*) ((nint) pThis + 116L));
        DDX_Text(pDX, 1063, (CString*) ((nint) pThis + 200L));
        DDX_Control(pDX, 1064, (CWnd*) ((nint) pThis + 204L));
        DDX_Text(pDX, 1064, (CString*) ((nint) pThis + 288L));
        DDX_Control(pDX, 1065, (CWnd*) ((nint) pThis + 292L));
        DDX_Text(pDX, 1065, (CString*) ((nint) pThis + 376L));
        DDX_Control(pDX, 1066, (CWnd*) ((nint) pThis + 380L));
        DDX_Text(pDX, 1066, (CString*) ((nint) pThis + 464L));
        CWnd* control1067 = (CWnd*) ((nint) pThis + 468L);
        DDX_Control(pDX, 1067, control1067);
        CString* text1067 = (CString*) ((nint) pThis + 552L);
        DDX_Text(pDX, 1067, text1067);
        DDX_Control(pDX, 1068, (CWnd*) ((nint) pThis + 556L));
        DDX_Text(pDX, 1068, (CString*) ((nint) pThis + 640L));
        DDX_Control(pDX, 1067, control1067);
        DDX_Text(pDX, 1067, text1067);
        DDX_Control(pDX, 1069, (CWnd*) ((nint) pThis + 644L));
        DDX_Text(pDX, 1069, (CString*) ((nint) pThis + 728L));
        DDX_Control(pDX, 1070, (CWnd*) ((nint) pThis + 732L));
        DDX_Text(pDX, 1070, (CString*) ((nint) pThis + 816L));
        DDX_Control(pDX, 1071, (CWnd*) ((nint) pThis + 820L));
        DDX_Text(pDX, 1071, (CString*) ((nint) pThis + 904L));
        DDX_Control(pDX, 1072, (CWnd*) ((nint) pThis + 908L));
        DDX_Text(pDX, 1072, (CString*) ((nint) pThis + 992L));
        DDX_Control(pDX, 1075, (CWnd*) ((nint) pThis + 996L));
        DDX_Text(pDX, 1075, (CString*) ((nint) pThis + 1080L));
        DDX_Control(pDX, 1073, (CWnd*) ((nint) pThis + 1084L));
        DDX_Text(pDX, 1073, (CString*) ((nint) pThis + 1168L));
        DDX_Control(pDX, 1074, (CWnd*) ((nint) pThis + 1172L));
        DDX_Text(pDX, 1074, (CString*) ((nint) pThis + 1256L));
        DDX_Control(pDX, 1076, (CWnd*) ((nint) pThis + 1260L));
        DDX_Text(pDX, 1076, (CString*) ((nint) pThis + 1344L));
        DDX_Control(pDX, 1077, (CWnd*) ((nint) pThis + 1348L));
        DDX_Text(pDX, 1077, (CString*) ((nint) pThis + 1432L));
        DDX_Control(pDX, 1078, (CWnd*) ((nint) pThis + 1436L));
        DDX_Text(pDX, 1078, (CString*) ((nint) pThis + 1520L));
        DDX_Control(pDX, 1080, (CWnd*) ((nint) pThis + 1524L));
        DDX_Text(pDX, 1080, (CString*) ((nint) pThis + 1608L));
        DDX_Control(pDX, 1079, (CWnd*) ((nint) pThis + 1612L));
        DDX_Text(pDX, 1079, (CString*) ((nint) pThis + 1696L));
    }

    /// <summary>
    /// Checks the 18 edit fields in order and stops at the first one CheckFormatField rejects, so
    /// later fields are not checked after a failure. The result is 1 only when all 18 pass.
    /// </summary>
    internal static int ValidateSetupRcsMessageFormat(CSetupRcsMessageFormatDlg* pThis)
    {
        int valid = 1;
        // Moves typed text into members first, so the checks see what the user entered.
        UpdateData((CWnd*) pThis, 1);
        if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 116L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 204L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 292L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 380L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 468L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 556L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 644L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 732L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 820L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 908L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 996L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 1084L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 1172L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 1260L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 1348L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 1436L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 1524L)) == 0)
            valid = 0;
        else if (CheckFormatField(pThis, (CEdit*) ((nint) pThis + 1612L)) == 0)
            valid = 0;
        return valid;
    }

    internal static CRuntimeClass* GetSynopticCodeBaseClass() => DialogRuntimeClass();

    /// <summary>
    /// Three window/text pairs at 116/200, 204/288 and 292/376.
    /// </summary>
    internal static void ExchangeSynopticCodeData(CSynopticCodeDlg* pThis, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1046, (CWnd*) ((nint) pThis + 116L));
        DDX_Text(pDX, 1046, (CString*) ((nint) pThis + 200L));
        DDX_Control(pDX, 1047, (CWnd*) ((nint) pThis + 204L));
        DDX_Text(pDX, 1047, (CString*) ((nint) pThis + 288L));
        DDX_Control(pDX, 1049, (CWnd*) ((nint) pThis + 292L));
        DDX_Text(pDX, 1049, (CString*) ((nint) pThis + 376L));
    }

    /// <summary>
    /// The vector's first pointer is at 12 and its last at 16, and each section is 72 bytes, so the
    /// count is (last - first) / 72. For example, first 1000 and last 1216 give 3 sections, so any
    /// position of 3 or more reaches the invalid-parameter handler. The address returned is first +
    /// pos * 72.
    /// </summary>
    internal static CIniFile.section* GetSectionAt(SectionVector* pThis, uint _Pos)
    {
        if (_Pos >= (uint) ((*(int*) ((nint) pThis + 16L) - *(int*) ((nint) pThis + 12L)) / 72))
            _invalid_parameter_noinfo();
        return (CIniFile.section*) (_Pos * 72U + *(uint*) ((nint) pThis + 12L));
    }

    /// <summary>
    /// Copies [first, last) onto dest in ascending order, 28 bytes per element, and returns dest
    /// advanced by the same byte count. For example, 3 elements span 84 bytes, so the result is
    /// dest + 84. Adding the distance dest - first to current gives the matching destination slot.
    /// Ascending order suits a dest that lies before or outside the source.
    /// </summary>
    internal static basic_string* CopyElementsForward(basic_string* _First, basic_string* _Last, basic_string* _Dest)
    {
        basic_string* result = (basic_string*) ((nint) _Dest + ((nint) _Last - (nint) _First) / 28L * 28L);
        for (basic_string* current = _First;
          current != _Last;
          current = (basic_string*) ((nint) current + 28L))
        {
            basic_string* offset = (basic_string*) ((nint) _Dest - (nint) _First);
            CopyElement((basic_string*) ((nint) offset + (nint) current), current);
        }
        return result;
    }

    /// <summary>
    /// Walks from last down to first, copying each element into the slot the same distance below
    /// dest. It returns dest minus the range's byte count, the start of what was written.
    /// Descending order suits an overlapping dest that lies after the source.
    /// </summary>
    internal static basic_string* CopyElementsBackward(basic_string* _First, basic_string* _Last, basic_string* _Dest)
    {
        basic_string* result = (basic_string*) ((nint) _Dest - ((nint) _Last - (nint) _First) / 28L * 28L);
        for (basic_string* current = _Last;
          current != _First;
          current = (basic_string*) ((nint) current - 28L))
        {
            basic_string* offset = (basic_string*) ((nint) _Dest - (nint) _Last);
            CopyElement((basic_string*) ((nint) offset + (nint) current - 28L), (basic_string*) ((nint) current - 28L));
        }
        return result;
    }

    /// <summary>
    /// Vector layout is first at 12, last at 16 and capacity end at 20, with 28-byte elements.
    /// Assigning a vector to itself does nothing.
    /// </summary>
    internal static StringVector* AssignStringVector(StringVector* pThis, StringVector* _Right)
    {
        if (pThis != _Right)
        {
            basic_string* rightFirst = *(basic_string**) ((nint) _Right + 12L);
            basic_string* rightLast = *(basic_string**) ((nint) _Right + 16L);
            int newSize = ((int) rightLast - (int) rightFirst) / 28;
            // An empty source clears the target, whatever its current size.
            if (newSize == 0)
            {
                ClearStringVector(pThis);
            }
            else
            {
                int last = *(int*) ((nint) pThis + 16L);
                int first = *(int*) ((nint) pThis + 12L);
                int oldSize = (last - first) / 28;
                // If the source fits within the current size, the elements are copied over the
                // existing ones and the surplus tail is destroyed. Last then becomes first plus
                // the source byte count.
                if ((uint) newSize <= (uint) oldSize)
                {
                    basic_string* newLast = CopyElementsForward(rightFirst, rightLast, (basic_string*) first);
                    basic_string* currentLast = *(basic_string**) ((nint) pThis + 16L);
                    for (basic_string* p = newLast;
                      p != currentLast;
                      p = (basic_string*) ((nint) p + 28L))
                        DestroyElement(p);
                    *(int*) ((nint) pThis + 16L) = (*(int*) ((nint) _Right + 16L) - *(int*) ((nint) _Right + 12L)) / 28 * 28 + *(int*) ((nint) pThis + 12L);
                }
                else
                {
                    // A null first means no buffer, so the capacity is 0. For example, old size 2
                    // and capacity 4 with a new size of 3 take the next branch, while a new size
                    // of 5 reallocates.
                    int capacity = first == 0 ? 0 : (*(int*) ((nint) pThis + 20L) - first) / 28;
                    if ((uint) newSize <= (uint) capacity)
                    {
                        int source = *(int*) ((nint) _Right + 12L);
                        // middle is source + oldSize * 28; for oldSize 2 it is source + 56. The
                        // first two elements are assigned over live strings, and the rest are
                        // copy-constructed into the raw slots past last.
                        int middle = oldSize * 28 + source;
                        CopyElementsForward((basic_string*) source, (basic_string*) middle, (basic_string*) first);
                        *(int*) ((nint) pThis + 16L) = (int) CopyConstructStrings(pThis, (basic_string*) middle, (basic_string*) *(int*) ((nint) _Right + 16L), (basic_string*) *(int*) ((nint) pThis + 16L));
                    }
                    else
                    {
                        // Every old element is destroyed before the buffer is freed. Only then is
                        // a buffer of exactly the new size allocated.
                        if (first != 0)
                        {
                            basic_string* oldLast = *(basic_string**) ((nint) pThis + 16L);
                            for (basic_string* p = (basic_string*) first;
                              p != oldLast;
                              p = (basic_string*) ((nint) p + 28L))
                                DestroyElement(p);
                            delete((void*) *(int*) ((nint) pThis + 12L));
                        }
                        // Last is updated only when AllocateStringVector reports success.
                        if (AllocateStringVector(pThis, (uint) ((*(int*) ((nint) _Right + 16L) - *(int*) ((nint) _Right + 12L)) / 28)))
                            *(int*) ((nint) pThis + 16L) = (int) CopyConstructStrings(pThis, (basic_string*) *(int*) ((nint) _Right + 12L), (basic_string*) *(int*) ((nint) _Right + 16L), (basic_string*) *(int*) ((nint) pThis + 12L));
                    }
                }
            }
        }
        return pThis;
    }

    /// <summary>
    /// Each 72-byte section holds three string vectors at 0, 24 and 48, and each is assigned in
    /// turn. The copy runs forward, and the function returns dest just past the last section
    /// written.
    /// </summary>
    internal static CIniFile.section* CopySectionRange(CIniFile.section* _First, CIniFile.section* _Last,
      CIniFile.section* _Dest, std.forward_iterator_tag forwardTag,
      std._Nonscalar_ptr_iterator_tag nonscalarTag, std._Range_checked_iterator_tag rangeCheckedTag)
    {
        if (_First != _Last)
        {
            do
            {
                AssignStringVector((StringVector*) _Dest, (StringVector*) _First);
                AssignStringVector((StringVector*) ((nint) _Dest + 24L), (StringVector*) ((nint) _First + 24L));
                AssignStringVector((StringVector*) ((nint) _Dest + 48L), (StringVector*) ((nint) _First + 48L));
                _Dest = (CIniFile.section*) ((nint) _Dest + 72L);
                _First = (CIniFile.section*) ((nint) _First + 72L);
            }
            while (_First != _Last);
        }
        return _Dest;
    }

    /// <summary>
    /// Both pointers are decremented before each copy, so the function fills from the end
    /// backwards. It returns dest pointing at the first section written.
    /// </summary>
    internal static CIniFile.section* CopySectionRangeBackward(CIniFile.section* _First, CIniFile.section* _Last,
      CIniFile.section* _Dest, std.forward_iterator_tag forwardTag,
      std._Nonscalar_ptr_iterator_tag nonscalarTag, std._Range_checked_iterator_tag rangeCheckedTag)
    {
        if (_First != _Last)
        {
            do
            {
                _Last = (CIniFile.section*) ((nint) _Last - 72L);
                _Dest = (CIniFile.section*) ((nint) _Dest - 72L);
                AssignStringVector((StringVector*) _Dest, (StringVector*) _Last);
                AssignStringVector((StringVector*) ((nint) _Dest + 24L), (StringVector*) ((nint) _Last + 24L));
                AssignStringVector((StringVector*) ((nint) _Dest + 48L), (StringVector*) ((nint) _Last + 48L));
            }
            while (_Last != _First);
        }
        return _Dest;
    }

    internal static int LockSyncObject(CSyncObject* pThis, int dwTimeout, int* pCount)
    {
        return 1;
    }

    /// <summary>
    /// Initialises the critical section stored at offset 8 of the object. The filter catches only
    /// exception code -1073741801, in which case 0 is returned. Any other code propagates.
    /// </summary>
    internal static int InitCriticalSectionSafe(CCriticalSection* pThis)
    {
        try
        {
            InitializeCriticalSection((_RTL_CRITICAL_SECTION*) ((nint) pThis + 8L));
            return 1;
        }
        catch when (-1073741801 == Marshal.GetExceptionCode())
        {
        }
        return 0;
    }

    /// <summary>
    /// Enters the critical section at offset 8. If the entry raises code -1073741801, it is turned
    /// into an MFC memory exception instead of returning. Otherwise it returns 1 once the lock is
    /// held.
    /// </summary>
    internal static int LockCriticalSection(CCriticalSection* pThis)
    {
        try
        {
            EnterCriticalSection((_RTL_CRITICAL_SECTION*) ((nint) pThis + 8L));
        }
        catch when (-1073741801 == Marshal.GetExceptionCode())
        {
            AfxThrowMemoryException();
        }
        return 1;
    }

    /// <summary>
    /// Forwards to LockCriticalSection.
    /// </summary>
    internal static int LockCriticalSectionWithTimeout(CCriticalSection* pThis, uint dwTimeout)
    {
        return LockCriticalSection(pThis);
    }

    /// <summary>
    /// Leaves the section at offset 8 and returns 1. Under Win32 rules it must follow a successful
    /// lock taken on the same thread.
    /// </summary>
    internal static int UnlockCriticalSection(CCriticalSection* pThis)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*) ((nint) pThis + 8L));
        return 1;
    }
}
