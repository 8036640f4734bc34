// The AutoIMET document's acquisition (its port threads, the instrument lines it reads, its
// position rows), the logger view that shows it, and the main frame's and view's message maps.
// Instruments send NMEA 0183 sentences: $--MDA (pressure, temperatures, humidity, dew point,
// true wind), $--MWV (relative wind) and $--RMC (GPS time, position, speed, course, date).
using System;
using System.Globalization;

internal partial class Module1
{
	/// <summary>The view's instrument pairs in its exchange order: check offset, value offset, and
	/// the observation's field (0: the GPS position) with the instrument that measures it.</summary>
	private static readonly int[] s_viewPairs =
	{
		816, 1560, 0, 0, 820, 1648, 16, 1, 824, 1736, 28, 2, 828, 1824, 32, 2, 832, 1912, 24, 4, 836, 2000, 12, 2,
		840, 636, 40, 3, 844, 724, 36, 3, 848, 2264, 84, 3, 852, 2352, 88, 3, 856, 2176, 44, 2,
	};

	/// <summary>The instruments' checks (their ids, in the pairs' order).</summary>
	private static readonly int[] s_checkIds = { 1007, 1015, 1017, 1019, 1021, 1024, 1032, 1035, 1040, 1026, 1038 };

	private static readonly string[] s_instruments = { "GPS", "Barometer", "Thermometer", "Anemometer", "Hygrometer" };

	/// <summary>The logger view's constructor: a form view with empty values.</summary>
	internal unsafe static CAutoImetDataLoggerView* ConstructLoggerView(CAutoImetDataLoggerView* e)
	{
		Module1.Zero(e, 4300);
		*(void***)e = Module1.NewVtable((delegate*<CAutoImetDataLoggerView*, CDataExchange*, void>)&Module1.ExchangeLoggerViewData, null, (delegate*<CAutoImetDataLoggerView*, AFX_MSGMAP*>)&Module1.GetLoggerViewMessageMap);
		return e;
	}

	/// <summary>A message map entry: message, notification code, control id, signature, handler.</summary>
	internal unsafe static AFX_MSGMAP_ENTRY Entry(uint message, uint code, uint id, uint sig, void* handler) => new AFX_MSGMAP_ENTRY(message, code, id, id, sig, (IntPtr)handler);

	private static IntPtr s_viewMap, s_frameMap;

	/// <summary>The view's message map: WM_CREATE, the port's events (WM_USER + 1), the instruments'
	/// checks and the call sign typed (1029, EN_CHANGE), start (1030), the meta data, synoptic code and
	/// data source panes (1044, 1048, 1062), and WM_DESTROY.</summary>
	internal unsafe static AFX_MSGMAP* LoggerViewMessageMap()
	{
		if (s_viewMap != IntPtr.Zero)
			return (AFX_MSGMAP*)s_viewMap;
		void* toggle = (delegate*<CAutoImetDataLoggerView*, void>)&Module1.OnLoggerChoiceChanged;
		var entries = new System.Collections.Generic.List<AFX_MSGMAP_ENTRY>
		{
			Module1.Entry(WM_CREATE, 0U, 0U, AfxSig_is, (delegate*<CAutoImetDataLoggerView*, void*, int>)&Module1.OnCreateLoggerView),
			Module1.Entry(WM_USER + 1U, 0U, 0U, AfxSig_lwl, (delegate*<CAutoImetDataLoggerView*, uint, int, int>)&Module1.OnSerialPortMessage),
			Module1.Entry(WM_COMMAND, 0U, 1030U, AfxSig_vv, (delegate*<CAutoImetDataLoggerView*, void>)&Module1.OnStartAcquisition),
			Module1.Entry(WM_COMMAND, 0U, 1044U, AfxSig_vv, (delegate*<CAutoImetDataLoggerView*, void>)&Module1.ShowMetaDataPane),
			Module1.Entry(WM_COMMAND, 0U, 1048U, AfxSig_vv, (delegate*<CAutoImetDataLoggerView*, void>)&Module1.ShowSynopticCodePane),
			Module1.Entry(WM_COMMAND, 0U, 1062U, AfxSig_vv, (delegate*<CAutoImetDataLoggerView*, void>)&Module1.ShowDataSourcePane),
			Module1.Entry(WM_DESTROY, 0U, 0U, AfxSig_vv, (delegate*<CAutoImetDataLoggerView*, void>)&Module1.OnDestroyLoggerView),
			Module1.Entry(WM_COMMAND, 0x300U, 1029U, AfxSig_vv, toggle),
		};
		foreach (int id in s_checkIds)
			entries.Add(Module1.Entry(WM_COMMAND, 0U, (uint)id, AfxSig_vv, toggle));
		return (AFX_MSGMAP*)(s_viewMap = (IntPtr)Module1.NewMessageMap(null, entries.ToArray()));
	}

	/// <summary>The main frame's map: WM_CREATE makes its status bar (at 332).</summary>
	internal unsafe static AFX_MSGMAP* MainFrameMessageMap()
	{
		if (s_frameMap == IntPtr.Zero)
			s_frameMap = (IntPtr)Module1.NewMessageMap(null, Module1.Entry(WM_CREATE, 0U, 0U, AfxSig_is, (delegate*<CMainFrame*, void*, int>)&Module1.OnCreateMainFrame));
		return (AFX_MSGMAP*)s_frameMap;
	}

	internal unsafe static int OnCreateMainFrame(CMainFrame* e, void* cs)
	{
		*(int*)((byte*)e + 332) = (int)Module1.CreateStatusBar();
		return 0;
	}

	/// <summary>The view's WM_CREATE: its three panes (meta data, synoptic code, data source; their
	/// windows at 156, 160, 164) on the document, then the document's values with the call sign kept
	/// in AutoImetBBXX.</summary>
	internal unsafe static int OnCreateLoggerView(CAutoImetDataLoggerView* e, void* cs)
	{
		CAutoImetDataLoggerDoc* doc = Module1.GetDataLoggerDoc(e);
		CMetAdminDataProvider* provider = *(CMetAdminDataProvider**)((byte*)Module1.AfxGetApp() + 240);
		if (Module1.AutoImetBBXXTableExists(provider))
			foreach (System.Data.DataRow row in Module1.ExecuteQuery((CSQLiteDataProvider*)provider, "SELECT Value FROM AutoImetBBXX WHERE Code = 'CallSign'").Rows)
				Module1.SetStringText((byte*)doc + 2468, row[0].ToString());
		*(int*)((byte*)doc + 2436) = (int)e;
		*(int*)((byte*)e + 156) = *(int*)((byte*)Module1.OpenMetaDataDlg(doc, (CWnd*)e) + 32);
		*(int*)((byte*)e + 160) = *(int*)((byte*)Module1.OpenSynopticCodeDlg(doc, (CWnd*)e) + 32);
		*(int*)((byte*)e + 164) = *(int*)((byte*)Module1.OpenSetupDataSourceDlg(doc, (CWnd*)e) + 32);
		Module1.UpdateLoggerView(e);
		return 0;
	}

	/// <summary>CView::OnUpdate: the document's values into the view's members and controls, and
	/// the synoptic code into its pane.</summary>
	internal unsafe static void UpdateLoggerView(CAutoImetDataLoggerView* e)
	{
		byte* doc = (byte*)Module1.GetDataLoggerDoc(e);
		for (int i = 0; i < s_viewPairs.Length; i += 4)
		{
			*(int*)((byte*)e + s_viewPairs[i]) = *(int*)(doc + 2448 + s_viewPairs[i + 3] * 4);
			string value = s_viewPairs[i + 2] == 0 ? Module1.PositionText(doc + 176) : Module1.GetStringText(doc + 84 + s_viewPairs[i + 2]);
			Module1.SetStringText((byte*)e + s_viewPairs[i + 1], value);
		}
		Module1.SetStringText((byte*)e + 944, Module1.GpsFieldsText(doc + 316, "/"));
		Module1.SetStringText((byte*)e + 1032, Module1.GpsFieldsText(doc + 344, ":"));
		Module1.SetStringText((byte*)e + 1120, Module1.GetStringText(doc + 272));
		Module1.SetStringText((byte*)e + 1208, Module1.GetStringText(doc + 296));
		Module1.SetStringText((byte*)e + 1296, Module1.GetStringText(doc + 1084 + 332));
		Module1.SetStringText((byte*)e + 1384, Module1.GetStringText(doc + 1084 + 328));
		Module1.SetStringText((byte*)e + 1472, Module1.GetSampleCount((CAutoImetDataLoggerDoc*)doc).ToString());
		Module1.SetStringText((byte*)e + 548, Module1.GetStringText(doc + 2444));
		Module1.SetStringText((byte*)e + 2524, Module1.GetStringText(doc + 2468));
		Module1.SetStringText((byte*)e + 2612, Module1.GetStringText(doc + 2472));
		Module1.UpdateData((CWnd*)e, 0);
		Module1.RefreshSynopticCodeDlg((CAutoImetDataLoggerDoc*)doc, *(int*)((byte*)e + 160));
	}

	/// <summary>The view's checks into the document's instruments and the met admin database, its
	/// call sign (1029) into the document and AutoImetBBXX.</summary>
	internal unsafe static void SaveLoggerViewChoices(CAutoImetDataLoggerView* e)
	{
		byte* doc = (byte*)Module1.GetDataLoggerDoc(e);
		Module1.CopyStringHandle(doc + 2468, (byte*)e + 2524);
		int[] checks = { 816, 820, 824, 840, 832 };
		CMetAdminDataProvider* provider = *(CMetAdminDataProvider**)((byte*)Module1.AfxGetApp() + 240);
		for (int i = 0; i < 5; i++)
		{
			*(int*)(doc + 2448 + i * 4) = *(int*)((byte*)e + checks[i]) != 0 ? 1 : 0;
			Module1.SetInstrumentActive(provider, s_instruments[i], *(int*)((byte*)e + checks[i]) != 0);
		}
		Module1.SetAutoImetBBXXValue(provider, "CallSign", Module1.GetStringText((byte*)e + 2524));
	}

	/// <summary>The document acquires while its port threads run.</summary>
	internal unsafe static int IsAcquiring(int doc) => *(int*)(doc + 3172) != 0 ? 1 : 0;

	internal unsafe static bool IsActive(CAutoImetDataLoggerDoc* e, int instrument) => *(int*)((byte*)e + 2448 + instrument * 4) != 0;

	/// <summary>After the threads stopped: the port closes and the threads are forgotten.</summary>
	internal unsafe static void CloseAcquisitionPort(CAutoImetDataLoggerDoc* e)
	{
		Module1.CloseSerialPort((CSerialMFC*)((byte*)e + 1028));
		*(int*)((byte*)e + 3172) = *(int*)((byte*)e + 3176) = 0;
	}

	/// <summary>Stops the acquisition (when the view or the document goes, and before a restart).</summary>
	internal unsafe static void StopAcquisition(int doc)
	{
		if (Module1.IsAcquiring(doc) == 1)
		{
			Module1.StopOpenPortThread(*(int*)(doc + 3172), uint.MaxValue);
			Module1.StopReadPortThread(*(int*)(doc + 3176), uint.MaxValue);
			Module1.CloseAcquisitionPort((CAutoImetDataLoggerDoc*)doc);
		}
	}

	/// <summary>(Re)starts the acquisition on the port's device: the open thread opens the port for
	/// the view, the read thread waits for read requests.</summary>
	internal unsafe static void StartAcquisition(int doc)
	{
		Module1.StopAcquisition(doc);
		string device = Module1.GetStringText((void*)(doc + 2444));
		CWnd* view = *(CWnd**)(doc + 2436);
		*(int*)(doc + 3172) = Module1.NewPortThread((CAutoImetDataLoggerDoc*)doc, device, view, &Module1.OpenSerialPortThreadEntry);
		*(int*)(*(int*)(doc + 3172) + 24) = 1;
		*(int*)(doc + 3176) = Module1.NewPortThread((CAutoImetDataLoggerDoc*)doc, device, view, &Module1.ReadSerialPortThreadEntry);
	}

	/// <summary>The port's event: received text is split into lines, each complete one read into
	/// the document, and the views updated.</summary>
	internal unsafe static void OnPortEvent(int doc, uint wParam, int lParam)
	{
		if ((wParam & 0xFFFF) != (uint)CSerial.EEvent.EEventRecv || *(int*)(doc + 1028 + 12) == 0)
			return;
		string pending = Module1.GetStringText((void*)(doc + 2440)) + Module1.ReadSerialText((CSerial*)(doc + 1028));
		int end;
		while ((end = pending.IndexOf('\n')) >= 0)
		{
			Module1.ReadInstrumentLine((CAutoImetDataLoggerDoc*)doc, pending.Substring(0, end).Trim());
			pending = pending.Substring(end + 1);
		}
		Module1.SetStringText((void*)(doc + 2440), pending);
		if (*(int*)(doc + 2436) != 0)
			Module1.UpdateLoggerView(*(CAutoImetDataLoggerView**)(doc + 2436));
	}

	/// <summary>One instrument sentence into the document, for the instruments that are active.</summary>
	internal unsafe static void ReadInstrumentLine(CAutoImetDataLoggerDoc* e, string line)
	{
		byte* doc = (byte*)e;
		if (line.Length < 6 || line[0] != '$')
			return;
		Module1.SetStringText(doc + 2472, line);
		*(int*)(doc + 984) += 1;
		string[] f = line.Split('*')[0].Split(',');
		string type = f[0].Substring(3);
		if (type == "MDA" && f.Length > 17)
		{
			if (Module1.IsActive(e, 1) && double.TryParse(f[3], NumberStyles.Float, CultureInfo.InvariantCulture, out double bars))
				Module1.SetStringText(doc + 84 + 16, (bars * 1000d).ToString("F1", CultureInfo.InvariantCulture));
			if (Module1.IsActive(e, 2))
			{
				Module1.SetStringText(doc + 84 + 28, f[5]);
				Module1.SetStringText(doc + 84 + 32, f[7]);
				Module1.SetStringText(doc + 84 + 12, f[11]);
			}
			if (Module1.IsActive(e, 4))
				Module1.SetStringText(doc + 84 + 24, f[9]);
			if (Module1.IsActive(e, 3))
			{
				Module1.SetStringText(doc + 84 + 40, f[13]);
				Module1.SetStringText(doc + 84 + 36, f[17]);
			}
		}
		else if (type == "MWV" && f.Length > 3 && f[2] == "R" && Module1.IsActive(e, 3))
		{
			Module1.SetStringText(doc + 84 + 84, f[1]);
			Module1.SetStringText(doc + 84 + 88, f[3]);
		}
		else if (type == "RMC" && f.Length > 9 && f[2] == "A" && Module1.IsActive(e, 0) && f[1].Length >= 6 && f[3].Length >= 4 && f[5].Length >= 5 && f[9].Length == 6)
		{
			// Time, latitude, longitude, speed, course and date into the GPS values.
			int[] offsets = { 344, 348, 352, 212, 216, 220, 240, 244, 248, 272, 276, 296, 316, 320, 324 };
			string[] values =
			{
				f[1].Substring(0, 2), f[1].Substring(2, 2), f[1].Substring(4, 2), f[3].Substring(0, 2), f[3].Substring(2), f[4],
				f[5].Substring(0, 3), f[5].Substring(3), f[6], f[7], "kn", f[8], f[9].Substring(0, 2), f[9].Substring(2, 2), f[9].Substring(4, 2),
			};
			for (int i = 0; i < offsets.Length; i++)
				Module1.SetStringText(doc + offsets[i], values[i]);
			foreach (int valid in new[] { 224, 252, 280, 300, 328, 356 })
				*(int*)(doc + valid) = 1;
			Module1.AddPositionRow(e, f);
		}
	}

	/// <summary>Every quarter hour of GPS time the position joins the 13 rows (3 hours, oldest
	/// first), and the speed and course made good are worked out again and kept as RCS data.</summary>
	private unsafe static void AddPositionRow(CAutoImetDataLoggerDoc* e, string[] f)
	{
		int slot = int.Parse(f[9].Substring(0, 2)) * 96 + int.Parse(f[1].Substring(0, 2)) * 4 + int.Parse(f[1].Substring(2, 2)) / 15;
		if (*(int*)((byte*)e + 2476) == slot + 1)
			return;
		*(int*)((byte*)e + 2476) = slot + 1;
		double latitude = Module1.ParseDegrees(f[3], 2) * (f[4] == "S" ? -1d : 1d);
		double longitude = Module1.ParseDegrees(f[5], 3) * (f[6] == "W" ? -1d : 1d);
		RowVector* rows = Module1.GetPositionRows(e);
		for (uint i = 0; i < 12U; i++)
			Module1.AssignDoubleVector(Module1.RowAt(rows, i), Module1.RowAt(rows, i + 1U));
		*Module1.DoubleAt(Module1.RowAt(rows, 12U), 0U) = latitude;
		*Module1.DoubleAt(Module1.RowAt(rows, 12U), 1U) = longitude;
		Module1.UpdateSpeedMadeGood(e);
		Module1.UpdateCourseMadeGood(e);
		Module1.SetMadeGood(e);
	}

	/// <summary>The 3-hour speed and course made good (when known) as the RCS data's texts.</summary>
	internal unsafe static void SetMadeGood(CAutoImetDataLoggerDoc* e)
	{
		int text = 0;
		if (*(double*)((byte*)e + 656) != -1d)
		{
			Module1.SetStringText(&text, (*(double*)((byte*)e + 656)).ToString("F1", CultureInfo.InvariantCulture));
			Module1.SetShipAverageSpeed3Hours((CRcsData*)((byte*)e + 1084), (CString*)&text);
		}
		if (*(double*)((byte*)e + 664) != -1d)
		{
			Module1.SetStringText(&text, (*(double*)((byte*)e + 664)).ToString("F0", CultureInfo.InvariantCulture));
			Module1.SetShipTrueCourse((CRcsData*)((byte*)e + 1084), (CString*)&text);
		}
		Module1.DestroyStringHandle(&text);
	}

	private static double ParseDegrees(string value, int degreeDigits)
	{
		return int.Parse(value.Substring(0, degreeDigits)) + double.Parse(value.Substring(degreeDigits), CultureInfo.InvariantCulture) / 60d;
	}

	/// <summary>The GPS position as "DD MM.MM C DDD MM.MM C", empty while unknown.</summary>
	private unsafe static string PositionText(byte* gps)
	{
		if (*(int*)(gps + 48) == 0)
			return "";
		return Module1.GetStringText(gps + 36) + " " + Module1.GetStringText(gps + 40) + " " + Module1.GetStringText(gps + 44) + " "
			+ Module1.GetStringText(gps + 64) + " " + Module1.GetStringText(gps + 68) + " " + Module1.GetStringText(gps + 72);
	}

	/// <summary>The GPS date (DD/MM/YY) or time (hh:mm:ss): its three fields from fields, their valid
	/// flag after them; empty while unknown.</summary>
	private unsafe static string GpsFieldsText(byte* fields, string separator)
	{
		if (*(int*)(fields + 12) == 0)
			return "";
		return Module1.GetStringText(fields) + separator + Module1.GetStringText(fields + 4) + separator + Module1.GetStringText(fields + 8);
	}

	/// <summary>The set-up's sensors, made when first asked for.</summary>
	internal unsafe static CBarograph* GetBarograph(BarographSlot* slot) => (CBarograph*)Module1.SensorIn(slot, 24U);

	internal unsafe static CBarometer* GetBarometer(BarometerSlot* slot) => (CBarometer*)Module1.SensorIn(slot, 32U);

	internal unsafe static CThermometer* GetThermometer(ThermometerSlot* slot) => (CThermometer*)Module1.SensorIn(slot, 56U);

	internal unsafe static CAnemometer* GetAnemometer(AnemometerSlot* slot) => (CAnemometer*)Module1.SensorIn(slot, 48U);

	private unsafe static void* SensorIn(void* slot, uint size)
	{
		if (*(int*)slot == 0)
		{
			*(int*)slot = (int)Module1.NewZeroed(size);
			*(int*)((byte*)slot + 4) = 1;
		}
		return *(void**)slot;
	}
}
