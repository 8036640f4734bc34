using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The recorder's devices, document, view, plot, drop plans and dialogs, reached by byte offsets;
// each size comes from the largest offset the code uses, or the constructor's new(N).

/// <summary>The document (CAmverSeasGpsDoc below it): flags and counters from 968, the MK21 message handler at 1136, launcher types at 1176/1180, the profiles (a heap vector) at 2304, notifications at 2344, launch notes at 2348, the drop table (gcroot) at 2360, the launch method at 2376.</summary>
[StructLayout(LayoutKind.Sequential, Size = 2384)] [NativeCppClass] internal struct CXbtDataRecorderDoc { }
/// <summary>The form view: the document at 84, the plot at 260, axis divisions at 264, the displayed range at 272/276, controls and their strings from 428.</summary>
[StructLayout(LayoutKind.Sequential, Size = 6696)] [NativeCppClass] internal struct CXbtDataRecorderView { }
/// <summary>The app: its data providers at 252..272.</summary>
[StructLayout(LayoutKind.Sequential, Size = 276)] [NativeCppClass] internal struct CXbtDataRecorderApp { }
/// <summary>The frame: its status bar (168 bytes) at 232.</summary>
[StructLayout(LayoutKind.Sequential, Size = 400)] [NativeCppClass] internal struct CMainFrame { }
/// <summary>The line plot (a CWnd): frozen and zoom flags at 96/100, X and Y limits at 132..144, the selected series at 1052 and 1056, X/Y locks at 1078/1079, the series (vector of CPlotData) at 1208, night mode at 1232, its tooltip at 1236 (window at 1268).</summary>
[StructLayout(LayoutKind.Sequential, Size = 1272)] [NativeCppClass] internal struct CLinePlot { }
/// <summary>One plotted series: its name at 0, colour at 4, points (vector of t_FLOATPOINT) at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 84)] [NativeCppClass] internal struct CPlotData { }
/// <summary>A plotted point: x and y floats.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct t_FLOATPOINT { }
/// <summary>A profile: its name (CString) at 0, its points at 4, their count at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)] [NativeCppClass] internal struct CProfile { }
/// <summary>A profile point: depth and temperature floats.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct t_PROFILEPOINT { }
/// <summary>A drop record: strings and numbers from 12 to 76.</summary>
[StructLayout(LayoutKind.Sequential, Size = 80)] [NativeCppClass] internal struct CXbtDrop { }
/// <summary>An autolauncher tube: launcher and pin at 12/16, probe type at 20, serial number and manufacture date at 24/28, resistance and max depth at 32/36, state at 40.</summary>
[StructLayout(LayoutKind.Sequential, Size = 44)] [NativeCppClass] internal struct CXbtLauncherTube
{
    internal enum EXbtTubeState { }
}
[StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct CXbtLauncher
{
    internal enum EXbtLauncherType { }
}
/// <summary>The MK21 driver library: its path at 52, its module at 56, loaded flag at 60, open interface at 64, its entry point at 44.</summary>
[StructLayout(LayoutKind.Sequential, Size = 68)] [NativeCppClass] internal struct CMk21DllInterface { }
/// <summary>Its CMk21DllInterface pointer at 0.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct CMk21MessageHandler { }
/// <summary>CMk21MessageHandler's base: the interface pointer at 0.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct CMk21MessageHandlerBase { }
/// <summary>A CEvent: its handle at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)] [NativeCppClass] internal struct CEvent { }
/// <summary>The document's data manager holder (at 2264): the CXbtDataManager pointer at 0.</summary>
[StructLayout(LayoutKind.Sequential, Size = 48)] [NativeCppClass] internal struct XbtDataManagerPtr { }
/// <summary>An MK21 error: its code at 0, its text (CString) at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct t_MK21Error { }
/// <summary>The MK21 info: the operation state at 0, the load-detect mode at 4, the launcher state at 8, the probe group at 12, the data at 16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 64)] [NativeCppClass] internal struct MK21InfoRec { }
/// <summary>The driver info: version, date, copyright, the interface and the device (16 chars each).</summary>
[StructLayout(LayoutKind.Sequential, Size = 80)] [NativeCppClass] internal struct MK21DriverInfoRec { }
/// <summary>The device firmware: its version and date (16 chars each).</summary>
[StructLayout(LayoutKind.Sequential, Size = 32)] [NativeCppClass] internal struct MK21DeviceFWInfoRec { }
/// <summary>An Ethernet MK21: its IPv4 address at 0, MAC at 4, name at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct MK21EthernetDeviceRec { }
[StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct MK21IPv4Rec { }
/// <summary>The probe group at 0, canister-present flag at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct MK21CanisterInLauncherRec { }
[StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct Element24 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct Element8 { }
[StructLayout(LayoutKind.Sequential, Size = 40)] [NativeCppClass] internal struct XBTCARDDATA { }
/// <summary>CArray<XBTCARDDATA>: the data at 4, size at 8, capacity at 12, grow-by at 16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)] [NativeCppClass] internal struct XbtCardDataArray { }
[StructLayout(LayoutKind.Sequential, Size = 72)] [NativeCppClass] internal struct CNoneDropPlan { }
[StructLayout(LayoutKind.Sequential, Size = 128)] [NativeCppClass] internal struct CTimeDropPlan
{
    /// <summary>A drop time (CTime) and its breach number.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)] [NativeCppClass] internal struct TIME_DROP_PLAN_ELEMENT { }
}
[StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct CWaitCursor { }
[StructLayout(LayoutKind.Sequential, Size = 72)] [NativeCppClass] internal struct CReadDevilSerialPortThread { }
/// <summary>CSerialWnd (stubs/SerialWnd.cs): the port handle at 8, the thread at 24, its stop flag at 28, the window, message and lParam at 40, 44 and 48.</summary>
[StructLayout(LayoutKind.Sequential, Size = 64)] [NativeCppClass] internal struct CSerialMFC { }
[StructLayout(LayoutKind.Sequential, Size = 64)] [NativeCppClass] internal struct CSerialWnd { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct CBitmap { }
[StructLayout(LayoutKind.Sequential, Size = 84)] [NativeCppClass] internal struct CStatic { }
/// <summary>A gcroot<DataTable>.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct GcRootDataTable { }
/// <summary>In the document at 1064, below its reader thread at 1084.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)] [NativeCppClass] internal struct CCheckTempTransmissionQueue { }
[StructLayout(LayoutKind.Sequential, Size = 556)] [NativeCppClass] internal struct CMK21DriverInfoDlg { }
[StructLayout(LayoutKind.Sequential, Size = 1216)] [NativeCppClass] internal struct CMk21EthernetIpAddressSelectionDlg { }
[StructLayout(LayoutKind.Sequential, Size = 212)] [NativeCppClass] internal struct CModelessMsgDlg { }
[StructLayout(LayoutKind.Sequential, Size = 472)] [NativeCppClass] internal struct CNoneDropPlanDlg { }
[StructLayout(LayoutKind.Sequential, Size = 3604)] [NativeCppClass] internal struct CNotificationsDisplayDlg { }
[StructLayout(LayoutKind.Sequential, Size = 472)] [NativeCppClass] internal struct CPositionDropPlanLongitudeDlg { }
[StructLayout(LayoutKind.Sequential, Size = 228)] [NativeCppClass] internal struct CProbeTypeDlg { }
[StructLayout(LayoutKind.Sequential, Size = 296)] [NativeCppClass] internal struct CProfileResolutionDlg { }
[StructLayout(LayoutKind.Sequential, Size = 1800)] [NativeCppClass] internal struct CSetupInstrumentationDlg { }
[StructLayout(LayoutKind.Sequential, Size = 460)] [NativeCppClass] internal struct CSioAutoLauncherDiagnosticDlg { }
[StructLayout(LayoutKind.Sequential, Size = 380)] [NativeCppClass] internal struct CTerminationProbeDepthDlg { }
[StructLayout(LayoutKind.Sequential, Size = 1540)] [NativeCppClass] internal struct CTimeDropPlanDlg
{
    /// <summary>CArray of TIME_DROP_PLAN_ELEMENT: the data at 4, size at 8, capacity at 12, grow-by at 16.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 20)] [NativeCppClass] internal struct ElementArray { }
    /// <summary>CArray of CTime, laid out as ElementArray.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 20)] [NativeCppClass] internal struct TimeArray { }
}
[StructLayout(LayoutKind.Sequential, Size = 728)] [NativeCppClass] internal struct CTransmissionSetupDlg { }
[StructLayout(LayoutKind.Sequential, Size = 2124)] [NativeCppClass] internal struct CXbtMetaDataDlg { }
[StructLayout(LayoutKind.Sequential, Size = 84)] [NativeCppClass] internal struct CPositionPlanListCtrl { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FM94Elem { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct CodeTableElem { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AgencyTableElem { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct CodeTable { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct AgencyTable { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct DepTemp { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY100000 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY1011 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY1036 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY11001 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY11002 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY1200 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY12004 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY1201 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY2002 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY2030 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY22004 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY22031 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY22063 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY22068 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY31200 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY33003 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY4001 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY4002 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY4003 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY4004 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY4005 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY48201 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY48211 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY48216 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY48300 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY48302 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY48303 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY5001 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY6001 { }
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY7062S { }
[StructLayout(LayoutKind.Sequential, Size = 248)] [NativeCppClass] internal struct FXY22042S { }
/// <summary>A 256-byte text buffer (char[256]).</summary>
[StructLayout(LayoutKind.Sequential, Size = 256)] [NativeCppClass] internal struct CharArray256 { }

namespace ATL
{
    /// <summary>CTime: a 64-bit time_t.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct CTime { internal long m_time; }
}

namespace std
{
    /// <summary>Vectors: the begin, end and capacity-end pointers at 12, 16 and 20.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)] [NativeCppClass] internal unsafe struct SectionVector
    {
        [FieldOffset(0)] internal void* _Myproxy;
        [FieldOffset(8)] internal SectionAllocator _Alval;
        [FieldOffset(12)] internal CIniFile.section* _Myfirst;
        [FieldOffset(16)] internal CIniFile.section* _Mylast;
        [FieldOffset(20)] internal CIniFile.section* _Myend;
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct PlotDataVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct ProfileVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct FloatPointVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct Element24Vector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct CodeTableVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct NotificationVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct PlainElementVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct FloatVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct FM94ElemVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct FXY22042SVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct DepTempVector { }
    /// <summary>Checked iterators: the container at 0, the element pointer at 4.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FloatPointConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FloatPointIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct CheckedIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct Element24VectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct CodeTableVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FloatVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FM94ElemVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct FXY22042SVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct DepTempVectorIterator { }
    /// <summary>Owners of one heap block, its pointer at 0.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderC { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderD { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderE { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderF { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderG { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderH { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderI { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderJ { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderK { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderL { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderM { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderN { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct PointerHolderO { }
    /// <summary>Allocators and tags: no state.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct PlotDataAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct Mk21EthernetDeviceAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct Element24Allocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct CodeTableAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct FloatAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct Element8Allocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct ProfileAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct AgencyTableAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct FM94ElemAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct FXY22042SAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct DepTempAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct FloatPointAllocator { }
    [StructLayout(LayoutKind.Sequential, Size = 1)] [NativeCppClass] internal struct ProfilePointAllocator { }
}
