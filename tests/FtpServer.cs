/*
 * Starts ftpserver.py under python3 from the test output folder, on a free loopback port, serving
 * a fresh temporary folder, and waits until it accepts connections; Dispose kills the process and
 * deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// A real FTP server (Debian's pyftpdlib) on 127.0.0.1 and a free port, serving a new folder.
/// </summary>
public sealed class FtpServer : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
    public readonly int Port;
    private readonly Process m_process;

    public FtpServer()
    {
        Directory.CreateDirectory(Root);
        // Binding port 0 lets the system pick a free port, which is then released for the server
        // to take.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        m_process = Process.Start(new ProcessStartInfo("/usr/bin/python3",
            $"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ftpserver.py")} {Port} {Root}")
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
        // Error output is read asynchronously and dropped, so it keeps being drained while the
        // server runs.
        m_process.ErrorDataReceived += (s, e) => { };
        m_process.BeginErrorReadLine();
        // Tries up to 100 connections 100 ms apart, about ten seconds in all, and returns at the
        // first that succeeds.
        for (int i = 0; i < 100; i++)
        {
            try { using (new TcpClient("127.0.0.1", Port)) return; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        throw new InvalidOperationException("FTP server did not start");
    }

    public string Url(string name) => $"ftp://127.0.0.1:{Port}/{name}";

    public void Dispose()
    {
        // Kill throws InvalidOperationException if the process has already ended; that is ignored
        // so the folder is still removed.
        try { m_process.Kill(); } catch (InvalidOperationException) { }
        Directory.Delete(Root, true);
    }
}
