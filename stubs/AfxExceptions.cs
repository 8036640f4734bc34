// Stand-in for MFC's AfxThrow... functions that the parts call: each throws a managed exception
// in place of MFC's CException object, so the caller's code after the call never runs.
using System;

internal partial class Module1
{
  /// <summary>AfxThrowMemoryException: throws as MFC's CMemoryException does.</summary>
  internal static void AfxThrowMemoryException() => throw new OutOfMemoryException();

  /// <summary>AfxThrowInvalidArgException: throws as MFC's CInvalidArgException does.</summary>
  internal static void AfxThrowInvalidArgException() => throw new ArgumentException("Invalid argument.");
}
