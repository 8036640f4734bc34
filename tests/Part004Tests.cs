/*
 * Runs the reporter's dialogs, document, report reader, print layout and shared memory inside the
 * test process and checks what each leaves in memory or on screen. The `Document` property starts
 * the reporter once, and every test that opens a dialog goes through it first. Dialogs are driven
 * by writing control text and sending `WM_COMMAND` and `WM_NOTIFY` to the window handle kept at
 * offset 32 of each dialog object. Other tests build their own documents, way points, readers and
 * mappings with `calloc` and read the results back at fixed byte offsets.
 */
extern alias part004;
using System;
using System.IO;
using Xunit;
using M = part004::Module1;
using CWnd = part004::CWnd;
using CDialog = part004::CDialog;
using CAmverReporterApp = part004::CAmverReporterApp;
using CAmverReporterDoc = part004::CAmverReporterDoc;
using CAmverReport = part004::CAmverReport;
using CSailingPlan = part004::CSailingPlan;
using CWayPoint = part004::CWayPoint;
using OwnedPointer = part004::OwnedPointer;

/// <summary>
/// The AMVER reporter, started in this process as its Main starts it (module start-up, app,
/// InitInstance) once for all the tests, with its ports database in a new folder; the dialogs'
/// buttons are pressed by sending their commands. The real program's start and end run in a
/// child process.
/// </summary>
public unsafe class Part004Tests
{
    private static readonly string s_folder = Path.Combine(Path.GetTempPath(), "part004-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Stays null until the first read of `Document`, so the reporter is started only once for the
    /// whole test run, whatever order xunit runs the tests in.
    /// </summary>
    private static CAmverReporterApp* s_app;
    /// <summary>
    /// Records whether the arrival report, sailing plan and position way point were empty right
    /// after start. It is taken at that moment because later tests fill these parts of the shared
    /// document.
    /// </summary>
    private static bool s_startedEmpty;

    private static CAmverReporterDoc* Document
    {
        get
        {
            if (s_app == null)
            {
                s_app = M.StartReporter(s_folder);
                M.AmverReporterAppInitInstance(s_app);
                // Each check is made against 1 because the module returns its flags as integers
                // rather than bool. The position report's way point is read through the holder
                // word at offset 12 of the report.
                s_startedEmpty = M.IsReportEmpty((CAmverReport*)Field(M.DocumentArrivalReport)) == 1 && M.IsSailingPlanEmpty((CSailingPlan*)Field(M.DocumentSailingPlan)) == 1 && M.IsWayPointEmpty(WayPoint(M.DocumentPositionReport + 12)) == 1u;
            }
            return M.ReporterDocument;
        }
    }

    /// <summary>
    /// Gives a pointer into the running document at a byte offset such as `M.DocumentSailingPlan`.
    /// Because it goes through `Document`, it also starts the reporter if needed.
    /// </summary>
    private static byte* Field(int offset) => (byte*)Document + offset;

    /// <summary>
    /// `holder` is a document offset whose word points to a way point, so the value is dereferenced
    /// once.
    /// </summary>
    private static CWayPoint* WayPoint(int holder) => *(CWayPoint**)Field(holder);

    private static string Text(void* p, int offset) => M.GetStringText((byte*)p + offset);

    /// <summary>
    /// Offset 32 of a dialog object holds its window handle. The control is looked up by its id
    /// under that handle.
    /// </summary>
    private static part004::WindowRecord Control(void* dialog, int id) => M.GetWindowRecord(M.GetDlgItem(*(int*)((nint)dialog + 32), id));

    private static void Type(void* dialog, params (int id, string text)[] fields)
    {
        foreach (var (id, text) in fields)
            Control(dialog, id).Text = text;
    }

    /// <summary>
    /// `WM_COMMAND` packs the control id into the low 16 bits of wParam and the notification code
    /// into the high 16 bits. For example, code 768 (0x300, `EN_CHANGE`) with id 1073 gives
    /// 0x3000431.
    /// </summary>
    private static void Click(void* dialog, int id, uint code = 0) => M.SendMessageA(*(int*)((nint)dialog + 32), M.WM_COMMAND, (uint)id | code << 16, 0);

    private static T* Open<T>(T* dialog) where T : unmanaged
    {
        _ = Document; // the reporter runs, so the dialog reaches its document in any test's order
        M.DialogCreate((CDialog*)dialog, null, null);
        return dialog;
    }

    [Fact]
    public void ProgramOpensItsFrameAndEndsWhenInputEnds()
    {
        string folder = s_folder + "-run";
        // The child process gets the folder as its only argument. When it ends, the ports database
        // must exist in that folder, so the program creates it when it is missing.
        ProgramRun.OpensItsFrameAndEndsWhenInputEnds("004_ATL.exe", $"\"{folder}\"", "AMVER Reporter");
        Assert.True(File.Exists(Path.Combine(folder, "Ports.db")));
    }

    [Fact]
    public void StartMakesFrameWithStatusBarViewAndAnEmptyDocument()
    {
        CAmverReporterDoc* document = Document;
        int frame = M.GetMainWindow();
        Assert.Equal((nint)s_app, (nint)M.AfxGetApp());
        // 59393 is the framework's status-bar id and 59648 the first view pane id. The status bar
        // must read "Ready" and the view's word at offset 84 must point to the running document.
        Assert.Equal("Ready", M.GetWindowRecord(M.FindChildWindow(frame, 59393)).Text);
        byte* view = (byte*)M.GetWindowRecord(M.FindChildWindow(frame, 59648)).Object;
        Assert.Equal((nint)document, *(nint*)(view + 84));
        Assert.True(s_startedEmpty);
    }

    /// <summary>
    /// Builds a three-word notify header: the sender's handle, its id and the code. The header's
    /// address travels as an int in lParam, which only works with 32-bit pointers.
    /// </summary>
    private static void Notify(void* dialog, int id, int code)
    {
        int* header = stackalloc int[3];
        header[0] = M.GetDlgItem(*(int*)((nint)dialog + 32), id);
        header[1] = id;
        header[2] = code;
        M.SendMessageA(*(int*)((nint)dialog + 32), M.WM_NOTIFY, (uint)id, (int)header);
    }

    [Fact]
    public void SailingPlanTakesGroupsRouteAndDestinationAndWorksOutTheLegs()
    {
        var plan = (CSailingPlan*)Field(M.DocumentSailingPlan);
        var dialog = Open(M.SailingPlanDlgConstruct());
        // An edit-change notice sent before the departure fields are filled must leave control
        // 1022 disabled. The same notice sent after typing them enables it.
        Click(dialog, 1073, 768);
        Assert.False(Control(dialog, 1022).Enabled);
        Type(dialog, (1070, "45"), (1071, "30"), (1073, "N"), (1075, "063"), (1077, "35"), (1079, "W"), (1081, "Halifax"), (1154, "2026-12-13 00:00:00"), (1041, "2026-12-13 08:00:00"));
        Click(dialog, 1073, 768);
        Assert.True(Control(dialog, 1022).Enabled);

        Type(dialog, (1122, "2026-12-14 08:00:00"), (1124, "2026-12-14 08:00:00"), (1126, "44"), (1128, "30"), (1092, "N"), (1130, "063"), (1132, "35"), (1091, "W"));
        // Each press of 1025 with the leg fields filled adds a route point, so two presses give
        // the two list items checked below.
        Click(dialog, 1025);
        Type(dialog, (1126, "43"), (1128, "00"), (1092, "N"), (1130, "060"), (1132, "00"), (1091, "W"));
        Click(dialog, 1025);
        var list = Control(dialog, 1002);
        Assert.Equal(2, list.Items.Count);
        list.Selection = 0;
        // -101 is the list-view item-changed code. With item 0 selected, it loads that point back
        // into the leg fields and enables control 1020.
        Notify(dialog, 1002, -101);
        Assert.Equal("44", Control(dialog, 1126).Text);
        Assert.True(Control(dialog, 1020).Enabled);
        Type(dialog, (1128, "00"));
        // Pressing 1025 again after a selection updates the selected point in place rather than
        // adding one. Item 0 then shows 4400N, and the count stays at two until 1020 deletes item
        // 1.
        Click(dialog, 1025);
        Assert.Contains("4400N", list.Items[0]);
        list.Selection = 1;
        Click(dialog, 1020);
        Assert.Single(list.Items);

        // Ticking 1137 disables control 1116. The destination then comes from the fields typed on
        // the next line.
        Click(dialog, 1137);
        Assert.Equal(1, Control(dialog, 1137).Check);
        Assert.False(Control(dialog, 1116).Enabled);
        Type(dialog, (1118, "40"), (1119, "40"), (1109, "N"), (1120, "074"), (1121, "00"), (1110, "W"), (1134, "New York"), (1138, "12"));
        Control(dialog, 1142).Check = 1;
        Control(dialog, 1147).Check = 1;
        Click(dialog, 1);

        // After OK, the plan keeps the departure way point pointer at offset 12, the destination
        // at 52 and the route holder at 60. Way point strings sit at 32 (latitude), 36
        // (longitude), 40 (date), 44 (time), 52 (name) and 20 (speed).
        CWayPoint* departure = *(CWayPoint**)((byte*)plan + 12), destination = *(CWayPoint**)((byte*)plan + 52);
        byte* route = *(byte**)((byte*)plan + 60);
        Assert.Equal("4530N 06335W Halifax 2026-12-13 08:00", $"{Text(departure, 32)} {Text(departure, 36)} {Text(departure, 52)} {Text(departure, 40)} {Text(departure, 44)}");
        // The route's end word minus its begin word must be 8 bytes.
        Assert.Equal(8, *(int*)(route + 16) - *(int*)(route + 12));
        Assert.Equal("4400N 06335W 90.0", $"{Text(*(CWayPoint**)*(int*)(route + 12), 32)} {Text(*(CWayPoint**)*(int*)(route + 12), 36)} {Text(*(CWayPoint**)*(int*)(route + 12), 24)}");
        Assert.Equal("New York 12", $"{Text(destination, 52)} {Text(destination, 20)}");
        // With a departure, route and destination in place, `ComputeReportResult` returns 1, and
        // the destination then carries a date.
        Assert.Equal(1, M.ComputeReportResult(Document));
        Assert.NotEqual("", Text(destination, 40));
        Assert.Equal(1, *(int*)Field(320));
        Assert.Equal(1, *(int*)Field(344));
        Assert.Equal(0, M.IsSailingPlanEmpty(plan));
        Assert.Equal(1, M.IsDocumentDirty(Document));

        Type(dialog, (1070, "95"));
        // A latitude of 95 is out of range. OK shows the departure's latitude error and keeps the
        // values already stored in the plan.
        string shown = ProgramRun.ErrorOutput(() => Click(dialog, 1));
        Assert.StartsWith("dialog: Departure: the latitude must be", shown);
        // The departure's clear empties its position and its port's name.
        Click(dialog, 1023);
        Assert.Equal("|", $"{Control(dialog, 1070).Text}|{Control(dialog, 1081).Text}");
    }

    [Fact]
    public void PositionAndArrivalReportsTakeTheirValuesOrOpenTheirErrorLists()
    {
        var dialog = Open(M.PositionReportDlgConstruct());
        Type(dialog, (1107, "2026-12-13 00:00:00"), (1108, "2026-12-13 12:00:00"), (1062, "45"), (1063, "00"), (1064, "N"), (1065, "050"), (1066, "00"), (1067, "W"),
            (1155, "2026-12-14 00:00:00"), (1125, "2026-12-14 12:00:00"), (1083, "44"), (1129, "00"), (1113, "N"), (1131, "049"), (1133, "00"), (1114, "W"), (1069, "14.5"), (1085, "400"), (1010, "All well"));
        // Every other field is valid, so only the course of 400 is refused, with the 0 to 359
        // message.
        Assert.Equal("dialog: The course must be 0 to 359 degrees.", ProgramRun.ErrorOutput(() => Click(dialog, 1)));
        Type(dialog, (1085, "210"));
        Control(dialog, 1004).Check = 1;
        Click(dialog, 1);
        // A successful OK destroys the dialog window, so its handle no longer has a window record.
        Assert.Null(M.GetWindowRecord(*(int*)((nint)dialog + 32)));
        byte* report = Field(M.DocumentPositionReport);
        // The latitude is read from the departure way point at offset 12 and the longitude from
        // the way point at 52. Speed, course and remarks are report strings at 60, 64 and 48.
        Assert.Equal("4500N 04900W 14.5 210 All well 2026-12-13 12:00", $"{Text(*(CWayPoint**)(report + 12), 32)} {Text(*(CWayPoint**)(report + 52), 36)} {Text(report, 60)} {Text(report, 64)} {Text(report, 48)} {Text(*(CWayPoint**)(report + 12), 40)} {Text(*(CWayPoint**)(report + 12), 44)}");
        Assert.Equal("1 0 1", $"{*(int*)Field(964)} {*(int*)Field(320)} {*(int*)Field(324)}");
        var cleared = Open(M.PositionReportDlgConstruct());
        Type(cleared, (1062, "45"), (1069, "14.5"), (1010, "All well"));
        // Pressing 1029 on a second dialog empties both its fields and the document's stored
        // position report. Speed becomes empty and the way point reports empty.
        Click(cleared, 1029);
        Assert.Equal("|| 1", $"{Control(cleared, 1062).Text}|{Control(cleared, 1069).Text}|{Text(report, 60)} {M.IsWayPointEmpty(*(CWayPoint**)(report + 12))}");

        var arrival = Open(M.ArrivalReportDlgConstruct());
        Type(arrival, (1123, "2026-12-15 00:00:00"), (1043, "2026-12-15 06:30:00"), (1127, "40"), (1088, "40"), (1111, "N"), (1089, "074"), (1090, "00"), (1112, "X"), (1068, "New York"));
        // Hemisphere "X" is refused by the longitude check, which names the arrival and the
        // allowed ranges.
        Assert.Equal("dialog: Arrival: the longitude must be 0 to 180 degrees, 0 to 59 minutes, E or W.", ProgramRun.ErrorOutput(() => Click(arrival, 1)));
        Type(arrival, (1127, "400"));
        // Three digits in the latitude degrees trip the field's two-character limit before any
        // range check, so that limit's message is shown instead.
        Assert.Equal("Please enter no more than 2 characters.", ProgramRun.ErrorOutput(() => Click(arrival, 1)));
        Type(arrival, (1127, "40"), (1112, "W"));
        Click(arrival, 1);
        byte* arrived = Field(M.DocumentArrivalReport);
        Assert.Equal("4040N 07400W New York 06:30", $"{Text(*(CWayPoint**)(arrived + 12), 32)} {Text(*(CWayPoint**)(arrived + 12), 36)} {Text(*(CWayPoint**)(arrived + 12), 52)} {Text(*(CWayPoint**)(arrived + 12), 44)}");
        Assert.Equal(0, M.IsReportEmpty((CAmverReport*)arrived));
    }

    [Fact]
    public void PortsAreFoundByNameAndByPositionContactInfoShowsAndRenameTakesTheName()
    {
        CAmverReporterDoc* document = Document;
        var byName = Open(M.PortSearchByNameDlgConstruct());
        // The by-name search starts with 22 ports listed. "NEW" then narrows the list to one
        // tab-ended entry and a count message.
        Assert.Equal(22, Control(byName, 1017).Items.Count);
        Type(byName, (1105, "NEW"));
        Click(byName, 1);
        Assert.Equal(new[] { "New York\t" }, Control(byName, 1017).Items);
        Assert.Equal("1 ports found", Control(byName, 1013).Text);

        var byPosition = M.PortSearchDlgConstruct();
        // The dialog's position block starts at offset 772. Its strings are set before `Open`, and
        // the dialog shows them on creation as a combined "4500N".
        byte* position = (byte*)byPosition + 772;
        foreach (var (offset, text) in new[] { (24, "45"), (28, "00"), (32, "N"), (52, "064"), (56, "00"), (60, "W") })
            M.SetStringText(position + offset, text);
        Open(byPosition);
        Assert.Equal("4500N", Control(byPosition, 1011).Text);
        Type(byPosition, (1015, "600"));
        // With 600 typed into 1015, the search at the preset position lists two ports and puts
        // "Halifax" in control 1013.
        Click(byPosition, 1);
        Assert.Equal(2, Control(byPosition, 1017).Items.Count);
        Assert.Equal("Halifax", Control(byPosition, 1013).Text);
        Type(byPosition, (1011, "4500Q"));
        // "4500Q" has a hemisphere letter that is neither N nor S, so the format message is shown.
        Assert.Equal("The position must be DDMMH and DDDMMH, as 4530N and 01230W.", ProgramRun.ErrorOutput(() => Click(byPosition, 1)));

        var contact = M.ContactInfoDlgConstruct();
        // The string at offset 116 is set before creation and must appear in control 1061.
        M.SetStringText((byte*)contact + 116, "amver@example.org");
        Open(contact);
        Assert.Equal("amver@example.org", Control(contact, 1061).Text);

        var rename = M.RenameFileDlgConstruct();
        M.SetStringText((byte*)rename + 200, "plan.txt");
        Open(rename);
        Type(rename, (1021, "plan-2.txt"));
        Click(rename, 1);
        // OK keeps the old name at offset 200, stores the typed name at 288, and closes the
        // dialog.
        Assert.Equal("plan.txt plan-2.txt", Text(rename, 200) + " " + Text(rename, 288));
        Assert.Null(M.GetWindowRecord(*(int*)((nint)rename + 32)));
    }

    private static void* Holder(string latitude, string longitude, string date, string time, string speed)
    {
        // The holder is one zeroed 8-byte block, and `NewWayPoint` puts the new way point's
        // pointer in its first word. The strings are then written at the way point offsets.
        void* holder = M.calloc(8, 1);
        M.NewWayPoint(holder);
        byte* wayPoint = *(byte**)holder;
        foreach (var (offset, text) in new[] { (32, latitude), (36, longitude), (40, date), (44, time), (20, speed) })
            M.SetStringText(wayPoint + offset, text);
        return holder;
    }

    [Fact]
    public void ReportChecksCountersAndLegDistances()
    {
        // A separate document is created so that resetting its arrival report leaves the running
        // reporter's document unchanged.
        var document = (CAmverReporterDoc*)M.CreateAmverReporterDoc();
        var report = (CAmverReport*)((byte*)document + M.DocumentArrivalReport);
        // A port name at offset 52 of the report's way point makes the report non-empty. The words
        // at 24 and 32 set count B to 2 and the flag to 0.
        M.SetStringText(*(byte**)((byte*)report + 12) + 52, "Halifax");
        *(int*)((byte*)report + 24) = 2;
        *(int*)((byte*)report + 32) = 0;
        Assert.Equal(0, M.IsReportEmpty(report));
        Assert.Equal(0, M.GetReportFlag(report));
        Assert.Equal(2, M.GetReportCountB(report));
        // The reset empties the report, zeroes all three counters and sets the flag back to 1. An
        // empty document then gives 0 from `ComputeReportResult`.
        M.ResetReport(report);
        Assert.Equal(1, M.IsReportEmpty(report));
        Assert.Equal(0, M.GetReportCountB(report) + M.GetReportCountA(report) + M.GetReportCountC(report));
        Assert.Equal(1, M.GetReportFlag(report));
        Assert.Equal(0, M.ComputeReportResult(document));

        double hours, miles;
        var north = (OwnedPointer*)Holder("4500N", "05000W", "2026-12-13", "00:00", "10");
        var south = (OwnedPointer*)Holder("4400N", "05000W", "2026-12-13", "12:00", "");
        // 4500N to 4400N on the same meridian is 1 degree, or 60 miles. 00:00 to 12:00 on the same
        // date is 12 hours.
        Assert.Equal(1, M.ComputeWayPointDistance(document, north, south, &hours, &miles));
        Assert.Equal("60.0 12", miles.ToString("F1") + " " + hours);
        M.EmptyString(*(byte**)south + 40);
        // With the second point's date emptied, the hours come out as the first point's speed
        // against the distance: 60 miles at 10 knots gives 6.0 hours.
        Assert.Equal(1, M.ComputeWayPointDistance(document, north, south, &hours, &miles));
        Assert.Equal("6.0", hours.ToString("F1"));
        // After emptying the first latitude and restoring the date, the miles must come out as
        // 120.0.
        M.EmptyString(*(byte**)north + 32);
        M.SetStringText(*(byte**)south + 40, "2026-12-13");
        Assert.Equal(1, M.ComputeWayPointDistance(document, north, south, &hours, &miles));
        Assert.Equal("120.0", miles.ToString("F1"));
        M.EmptyString(*(byte**)north + 20);
        // With the first point's speed also emptied, the distance call returns 0.
        Assert.Equal(0, M.ComputeWayPointDistance(document, north, south, &hours, &miles));

        // The two points lie either side of 180 degrees, 20 degrees apart going the short way. At
        // 60 miles a degree on the equator, both measures must give 1200.
        double latitude1 = 0, longitude1 = 170, latitude2 = 0, longitude2 = -170;
        Assert.Equal(1200.0, M.RhumbLineDistance(&latitude1, &longitude1, &latitude2, &longitude2), 6);
        Assert.Equal(1200.0, M.GreatCircleDistance(&latitude1, &longitude1, &latitude2, &longitude2), 6);
        latitude1 = latitude2 = 3.727038335139838;
        longitude1 = longitude2 = -63.987654321;
        // Two identical points must give exactly zero, not a small rounding remainder.
        Assert.Equal(0.0, M.GreatCircleDistance(&latitude1, &longitude1, &latitude2, &longitude2));
    }

    [Fact]
    public void ReportReaderTakesTimeGroupMedicalStaffRelaysAndNavigationValues()
    {
        // The reader is a zeroed 228-byte block. Its text fields sit at offsets 4 and 8, and seven
        // flag words start at offset 200.
        var reader = (part004::CImoStandardFormattedReportReader*)M.calloc(228, 1);
        Assert.True(M.IsDateTimeGroup(reader, "131200Z"));
        // A date-time group needs six digits followed by an upper-case Z. Seven digits fail, and
        // so do four digits with a lower-case z.
        Assert.False(M.IsDateTimeGroup(reader, "1312000Z"));
        Assert.False(M.IsDateTimeGroup(reader, "1312z"));
        M.ReadDateTimeGroup(reader, new[] { "B", "131200Z" });
        M.ReadSpeed(reader, new[] { "F", "145" });
        // A "B" line with no value leaves the time read earlier in place.
        M.ReadDateTimeGroup(reader, new[] { "B" });
        Assert.Equal("131200 145", Text(reader, 4) + " " + Text(reader, 8));
        *(int*)((byte*)reader + 200) = 1;
        M.ReadMedicalStaff(reader, new[] { "V", "", "NURSE", "PA", "DENTIST" });
        M.ReadRelays(reader, new[] { "Y", "AMVER", "JASREP" });
        var flags = new int[7];
        for (int i = 0; i < 7; i++)
            flags[i] = *(int*)((byte*)reader + 200 + i * 4);
        Assert.Equal(new[] { 0, 0, 1, 1, 0, 1, 1 }, flags);
    }

    [Fact]
    public void PrintLayoutFindsTemplateObjectsScalesToThePrinterAndTurnsAPictureIntoADib()
    {
        int printer = M.CreateDCA(null, null, null, null);
        // Device-caps index 88 is the horizontal pixels per inch. The test printer gives 600, so
        // 1.25 inches is 750 pixels and 12 points is 12/72 of 600, which is 100.
        M.PixelsPerInch = M.GetDeviceCaps(printer, 88);
        Assert.Equal(750, M.InchesToPixels(1.25));
        Assert.Equal(100, M.PointsToPixels(12));
        var rect = stackalloc double[] { 0.5, 1.0, 2.0, 0.0009 };
        M.ScaleRectToDevice((part004::CDoubleRect*)rect);
        // Each side is multiplied by 600. The height 0.0009 × 600 = 0.54 comes out as 1.0, so a
        // tiny non-zero side does not collapse to zero.
        Assert.Equal(new[] { 300.0, 600.0, 1200.0, 1.0 }, new[] { rect[0], rect[1], rect[2], rect[3] });
        var dc = stackalloc int[] { 0, printer, printer, 0 };
        var box = stackalloc int[] { 0, 0, 600, 600 };
        M.AdjustRectToDevice((part004::DeviceContext*)dc, (part004::CRect*)box);
        // The 600-pixel square keeps its size but is moved 150 pixels up and left on the printer.
        Assert.Equal(new[] { -150, -150, 450, 450 }, new[] { box[0], box[1], box[2], box[3] });

        byte* generator = (byte*)M.calloc(40, 1), container = (byte*)M.calloc(28, 1), field = (byte*)M.calloc(208, 1);
        *(int*)(container + 4) = 1;
        M.SetStringText(field + 4, "ShipName");
        *(int*)(field + 192) = 42;
        M.ObArraySetAtGrow((part004::CObArray*)(container + 8), 0, (part004::CObject*)field);
        M.InsertContainer((part004::CContainerArray*)(generator + 8), 0, (part004::CContainer*)container);
        Assert.Equal(1, M.GetPageCount((part004::CReportGenerator*)generator));
        var name = stackalloc int[1];
        M.SetStringText(name, "ShipName");
        Assert.Equal(42, M.GetTemplateHeight((part004::CReportGenerator*)generator, (part004::ATL.CStringT*)name, 1));
        // Looking up "ShipName" finds height 42 on page 1. On page 2 nothing matches and the
        // result is 0.
        Assert.Equal(0, M.GetTemplateHeight((part004::CReportGenerator*)generator, (part004::ATL.CStringT*)name, 2));

        // A 3×2, 24-bit bitmap has 9 bytes of pixels per row, padded to 10. So the source's top
        // row starts at 1 and its bottom row at 11.
        var bits = stackalloc byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 0, 11, 12, 13, 14, 15, 16, 17, 18, 19, 0 };
        int bitmap = M.CreateBitmap(3, 2, 1, 24, bits);
        byte* picture = (byte*)M.calloc(208, 1);
        M.SetPictureBitmap((part004::CDrawPicture*)picture, (part004::HBITMAP__*)bitmap);
        byte* dib = (byte*)M.GlobalLock(*(int*)(picture + 204));
        // The device-independent copy has a 40-byte header, width 3, height 2, 24 bits per pixel
        // and a 24-byte image, which is two rows of 9 bytes padded to 12. Rows are stored bottom
        // up, so byte 40 is the source's bottom row (11) and byte 52 its top row (1).
        Assert.Equal("40 3 2 24 24 11 1", $"{*(int*)dib} {*(int*)(dib + 4)} {*(int*)(dib + 8)} {*(ushort*)(dib + 14)} {*(int*)(dib + 20)} {dib[40]} {dib[52]}");
        M.SetPictureBitmap((part004::CDrawPicture*)picture, null);
        // Setting a null bitmap frees the stored DIB handle at offset 204 and zeroes it. The
        // second null call checks that an already-empty picture is accepted.
        Assert.Equal(0, *(int*)(picture + 204));
        M.SetPictureBitmap((part004::CDrawPicture*)picture, null);
    }

    private static part004::CSharedMemory* SharedMemory(string name)
    {
        // Lays out a shared-memory object by hand: handle at 12 set to -1, size 64 at 20, name at
        // 28 and a mutex handle at 48. The results are read from offset 16 (view pointer), 36
        // (mapped flag) and 40 (last error).
        byte* memory = (byte*)M.calloc(52, 1);
        *(int*)(memory + 12) = -1;
        *(int*)(memory + 20) = 64;
        M.SetStringText(memory + 28, name);
        var mutexName = stackalloc sbyte[] { (sbyte)'m', 0 };
        *(int*)(memory + 48) = (int)M.CreateMutexA(null, 0, mutexName);
        return (part004::CSharedMemory*)memory;
    }

    [Fact]
    public void SharedMemoryIsCreatedOpenedReadOnlyByASecondObjectAndClosed()
    {
        var writer = SharedMemory("AmverPositions");
        var reader = SharedMemory("AmverPositions");
        M.CreateMapping(writer, 0);
        Assert.Equal(1, *(int*)((byte*)writer + 36));
        *(long*)*(int*)((byte*)writer + 16) = 4530063350L;
        M.OpenMapping(reader, 1);
        Assert.Equal("1 0 4530063350", $"{*(int*)((byte*)reader + 36)} {*(int*)((byte*)reader + 40)} {*(long*)*(int*)((byte*)reader + 16)}");
        M.CloseMapping(reader);
        M.CloseMapping(writer);
        // Closing clears the view pointer to 0 and puts -1 back in the handle word.
        Assert.Equal("0 -1", $"{*(int*)((byte*)writer + 16)} {*(int*)((byte*)writer + 12)}");

        var missing = SharedMemory("AmverNoSuchMapping");
        M.OpenMapping(missing, 1);
        // Opening a name nobody has created leaves nothing mapped and keeps the system's
        // file-not-found error, 2.
        Assert.Equal("0 2", $"{*(int*)((byte*)missing + 36)} {*(int*)((byte*)missing + 40)}");
        var readOnly = SharedMemory("AmverReadOnly");
        M.CreateMapping(readOnly, 1);
        Assert.Equal(1, *(int*)((byte*)readOnly + 36));
        // A writable view of it can't be had: the error is kept and the handle closed once.
        var writable = SharedMemory("AmverReadOnly");
        M.OpenMapping(writable, 0);
        Assert.Equal("0 -1", $"{*(int*)((byte*)writable + 36)} {*(int*)((byte*)writable + 12)}");
        Assert.NotEqual(0, *(int*)((byte*)writable + 40));
        // Opened for reading it gives a view; made again for writing, its view fails and the
        // handle is closed once.
        var reading = SharedMemory("AmverReadOnly");
        M.OpenMapping(reading, 1);
        var creating = SharedMemory("AmverReadOnly");
        M.CreateMapping(creating, 0);
        // Read access works on the read-only mapping. Creating it again for writing fails to get a
        // view, leaves nothing mapped and puts the handle back to -1.
        Assert.Equal("1 0 -1", $"{*(int*)((byte*)reading + 36)} {*(int*)((byte*)creating + 36)} {*(int*)((byte*)creating + 12)}");
    }
}
