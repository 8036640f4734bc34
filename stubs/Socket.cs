// Stand-in for Winsock's socket and closesocket: a real socket from libc (AF_INET 2 and
// SOCK_STREAM 1 have the same numbers there); INVALID_SOCKET (all bits set) reports a failure.
using System.Runtime.InteropServices;

internal partial class Module1
{
  [DllImport("libc", EntryPoint = "socket", SetLastError = true)]
  private static extern int LibcSocket(int domain, int type, int protocol);

  [DllImport("libc", EntryPoint = "close", SetLastError = true)]
  private static extern int LibcCloseSocket(int fd);

  internal static uint socket(int af, int type, int protocol) => (uint) LibcSocket(af, type, protocol);

  /// <summary>closesocket: 0, or SOCKET_ERROR (-1).</summary>
  internal static int closesocket(uint s) => LibcCloseSocket((int) s);
}
