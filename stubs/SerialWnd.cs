// Stand-in for the serial library's CSerialWnd (a CSerial port whose watcher thread posts a window
// message when the port has news): Open (the device through stubs/SerialFile.cs, a tty or
// pseudo-terminal) and Close. Its layout is the library's as 006's copy of it shows: the last error at
// 4, the port handle at 8, the watcher thread at 24 and its stop flag at 28, the window, message and
// lParam at 40, 44 and 48.
// While bytes wait at the port (the stand-in's WaitCommEvent), the window gets the message with
// EV_RXCHAR (1) in wParam's low word, every 10 ms until its handler has read them.
using System.Threading;

internal partial class Module1
{
  /// <summary>CSerialWnd::Open: ERROR_SUCCESS (0), or the error that opening the device gave
  /// (kept at 4 as well).</summary>
  internal static unsafe int SerialWndOpen(void* serial, sbyte* lpszDevice, HWND__* hwndDest, uint nComMsg, int lParam, uint dwInQueue, uint dwOutQueue)
  {
    byte* port = (byte*) serial;
    void* file = Module1.CreateFileA(lpszDevice, 0xC0000000u, 0u, null, 3u, 0x40000000u, null);
    if ((int) file == -1)
      return *(int*) (port + 4) = (int) Module1.GetLastError();
    *(void**) (port + 8) = file;
    *(HWND__**) (port + 40) = hwndDest;
    *(uint*) (port + 44) = nComMsg;
    *(int*) (port + 48) = lParam;
    *(int*) (port + 28) = 0;
    var watcher = new Thread(() => Module1.SerialWndWatch(port)) { IsBackground = true };
    *(void**) (port + 24) = Module1.ThreadHandle(watcher);
    watcher.Start();
    return *(int*) (port + 4) = 0;
  }

  private static unsafe void SerialWndWatch(byte* port)
  {
    uint mask;
    while (*(int*) (port + 28) == 0 && Module1.WaitCommEvent(*(void**) (port + 8), &mask, 100u) != 0)
    {
      if (mask != 0)
        Module1.PostMessageA(*(int*) (port + 40), *(uint*) (port + 44), 1u, *(int*) (port + 48));
      Thread.Sleep(10);
    }
  }

  /// <summary>CSerialWnd::Close: the watcher stops and the port closes.</summary>
  internal static unsafe int SerialWndClose(void* serial)
  {
    byte* port = (byte*) serial;
    if (*(void**) (port + 8) == null)
      return 0;
    *(int*) (port + 28) = 1;
    Module1.WaitForSingleObject(*(void**) (port + 24), uint.MaxValue);
    Module1.CloseHandle(*(void**) (port + 24));
    Module1.CloseHandle(*(void**) (port + 8));
    *(void**) (port + 8) = null;
    return 0;
  }
}
