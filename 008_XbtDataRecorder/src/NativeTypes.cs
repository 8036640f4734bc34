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
