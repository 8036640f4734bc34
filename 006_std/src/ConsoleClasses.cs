/*
 * Reads and writes native framework objects by fixed byte offsets to drive a tray icon, serial
 * ports, several dialogs, the document, view and main frame, and an admin database check. At and
 * Field turn an object pointer and an offset into a byte or int pointer, and every other method
 * reaches object state through them, so the offsets act as the shared layout that the methods and
 * the native code must agree on. The dialog initializers call the base OnInitDialog first, then
 * load their members. Most of them finish with UpdateData(0) to push those members into the
 * controls. The serial methods reset the error field at offset 4 before doing any work, so a
 * caller can read it after each call.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using CStringT = ATL.CStringT;

internal partial class Module1
{
	/// <summary>
	/// Adds a byte offset to an object pointer with no bounds check. For example, At(p, 84) is the
	/// address 84 bytes past p.
	/// </summary>
	private static unsafe byte* At(void* instance, int offset)
	{
		return (byte*)instance + offset;
	}

	/// <summary>
	/// Reinterprets the address at a byte offset as a 32-bit int, so Field(p, 604) reads or writes
	/// bytes 604 to 607 of the object.
	/// </summary>
	private static unsafe int* Field(void* instance, int offset)
	{
		return (int*)At(instance, offset);
	}

	internal static unsafe AFX_MSGMAP* GetMessageMap(CSystemTray* tray)
	{
		return GetThisSystemTrayMessageMap();
	}

	internal static unsafe int OnTaskbarCreated(CSystemTray* tray, uint wParam, int lParam)
	{
		*Field(tray, 604) = 1;
		// A nonzero removed flag at 596 means the last add failed. The icon is added (with the
		// creation flags at 672 as its uFlags) only while it is clear, and the result of the add
		// is written to both 596 and the show-pending flag at 604.
		if (*Field(tray, 596) == 0)
		{
			*Field(tray, 96) = *Field(tray, 672);
			// The notify data starts at offset 84. Its uFlags word at 96 is refreshed from 672
			// before each add, and code 0 is NIM_ADD. A zero return from Shell_NotifyIconA becomes
			// failed = 1.
			int failed = Shell_NotifyIconA(0u, (_NOTIFYICONDATAA*)At(tray, 84)) == 0 ? 1 : 0;
			*Field(tray, 596) = failed;
			*Field(tray, 604) = failed;
		}
		// If the flag at 596 was already set, only the write of 1 to 604 happens. The return value
		// is always 0.
		return 0;
	}

	internal static unsafe void OnSettingChange(CSystemTray* tray, uint uFlags, sbyte* lpszSection)
	{
		WndOnSettingChange((CWnd*)tray, uFlags, lpszSection);
		// Only setting change 47 (SPI_SETWORKAREA) re-adds the icon. Other codes are passed on
		// through WndOnSettingChange and nothing else happens.
		if (uFlags == 47u)
		{
			// Unlike OnTaskbarCreated, a set flag at 596 leaves 604 at 0 here, because 604 is
			// computed from the flag before the add.
			int removed = *Field(tray, 596);
			*Field(tray, 604) = removed == 0 ? 1 : 0;
			if (removed == 0)
			{
				*Field(tray, 96) = *Field(tray, 672);
				int failed = Shell_NotifyIconA(0u, (_NOTIFYICONDATAA*)At(tray, 84)) == 0 ? 1 : 0;
				*Field(tray, 596) = failed;
				*Field(tray, 604) = failed;
			}
		}
	}

	internal static unsafe void RemoveAllIcons(IconArray* icons)
	{
		// Offset 4 holds the element buffer as a 32-bit address, offset 8 holds the element count,
		// and SerializeIcons reads the same two fields.
		uint data = (uint)*Field(icons, 4);
		if (data != 0u)
		{
			// Frees the buffer only when one exists. The count at 8 and the field at 12 are
			// cleared either way, leaving an empty array.
			delete((void*)data);
			*Field(icons, 4) = 0;
		}
		*Field(icons, 12) = 0;
		*Field(icons, 8) = 0;
	}

	internal static unsafe void SerializeIcons(IconArray* icons, CArchive* archive)
	{
		if ((*Field(archive, 24) & 1) == 0)
		{
			// When storing, only the count is written here, and the elements follow through
			// SerializeIconArray.
			ArchiveWriteCount(archive, (uint)*Field(icons, 8));
		}
		else
		{
			uint count = ArchiveReadCount(archive);
			// When loading, the array is resized to the stored count before any elements are read.
			// SerializeIconArray then reads into the buffer at 4, so the buffer must exist at that
			// size first.
			SetIconArraySize(icons, (int)count, -1);
		}
		SerializeIconArray(archive, (HICON__**)*Field(icons, 4), *Field(icons, 8));
	}

	internal static unsafe void SerializeIconArray(CArchive* archive, HICON__** elements, int count)
	{
		// A null buffer is accepted only when the count is zero, in which case the loop below
		// never runs.
		if (count != 0 && elements == null)
		{
			AfxThrowInvalidArgException();
		}
		// The chunk limit keeps chunk * 4 within uint range. 536870911 * 4 = 2147483644 bytes per
		// call at most.
		const uint MaxChunk = 536870911u;
		// Bit 0 of the archive mode at offset 24 marks loading, and the same bit chooses read or
		// write in SerializeIcons.
		bool loading = (*Field(archive, 24) & 1) != 0;
		uint remaining = (uint)count;
		byte* position = (byte*)elements;
		while (remaining > 0u)
		{
			// Worked example: a count of 10 gives one chunk of 10 elements, which is 40 bytes per
			// read or write, after which remaining reaches 0.
			uint chunk = remaining < MaxChunk ? remaining : MaxChunk;
			uint bytes = chunk * 4u;
			if (loading)
			{
				// A short read throws an end-of-file archive exception, so a truncated archive
				// never leaves a partly filled array unreported.
				if (ArchiveRead(archive, position, bytes) != bytes)
				{
					AfxThrowArchiveException(CArchiveException.endOfFile, null);
					return;
				}
			}
			else
			{
				ArchiveWrite(archive, position, bytes);
			}
			remaining -= chunk;
			position += bytes;
		}
	}

	internal static unsafe CSerial.EBaudrate ParseBaudRate(CStringT* sBaudRate)
	{
		// atoi parses the leading digits and returns 0 when there are none. "9600" and "9600x"
		// both map to EBaud9600, while an empty or non-numeric string falls through to
		// EBaudUnknown.
		switch (atoi(GetString(sBaudRate)))
		{
			case 300:
				return CSerial.EBaudrate.EBaud300;
			case 1200:
				return CSerial.EBaudrate.EBaud1200;
			case 2400:
				return CSerial.EBaudrate.EBaud2400;
			case 4800:
				return CSerial.EBaudrate.EBaud4800;
			case 9600:
				return CSerial.EBaudrate.EBaud9600;
			case 19200:
				return CSerial.EBaudrate.EBaud19200;
			case 38400:
				return CSerial.EBaudrate.EBaud38400;
			case 57600:
				return CSerial.EBaudrate.EBaud57600;
			case 115200:
				return CSerial.EBaudrate.EBaud115200;
			case 128000:
				return CSerial.EBaudrate.EBaud128000;
			case 256000:
				return CSerial.EBaudrate.EBaud256000;
			default:
				return CSerial.EBaudrate.EBaudUnknown;
		}
	}

	internal static unsafe CSerial.EDataBits ParseDataBits(CStringT* sDataBits)
	{
		// Only 5 to 8 are accepted. Any other parsed value, including 0 from non-numeric text,
		// gives EDataUnknown.
		switch (atoi(GetString(sDataBits)))
		{
			case 5:
				return CSerial.EDataBits.EData5;
			case 6:
				return CSerial.EDataBits.EData6;
			case 7:
				return CSerial.EDataBits.EData7;
			case 8:
				return CSerial.EDataBits.EData8;
			default:
				return CSerial.EDataBits.EDataUnknown;
		}
	}

	internal static unsafe CSerial.EPort CheckPortState(sbyte* lpszDevice)
	{
		// Probes the device by opening it for read and write (0xC0000000) with no sharing and
		// OPEN_EXISTING (3). A port that another process has open therefore fails to open.
		void* handle = CreateFileA(lpszDevice, 3221225472u, 0u, null, 3u, 0u, null);
		// -1 is INVALID_HANDLE_VALUE. Win32 error 2 (file not found) maps to not available, 5
		// (access denied) maps to in use, and any other code maps to unknown error.
		if (new IntPtr(handle) == new IntPtr(-1))
		{
			uint error = GetLastError();
			if (error == 2u)
			{
				return CSerial.EPort.EPortNotAvailable;
			}
			if (error == 5u)
			{
				return CSerial.EPort.EPortInUse;
			}
			return CSerial.EPort.EPortUnknownError;
		}
		// A successful probe closes its handle at once, so the port is not kept open by this
		// check.
		CloseHandle(handle);
		return CSerial.EPort.EPortAvailable;
	}

	internal static unsafe int ClosePort(CSerial* serial)
	{
		*Field(serial, 4) = 0;
		// With no port handle at offset 8 there is nothing to close, and the method returns 0.
		if (*Field(serial, 8) == 0)
		{
			return 0;
		}
		// The event handle at 20 is closed and cleared before the port handle at 8. Both fields
		// are zeroed, so a second call takes the early return.
		int eventHandle = *Field(serial, 20);
		if (eventHandle != 0)
		{
			CloseHandle((void*)eventHandle);
			*Field(serial, 20) = 0;
		}
		CloseHandle((void*)*Field(serial, 8));
		*Field(serial, 8) = 0;
		// The error field was set to 0 at entry and is not changed on this path, so the result is
		// 0.
		return *Field(serial, 4);
	}

	internal static unsafe int SetEventMask(CSerial* serial, uint dwMask)
	{
		*Field(serial, 4) = 0;
		int portHandle = *Field(serial, 8);
		// Error 6 (ERROR_INVALID_HANDLE) is stored and returned when no port is open.
		if (portHandle == 0)
		{
			*Field(serial, 4) = 6;
			return 6;
		}
		// On failure the Win32 error is both stored at 4 and returned. The cached mask at 16 is
		// left unchanged.
		if (SetCommMask((void*)portHandle, dwMask) == 0)
		{
			uint error = GetLastError();
			*Field(serial, 4) = (int)error;
			return (int)error;
		}
		*Field(serial, 16) = (int)dwMask;
		return *Field(serial, 4);
	}

	internal static unsafe uint GetEventMask(CSerial* serial)
	{
		*Field(serial, 4) = 0;
		// Without an open port, error 6 is recorded and 0 is returned, which the caller cannot
		// tell apart from an empty mask unless it checks offset 4.
		if (*Field(serial, 8) == 0)
		{
			*Field(serial, 4) = 6;
			return 0u;
		}
		return (uint)*Field(serial, 16);
	}

	/// <summary>
	/// Thread entry adapter: the untyped argument is cast to CSerialEx and its listener's result
	/// becomes the thread exit code.
	/// </summary>
	internal static unsafe uint WaitEventThread(void* lpArg)
	{
		return RunSerialListener((CSerialEx*)lpArg);
	}

	internal static unsafe int CloseSerialWnd(CSerialWnd* serialWindow)
	{
		*Field(serialWindow, 40) = 0;
		*Field(serialWindow, 44) = 0;
		return CloseSerialEx((CSerialEx*)serialWindow);
	}

	internal static unsafe void PostSerialEvent(CSerialWnd* serialWindow, CSerial.EEvent eEvent, CSerial.EError eError)
	{
		// Packs the error into the high word and the event into the low word. For example, event
		// 0x0001 with error 0x0002 gives wParam 0x00020001.
		uint wParam = (uint)(ushort)eError << 16 | (ushort)eEvent;
		// Posts asynchronously to the window at 40 with the message number at 44 and the
		// caller-supplied lParam stored at 48.
		PostMessageA((HWND__*)*Field(serialWindow, 40), (uint)*Field(serialWindow, 44), wParam, *Field(serialWindow, 48));
	}

	internal static unsafe CRuntimeClass* GetAdministrationDlgBaseClass()
	{
		return DialogRuntimeClass();
	}

	internal static unsafe void DoAdministrationDataExchange(CAdministrationDlg* dialog, CDataExchange* pDX)
	{
		// Each edit's control object sits 84 bytes before its bound value, for example control 300
		// and string 384. DDV_MaxChars follows its DDX_Text so the length limit is checked on the
		// same string.
		DDX_Control(pDX, 1019, (CWnd*)At(dialog, 300));
		DDX_Text(pDX, 1019, (CStringT*)At(dialog, 384));
		DDV_MaxChars(pDX, (CStringT*)At(dialog, 384), 4);
		DDX_Control(pDX, 1021, (CWnd*)At(dialog, 388));
		DDX_Text(pDX, 1021, (CStringT*)At(dialog, 472));
		DDX_Control(pDX, 1020, (CWnd*)At(dialog, 476));
		DDX_Text(pDX, 1020, (CStringT*)At(dialog, 560));
		DDV_MaxChars(pDX, (CStringT*)At(dialog, 560), 10);
		DDX_Control(pDX, 1004, (CWnd*)At(dialog, 564));
		DDX_Text(pDX, 1004, (CStringT*)At(dialog, 648));
		DDX_Control(pDX, 1006, (CWnd*)At(dialog, 652));
		DDX_Text(pDX, 1006, (CStringT*)At(dialog, 736));
		DDX_Control(pDX, 1007, (CWnd*)At(dialog, 740));
		DDX_Text(pDX, 1007, (CStringT*)At(dialog, 824));
		DDV_MaxChars(pDX, (CStringT*)At(dialog, 824), 7);
		DDX_Control(pDX, 1056, (CWnd*)At(dialog, 828));
		// Check boxes bind to an int flag at control offset plus 84, for example 828 + 84 = 912.
		DDX_Check(pDX, 1056, Field(dialog, 912));
		DDX_Control(pDX, 1008, (CWnd*)At(dialog, 916));
		DDX_Text(pDX, 1008, (CStringT*)At(dialog, 1000));
		DDV_MaxChars(pDX, (CStringT*)At(dialog, 1000), 7);
		DDX_Control(pDX, 1012, (CWnd*)At(dialog, 1004));
		DDX_Text(pDX, 1012, (CStringT*)At(dialog, 1088));
		DDX_Control(pDX, 1013, (CWnd*)At(dialog, 1092));
		DDX_Text(pDX, 1013, (CStringT*)At(dialog, 1176));
		DDX_Control(pDX, 1014, (CWnd*)At(dialog, 1180));
		DDX_Text(pDX, 1014, (CStringT*)At(dialog, 1264));
		DDX_Control(pDX, 1015, (CWnd*)At(dialog, 1268));
		DDX_Text(pDX, 1015, (CStringT*)At(dialog, 1352));
		DDX_Control(pDX, 1016, (CWnd*)At(dialog, 1356));
		DDX_Text(pDX, 1016, (CStringT*)At(dialog, 1440));
		DDX_Control(pDX, 1017, (CWnd*)At(dialog, 1444));
		DDX_Text(pDX, 1017, (CStringT*)At(dialog, 1528));
		DDX_Control(pDX, 1018, (CWnd*)At(dialog, 1532));
		DDX_Text(pDX, 1018, (CStringT*)At(dialog, 1616));
		// Checks 1047 to 1050 bind to 1896, 1984, 2072 and 2160. The OnCheck handlers below keep
		// these flags consistent.
		DDX_Control(pDX, 1047, (CWnd*)At(dialog, 1812));
		DDX_Check(pDX, 1047, Field(dialog, 1896));
		DDX_Control(pDX, 1048, (CWnd*)At(dialog, 1900));
		DDX_Check(pDX, 1048, Field(dialog, 1984));
		DDX_Control(pDX, 1049, (CWnd*)At(dialog, 1988));
		DDX_Check(pDX, 1049, Field(dialog, 2072));
		DDX_Control(pDX, 1050, (CWnd*)At(dialog, 2076));
		DDX_Check(pDX, 1050, Field(dialog, 2160));
		DDX_Control(pDX, 1051, (CWnd*)At(dialog, 2164));
		DDX_Check(pDX, 1051, Field(dialog, 2248));
		DDX_Control(pDX, 1052, (CWnd*)At(dialog, 2252));
		DDX_Check(pDX, 1052, Field(dialog, 2336));
		DDX_Control(pDX, 1053, (CWnd*)At(dialog, 2340));
		DDX_Check(pDX, 1053, Field(dialog, 2424));
		DDX_Control(pDX, 1045, (CWnd*)At(dialog, 2428));
		DDX_Text(pDX, 1045, (CStringT*)At(dialog, 2512));
		DDV_MaxChars(pDX, (CStringT*)At(dialog, 2512), 9);
		DDX_Control(pDX, 1046, (CWnd*)At(dialog, 2516));
		DDX_Text(pDX, 1046, (CStringT*)At(dialog, 2600));
		// Control 1005 is bound as a control only, with no value exchanged.
		DDX_Control(pDX, 1005, (CWnd*)At(dialog, 1620));
	}

	internal static unsafe AFX_MSGMAP* GetAdministrationMessageMap(CAdministrationDlg* dialog)
	{
		return GetThisAdministrationMessageMap();
	}

	internal static unsafe int InitAdministrationDialog(CAdministrationDlg* dialog)
	{
		DialogOnInitDialog((CDialog*)dialog);
		*Field(dialog, 1712) = 255;
		LoadTurbulenceTimes(dialog);
		LoadDataAbortDepths(dialog);
		LoadDataAbortSalinities(dialog);
		LoadManualLaunch(dialog);
		LoadFields1013To1018(dialog);
		LoadOptions1047To1050(dialog);
		LoadOptions1051To1053(dialog);
		LoadFields1045And1046(dialog);
		// Pushes the loaded members into the controls. Returning 1 lets the framework set the
		// default focus.
		UpdateData((CWnd*)dialog, 0);
		return 1;
	}

	internal static unsafe void OnCheck1047Clicked(CAdministrationDlg* dialog)
	{
		// Reads the controls into members first, so the checks below test what the user sees.
		UpdateData((CWnd*)dialog, 1);
		// Checking 1047 clears 1050. Leaving 1047 to 1049 all unchecked hands over to
		// OnCheck1050Clicked, which reloads the members from the controls and leaves 1050 checked,
		// so some box in the group stays checked.
		if (*Field(dialog, 1896) == 1)
		{
			if (*Field(dialog, 2160) == 1)
			{
				*Field(dialog, 2160) = 0;
				UpdateData((CWnd*)dialog, 0);
			}
		}
		else if (*Field(dialog, 1984) == 0 && *Field(dialog, 2072) == 0)
		{
			*Field(dialog, 1896) = 1;
			OnCheck1050Clicked(dialog);
		}
	}

	internal static unsafe void OnCheck1048Clicked(CAdministrationDlg* dialog)
	{
		UpdateData((CWnd*)dialog, 1);
		// Same rule as OnCheck1047Clicked, with 1048 (1984) as the box that was clicked.
		if (*Field(dialog, 1984) == 1)
		{
			if (*Field(dialog, 2160) == 1)
			{
				*Field(dialog, 2160) = 0;
				UpdateData((CWnd*)dialog, 0);
			}
		}
		else if (*Field(dialog, 1896) == 0 && *Field(dialog, 2072) == 0)
		{
			*Field(dialog, 1896) = 1;
			OnCheck1050Clicked(dialog);
		}
	}

	internal static unsafe void OnCheck1049Clicked(CAdministrationDlg* dialog)
	{
		UpdateData((CWnd*)dialog, 1);
		// Same rule as OnCheck1047Clicked, with 1049 (2072) as the box that was clicked.
		if (*Field(dialog, 2072) == 1)
		{
			if (*Field(dialog, 2160) == 1)
			{
				*Field(dialog, 2160) = 0;
				UpdateData((CWnd*)dialog, 0);
			}
		}
		else if (*Field(dialog, 1984) == 0 && *Field(dialog, 1896) == 0)
		{
			*Field(dialog, 1896) = 1;
			OnCheck1050Clicked(dialog);
		}
	}

	/// <summary>
	/// Check 1050 excludes checks 1047 to 1049: setting it clears them, and it is set again only
	/// when all three are clear.
	/// </summary>
	internal static unsafe void OnCheck1050Clicked(CAdministrationDlg* dialog)
	{
		UpdateData((CWnd*)dialog, 1);
		// When 1050 is now checked, the other three are cleared and pushed back to the controls.
		if (*Field(dialog, 2160) == 1)
		{
			*Field(dialog, 1896) = 0;
			*Field(dialog, 2072) = 0;
			*Field(dialog, 1984) = 0;
			UpdateData((CWnd*)dialog, 0);
		}
		else if (*Field(dialog, 1896) == 0 && *Field(dialog, 2072) == 0 && *Field(dialog, 1984) == 0)
		{
			*Field(dialog, 2160) = 1;
			UpdateData((CWnd*)dialog, 0);
		}
	}

	internal static unsafe void OnManualLaunchClicked(CAdministrationDlg* dialog)
	{
		UpdateData((CWnd*)dialog, 1);
		// Offset 32 of a CWnd holds its window handle. Item 1039 is invalidated with erase and
		// then repainted at once, so its display follows the new check state.
		InvalidateRect((HWND__*)*Field(GetDlgItemWnd((CWnd*)dialog, 1039), 32), null, 1);
		UpdateWindow((HWND__*)*Field(GetDlgItemWnd((CWnd*)dialog, 1039), 32));
		// The flag at 912 is bound to check box 1056 (manual launch). Clearing it empties the
		// autolauncher modem number at 1088, which is bound to edit 1012.
		if (*Field(dialog, 912) == 0)
		{
			EmptyString(At(dialog, 1088));
			UpdateData((CWnd*)dialog, 0);
		}
	}

	internal static unsafe CRuntimeClass* GetAutomaticStartupDlgBaseClass()
	{
		return DialogRuntimeClass();
	}

	internal static unsafe void DoAutomaticStartupDataExchange(CAutomaticStartupDlg* dialog, CDataExchange* pDX)
	{
		// Eight check boxes bind to consecutive int fields from 116 to 144, in the order they are
		// listed.
		DDX_Check(pDX, 1023, Field(dialog, 116));
		DDX_Check(pDX, 1025, Field(dialog, 120));
		DDX_Check(pDX, 1024, Field(dialog, 124));
		DDX_Check(pDX, 1029, Field(dialog, 128));
		DDX_Check(pDX, 1026, Field(dialog, 132));
		DDX_Check(pDX, 1027, Field(dialog, 136));
		DDX_Check(pDX, 32799, Field(dialog, 140));
		DDX_Check(pDX, 1042, Field(dialog, 144));
	}

	internal static unsafe AFX_MSGMAP* GetAutomaticStartupMessageMap(CAutomaticStartupDlg* dialog)
	{
		return GetThisAutomaticStartupMessageMap();
	}

	internal static unsafe int InitAutomaticStartupDialog(CAutomaticStartupDlg* dialog)
	{
		DialogOnInitDialog((CDialog*)dialog);
		// Members are loaded before UpdateData(0) copies them into the check boxes.
		LoadAutomaticStartupOptions(dialog);
		UpdateData((CWnd*)dialog, 0);
		return 1;
	}

	internal static unsafe VectorIterator* GetBeginIterator(Vector* vector, VectorIterator* result)
	{
		// Offsets 12 and 16 hold the first and last positions. The result is zeroed before the
		// check, so it is not left holding stale data when the check fails.
		int first = *Field(vector, 12);
		*(int*)result = 0;
		// The comparison is unsigned, and the invalid-parameter handler is invoked when first lies
		// past last.
		if ((uint)first > (uint)*Field(vector, 16))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)vector;
		*Field(result, 4) = first;
		return result;
	}

	internal static unsafe VectorIterator* GetEndIterator(Vector* vector, VectorIterator* result)
	{
		int last = *Field(vector, 16);
		*(int*)result = 0;
		if ((uint)*Field(vector, 12) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)result = *(int*)vector;
		*Field(result, 4) = last;
		return result;
	}

	internal static unsafe CRuntimeClass* GetCruiseSetupDlgBaseClass()
	{
		return DialogRuntimeClass();
	}

	internal static unsafe void DoCruiseSetupDataExchange(CCruiseSetupDlg* dialog, CDataExchange* pDX)
	{
		DDX_Control(pDX, 1204, (CWnd*)At(dialog, 116));
		DDX_Text(pDX, 1204, (CStringT*)At(dialog, 200));
		DDX_Control(pDX, 1014, (CWnd*)At(dialog, 204));
		DDX_Text(pDX, 1014, (CStringT*)At(dialog, 288));
		DDX_Control(pDX, 1015, (CWnd*)At(dialog, 292));
		DDX_Text(pDX, 1015, (CStringT*)At(dialog, 376));
		DDX_Control(pDX, 1205, (CWnd*)At(dialog, 380));
		// These two edits exchange ints rather than strings. DDV_MinMaxInt limits them to 0
		// through 1000 when the dialog data is saved.
		DDX_Text(pDX, 1205, Field(dialog, 464));
		DDV_MinMaxInt(pDX, *Field(dialog, 464), 0, 1000);
		DDX_Control(pDX, 1206, (CWnd*)At(dialog, 468));
		DDX_Text(pDX, 1206, Field(dialog, 552));
		DDV_MinMaxInt(pDX, *Field(dialog, 552), 0, 1000);
	}

	internal static unsafe int InitCruiseSetupDialog(CCruiseSetupDlg* dialog)
	{
		DialogOnInitDialog((CDialog*)dialog);
		// Unlike most of the other initializers, no UpdateData(0) call follows here.
		LoadCruiseSetup(dialog);
		return 1;
	}

	internal static unsafe void OnCruiseSetupOk(CCruiseSetupDlg* dialog)
	{
		// SaveCruiseSetup is not called when ValidateCruiseSetup fails, and the dialog closes only
		// after SaveCruiseLaunchStats has run.
		if (ValidateCruiseSetup(dialog) == 1 && SaveCruiseSetup(dialog) == 1)
		{
			SaveCruiseLaunchStats(dialog);
			DialogOnOK((CDialog*)dialog);
		}
	}

	internal static unsafe AFX_MSGMAP* GetCruiseSetupMessageMap(CListTask* dialog)
	{
		return GetThisCruiseSetupMessageMap();
	}

	internal static unsafe CRuntimeClass* GetPasswordDlgBaseClass()
	{
		return DialogRuntimeClass();
	}

	internal static unsafe void DoPasswordDataExchange(CPasswordDlg* dialog, CDataExchange* pDX)
	{
		DDX_Text(pDX, 1003, (CStringT*)At(dialog, 116));
	}

	internal static unsafe int AddString(CStringArray* array, CStringT* newElement)
	{
		int index = *Field(array, 8);
		// Appends at the current size. With 3 elements, the new one goes to index 3 and 3 is
		// returned.
		SetAtGrow(array, index, newElement);
		return index;
	}

	internal static unsafe uint RemoteCommandThread(void* lpArg)
	{
		// Thread entry adapter that runs the remote command system passed as the thread argument.
		return RunRemoteCommandSystem((CRemoteCommandSystem*)lpArg);
	}

	internal static unsafe CRuntimeClass* GetRemoteCommandSystemDlgBaseClass()
	{
		return DialogRuntimeClass();
	}

	internal static unsafe void DoRemoteCommandDataExchange(CRemoteCommandSystemDlg* dialog, CDataExchange* pDX)
	{
		DDX_Control(pDX, 1036, (CWnd*)At(dialog, 116));
		DDX_Control(pDX, 1035, (CWnd*)At(dialog, 200));
		// The radio group starts at 1036, and the int at 284 holds the 0-based index of the
		// checked button.
		DDX_Radio(pDX, 1036, Field(dialog, 284));
		DDX_Check(pDX, 1034, Field(dialog, 288));
		DDX_Control(pDX, 1044, (CWnd*)At(dialog, 292));
		DDX_Text(pDX, 1044, (CStringT*)At(dialog, 376));
	}

	internal static unsafe int InitRemoteCommandDialog(CRemoteCommandSystemDlg* dialog)
	{
		DialogOnInitDialog((CDialog*)dialog);
		// The three Show calls fill the members before UpdateData(0) copies them into the
		// controls.
		ShowRemoteCommands(dialog);
		ShowWorkerState(dialog);
		ShowPendingCommand(dialog);
		UpdateData((CWnd*)dialog, 0);
		return 1;
	}

	internal static unsafe int IsDocumentModified(CDocument* document)
	{
		// The modified flag is the int at offset 72, and SetDocumentModified writes the same
		// field.
		return *Field(document, 72);
	}

	internal static unsafe void SetDocumentModified(CDocument* document, int bModified)
	{
		*Field(document, 72) = bModified;
	}

	internal static unsafe CObject* CreateSeasConsoleDoc()
	{
		// The object is allocated with a raw 268-byte request and constructed in place. A null
		// allocation returns null without construction.
		CSeasConsoleDoc* document = (CSeasConsoleDoc*)@new(268u);
		if (document == null)
		{
			return null;
		}
		try
		{
			return (CObject*)ConstructSeasConsoleDoc(document);
		}
		catch
		{
			// If the constructor throws, the raw memory is freed and the exception is rethrown, so
			// a failed construction does not leak.
			delete(document);
			throw;
		}
	}

	internal static unsafe CRuntimeClass* GetSeasConsoleDocBaseClass()
	{
		return DocumentRuntimeClass();
	}

	internal static unsafe void CloseSeasConsoleDoc(CSeasConsoleDoc* document)
	{
		// The remote command system embedded at 180 is stopped before the base close, while the
		// document is still intact.
		StopRemoteCommandSystem((CRemoteCommandSystem*)At(document, 180), uint.MaxValue);
		DocumentOnCloseDocument((CDocument*)document);
	}

	internal static unsafe int GetFirstCounter(CSeasConsoleDoc* document)
	{
		// The seven counters are consecutive ints from 124 to 148.
		return *Field(document, 124);
	}

	internal static unsafe int GetSecondCounter(CSeasConsoleDoc* document)
	{
		return *Field(document, 128);
	}

	internal static unsafe int GetThirdCounter(CSeasConsoleDoc* document)
	{
		return *Field(document, 132);
	}

	internal static unsafe int GetFourthCounter(CSeasConsoleDoc* document)
	{
		return *Field(document, 136);
	}

	internal static unsafe int GetFifthCounter(CSeasConsoleDoc* document)
	{
		return *Field(document, 140);
	}

	internal static unsafe int GetSixthCounter(CSeasConsoleDoc* document)
	{
		return *Field(document, 144);
	}

	internal static unsafe int GetSeventhCounter(CSeasConsoleDoc* document)
	{
		return *Field(document, 148);
	}

	internal static unsafe void SetFirstOption(CSeasConsoleDoc* document, int* bAutomaticStartup)
	{
		*Field(document, 168) = *bAutomaticStartup;
	}

	internal static unsafe void SetSecondOption(CSeasConsoleDoc* document, int* bAutomaticStartup)
	{
		*Field(document, 172) = *bAutomaticStartup;
	}

	internal static unsafe void SetThirdOption(CSeasConsoleDoc* document, int* bAutomaticStartup)
	{
		*Field(document, 176) = *bAutomaticStartup;
	}

	internal static unsafe void ApplyPendingOptions(CSeasConsoleDoc* document)
	{
		// Each flag runs its step only when it equals exactly 1. The third step (160) runs before
		// the second (156), so the order differs from the offset order.
		if (*Field(document, 152) == 1)
		{
			RunFirstStep(document);
		}
		if (*Field(document, 160) == 1)
		{
			RunThirdStep(document);
		}
		if (*Field(document, 156) == 1)
		{
			RunSecondStep(document);
		}
		if (*Field(document, 164) == 1)
		{
			RunFourthStep(document);
		}
		if (*Field(document, 168) == 1)
		{
			RunFifthStep(document);
		}
		if (*Field(document, 172) == 1)
		{
			RunSixthStep(document);
		}
		if (*Field(document, 176) == 1)
		{
			RunSeventhStep(document);
		}
	}

	internal static unsafe int GetUpdateCount(CSeasConsoleDoc* document)
	{
		return *Field(document, 236);
	}

	internal static unsafe void IncrementUpdateCount(CSeasConsoleDoc* document)
	{
		*Field(document, 236) = *Field(document, 236) + 1;
	}

	internal static unsafe void ResetDocumentState(CSeasConsoleDoc* document)
	{
		*Field(document, 236) = 0;
		EmptyString(At(document, 264));
		// The buffer is detached from the cache at 224 before it is deleted, so the cache does not
		// keep a pointer to freed memory.
		delete(DetachCacheBuffer((DocumentCache*)At(document, 224)));
	}

	internal static unsafe int SaveModifiedSeasConsoleDoc(CSeasConsoleDoc* document)
	{
		// Any nonzero result from the base is normalized to 1.
		return DocumentSaveModified((CDocument*)document) != 0 ? 1 : 0;
	}

	internal static unsafe void SerializeDocument(CSeasConsoleDoc* document, CArchive* ar)
	{
	}

	internal static unsafe int GetAccessibleChild(CFormView* view, tagVARIANT varChild, IDispatch** ppdispChild)
	{
		return WndGetAccessibleChild((CWnd*)view, varChild, ppdispChild);
	}

	internal static unsafe int GetAccessibleChildCount(CFormView* view, int* pcountChildren)
	{
		*pcountChildren = WndGetAccessibleChildCount((CWnd*)view);
		// Always reports success (S_OK). The count comes only from WndGetAccessibleChildCount.
		return 0;
	}

	internal static unsafe int GetAccessibleName(CFormView* view, tagVARIANT varChild, char** pszName)
	{
		return WndGetAccessibleName((CWnd*)view, varChild, pszName);
	}

	internal static unsafe int GetAccessibleLocation(CFormView* view, int* pxLeft, int* pyTop, int* pcxWidth, int* pcyHeight, tagVARIANT varChild)
	{
		// The base takes varChild first, so the arguments are reordered here and passed through
		// unchanged otherwise.
		return WndGetAccessibleLocation((CWnd*)view, varChild, pxLeft, pyTop, pcxWidth, pcyHeight);
	}

	internal static unsafe int HitTestAccessible(CFormView* view, int xLeft, int yTop, tagVARIANT* pvarChild)
	{
		return WndHitTestAccessible((CWnd*)view, xLeft, yTop, pvarChild);
	}

	internal static unsafe CSeasConsoleDoc* GetSeasConsoleDoc(CSeasConsoleView* view)
	{
		// Returns the document pointer at 84 without any type check. The panel methods below
		// depend on it.
		return (CSeasConsoleDoc*)*Field(view, 84);
	}

	internal static unsafe CObject* CreateSeasConsoleView()
	{
		// Same pattern as CreateSeasConsoleDoc, with a 780-byte object.
		CSeasConsoleView* view = (CSeasConsoleView*)@new(780u);
		if (view == null)
		{
			return null;
		}
		try
		{
			return (CObject*)ConstructSeasConsoleView(view);
		}
		catch
		{
			delete(view);
			throw;
		}
	}

	internal static unsafe CRuntimeClass* GetSeasConsoleViewBaseClass()
	{
		return FormViewRuntimeClass();
	}

	internal static unsafe AFX_MSGMAP* GetSeasConsoleViewMessageMap(CSeasConsoleView* view)
	{
		return GetThisSeasConsoleViewMessageMap();
	}

	internal static unsafe void DoSeasConsoleViewDataExchange(CSeasConsoleView* view, CDataExchange* pDX)
	{
		// Four controls are bound with no values exchanged, and the offsets are not listed in
		// ascending order.
		DDX_Control(pDX, 1000, (CWnd*)At(view, 180));
		DDX_Control(pDX, 1038, (CWnd*)At(view, 696));
		DDX_Control(pDX, 1041, (CWnd*)At(view, 360));
		DDX_Control(pDX, 1040, (CWnd*)At(view, 444));
	}

	internal static unsafe int PreCreateSeasConsoleView(CSeasConsoleView* view, tagCREATESTRUCTA* cs)
	{
		return WndPreCreateWindow((CView*)view, cs);
	}

	internal static unsafe int OnSeasConsoleMessage(CSeasConsoleView* view, uint wParam, int lParam)
	{
		// The message is always reported as handled with 0, whatever the document does with it.
		OnRemoteCommand(GetSeasConsoleDoc(view), wParam, lParam);
		return 0;
	}

	internal static unsafe void SetRefreshInterval(CSeasConsoleView* view)
	{
		*Field(view, 164) = 60;
	}

	internal static unsafe void RefreshDocumentPanel(CSeasConsoleView* view)
	{
		RefreshPanel(GetSeasConsoleDoc(view));
	}

	internal static unsafe void ClearDocumentPanel(CSeasConsoleView* view)
	{
		ClearPanel(GetSeasConsoleDoc(view));
	}

	internal static unsafe void UpdateDocumentPanel(CSeasConsoleView* view)
	{
		UpdatePanel(GetSeasConsoleDoc(view));
	}

	internal static unsafe CRuntimeClass* GetSmtpSettingsDlgBaseClass()
	{
		return DialogRuntimeClass();
	}

	internal static unsafe void DoSmtpSettingsDataExchange(CSmtpServerSettingsDlg* dialog, CDataExchange* pDX)
	{
		DDX_Control(pDX, 1028, (CWnd*)At(dialog, 116));
		DDX_Text(pDX, 1028, (CStringT*)At(dialog, 200));
		DDX_Control(pDX, 1030, (CWnd*)At(dialog, 204));
		DDX_Text(pDX, 1030, (CStringT*)At(dialog, 288));
		DDX_Control(pDX, 1031, (CWnd*)At(dialog, 292));
		DDX_Text(pDX, 1031, (CStringT*)At(dialog, 376));
		DDX_Control(pDX, 1003, (CWnd*)At(dialog, 380));
		DDX_Text(pDX, 1003, (CStringT*)At(dialog, 464));
		DDX_Check(pDX, 1032, Field(dialog, 468));
		DDX_Control(pDX, 1033, (CWnd*)At(dialog, 472));
		DDX_Text(pDX, 1033, (CStringT*)At(dialog, 556));
	}

	internal static unsafe AFX_MSGMAP* GetSmtpSettingsMessageMap(CSmtpServerSettingsDlg* dialog)
	{
		return GetThisSmtpSettingsMessageMap();
	}

	internal static unsafe int InitSmtpSettingsDialog(CSmtpServerSettingsDlg* dialog)
	{
		DialogOnInitDialog((CDialog*)dialog);
		LoadSmtpSettings(dialog);
		// The combo must be filled before the saved selection is applied below.
		FillSecurityCombo(dialog);
		sbyte* selection = GetString(At(dialog, 556));
		// The combo's handle at 504 is the window handle (offset 32) of the control bound at 472.
		// Message 333 is CB_SELECTSTRING, and wParam -1 searches the whole list for the string at
		// 556.
		SendMessageA((HWND__*)*Field(dialog, 504), 333u, uint.MaxValue, (int)selection);
		return 1;
	}

	internal static unsafe CWnd* GetChildWindow(CWnd* window, int nID, int bOnlyPerm)
	{
		// Searches under the window handle at offset 32 for the child with the given ID.
		return GetDescendantWindow((HWND__*)*Field(window, 32), nID, bOnlyPerm);
	}

	internal static unsafe CObject* CreateMainFrame()
	{
		// Same allocate-and-construct pattern as CreateSeasConsoleDoc, with a 1080-byte frame.
		CMainFrame* frame = (CMainFrame*)@new(1080u);
		if (frame == null)
		{
			return null;
		}
		try
		{
			return (CObject*)ConstructMainFrame(frame);
		}
		catch
		{
			delete(frame);
			throw;
		}
	}

	internal static unsafe CRuntimeClass* GetMainFrameBaseClass()
	{
		return FrameWndRuntimeClass();
	}

	internal static unsafe AFX_MSGMAP* GetMainFrameMessageMap(CMainFrame* frame)
	{
		return GetThisMainFrameMessageMap();
	}

	internal static unsafe int PreCreateMainFrame(CMainFrame* frame, tagCREATESTRUCTA* cs)
	{
		// When the base refuses, the struct is left unchanged and creation is cancelled.
		if (WndPreCreateWindow((CFrameWnd*)frame, cs) == 0)
		{
			return 0;
		}
		*Field(cs, 32) = 524288;
		return 1;
	}

	internal static unsafe void InitializeTrayIcon(CMainFrame* frame)
	{
		// 0 is SW_HIDE, so the frame stays hidden and the tray object at 232 carries the
		// interface.
		WndShowWindow((CWnd*)frame, 0);
		SetMenuDefaultItem((CSystemTray*)At(frame, 232), 3u, 1);
	}

	internal static unsafe void UpdateMainFrame(CMainFrame* frame)
	{
		RefreshFrameTrayIcon(frame);
	}

	internal static unsafe int FormatMessageBuffer(FormatBuffer* destination, sbyte* format, sbyte* arguments)
	{
		// The destination must hold at least 256 bytes. vsprintf_s returns the count written,
		// excluding the terminator.
		return vsprintf_s((sbyte*)destination, 256u, format, arguments);
	}

	internal static unsafe void InitializeInstance(CSeasConsoleApp* application)
	{
		AmverSeasAppInitInstance((CAmverSeasApp*)application);
	}

	internal static unsafe int ExitInstance(CSeasConsoleApp* application)
	{
		return AmverSeasAppExitInstance((CAmverSeasApp*)application);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AdminDatabaseExists(CAdminDataProvider* provider)
	{
		bool exists = false;
		// Offset 4 holds a GCHandle to a managed string path. File.Exists returns false for null
		// or missing paths.
		GCHandle pathHandle = GCHandle.FromIntPtr(new IntPtr(*Field(provider, 4)));
		if (File.Exists((string)pathHandle.Target))
		{
			// The table lookup runs only when the file exists, so a missing file yields false
			// without reaching the provider.
			exists = TableExists((CSQLiteDataProvider*)provider, "Admin");
		}
		return exists;
	}
}
