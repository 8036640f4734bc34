// Stand-in for the MK21 interface library (the XBT data-acquisition device's driver): no device is
// attached here, so a library whose file name starts with "MK21" loads as a simulated MK21 whose one
// entry point, MK21Command(command, parameter, buffer), answers the commands the recorder sends and
// fills the records it reads back. Reply 0 is success; 3 is busy (a launch already running), 4 a bad
// parameter (a load-detect mode above 2, an empty probe group, a device index past the last), 5 an
// unknown command. The one Ethernet MK21 it reports is at this machine's address (127.0.0.1).
using System;
using System.IO;
using System.Runtime.InteropServices;

internal partial class Module1
{
  private const int Mk21Module = 0x6D6B0000;

  /// <summary>The simulated device: its operation state (0 ready, 1 launching), load-detect mode,
  /// launches started, and the probe groups with a canister in the launcher (bits).</summary>
  private static uint Mk21OperationState, Mk21LoadDetectMode, Mk21Launches, Mk21Canisters = 1u;

  static unsafe partial void LoadDeviceLibrary(string path, ref HINSTANCE__* module)
  {
    if (Path.GetFileName(path).StartsWith("MK21", StringComparison.OrdinalIgnoreCase))
      module = (HINSTANCE__*) Mk21Module;
  }

  static unsafe partial void FindDeviceProc(HINSTANCE__* module, string name, ref void* proc)
  {
    if ((int) module == Mk21Module && name == "MK21Command")
      proc = (delegate*<uint, uint, void*, int>) &Mk21Command;
  }

  private static unsafe void Mk21Text(void* record, int offset, string text)
  {
    byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
    Marshal.Copy(bytes, 0, (IntPtr) ((byte*) record + offset), bytes.Length);
    ((byte*) record)[offset + bytes.Length] = 0;
  }

  private static unsafe int Mk21Command(uint command, uint parameter, void* buffer)
  {
    switch (command)
    {
      case 3u: // info: operation state, load-detect mode, launches, canisters
        *(uint*) buffer = Mk21OperationState;
        *(uint*) ((byte*) buffer + 4) = Mk21LoadDetectMode;
        *(uint*) ((byte*) buffer + 8) = Mk21Launches;
        *(uint*) ((byte*) buffer + 12) = Mk21Canisters;
        return 0;
      case 9u:
        *(uint*) buffer = Mk21OperationState;
        return 0;
      case 0x0Au: // launch
        if (Mk21OperationState != 0u)
          return 3;
        Mk21OperationState = 1u;
        Mk21Launches++;
        return 0;
      case 0x0Fu: // stop
        Mk21OperationState = 0u;
        return 0;
      case 0x11u: // canister in launcher for a probe group
        *(uint*) buffer = parameter;
        *(uint*) ((byte*) buffer + 4) = parameter < 32u ? (Mk21Canisters >> (int) parameter) & 1u : 0u;
        return *(uint*) ((byte*) buffer + 4) != 0u ? 0 : 4;
      case 0x15u:
        if (parameter > 2u)
          return 4;
        Mk21LoadDetectMode = parameter;
        return 0;
      case 20u: // driver: version, date, interface, device, serial number (16 characters each)
        Mk21Text(buffer, 0, "1.0");
        Mk21Text(buffer, 16, "2026-01-01");
        Mk21Text(buffer, 32, "Ethernet");
        Mk21Text(buffer, 48, "MK21 simulated");
        Mk21Text(buffer, 64, "000001");
        return 0;
      case 0x25u: // firmware: version, date
        Mk21Text(buffer, 0, "1.0");
        Mk21Text(buffer, 16, "2026-01-01");
        return 0;
      case 0x1Eu:
        *(uint*) buffer = 0x0100007Fu;
        return 0;
      case 0x20u:
        *(uint*) buffer = 1u;
        return 0;
      case 0x21u: // Ethernet device: IPv4 at 0, MAC at 4, name at 10
        if (parameter != 0u)
          return 4;
        *(uint*) buffer = 0x0100007Fu;
        for (int i = 0; i < 6; i++)
          ((byte*) buffer)[4 + i] = (byte) (i == 0 ? 2 : i);
        Mk21Text(buffer, 10, "MK21");
        return 0;
      default:
        return 5;
    }
  }
}
