/*
 * Turns text settings into serial enums, checks whether a device can be opened and releases a
 * port's handles. ParseBaudRate and ParseDataBits compare the numeric value of a CString against a
 * fixed list and fall back to an Unknown member. CheckSerialPort opens the device, closes it at
 * once and maps the Win32 error to a port state. CloseSerial releases the event handle before the
 * port handle and zeroes both fields.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.VisualC;

internal partial class Module1
{
	internal unsafe static CSerial.EBaudrate ParseBaudRate(CString* sBaudRate)
	{
		// Each test converts the text again with atoi. For example, "9600" returns EBaud9600,
		// while "14400" matches no entry and gives EBaudUnknown.
		if (Module1.atoi(Module1.GetString(sBaudRate)) == 300)
		{
			return CSerial.EBaudrate.EBaud300;
		}
		if (Module1.atoi(Module1.GetString(sBaudRate)) == 1200)
		{
			return CSerial.EBaudrate.EBaud1200;
		}
		if (Module1.atoi(Module1.GetString(sBaudRate)) == 2400)
		{
			return CSerial.EBaudrate.EBaud2400;
		}
		if (Module1.atoi(Module1.GetString(sBaudRate)) == 4800)
		{
			return CSerial.EBaudrate.EBaud4800;
		}
		if (Module1.atoi(Module1.GetString(sBaudRate)) == 9600)
		{
			return CSerial.EBaudrate.EBaud9600;
		}
		if (Module1.atoi(Module1.GetString(sBaudRate)) == 19200)
		{
			return CSerial.EBaudrate.EBaud19200;
		}
		if (Module1.atoi(Module1.GetString(sBaudRate)) == 38400)
		{
			return CSerial.EBaudrate.EBaud38400;
		}
		if (Module1.atoi(Module1.GetString(sBaudRate)) == 57600)
		{
			return CSerial.EBaudrate.EBaud57600;
		}
		if (Module1.atoi(Module1.GetString(sBaudRate)) == 115200)
		{
			return CSerial.EBaudrate.EBaud115200;
		}
		if (Module1.atoi(Module1.GetString(sBaudRate)) == 128000)
		{
			return CSerial.EBaudrate.EBaud128000;
		}
		if (Module1.atoi(Module1.GetString(sBaudRate)) == 256000)
		{
			return CSerial.EBaudrate.EBaud256000;
		}
		return CSerial.EBaudrate.EBaudUnknown;
	}

	internal unsafe static CSerial.EDataBits ParseDataBits(CString* sDataBits)
	{
		// Only 5 through 8 are accepted, so "9" or non-numeric text yields EDataUnknown.
		if (Module1.atoi(Module1.GetString(sDataBits)) == 5)
		{
			return CSerial.EDataBits.EData5;
		}
		if (Module1.atoi(Module1.GetString(sDataBits)) == 6)
		{
			return CSerial.EDataBits.EData6;
		}
		if (Module1.atoi(Module1.GetString(sDataBits)) == 7)
		{
			return CSerial.EDataBits.EData7;
		}
		if (Module1.atoi(Module1.GetString(sDataBits)) == 8)
		{
			return CSerial.EDataBits.EData8;
		}
		return CSerial.EDataBits.EDataUnknown;
	}

	internal unsafe static CSerial.EPort CheckSerialPort(sbyte* lpszDevice)
	{
		void* handle = Module1.CreateFileA(lpszDevice, 3221225472U, 0U, null, 3U, 0U, null);
		// Any handle other than -1 means the open worked, and it is closed at once so the check
		// does not keep the port.
		if ((int)handle != -1)
		{
			if (handle != null)
			{
				Module1.CloseHandle(handle);
			}
			return CSerial.EPort.EPortAvailable;
		}
		// Error 2 maps to EPortNotAvailable and error 5 to EPortForcedOff. Any other error gives
		// EPortUnknownError.
		uint lastError = Module1.GetLastError();
		if (lastError == 2U)
		{
			return CSerial.EPort.EPortNotAvailable;
		}
		if (lastError == 5U)
		{
			return CSerial.EPort.EPortForcedOff;
		}
		return CSerial.EPort.EPortUnknownError;
	}

	internal unsafe static int CloseSerial(CSerial* e)
	{
		*(int*)((byte*)e + 4) = 0;
		// A zero port handle means nothing is open, so the method returns without touching the
		// event field.
		if (*(int*)((byte*)e + 12) == 0)
		{
			return 0;
		}
		uint eventHandle = (uint)(*(int*)((byte*)e + 24));
		if (eventHandle != 0U)
		{
			// Both 0 and all-ones count as no handle, so only a real handle is passed to
			// CloseHandle.
			if (eventHandle != uint.MaxValue)
			{
				Module1.CloseHandle((void*)eventHandle);
			}
			*(int*)((byte*)e + 24) = 0;
		}
		uint portHandle = (uint)(*(int*)((byte*)e + 12));
		if (portHandle != 0U && portHandle != uint.MaxValue)
		{
			Module1.CloseHandle((void*)portHandle);
		}
		*(int*)((byte*)e + 12) = 0;
		// This always returns 0, because offset 4 was cleared on entry and nothing here writes to
		// it again.
		return *(int*)((byte*)e + 4);
	}
}
namespace std
{
	/// <summary>
	/// std::string, 28 bytes, with its own copy and destroy hooks.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 28), MiscellaneousBits(64), NativeCppClass, DebugInfoInPDB, UnsafeValueType]
	internal struct basic_string
	{
		[SpecialName]
		public unsafe static void CopyFrom(basic_string* e, basic_string* f)
		{
			Module1.ConstructStdString(e, f);
		}

		[SpecialName]
		public unsafe static void Destroy(basic_string* e)
		{
			Module1.DestroyElement(e);
		}
	}
}
