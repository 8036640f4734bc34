using System;
using System.IO;

/// <summary>
/// The recorder's start, written from its callers: the module start-up with the app's end on the
/// exit list, the app object (its providers at 204, 208 and 252..272), InitInstance (each provider
/// on its database in the data folder, made from the shipped schema when missing; the
/// single-document template), the message loop and ExitInstance; the main frame's factory, its
/// creation with the status bar and its timer that keeps the bar's time current.
/// </summary>
internal unsafe partial class Module1
{
    /// <summary>
    /// The program's start, as MFC's WinMain runs it: module start-up, the app object,
    /// InitInstance, the message loop (until the main frame closes, or standard input ends),
    /// ExitInstance. The first argument names the data folder; the current folder serves without one.
    /// </summary>
    internal static int Main(string[] args)
    {
        CXbtDataRecorderApp* app = StartRecorder();
        if (RecorderInitInstance(app, args.Length > 0 ? args[0] : Directory.GetCurrentDirectory()) != 0)
            RunMessageLoop(Console.In);
        return RecorderExitInstance(app);
    }

    /// <summary>The module start-up (the app's end on the exit list), then CXbtDataRecorderApp():
    /// zeroed, named, where AfxGetApp finds it.</summary>
    internal static CXbtDataRecorderApp* StartRecorder()
    {
        RunModuleStartup();
        RegisterExitHandler();
        var app = (CXbtDataRecorderApp*)calloc(1u, (uint)sizeof(CXbtDataRecorderApp));
        SetStringText(&((CAmverSeasApp*)app)->ApplicationName, "XBT Data Recorder");
        SetCurrentApp(app);
        return app;
    }

    /// <summary>A provider made by its constructor on the database file in the folder; the file is
    /// made from the shipped schema when it is missing and a schema is named.</summary>
    private static void* OpenProvider(void* construct, string folder, string file, string schema)
    {
        var provider = ((delegate*<CSQLiteDataProvider*, CSQLiteDataProvider*>)construct)((CSQLiteDataProvider*)calloc(1u, 12u));
        string path = Path.Combine(folder, file);
        bool exists = File.Exists(path);
        CSQLiteDataProvider_SetDataBasePath(provider, path);
        if (!exists && schema != null)
            CSQLiteDataProvider_ExecuteNonQuery(provider, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, schema)));
        return provider;
    }

    /// <summary>
    /// CXbtDataRecorderApp::InitInstance: the providers open their databases in the data folder,
    /// then the single-document template opens the document, the main frame and the view. 0 when
    /// the frame can't be made.
    /// </summary>
    internal static int RecorderInitInstance(CXbtDataRecorderApp* app, string folder)
    {
        Directory.CreateDirectory(folder);
        void** providers = (void**)((nint)app + 252);
        providers[0] = OpenProvider((delegate*<CXbtDatabaseDataProvider*, CXbtDatabaseDataProvider*>)&CXbtDatabaseDataProvider_CXbtDatabaseDataProvider, folder, "XbtDatabase.db", "XbtDatabase.sql");
        providers[1] = OpenProvider((delegate*<CXbtAdminDataProvider*, CXbtAdminDataProvider*>)&CXbtAdminDataProvider_CXbtAdminDataProvider, folder, "XbtAdmin.db", "XbtAdmin.sql");
        providers[2] = OpenProvider((delegate*<CBathymetryProvider*, CBathymetryProvider*>)&CBathymetryProvider_CBathymetryProvider, folder, "Bathymetry.db", "Bathymetry.sql");
        providers[3] = OpenProvider((delegate*<CCruiseReportProvider*, CCruiseReportProvider*>)&CCruiseReportProvider_CCruiseReportProvider, folder, "CruiseReport.db", "CruiseReport.sql");
        providers[4] = OpenProvider((delegate*<CClimatologyProvider*, CClimatologyProvider*>)&CClimatologyProvider_CClimatologyProvider, folder, "Climatology.db", "Climatology.sql");
        providers[5] = OpenProvider((delegate*<CBUFRTablesDataProvider*, CBUFRTablesDataProvider*>)&CBUFRTablesDataProvider_CBUFRTablesDataProvider, folder, "BUFRTables.db", null);
        ((CAmverSeasApp*)app)->pTextMessageProvider = (CTextMessageProvider*)OpenProvider((delegate*<CTextMessageProvider*, CTextMessageProvider*>)&CTextMessageProvider_CTextMessageProvider, folder, "TextMessages.db", null);
        ((CAmverSeasApp*)app)->pAdminDataProvider = (CAdminDataProvider*)OpenProvider((delegate*<CAdminDataProvider*, CAdminDataProvider*>)&CAdminDataProvider_CAdminDataProvider, folder, "XbtAdmin.db", null);
        CRuntimeClass* documentClass = NewRuntimeClass("CXbtDataRecorderDoc", sizeof(CXbtDataRecorderDoc), (delegate*<CObject*>)&Doc_CreateObject, (delegate*<CRuntimeClass*>)&Doc_GetBaseClass);
        CRuntimeClass* frameClass = NewRuntimeClass("CMainFrame", sizeof(CMainFrame), (delegate*<CObject*>)&CreateMainFrame, (delegate*<CRuntimeClass*>)&MainFrame_GetBaseClass);
        CRuntimeClass* viewClass = NewRuntimeClass("CXbtDataRecorderView", sizeof(CXbtDataRecorderView), (delegate*<CObject*>)&View_CreateObject, (delegate*<CRuntimeClass*>)&View_GetBaseClass);
        return OpenDocumentFile(documentClass, frameClass, viewClass, "XBT Data Recorder") != null ? 1 : 0;
    }

    /// <summary>ExitInstance: the providers' handles and memory are freed; the exit code is 0.</summary>
    internal static int RecorderExitInstance(CXbtDataRecorderApp* app)
    {
        foreach (int offset in new[] { 204, 208, 252, 256, 260, 264, 268, 272 })
        {
            var provider = *(CSQLiteDataProvider**)((nint)app + offset);
            if (provider == null)
                continue;
            CSQLiteDataProvider_Destroy(provider);
            free(provider);
            *(CSQLiteDataProvider**)((nint)app + offset) = null;
        }
        return 0;
    }

    /// <summary>The main frame's factory: CMainFrame(), its status bar (at 232) made when it is created.</summary>
    internal static CObject* CreateMainFrame()
    {
        var frame = (CMainFrame*)calloc(1u, (uint)sizeof(CMainFrame));
        *(void***)frame = NewVtable(null, null, (delegate*<CMainFrame*, AFX_MSGMAP*>)&MainFrame_GetMessageMap);
        return (CObject*)frame;
    }

    /// <summary>CMainFrame::OnCreate: the status bar (a member at 232) with its window, showing the time,
    /// and the frame's one-second timer.</summary>
    internal static int OnCreateMainFrame(CMainFrame* frame, tagCREATESTRUCTA* lpCreateStruct)
    {
        CSeasStatusBar* bar = StatusBar_CSeasStatusBar((CSeasStatusBar*)((nint)frame + 232));
        AttachNewWindow(bar, *(int*)((nint)frame + 32), 59393, "");
        OnTimerMainFrame(frame);
        SetTimer(*(int*)((nint)frame + 32), 1u, 1000u, null);
        return 0;
    }

    /// <summary>CMainFrame::OnTimer: the status bar shows the current UTC time (MainFrame_SetStatusBarTime).</summary>
    internal static void OnTimerMainFrame(CMainFrame* frame)
    {
        var now = new ATL.CTime { m_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
        MainFrame_SetStatusBarTime(frame, &now);
    }
}
