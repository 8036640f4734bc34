/*
 * Runs the recorder inside the test process and drives its live objects, reading and writing their
 * fields at fixed byte offsets. The App getter starts the app once, in a fresh database folder,
 * and the constructor calls it, so every test works on that one shared instance. Dialogs come from
 * their New… factories and are created with DialogCreate. Tests set control texts and checks
 * directly, then send WM_COMMAND to press buttons; a dialog counts as closed once the window
 * handle at +32 is zero. Other tests send timer and notify messages to the view and dialogs, and
 * save position plans to a temporary file through an archive and load them back. A separate test
 * checks the real executable's start and end in a child process with its own folder.
 */
extern alias part008;
using System;
using System.IO;
using Xunit;
using M = part008::Module1;
using CDialog = part008::CDialog;
using CArchive = part008::CArchive;
using CStringArray = part008::CStringArray;
using PositionDropPlanElementArray = part008::PositionDropPlanElementArray;
using PlanElement = part008::CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT;

/// <summary>
/// The XBT recorder, started in this process as its Main starts it (module start-up, app,
/// InitInstance) once for all the tests, its databases in a new folder; the real program's start
/// and end run in a child process. Its dialogs go through the windowless stand-in: each is made
/// by its constructor, opened, typed into and closed by its buttons' commands; the position
/// plans go through an archive to a file and back.
/// </summary>
public unsafe class Part008ProgramTests
{
    /// <summary>
    /// A GUID in the name gives each test run its own folder, so databases from an earlier run are
    /// not reused; the child-process test adds "-run" to it for its separate instance.
    /// </summary>
    private static readonly string s_folder = Path.Combine(Path.GetTempPath(), "part008-start-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Static because xUnit builds the class anew for every test; null until the App getter first
    /// starts the recorder.
    /// </summary>
    private static part008::CXbtDataRecorderApp* s_app;

    private static part008::CXbtDataRecorderApp* App
    {
        get
        {
            // Start-up happens only on the first access: M.StartRecorder builds the app, and
            // InitInstance must report 1 for the folder or that first test fails.
            if (s_app == null)
            {
                s_app = M.StartRecorder();
                Assert.Equal(1, M.RecorderInitInstance(s_app, s_folder));
            }
            return s_app;
        }
    }

    /// <summary>Every test runs in the started program.</summary>
    public Part008ProgramTests() => _ = App;

    [Fact]
    public void ProgramOpensItsFrameAndEndsWhenInputEnds()
    {
        // The child gets its own folder beside the shared one, so its databases are created apart
        // from those this process already has open.
        string folder = s_folder + "-run";
        // The child must open a frame titled "XBT Data Recorder" and end once its input ends; the
        // folder is passed in quotes so a temp path with spaces stays one argument.
        ProgramRun.OpensItsFrameAndEndsWhenInputEnds("008_XbtDataRecorder.exe", $"\"{folder}\"", "XBT Data Recorder");
        // Both database files exist afterwards only if the child's start-up created them in the
        // folder named on its command line.
        Assert.True(File.Exists(Path.Combine(folder, "XbtAdmin.db")));
        Assert.True(File.Exists(Path.Combine(folder, "CruiseReport.db")));
    }

    [Fact]
    public void StartMakesFrameStatusBarDocumentAndViewThatShowsTheProfilesAndTicks()
    {
        // The object M.StartRecorder returned is the one the framework reports as the current app.
        Assert.Equal((nint)App, (nint)M.AfxGetApp());
        int frame = M.GetMainWindow();
        // 59393 is the id the status bar is found by; its text already ends in " UTC" right after
        // start-up, before this test dispatches any timer.
        Assert.EndsWith(" UTC", M.GetWindowRecord(M.FindChildWindow(frame, 59393)).Text);
        int view = M.FindChildWindow(frame, 59648);
        // Pointers inside these objects are 4-byte fields read as int: the view's object holds its
        // document pointer at +84, and the document's fields are read at fixed offsets from it.
        byte* document = *(byte**)((byte*)M.GetWindowRecord(view).Object + 84);
        // The provider pointer at +256 of the app is the admin database, whose Admin table must
        // exist once InitInstance has run.
        Assert.True(M.CSQLiteDataProvider_IsTableExists(*(part008::CSQLiteDataProvider**)((byte*)App + 256), "Admin"));
        // The document's profile vector hangs off +2304; its begin and end pointers sit at +12 and
        // +16 with 12-byte entries, so (end - begin) / 12 is the entry count.
        var profiles = (part008::std.ProfileVector*)*(int*)(document + 2304);
        foreach (string name in new[] { "D0001", "D0002" })
        {
            // Each profile is a zeroed 12-byte block whose name string is its first field; "D0001"
            // goes in before "D0002".
            var profile = (part008::CProfile*)M.calloc(1u, 12u);
            M.SetStringText(profile, name);
            M.ProfileVectorPushBack(profiles, profile);
        }
        var viewObject = (part008::CXbtDataRecorderView*)M.GetWindowRecord(view).Object;
        // Redrawing builds the plot's list from the document's profiles; that list's begin and end
        // pointers are at +12 and +16 of the block at +1208 of the plot, with 84-byte entries, so
        // two profiles give 168 / 84 = 2.
        M.View_OnRedrawPlot(viewObject);
        byte* plot = *(byte**)((byte*)viewObject + 260);
        Assert.Equal(2, (*(int*)(plot + 1208 + 16) - *(int*)(plot + 1208 + 12)) / 84);
        // The plot-selection message with wParam 0 leaves one profile, "D0002", so it removes the
        // first entry from the document's vector.
        M.SendMessageA(view, M.PlotSelectionMessage, 0u, 0);
        Assert.Equal(1, (*(int*)((byte*)profiles + 16) - *(int*)((byte*)profiles + 12)) / 12);
        Assert.Equal("D0002", M.GetStringText((void*)*(int*)((byte*)profiles + 12)));
        // The int at +2272 of the document is a counter the view's timer 1 drives.
        int noData = *(int*)(document + 2272);
        // 275 is WM_TIMER and wParam 1 names timer 1: 300 ticks must leave the counter alone, and
        // the 301st raises it by exactly one.
        for (int tick = 0; tick < 300; tick++)
            M.SendMessageA(view, 275u, 1u, 0);
        Assert.Equal(noData, *(int*)(document + 2272));
        M.SendMessageA(view, 275u, 1u, 0);
        Assert.Equal(noData + 1, *(int*)(document + 2272));
        // The frame's own timer brings the status bar the current UTC time.
        var pane = M.GetWindowRecord(M.FindChildWindow(frame, 59393));
        // Clearing the pane first makes sure the text parsed below comes from the dispatched timer
        // and not from start-up.
        pane.Text = "";
        part008::QueuedMessage timer = default;
        // Polls the message queue up to 300 times, 10 ms apart (about 3 s), until it sees a
        // WM_TIMER addressed to the frame; other peeked messages are not dispatched.
        for (int i = 0; i < 300 && (M.PeekMessageA(out timer) == 0 || timer.HWnd != frame || timer.Message != 275u); i++)
            System.Threading.Thread.Sleep(10);
        // If no frame timer turned up in time, this dispatches the last message peeked and the
        // parse below fails.
        M.DispatchWindowMessage(timer.HWnd, timer.Message, timer.WParam, timer.LParam);
        // The pane shows day/month/year, a 24-hour clock and a literal UTC suffix; the invariant
        // culture keeps the thread's culture out of the parse.
        var shown = DateTime.ParseExact(pane.Text, "dd/MM/yyyy HH:mm:ss 'UTC'", System.Globalization.CultureInfo.InvariantCulture);
        // The shown time can lag the UTC clock by up to 2 s but may not be ahead of it, because a
        // negative difference is out of range.
        Assert.InRange((DateTime.UtcNow - shown).TotalSeconds, 0.0, 2.0);
    }

    /// <summary>
    /// The dialog's window handle is the 4-byte field at +32; the id is the dialog-item id of the
    /// control wanted.
    /// </summary>
    private static part008::WindowRecord Control(void* dialog, int id) => M.GetWindowRecord(M.GetDlgItem(*(int*)((nint)dialog + 32), id));

    /// <summary>
    /// Sets only the control text and sends no change notification; tests that need one send it
    /// through Click with a notification code.
    /// </summary>
    private static void Type(void* dialog, params (int id, string text)[] fields)
    {
        foreach (var (id, text) in fields)
            Control(dialog, id).Text = text;
    }

    /// <summary>
    /// Sends WM_COMMAND (273) to the dialog with the control id in the low word of wParam and the
    /// notification code in the high word, 0 for a button press; e.g. id 1327 with code 0x300 gives
    /// 0x0300052F.
    /// </summary>
    private static void Click(void* dialog, int id, uint code = 0) => M.SendMessageA(*(int*)((nint)dialog + 32), 273u, (uint)id | code << 16, 0);

    /// <summary>
    /// Fails the test unless DialogCreate reports 1, and returns the same pointer so the call wraps
    /// a factory directly.
    /// </summary>
    private static T* Open<T>(T* dialog) where T : unmanaged
    {
        Assert.Equal(1, M.DialogCreate((CDialog*)dialog, null, null));
        return dialog;
    }

    /// <summary>
    /// Closing by OK must zero this field, so a refused OK leaves the dialog counted as open.
    /// </summary>
    private static bool IsOpen(void* dialog) => *(int*)((nint)dialog + 32) != 0;

    private static string Text(void* p, int offset) => M.GetStringText((byte*)p + offset);

    [Fact]
    public void DropNotesAreClearedAndKeptOnOk()
    {
        var dialog = Open(M.NewAddDropNotesDlg());
        // The handle is saved now because the field at +32 is cleared on close, and the timer is
        // checked on the window afterwards.
        int window = *(int*)((nint)dialog + 32);
        // miTimerID tells the dialog which timer is its own; a real one-minute timer with that id
        // is then started on its window, so the test can see closing kill it.
        dialog->miTimerID = 7;
        M.SetTimer(window, 7u, 60000u, null);
        Type(dialog, (1088, "wire broke"));
        // Button 1366 empties the notes edit 1088.
        Click(dialog, 1366);
        Assert.Equal("", Control(dialog, 1088).Text);
        Type(dialog, (1088, "fine drop"));
        // OK keeps the text present at that moment, so mstrNotes gets the text typed after the
        // clear.
        Click(dialog, 1);
        Assert.False(IsOpen(dialog));
        Assert.Equal("fine drop", M.GetStringText(&dialog->mstrNotes));
        // KillTimer returning 0 means timer 7 no longer existed on the window once the dialog had
        // closed.
        Assert.Equal(0, M.KillTimer(window, 7u));
    }

    [Fact]
    public void AdministrationClearsTheModemNumberWhenManualLaunchIsUnticked()
    {
        var dialog = Open(M.NewAdministrationDlg());
        // While the manual-launch box 1056 is ticked, its command leaves the modem number in 1012
        // and the tick in place.
        Type(dialog, (1012, "5551234"));
        Control(dialog, 1056).Check = 1;
        Click(dialog, 1056);
        Assert.Equal("5551234", Control(dialog, 1012).Text);
        Assert.Equal(1, Control(dialog, 1056).Check);
        // Unticked, the same command clears 1012, so the number survives only while manual launch
        // is on.
        Control(dialog, 1056).Check = 0;
        Click(dialog, 1056);
        Assert.Equal("", Control(dialog, 1012).Text);
        // 1019 takes at most 4 characters; with five, OK is refused with the message that
        // ProgramRun.ErrorOutput returns for the click, and the dialog stays open.
        Type(dialog, (1019, "12345"));
        Assert.Equal("Please enter no more than 4 characters.", ProgramRun.ErrorOutput(() => Click(dialog, 1)));
        Assert.True(IsOpen(dialog));
    }

    [Fact]
    public void EachDialogTakesWhatIsTypedAndClosesWithOk()
    {
        // A zeroed 64-byte plan that the none-drop-plan dialog writes into; its breach number is
        // checked after the loop.
        var plan = (part008::CNoneDropPlan*)M.calloc(1u, 64u);
        // Each row holds a dialog from its factory, the (id, text) fields to type and the offset
        // of the string member that keeps the last field after OK; e.g. the longitude step keeps
        // its "W" at +376.
        var dialogs = new (IntPtr dialog, (int id, string text)[] typed, int offset)[]
        {
            ((IntPtr)M.NewIxvedorDiagnosticDlg(), new[] { (1131, "OPEN") }, 288),
            ((IntPtr)M.NewAutolauncherSetupDlg(), new[] { (1204, "2"), (1321, "AL-7") }, 200),
            ((IntPtr)M.NewManualLaunchDlg(), new[] { (1171, "5551234") }, 200),
            ((IntPtr)M.NewProbeResistancesDlg(), new[] { (1098, "1.25") }, 200),
            ((IntPtr)M.NewMk21DriverInfoDlg(), new[] { (1204, "2.1") }, 200),
            ((IntPtr)M.NewMk21EthernetIpAddressSelectionDlg(), new[] { (1346, "10.0.0.5") }, 372),
            ((IntPtr)M.NewNoneDropPlanDlg(plan), new[] { (1200, "3") }, 204),
            ((IntPtr)M.NewTimeDropPlanDlg(), new[] { (1190, "hourly") }, 624),
            ((IntPtr)M.NewPositionDropPlanDlg(), new[] { (1190, "leg 1") }, 368),
            ((IntPtr)M.NewPositionDropPlanIncrementsDlg(), new[] { (1296, "45") }, 200),
            ((IntPtr)M.NewPositionDropPlanLongitudeDlg(), new[] { (1069, "030"), (1070, "15.00"), (1071, "W") }, 376),
            ((IntPtr)M.NewPeriodicPositionTimeInputDlg(), new[] { (1066, "45") }, 400),
            ((IntPtr)M.NewNotificationsDisplayDlg(), new[] { (1202, "2") }, 1932),
            ((IntPtr)M.NewNotificationsSetupDlg(), new[] { (1077, "12") }, 292),
            ((IntPtr)M.NewProbeTypeDlg(), new[] { (1042, "T-7") }, 224),
            ((IntPtr)M.NewProfileResolutionDlg(), new[] { (1006, "D0001") }, 200),
            ((IntPtr)M.NewSetupInstrumentationDlg(), new[] { (1045, "COM2") }, 1092),
            ((IntPtr)M.NewTerminationProbeDepthDlg(), new[] { (1051, "760"), (1050, "500") }, 376),
            ((IntPtr)M.NewSioDiagnosticDlg(), new[] { (1338, "ready") }, 200),
            ((IntPtr)M.NewAboutDlg(), new[] { (1042, "www.example.org") }, 200),
        };
        // The last field typed is the one checked in its member.
        foreach (var (dialog, typed, offset) in dialogs)
        {
            // Each row goes through create, type and OK; a row whose input is refused stays open,
            // and the failure message names the first typed id so the row can be found.
            Open((byte*)dialog);
            Type((void*)dialog, typed);
            Click((void*)dialog, 1);
            Assert.False(IsOpen((void*)dialog), $"dialog with {typed[0].id} still open");
            Assert.Equal(typed[typed.Length - 1].text, Text((void*)dialog, offset));
        }
        // The "3" typed into 1200 reached the plan passed to NoneDropPlanDlg, not only the
        // dialog's own member.
        Assert.Equal(3, M.NoneDropPlan_GetBreachNum(plan));
        var transmission = Open(M.NewTransmissionSetupDlg());
        Type(transmission, (1204, "4"), (1205, "2.5"));
        Click(transmission, 1);
        // The transmission dialog keeps 1204 as an int at +552 and 1205 as a float at +640, so OK
        // turned both texts into numbers.
        Assert.Equal("4 2.5", $"{*(int*)((nint)transmission + 552)} {*(float*)((nint)transmission + 640)}");
        // Reopening the same object puts its kept values back into the controls, so 1205 shows 2.5
        // again.
        Open(transmission);
        Assert.Equal("2.5", Control(transmission, 1205).Text);
        // A setup sheet built for autolauncher 2 passes that number on to its diagnostics tab.
        var sheet = M.NewAutolauncherSetupSheet(2);
        Assert.Equal(2, M.GetAutolauncher(M.GetDiagnosticsTab(sheet)));
    }

    [Fact]
    public void AdministrationShowsTheAdminValuesAndSavesTheEditedOnes()
    {
        var dialog = Open(M.NewAdministrationDlg());
        // On a fresh admin database the four fields are empty, so the joined text is just the
        // three spaces between them.
        Assert.Equal("   ", $"{Control(dialog, 1019).Text} {Control(dialog, 1004).Text} {Control(dialog, 1012).Text} {Control(dialog, 1020).Text}");
        Assert.Equal(0, Control(dialog, 1056).Check);
        Control(dialog, 1056).Check = 1;
        Type(dialog, (1019, "20"), (1004, "1500"), (1012, "882"), (1020, "50"));
        // OK saves the four values and the tick; a second dialog, built anew, reads them back, so
        // they outlast the first dialog object.
        Click(dialog, 1);
        Assert.False(IsOpen(dialog));
        dialog = Open(M.NewAdministrationDlg());
        Assert.Equal("20 1500 882 50", $"{Control(dialog, 1019).Text} {Control(dialog, 1004).Text} {Control(dialog, 1012).Text} {Control(dialog, 1020).Text}");
        Assert.Equal(1, Control(dialog, 1056).Check);
    }

    [Fact]
    public void IxvedorDiagnosticsRunTheDatabasesCommands()
    {
        // The provider at +252 of the app is the one the Ixvedor dialog reads its commands from;
        // the table is refilled so the list is known: OPEN with id 1, CLOSE with id 2.
        var database = *(part008::CSQLiteDataProvider**)((byte*)App + 252);
        M.CSQLiteDataProvider_ExecuteNonQuery(database, "DELETE FROM IxvedorAutolauncherCommand; INSERT INTO IxvedorAutolauncherCommand VALUES (1, 'OPEN'), (2, 'CLOSE')");
        var dialog = Open(M.NewIxvedorDiagnosticDlg());
        Assert.Equal(new[] { "OPEN", "CLOSE" }, Control(dialog, 1122).Items);
        // Selecting index 1 and pressing 1123 copies the selected command, CLOSE, into 1127.
        Control(dialog, 1122).Selection = 1;
        Click(dialog, 1123);
        Assert.Equal("CLOSE", Control(dialog, 1127).Text);
        // Notification code 0x501 from 1127 moves the focus to control 1129.
        Click(dialog, 1127, 0x501);
        Assert.Equal(M.GetDlgItem(*(int*)((nint)dialog + 32), 1129), M.GetFocus());
        // Index 2 is past the two loaded commands, so 1127 keeps CLOSE; after miNumMethods is set
        // to 3, the same selection is taken and the click throws ArgumentException.
        Control(dialog, 1122).Selection = 2;
        Click(dialog, 1123);
        Assert.Equal("CLOSE", Control(dialog, 1127).Text);
        dialog->miNumMethods = 3;
        Assert.Throws<ArgumentException>(() => Click(dialog, 1123));
    }

    [Fact]
    public void BadValuesAreRefusedWithTheirMessage()
    {
        // Each bad value is refused on OK with its own message, and these dialogs are checked for
        // still being open further down.
        var setup = Open(M.NewAutolauncherSetupDlg());
        Type(setup, (1204, "two"));
        Assert.Equal("Please enter an integer.", ProgramRun.ErrorOutput(() => Click(setup, 1)));
        var transmission = Open(M.NewTransmissionSetupDlg());
        Type(transmission, (1204, "4"), (1205, "fast"));
        Assert.Equal("Please enter a number.", ProgramRun.ErrorOutput(() => Click(transmission, 1)));
        var depth = Open(M.NewTerminationProbeDepthDlg());
        Type(depth, (1051, "760"), (1050, "800"));
        // 1051 sets the upper bound: with 760 there, the 800 typed into 1050 is outside 0 to 760.
        Assert.Equal("Please enter a depth between 0 and 760.", ProgramRun.ErrorOutput(() => Click(depth, 1)));
        var none = Open(M.NewNoneDropPlanDlg((part008::CNoneDropPlan*)M.calloc(1u, 64u)));
        // With 1170 ticked, the text "cold" in 1201 is refused as not a number.
        Control(none, 1170).Check = 1;
        Type(none, (1201, "cold"));
        Assert.Equal("Please enter a number.", ProgramRun.ErrorOutput(() => Click(none, 1)));
        var periodic = Open(M.NewPeriodicPositionTimeInputDlg());
        Type(periodic, (1066, "45"), (1067, "75.00"), (1068, "N"), (1069, "030"), (1070, "15.00"), (1071, "W"), (1083, "6"), (1086, "0"));
        // UpdateData with 1 moves the control texts into the members that IsInputComplete checks,
        // with no button pressed; only 1067 changes between the two checks, from 75.00 to 30.50,
        // and the result goes from 0 to 1.
        M.UpdateData((part008::CWnd*)periodic, 1);
        Assert.Equal(0, M.PeriodicPositionTimeInputDlg_IsInputComplete(periodic));
        Type(periodic, (1067, "30.50"));
        M.UpdateData((part008::CWnd*)periodic, 1);
        Assert.Equal(1, M.PeriodicPositionTimeInputDlg_IsInputComplete(periodic));
        Assert.True(IsOpen(setup) && IsOpen(transmission) && IsOpen(depth) && IsOpen(none));
        var ethernet = Open(M.NewMk21EthernetIpAddressSelectionDlg());
        // Radio 1361 is chosen instead of 1360 before the address goes into 1327.
        Control(ethernet, 1360).Check = 0;
        Control(ethernet, 1361).Check = 1;
        Type(ethernet, (1327, "10.0.0.300"));
        // Code 0x300 (EN_CHANGE) makes the dialog check 1327 as typed: 300 is too large for an
        // octet, so 1363 is disabled, and 30 enables it again.
        Click(ethernet, 1327, 0x300);
        Assert.False(Control(ethernet, 1363).Enabled);
        Type(ethernet, (1327, "10.0.0.30"));
        Click(ethernet, 1327, 0x300);
        Assert.True(Control(ethernet, 1363).Enabled);
    }

    [Fact]
    public void SioDiagnosticsStartOnTheFirstTestWithTheButtonOffAndTheTimePlanKeepsEachPickedTime()
    {
        // The int at +288 is set before the window exists, so it affects how the dialog opens:
        // 1336 ticked, 1337 not, and 1129 disabled.
        var sio = M.NewSioDiagnosticDlg();
        *(int*)((nint)sio + 288) = 1;
        Open(sio);
        Assert.Equal("1 0 False", $"{Control(sio, 1336).Check} {Control(sio, 1337).Check} {Control(sio, 1129).Enabled}");
        Type(sio, (1338, "ready"));
        // An EN_CHANGE from 1338 after text has been typed there enables 1129.
        Click(sio, 1338, 0x300);
        Assert.True(Control(sio, 1129).Enabled);
        var plan = Open(M.NewTimeDropPlanDlg());
        // Three ints shaped like a notification header: source window, source id and the
        // date-time-change code -759, sent as lParam of WM_NOTIFY (0x4E).
        int* change = stackalloc int[3];
        for (int id = 1233; id <= 1236; id++)
        {
            // id - 1230 gives the hour, so 1233 gets 03:00:00 and 1236 gets 06:00:00.
            Type(plan, (id, $"2026-12-13 0{id - 1230}:00:00"));
            change[0] = M.GetDlgItem(*(int*)((nint)plan + 32), id);
            change[1] = id;
            change[2] = -759;
            M.SendMessageA(*(int*)((nint)plan + 32), 0x4Eu, (uint)id, (int)change);
        }
        // The picked times are 8-byte seconds from +1508, one per control; 1797130800 is 10800 s
        // (3 h) past 1797120000, which the status bar shows as midnight UTC, and each next value
        // adds 3600.
        var times = (long*)((nint)plan + 1508);
        Assert.Equal(new[] { 1797130800L, 1797134400L, 1797138000L, 1797141600L }, new[] { times[0], times[1], times[2], times[3] });
    }

    [Fact]
    public void LatitudeStepClosesOnlyWhenComplete()
    {
        // With only degrees 1066 and minutes 1067 filled, OK is refused; the hemisphere 1068 and
        // the name 1204 are needed as well.
        var dialog = Open(M.NewPositionDropPlanLatitudeDlg());
        Type(dialog, (1066, "45"), (1067, "30.50"));
        Click(dialog, 1);
        Assert.True(IsOpen(dialog));
        Type(dialog, (1068, "N"), (1204, "first leg"));
        Click(dialog, 1);
        Assert.False(IsOpen(dialog));
        // The four texts are kept as strings 88 bytes apart, from +200 to +464.
        Assert.Equal("45 30.50 N first leg", $"{Text(dialog, 200)} {Text(dialog, 288)} {Text(dialog, 376)} {Text(dialog, 464)}");
    }

    [Fact]
    public void PositionPlansAreSavedAndLoaded()
    {
        string file = Path.GetTempFileName();
        // The plan array is a 20-byte block with its data pointer at +4 and its count at +8; each
        // element is 16 bytes holding four strings at +0, +4, +8 and +12.
        var plan = (PositionDropPlanElementArray*)M.calloc(1u, 20u);
        var steps = (CStringArray*)M.calloc(1u, 20u);
        var element = (PlanElement*)M.calloc(1u, 16u);
        string[] texts = { "45", "30.50", "N", "first leg" };
        for (int i = 0; i < 4; i++)
            M.SetStringText((byte*)element + i * 4, texts[i]);
        // The same element block is stored twice, with only its last string emptied in between;
        // reading back "first leg" and then "" shows SetAtGrow took the strings as they were at
        // each call.
        M.PositionDropPlanElementArray_SetAtGrow(plan, 0, element);
        M.SetStringText((byte*)element + 12, "");
        M.PositionDropPlanElementArray_SetAtGrow(plan, 1, element);
        var step = (int*)M.calloc(1u, 4u);
        M.SetStringText(step, "+0.5");
        // The step list is written after the plan in the same archive, so loading must read the
        // two in the same order.
        M.CStringArray_Add(steps, (part008::ATL.CStringT*)step);
        using (var stream = File.Create(file))
        {
            CArchive* ar = Part008DeviceTests.Archive(stream, false);
            M.PositionDropPlanElementArray_Serialize(plan, ar);
            M.CStringArray_Serialize(steps, ar);
        }
        // The strings are written as readable bytes, so the leg name shows up in the file's text.
        Assert.Contains("first leg", File.ReadAllText(file));
        var loadedPlan = (PositionDropPlanElementArray*)M.calloc(1u, 20u);
        var loadedSteps = (CStringArray*)M.calloc(1u, 20u);
        using (var stream = File.OpenRead(file))
        {
            CArchive* ar = Part008DeviceTests.Archive(stream, true);
            M.PositionDropPlanElementArray_Serialize(loadedPlan, ar);
            M.CStringArray_Serialize(loadedSteps, ar);
        }
        Assert.Equal(2, *(int*)((nint)loadedPlan + 8));
        // The last strings of element 0 (+12) and element 1 (16 + 12) are joined with a bar;
        // "first leg|" means the second came back empty.
        Assert.Equal("first leg|", Text((void*)*(int*)((nint)loadedPlan + 4), 12) + "|" + Text((void*)*(int*)((nint)loadedPlan + 4), 16 + 12));
        Assert.Equal("+0.5", Text((void*)*(int*)((nint)loadedSteps + 4), 0));
        // These four bytes replace the file; reading a plan from them must throw an
        // ArchiveException whose Cause is 3.
        File.WriteAllBytes(file, new byte[] { 2, 0, 2, (byte)'4' });
        using (var stream = File.OpenRead(file))
        {
            CArchive* ar = Part008DeviceTests.Archive(stream, true);
            Assert.Equal(3, Assert.Throws<part008::ArchiveException>(() => M.PositionDropPlanElementArray_Serialize(loadedPlan, ar)).Cause);
        }
        File.Delete(file);
    }
}
