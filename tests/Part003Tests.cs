extern alias part003;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;
using M = part003::Module1;
using CWnd = part003::CWnd;
using CDialog = part003::CDialog;
using CAmverSeasApp = part003::CAmverSeasApp;
using CAutoImetDataLoggerApp = part003::CAutoImetDataLoggerApp;
using CAutoImetDataLoggerDoc = part003::CAutoImetDataLoggerDoc;
using CAutoImetDataLoggerView = part003::CAutoImetDataLoggerView;
using CMetAdminDataProvider = part003::CMetAdminDataProvider;
using CMetDataLoggerDoc = part003::CMetDataLoggerDoc;
using CMetSensorsSetup = part003::CMetSensorsSetup;
using CSharedMemory = part003::CSharedMemory;
using CWSocket = part003::CWSocket;
using CMainFrame = part003::CMainFrame;

/// <summary>
/// The AutoIMET logger, started in this process as its Main starts it (module start-up, app,
/// InitInstance) once for all the tests, on a met admin database in a new folder; the tests pump
/// its messages in place of the loop. Both programs' start and end run in child processes.
/// </summary>
public unsafe class Part003Tests
{
    private static readonly string s_folder = Path.Combine(Path.GetTempPath(), "part003-" + Guid.NewGuid().ToString("N"));
    private static CAmverSeasApp* s_app;

    private const string Mda = "$WIMDA,29.92,I,1.0132,B,12.3,C,18.5,C,80.0,,8.9,C,270.0,T,265.0,M,15.0,N,7.7,M*2B";

    private static CAmverSeasApp* App
    {
        get
        {
            if (s_app == null)
            {
                Directory.CreateDirectory(s_folder);
                M.ModuleInitializer();
                s_app = M.ConstructApp(false, Path.Combine(s_folder, "MetAdmin.db"));
                Assert.Equal(1, M.InitializeDataLoggerApp((CAutoImetDataLoggerApp*)s_app));
            }
            return s_app;
        }
    }

    private static byte* Frame => *(byte**)((byte*)App + 28);
    private static CAutoImetDataLoggerView* View => (CAutoImetDataLoggerView*)M.GetWindowRecord(M.FindChildWindow(*(int*)(Frame + 32), 59648)).Object;
    private static CAutoImetDataLoggerDoc* Document => M.GetDataLoggerDoc(View);
    private static CMetAdminDataProvider* Provider => *(CMetAdminDataProvider**)((byte*)App + 240);

    private static part003::WindowRecord Control(void* window, int id) => M.GetWindowRecord(M.GetDlgItem(*(int*)((nint)window + 32), id));

    private static void Click(void* window, int id, uint code = 0) => M.SendMessageA(*(int*)((nint)window + 32), 273u, code << 16 | (uint)id, 0);

    private static void Pump(Func<bool> until)
    {
        for (int i = 0; i < 300 && !until(); i++)
        {
            while (M.PeekMessageA(out var msg) != 0)
                M.DispatchWindowMessage(msg.HWnd, msg.Message, msg.WParam, msg.LParam);
            Thread.Sleep(10);
        }
    }

    /// <summary>A document as the template makes it, apart from the one on show.</summary>
    private static CAutoImetDataLoggerDoc* NewDocument() => (CAutoImetDataLoggerDoc*)M.CreateDataLoggerDoc();

    private static string Rmc(string time, string latitude) => $"$GPRMC,{time},A,{latitude},N,00812.00,W,12.5,90.0,131226,,,A*00";

    [Theory]
    [InlineData("met", "Met Data Logger")]
    [InlineData("autoimet", "AutoIMET Data Logger")]
    public void ProgramOpensItsFrameAndEndsWhenInputEnds(string program, string title)
    {
        string database = Path.Combine(s_folder + "-" + program, "MetAdmin.db");
        Directory.CreateDirectory(Path.GetDirectoryName(database));
        ProgramRun.OpensItsFrameAndEndsWhenInputEnds("003_part.exe", $"{program} \"{database}\"", title);
        Assert.True(File.Exists(database));
    }

    [Fact]
    public void StartShowsTheDocumentsValuesInTheView()
    {
        Assert.Equal((nint)App, (nint)M.AfxGetApp());
        M.ReadInstrumentLine(Document, Mda);
        M.ReadInstrumentLine(Document, Rmc("174512", "4559.00"));
        M.UpdateLoggerView(View);
        Assert.Equal("1013.2", Control(View, 1016).Text);
        Assert.Equal("13/12/26", Control(View, 1009).Text);
        Assert.Equal("17:45:12", Control(View, 1010).Text);
        Assert.Equal(1, Control(View, 1015).Check);
        Assert.Equal("270.0", Control(View, 1033).Text);
        Assert.NotEqual(0, *(int*)(Frame + 332));
    }

    [Fact]
    public void MetAdminDatabaseKeepsInstrumentsAndBbxxValues()
    {
        for (int check = 0; check < 5; check++)
            Assert.True(M.MetAdminTableCheck(Provider, check));
        M.SetInstrumentSequence(Provider, "Barometer", 7);
        DataTable record = M.GetInstrumentRecord(Provider, "Barometer");
        Assert.Equal("7", record.Rows[0]["Sequence"]);
        // Unticking the hygrometer in the view stores it as inactive.
        Control(View, 1021).Check = 0;
        Click(View, 1021);
        Assert.Equal(0, M.ExecuteQuery((part003::CSQLiteDataProvider*)Provider, "SELECT * FROM AutoImetInstruments WHERE Instrument = 'Hygrometer' AND Active = '1'").Rows.Count);
        Control(View, 1021).Check = 1;
        Click(View, 1021);
        M.SetAutoImetBBXXValue(Provider, "CallSign", "ABCD");
        M.SetMetBBXXValue(Provider, "CallSign", "WXYZ");
        Assert.Equal("ABCD", M.ExecuteQuery((part003::CSQLiteDataProvider*)Provider, "SELECT Value FROM AutoImetBBXX WHERE Code = 'CallSign'").Rows[0][0]);
        Assert.Equal("WXYZ", M.ExecuteQuery((part003::CSQLiteDataProvider*)Provider, "SELECT Value FROM MetBBXX WHERE Code = 'CallSign'").Rows[0][0]);
    }

    [Fact]
    public void CallSignTypedInTheViewIsKeptAndShownWhenAViewOpens()
    {
        Control(View, 1029).Text = "KXYZ";
        Click(View, 1029, 0x300);
        Assert.Equal("KXYZ", M.GetStringText((byte*)Document + 2468));
        Assert.Equal("KXYZ", M.ExecuteQuery((part003::CSQLiteDataProvider*)Provider, "SELECT Value FROM AutoImetBBXX WHERE Code = 'CallSign'").Rows[0][0]);
        // A view opened as the template opens it, on a new document, shows the kept call sign.
        var view = (CAutoImetDataLoggerView*)M.CreateLoggerView();
        *(void**)((byte*)view + 84) = NewDocument();
        M.SendMessageA(M.AttachNewWindow(view, *(int*)(Frame + 32), 0, ""), 1u, 0u, 0);
        Assert.Equal("KXYZ", Control(view, 1029).Text);
    }

    [Fact]
    public void MissingDatabaseFailsTheChecksWithoutMakingIt()
    {
        string path = Path.Combine(s_folder, "none.db");
        CMetAdminDataProvider* provider = M.NewMetAdminDataProvider(path);
        for (int check = 0; check < 5; check++)
            Assert.False(M.MetAdminTableCheck(provider, check));
        Assert.Null(M.GetInstrumentRecord(provider, "GPS"));
        Assert.False(File.Exists(path));
        // One in a missing folder can't be made: the provider keeps why, for the start's checks to report.
        CMetAdminDataProvider* lost = M.NewMetAdminDataProvider(Path.Combine(s_folder, "none", "MetAdmin.db"));
        M.CreateMetAdminDatabase(lost);
        Assert.Equal("unable to open database file", M.GetHandleMessage((part003::GcRootString*)lost));
    }

    [Fact]
    public void VapourPressureRhumbLineAndSensorsSetUp()
    {
        var doc = (CMetDataLoggerDoc*)M.CreateLoggerDocument();
        double p = 1000, dry = 20, wet = 15, zero = 0;
        bool water = false;
        Assert.Equal(6.141, M.CalculateVaporPressure(doc, &p, &zero, &water), 3);
        Assert.Equal(13.79, M.CalculateActualVaporPressure(doc, &p, &dry, &wet, &water), 2);
        double lat1 = 0, lon1 = 0, lat2 = 1, lon2 = 10;
        Assert.Equal(60, M.CalculateRhumbDistance(&lat1, &lon1, &lat2, &lon1), 6);
        Assert.Equal(90, M.ComputeBearing(&lat1, &lon1, &lat1, &lon2), 6);
        var setup = *(CMetSensorsSetup**)((byte*)App + 236);
        Assert.Equal(-1, *(int*)((byte*)setup + 12));
        Assert.Equal(-1, *(int*)(*(byte**)((byte*)setup + 36) + 40));
        Assert.Equal(1, *(int*)(*(byte**)((byte*)setup + 44) + 28));
    }

    [Fact]
    public void SpeedAndCourseMadeGoodWaitForThreeHoursOfPositions()
    {
        CAutoImetDataLoggerDoc* doc = NewDocument();
        M.ReadInstrumentLine(doc, Rmc("091500", "4500.00"));
        Assert.Equal(-1d, *(double*)((byte*)doc + 656));
        for (int quarter = 1; quarter < 13; quarter++)
        {
            int minutes = 9 * 60 + 15 + quarter * 15;
            M.ReadInstrumentLine(doc, Rmc($"{minutes / 60:00}{minutes % 60:00}00", $"45{quarter * 15:00}.00"));
        }
        // 12 quarters of 15' northward: 180 nm in the 3 hours the code divides by.
        Assert.Equal(60d, *(double*)((byte*)doc + 656), 6);
        Assert.Equal(0d, *(double*)((byte*)doc + 664), 6);
        Assert.Equal(13, M.GetSampleCount(doc));
    }

    [Fact]
    public void SynopticCodeAndImmtRecordFromAnObservation()
    {
        CAutoImetDataLoggerDoc* doc = NewDocument();
        M.SetStringText((byte*)doc + 2468, "ABCD");
        M.ReadInstrumentLine(doc, Mda);
        M.ReadInstrumentLine(doc, Rmc("123000", "4559.00"));
        // 3-hour course and speed made good, as the RCS data keeps them (5.3 kn is in 1 to 5 kn).
        M.SetStringText((byte*)doc + 1084 + 328, "93");
        M.SetStringText((byte*)doc + 1084 + 332, "5.3");
        string[] code = M.SynopticCodeOf(doc);
        // GG is the nearest whole hour: 12:30 gives 13.
        Assert.Equal("BBXX ABCD 13134 99459 70082", code[0]);
        Assert.Equal("46/// /2715 10123 20089 40132", code[1]);
        Assert.Equal("22221 00185=", code[2]);
        Assert.Equal("2026121312" + "74590082" + "427015" + "0123" + "0089" + "0132" + "0185" + "ABCD   " + "////" + "080" + "093" + "005", M.ImmtRecordOf(doc));
        // No wind, sea or wet-bulb temperature: Nddff goes as solidi, section 2 keeps the ship's
        // movement; 23:45 rounds to the next day's 00.
        CAutoImetDataLoggerDoc* bare = NewDocument();
        M.ReadInstrumentLine(bare, Rmc("234500", "4559.00"));
        M.SetStringText((byte*)bare + 1084 + 328, "93");
        M.SetStringText((byte*)bare + 1084 + 332, "5.3");
        Assert.Equal(new[] { "BBXX 14004 99459 70082", "46/// /////", "22221=" }, M.SynopticCodeOf(bare));
        // The view's synoptic pane shows the document's code.
        M.ReadInstrumentLine(Document, Mda);
        M.UpdateLoggerView(View);
        byte* pane = (byte*)M.GetWindowRecord(*(int*)((byte*)View + 160)).Object;
        Assert.StartsWith("46/// /2715 10123 20089 40132", Control(pane, 1047).Text);
    }

    [Fact]
    public void SerialPortLineReachesTheViewAndMissingPortIsReported()
    {
        using (var pty = new Pty())
        {
            CAutoImetDataLoggerDoc* doc = Document;
            // The data source pane's device, rate and data bits open the port: the pseudo-terminal
            // takes the rate (its data bits stay 8 whatever is set, so 7 is seen to pass unreported).
            byte* source = (byte*)M.GetWindowRecord(*(int*)((byte*)View + 164)).Object;
            M.SendMessageA(*(int*)(source + 32), 24u, 1u, 0);
            Control(source, 1001).Text = pty.Path;
            Control(source, 1002).Selection = 1;
            Control(source, 1003).Selection = 0;
            Click(source, 1002, 1u);
            Assert.Equal("", ProgramRun.ErrorOutput(() =>
            {
                Click(View, 1030);
                Pump(() => *(int*)(*(int*)((byte*)doc + 3172) + 24) == 0);
            }));
            Assert.Equal(0x0Du, pty.ControlFlags & 0x100Fu); // B9600
            pty.Write("$WIMDA,29.50,I,0.9990,B,11.0,C,17.0,C,75.0,,6.5,C,180.0,T,175.0,M,9.0,N,4.6,M*00\r\n");
            Pump(() => Control(View, 1016).Text == "999.0");
            Assert.Equal("999.0", Control(View, 1016).Text);
            Assert.Equal(1, M.IsAcquiring((int)doc));
            M.OnDestroyLoggerView(View);
            Assert.Equal(0, M.IsAcquiring((int)doc));
            Assert.False(M.HasSerialHandle((part003::CSerial*)((byte*)doc + 1028)));
        }
        // Started on a device that isn't there, the open thread reports the port's error.
        CAutoImetDataLoggerDoc* document = Document;
        M.SetStringText((byte*)document + 2444, "/dev/no-such-port");
        string message = ProgramRun.ErrorOutput(() =>
        {
            Click(View, 1030);
            Pump(() => *(int*)(*(int*)((byte*)document + 3172) + 24) == 0);
        });
        M.OnDestroyLoggerView(View);
        Assert.Equal("Unable to open serial port /dev/no-such-port (error 2).", message);
    }

    [Fact]
    public void SocketAndSharedMemory()
    {
        var socket = (CWSocket*)M.@new(16);
        M.CreateSocket(socket);
        Assert.NotEqual(-1, *(int*)((byte*)socket + 4));
        Assert.Equal(1, **(int**)((byte*)socket + 8));
        M.DestroySocket(socket);
        Assert.Equal(-1, *(int*)((byte*)socket + 4));
        var first = M.ConstructSharedMemory((CSharedMemory*)M.@new(52), "AutoImetData", 64u);
        var second = M.ConstructSharedMemory((CSharedMemory*)M.@new(52), "AutoImetData", 64u);
        M.OpenSharedMapping(second, 1);
        Assert.Equal(2, *(int*)((byte*)second + 40));
        M.CreateSharedMapping(first, 0);
        Assert.Equal(1, *(int*)((byte*)first + 36));
        **(int**)((byte*)first + 16) = 4242;
        M.OpenSharedMapping(second, 1);
        Assert.Equal(4242, **(int**)((byte*)second + 16));
        M.CloseSharedMapping(second);
        M.CloseSharedMapping(first);
        Assert.Equal(-1, *(int*)((byte*)first + 12));
        // A view that can't be had (writable on a read-only mapping) leaves the handle closed once.
        M.CreateSharedMapping(first, 1);
        M.OpenSharedMapping(second, 0);
        Assert.NotEqual(0, *(int*)((byte*)second + 40));
        Assert.Equal(-1, *(int*)((byte*)second + 12));
        M.CreateSharedMapping(second, 0);
        Assert.Equal(-1, *(int*)((byte*)second + 12));
        M.CloseSharedMapping(first);
    }

    [Fact]
    public void ViewPanesAndDialogs()
    {
        Click(View, 1044);
        Assert.True(M.GetWindowRecord(*(int*)((byte*)View + 156)).Visible);
        // Meta data: its lists are filled, and the heading typed in goes to the document's meta data.
        byte* meta = (byte*)M.GetWindowRecord(*(int*)((byte*)View + 156)).Object;
        Assert.Equal(3, Control(meta, 1004).Items.Count);
        Control(meta, 1038).Text = "045";
        M.SendMessageA(*(int*)(meta + 32), 24u, 1u, 0);
        Assert.Equal("045", M.GetStringText((byte*)Document + 1420 + 16));
        // Set-up data source: the network radio turns the serial lists off and the host on.
        byte* source = (byte*)M.GetWindowRecord(*(int*)((byte*)View + 164)).Object;
        Control(source, 1501).Check = 0;
        Control(source, 1502).Check = 1;
        Click(source, 1502);
        Assert.False(Control(source, 1001).Enabled);
        Assert.True(Control(source, 1039).Enabled);
        // RCS message format: OK refuses an empty field with its message and stays open, then closes.
        var rcs = M.OpenSetupRcsMessageFormatDlg((CWnd*)View);
        for (int id = 1063; id <= 1080; id++)
            Control(rcs, id).Text = id == 1070 ? "" : "1";
        string message = ProgramRun.ErrorOutput(() => Click(rcs, 1));
        Assert.Equal("Please enter the position of each field of the RCS message.", message);
        Assert.NotEqual(0, *(int*)((byte*)rcs + 32));
        Control(rcs, 1070).Text = "1";
        Click(rcs, 1);
        Assert.Equal(0, *(int*)((byte*)rcs + 32));
        Assert.Equal(1, *(int*)((byte*)rcs + 112));
        // Archive transmission: without transmitting, its control is off once shown.
        var archive = M.OpenArchiveTransmissionDlg(1, 0, (CWnd*)View);
        M.SendMessageA(*(int*)((byte*)archive + 32), 24u, 1u, 0);
        Assert.False(Control(archive, 1032).Enabled);
        Assert.Equal("C:\\Data", Control(M.OpenFilesLocationDlg("C:\\Data", "C:\\Archive", null), 1054).Text);
        var about = M.OpenAboutDlg("AutoIMET", "1.0", "(c)", null);
        Assert.Equal("AutoIMET", Control(about, 1042).Text);
        // A dialog with no map of its own closes on CDialog's Cancel.
        Click(about, 2);
        Assert.Equal(2, *(int*)((byte*)about + 112));
        byte* cs = stackalloc byte[48];
        Assert.Equal(1, M.PreCreateMainFrame((CMainFrame*)Frame, (part003::tagCREATESTRUCTA*)cs));
        Assert.Equal(13500416, *(int*)(cs + 32));
    }
}
