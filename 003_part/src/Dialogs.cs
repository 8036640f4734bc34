// The loggers' dialogs as their classes make them (the templates are missing): constructors,
// the handlers that came without bodies, and their message maps, which rest on CDialog's (OK and
// Cancel, stubs/MfcApp.cs).
using System;

internal partial class Module1
{
	/// <summary>A dialog whose members are set, with its exchange, init-dialog and message map members
	/// (null: CDialog's), created in the windowless stand-in under parent and joined to its message map.</summary>
	internal unsafe static void* OpenDialog(void* dialog, void* exchange, void* initDialog, void* getMessageMap, CWnd* parent)
	{
		*(void***)dialog = Module1.NewVtable(exchange, initDialog != null ? initDialog : (void*)(delegate*<CDialog*, int>)&Module1.DialogOnInitDialog,
			getMessageMap != null ? getMessageMap : (void*)(delegate*<CDialog*, AFX_MSGMAP*>)&Module1.DialogGetMessageMap);
		Module1.DialogCreate((CDialog*)dialog, null, parent);
		return dialog;
	}

	private static IntPtr s_metaDataMap, s_dataSourceMap, s_transmissionMap, s_rcsFormatMap;

	/// <summary>The meta data dialog on the document's meta data (at 1080 its pointer).</summary>
	internal unsafe static CMetaDataDlg* OpenMetaDataDlg(CAutoImetDataLoggerDoc* doc, CWnd* parent)
	{
		CMetaDataDlg* dialog = (CMetaDataDlg*)Module1.NewZeroed(1084U);
		*(int*)((byte*)dialog + 1080) = (int)((byte*)doc + 1420);
		return (CMetaDataDlg*)Module1.OpenDialog(dialog, (delegate*<CMetaDataDlg*, CDataExchange*, void>)&Module1.ExchangeMetaDataData, (delegate*<CMetaDataDlg*, int>)&Module1.InitMetaDataDialog, (delegate*<CMetaDataDlg*, AFX_MSGMAP*>)&Module1.GetMetaDataMessageMap, parent);
	}

	/// <summary>Meta data: WM_SHOWWINDOW, WM_CTLCOLOR, and the three instrument lists' selection changes.</summary>
	internal unsafe static AFX_MSGMAP* MetaDataMessageMap()
	{
		if (s_metaDataMap != IntPtr.Zero)
			return (AFX_MSGMAP*)s_metaDataMap;
		void* refresh = (delegate*<CMetaDataDlg*, void>)&Module1.OnSelChangeMetaDataList;
		return (AFX_MSGMAP*)(s_metaDataMap = (IntPtr)Module1.NewMessageMap(&DialogMessageMap, Module1.Entry(24U, 0U, 0U, AfxSig_vbw, (delegate*<CMetaDataDlg*, int, uint, void>)&Module1.OnMetaDataShow),
			Module1.Entry(WM_CTLCOLOR, 0U, 0U, AfxSig_hDWw, (delegate*<CMetaDataDlg*, CDC*, CWnd*, uint, HBRUSH__*>)&Module1.OnMetaDataCtlColor),
			Module1.Entry(WM_COMMAND, 1U, 1004U, AfxSig_vv, refresh), Module1.Entry(WM_COMMAND, 1U, 1005U, AfxSig_vv, refresh), Module1.Entry(WM_COMMAND, 1U, 1006U, AfxSig_vv, refresh)));
	}

	private static readonly string[][] s_metaDataChoices =
	{
		new[] { "Aneroid", "Digital", "Mercury" }, new[] { "Bucket", "Hull contact", "Intake" }, new[] { "Psychrometer", "Capacitive", "Other" },
	};

	/// <summary>Fills the barometer, sea temperature and humidity method lists.</summary>
	internal unsafe static void FillMetaDataLists(CMetaDataDlg* e)
	{
		for (int list = 0; list < 3; list++)
			foreach (string choice in s_metaDataChoices[list])
				fixed (byte* text = System.Text.Encoding.ASCII.GetBytes(choice + "\0"))
					Module1.SendMessageA(*(int*)((byte*)e + 476 + list * 84 + 32), 323U, 0U, (int)text);
	}

	/// <summary>The heading of the document's meta data into its field.</summary>
	internal unsafe static void ShowShipHeading(CMetaDataDlg* e)
	{
		Module1.CopyStringHandle((byte*)e + 208, (byte*)(*(int*)((byte*)e + 1080)) + 16);
	}

	/// <summary>The heading edited in the dialog back into the meta data.</summary>
	internal unsafe static void StoreShipHeading(CMetaDataDlg* e)
	{
		Module1.UpdateData((CWnd*)e, 1);
		Module1.SetShipHeading((CVosClimMetadata*)(*(int*)((byte*)e + 1080)), (CString*)((byte*)e + 208));
	}

	/// <summary>The set-up data source dialog on the document (kept at 892) and its port's device.</summary>
	internal unsafe static CSetupDataSourceDlg* OpenSetupDataSourceDlg(CAutoImetDataLoggerDoc* doc, CWnd* parent)
	{
		CSetupDataSourceDlg* dialog = (CSetupDataSourceDlg*)Module1.NewZeroed(896U);
		*(int*)((byte*)dialog + 892) = (int)doc;
		return (CSetupDataSourceDlg*)Module1.OpenDialog(dialog, (delegate*<CSetupDataSourceDlg*, CDataExchange*, void>)&Module1.ExchangeSetupDataSourceData, null, (delegate*<CSetupDataSourceDlg*, AFX_MSGMAP*>)&Module1.GetSetupDataSourceMessageMap, parent);
	}

	/// <summary>Set-up data source: WM_SHOWWINDOW, the serial (1501) and network (1502) radios,
	/// the six port lists (1001 to 1006).</summary>
	internal unsafe static AFX_MSGMAP* SetupDataSourceMessageMap()
	{
		if (s_dataSourceMap != IntPtr.Zero)
			return (AFX_MSGMAP*)s_dataSourceMap;
		return (AFX_MSGMAP*)(s_dataSourceMap = (IntPtr)Module1.NewMessageMap(&DialogMessageMap,
			Module1.Entry(24U, 0U, 0U, AfxSig_vbw, (delegate*<CSetupDataSourceDlg*, int, uint, void>)&Module1.OnSetupDataSourceShow),
			Module1.Entry(WM_COMMAND, 0U, 1501U, AfxSig_vv, (delegate*<CSetupDataSourceDlg*, void>)&Module1.EnableSerialSourceControls),
			Module1.Entry(WM_COMMAND, 0U, 1502U, AfxSig_vv, (delegate*<CSetupDataSourceDlg*, void>)&Module1.EnableNetworkSourceControls),
			Module1.Entry(WM_COMMAND, 1U, 1001U, AfxSig_vv, (delegate*<CSetupDataSourceDlg*, void>)&Module1.OnSelChangeDevice),
			Module1.Entry(WM_COMMAND, 1U, 1002U, AfxSig_vv, (delegate*<CSetupDataSourceDlg*, void>)&Module1.OnSelChangeBaudRate),
			Module1.Entry(WM_COMMAND, 1U, 1003U, AfxSig_vv, (delegate*<CSetupDataSourceDlg*, void>)&Module1.OnSelChangeDataBits),
			Module1.Entry(WM_COMMAND, 1U, 1004U, AfxSig_vv, (delegate*<CSetupDataSourceDlg*, void>)&Module1.OnSelChangeParity),
			Module1.Entry(WM_COMMAND, 1U, 1005U, AfxSig_vv, (delegate*<CSetupDataSourceDlg*, void>)&Module1.OnSelChangeStopBits),
			Module1.Entry(WM_COMMAND, 1U, 1006U, AfxSig_vv, (delegate*<CSetupDataSourceDlg*, void>)&Module1.OnSelChangeFlowControl)));
	}

	private static readonly string[][] s_portChoices =
	{
		new[] { "COM1", "COM2", "COM3", "COM4" }, new[] { "4800", "9600", "19200", "38400" }, new[] { "7", "8" },
		new[] { "None", "Even", "Odd" }, new[] { "1", "2" }, new[] { "None", "Hardware" },
	};

	/// <summary>The document's port device, rate and data bits, as the first three port lists show them.</summary>
	private static readonly int[] s_portSettings = { 2444, 2480, 2484 };

	/// <summary>On show: the port lists are filled once, the first three show the document's settings.</summary>
	internal unsafe static void FillPortLists(CSetupDataSourceDlg* e)
	{
		WindowRecord port = Module1.GetWindowRecord(*(int*)((byte*)e + 212 + 32));
		if (port.Items.Count == 0)
			for (int list = 0; list < 6; list++)
				Module1.GetWindowRecord(*(int*)((byte*)e + 212 + list * 84 + 32)).Items.AddRange(s_portChoices[list]);
		for (int list = 0; list < 3; list++)
			Module1.GetWindowRecord(*(int*)((byte*)e + 212 + list * 84 + 32)).Text = Module1.GetStringText((byte*)(*(int*)((byte*)e + 892)) + s_portSettings[list]);
	}

	/// <summary>A port list changed: the chosen device, rate and data bits become the document's (the
	/// port opens with them when the acquisition is started from the view).</summary>
	internal unsafe static void StorePortChoices(CSetupDataSourceDlg* e)
	{
		for (int list = 0; list < 3; list++)
		{
			WindowRecord choice = Module1.GetWindowRecord(*(int*)((byte*)e + 212 + list * 84 + 32));
			Module1.SetStringText((byte*)(*(int*)((byte*)e + 892)) + s_portSettings[list], choice.Selection >= 0 ? choice.Items[choice.Selection] : choice.Text);
		}
	}

	/// <summary>The RCS message format dialog.</summary>
	internal unsafe static CSetupRcsMessageFormatDlg* OpenSetupRcsMessageFormatDlg(CWnd* parent)
	{
		return (CSetupRcsMessageFormatDlg*)Module1.OpenDialog(Module1.NewZeroed(1700U), (delegate*<CSetupRcsMessageFormatDlg*, CDataExchange*, void>)&Module1.ExchangeSetupRcsMessageFormatData, null, (delegate*<CSetupRcsMessageFormatDlg*, AFX_MSGMAP*>)&Module1.GetSetupRcsMessageFormatMessageMap, parent);
	}

	/// <summary>RCS message format: OK.</summary>
	internal unsafe static AFX_MSGMAP* GetSetupRcsMessageFormatMessageMap(CSetupRcsMessageFormatDlg* e)
	{
		if (s_rcsFormatMap == IntPtr.Zero)
			s_rcsFormatMap = (IntPtr)Module1.NewMessageMap(&DialogMessageMap, Module1.Entry(WM_COMMAND, 0U, 1U, AfxSig_vv, (delegate*<CSetupRcsMessageFormatDlg*, void>)&Module1.OnSetupRcsMessageFormatOK));
		return (AFX_MSGMAP*)s_rcsFormatMap;
	}

	/// <summary>OK closes the dialog only when every format field holds a position.</summary>
	internal unsafe static void OnSetupRcsMessageFormatOK(CSetupRcsMessageFormatDlg* e)
	{
		if (Module1.ValidateSetupRcsMessageFormat(e) != 0)
			Module1.DialogOnOK((CDialog*)e);
	}

	/// <summary>A format field must not be empty: otherwise it is reported and 0 returned.</summary>
	internal unsafe static int CheckFormatField(CSetupRcsMessageFormatDlg* e, CEdit* edit)
	{
		WindowRecord field = Module1.GetWindowRecord(*(int*)((byte*)edit + 32));
		if (field != null && field.Text.Trim().Length > 0)
			return 1;
		Module1.AfxMessageBox("Please enter the position of each field of the RCS message.", 48U, 0U);
		return 0;
	}

	/// <summary>The synoptic code dialog on the document's current code.</summary>
	internal unsafe static CSynopticCodeDlg* OpenSynopticCodeDlg(CAutoImetDataLoggerDoc* doc, CWnd* parent)
	{
		CSynopticCodeDlg* dialog = (CSynopticCodeDlg*)Module1.OpenDialog(Module1.NewZeroed(380U), (delegate*<CSynopticCodeDlg*, CDataExchange*, void>)&Module1.ExchangeSynopticCodeData, null, null, parent);
		Module1.RefreshSynopticCodeDlg(doc, *(int*)((byte*)dialog + 32));
		return dialog;
	}

	/// <summary>The document's synoptic code, its three sections into the dialog's fields.</summary>
	internal unsafe static void RefreshSynopticCodeDlg(CAutoImetDataLoggerDoc* doc, int hWndDialog)
	{
		CSynopticCodeDlg* dialog = (CSynopticCodeDlg*)(Module1.GetWindowRecord(hWndDialog)?.Object ?? 0);
		if (dialog == null)
			return;
		string[] sections = Module1.SynopticCodeOf(doc);
		for (int i = 0; i < 3; i++)
			Module1.SetStringText((byte*)dialog + 200 + i * 88, sections[i]);
		Module1.UpdateData((CWnd*)dialog, 0);
	}

	/// <summary>The files location dialog on two folders.</summary>
	internal unsafe static CFilesLocationDlg* OpenFilesLocationDlg(string dataFolder, string archiveFolder, CWnd* parent)
	{
		CFilesLocationDlg* dialog = (CFilesLocationDlg*)Module1.NewZeroed(292U);
		Module1.SetStringText((byte*)dialog + 200, dataFolder);
		Module1.SetStringText((byte*)dialog + 288, archiveFolder);
		return (CFilesLocationDlg*)Module1.OpenDialog(dialog, (delegate*<CFilesLocationDlg*, CDataExchange*, void>)&Module1.ExchangeFilesLocationData, null, null, parent);
	}

	/// <summary>The archive transmission dialog: archive (124) and transmit (128) checks.</summary>
	internal unsafe static CArchiveTransmissionDlg* OpenArchiveTransmissionDlg(int archive, int transmit, CWnd* parent)
	{
		CArchiveTransmissionDlg* dialog = (CArchiveTransmissionDlg*)Module1.NewZeroed(216U);
		*(int*)((byte*)dialog + 124) = archive;
		*(int*)((byte*)dialog + 128) = transmit;
		return (CArchiveTransmissionDlg*)Module1.OpenDialog(dialog, (delegate*<CArchiveTransmissionDlg*, CDataExchange*, void>)&Module1.ExchangeTransmissionDlgData, null, (delegate*<CArchiveTransmissionDlg*, AFX_MSGMAP*>)&Module1.GetTransmissionDlgMessageMap, parent);
	}

	/// <summary>Archive transmission: WM_SHOWWINDOW.</summary>
	internal unsafe static AFX_MSGMAP* GetTransmissionDlgMessageMap(CArchiveTransmissionDlg* e)
	{
		if (s_transmissionMap == IntPtr.Zero)
			s_transmissionMap = (IntPtr)Module1.NewMessageMap(&DialogMessageMap, Module1.Entry(24U, 0U, 0U, AfxSig_vbw, (delegate*<CArchiveTransmissionDlg*, int, uint, void>)&Module1.OnTransmissionDlgShow));
		return (AFX_MSGMAP*)s_transmissionMap;
	}

	/// <summary>The transmission's control (1032) is usable only while transmitting is ticked.</summary>
	internal unsafe static void EnableTransmissionControl(CArchiveTransmissionDlg* e)
	{
		Module1.UpdateData((CWnd*)e, 1);
		Module1.EnableWindow(*(int*)((byte*)e + 132 + 32), *(int*)((byte*)e + 128) != 0 ? 1 : 0);
	}

	/// <summary>The about dialog: program, version, copyright.</summary>
	internal unsafe static CAboutDlg* OpenAboutDlg(string program, string version, string copyright, CWnd* parent)
	{
		CAboutDlg* dialog = (CAboutDlg*)Module1.NewZeroed(380U);
		Module1.SetStringText((byte*)dialog + 200, program);
		Module1.SetStringText((byte*)dialog + 288, version);
		Module1.SetStringText((byte*)dialog + 376, copyright);
		return (CAboutDlg*)Module1.OpenDialog(dialog, (delegate*<CAboutDlg*, CDataExchange*, void>)&Module1.DoDataExchange, null, null, parent);
	}
}
