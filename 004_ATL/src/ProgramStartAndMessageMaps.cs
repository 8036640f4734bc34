using CrtImplementationDetails;
using System;
using System.IO;

/// <summary>
/// The program's start and its frame, document and view, written from their callers: the module
/// start-up, the app object, InitInstance (the ports database and the single-document template),
/// the message loop and ExitInstance; the constructors and factories of the frame (with its status
/// bar), the document and the view; and the message maps of the frame, the view and the dialogs.
/// </summary>
internal partial class Module1
{
    private const uint EN_CHANGE = 768u, DTN_DATETIMECHANGE = 4294966537u, LVN_ITEMCHANGED = 4294967195u;
    private static unsafe AFX_MSGMAP* s_arrivalMap, s_frameMap, s_positionMap, s_sailingPlanMap, s_viewMap, s_portByNameMap, s_portByPositionMap;

    /// <summary>
    /// The program's start, as MFC's WinMain runs it: the module start-up, the app object,
    /// InitInstance, the message loop (until the main frame closes, or standard input ends) and
    /// ExitInstance. The first argument names the folder of the ports database; the program's own
    /// folder serves without one.
    /// </summary>
    internal static unsafe int Main(string[] args)
    {
        CAmverReporterApp* application = StartReporter(args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory);
        if (AmverReporterAppInitInstance(application) != 0)
        {
            RunMessageLoop(Console.In);
        }
        return ExitReporterApp(application);
    }

    /// <summary>The module start-up, then the app object, which AfxGetApp finds; its data folder at 192.</summary>
    internal static unsafe CAmverReporterApp* StartReporter(string dataFolder)
    {
        CrtImplementationDetails.LanguageSupport support;
        LanguageSupportConstruct(&support);
        try
        {
            LanguageSupportInitialize(&support);
        }
        finally
        {
            LanguageSupportDestruct(&support);
        }
        CAmverReporterApp* application = (CAmverReporterApp*)calloc(256u, 1u);
        SetStringText((byte*)application + 192, dataFolder);
        SetCurrentApp(application);
        return application;
    }

    /// <summary>
    /// CAmverSeasApp::InitInstance: the ports database opens in the data folder (made from the
    /// shipped schema when missing), then the single-document template opens the document, the
    /// main frame and the view. 0 when the frame can't be made.
    /// </summary>
    internal static unsafe int AmverSeasAppInitInstance(CAmverSeasApp* application)
    {
        string folder = GetStringText((byte*)application + 192), path = Path.Combine(folder, "Ports.db");
        Directory.CreateDirectory(folder);
        bool exists = File.Exists(path);
        PortsProvider = SQLiteProviderConstruct(path);
        if (!exists)
        {
            ExecuteQuery(PortsProvider, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ports.sql")));
        }
        CRuntimeClass* documentClass = NewRuntimeClass("CAmverReporterDoc", 1040, (delegate*<CObject*>)&CreateAmverReporterDoc, (delegate*<CRuntimeClass*>)&DocumentGetBaseClass);
        CRuntimeClass* frameClass = NewRuntimeClass("CMainFrame", 256, (delegate*<CObject*>)&CreateMainFrame, (delegate*<CRuntimeClass*>)&MainFrameGetBaseClass);
        CRuntimeClass* viewClass = NewRuntimeClass("CAmverReporterView", 224, (delegate*<CObject*>)&CreateAmverReporterView, (delegate*<CRuntimeClass*>)&ViewGetBaseClass);
        *(CFrameWnd**)((nint)application + 196) = OpenDocumentFile(documentClass, frameClass, viewClass, "AMVER Reporter");
        return *(int*)((nint)application + 196) != 0 ? 1 : 0;
    }

    /// <summary>ExitInstance: the ports database's handles are freed; the exit code is 0.</summary>
    internal static unsafe int ExitReporterApp(CAmverReporterApp* application)
    {
        for (int offset = 0; offset < 12; offset += 4)
        {
            GcRootDestruct((GcRootString*)((nint)PortsProvider + offset));
        }
        free(PortsProvider);
        PortsProvider = null;
        return 0;
    }

    /// <summary>CAmverReporterDoc(): its reports, empty; the vtable's first slot is its OnCloseDocument.</summary>
    internal static unsafe CAmverReporterDoc* AmverReporterDocConstruct(CAmverReporterDoc* document)
    {
        for (int i = 0; i < 1040; i++)
        {
            ((byte*)document)[i] = 0;
        }
        *(void***)document = NewVtable((delegate*<CDocument*, void>)&DocumentOnCloseDocument, null);
        ConstructReports(document);
        return document;
    }

    /// <summary>CAmverReporterView(): a form view with no controls of its own.</summary>
    internal static unsafe CAmverReporterView* AmverReporterViewConstruct(CAmverReporterView* view)
    {
        for (int i = 0; i < 224; i++)
        {
            ((byte*)view)[i] = 0;
        }
        *(void***)view = NewVtable((delegate*<CWnd*, CDataExchange*, void>)&ExchangeDialogData, null, (delegate*<CAmverReporterView*, MessageMap*>)&ViewGetMessageMap);
        return view;
    }

    /// <summary>The main frame's factory: CMainFrame(), its status bar made when it is created.</summary>
    internal static unsafe CObject* CreateMainFrame()
    {
        CMainFrame* frame = (CMainFrame*)calloc(256u, 1u);
        *(void***)frame = NewVtable((delegate*<CWnd*, CDataExchange*, void>)&ExchangeDialogData, null, (delegate*<CMainFrame*, AFX_MSGMAP*>)&MainFrameGetMessageMap);
        return (CObject*)frame;
    }

    /// <summary>CMainFrame::OnCreate: the status bar (at 232) with its window, and files may be dropped on the frame.</summary>
    internal static unsafe int OnCreateMainFrame(CMainFrame* frame, void* lpCreateStruct)
    {
        CObject* statusBar = CreateStatusBar();
        *(CObject**)((nint)frame + 232) = statusBar;
        AttachNewWindow(statusBar, *(int*)((nint)frame + 32), 59393, "Ready");
        EnableFileDrop((CWnd*)frame, 1);
        return 0;
    }

    /// <summary>CSeasStatusBar(): a status bar with no window yet.</summary>
    internal static unsafe CSeasStatusBar* ConstructStatusBar(CSeasStatusBar* bar)
    {
        for (int i = 0; i < 168; i++)
        {
            ((byte*)bar)[i] = 0;
        }
        *(void***)bar = NewVtable(null, null, (delegate*<CSeasStatusBar*, MessageMap*>)&StatusBarGetMessageMap);
        return bar;
    }

    /// <summary>CSeasStatusBar adds no entries to CStatusBar's map.</summary>
    internal static unsafe MessageMap* GetThisMessageMap() => (MessageMap*)GetBaseMessageMap();

    private static AFX_MSGMAP_ENTRY Command(uint id, uint code, IntPtr handler) => new AFX_MSGMAP_ENTRY(WM_COMMAND, code, id, id, AfxSig_vv, handler);

    private static AFX_MSGMAP_ENTRY Notify(uint id, uint code, IntPtr handler) => new AFX_MSGMAP_ENTRY(WM_NOTIFY, code, id, id, AfxSig_vNMHDRpl, handler);

    internal static unsafe AFX_MSGMAP* MainFrameMessageMap() => s_frameMap != null ? s_frameMap : (s_frameMap = NewMessageMap(null,
        new AFX_MSGMAP_ENTRY(WM_CREATE, 0, 0, 0, AfxSig_is, (IntPtr)(delegate*<CMainFrame*, void*, int>)&OnCreateMainFrame)));

    internal static unsafe MessageMap* ViewMessageMap() => (MessageMap*)(s_viewMap != null ? s_viewMap : (s_viewMap = NewMessageMap(null,
        new AFX_MSGMAP_ENTRY(WM_TIMER, 0, 0, 0, AfxSig_vw, (IntPtr)(delegate*<CWnd*, uint, void>)&HandleWindowTimer))));

    /// <summary>The dialogs' maps rest on CDialog's (OK and Cancel). The port searches: their OK is their search (their OnOK).</summary>
    internal static unsafe AFX_MSGMAP* PortSearchByNameDlgGetMessageMap(CPortSearchByNameDlg* dlg) => s_portByNameMap != null ? s_portByNameMap : (s_portByNameMap = NewMessageMap(&DialogMessageMap,
        Command(1, 0, (IntPtr)(delegate*<CPortSearchByNameDlg*, void>)&PortSearchByNameOnOK)));

    internal static unsafe AFX_MSGMAP* PortSearchDlgGetMessageMap(CPortSearchDlg* dlg) => s_portByPositionMap != null ? s_portByPositionMap : (s_portByPositionMap = NewMessageMap(&DialogMessageMap,
        Command(1, 0, (IntPtr)(delegate*<CPortSearchDlg*, void>)&PortSearchOnOK)));

    /// <summary>The arrival report: OK, the latitude's hemisphere typed (on to the longitude), its dates changed.</summary>
    internal static unsafe AFX_MSGMAP* ArrivalReportMessageMap() => s_arrivalMap != null ? s_arrivalMap : (s_arrivalMap = NewMessageMap(&DialogMessageMap,
        Command(1, 0, (IntPtr)(delegate*<CArrivalReportDlg*, void>)&ArrivalReportOnOK),
        Command(1111, EN_CHANGE, (IntPtr)(delegate*<CArrivalReportDlg*, void>)&ArrivalReportOnLatitudeHemisphereChange),
        Notify(1123, DTN_DATETIMECHANGE, (IntPtr)(delegate*<CArrivalReportDlg*, tagNMHDR*, int*, void>)&ArrivalReportOnDateChange),
        Notify(1043, DTN_DATETIMECHANGE, (IntPtr)(delegate*<CArrivalReportDlg*, tagNMHDR*, int*, void>)&ArrivalReportOnTimeChange)));

    /// <summary>The position report: OK, its clear (1029: its template isn't here, so an id its DDX doesn't use), the hemispheres
    /// typed (on to the next field), its dates changed.</summary>
    internal static unsafe AFX_MSGMAP* PositionReportMessageMap() => s_positionMap != null ? s_positionMap : (s_positionMap = NewMessageMap(&DialogMessageMap,
        Command(1, 0, (IntPtr)(delegate*<CPositionReportDlg*, void>)&PositionReportOnOK),
        Command(1029, 0, (IntPtr)(delegate*<CPositionReportDlg*, void>)&PositionReportOnClear),
        Command(1064, EN_CHANGE, (IntPtr)(delegate*<CPositionReportDlg*, void>)&PositionReportOnPresentLatitudeHemisphereChange),
        Command(1114, EN_CHANGE, (IntPtr)(delegate*<CPositionReportDlg*, void>)&PositionReportOnNextLongitudeHemisphereChange),
        Notify(1107, DTN_DATETIMECHANGE, (IntPtr)(delegate*<CPositionReportDlg*, tagNMHDR*, int*, void>)&PositionReportOnPresentDateChange),
        Notify(1108, DTN_DATETIMECHANGE, (IntPtr)(delegate*<CPositionReportDlg*, tagNMHDR*, int*, void>)&PositionReportOnPresentTimeChange)));

    /// <summary>The sailing plan: OK takes the plan; in each group a field typed moves on to the next, its clear button, the route's
    /// add and remove buttons and its list, the speed radio, and the dates.</summary>
    internal static unsafe AFX_MSGMAP* SailingPlanMessageMap()
    {
        if (s_sailingPlanMap == null)
        {
            s_sailingPlanMap = NewMessageMap(&DialogMessageMap,
                Command(1, 0, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&SailingPlanOnOK),
                Command(1073, EN_CHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnDepartureLatitudeHemisphereChange),
                Command(1079, EN_CHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnDepartureLongitudeHemisphereChange),
                Command(1087, EN_CHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnDepartureFirstFieldChange),
                Command(1023, 0, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnDepartureClear),
                Command(1092, EN_CHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnRouteLatitudeHemisphereChange),
                Command(1091, EN_CHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnRouteLongitudeHemisphereChange),
                Command(1093, EN_CHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnRouteFirstFieldChange),
                Command(1031, 0, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnRouteClear),
                Notify(1002, LVN_ITEMCHANGED, (IntPtr)(delegate*<CSailingPlanDlg*, tagNMHDR*, int*, void>)&OnRouteListItemChanged),
                Command(1109, EN_CHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnDestinationLatitudeHemisphereChange),
                Command(1110, EN_CHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnDestinationLongitudeHemisphereChange),
                Command(1115, EN_CHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnDestinationFirstFieldChange),
                Command(1137, 0, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnUseSpeedRadio),
                Command(1038, 0, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnDestinationClear),
                Command(1020, 0, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnRouteRemove),
                Command(1025, 0, (IntPtr)(delegate*<CSailingPlanDlg*, void>)&OnRouteAdd),
                Notify(1154, DTN_DATETIMECHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, tagNMHDR*, int*, void>)&OnDepartureDateChange),
                Notify(1041, DTN_DATETIMECHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, tagNMHDR*, int*, void>)&OnDepartureTimeChange),
                Notify(1122, DTN_DATETIMECHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, tagNMHDR*, int*, void>)&OnRouteDateChange),
                Notify(1124, DTN_DATETIMECHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, tagNMHDR*, int*, void>)&OnRouteTimeChange),
                Notify(1116, DTN_DATETIMECHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, tagNMHDR*, int*, void>)&OnDestinationDateChange),
                Notify(1117, DTN_DATETIMECHANGE, (IntPtr)(delegate*<CSailingPlanDlg*, tagNMHDR*, int*, void>)&OnDestinationTimeChange));
        }
        return s_sailingPlanMap;
    }
}
