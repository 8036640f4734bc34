using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

// The console program's missing native half, written from its callers: the start, the app's
// InitInstance and ExitInstance, the constructors of the frame, document, view and dialogs, their
// message maps, the dialogs' loaders, the remote-command system and the document's steps.
internal partial class Module1
{
	private const uint WM_SEASCONSOLE = WM_USER + 1u;
	private static unsafe AFX_MSGMAP* s_trayMap, s_administrationMap, s_viewMap, s_frameMap, s_cruiseSetupMap, s_automaticStartupMap;

	/// <summary>
	/// The program's start, as MFC's WinMain runs it: module start-up, the app object, InitInstance,
	/// the message loop (until the main frame closes, or standard input ends), ExitInstance. The
	/// first argument names the data folder; the current folder serves without one.
	/// </summary>
	internal static unsafe int Main(string[] args)
	{
		RunModuleStartup();
		CSeasConsoleApp* application = ConstructSeasConsoleApp((CSeasConsoleApp*)calloc(248u, 1u), args.Length > 0 ? args[0] : Directory.GetCurrentDirectory());
		InitializeInstance(application);
		if (GetMainWindow() != 0)
		{
			RunMessageLoop(Console.In);
		}
		return ExitInstance(application);
	}

	/// <summary>CSeasConsoleApp(): the data folder and the three stores; AfxGetApp finds it.</summary>
	internal static unsafe CSeasConsoleApp* ConstructSeasConsoleApp(CSeasConsoleApp* application, string dataFolder)
	{
		SetStringText(At(application, 192), dataFolder);
		for (int offset = 196; offset <= 220; offset += 12)
		{
			ConstructDataProvider((CSQLiteDataProvider*)At(application, offset));
		}
		SetCurrentApp(application);
		return application;
	}

	/// <summary>
	/// CAmverSeasApp::InitInstance: the stores open their databases in the data folder (made from
	/// the shipped schemas when missing), then the single-document template opens the document,
	/// the main frame and the view; the shown frame then hides behind its tray icon.
	/// </summary>
	internal static unsafe int AmverSeasAppInitInstance(CAmverSeasApp* application)
	{
		string folder = GetStringText(At(application, 192));
		Directory.CreateDirectory(folder);
		OpenDataStore((CSQLiteDataProvider*)At(application, 196), Path.Combine(folder, "Admin.db"), "Admin.sql");
		OpenDataStore((CSQLiteDataProvider*)At(application, 208), Path.Combine(folder, "CruiseReport.db"), "CruiseReport.sql", "CruiseReportSetup.sql");
		OpenDataStore((CSQLiteDataProvider*)At(application, 220), Path.Combine(folder, "IridiumSmsService.db"), "IridiumSmsService.sql");
		CRuntimeClass* documentClass = NewRuntimeClass("CSeasConsoleDoc", 268, (delegate*<CObject*>)&CreateSeasConsoleDoc, (delegate*<CRuntimeClass*>)&GetSeasConsoleDocBaseClass);
		CRuntimeClass* frameClass = NewRuntimeClass("CMainFrame", 1080, (delegate*<CObject*>)&CreateMainFrame, (delegate*<CRuntimeClass*>)&GetMainFrameBaseClass);
		CRuntimeClass* viewClass = NewRuntimeClass("CSeasConsoleView", 780, (delegate*<CObject*>)&CreateSeasConsoleView, (delegate*<CRuntimeClass*>)&GetSeasConsoleViewBaseClass);
		*(CFrameWnd**)At(application, 232) = OpenDocumentFile(documentClass, frameClass, viewClass, "SEAS Console");
		if (*Field(application, 232) == 0)
		{
			return 0;
		}
		InitializeTrayIcon(*(CMainFrame**)At(application, 232));
		return 1;
	}

	/// <summary>CAmverSeasApp::ExitInstance: the stores' handles are freed; the exit code is 0.</summary>
	internal static unsafe int AmverSeasAppExitInstance(CAmverSeasApp* application)
	{
		for (int offset = 196; offset <= 220; offset += 12)
		{
			for (int slot = 0; slot < 12; slot += 4)
			{
				GCHandle.FromIntPtr((IntPtr)(*Field(application, offset + slot))).Free();
			}
		}
		return 0;
	}

	/// <summary>Points the store at its database; a missing database is made from the shipped schemas.</summary>
	private static unsafe void OpenDataStore(CSQLiteDataProvider* provider, string path, params string[] schemas)
	{
		SetDatabasePath(provider, path);
		if (!File.Exists(path))
		{
			foreach (string schema in schemas)
			{
				ExecuteNonQuery(provider, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, schema)));
			}
		}
	}

	/// <summary>CMainFrame(): the tray icon at 232 and the status bar at 912.</summary>
	internal static unsafe CMainFrame* ConstructMainFrame(CMainFrame* frame)
	{
		ZeroBytes(frame, 1080);
		*(void***)frame = NewVtable(null, null, (delegate*<CMainFrame*, AFX_MSGMAP*>)&GetMainFrameMessageMap);
		ConstructSystemTray((CSystemTray*)At(frame, 232));
		ConstructStatusBar((CSeasStatusBar*)At(frame, 912));
		return frame;
	}

	internal static unsafe AFX_MSGMAP* GetThisMainFrameMessageMap()
	{
		if (s_frameMap == null)
		{
			s_frameMap = NewMessageMap(null,
				new AFX_MSGMAP_ENTRY(WM_CREATE, 0, 0, 0, AfxSig_is, (IntPtr)(delegate*<CMainFrame*, void*, int>)&OnCreateMainFrame),
				new AFX_MSGMAP_ENTRY(WM_TIMER, 0, 0, 0, AfxSig_vv, (IntPtr)(delegate*<CMainFrame*, void>)&UpdateMainFrame));
		}
		return s_frameMap;
	}

	/// <summary>CMainFrame::OnCreate: the status bar, the tray icon (shown at once), the frame's
	/// refresh timer (a minute).</summary>
	internal static unsafe int OnCreateMainFrame(CMainFrame* frame, void* lpCreateStruct)
	{
		AttachNewWindow(At(frame, 912), *Field(frame, 32), 59393, "Ready");
		CreateTrayIcon((CSystemTray*)At(frame, 232), "SEAS Console");
		SetTimer(*Field(frame, 32), 1u, 60000u, null);
		return 0;
	}

	/// <summary>Refreshes the tray icon: shown again (ShowIcon) where it was removed or hidden.</summary>
	internal static unsafe void RefreshFrameTrayIcon(CMainFrame* frame)
	{
		ShowIcon((CSystemTray*)At(frame, 232));
	}

	/// <summary>CSeasConsoleDoc(): counters and flags clear, no pending command; the vtable's first
	/// slot is its OnCloseDocument.</summary>
	internal static unsafe CSeasConsoleDoc* ConstructSeasConsoleDoc(CSeasConsoleDoc* document)
	{
		ZeroBytes(document, 268);
		*(void***)document = NewVtable((delegate*<CSeasConsoleDoc*, void>)&CloseSeasConsoleDoc, null);
		*Field(document, 180 + 28) = -1;
		return document;
	}

	/// <summary>A document step: option k's pending flag (from 152) is cleared and its counter (from 124) counts the run.</summary>
	private static unsafe void RunOptionStep(CSeasConsoleDoc* document, int k)
	{
		*Field(document, 152 + 4 * k) = 0;
		*Field(document, 124 + 4 * k) += 1;
	}

	internal static unsafe void RunFirstStep(CSeasConsoleDoc* document) => RunOptionStep(document, 0);

	internal static unsafe void RunSecondStep(CSeasConsoleDoc* document) => RunOptionStep(document, 1);

	internal static unsafe void RunThirdStep(CSeasConsoleDoc* document) => RunOptionStep(document, 2);

	internal static unsafe void RunFourthStep(CSeasConsoleDoc* document) => RunOptionStep(document, 3);

	internal static unsafe void RunFifthStep(CSeasConsoleDoc* document) => RunOptionStep(document, 4);

	internal static unsafe void RunSixthStep(CSeasConsoleDoc* document) => RunOptionStep(document, 5);

	internal static unsafe void RunSeventhStep(CSeasConsoleDoc* document) => RunOptionStep(document, 6);

	/// <summary>Clears the panel: the seven counters start again.</summary>
	internal static unsafe void ClearPanel(CSeasConsoleDoc* document)
	{
		ZeroBytes(At(document, 124), 28);
		UpdatePanel(document);
	}

	/// <summary>Refreshes the panel: the pending steps run, then the panel shows their counters.</summary>
	internal static unsafe void RefreshPanel(CSeasConsoleDoc* document)
	{
		ApplyPendingOptions(document);
		UpdatePanel(document);
	}

	/// <summary>Updates the panel: the view's control 1038 shows the seven counters; the update is counted.</summary>
	internal static unsafe void UpdatePanel(CSeasConsoleDoc* document)
	{
		IncrementUpdateCount(document);
		CSeasConsoleView* view = *(CSeasConsoleView**)At(document, 240);
		if (view != null)
		{
			GetWindowRecord(*Field(view, 696 + 32)).Text = string.Join(" ", GetFirstCounter(document), GetSecondCounter(document), GetThirdCounter(document), GetFourthCounter(document), GetFifthCounter(document), GetSixthCounter(document), GetSeventhCounter(document));
		}
	}

	/// <summary>The console message (a remote command): command wParam's option becomes pending, and
	/// the panel is refreshed.</summary>
	internal static unsafe void OnRemoteCommand(CSeasConsoleDoc* document, uint wParam, int lParam)
	{
		if (wParam < 7u)
		{
			*Field(document, 152 + 4 * (int)wParam) = 1;
		}
		RefreshPanel(document);
	}

	/// <summary>The cache gives up its buffer, which its caller frees.</summary>
	internal static unsafe void* DetachCacheBuffer(DocumentCache* cache)
	{
		void* buffer = *(void**)cache;
		ZeroBytes(cache, 12);
		return buffer;
	}

	/// <summary>CSeasConsoleView(): the group box 1000 at 180, no refresh interval yet.</summary>
	internal static unsafe CSeasConsoleView* ConstructSeasConsoleView(CSeasConsoleView* view)
	{
		ZeroBytes(view, 780);
		*(void***)view = NewVtable((delegate*<CSeasConsoleView*, CDataExchange*, void>)&DoSeasConsoleViewDataExchange, null, (delegate*<CSeasConsoleView*, AFX_MSGMAP*>)&GetSeasConsoleViewMessageMap);
		ConstructGroupBox((CXGroupBox*)At(view, 180));
		return view;
	}

	internal static unsafe AFX_MSGMAP* GetThisSeasConsoleViewMessageMap()
	{
		if (s_viewMap == null)
		{
			s_viewMap = NewMessageMap(null,
				new AFX_MSGMAP_ENTRY(WM_CREATE, 0, 0, 0, AfxSig_is, (IntPtr)(delegate*<CSeasConsoleView*, void*, int>)&OnCreateSeasConsoleView),
				new AFX_MSGMAP_ENTRY(WM_SEASCONSOLE, 0, 0, 0, AfxSig_lwl, (IntPtr)(delegate*<CSeasConsoleView*, uint, int, int>)&OnSeasConsoleMessage),
				new AFX_MSGMAP_ENTRY(WM_TIMER, 0, 0, 0, AfxSig_vv, (IntPtr)(delegate*<CSeasConsoleView*, void>)&UpdateDocumentPanel),
				new AFX_MSGMAP_ENTRY(WM_COMMAND, 0, 1040, 1040, AfxSig_vv, (IntPtr)(delegate*<CSeasConsoleView*, void>)&RefreshDocumentPanel),
				new AFX_MSGMAP_ENTRY(WM_COMMAND, 0, 1041, 1041, AfxSig_vv, (IntPtr)(delegate*<CSeasConsoleView*, void>)&ClearDocumentPanel));
		}
		return s_viewMap;
	}

	/// <summary>CSeasConsoleView::OnCreate: the refresh timer at its interval (seconds), and the
	/// document's remote-command system starts, reporting to this view.</summary>
	internal static unsafe int OnCreateSeasConsoleView(CSeasConsoleView* view, void* lpCreateStruct)
	{
		SetRefreshInterval(view);
		SetTimer(*Field(view, 32), 1u, (uint)*Field(view, 164) * 1000u, null);
		CSeasConsoleDoc* document = GetSeasConsoleDoc(view);
		*(CSeasConsoleView**)At(document, 240) = view;
		StartRemoteCommandSystem((CRemoteCommandSystem*)At(document, 180), *Field(view, 32), WM_SEASCONSOLE);
		return 0;
	}

	/// <summary>Starts the worker that hands queued commands to the window.</summary>
	internal static unsafe void StartRemoteCommandSystem(CRemoteCommandSystem* system, int hWnd, uint message)
	{
		*Field(system, 36) = hWnd;
		*Field(system, 40) = (int)message;
		StartWorker(system, 20, () => RemoteCommandThread(system));
	}

	/// <summary>
	/// The remote-command worker: until its stop flag is set it takes the queued command (at 28, -1
	/// for none) and posts it to the window.
	/// </summary>
	internal static unsafe uint RunRemoteCommandSystem(CRemoteCommandSystem* system)
	{
		while (Volatile.Read(ref *Field(system, 24)) == 0)
		{
			int command = Interlocked.Exchange(ref *Field(system, 28), -1);
			if (command >= 0)
			{
				PostMessageA(*Field(system, 36), (uint)*Field(system, 40), (uint)command, 0);
			}
			Sleep(50u);
		}
		return 0u;
	}

	/// <summary>Stops the worker and waits for it (dwTimeout milliseconds).</summary>
	internal static unsafe void StopRemoteCommandSystem(CRemoteCommandSystem* system, uint dwTimeout)
	{
		StopWorker(system, 20, dwTimeout);
	}

	/// <summary>Starts a worker thread: its handle is kept at handleOffset, its stop flag (cleared) just after.</summary>
	private static unsafe void StartWorker(void* owner, int handleOffset, ThreadStart work)
	{
		*Field(owner, handleOffset + 4) = 0;
		var worker = new Thread(work) { IsBackground = true };
		*(void**)At(owner, handleOffset) = ThreadHandle(worker);
		worker.Start();
	}

	/// <summary>Stops that worker: the stop flag is set, the thread is waited for (dwTimeout
	/// milliseconds) and its handle closed.</summary>
	private static unsafe void StopWorker(void* owner, int handleOffset, uint dwTimeout)
	{
		void* thread = *(void**)At(owner, handleOffset);
		if (thread != null)
		{
			Volatile.Write(ref *Field(owner, handleOffset + 4), 1);
			WaitForSingleObject(thread, dwTimeout);
			CloseHandle(thread);
			*(void**)At(owner, handleOffset) = null;
		}
	}

	/// <summary>A new dialog object of that size: zeroed (CDialog's constructor), with its vtable.</summary>
	private static unsafe void* NewDialog(uint size, void* doDataExchange, void* onInitDialog, void* getMessageMap)
	{
		var dialog = (CDialog*)calloc(size, 1u);
		DialogConstruct(dialog);
		*(void***)dialog = NewVtable(doDataExchange, onInitDialog, getMessageMap);
		return dialog;
	}

	/// <summary>CAdministrationDlg(): shows the admin store's values.</summary>
	internal static unsafe CAdministrationDlg* NewAdministrationDlg(CAdminDataProvider* store)
	{
		var dialog = (CAdministrationDlg*)NewDialog(2608u, (delegate*<CAdministrationDlg*, CDataExchange*, void>)&DoAdministrationDataExchange, (delegate*<CAdministrationDlg*, int>)&InitAdministrationDialog, (delegate*<CAdministrationDlg*, AFX_MSGMAP*>)&GetAdministrationMessageMap);
		*(CAdminDataProvider**)At(dialog, 2604) = store;
		return dialog;
	}

	internal static unsafe AFX_MSGMAP* GetThisAdministrationMessageMap()
	{
		if (s_administrationMap == null)
		{
			s_administrationMap = NewMessageMap(&DialogMessageMap,
				new AFX_MSGMAP_ENTRY(WM_COMMAND, 0, 1047, 1047, AfxSig_vv, (IntPtr)(delegate*<CAdministrationDlg*, void>)&OnCheck1047Clicked),
				new AFX_MSGMAP_ENTRY(WM_COMMAND, 0, 1048, 1048, AfxSig_vv, (IntPtr)(delegate*<CAdministrationDlg*, void>)&OnCheck1048Clicked),
				new AFX_MSGMAP_ENTRY(WM_COMMAND, 0, 1049, 1049, AfxSig_vv, (IntPtr)(delegate*<CAdministrationDlg*, void>)&OnCheck1049Clicked),
				new AFX_MSGMAP_ENTRY(WM_COMMAND, 0, 1050, 1050, AfxSig_vv, (IntPtr)(delegate*<CAdministrationDlg*, void>)&OnCheck1050Clicked),
				new AFX_MSGMAP_ENTRY(WM_COMMAND, 0, 1056, 1056, AfxSig_vv, (IntPtr)(delegate*<CAdministrationDlg*, void>)&OnManualLaunchClicked),
				new AFX_MSGMAP_ENTRY(WM_COMMAND, 0, 1, 1, AfxSig_vv, (IntPtr)(delegate*<CAdministrationDlg*, void>)&OnAdministrationOk));
		}
		return s_administrationMap;
	}

	/// <summary>The administration's OK: the controls are taken, each loader writes its values back
	/// under its keys, and the dialog closes.</summary>
	internal static unsafe void OnAdministrationOk(CAdministrationDlg* dialog)
	{
		if (UpdateData((CWnd*)dialog, 1) == 1)
		{
			LoadTurbulenceTimes(dialog, true);
			LoadDataAbortDepths(dialog, true);
			LoadDataAbortSalinities(dialog, true);
			LoadManualLaunch(dialog, true);
			LoadFields1013To1018(dialog, true);
			LoadOptions1047To1050(dialog, true);
			LoadOptions1051To1053(dialog, true);
			LoadFields1045And1046(dialog, true);
			DialogOnOK((CDialog*)dialog);
		}
	}

	/// <summary>Loads the dialog's members at the offsets from the Admin values of the keys, or (save)
	/// writes them back under those keys; a check flag (isCheck) is its value as a number.</summary>
	private static unsafe void LoadAdminFields(CAdministrationDlg* dialog, bool save, bool isCheck, params (int offset, string key)[] fields)
	{
		CAdminDataProvider* store = *(CAdminDataProvider**)At(dialog, 2604);
		foreach (var (offset, key) in fields)
		{
			if (save)
			{
				UpdateAdminValue(store, key, isCheck ? (*Field(dialog, offset)).ToString() : GetStringText(At(dialog, offset)));
			}
			else if (isCheck)
			{
				*Field(dialog, offset) = GetAdminValue(store, key) == "1" ? 1 : 0;
			}
			else
			{
				SetStringText(At(dialog, offset), GetAdminValue(store, key));
			}
		}
	}

	internal static unsafe void LoadTurbulenceTimes(CAdministrationDlg* dialog, bool save = false) => LoadAdminFields(dialog, save, false, (384, "TurbulenceDelayTime"), (472, "TurbulenceIdleDataAbortTime"), (560, "TurbulenceDataAbortTime"));

	internal static unsafe void LoadDataAbortDepths(CAdministrationDlg* dialog, bool save = false) => LoadAdminFields(dialog, save, false, (648, "StandardIdleDataAbortDepth"), (736, "AccelerationPrecursorDataAbortDepth"));

	internal static unsafe void LoadDataAbortSalinities(CAdministrationDlg* dialog, bool save = false) => LoadAdminFields(dialog, save, false, (824, "StandardIdleDataAbortSalinity"), (1000, "AccelerationPrecursorDataAbortSalinity"));

	internal static unsafe void LoadManualLaunch(CAdministrationDlg* dialog, bool save = false)
	{
		LoadAdminFields(dialog, save, true, (912, "ManualLaunch"));
		LoadAdminFields(dialog, save, false, (1088, "AutolauncherModemNumber"));
	}

	internal static unsafe void LoadFields1013To1018(CAdministrationDlg* dialog, bool save = false) => LoadAdminFields(dialog, save, false, (1176, "Field1013"), (1264, "Field1014"), (1352, "Field1015"), (1440, "Field1016"), (1528, "Field1017"), (1616, "Field1018"));

	internal static unsafe void LoadOptions1047To1050(CAdministrationDlg* dialog, bool save = false) => LoadAdminFields(dialog, save, true, (1896, "Option1047"), (1984, "Option1048"), (2072, "Option1049"), (2160, "Option1050"));

	internal static unsafe void LoadOptions1051To1053(CAdministrationDlg* dialog, bool save = false) => LoadAdminFields(dialog, save, true, (2248, "Option1051"), (2336, "Option1052"), (2424, "Option1053"));

	internal static unsafe void LoadFields1045And1046(CAdministrationDlg* dialog, bool save = false) => LoadAdminFields(dialog, save, false, (2512, "Field1045"), (2600, "Field1046"));

	/// <summary>CAutomaticStartupDlg(): shows the document's options.</summary>
	internal static unsafe CAutomaticStartupDlg* NewAutomaticStartupDlg(CSeasConsoleDoc* document)
	{
		var dialog = (CAutomaticStartupDlg*)NewDialog(152u, (delegate*<CAutomaticStartupDlg*, CDataExchange*, void>)&DoAutomaticStartupDataExchange, (delegate*<CAutomaticStartupDlg*, int>)&InitAutomaticStartupDialog, (delegate*<CAutomaticStartupDlg*, AFX_MSGMAP*>)&GetAutomaticStartupMessageMap);
		*(CSeasConsoleDoc**)At(dialog, 148) = document;
		return dialog;
	}

	/// <summary>The start-up's map: CDialog's, with OK going to the start-up's own OnOK.</summary>
	internal static unsafe AFX_MSGMAP* GetThisAutomaticStartupMessageMap() => s_automaticStartupMap != null ? s_automaticStartupMap : (s_automaticStartupMap = NewMessageMap(&DialogMessageMap,
		new AFX_MSGMAP_ENTRY(WM_COMMAND, 0, 1, 1, AfxSig_vv, (IntPtr)(delegate*<CAutomaticStartupDlg*, void>)&OnAutomaticStartupOk)));

	/// <summary>The start-up's OK: the controls are taken, the three options go to the document's
	/// setters and the four pending flags back where LoadAutomaticStartupOptions loaded them from;
	/// check 1042 (144) has no value in the document and stays as it is.</summary>
	internal static unsafe void OnAutomaticStartupOk(CAutomaticStartupDlg* dialog)
	{
		if (UpdateData((CWnd*)dialog, 1) == 1)
		{
			CSeasConsoleDoc* document = *(CSeasConsoleDoc**)At(dialog, 148);
			SetFirstOption(document, Field(dialog, 116));
			SetSecondOption(document, Field(dialog, 120));
			SetThirdOption(document, Field(dialog, 124));
			for (int i = 0; i < 4; i++)
			{
				*Field(document, 152 + 4 * i) = *Field(dialog, 128 + 4 * i);
			}
			DialogOnOK((CDialog*)dialog);
		}
	}

	/// <summary>The checks show the three automatic start-up options (168 to 176), then the four pending flags (152 to 164).</summary>
	internal static unsafe void LoadAutomaticStartupOptions(CAutomaticStartupDlg* dialog)
	{
		CSeasConsoleDoc* document = *(CSeasConsoleDoc**)At(dialog, 148);
		int[] sources = { 168, 172, 176, 152, 156, 160, 164 };
		for (int i = 0; i < sources.Length; i++)
		{
			*Field(dialog, 116 + 4 * i) = *Field(document, sources[i]);
		}
	}

	/// <summary>CCruiseSetupDlg(): edits the cruise-report store's Setup row.</summary>
	internal static unsafe CCruiseSetupDlg* NewCruiseSetupDlg(CCruiseReportProvider* store)
	{
		var dialog = (CCruiseSetupDlg*)NewDialog(560u, (delegate*<CCruiseSetupDlg*, CDataExchange*, void>)&DoCruiseSetupDataExchange, (delegate*<CCruiseSetupDlg*, int>)&InitCruiseSetupDialog, (delegate*<CListTask*, AFX_MSGMAP*>)&GetCruiseSetupMessageMap);
		*(CCruiseReportProvider**)At(dialog, 556) = store;
		return dialog;
	}

	/// <summary>The cruise set-up's map, which its GetMessageMap (GetCruiseSetupMessageMap) returns:
	/// CDialog's, with OK going to the set-up's own OnOK.</summary>
	internal static unsafe AFX_MSGMAP* GetThisCruiseSetupMessageMap() => s_cruiseSetupMap != null ? s_cruiseSetupMap : (s_cruiseSetupMap = NewMessageMap(&DialogMessageMap,
		new AFX_MSGMAP_ENTRY(WM_COMMAND, 0, 1, 1, AfxSig_vv, (IntPtr)(delegate*<CCruiseSetupDlg*, void>)&OnCruiseSetupOk)));

	/// <summary>Loads the rider's details and the counts from Setup into the controls.</summary>
	internal static unsafe void LoadCruiseSetup(CCruiseSetupDlg* dialog)
	{
		DataTable rider = GetRiderInfo(*(CCruiseReportProvider**)At(dialog, 556));
		if (rider != null && rider.Rows.Count > 0)
		{
			SetStringText(At(dialog, 200), rider.Rows[0]["RiderName"].ToString());
			SetStringText(At(dialog, 288), rider.Rows[0]["RiderPhone"].ToString());
			SetStringText(At(dialog, 376), rider.Rows[0]["RiderEmail"].ToString());
			int.TryParse(rider.Rows[0]["DeployedXbts"].ToString(), out *Field(dialog, 464));
			int.TryParse(rider.Rows[0]["NumberOfLaunches"].ToString(), out *Field(dialog, 552));
		}
		UpdateData((CWnd*)dialog, 0);
	}

	/// <summary>The check on OK: the controls' values pass their exchange and checks.</summary>
	internal static unsafe int ValidateCruiseSetup(CCruiseSetupDlg* dialog) => UpdateData((CWnd*)dialog, 1);

	/// <summary>Saves the rider's details and counts; a failed save is reported.</summary>
	internal static unsafe int SaveCruiseSetup(CCruiseSetupDlg* dialog)
	{
		var store = *(CCruiseReportProvider**)At(dialog, 556);
		if (SaveRiderInfo(store, GetStringText(At(dialog, 200)), GetStringText(At(dialog, 288)), GetStringText(At(dialog, 376)), *Field(dialog, 464), *Field(dialog, 552)))
		{
			return 1;
		}
		AfxMessageBox("The cruise set-up could not be saved: " + GetBufferText((GcRootString*)store), 16u, 0u);
		return 0;
	}

	/// <summary>After the save: the counts go on as the launch statistics.</summary>
	internal static unsafe void SaveCruiseLaunchStats(CCruiseSetupDlg* dialog)
	{
		SaveLaunchStats(*(CCruiseReportProvider**)At(dialog, 556), *Field(dialog, 464), *Field(dialog, 552));
	}

	/// <summary>CPasswordDlg(): the typed password lands at 116.</summary>
	internal static unsafe CPasswordDlg* NewPasswordDlg() => (CPasswordDlg*)NewDialog(120u, (delegate*<CPasswordDlg*, CDataExchange*, void>)&DoPasswordDataExchange, (delegate*<CDialog*, int>)&DialogOnInitDialog, (delegate*<CDialog*, AFX_MSGMAP*>)&DialogGetMessageMap);

	/// <summary>CRemoteCommandSystemDlg(): shows the document's remote-command system.</summary>
	internal static unsafe CRemoteCommandSystemDlg* NewRemoteCommandSystemDlg(CRemoteCommandSystem* system)
	{
		var dialog = (CRemoteCommandSystemDlg*)NewDialog(384u, (delegate*<CRemoteCommandSystemDlg*, CDataExchange*, void>)&DoRemoteCommandDataExchange, (delegate*<CRemoteCommandSystemDlg*, int>)&InitRemoteCommandDialog, (delegate*<CDialog*, AFX_MSGMAP*>)&DialogGetMessageMap);
		*(CRemoteCommandSystem**)At(dialog, 380) = system;
		return dialog;
	}

	/// <summary>Lists the commands, one a line, in the edit 1044.</summary>
	internal static unsafe void ShowRemoteCommands(CRemoteCommandSystemDlg* dialog)
	{
		var commands = (CStringArray*)*(CRemoteCommandSystem**)At(dialog, 380);
		var lines = new string[*Field(commands, 8)];
		for (int i = 0; i < lines.Length; i++)
		{
			lines[i] = GetStringText(*(int**)At(commands, 4) + i);
		}
		SetStringText(At(dialog, 376), string.Join("\r\n", lines));
	}

	/// <summary>The radio shows whether the worker runs (0) or is stopped (1).</summary>
	internal static unsafe void ShowWorkerState(CRemoteCommandSystemDlg* dialog)
	{
		*Field(dialog, 284) = *(void**)At(*(CRemoteCommandSystem**)At(dialog, 380), 20) != null ? 0 : 1;
	}

	/// <summary>The check shows whether a command waits to be sent.</summary>
	internal static unsafe void ShowPendingCommand(CRemoteCommandSystemDlg* dialog)
	{
		*Field(dialog, 288) = *Field(*(CRemoteCommandSystem**)At(dialog, 380), 28) >= 0 ? 1 : 0;
	}

	/// <summary>CSmtpServerSettingsDlg(): shows the admin store's SMTP settings.</summary>
	internal static unsafe CSmtpServerSettingsDlg* NewSmtpServerSettingsDlg(CAdminDataProvider* store)
	{
		var dialog = (CSmtpServerSettingsDlg*)NewDialog(564u, (delegate*<CSmtpServerSettingsDlg*, CDataExchange*, void>)&DoSmtpSettingsDataExchange, (delegate*<CSmtpServerSettingsDlg*, int>)&InitSmtpSettingsDialog, (delegate*<CSmtpServerSettingsDlg*, AFX_MSGMAP*>)&GetSmtpSettingsMessageMap);
		*(CAdminDataProvider**)At(dialog, 560) = store;
		return dialog;
	}

	internal static unsafe AFX_MSGMAP* GetThisSmtpSettingsMessageMap() => DialogMessageMap();

	/// <summary>Loads the SMTP settings from the Admin values, then shows them.</summary>
	internal static unsafe void LoadSmtpSettings(CSmtpServerSettingsDlg* dialog)
	{
		var store = *(CAdminDataProvider**)At(dialog, 560);
		string[] keys = { "SmtpServer", "SmtpPort", "SmtpUser", "SmtpPassword" };
		for (int i = 0; i < keys.Length; i++)
		{
			SetStringText(At(dialog, 200 + 88 * i), GetAdminValue(store, keys[i]));
		}
		*Field(dialog, 468) = GetAdminValue(store, "SmtpAuthentication") == "1" ? 1 : 0;
		SetStringText(At(dialog, 556), GetAdminValue(store, "SmtpSecurity"));
		UpdateData((CWnd*)dialog, 0);
	}

	/// <summary>Fills the security combo (1033).</summary>
	internal static unsafe void FillSecurityCombo(CSmtpServerSettingsDlg* dialog)
	{
		foreach (string security in new[] { "None", "SSL", "TLS" })
		{
			sbyte* text = (sbyte*)Marshal.StringToHGlobalAnsi(security);
			SendMessageA((HWND__*)*Field(dialog, 504), 323u, 0u, (int)text);
			Marshal.FreeHGlobal((IntPtr)text);
		}
	}

	/// <summary>CSystemTray(): removed, no icon yet.</summary>
	internal static unsafe void ConstructSystemTray(CSystemTray* tray)
	{
		ZeroBytes(tray, 680);
		*(void***)tray = NewVtable(null, null, (delegate*<CSystemTray*, AFX_MSGMAP*>)&GetMessageMap);
		tray->_bRemoved = 1;
	}

	/// <summary>CSystemTray::Create: the tray's window, its icon data (blank icon, tip, callback
	/// message) and the icon shown.</summary>
	internal static unsafe void CreateTrayIcon(CSystemTray* tray, string tip)
	{
		AttachNewWindow(tray, 0, 0, "");
		tray->_NotifyIconData.cbSize = 508u;
		tray->_NotifyIconData.hWnd = tray->_hWnd;
		tray->_NotifyIconData.uID = 1u;
		tray->_NotifyIconData.uCallbackMessage = WM_USER + 2u;
		tray->_NotifyIconData.hIcon = LoadIconFromResource(null, 128u);
		for (int i = 0; i < tip.Length && i < 127; i++)
		{
			tray->_NotifyIconData.szTip[i] = (sbyte)tip[i];
		}
		*Field(tray, 672) = 7;
		tray->_bTrayIcon = 1;
		AddIcon(tray);
	}

	internal static unsafe AFX_MSGMAP* GetThisSystemTrayMessageMap()
	{
		if (s_trayMap == null)
		{
			sbyte* name = (sbyte*)Marshal.StringToHGlobalAnsi("TaskbarCreated");
			s_trayMap = NewMessageMap(null,
				new AFX_MSGMAP_ENTRY(RegisterWindowMessageA(name), 0, 0, 0, AfxSig_lwl, (IntPtr)(delegate*<CSystemTray*, uint, int, int>)&OnTaskbarCreated),
				new AFX_MSGMAP_ENTRY(WM_SETTINGCHANGE, 0, 0, 0, AfxSig_vws, (IntPtr)(delegate*<CSystemTray*, uint, sbyte*, void>)&OnSettingChange));
		}
		return s_trayMap;
	}

	/// <summary>CSystemTray::SetMenuDefaultItem: the item at 608, by position at 612.</summary>
	internal static unsafe int SetMenuDefaultItem(CSystemTray* tray, uint uItem, int bByPos)
	{
		*Field(tray, 608) = (int)uItem;
		*Field(tray, 612) = bByPos;
		return 1;
	}

	private static unsafe void ZeroBytes(void* p, int size)
	{
		for (int i = 0; i < size; i++)
		{
			((byte*)p)[i] = 0;
		}
	}
}
