using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Runtime.InteropServices;
using System.Threading;

// The rest of the part's missing native half: the SQLite provider's slots and queries, the serial
// window's open, close and listener, GSM text, shared memory's constructor, the vectors' storage,
// the group box and the status bar.
internal partial class Module1
{
	/// <summary>CSQLiteDataProvider(): GCHandles for the last error, the path and the connection string.</summary>
	internal static unsafe void ConstructDataProvider(CSQLiteDataProvider* provider)
	{
		for (int slot = 0; slot < 12; slot += 4)
		{
			*Field(provider, slot) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(""));
		}
	}

	internal static unsafe string GetBufferText(GcRootString* slot) => (string)GCHandle.FromIntPtr((IntPtr)(*(int*)slot)).Target;

	internal static unsafe void SetBufferText(GcRootString* slot, string text)
	{
		GCHandle handle = GCHandle.FromIntPtr((IntPtr)(*(int*)slot));
		handle.Target = text;
	}

	/// <summary>Runs a query (with its parameters) and returns its rows; an error leaves its message in the status slot and gives null.</summary>
	internal static unsafe DataTable ExecuteQuery(CSQLiteDataProvider* provider, string sql, Dictionary<string, object> parameters = null)
	{
		try
		{
			using (var connection = new SQLiteConnection(GetBufferText((GcRootString*)At(provider, 8))))
			using (var command = new SQLiteCommand(sql, connection))
			{
				foreach (var parameter in parameters ?? new Dictionary<string, object>())
				{
					command.Parameters.AddWithValue(parameter.Key, parameter.Value);
				}
				connection.Open();
				var table = new DataTable();
				using (var reader = command.ExecuteReader())
				{
					table.Load(reader);
				}
				return table;
			}
		}
		catch (Exception ex)
		{
			SetBufferText((GcRootString*)provider, ex.Message);
			return null;
		}
	}

	/// <summary>Runs a statement; the error goes to the caller, which keeps its message.</summary>
	internal static unsafe int ExecuteNonQuery(CSQLiteDataProvider* provider, string sql)
	{
		using (var connection = new SQLiteConnection(GetBufferText((GcRootString*)At(provider, 8))))
		using (var command = new SQLiteCommand(sql, connection))
		{
			connection.Open();
			return command.ExecuteNonQuery();
		}
	}

	/// <summary>The Value of the Admin row with that Key; null when there is none or no Admin table.</summary>
	internal static unsafe string GetAdminValue(CAdminDataProvider* provider, string key)
	{
		if (!AdminDatabaseExists(provider))
		{
			return null;
		}
		DataTable table = ExecuteQuery((CSQLiteDataProvider*)provider, "SELECT Value FROM Admin WHERE Key = @key;", new Dictionary<string, object> { { "@key", key } });
		return table != null && table.Rows.Count > 0 ? table.Rows[0][0].ToString() : null;
	}

	/// <summary>
	/// CSerialWnd::Open: opens the port, keeps the window, message and lParam that receive its
	/// events, watches for received data, and starts the listener. Returns the error (0 on
	/// success), kept at 4 as well.
	/// </summary>
	internal static unsafe int OpenSerialWnd(CSerialWnd* serial, sbyte* lpszDevice, HWND__* hwndDest, uint nComMsg, int lParam, uint dwInQueue, uint dwOutQueue)
	{
		void* handle = CreateFileA(lpszDevice, 3221225472u, 0u, null, 3u, 0x40000000u, null);
		if (new IntPtr(handle) == new IntPtr(-1))
		{
			*Field(serial, 4) = (int)GetLastError();
			return *Field(serial, 4);
		}
		*Field(serial, 8) = (int)handle;
		*Field(serial, 40) = (int)hwndDest;
		*Field(serial, 44) = (int)nComMsg;
		*Field(serial, 48) = lParam;
		SetEventMask((CSerial*)serial, (uint)CSerial.EEvent.EEventRecv);
		StartWorker(serial, 24, () => WaitEventThread(serial));
		return 0;
	}

	/// <summary>CSerialWnd's destructor: the port closes, with its listener.</summary>
	internal static unsafe void DestroySerialWnd(CSerialWnd* serial)
	{
		CloseSerialWnd(serial);
	}

	/// <summary>
	/// CSerialEx's listener: until its stop flag (28) is set, it waits for the port's events; while
	/// data waits to be read and the mask asks for it, the event (EEventRecv) goes to OnEvent.
	/// </summary>
	internal static unsafe uint RunSerialListener(CSerialEx* serial)
	{
		uint mask;
		while (Volatile.Read(ref *Field(serial, 28)) == 0 && WaitCommEvent((void*)*Field(serial, 8), &mask, 100u) != 0)
		{
			if (mask != 0 && (*Field(serial, 16) & (int)CSerial.EEvent.EEventRecv) != 0)
			{
				PostSerialEvent((CSerialWnd*)serial, CSerial.EEvent.EEventRecv, 0);
			}
			Sleep(20u);
		}
		return 0u;
	}

	/// <summary>CSerialEx::Close: the listener stops and is waited for, then the port closes.</summary>
	internal static unsafe int CloseSerialEx(CSerialEx* serial)
	{
		StopWorker(serial, 24, uint.MaxValue);
		return ClosePort((CSerial*)serial);
	}

	/// <summary>
	/// The GSM 7-bit default alphabet in ASCII: characters with no ASCII form become '?', and an
	/// escape (27) takes the next septet from the extension table. *ascii gets a new NUL-terminated
	/// buffer; the result is its length.
	/// </summary>
	internal static unsafe int ConvertGsmToAscii(CPduConverter* converter, sbyte* gsm, int length, sbyte** ascii)
	{
		const string escaped = "\f^{}\\[~]|";
		const string escapeCodes = "\n\u0014()/<=>@";
		sbyte* text = (sbyte*)malloc((uint)(length + 1));
		int n = 0;
		for (int i = 0; i < length; i++)
		{
			int septet = gsm[i] & 0x7f;
			if (septet == 27 && i + 1 < length)
			{
				int code = escapeCodes.IndexOf((char)(gsm[++i] & 0x7f));
				text[n++] = (sbyte)(code < 0 ? '?' : escaped[code]);
			}
			else
			{
				bool same = (septet >= 0x20 && septet <= 0x5a && septet != 0x24 && septet != 0x40) || (septet >= 0x61 && septet <= 0x7a);
				text[n++] = (sbyte)(same ? septet : septet == 0 ? '@' : septet == 2 ? '$' : septet == 10 || septet == 13 ? septet : septet == 0x11 ? '_' : '?');
			}
		}
		text[n] = 0;
		*ascii = text;
		return n;
	}

	/// <summary>CSharedMemory(name, length): no mapping yet (the closed handle is -1); the mutex that
	/// guards it is shared by name.</summary>
	internal static unsafe CSharedMemory* ConstructSharedMemory(CSharedMemory* memory, string name, int length)
	{
		ZeroBytes(memory, 52);
		SetStringText(&memory->_sName, name);
		memory->_dwLength = length;
		memory->_hSharedMemory = (void*)(-1);
		sbyte* mutexName = (sbyte*)Marshal.StringToHGlobalAnsi(name + "Mutex");
		memory->_sect = CreateMutexA(null, 0, mutexName);
		Marshal.FreeHGlobal((IntPtr)mutexName);
		return memory;
	}

	internal static unsafe std.basic_string* AllocateEntries(std.StringAllocator* allocator, uint count) => (std.basic_string*)@new(count * 28u);

	internal static unsafe CIniFile.section* AllocateSections(std.SectionAllocator* allocator, uint count) => (CIniFile.section*)@new(count * 72u);

	internal static unsafe std.basic_string* CopyConstructEntries(std.EntryVector* vector, std.basic_string* first, std.basic_string* last, std.basic_string* dest) => (std.basic_string*)CopyConstructStrings(vector, first, last, dest);

	/// <summary>vector::clear: the strings go, the storage stays.</summary>
	internal static unsafe void EraseEntries(std.EntryVector* vector)
	{
		DestroyEntryRange(vector, vector->_Mypair._Myfirst, vector->_Mypair._Mylast);
		vector->_Mypair._Mylast = vector->_Mypair._Myfirst;
	}

	/// <summary>A section's destructor: its three string vectors free their strings and storage.</summary>
	internal static unsafe void DestroySection(CIniFile.section* section)
	{
		for (int i = 0; i < 3; i++)
		{
			ClearEntries((std.EntryVector*)section + i);
		}
	}

	/// <summary>CArray::SetSize for icons, laid out as MFC's other slot arrays: the new slots are empty;
	/// growth is by nGrowBy (-1 keeps it).</summary>
	internal static unsafe void SetIconArraySize(IconArray* icons, int nNewSize, int nGrowBy)
	{
		if (nGrowBy >= 0)
		{
			*Field(icons, 16) = nGrowBy;
		}
		SetSlotArraySize(icons, nNewSize);
	}

	/// <summary>CXGroupBox(): text after an icon, with a border, 16-pixel icons spaced by 4.</summary>
	internal static unsafe void ConstructGroupBox(CXGroupBox* box)
	{
		*(void***)box = NewVtable(null, null, (delegate*<CXGroupBox*, AFX_MSGMAP*>)&GetMessageMap);
		box->_sizeIcon._cx = box->_sizeIcon._cy = 16;
		box->_nSpacing = 4;
		box->_bHasBorder = 1;
	}

	internal static unsafe AFX_MSGMAP* GetThisGroupBoxMessageMap() => GetBaseMessageMap();

	/// <summary>Draws the group box's title (nothing is drawn here): returns the text's right edge,
	/// an average character taking 7 pixels.</summary>
	internal static unsafe int DrawGroupText(CXGroupBox* box, CDC* pDC, CRect* rect)
	{
		string text = GetWindowRecord((int)box->_hWnd)?.Text ?? "";
		return rect->_left + (text.Length == 0 ? 0 : text.Length * 7 + 4);
	}

	/// <summary>The disabled look of an icon: a blank icon of its own.</summary>
	internal static unsafe HICON__* CreateGhostedIcon(CXGroupBox* box, HICON__* hIcon) => LoadIconA(null, 0u);

	internal static unsafe AFX_MSGMAP* GetThisStatusBarMessageMap() => GetBaseMessageMap();

	/// <summary>CSeasStatusBar(): a status bar with no window yet.</summary>
	internal static unsafe CSeasStatusBar* ConstructStatusBar(CSeasStatusBar* bar)
	{
		ZeroBytes(bar, 168);
		*(void***)bar = NewVtable(null, null, (delegate*<CSeasStatusBar*, AFX_MSGMAP*>)&GetStatusBarMessageMap);
		return bar;
	}
}
