using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>A program of the suite run as the README runs it: its standard input ends at once, so
/// it opens its main frame, prints that one line and ends with 0.</summary>
internal static class ProgramRun
{
    internal static void OpensItsFrameAndEndsWhenInputEnds(string exe, string arguments, string title)
    {
        var start = new ProcessStartInfo("/opt/mono32/bin/mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe)}\" {arguments}")
        { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true };
        using (Process program = Process.Start(start))
        {
            program.StandardInput.Close();
            string error = program.StandardError.ReadToEnd();
            Assert.True(program.WaitForExit(20000));
            Assert.Equal(0, program.ExitCode);
            Assert.Equal($"window: CMainFrame \"{title}\"", error.Trim());
        }
    }
}
