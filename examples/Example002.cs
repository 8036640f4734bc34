/*
 * Drives part002 from outside. It runs the module start-up with an at-exit function registered,
 * then builds three dialogs on zeroed native blocks. Each dialog is created, edited through its
 * controls' window records and read back with UpdateData. Last, the serial reader thread reads a
 * pseudo-terminal. Each dialog's window handle sits at +32, and Control finds a child by its id
 * through that handle. Every dialog is destructed before the next is made, and the reader is
 * stopped by its flag before it is destructed.
 */
extern alias part002;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using M = part002::Module1;
using CalibrationDlg = part002::CCalibrationCoefficientsDlg;
using PasswordDlg = part002::CPasswordDlg;
using RemoteCommandDlg = part002::CRemoteCommandSettingsDlg;
using ReaderThread = part002::CReadTsgSerialPortThread;

/// <summary>
/// 002: the module start-up, the TSG logger's three dialogs as their owner drives them, and the
/// serial reader thread reading a pseudo-terminal that stands in for the instrument.
/// </summary>
static class Example002
{
    static void AtExit() => Console.WriteLine("1. at-exit function ran at shutdown");

    static unsafe void* Zeroed(uint size)
    {
        byte* p = (byte*)M.@new(size);
        for (uint i = 0; i < size; i++) p[i] = 0;
        return p;
    }

    static unsafe part002::WindowRecord Control(void* dialog, int id) => M.GetWindowRecord(M.GetDlgItem(*(int*)((nint)dialog + 32), id));

    public static unsafe int Run(string[] args)
    {
        // 1. The program's start runs the module start-up; the at-exit function runs when it ends.
        M.ModuleInitializer();
        Console.WriteLine("1. module start-up completed: " + M.InitializationCompleted);
        M._atexit_m_appdomain(&AtExit);

        // 2. Calibration coefficients: shown from two objects, one field edited and copied back.
        void* primary = Zeroed(72), secondary = Zeroed(48);
        // Each string names its own offset, "P12" to "P68" and "S12" to "S44", so a control's text
        // shows which coefficient it was filled from.
        for (int offset = 12; offset <= 68; offset += 4) M.SetStringText((byte*)primary + offset, "P" + offset);
        for (int offset = 12; offset <= 44; offset += 4) M.SetStringText((byte*)secondary + offset, "S" + offset);
        var calibration = (CalibrationDlg*)Zeroed(2600);
        M.CalibrationCoefficientsDlgConstruct(calibration, (part002::PrimaryCoefficients*)primary, (part002::SecondaryCoefficients*)secondary);
        M.DialogCreate((part002::CDialog*)calibration, 0u, null);
        Console.WriteLine("2. control 1025 shows " + Control(calibration, 1025).Text + ", control 1036 shows " + Control(calibration, 1036).Text);
        Control(calibration, 1025).Text = "4.2e-4";
        // The edit reaches the dialog's member only through UpdateData with 1 (controls to
        // members); CopyPrimaryCoefficients then writes the members back into the primary object,
        // read here at offset 12.
        M.UpdateData((part002::CWnd*)calibration, 1);
        M.CopyPrimaryCoefficients(calibration);
        Console.WriteLine("2. after the edit the primary object holds " + M.GetStringText((byte*)primary + 12));
        M.CalibrationCoefficientsDlgDestruct(calibration);

        var readOnly = (CalibrationDlg*)Zeroed(2600);
        M.CalibrationCoefficientsDlgConstruct(readOnly, (part002::PrimaryCoefficients*)primary, (part002::SecondaryCoefficients*)secondary);
        *(int*)((nint)readOnly + 2472) = 1;
        // The flag at 2472 is set before the dialog is created; the loop below then reads each
        // field's window record.
        M.DialogCreate((part002::CDialog*)readOnly, 0u, null);
        int count = 0;
        // Fields are 84-byte controls from offset 116, each with its window handle at +32; offsets
        // 116 to 2384 give (2468 - 116) / 84 = 28 of them.
        for (int offset = 116; offset < 2468; offset += 84)
            if (M.GetWindowRecord(*(int*)((nint)readOnly + offset + 32)).ReadOnly) count++;
        Console.WriteLine("2. read-only mode: " + count + " of 28 fields read-only");
        M.CalibrationCoefficientsDlgDestruct(readOnly);

        // 3. Password: what is typed into the control reaches the member.
        var password = (PasswordDlg*)Zeroed(120);
        M.PasswordDlgConstruct(password);
        M.DialogCreate((part002::CDialog*)password, 0u, null);
        Control(password, 1082).Text = "s3cret";
        M.UpdateData((part002::CWnd*)password, 1);
        // The member string at 116 is read, not the control, to show UpdateData carried the text
        // over.
        Console.WriteLine("3. password member holds " + M.GetStringText((byte*)password + 116));
        M.PasswordDlgDestruct(password);

        // 4. Remote command settings: the combos offer the owner's commands, the current ones selected.
        string[] names = { "STATUS", "START", "STOP", "RESET", "REPORT", "SLEEP", "WAKE" };
        var commands = (part002::CStringArray*)Zeroed(20);
        // The buffer holds one 4-byte string slot per name; its pointer goes at +4 and the count,
        // 7, at +8 of the 20-byte array block.
        void* data = Zeroed((uint)names.Length * 4);
        for (int i = 0; i < names.Length; i++) M.SetStringText((byte*)data + i * 4, names[i]);
        *(void**)((nint)commands + 4) = data;
        *(int*)((nint)commands + 8) = names.Length;
        var remote = (RemoteCommandDlg*)Zeroed(736);
        M.RemoteCommandSettingsDlgConstruct(remote, commands);
        M.DialogCreate((part002::CDialog*)remote, 0u, null);
        // Six combos, 84 bytes apart from 120 to 540; each one's Selection indexes its Items.
        for (int offset = 120; offset <= 540; offset += 84)
        {
            var combo = M.GetWindowRecord(*(int*)((nint)remote + offset + 32));
            Console.WriteLine("4. combo at " + offset + ": " + combo.Items.Count + " commands, selected " + combo.Items[combo.Selection]);
        }
        M.RemoteCommandSettingsDlgDestruct(remote);

        // 5. The TSG reader thread reads the pseudo-terminal until its stop flag is set.
        using (var pty = new Pty())
        {
            IntPtr path = Marshal.StringToHGlobalAnsi(pty.Path);
            var reader = (ReaderThread*)Zeroed(16);
            // 0xC0000000 asks for read and write access, 3 opens only an existing terminal, and
            // share mode 0 keeps it exclusive.
            M.ReadTsgSerialPortThreadConstruct(reader, M.CreateFileA((sbyte*)path, 0xC0000000u, 0u, null, 3u, 0u, null));
            var thread = new Thread(() => M.ThreadFunc((void*)reader));
            thread.Start();
            pty.Write("$TSG,12.431,35.102,4.215\n");
            // Waits at most 200 x 10 ms, about 2 s, for the thread to leave text in its string at
            // +12.
            for (int i = 0; i < 200 && M.GetStringText((byte*)reader + 12) == ""; i++) Thread.Sleep(10);
            *(int*)((nint)reader + 4) = 1;
            Console.WriteLine("5. reader thread read " + M.GetStringText((byte*)reader + 12).TrimEnd() + " from " + pty.Path);
            // Join waits up to 2000 ms after the flag at +4 is set and prints false if the thread
            // is still running.
            Console.WriteLine("5. stopped after its flag was set: " + thread.Join(2000));
            M.ReadTsgSerialPortThreadDestruct(reader);
        }
        return 0;
    }
}
