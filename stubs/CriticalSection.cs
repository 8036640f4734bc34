// Stand-in for Windows' critical sections (InitializeCriticalSection, EnterCriticalSection,
// LeaveCriticalSection): the 24-byte CRITICAL_SECTION keeps, in its first 4 bytes, a GCHandle to
// a managed lock object, entered and left with Monitor (re-entrant for its owner, as Windows' is).
using System;
using System.Runtime.InteropServices;
using System.Threading;

[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct _RTL_CRITICAL_SECTION
{
}

internal partial class Module1
{
  private static unsafe object CriticalSectionLock(_RTL_CRITICAL_SECTION* section) => ((GCHandle) (IntPtr) (*(int*) section)).Target;

  /// <summary>InitializeCriticalSection: gives the section its own lock object.</summary>
  internal static unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* section)
  {
    *(int*) section = (int) GCHandle.ToIntPtr(GCHandle.Alloc(new object()));
  }

  /// <summary>EnterCriticalSection: waits until the calling thread owns the section.</summary>
  internal static unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* section) => Monitor.Enter(Module1.CriticalSectionLock(section));

  /// <summary>LeaveCriticalSection: releases one level of the calling thread's ownership.</summary>
  internal static unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* section) => Monitor.Exit(Module1.CriticalSectionLock(section));
}
