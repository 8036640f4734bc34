// The start of the two loggers (each image's WinMain and the app objects that MFC makes), their
// InitInstance and ExitInstance, and the documents, view and frame that the template makes.
//   003_part.exe met [DATABASE]       the met data logger (CMetApp)
//   003_part.exe autoimet [DATABASE]  the AutoIMET data logger (CAutoImetDataLoggerApp)
// DATABASE is the met admin database (default MetAdmin.db beside the program), made from
// MetAdmin.sql when it is missing. The loggers run until standard input ends.
using System;
using System.IO;
using System.Runtime.InteropServices;

internal partial class Module1
{
	private unsafe static CAmverSeasApp* s_theApp;

	internal unsafe static int Main(string[] args)
	{
		string kind = args.Length > 0 ? args[0] : "";
		if (kind != "met" && kind != "autoimet")
		{
			Console.Error.WriteLine("usage: 003_part.exe met|autoimet [DATABASE]");
			return 2;
		}
		Module1.ModuleInitializer();
		CAmverSeasApp* app = Module1.ConstructApp(kind == "met", args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MetAdmin.db"));
		Module1.RegisterAtExitHandler();
		return Module1.AfxWinMain(app);
	}

	/// <summary>The C++/CLI module start-up, as the image's initializer runs it.</summary>
	internal unsafe static void ModuleInitializer()
	{
		CrtImplementationDetails.LanguageSupport support;
		Module1.AttachNativeHandle(&support);
		try
		{
			Module1.LoadNativeModuleSafely(&support);
		}
		finally
		{
			Module1.FreeNativeHandle(&support);
		}
	}

	/// <summary>The app object's constructor: kind at 232 (1 Met), the database path at 208;
	/// AfxGetApp finds it.</summary>
	internal unsafe static CAmverSeasApp* ConstructApp(bool met, string database)
	{
		byte* app = (byte*)Module1.NewZeroed(244U);
		*(int*)(app + 232) = met ? 1 : 0;
		Module1.SetStringText(app + 208, database);
		Module1.SetCurrentApp(app);
		return s_theApp = (CAmverSeasApp*)app;
	}

	/// <summary>AfxWinMain: InitInstance, the message loop on standard input, ExitInstance.</summary>
	internal unsafe static int AfxWinMain(CAmverSeasApp* app)
	{
		bool met = *(int*)((byte*)app + 232) == 1;
		int ok = met ? Module1.InitializeMetApp((CMetApp*)app) : Module1.InitializeDataLoggerApp((CAutoImetDataLoggerApp*)app);
		int code = ok != 0 ? Module1.RunMessageLoop(Console.In) : 1;
		if (met)
			Module1.ExitInstance((CMetApp*)app);
		else
			Module1.BaseExitInstance(app);
		return code;
	}

	/// <summary>The at-exit destructor of the app object.</summary>
	internal unsafe static void DestroyTheApp()
	{
		if (s_theApp == null)
			return;
		if (*(int*)((byte*)s_theApp + 232) == 1)
			Module1.DestroyMetApp((CMetApp*)s_theApp);
		else
			Module1.DestroyDataLoggerApp((CAutoImetDataLoggerApp*)s_theApp);
		s_theApp = null;
	}

	/// <summary>~CAmverSeasApp: the module state forgets the app.</summary>
	internal unsafe static void DestroyAmverSeasApp(CAmverSeasApp* e)
	{
		Module1.DestroyStringHandle((byte*)e + 208);
		Module1.SetCurrentApp(null);
	}

	/// <summary>CAmverSeasApp::InitInstance: the met admin provider (240) on the database, which is
	/// made from the schema when missing and checked, the sensor set-up (236), then the
	/// single-document template opens the document, the main frame (kept at 28, with its status
	/// bar) and the view: the AutoIMET logger view, or a plain view of the Met document.</summary>
	internal unsafe static int BaseInitializeApp(CAmverSeasApp* e)
	{
		CMetAdminDataProvider* provider = Module1.NewMetAdminDataProvider(Module1.GetStringText((byte*)e + 208));
		*(int*)((byte*)e + 240) = (int)provider;
		Module1.CreateMetAdminDatabase(provider);
		for (int check = 0; check < 5; check++)
			if (!Module1.MetAdminTableCheck(provider, check))
				Module1.AfxMessageBox(Module1.GetHandleMessage((GcRootString*)provider), 48U, 0U);
		CMetSensorsSetup* sensors = (CMetSensorsSetup*)Module1.NewZeroed(52U);
		Module1.InitializeSensors(sensors);
		*(int*)((byte*)e + 236) = (int)sensors;
		bool met = *(int*)((byte*)e + 232) == 1;
		CRuntimeClass* frameClass = Module1.NewRuntimeClass("CMainFrame", 336, (delegate*<CObject*>)&Module1.CreateMainFrame, (delegate*<CRuntimeClass*>)&Module1.GetMainFrameBaseClass);
		CRuntimeClass* documentClass = met
			? Module1.NewRuntimeClass("CMetDataLoggerDoc", 728, (delegate*<CObject*>)&Module1.CreateLoggerDocument, (delegate*<CRuntimeClass*>)&Module1.DocumentRuntimeClass)
			: Module1.NewRuntimeClass("CAutoImetDataLoggerDoc", 3184, (delegate*<CObject*>)&Module1.CreateDataLoggerDoc, (delegate*<CRuntimeClass*>)&Module1.DocumentRuntimeClass);
		CRuntimeClass* viewClass = met
			? Module1.NewRuntimeClass("CView", 88, (delegate*<CObject*>)&Module1.CreatePlainView, null)
			: Module1.NewRuntimeClass("CAutoImetDataLoggerView", 4300, (delegate*<CObject*>)&Module1.CreateLoggerView, (delegate*<CRuntimeClass*>)&Module1.GetLoggerViewBaseClass);
		CFrameWnd* frame = Module1.OpenDocumentFile(documentClass, frameClass, viewClass, met ? "Met Data Logger" : "AutoIMET Data Logger");
		*(int*)((byte*)e + 28) = (int)frame;
		return frame == null ? 0 : 1;
	}

	/// <summary>CMainFrame's CreateObject: a frame window object with its map.</summary>
	internal unsafe static CObject* CreateMainFrame()
	{
		void* frame = Module1.NewZeroed(336U);
		*(void***)frame = Module1.NewVtable((delegate*<CWnd*, CDataExchange*, void>)&Module1.DoDataExchange, null, (delegate*<CMainFrame*, AFX_MSGMAP*>)&Module1.GetMainFrameMessageMap);
		return (CObject*)frame;
	}

	/// <summary>The Met document's view: a CView with nothing to exchange and no entries of its own
	/// (the status bar's GetMessageMap gives the same empty base map).</summary>
	internal unsafe static CObject* CreatePlainView()
	{
		void* view = Module1.NewZeroed(88U);
		*(void***)view = Module1.NewVtable((delegate*<CWnd*, CDataExchange*, void>)&Module1.DoDataExchange, null, (delegate*<CSeasStatusBar*, AFX_MSGMAP*>)&Module1.GetMessageMap);
		return (CObject*)view;
	}

	/// <summary>The met admin database's five table checks, by number.</summary>
	internal unsafe static bool MetAdminTableCheck(CMetAdminDataProvider* provider, int check)
	{
		switch (check)
		{
			case 0: return Module1.AutoImetInstrumentsTableExists(provider);
			case 1: return Module1.AutoImetBBXXTableExists(provider);
			case 2: return Module1.MetBBXXTableExists(provider);
			case 3: return Module1.MetaDataTableExists(provider);
			default: return Module1.LastTransmissionTableExists(provider);
		}
	}

	/// <summary>CWinApp::ExitInstance: the main frame is gone by now; the exit code is 0.</summary>
	internal unsafe static int BaseExitInstance(CAmverSeasApp* e)
	{
		*(int*)((byte*)e + 28) = 0;
		return 0;
	}

	/// <summary>The sensor set-up (236) that InitInstance made goes at ExitInstance.</summary>
	internal unsafe static void ReleaseSensorsSetup(void* e) => Module1.delete(e);

	internal unsafe static CSeasStatusBar* ConstructStatusBar(CSeasStatusBar* e) => (CSeasStatusBar*)Module1.Zero(e, 168);

	internal unsafe static CAmverSeasDoc* ConstructDocument(CAmverSeasDoc* e) => (CAmverSeasDoc*)Module1.Zero(e, 504);

	private unsafe static void* Zero(void* e, int size)
	{
		for (int i = 0; i < size; i++)
			((byte*)e)[i] = 0;
		return e;
	}

	/// <summary>The Met document: its observation at 84, the RCS raw data at 676.</summary>
	internal unsafe static CMetDataLoggerDoc* ConstructLoggerDocument(CMetDataLoggerDoc* e)
	{
		Module1.Zero(e, 728);
		Module1.ResetMeteorologicalData((CMeteorologicalData*)((byte*)e + 84));
		Module1.InitializeString((byte*)e + 676);
		*(void***)e = Module1.NewVtable((delegate*<CDocument*, void>)&Module1.DocumentOnCloseDocument, null, null);
		return e;
	}

	/// <summary>The AutoIMET document: its observation at 84 and GPS at 176, 3-hour speed and
	/// course made good unknown (-1), 13 position rows of unknown latitude and longitude, no port
	/// threads; the port's device at 2444, its rate (4800) at 2480 and data bits (8) at 2484, the
	/// instruments' active flags from 2448 (GPS, barometer, thermometer, anemometer, hygrometer),
	/// the RCS data at 1084 and meta data at 1420.</summary>
	internal unsafe static CAutoImetDataLoggerDoc* ConstructDataLoggerDoc(CAutoImetDataLoggerDoc* e)
	{
		Module1.Zero(e, 3184);
		Module1.ResetMeteorologicalData((CMeteorologicalData*)((byte*)e + 84));
		*(double*)((byte*)e + 656) = *(double*)((byte*)e + 664) = -1d;
		*(int*)((byte*)e + 1024) = (int)Module1.NewRowVector(13U, 2U, -1d);
		for (int i = 0; i < 5; i++)
			*(int*)((byte*)e + 2448 + i * 4) = 1;
		Module1.SetStringText((byte*)e + 2480, "4800");
		Module1.SetStringText((byte*)e + 2484, "8");
		*(void***)e = Module1.NewVtable((delegate*<CAutoImetDataLoggerDoc*, void>)&Module1.OnCloseDataLoggerDoc, null, null);
		return e;
	}
}
