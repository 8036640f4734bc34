using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The native classes this part reaches by byte offsets; their sizes come from the largest offset
// the code uses.

/// <summary>GCHandles of the last error text at 0, the database path at 4, the connection string at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CSQLiteDataProvider
{
}

// The providers below add no state to their CSQLiteDataProvider base.
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CCruiseReportProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CAdminDataProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CXbtAdminDataProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CXbtDatabaseDataProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CBathymetryProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CClimatologyProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CBUFRTablesDataProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CIridiumTransmissionProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CRemoteCommandSystemAdminDataProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CTextMessageProvider
{
}

/// <summary>A gcroot&lt;String^&gt;: one GCHandle.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct GcRootString
{
}

/// <summary>Table cell key at 12, status at 16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct CNotification
{
    /// <summary>0 is a notification within its limits.</summary>
    internal enum ENotificationStatus
    {
        STATUS_BREACHED = 1
    }
}

/// <summary>Name, email and phone CStrings at 16, 20 and 24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct CPerson
{
}

/// <summary>CStrings from 12 to 84; the IMO-number flag, which ShipAssign copies as CruiseID, at 20.</summary>
[StructLayout(LayoutKind.Explicit, Size = 88)]
[NativeCppClass]
internal struct CShip
{
    [FieldOffset(20)] internal int CruiseID;
}

/// <summary>The PC date CString at 20.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct CReportFile
{
}

/// <summary>Mapping handle at 12, view at 16, size at 20, read-only flag at 24, name (CStringA) at 28,
/// already-exists at 32, valid at 36, last error at 40, mutex at 48.</summary>
[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal struct CSharedMemory
{
}

/// <summary>A COLORREF.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct Color
{
}

namespace ATL
{
    /// <summary>CStringW: a 4-byte slot, held as the stand-in in stubs/CString.cs holds every CString.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CStringW
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CStringA
    {
    }

    /// <summary>Data pointer at 0, count at 4, capacity at 8, grow-by step at 12.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct WIDE_SAFE_ARRAY
    {
    }

    namespace SIDL
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal struct INSTRUCTION
        {
        }
    }
}

/// <summary>The deflate state (laid out in Deflate.cs): Huffman trees and buffers up to 110404,
/// bit output and input from 110404, the sliding window at 110448, its hash chains at 175984 and
/// 307056, the match state from 438132.</summary>
[StructLayout(LayoutKind.Sequential, Size = 438180)]
[NativeCppClass]
internal struct TState
{
}

/// <summary>A Huffman tree entry: frequency or code at 0, parent or length at 2.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct ct_data
{
}

/// <summary>Tree at 0, static tree at 4, extra bits at 8, extra base at 12, elements at 16, maximum
/// length at 20, largest code at 24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct tree_desc
{
}

/// <summary>Degrees, minutes and cardinal point as CStrings at 12, 16 and 20; valid flag at 24.</summary>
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

/// <summary>Day, month and year as CStrings at 12, 16 and 20; valid flag at 24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct CGpsDate
{
}

/// <summary>Hours, minutes and seconds as CStrings at 12, 16 and 20; valid flag at 24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct CGpsTime
{
}

/// <summary>Value and unit as CStrings at 12 and 16; valid flag at 20.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct CSpeed
{
}

/// <summary>Value as a CString at 12; valid flag at 16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct CCourse
{
}

/// <summary>Latitude at 12 and longitude at 40; valid flag at 68.</summary>
[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClass]
internal struct CGpsPosition
{
}

/// <summary>Position at 12, speed at 84, course at 108, date at 128, time at 156, an int at 184, a
/// CString at 188, valid flag at 192.</summary>
[StructLayout(LayoutKind.Sequential, Size = 196)]
[NativeCppClass]
internal struct CGpsData
{
}

/// <summary>The digital I/O box of the SIO autolauncher; the sea state it read at 32.</summary>
[StructLayout(LayoutKind.Explicit, Size = 36)]
[NativeCppClass]
internal struct CXbtSioInterfaceBox
{
    [FieldOffset(12)] internal int BoardNum;
    [FieldOffset(16)] internal int CtrlPortNum;
    [FieldOffset(20)] internal int DataPortNum;
    [FieldOffset(24)] internal int BoardFound;
    [FieldOffset(28)] internal int AlarmOn;
}

[StructLayout(LayoutKind.Explicit, Size = 52)]
[NativeCppClass]
internal struct CXbtSioAutolauncher
{
    [FieldOffset(12)] internal int SeaSelected;
    [FieldOffset(16)] internal CXbtSioInterfaceBox InterfaceBox;
}

/// <summary>The XBT data manager: its JJVV message at 16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
internal struct CXbtDataManager
{
}

/// <summary>The JJVV message: its data type at 0, the number of values at 4, the values at 8 (see ValuesAndControls.cs).</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct JJVV
{
}

namespace ATL
{
    /// <summary>CString: a 4-byte slot, the stand-in in stubs/CString.cs.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CStringT
    {
    }

    /// <summary>CSimpleString: the same slot seen through the base class.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CSimpleStringT
    {
    }
}

namespace std
{
    /// <summary>std::string (stubs/StdString.cs).</summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal struct basic_string
    {
    }

    /// <summary>vector&lt;string&gt;: begin, end and capacity-end at 12, 16 and 20.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [NativeCppClass]
    internal unsafe struct StringVector
    {
        [FieldOffset(0)] internal void* _Myproxy;
        [FieldOffset(8)] internal StringAllocator _Alval;
        [FieldOffset(12)] internal basic_string* _Myfirst;
        [FieldOffset(16)] internal basic_string* _Mylast;
        [FieldOffset(20)] internal basic_string* _Myend;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct forward_iterator_tag
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Nonscalar_ptr_iterator_tag
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Range_checked_iterator_tag
    {
    }
}

/// <summary>The ini file: its sections are 72 bytes, three string vectors at 0, 24 and 48.</summary>
[StructLayout(LayoutKind.Sequential, Size = 116)]
[NativeCppClass]
internal struct CIniFile
{
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [NativeCppClass]
    internal struct section
    {
    }
}

/// <summary>A CSyncObject: its handle at 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CSyncObject
{
}

/// <summary>A CCriticalSection: a CSyncObject, the critical section at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct CCriticalSection
{
}

/// <summary>The admin information: cruise line, cruise name (at 132) and transect number as CStrings,
/// then the report flags.</summary>
[StructLayout(LayoutKind.Explicit, Size = 164)]
[NativeCppClass]
internal struct CAdminInfo
{
    [FieldOffset(128)] internal ATL.CStringT Cruiseline;
    [FieldOffset(132)] internal ATL.CStringT CruiseName;
    [FieldOffset(136)] internal ATL.CStringT TransectNumber;
    [FieldOffset(140)] internal int bNurse;
    [FieldOffset(144)] internal int bPA;
    [FieldOffset(148)] internal int bMD;
    [FieldOffset(152)] internal int bAMVER;
    [FieldOffset(156)] internal int bJASREP;
    [FieldOffset(160)] internal int bMAREP;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CAdminInfoDecoder
{
}

/// <summary>The AMVER/SEAS app: a CWinApp, then its names, folders and providers; the recorder's
/// own providers follow from 252.</summary>
[StructLayout(LayoutKind.Explicit, Size = 216)]
[NativeCppClass]
internal unsafe struct CAmverSeasApp
{
    [FieldOffset(192)] internal ATL.CStringT ApplicationName;
    [FieldOffset(196)] internal ATL.CStringT moduleVersion;
    [FieldOffset(200)] internal ATL.CStringT transmissionQueueDirectory;
    [FieldOffset(204)] internal CTextMessageProvider* pTextMessageProvider;
    [FieldOffset(208)] internal CAdminDataProvider* pAdminDataProvider;
    [FieldOffset(212)] internal ATL.CStringT m_sClassName;
}

/// <summary>The AMVER/SEAS document (new(504)): a CDocument, then its error text and folder.</summary>
[StructLayout(LayoutKind.Explicit, Size = 504)]
[NativeCppClass]
internal struct CAmverSeasDoc
{
    [FieldOffset(496)] internal ATL.CStringT m_sErrorText;
    [FieldOffset(500)] internal ATL.CStringT m_sDirectory;
}

/// <summary>The GPS document (new(928)): a CAmverSeasDoc and the current and last known positions.</summary>
[StructLayout(LayoutKind.Explicit, Size = 928)]
[NativeCppClass]
internal struct CAmverSeasGpsDoc
{
    [FieldOffset(504)] internal CGpsData CurrentPositionData;
    [FieldOffset(700)] internal CGpsData LastKnownPositionData;
}

/// <summary>The about box: a CDialog, three links (edits of 84 bytes) each followed by its CString.</summary>
[StructLayout(LayoutKind.Explicit, Size = 380)]
[NativeCppClass]
internal struct CAboutDlg
{
    [FieldOffset(116)] internal CEdit m_editLink;
    [FieldOffset(200)] internal ATL.CStringT m_sHomePage;
    [FieldOffset(204)] internal CEdit m_editEmail;
    [FieldOffset(288)] internal ATL.CStringT m_sZenritixMail;
    [FieldOffset(292)] internal CEdit m_editGmail;
    [FieldOffset(376)] internal ATL.CStringT m_sGeneralMail;
}

/// <summary>A CException with its text at 8.</summary>
[StructLayout(LayoutKind.Explicit, Size = 12)]
[NativeCppClass]
internal struct CApplicationException
{
    [FieldOffset(8)] internal ATL.CStringT m_Text;
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CCompress
{
    internal enum BackupType
    {
        BackupFull,
        BackupIncremental
    }
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CHelper
{
}

/// <summary>The status bar (new(168)): a CStatusBar with its panes.</summary>
[StructLayout(LayoutKind.Sequential, Size = 168)]
[NativeCppClass]
internal struct CSeasStatusBar
{
}

/// <summary>The MAC address edit: a CEdit, the Ctrl key flag at 108.</summary>
[StructLayout(LayoutKind.Sequential, Size = 112)]
[NativeCppClass]
internal struct CMACAddrEdit
{
}

[StructLayout(LayoutKind.Sequential, Size = 84)]
[NativeCppClass]
internal struct CMyComboBox
{
}

/// <summary>The date-time control: a CWnd, its format (a CString) at 96, its background colour at 100.</summary>
[StructLayout(LayoutKind.Sequential, Size = 104)]
[NativeCppClass]
internal struct CMyDateTimeCtrl
{
}

namespace std
{
    /// <summary>ios_base: its format flags at 16.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    internal struct ios_base
    {
    }
}

namespace ATL
{
    /// <summary>CAtlRegExp: its instructions, their count and capacity, the memory the match needs, the
    /// case flag, the group count and the last parse error.</summary>
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct CAtlRegExp
    {
        internal int m_pInstructions;
        internal int m_nInstructionCount;
        internal int m_nInstructionCapacity;
        internal int m_nRequiredMemory;
        internal int m_bCaseSensitive;
        internal int m_nGroupCount;
        internal int m_LastError;

        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal struct INSTRUCTION
        {
        }
    }

    /// <summary>CAtlREMatchContext: its match groups (a MatchGroupArray) first.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct CAtlREMatchContext
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal struct MatchGroup
        {
        }
    }

    /// <summary>The match context's buffers: their data first.</summary>
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct MatchBuffer
    {
        internal int m_pData;
    }

    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct MatchGroupArray
    {
        internal int m_pData;
    }

    /// <summary>CAtlArray of pointers: data, size, capacity, grow step.</summary>
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct PointerArray
    {
        internal int m_pData;
        internal int m_nSize;
        internal int m_nMaxSize;
        internal int m_nGrowBy;
    }

    /// <summary>CAtlArray of 8-byte instructions, laid out as PointerArray.</summary>
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct InstructionArray
    {
        internal int m_pData;
        internal int m_nSize;
        internal int m_nMaxSize;
        internal int m_nGrowBy;
    }

    namespace _ATL_SAFE_ALLOCA_IMPL
    {
        /// <summary>CAtlSafeAllocBufferManager: the head of its list of blocks.</summary>
        [StructLayout(LayoutKind.Sequential, Size = 4)]
        [NativeCppClass]
        internal struct CAtlSafeAllocBufferManager
        {
            /// <summary>A block: the next block at 0, the data from 8.</summary>
            [StructLayout(LayoutKind.Sequential, Size = 8)]
            [NativeCppClass]
            internal struct CAtlSafeAllocBufferNode
            {
            }
        }
    }

    /// <summary>CTimeSpan: seconds.</summary>
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct CTimeSpan
    {
        internal long m_timeSpan;
    }
}
