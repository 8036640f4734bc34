/*
 * Tests the dialog and runtime parts through Module1's flat functions, aliased M, on native
 * objects built in zeroed heap blocks whose fields are reached by byte offset. Each dialog is
 * constructed and created with no parent. Its controls are then inspected as window records,
 * fetched by id through GetDlgItem on the int at the dialog's offset 32. UpdateData with 1 copies
 * control text back into members. Other tests cover the order of the at-exit list, a vtable
 * swapped to add validation, the filling of the remote-command combos, and a serial reader thread
 * stopped by a flag.
 */
extern alias part002;
using System;
using System.Threading;
using Xunit;
using M = part002::Module1;
using CDialog = part002::CDialog;
using CWnd = part002::CWnd;
using CDataExchange = part002::CDataExchange;
using CPasswordDlg = part002::CPasswordDlg;

public unsafe class Part002Tests
{
    /// <summary>
    /// Static, so both registered functions append to the same text and their order can be checked.
    /// </summary>
    private static string s_exitOrder = "";

    private static void FirstAtExit() => s_exitOrder += "first;";

    private static void SecondAtExit() => s_exitOrder += "second;";

    private static void* Zeroed(uint size)
    {
        byte* p = (byte*)M.@new(size);
        for (uint i = 0; i < size; i++) p[i] = 0;
        return p;
    }

    /// <summary>
    /// Fills string slots every 4 bytes from 'from' to 'to', each with the prefix plus its offset;
    /// for example, offset 40 with prefix 'P' gets 'P40'.
    /// </summary>
    private static void* Strings(uint size, int from, int to, string prefix)
    {
        byte* p = (byte*)Zeroed(size);
        for (int offset = from; offset <= to; offset += 4) M.SetStringText(p + offset, prefix + offset);
        return p;
    }

    private static part002::WindowRecord Control(void* dialog, int id) => M.GetWindowRecord(M.GetDlgItem(*(int*)((nint)dialog + 32), id));

    private static part002::CCalibrationCoefficientsDlg* Calibration(void* primary, void* secondary, int readOnly)
    {
        // The int at 2472 is the read-only switch; it is set before DialogCreate because creation
        // is where it takes effect on the controls.
        var dialog = (part002::CCalibrationCoefficientsDlg*)Zeroed(2600);
        M.CalibrationCoefficientsDlgConstruct(dialog, (part002::PrimaryCoefficients*)primary, (part002::SecondaryCoefficients*)secondary);
        *(int*)((nint)dialog + 2472) = readOnly;
        M.DialogCreate((CDialog*)dialog, 0u, null);
        return dialog;
    }

    [Fact]
    public void StartupRunsAtExitFunctionsOnceLastFirst()
    {
        // The initializer runs first so that registering finds the domain's list set up and
        // returns 0.
        M.ModuleInitializer();
        Assert.True(M.InitializationCompleted);
        Assert.Equal(0, M._atexit_m_appdomain(&FirstAtExit));
        Assert.Equal(0, M._atexit_m_appdomain(&SecondAtExit));
        // What the domain's unload event (or the process's end) calls, once or more.
        M.OnDomainUnload(null, EventArgs.Empty);
        // The second call finds the list already run, so each function appears once, the last
        // registered first.
        M.OnDomainUnload(null, EventArgs.Empty);
        Assert.Equal("second;first;", s_exitOrder);
    }

    [Fact]
    public void CalibrationShowsObjectsCopiesEditBackAndLocksInReadOnlyMode()
    {
        void* primary = Strings(72, 12, 68, "P"), secondary = Strings(48, 12, 44, "S");
        var dialog = Calibration(primary, secondary, 0);
        // Control 1012 shows the primary slot at offset 40, and 1052 the secondary slot at offset
        // 44.
        Assert.Equal("P40", Control(dialog, 1012).Text);
        Assert.Equal("S44", Control(dialog, 1052).Text);
        Assert.False(Control(dialog, 1012).ReadOnly);
        // Text typed into control 1025 reaches the primary slot at offset 12 only after both
        // UpdateData and CopyPrimaryCoefficients.
        Control(dialog, 1025).Text = "4.2e-4";
        Assert.Equal(1, M.UpdateData((CWnd*)dialog, 1));
        M.CopyPrimaryCoefficients(dialog);
        Assert.Equal("4.2e-4", M.GetStringText((byte*)primary + 12));
        M.CalibrationCoefficientsDlgDestruct(dialog);

        var locked = Calibration(primary, secondary, 1);
        // With the switch set, each listed control must be read-only; the message names any
        // control that isn't.
        foreach (int id in new[] { 1012, 1025, 1021, 1023, 1030, 1031, 1032, 1033, 1034, 1035, 1039, 1026, 1027, 1029, 1028, 1041, 1042, 1043, 1036, 1037, 1040, 1038, 1051, 1052, 1046, 1047, 1048, 1049 })
            Assert.True(Control(locked, id).ReadOnly, "control " + id);
        M.CalibrationCoefficientsDlgDestruct(locked);
    }

    [Fact]
    public void PasswordTypedReachesMember()
    {
        var dialog = (CPasswordDlg*)Zeroed(120);
        M.PasswordDlgConstruct(dialog);
        M.DialogCreate((CDialog*)dialog, 0u, null);
        // Text typed into control 1082 lands in the string slot at offset 116.
        Control(dialog, 1082).Text = "s3cret";
        Assert.Equal(1, M.UpdateData((CWnd*)dialog, 1));
        Assert.Equal("s3cret", M.GetStringText((byte*)dialog + 116));
        M.PasswordDlgDestruct(dialog);
    }

    /// <summary>
    /// Replacement exchange: the normal exchange, then a limit of 4 characters on the slot at 116.
    /// </summary>
    private static void PasswordWithMaxChars(CPasswordDlg* c, CDataExchange* pDX)
    {
        M.PasswordDlgDoDataExchange(c, pDX);
        M.DDV_MaxChars(pDX, (byte*)c + 116, 4);
    }

    [Fact]
    public void MaxCharsFailureReportsAndFailsExchange()
    {
        var dialog = (CPasswordDlg*)Zeroed(120);
        M.PasswordDlgConstruct(dialog);
        *(void***)dialog = M.NewVtable((delegate*<CPasswordDlg*, CDataExchange*, void>)&PasswordWithMaxChars, (delegate*<CDialog*, int>)&M.DialogOnInitDialog);
        M.DialogCreate((CDialog*)dialog, 0u, null);
        Control(dialog, 1082).Text = "toolong";
        // 'toolong' has 7 characters, over the limit of 4, so UpdateData returns 0 and the message
        // written to error output is captured.
        string error = ProgramRun.ErrorOutput(() => Assert.Equal(0, M.UpdateData((CWnd*)dialog, 1)));
        Assert.Equal("Please enter no more than 4 characters.", error);
        M.PasswordDlgDestruct(dialog);
    }

    [Fact]
    public void RemoteCommandCombosHoldCommandsWithCurrentSelected()
    {
        string[] names = { "STATUS", "START", "STOP", "RESET", "REPORT", "SLEEP", "WAKE" };
        // The string array is laid out by hand: its element pointer at offset 4, its count at 8,
        // and seven names in 4-byte slots.
        var commands = (part002::CStringArray*)Zeroed(20);
        void* data = Zeroed((uint)names.Length * 4);
        for (int i = 0; i < names.Length; i++) M.SetStringText((byte*)data + i * 4, names[i]);
        *(void**)((nint)commands + 4) = data;
        *(int*)((nint)commands + 8) = names.Length;
        var dialog = (part002::CRemoteCommandSettingsDlg*)Zeroed(736);
        M.RemoteCommandSettingsDlgConstruct(dialog, commands);
        M.DialogCreate((CDialog*)dialog, 0u, null);
        // Six combos sit 84 bytes apart from offset 120, each with its window id at its own offset
        // 32; combo k lists all names with name k selected.
        for (int k = 0; k < 6; k++)
        {
            var combo = M.GetWindowRecord(*(int*)((nint)dialog + 120 + k * 84 + 32));
            Assert.Equal(names, combo.Items);
            Assert.Equal(k, combo.Selection);
        }
        M.RemoteCommandSettingsDlgDestruct(dialog);
    }

    [Fact]
    public void ReaderThreadReadsInstrumentUntilStopped()
    {
        using (var pty = new Pty())
        {
            IntPtr path = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(pty.Path);
            var reader = (part002::CReadTsgSerialPortThread*)Zeroed(16);
            M.ReadTsgSerialPortThreadConstruct(reader, M.CreateFileA((sbyte*)path, 0xC0000000u, 0u, null, 3u, 0u, null));
            var thread = new Thread(() => M.ThreadFunc((void*)reader));
            thread.Start();
            pty.Write("$TSG,12.431,35.102\r\n");
            // Waits up to about three seconds (300 × 10 ms) for the text slot at offset 12 to
            // fill.
            for (int i = 0; i < 300 && M.GetStringText((byte*)reader + 12) == ""; i++) Thread.Sleep(10);
            // The device's bytes come as sent (raw), the carriage return too.
            Assert.Equal("$TSG,12.431,35.102\r\n", M.GetStringText((byte*)reader + 12));
            // The thread keeps running after the read; setting the int at offset 4 stops it, and
            // it must end within two seconds.
            Assert.True(thread.IsAlive);
            *(int*)((nint)reader + 4) = 1;
            Assert.True(thread.Join(2000));
            M.ReadTsgSerialPortThreadDestruct(reader);
        }
    }
}
