using System;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// A pseudo-terminal from libc (for the tests and 002's example): the caller writes to its master
/// side, the code under test opens the device path of its slave side as a serial port.
/// </summary>
public sealed class Pty : IDisposable
{
    [DllImport("libc")] static extern int posix_openpt(int flags);
    [DllImport("libc")] static extern int grantpt(int fd);
    [DllImport("libc")] static extern int unlockpt(int fd);
    [DllImport("libc")] static extern IntPtr ptsname(int fd);
    [DllImport("libc")] static extern int write(int fd, byte[] buffer, int count);
    [DllImport("libc")] static extern int close(int fd);
    [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);

    private readonly int m_master;
    public readonly string Path;

    public Pty()
    {
        m_master = posix_openpt(2 | 0x100); // O_RDWR | O_NOCTTY
        if (m_master < 0 || grantpt(m_master) != 0 || unlockpt(m_master) != 0)
            throw new InvalidOperationException("no pseudo-terminal");
        Path = Marshal.PtrToStringAnsi(ptsname(m_master));
    }

    public void Write(string text)
    {
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        write(m_master, bytes, bytes.Length);
    }

    /// <summary>The slave side's c_cflag (its speed and data size among them), read through the master.</summary>
    public uint ControlFlags
    {
        get { var termios = new byte[60]; tcgetattr(m_master, termios); return BitConverter.ToUInt32(termios, 8); }
    }

    public void Dispose() => close(m_master);
}
