using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The SQLite provider: GCHandles to the status text at 0, the database path at 4 and the
/// connection string at 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CSQLiteDataProvider
{
}

/// <summary>
/// The cruise-report store: a CSQLiteDataProvider, with the same three handles.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CCruiseReportProvider
{
}

/// <summary>
/// A gcroot&lt;String^&gt; of the provider: one GCHandle to a string.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct GcRootString
{
}

[NativeCppClass]
internal struct CRuntimeClass
{
}

/// <summary>
/// An exception object whose message is a CString at 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CApplicationException
{
}

/// <summary>
/// A CSyncObject (8 bytes) followed by the Win32 critical section at 8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct CCriticalSection
{
}
