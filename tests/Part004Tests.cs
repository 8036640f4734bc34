extern alias part004;
using System;
using System.Diagnostics;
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
    private static CAmverReporterApp* s_app;

    private static CAmverReporterDoc* Document
    {
        get
        {
            if (s_app == null)
            {
                s_app = M.StartReporter(s_folder);
                M.InvokeBaseApplication(s_app);
            }
            return M.ReporterDocument;
        }
    }

    private static byte* Field(int offset) => (byte*)Document + offset;

    private static CWayPoint* WayPoint(int holder) => *(CWayPoint**)Field(holder);

    private static string Text(void* p, int offset) => M.GetStringText((byte*)p + offset);

    private static part004::WindowRecord Control(void* dialog, int id) => M.GetWindowRecord(M.GetDlgItem(*(int*)((nint)dialog + 32), id));

    private static void Type(void* dialog, params (int id, string text)[] fields)
    {
        foreach (var (id, text) in fields)
            Control(dialog, id).Text = text;
    }

    private static void Click(void* dialog, int id, uint code = 0) => M.SendMessageA(*(int*)((nint)dialog + 32), 273u, (uint)id | code << 16, 0);

    private static string ErrorOutput(Action action)
    {
        var error = new StringWriter();
        TextWriter old = Console.Error;
        Console.SetError(error);
        try { action(); } finally { Console.SetError(old); }
        return error.ToString().Trim();
    }

    private static T* Open<T>(T* dialog) where T : unmanaged
    {
        M.DialogCreate((CDialog*)dialog, null, null);
        return dialog;
    }

    [Fact]
    public void ProgramOpensItsFrameAndEndsWhenInputEnds()
    {
        string folder = s_folder + "-run";
        var start = new ProcessStartInfo("/opt/mono32/bin/mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "004_ATL.exe")}\" \"{folder}\"")
        { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true };
        using (Process program = Process.Start(start))
        {
            program.StandardInput.Close();
            string error = program.StandardError.ReadToEnd();
            Assert.True(program.WaitForExit(20000));
            Assert.Equal(0, program.ExitCode);
            Assert.Equal("window: CMainFrame \"AMVER Reporter\"", error.Trim());
        }
        Assert.True(File.Exists(Path.Combine(folder, "Ports.db")));
    }

    [Fact]
    public void StartMakesFrameWithStatusBarViewAndAnEmptyDocument()
    {
        CAmverReporterDoc* document = Document;
        int frame = M.GetMainWindow();
        Assert.Equal((nint)s_app, (nint)M.AfxGetApp());
        Assert.Equal("Ready", M.GetWindowRecord(M.FindChildWindow(frame, 59393)).Text);
        byte* view = (byte*)M.GetWindowRecord(M.FindChildWindow(frame, 59648)).Object;
        Assert.Equal((nint)document, *(nint*)(view + 84));
        Assert.Equal(1, M.IsReportEmpty((CAmverReport*)Field(M.DocumentArrivalReport)));
        Assert.Equal(1, M.dnc((CSailingPlan*)Field(M.DocumentSailingPlan)));
        Assert.Equal(1u, M.duk(WayPoint(M.DocumentPositionReport + 12)));
    }
}
