// The native types of the met data loggers, sized from the largest offset their users reach
// (and from the constructors' new(N) where there is one). Their members are reached by offset.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>CWinApp and CAmverSeasApp: the app objects, with the main frame at 28, the met admin
/// database's path at 208, the logger (1: Met) at 232, the sensor set-up at 236 and the met admin
/// provider at 240; CMetApp and CAutoImetDataLoggerApp the same.</summary>
[StructLayout(LayoutKind.Sequential, Size = 244), NativeCppClass] internal struct CAmverSeasApp { }
[StructLayout(LayoutKind.Sequential, Size = 244), NativeCppClass] internal struct CMetApp { }
[StructLayout(LayoutKind.Sequential, Size = 244), NativeCppClass] internal struct CAutoImetDataLoggerApp { }

/// <summary>CAmverSeasDoc: 504 bytes.</summary>
[StructLayout(LayoutKind.Sequential, Size = 504), NativeCppClass] internal struct CAmverSeasDoc { }

/// <summary>The Met document: its observation (CMeteorologicalData) at 84, the RCS raw data at 676.</summary>
[StructLayout(LayoutKind.Sequential, Size = 728), NativeCppClass] internal struct CMetDataLoggerDoc { }

/// <summary>The AutoIMET document: its observation at 84, GPS at 176, 3-hour speed and course made
/// good (doubles) at 656 and 664, connection state 968, socket client 980, sample count 984,
/// the position rows (13 rows of latitude, longitude) 1024, the port (CSerialMFC) at 1028, RCS
/// data 1084, meta data 1420, its view 2436, the text not yet a line 2440, the port's device
/// 2444, the instruments' active flags 2448 to 2464, call sign 2468, last line 2472, last position
/// row's quarter hour 2476, the port's rate and data bits 2480 and 2484, its open and read threads
/// at 3172 and 3176.</summary>
[StructLayout(LayoutKind.Sequential, Size = 3184), NativeCppClass] internal struct CAutoImetDataLoggerDoc { }

/// <summary>The AutoIMET view, a CFormView (document at 84) with its controls and values.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4300), NativeCppClass] internal struct CAutoImetDataLoggerView { }
[StructLayout(LayoutKind.Sequential, Size = 336), NativeCppClass] internal struct CMainFrame { }
[StructLayout(LayoutKind.Sequential, Size = 168), NativeCppClass] internal struct CSeasStatusBar { }

/// <summary>The dialogs: CDialog (116) with their controls (84 each) and values.</summary>
[StructLayout(LayoutKind.Sequential, Size = 1084), NativeCppClass] internal struct CMetaDataDlg { }
[StructLayout(LayoutKind.Sequential, Size = 896), NativeCppClass] internal struct CSetupDataSourceDlg { }
[StructLayout(LayoutKind.Sequential, Size = 1700), NativeCppClass] internal struct CSetupRcsMessageFormatDlg { }
[StructLayout(LayoutKind.Sequential, Size = 380), NativeCppClass] internal struct CSynopticCodeDlg { }
[StructLayout(LayoutKind.Sequential, Size = 292), NativeCppClass] internal struct CFilesLocationDlg { }
[StructLayout(LayoutKind.Sequential, Size = 216), NativeCppClass] internal struct CArchiveTransmissionDlg { }
[StructLayout(LayoutKind.Sequential, Size = 380), NativeCppClass] internal struct CAboutDlg { }

/// <summary>The SQLite providers: error message 0, path 4, connection string 8 (gcroot strings).</summary>
[StructLayout(LayoutKind.Sequential, Size = 12), NativeCppClass] internal struct CSQLiteDataProvider { }
[StructLayout(LayoutKind.Sequential, Size = 12), NativeCppClass] internal struct CMetAdminDataProvider { }
[StructLayout(LayoutKind.Sequential, Size = 12), NativeCppClass] internal struct CWMOTablesDataProvider { }
/// <summary>gcroot&lt;String^&gt;: a GCHandle in 4 bytes.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass] internal struct GcRootString { }

/// <summary>One observation: CStrings from 12 to 88 (dew point 12, pressure 16, pressure
/// tendency 20, humidity 24, air 28, sea 32, true wind speed 36 and direction 40, wet bulb 44,
/// visibility 48, weather 52, cloud cover 56, wave period 60 and height 64, swell direction 68,
/// period 72 and height 76, ice 80, relative wind direction 84 and speed 88).</summary>
[StructLayout(LayoutKind.Sequential, Size = 92), NativeCppClass] internal struct CMeteorologicalData { }
[StructLayout(LayoutKind.Sequential, Size = 336), NativeCppClass] internal struct CRcsData { }
[StructLayout(LayoutKind.Sequential, Size = 20), NativeCppClass] internal struct CVosClimMetadata { }
[StructLayout(LayoutKind.Sequential, Size = 52), NativeCppClass] internal struct CMetSensorsSetup { }
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass] internal struct CBarograph { }
[StructLayout(LayoutKind.Sequential, Size = 32), NativeCppClass] internal struct CBarometer { }
[StructLayout(LayoutKind.Sequential, Size = 56), NativeCppClass] internal struct CThermometer { }
[StructLayout(LayoutKind.Sequential, Size = 48), NativeCppClass] internal struct CAnemometer { }
/// <summary>The set-up's 8-byte holders of its sensors: the sensor's pointer at 0.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] internal struct BarographSlot { }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] internal struct BarometerSlot { }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] internal struct ThermometerSlot { }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] internal struct AnemometerSlot { }

/// <summary>The GPS values (CStrings from 12, valid flags last).</summary>
[StructLayout(LayoutKind.Sequential, Size = 196), NativeCppClass] internal struct CGpsData { }
[StructLayout(LayoutKind.Sequential, Size = 72), NativeCppClass] internal struct CGpsPosition { }
[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass] internal struct CGpsLatitude { }
[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass] internal struct CGpsLongitude { }
[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass] internal struct CGpsDate { }
[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass] internal struct CGpsTime { }
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass] internal struct CSpeed { }
[StructLayout(LayoutKind.Sequential, Size = 20), NativeCppClass] internal struct CCourse { }
[StructLayout(LayoutKind.Sequential, Size = 88), NativeCppClass] internal struct CShip { }
[StructLayout(LayoutKind.Sequential, Size = 136), NativeCppClass] internal struct CAdminInfo { }
[StructLayout(LayoutKind.Sequential, Size = 12), NativeCppClass] internal struct CApplicationException { }

/// <summary>The synoptic (FM 13 SHIP) generator: the observation it codes at 12, the GPS at 16, the
/// call sign (CString) at 20, the RCS data (course and speed made good) at 24; the code keeps its
/// 14 groups as CStrings from 0.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass] internal struct CSynopticCodeGenerator { }
[StructLayout(LayoutKind.Sequential, Size = 56), NativeCppClass] internal struct SynopticCode { }
/// <summary>The IMMT generator: the observation at 0, the GPS at 4, the call sign at 8, the RCS
/// data at 12, the record's seven sections (CStrings) from 16 and its five fields from 44.</summary>
[StructLayout(LayoutKind.Sequential, Size = 64), NativeCppClass] internal struct CImmtMessageGenerator { }

/// <summary>CSerial: last error 4, handle 12, overlapped event 24; CSerialEx adds its thread at
/// 28 and the running flag at 36; CSerialWnd the window, message and lParam at 44, 48, 52.</summary>
[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass] internal struct CSerialEx { }
[StructLayout(LayoutKind.Sequential, Size = 56), NativeCppClass] internal struct CSerialWnd { }
[StructLayout(LayoutKind.Sequential, Size = 56), NativeCppClass] internal struct CSerialMFC { }
[StructLayout(LayoutKind.Sequential, Size = 1052), NativeCppClass] internal struct CSerialPortHandle { }
/// <summary>The port threads: stop flag 4, the document 8, the port's device 12, the view 16, the
/// thread's handle 20, the open or read request at 24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass] internal struct COpenInputSerialPortThread { }
[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass] internal struct CReadInputSerialPortThread { }
[StructLayout(LayoutKind.Sequential, Size = 28), NativeCppClass] internal struct CSerial
{
	internal enum EEvent { EEventUnknown = -1, EEventNone = 0, EEventRecv = 1 }
	internal enum EError { EErrorUnknown = 0, EErrorBreak = 1, EErrorFrame = 2, EErrorIOE = 4, EErrorMode = 8, EErrorOverrun = 16, EErrorRxOver = 32, EErrorParity = 64, EErrorTxFull = 128 }
	internal enum EBaudrate { EBaudUnknown = -1, EBaud300 = 300, EBaud1200 = 1200, EBaud2400 = 2400, EBaud4800 = 4800, EBaud9600 = 9600, EBaud19200 = 19200, EBaud38400 = 38400, EBaud57600 = 57600, EBaud115200 = 115200, EBaud128000 = 128000, EBaud256000 = 256000 }
	internal enum EDataBits { EDataUnknown = -1, EData5 = 5, EData6 = 6, EData7 = 7, EData8 = 8 }
	internal enum EPort { EPortAvailable = 0, EPortNotAvailable = 1, EPortForcedOff = 2, EPortUnknownError = 3 }
}

/// <summary>CWSocket: socket 4, shared reference count 8, connected 12.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass] internal struct CWSocket { }
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass] internal struct CWSocketClient { }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] internal struct CWSocketException { }

/// <summary>CSharedMemory: mapping 12, view 16, size 20, read-only 24, name 28, existed 32,
/// mapped 36, error 40, mutex 48.</summary>
[StructLayout(LayoutKind.Sequential, Size = 52), NativeCppClass] internal struct CSharedMemory { }

/// <summary>Vectors: proxy 0, allocator 8, first 12, last 16, end 20. Rows are vectors of doubles.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass] internal struct DoubleVector { }
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass] internal struct RowVector { }
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass] internal struct StringVector { }
[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass] internal struct SectionVector { }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] internal struct DoubleRange { }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] internal struct StringRange { }
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] internal struct SectionRange { }
[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass] internal struct RowBuffer { }
[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass] internal struct RowBufferPtr { }
[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass] internal struct ElementAllocator { }
[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass] internal struct ElementBuffer { }
[StructLayout(LayoutKind.Sequential, Size = 256), NativeCppClass] internal struct TextBuffer { }

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass] internal struct logic_error { }
	[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass] internal struct CStringVector { }
	[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass] internal struct CStringVectorVector { }
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] internal struct BufferIterator { }
	[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] internal struct VectorIterator { }
	[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass] internal struct PointerBlock { }
	[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass] internal struct PointerHolder { }
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Nonscalar_ptr_iterator_tag { }
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct _Range_checked_iterator_tag { }
	[StructLayout(LayoutKind.Sequential, Size = 1)] internal struct forward_iterator_tag { }
	[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass] internal struct ios_base { }
}

namespace ATL
{
	/// <summary>Block holders (CAutoVectorPtr) with their pointer at 0: the match context's match
	/// groups, and another block.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass] internal struct MatchGroupVectorPtr { }
	[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass] internal struct HandleStore { }
	/// <summary>CAtlArray of pointers and of CAtlRegExp's 8-byte instructions: data 0, size 4,
	/// capacity 8, grow step 12.</summary>
	[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass] internal struct PointerArray { }
	[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass] internal struct InstructionArray { }
	[StructLayout(LayoutKind.Sequential, Size = 32), NativeCppClass] internal struct CAtlRegExp
	{
		[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct INSTRUCTION { }
	}
	[StructLayout(LayoutKind.Sequential, Size = 32), NativeCppClass] internal struct CAtlREMatchContext
	{
		[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct MatchGroup { }
	}
	internal struct _ATL_SAFE_ALLOCA_IMPL
	{
		[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CAtlSafeAllocBufferManager
		{
			[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CAtlSafeAllocBufferNode { }
		}
	}
}

/// <summary>MFC's synchronisation objects as the part passes them.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CSyncObject { }
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct CCriticalSection { }
