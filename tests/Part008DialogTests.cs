extern alias part008;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using M = part008::Module1;
using CDialog = part008::CDialog;
using CArchive = part008::CArchive;
using CStringArray = part008::CStringArray;
using dy = part008::dy;
using PlanElement = part008::CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT;

/// <summary>
/// The XBT recorder, started in this process as its Main starts it (module start-up, app,
/// InitInstance) once for all the tests, its databases in a new folder; the real program's start
/// and end run in a child process. Its dialogs go through the windowless stand-in: each is made
/// by its constructor, opened, typed into and closed by its buttons' commands; the position
/// plans go through an archive to a file and back.
/// </summary>
public unsafe class Part008DialogTests
{
    private static readonly string s_folder = Path.Combine(Path.GetTempPath(), "part008-start-" + Guid.NewGuid().ToString("N"));
    private static part008::CXbtDataRecorderApp* s_app;

    private static part008::CXbtDataRecorderApp* App
    {
        get
        {
            if (s_app == null)
            {
                s_app = M.StartRecorder();
                Assert.Equal(1, M.RecorderInitInstance(s_app, s_folder));
            }
            return s_app;
        }
    }

    [Fact]
    public void ProgramOpensItsFrameAndEndsWhenInputEnds()
    {
        string folder = s_folder + "-run";
        var start = new ProcessStartInfo("/opt/mono32/bin/mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "008_XbtDataRecorder.exe")}\" \"{folder}\"")
        { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true };
        using (Process program = Process.Start(start))
        {
            program.StandardInput.Close();
            string error = program.StandardError.ReadToEnd();
            Assert.True(program.WaitForExit(20000));
            Assert.Equal(0, program.ExitCode);
            Assert.Equal("window: CMainFrame \"XBT Data Recorder\"", error.Trim());
        }
        Assert.True(File.Exists(Path.Combine(folder, "XbtAdmin.db")));
        Assert.True(File.Exists(Path.Combine(folder, "CruiseReport.db")));
    }

    [Fact]
    public void StartMakesFrameStatusBarDocumentAndViewWhoseTimerTicks()
    {
        Assert.Equal((nint)App, (nint)M.AfxGetApp());
        int frame = M.GetMainWindow();
        Assert.EndsWith(" UTC", M.GetWindowRecord(M.FindChildWindow(frame, 59393)).Text);
        int view = M.FindChildWindow(frame, 59648);
        byte* document = *(byte**)((byte*)M.GetWindowRecord(view).Object + 84);
        Assert.True(M.CSQLiteDataProvider_IsTableExists(*(part008::CSQLiteDataProvider**)((byte*)App + 256), "Admin"));
        int noData = *(int*)(document + 2272);
        for (int tick = 0; tick < 300; tick++)
            M.SendMessageA(view, 275u, 1u, 0);
        Assert.Equal(noData, *(int*)(document + 2272));
        M.SendMessageA(view, 275u, 1u, 0);
        Assert.Equal(noData + 1, *(int*)(document + 2272));
    }
    private static part008::WindowRecord Control(void* dialog, int id) => M.GetWindowRecord(M.GetDlgItem(*(int*)((nint)dialog + 32), id));

    private static void Type(void* dialog, params (int id, string text)[] fields)
    {
        foreach (var (id, text) in fields)
            Control(dialog, id).Text = text;
    }

    private static void Click(void* dialog, int id, uint code = 0) => M.SendMessageA(*(int*)((nint)dialog + 32), 273u, (uint)id | code << 16, 0);

    private static T* Open<T>(T* dialog) where T : unmanaged
    {
        Assert.Equal(1, M.DialogCreate((CDialog*)dialog, null, null));
        return dialog;
    }

    private static bool IsOpen(void* dialog) => *(int*)((nint)dialog + 32) != 0;

    private static string Text(void* p, int offset) => M.GetStringText((byte*)p + offset);

    /// <summary>An archive as the stand-in reads it: the stream's GCHandle at 0, loading in bit 0 of 24.</summary>
    private static CArchive* Archive(Stream stream, bool loading)
    {
        var ar = (CArchive*)M.calloc(1u, 32u);
        *(IntPtr*)ar = GCHandle.ToIntPtr(GCHandle.Alloc(stream));
        *(int*)((nint)ar + 24) = loading ? 1 : 0;
        return ar;
    }

    private static string ErrorOutput(Action action)
    {
        var error = new StringWriter();
        TextWriter old = Console.Error;
        Console.SetError(error);
        try { action(); } finally { Console.SetError(old); }
        return error.ToString().Trim();
    }

    [Fact]
    public void DropNotesAreClearedAndKeptOnOk()
    {
        var dialog = Open(M.NewAddDropNotesDlg());
        Type(dialog, (1088, "wire broke"));
        Click(dialog, 1366);
        Assert.Equal("", Control(dialog, 1088).Text);
        Type(dialog, (1088, "fine drop"));
        Click(dialog, 1);
        Assert.False(IsOpen(dialog));
        Assert.Equal("fine drop", M.GetStringText(&dialog->mstrNotes));
    }

    [Fact]
    public void AdministrationClearsTheModemNumberWhenManualLaunchIsUnticked()
    {
        var dialog = Open(M.NewAdministrationDlg());
        Type(dialog, (1012, "5551234"));
        Control(dialog, 1056).Check = 1;
        M.UpdateData((part008::CWnd*)dialog, 1);
        Click(dialog, 1056);
        Assert.Equal("5551234", Control(dialog, 1012).Text);
        Control(dialog, 1056).Check = 0;
        M.UpdateData((part008::CWnd*)dialog, 1);
        Click(dialog, 1056);
        Assert.Equal("", Control(dialog, 1012).Text);
        Type(dialog, (1019, "12345"));
        Assert.Equal("Please enter no more than 4 characters.", ErrorOutput(() => Click(dialog, 1)));
        Assert.True(IsOpen(dialog));
    }

    [Fact]
    public void LatitudeStepClosesOnlyWhenComplete()
    {
        var dialog = Open(M.NewPositionDropPlanLatitudeDlg());
        Type(dialog, (1066, "45"), (1067, "30.50"));
        Click(dialog, 1);
        Assert.True(IsOpen(dialog));
        Type(dialog, (1068, "N"), (1204, "first leg"));
        Click(dialog, 1);
        Assert.False(IsOpen(dialog));
        Assert.Equal("45 30.50 N first leg", $"{Text(dialog, 200)} {Text(dialog, 288)} {Text(dialog, 376)} {Text(dialog, 464)}");
    }

    [Fact]
    public void PositionPlansAreSavedAndLoaded()
    {
        string file = Path.GetTempFileName();
        var plan = (dy*)M.calloc(1u, 20u);
        var steps = (CStringArray*)M.calloc(1u, 20u);
        var element = (PlanElement*)M.calloc(1u, 16u);
        string[] texts = { "45", "30.50", "N", "first leg" };
        for (int i = 0; i < 4; i++)
            M.SetStringText((byte*)element + i * 4, texts[i]);
        M.hyr(plan, 0, element);
        M.hyr(plan, 1, element);
        var step = (int*)M.calloc(1u, 4u);
        M.SetStringText(step, "+0.5");
        M.ibx(steps, (part008::ATL.bh*)step);
        using (var stream = File.Create(file))
        {
            CArchive* ar = Archive(stream, false);
            M.hyi(plan, ar);
            M.ibz(steps, ar);
        }
        var loadedPlan = (dy*)M.calloc(1u, 20u);
        var loadedSteps = (CStringArray*)M.calloc(1u, 20u);
        using (var stream = File.OpenRead(file))
        {
            CArchive* ar = Archive(stream, true);
            M.hyi(loadedPlan, ar);
            M.ibz(loadedSteps, ar);
        }
        Assert.Equal(2, *(int*)((nint)loadedPlan + 8));
        Assert.Equal("first leg", Text((void*)*(int*)((nint)loadedPlan + 4), 16 + 12));
        Assert.Equal("+0.5", Text((void*)*(int*)((nint)loadedSteps + 4), 0));
        File.WriteAllBytes(file, new byte[] { 2, 0, 2, (byte)'4' });
        using (var stream = File.OpenRead(file))
        {
            CArchive* ar = Archive(stream, true);
            Assert.Equal(3, Assert.Throws<part008::ArchiveException>(() => M.hyi(loadedPlan, ar)).Cause);
        }
        File.Delete(file);
    }
}
