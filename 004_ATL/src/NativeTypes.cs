using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>The application: CWinApp's members, then CAmverSeasApp's (see ProgramStartAndMessageMaps.cs: the data folder at 192, the main frame at 196).</summary>
[StructLayout(LayoutKind.Sequential, Size = 256)]
[NativeCppClass]
internal struct CAmverReporterApp
{
}

[StructLayout(LayoutKind.Sequential, Size = 256)]
[NativeCppClass]
internal struct CAmverSeasApp
{
}

/// <summary>The document: CDocument (modified flag at 72), the sailing plan at 116, the position
/// report at 200, the arrival report at 268, the medical staff and relay flags (MD_and_XMIT) at 320,
/// the speed radio at 956, the report type at 964, the last speed for all at 1012 and the position at 1016.</summary>
[StructLayout(LayoutKind.Sequential, Size = 1040)]
[NativeCppClass]
internal struct CAmverReporterDoc
{
    internal enum EAmverReportType { SailingPlan, PositionReport, ArrivalReport }
}

[StructLayout(LayoutKind.Sequential, Size = 224)]
[NativeCppClass]
internal struct CAmverReporterView
{
}

[StructLayout(LayoutKind.Sequential, Size = 256)]
[NativeCppClass]
internal struct CMainFrame
{
}

/// <summary>A report: its way point at 12, counts at 20 to 28, a flag at 32, the fields at 36 to
/// 44 and the comment at 48.</summary>
[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal struct CAmverReport
{
}

/// <summary>A position report: a report with its second way point at 52, speed at 60 and course at 64.</summary>
[StructLayout(LayoutKind.Sequential, Size = 68)]
[NativeCppClass]
internal struct CPositionReport
{
}

/// <summary>A sailing plan: a report with its destination at 52, the route's vector at 60 and
/// the new, transmitted and saved flags at 72 to 80.</summary>
[StructLayout(LayoutKind.Sequential, Size = 84)]
[NativeCppClass]
internal struct CSailingPlan
{
}

/// <summary>A way point: CStrings from 12 to 60 (speed at 20 ... priority type at 60) and the speed
/// radio at 64.</summary>
[StructLayout(LayoutKind.Sequential, Size = 68)]
[NativeCppClass]
internal struct CWayPoint
{
}

/// <summary>A holder of one object: its pointer at 0. This one holds a report's way point (at 12).</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ReportWayPointHolder
{
}

/// <summary>The sailing plan's destination holder (at 52): its way point at 0.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct DestinationHolder
{
}

/// <summary>A way point holder of the route's kind, as the position report's next position (at 52): its way point at 0.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct WayPointHolder
{
}

/// <summary>A position's holder: its CGpsPosition at 0.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PositionHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct SpeedHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CourseHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 1268)]
[NativeCppClass]
internal struct CArrivalReportDlg
{
}

[StructLayout(LayoutKind.Sequential, Size = 124)]
[NativeCppClass]
internal struct CContactInfoDlg
{
}

[StructLayout(LayoutKind.Sequential, Size = 820)]
[NativeCppClass]
internal struct CExpectedPositionErrorMessageDlg
{
}

[StructLayout(LayoutKind.Sequential, Size = 376)]
[NativeCppClass]
internal struct CPortSearchByNameDlg
{
}

[StructLayout(LayoutKind.Sequential, Size = 844)]
[NativeCppClass]
internal struct CPortSearchDlg
{
}

[StructLayout(LayoutKind.Sequential, Size = 2512)]
[NativeCppClass]
internal struct CPositionReportDlg
{
}

[StructLayout(LayoutKind.Sequential, Size = 1172)]
[NativeCppClass]
internal struct CPositionReportErrorMessageDlg
{
}

[StructLayout(LayoutKind.Sequential, Size = 292)]
[NativeCppClass]
internal struct CRenameFileDlg
{
}

[StructLayout(LayoutKind.Sequential, Size = 5800)]
[NativeCppClass]
internal struct CSailingPlanDlg
{
}

[StructLayout(LayoutKind.Sequential, Size = 1704)]
[NativeCppClass]
internal struct CSailingPlanErrorMessageDlg
{
}

/// <summary>The report reader: the navigation data at 4, the medical and relay flags at 200.</summary>
[StructLayout(LayoutKind.Sequential, Size = 228)]
[NativeCppClass]
internal struct CImoStandardFormattedReportReader
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CImoStandardFormattedReportBuilder
{
}

/// <summary>Medical staff flags MD 0, NONE 4, NURSE 8, PA 12; relays MAREP 16, JASREP 20, AMVER 24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct MD_and_XMIT
{
}

/// <summary>An array of 88-byte navigation records: data at 4, count at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct NavDataArray
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct CGpsLatitude
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct CGpsLongitude
{
}

/// <summary>A position: latitude at 12, longitude at 40, valid flag at 68.</summary>
[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClass]
internal struct CGpsPosition
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct CGpsDate
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct CGpsTime
{
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct CSpeed
{
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct CCourse
{
}

/// <summary>GPS data: position 12, speed 84, course 108, date 128, time 156, then 184 to 192.</summary>
[StructLayout(LayoutKind.Sequential, Size = 196)]
[NativeCppClass]
internal struct CGpsData
{
}

/// <summary>Shared memory: mapping 12, view 16, size 20, read-only 24, name 28, existed 32,
/// mapped 36, last error 40, mutex 48.</summary>
[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal struct CSharedMemory
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CSQLiteDataProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CDllIsolationWrapperBase
{
}

[StructLayout(LayoutKind.Sequential, Size = 168)]
[NativeCppClass]
internal struct CSeasStatusBar
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct MessageMap
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CSyncObject
{
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct CCriticalSection
{
}

/// <summary>A print template's object: vtable 0, its field name at 4, its template at 8, its
/// rectangle in inches at 16, borders at 48, 80 and 112, flags 160, colour 176, justification 180,
/// charset 184, height 192; a picture keeps its DIB at 204; a grid its strings at 200 and columns at 232.</summary>
[StructLayout(LayoutKind.Sequential, Size = 208)]
[NativeCppClass]
internal struct CDrawObject
{
}

[StructLayout(LayoutKind.Sequential, Size = 208)]
[NativeCppClass]
internal struct CDrawBox
{
}

[StructLayout(LayoutKind.Sequential, Size = 208)]
[NativeCppClass]
internal struct CDrawEllipse
{
}

[StructLayout(LayoutKind.Sequential, Size = 208)]
[NativeCppClass]
internal struct CDrawField
{
}

[StructLayout(LayoutKind.Sequential, Size = 208)]
[NativeCppClass]
internal struct CDrawLabel
{
}

[StructLayout(LayoutKind.Sequential, Size = 208)]
[NativeCppClass]
internal struct CDrawLine
{
}

[StructLayout(LayoutKind.Sequential, Size = 208)]
[NativeCppClass]
internal struct CDrawPicture
{
}

[StructLayout(LayoutKind.Sequential, Size = 252)]
[NativeCppClass]
internal struct CDrawGrid
{
}

/// <summary>A border line: style 8, weight 12, colour 16, scale 24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct CBorderLine
{
}

/// <summary>A grid column: width 8, index 20, flags 44.</summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
internal struct CColumn
{
}

/// <summary>left, top, right, bottom as doubles.</summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct CDoubleRect
{
}

/// <summary>A template: its number at 4 and its draw objects in a CObArray at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct CContainer
{
}

/// <summary>The templates: a CObArray at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct CContainerArray
{
}

/// <summary>The print engine: its templates at 8, page count 20, error 36.</summary>
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct CReportGenerator
{
}

/// <summary>A CStringArray of tokens.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct CTokenizer
{
}

/// <summary>The fonts made for a page: a CObArray at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct ObjectHolder
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CPageLength
{
}

/// <summary>A CDC: output handle at 4, attribute handle at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct DeviceContext
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct PenObject
{
}
