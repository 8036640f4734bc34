using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>What the tests share: a program of the suite run as the README runs it, and
/// what an action prints to standard error.</summary>
internal static class ProgramRun
{
    /// <summary>Its standard input ends at once, so it opens its main frame, prints that one line
    /// and ends with 0.</summary>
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

    /// <summary>What an action prints to standard error (message boxes, opened windows).</summary>
    internal static string ErrorOutput(Action action)
    {
        var error = new StringWriter();
        TextWriter old = Console.Error;
        Console.SetError(error);
        try { action(); } finally { Console.SetError(old); }
        return error.ToString().Trim();
    }
}
