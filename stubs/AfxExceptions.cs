// Stand-in for MFC's AfxThrow... functions that the parts call: each throws a managed exception
// in place of MFC's CException object, so the caller's code after the call never runs.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
  /// <summary>AfxThrowMemoryException: throws as MFC's CMemoryException does.</summary>
  internal static void AfxThrowMemoryException() => throw new OutOfMemoryException();

  /// <summary>AfxThrowInvalidArgException: throws as MFC's CInvalidArgException does.</summary>
  internal static void AfxThrowInvalidArgException() => throw new ArgumentException("Invalid argument.");

  /// <summary>AfxThrowOleException: throws the status code as MFC's COleException does.</summary>
  internal static void AfxThrowOleException(int sc) => throw new COMException("OLE exception", sc);
}
