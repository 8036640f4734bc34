using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The native classes this part reaches by byte offsets; their sizes come from the largest offset
// the code uses.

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

/// <summary>Latitude and longitude after a 12-byte head; valid flag at 68.</summary>
[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClass]
internal struct CGpsPosition
{
}

/// <summary>GCHandles of the last error text at 0, the database path at 4, the connection string at 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CSQLiteDataProvider
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClass]
internal struct CCruiseReportProvider
{
}

/// <summary>A gcroot&lt;String^&gt;: one GCHandle.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct GcRootString
{
}

/// <summary>vector&lt;string&gt;: begin, end and capacity-end pointers at 12, 16 and 20.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct StringVector
{
}

/// <summary>vector&lt;CIniFile::section&gt;, laid out as StringVector.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct SectionVector
{
}

namespace std
{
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
