// Stand-in for kernel32's file calls on a serial device (CreateFileA, ReadFile, CloseHandle,
// SetCommMask, SetCommState; WaitCommEvent, for the serial library's watcher threads): the
// device path (a tty or pseudo-terminal) is opened with libc's open, without becoming the
// controlling terminal and without blocking, so a read with nothing waiting returns at once with
// 0 bytes, as a port set to return immediately does; a terminal is put in raw mode (termios), so
// its bytes come as sent and as they come, not a line at a time, and SetCommState gives it the
// port's rate and data bits. The HANDLE is the file descriptor;
// INVALID_HANDLE_VALUE (-1) reports a failure, with GetLastError as Windows gives it.
using System.Runtime.InteropServices;

internal partial class Module1
{
  [DllImport("libc", EntryPoint = "open", SetLastError = true)]
  private static extern unsafe int LibcOpen(sbyte* path, int flags);

  [DllImport("libc", EntryPoint = "read", SetLastError = true)]
  private static extern unsafe int LibcRead(int fd, void* buffer, uint count);

  [DllImport("libc", EntryPoint = "close", SetLastError = true)]
  private static extern int LibcClose(int fd);

  [DllImport("libc", EntryPoint = "tcgetattr")]
  private static extern unsafe int LibcTcgetattr(int fd, byte* termios);

  [DllImport("libc", EntryPoint = "tcsetattr")]
  private static extern unsafe int LibcTcsetattr(int fd, int actions, byte* termios);

  [DllImport("libc", EntryPoint = "cfmakeraw")]
  private static extern unsafe void LibcCfmakeraw(byte* termios);

  [DllImport("libc", EntryPoint = "cfsetspeed")]
  private static extern unsafe int LibcCfsetspeed(byte* termios, uint speed);

  /// <summary>CreateFileA: GENERIC_READ and GENERIC_WRITE pick the open mode; a terminal is made raw
  /// (glibc's struct termios: 60 bytes).</summary>
  internal static unsafe void* CreateFileA(sbyte* lpFileName, uint dwDesiredAccess, uint dwShareMode, void* lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, void* hTemplateFile)
  {
    bool read = (dwDesiredAccess & 0x80000000u) != 0, write = (dwDesiredAccess & 0x40000000u) != 0;
    int mode = read && write ? 2 : write ? 1 : 0;
    int fd = LibcOpen(lpFileName, mode | 0x100 | 0x800); // O_NOCTTY | O_NONBLOCK
    if (fd == -1)
    {
      int errno = Marshal.GetLastWin32Error();
      // ENOENT and ENXIO: ERROR_FILE_NOT_FOUND; EACCES and EBUSY: ERROR_ACCESS_DENIED.
      Module1.SetLastError(errno == 2 || errno == 6 ? 2u : errno == 13 || errno == 16 ? 5u : 31u);
    }
    byte* termios = stackalloc byte[60];
    if (fd != -1 && LibcTcgetattr(fd, termios) == 0)
    {
      LibcCfmakeraw(termios);
      LibcTcsetattr(fd, 0, termios); // TCSANOW
    }
    return (void*) fd;
  }

  /// <summary>ReadFile: up to nNumberOfBytesToRead bytes; nothing waiting (EAGAIN) reads 0.</summary>
  internal static unsafe int ReadFile(void* hFile, void* lpBuffer, uint nNumberOfBytesToRead, uint* lpNumberOfBytesRead, void* lpOverlapped)
  {
    int n = LibcRead((int) hFile, lpBuffer, nNumberOfBytesToRead);
    *lpNumberOfBytesRead = n > 0 ? (uint) n : 0u;
    return n >= 0 || Marshal.GetLastWin32Error() == 11 ? 1 : 0;
  }

  /// <summary>CloseHandle: the stand-ins' own objects (stubs/FileMapping.cs) close there, the rest
  /// are file descriptors; 0 with error 6 for a handle that is neither (null, as standard input's
  /// descriptor 0 would be, included).</summary>
  internal static unsafe int CloseHandle(void* hObject)
  {
    int result = -1;
    Module1.CloseKernelObject(hObject, ref result);
    if (result != -1)
      return result;
    if ((int) hObject > 0 && LibcClose((int) hObject) == 0)
      return 1;
    Module1.SetLastError(6u);
    return 0;
  }

  /// <summary>SetCommMask: the mask is the caller's to keep; 0 with error 6 for a handle that isn't open.</summary>
  internal static unsafe int SetCommMask(void* hFile, uint dwEvtMask)
  {
    if ((int) hFile > 0)
      return 1;
    Module1.SetLastError(6u);
    return 0;
  }

  /// <summary>SetCommState: the DCB's BaudRate (at 4) and ByteSize (at 18) go to the terminal
  /// (cfsetspeed, and CSIZE in c_cflag at 8); 0 with ERROR_INVALID_PARAMETER (87) for a rate or
  /// size it doesn't take.</summary>
  internal static unsafe int SetCommState(void* hFile, void* lpDCB)
  {
    byte* termios = stackalloc byte[60];
    uint size = ((byte*) lpDCB)[18];
    if (size < 5 || size > 8 || LibcTcgetattr((int) hFile, termios) != 0 || LibcCfsetspeed(termios, *(uint*) ((byte*) lpDCB + 4)) != 0)
    {
      Module1.SetLastError(87u);
      return 0;
    }
    *(uint*) (termios + 8) = *(uint*) (termios + 8) & ~0x30u | (size - 5) << 4; // CS5 to CS8
    return LibcTcsetattr((int) hFile, 0, termios) == 0 ? 1 : 0;
  }

  static unsafe partial void CloseKernelObject(void* hObject, ref int result);

  [DllImport("libc", EntryPoint = "poll", SetLastError = true)]
  private static extern unsafe int LibcPoll(int* fds, uint nfds, int timeout);

  /// <summary>WaitCommEvent, as a port waits for EV_RXCHAR: up to dwTimeout ms for bytes to read;
  /// the mask is EV_RXCHAR (1) when they wait, 0 when the time ran out or a signal (EINTR, as the
  /// runtime's collector sends) cut the wait short, which is no port error.</summary>
  internal static unsafe int WaitCommEvent(void* hFile, uint* lpEvtMask, uint dwTimeout)
  {
    int* pollfd = stackalloc int[2];
    pollfd[0] = (int) hFile;
    pollfd[1] = 1; // POLLIN
    int n = LibcPoll(pollfd, 1u, (int) dwTimeout);
    *lpEvtMask = n > 0 && (pollfd[1] >> 16 & 1) != 0 ? 1u : 0u;
    return n >= 0 || Marshal.GetLastWin32Error() == 4 ? 1 : 0;
  }
}
