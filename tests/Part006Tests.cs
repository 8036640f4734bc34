/*
 * Runs the part006 console program inside the test process. On first use, App runs module
 * start-up, constructs the app in a zeroed 248-byte block with the shared temp folder, and calls
 * InitializeInstance; every later test reuses that instance. Tests reach the frame, view, document
 * and providers through fixed byte offsets from the app. They then dispatch queued messages
 * themselves through Pump, send WM_COMMAND through Click, and read controls back through window
 * records. One test runs the program as a child process, and the others cover dialogs, data
 * providers, serial ports over a Pty, shared memory and seven-bit text unpacking.
 */
extern alias part006;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;
using M = part006::Module1;
using CWnd = part006::CWnd;
using CDialog = part006::CDialog;
using CSeasConsoleApp = part006::CSeasConsoleApp;
using CSeasConsoleDoc = part006::CSeasConsoleDoc;
using CSystemTray = part006::CSystemTray;
using CSharedMemory = part006::CSharedMemory;
using CSQLiteDataProvider = part006::CSQLiteDataProvider;
using CAdminDataProvider = part006::CAdminDataProvider;
using CCruiseReportProvider = part006::CCruiseReportProvider;
using CIridiumSmsServiceDataProvider = part006::CIridiumSmsServiceDataProvider;
using CRemoteCommandSystem = part006::CRemoteCommandSystem;

/// <summary>
/// The console program, started in this process as its Main starts it (module start-up, app,
/// InitInstance) once for all the tests, with its data in a new folder; messages are pumped by
/// the tests in place of the loop. The start and end of the real program run in a child process.
/// </summary>
public unsafe class Part006Tests
{
    /// <summary>
    /// This field is static, so all tests share one folder and one started program. The
    /// child-process run appends "-run" to keep its own data apart.
    /// </summary>
    private static readonly string s_folder = Path.Combine(Path.GetTempPath(), "part006-" + Guid.NewGuid().ToString("N"));
    private static CSeasConsoleApp* s_app;

    private static CSeasConsoleApp* App
    {
        get
        {
            // Start-up happens on the first access only; later accesses return the same pointer.
            if (s_app == null)
            {
                M.RunModuleStartup();
                // calloc zeroes all 248 bytes before the constructor fills them.
                s_app = M.ConstructSeasConsoleApp((CSeasConsoleApp*)M.calloc(248, 1), s_folder);
                M.InitializeInstance(s_app);
            }
            return s_app;
        }
    }

    /// <summary>Every test runs in the started program.</summary>
    public Part006Tests() => _ = App;

    /// <summary>
    /// The frame pointer is stored at offset 232 of the app.
    /// </summary>
    private static byte* Frame => *(byte**)((byte*)App + 232);
    /// <summary>
    /// Looks up child 59648 under the frame's window handle, which sits at offset 32 of the frame,
    /// and takes the object attached to its window record.
    /// </summary>
    private static byte* View => (byte*)M.GetWindowRecord(M.FindChildWindow(*(int*)(Frame + 32), 59648)).Object;
    /// <summary>
    /// The view holds the document pointer at offset 84. The start-up test checks that the document
    /// points back to the view at its offset 240.
    /// </summary>
    private static CSeasConsoleDoc* Document => *(CSeasConsoleDoc**)(View + 84);
    /// <summary>
    /// Admin and CruiseReport are embedded in the app at these offsets; they are not pointers
    /// stored there.
    /// </summary>
    private static CAdminDataProvider* Admin => (CAdminDataProvider*)((byte*)App + 196);
    private static CCruiseReportProvider* CruiseReport => (CCruiseReportProvider*)((byte*)App + 208);

    /// <summary>
    /// Reads the window handle at offset 32 of the dialog, finds the control by id, and returns its
    /// record, whose Text, Check and Selection the tests set and read.
    /// </summary>
    private static part006::WindowRecord Control(void* window, int id) => M.GetWindowRecord(M.GetDlgItem(*(int*)((nint)window + 32), id));

    /// <summary>The loop's work for the messages queued so far, until `until` holds (or 2 s pass).</summary>
    private static void Pump(Func<bool> until)
    {
        // The condition is checked before each round, so a condition that already holds returns
        // without dispatching anything.
        for (int i = 0; i < 200 && !until(); i++)
        {
            // Drains the whole queue in each round before sleeping.
            while (M.PeekMessageA(out var msg) != 0)
                M.DispatchWindowMessage(msg.HWnd, msg.Message, msg.WParam, msg.LParam);
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Message 273 is WM_COMMAND, with the control id as wParam and 0 as lParam, the same as a
    /// button click; id 1 is IDOK.
    /// </summary>
    private static void Click(void* dialog, int id) => M.SendMessageA(*(int*)((nint)dialog + 32), 273u, (uint)id, 0);

    [Fact]
    public void ProgramOpensItsWindowsAndEndsWhenInputEnds()
    {
        string folder = s_folder + "-run";
        // The child receives its data folder as a quoted argument, so a path with spaces stays one
        // argument.
        ProgramRun.OpensItsFrameAndEndsWhenInputEnds("006_std.exe", $"\"{folder}\"", "SEAS Console");
        Assert.True(File.Exists(Path.Combine(folder, "CruiseReport.db")));
    }

    [Fact]
    public void StartMakesFrameDocumentViewAndTrayIconThatIsRemovedShownAndAdded()
    {
        var tray = (CSystemTray*)(Frame + 232);
        Assert.NotEqual(0, M.GetMainWindow());
        // The main window exists but is hidden after start-up.
        Assert.False(M.GetWindowRecord(M.GetMainWindow()).Visible);
        Assert.Equal((nint)App, (nint)M.AfxGetApp());
        Assert.Equal((nint)View, (nint)(*(byte**)((byte*)Document + 240)));
        Assert.Equal("SEAS Console", M.GetTrayIcon((int)tray->_hWnd, 1u).Tip);
        // RemoveIcon deletes the tray entry and ShowIcon adds it back. AddIcon on an entry that is
        // already shown still returns 1 and leaves the entry in place.
        Assert.Equal(1, M.RemoveIcon(tray));
        Assert.Null(M.GetTrayIcon((int)tray->_hWnd, 1u));
        Assert.Equal(1, M.ShowIcon(tray));
        Assert.NotNull(M.GetTrayIcon((int)tray->_hWnd, 1u));
        Assert.Equal(1, M.AddIcon(tray));
        Assert.NotNull(M.GetTrayIcon((int)tray->_hWnd, 1u));
    }

    [Fact]
    public void AdministrationOkSavesWhatReopeningShowsAndMissingTableReported()
    {
        var dialog = M.NewAdministrationDlg(Admin);
        M.DialogCreate((CDialog*)dialog, null, null);
        Control(dialog, 1019).Text = "12";
        Control(dialog, 1053).Check = 1;
        Click(dialog, 1);
        // A zero window handle at offset 32 shows that OK closed the dialog.
        Assert.Equal(0, *(int*)((byte*)dialog + 32));
        // A fresh dialog over the same provider has to load the values that the first one saved.
        dialog = M.NewAdministrationDlg(Admin);
        M.DialogCreate((CDialog*)dialog, null, null);
        Assert.Equal("12 1", $"{Control(dialog, 1019).Text} {Control(dialog, 1053).Check}");

        // The provider at offset 220 is read here as an admin provider. It has no Admin table, so
        // the existence check fails and its message is in the string at the object's start.
        var iridium = (CAdminDataProvider*)((byte*)App + 220);
        M.UpdateAdminValue(iridium, "TurbulenceDelayTime", "13");
        Assert.False(M.AdminDatabaseExists(iridium));
        Assert.StartsWith("Table 'Admin' in ", M.GetBufferText((part006::GcRootString*)iridium));
    }

    [Fact]
    public void RiderInfoAndLaunchCountsSaveToSetupAndIridiumTablesClear()
    {
        Assert.True(M.SaveRiderInfo(CruiseReport, "Ann O'Neil", "555-0100", "ann@ship.example", 3, 4));
        // The values 5 and 6 replace the 3 and 4 that SaveRiderInfo wrote, and the row read next
        // shows them.
        Assert.True(M.SaveLaunchStats(CruiseReport, 5, 6));
        var row = M.GetRiderInfo(CruiseReport).Rows[0];
        Assert.Equal("Ann O'Neil|555-0100|5|6", $"{row["RiderName"]}|{row["RiderPhone"]}|{row["DeployedXbts"]}|{row["NumberOfLaunches"]}");

        // The same offset 220 as above, now read as the SMS service provider.
        var iridium = (CIridiumSmsServiceDataProvider*)((byte*)App + 220);
        Assert.True(M.HasCmsCommandErrorTable(iridium) && M.HasIridiumSmsHandlerTable(iridium));
        M.ExecuteNonQuery((CSQLiteDataProvider*)iridium, "INSERT INTO IridiumSmsHandler (Id, Message) VALUES (1, 'x');");
        // ClearTable empties the table and keeps it; for a table that does not exist it returns
        // false.
        Assert.True(M.ClearTable((CSQLiteDataProvider*)iridium, "IridiumSmsHandler"));
        Assert.Equal(0, M.ExecuteQuery((CSQLiteDataProvider*)iridium, "SELECT * FROM IridiumSmsHandler;").Rows.Count);
        Assert.False(M.ClearTable((CSQLiteDataProvider*)iridium, "Missing"));
    }

    [Fact]
    public void SerialPortPostsEachArrivalToItsWindowAndClosesAndMissingPortFails()
    {
        using (var pty = new Pty())
        {
            var serial = (part006::CSerialMFC*)M.calloc(1u, 52u); // a CSerial starts with no port, events or listener
            sbyte* path = (sbyte*)Marshal.StringToHGlobalAnsi(pty.Path);
            const uint message = 0x8123u;
            // A return of 0 means the port opened. The window and message set here, with 7 as
            // lParam, are what each arrival posts.
            Assert.Equal(0, M.CreateSerialPort(serial, path, (CWnd*)View, message, 7, 0u, 0u));
            // Masks 1 and 4 combine to 5, which GetEventMask reports back.
            Assert.Equal(0, M.SetEventMask((part006::CSerial*)serial, 1u | 4u));
            Assert.Equal(5u, M.GetEventMask((part006::CSerial*)serial));
            byte* buffer = (byte*)M.calloc(1u, 64u);
            // The second line, of the same length, comes right after the first is read.
            foreach (string line in new[] { "$GPGGA\r\n", "$GPRMC\r\n" })
            {
                // Empties the queue first, so only messages caused by this line are counted.
                while (M.PeekMessageA(out _) != 0)
                {
                }
                pty.Write(line);
                int received = 0;
                for (int i = 0; i < 200 && received == 0; i++)
                {
                    while (M.PeekMessageA(out var msg) != 0)
                        if (msg.Message == message && msg.HWnd == *(int*)(View + 32) && msg.WParam == 1u && msg.LParam == 7)
                            received++;
                    Thread.Sleep(10);
                }
                Assert.NotEqual(0, received);
                uint read = 0;
                // The port handle is the int at offset 8 of the serial object; the read returns
                // exactly the line written.
                M.ReadFile((void*)*(int*)((byte*)serial + 8), buffer, 64u, &read, null);
                Assert.Equal(line, Marshal.PtrToStringAnsi((IntPtr)buffer, (int)read));
            }
            M.DestroySerialWindow(serial);
            // Destroying the window also clears the port handle slot.
            Assert.Equal(0, *(int*)((byte*)serial + 8));
        }
        sbyte* missing = (sbyte*)Marshal.StringToHGlobalAnsi("/dev/ttyMissing9");
        // A port that does not exist fails with 2, and CheckPortState reports it as not available.
        Assert.Equal(2, M.CreateSerialPort((part006::CSerialMFC*)M.@new(52), missing, null, 0u, 0, 0u, 0u));
        Assert.Equal(part006::CSerial.EPort.EPortNotAvailable, M.CheckPortState(missing));
    }

    [Fact]
    public void PackedSevenBitPduBecomesText()
    {
        // Nine bytes hold 72 bits, which is ten whole 7-bit characters, matching the count
        // asserted below.
        byte[] pdu = { 0xE8, 0x32, 0x9B, 0xFD, 0x46, 0x97, 0xD9, 0xEC, 0x37 };
        sbyte* text;
        fixed (byte* p = pdu)
            Assert.Equal(10, M.UnpackSevenBitPdu(null, p, pdu.Length, &text));
        Assert.Equal("hellohello", new string(text));
    }

    [Fact]
    public void SharedMemoryCreatedByOneIsSeenByAnotherAndMissingOneFails()
    {
        // Two objects with the same name and size: the writer creates the mapping and the reader
        // opens it.
        var writer = M.ConstructSharedMemory((CSharedMemory*)M.@new(52), "SeasConsoleTest", 64);
        var reader = M.ConstructSharedMemory((CSharedMemory*)M.@new(52), "SeasConsoleTest", 64);
        M.CreateMapping(writer, 0);
        M.OpenMapping(reader, 1);
        // When both are initialized the sum is 2, so the expression is 1.
        Assert.Equal(1, writer->_bInitialized + reader->_bInitialized - 1);
        *(int*)writer->_lpBase = 4242;
        Assert.Equal(4242, *(int*)reader->_lpBase);
        // A view larger than the mapping fails, opened or created, and its handle is closed once.
        var tooLarge = M.ConstructSharedMemory((CSharedMemory*)M.@new(52), "SeasConsoleTest", 128);
        M.OpenMapping(tooLarge, 0);
        // A 128-byte view on a 64-byte mapping leaves error 8 and a handle of -1, whether the
        // mapping is opened or created.
        Assert.Equal(new[] { 8, -1 }, new[] { tooLarge->_dwError, (int)tooLarge->_hSharedMemory });
        M.CreateMapping(tooLarge, 0);
        Assert.Equal(new[] { 8, -1 }, new[] { tooLarge->_dwError, (int)tooLarge->_hSharedMemory });
        // Once both closed, the name no longer exists, so the next open fails with error 2 and
        // stays uninitialized.
        M.CloseMapping(reader);
        M.CloseMapping(writer);

        var missing = M.ConstructSharedMemory((CSharedMemory*)M.@new(52), "SeasConsoleTest", 64);
        M.OpenMapping(missing, 0);
        Assert.Equal(2, missing->_dwError);
        Assert.Equal(0, missing->_bInitialized);
    }

    [Fact]
    public void AdministrationChecksExcludeEachOtherAndManualLaunchUntickClearsModemNumber()
    {
        // These values are stored before the dialog is created so that its initialization shows
        // them.
        M.UpdateAdminValue(Admin, "ManualLaunch", "1");
        M.UpdateAdminValue(Admin, "AutolauncherModemNumber", "301434");
        var dialog = M.NewAdministrationDlg(Admin);
        M.DialogCreate((CDialog*)dialog, null, null);
        Assert.Equal(1, Control(dialog, 1050).Check);
        Control(dialog, 1047).Check = 1;
        // Ticking 1047 clears 1050, and unticking it restores the stored tick.
        Click(dialog, 1047);
        Assert.Equal(0, Control(dialog, 1050).Check);
        Control(dialog, 1047).Check = 0;
        Click(dialog, 1047);
        Assert.Equal(1, Control(dialog, 1050).Check);

        Assert.Equal("301434", Control(dialog, 1012).Text);
        Control(dialog, 1056).Check = 0;
        // Unticking 1056 clears the number in edit 1012.
        Click(dialog, 1056);
        Assert.Equal("", Control(dialog, 1012).Text);
    }

    [Fact]
    public void AutomaticStartupShowsTheDocumentsOptionsAndOkHandsThemBack()
    {
        int on = 1;
        // With the second option on, the dialog shows 1025 ticked and 1023 and 1024 unticked.
        M.SetSecondOption(Document, &on);
        var dialog = M.NewAutomaticStartupDlg(Document);
        M.DialogCreate((CDialog*)dialog, null, null);
        Assert.Equal(new[] { 0, 1, 0 }, new[] { Control(dialog, 1023).Check, Control(dialog, 1025).Check, Control(dialog, 1024).Check });
        Control(dialog, 1023).Check = 1;
        Control(dialog, 1025).Check = 0;
        Control(dialog, 1026).Check = 1;
        Click(dialog, 1);
        Assert.Equal(0, *(int*)((byte*)dialog + 32));
        var document = (byte*)Document;
        // OK writes the ticks into the document at offsets 168, 172 and 176, and sets the int at
        // offset 156.
        Assert.Equal(new[] { 1, 0, 0, 1 }, new[] { *(int*)(document + 168), *(int*)(document + 172), *(int*)(document + 176), *(int*)(document + 156) });
        int off = 0;
        // Turns the first option and offset 156 off again, because every test shares this
        // document.
        M.SetFirstOption(Document, &off);
        *(int*)(document + 156) = 0;
    }

    [Fact]
    public void CruiseSetupOkSavesToSetupAndRefusesABadCount()
    {
        var dialog = M.NewCruiseSetupDlg(CruiseReport);
        M.DialogCreate((CDialog*)dialog, null, null);
        Control(dialog, 1204).Text = "Bo";
        Control(dialog, 1014).Text = "555-0199";
        Control(dialog, 1205).Text = "2000";
        // A count of 2000 is refused with this message on error output, and the dialog stays open.
        Assert.Equal("Please enter an integer between 0 and 1000.", ProgramRun.ErrorOutput(() => Click(dialog, 1)));
        Assert.NotEqual(0, *(int*)((byte*)dialog + 32));

        Control(dialog, 1205).Text = "7";
        Control(dialog, 1206).Text = "9";
        Click(dialog, 1);
        Assert.Equal(0, *(int*)((byte*)dialog + 32));
        var row = M.GetRiderInfo(CruiseReport).Rows[0];
        Assert.Equal("Bo|555-0199|7|9", $"{row["RiderName"]}|{row["RiderPhone"]}|{row["DeployedXbts"]}|{row["NumberOfLaunches"]}");
    }

    [Fact]
    public void RemoteCommandDialogListsCommandsWhileTheWorkerRuns()
    {
        // The command system is embedded in the document at offset 180 and starts with a
        // CStringArray that AddString appends to.
        var system = (CRemoteCommandSystem*)((byte*)Document + 180);
        foreach (string command in new[] { "STATUS", "REPORT" })
        {
            void* slot = M.@new(4);
            *(int*)slot = 0;
            M.SetStringText(slot, command);
            M.AddString((part006::CStringArray*)system, (part006::ATL.CStringT*)slot);
        }
        var dialog = M.NewRemoteCommandSystemDlg(system);
        M.DialogCreate((CDialog*)dialog, null, null);
        // Edit 1044 lists the commands in order, each followed by CRLF.
        Assert.StartsWith("STATUS\r\nREPORT", Control(dialog, 1044).Text);
        Assert.Equal(1, Control(dialog, 1036).Check);

        // Another document's worker stops when that document closes.
        var other = (CSeasConsoleDoc*)M.CreateSeasConsoleDoc();
        M.StartRemoteCommandSystem((CRemoteCommandSystem*)((byte*)other + 180), *(int*)(View + 32), 0x401u);
        M.CloseSeasConsoleDoc(other);
        // After the document closes, the int at offset 20 of its command system is 0.
        Assert.Equal(0, *(int*)((byte*)other + 180 + 20));
    }

    [Fact]
    public void SmtpSettingsShowStoredServerAndSelectSecurity()
    {
        M.UpdateAdminValue(Admin, "SmtpServer", "mail.ship.example");
        M.UpdateAdminValue(Admin, "SmtpSecurity", "TLS");
        var dialog = M.NewSmtpServerSettingsDlg(Admin);
        M.DialogCreate((CDialog*)dialog, null, null);
        Assert.Equal("mail.ship.example", Control(dialog, 1028).Text);
        // The stored "TLS" selects index 2 of the security list.
        Assert.Equal(2, Control(dialog, 1033).Selection);
    }

    [Fact]
    public void PasswordTypedReachesMember()
    {
        var dialog = M.NewPasswordDlg();
        M.DialogCreate((CDialog*)dialog, null, null);
        Control(dialog, 1003).Text = "s3cret";
        // UpdateData with 1 copies the controls into the dialog's members, where the password sits
        // at offset 116.
        Assert.Equal(1, M.UpdateData((CWnd*)dialog, 1));
        Assert.Equal("s3cret", M.GetStringText((byte*)dialog + 116));
    }

    [Fact]
    public void PendingOptionsRunOnceAndRemoteCommandUpdatesCountersAndPanel()
    {
        CSeasConsoleDoc* document = Document;
        // Clears the panel so that its text later reflects only this test.
        M.ClearDocumentPanel((part006::CSeasConsoleView*)View);
        int on = 1;
        M.SetFirstOption(document, &on);
        *(int*)((byte*)document + 152) = 1;
        // With the first option set and the flag at offset 152 on, the first call raises the first
        // and fifth counters and clears offset 168. The second call changes nothing, so both
        // counters stay at 1.
        M.ApplyPendingOptions(document);
        M.ApplyPendingOptions(document);
        Assert.Equal(new[] { 1, 1 }, new[] { M.GetFirstCounter(document), M.GetFifthCounter(document) });
        Assert.Equal(0, *(int*)((byte*)document + 168));

        *(int*)((byte*)document + 180 + 28) = 2;
        // Setting the int at offset 28 of the command system to 2 is handled while messages are
        // pumped, until the third counter reaches 1. The panel at view offset 696 then shows the
        // counters.
        Pump(() => M.GetThirdCounter(document) == 1);
        Assert.Equal("1 0 1 0 1 0 0", M.GetWindowRecord(*(int*)(View + 696 + 32)).Text);
    }
}
