// Stand-in for MFC's CArchive as the parts call it (Read, Write, ReadCount, WriteCount) and
// AfxThrowArchiveException: an archive is a managed stream (its GCHandle at 0) read or written
// straight through, with the mode at 24 (bit 0: loading). A count is written as MFC writes it: a
// WORD, or 0xFFFF followed by a DWORD for larger counts.
using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>CArchiveException's causes that the parts name.</summary>
internal struct CArchiveException
{
  internal const int endOfFile = 3;
}

/// <summary>CArchiveException: the cause (3 is endOfFile) of a failed read or write.</summary>
internal class ArchiveException : Exception
{
  internal readonly int Cause;

  internal ArchiveException(int cause, string fileName) : base($"Archive exception {cause} on {fileName ?? "an unknown file"}.") { Cause = cause; }
}

internal partial class Module1
{
  private static unsafe Stream ArchiveStream(CArchive* ar) => (Stream) GCHandle.FromIntPtr(*(IntPtr*) ar).Target;

  /// <summary>CArchive::Read: up to nMax bytes; fewer at the stream's end. Reading none touches no buffer.</summary>
  internal static unsafe uint ArchiveRead(CArchive* ar, void* lpBuf, uint nMax)
  {
    if (nMax == 0)
      return 0;
    var bytes = new byte[nMax];
    int total = 0, n;
    while (total < bytes.Length && (n = ArchiveStream(ar).Read(bytes, total, bytes.Length - total)) > 0)
      total += n;
    Marshal.Copy(bytes, 0, (IntPtr) lpBuf, total);
    return (uint) total;
  }

  /// <summary>CArchive::Write. Writing none touches no buffer (an empty CString's).</summary>
  internal static unsafe void ArchiveWrite(CArchive* ar, void* lpBuf, uint nMax)
  {
    if (nMax == 0)
      return;
    var bytes = new byte[nMax];
    Marshal.Copy((IntPtr) lpBuf, bytes, 0, (int) nMax);
    ArchiveStream(ar).Write(bytes, 0, bytes.Length);
  }

  /// <summary>SerializeElements for CStrings: each string's length (a byte, or 0xFF and then a count
  /// as WriteCount writes it), then its characters; loading into constructed slots throws
  /// endOfFile on a short read.</summary>
  internal static unsafe void SerializeStrings(CArchive* ar, void* pElements, int nCount)
  {
    for (int i = 0; i < nCount; i++)
    {
      void* slot = (byte*) pElements + i * 4;
      if ((*(int*) ((nint) ar + 24) & 1) == 0)
      {
        byte[] text = System.Text.Encoding.Default.GetBytes(Module1.GetStringText(slot));
        uint length = (uint) text.Length;
        byte small = (byte) Math.Min(length, 255u);
        Module1.ArchiveWrite(ar, &small, 1u);
        if (small == 255)
          Module1.ArchiveWriteCount(ar, length);
        fixed (byte* p = text)
          Module1.ArchiveWrite(ar, p, length);
        continue;
      }
      byte first = 0;
      if (Module1.ArchiveRead(ar, &first, 1u) != 1u)
        Module1.AfxThrowArchiveException(3, null);
      uint count = first == 255 ? Module1.ArchiveReadCount(ar) : first;
      var chars = new byte[count];
      fixed (byte* p = chars)
        if (Module1.ArchiveRead(ar, p, count) != count)
          Module1.AfxThrowArchiveException(3, null);
      Module1.SetStringText(slot, System.Text.Encoding.Default.GetString(chars));
    }
  }

  /// <summary>CArchive::WriteCount.</summary>
  internal static unsafe void ArchiveWriteCount(CArchive* ar, uint dwCount)
  {
    ushort word = dwCount < 0xFFFFu ? (ushort) dwCount : (ushort) 0xFFFF;
    Module1.ArchiveWrite(ar, &word, 2u);
    if (word == 0xFFFF)
      Module1.ArchiveWrite(ar, &dwCount, 4u);
  }

  /// <summary>CArchive::ReadCount: a short read throws endOfFile.</summary>
  internal static unsafe uint ArchiveReadCount(CArchive* ar)
  {
    ushort word = 0;
    uint dwCount = 0;
    if (Module1.ArchiveRead(ar, &word, 2u) != 2u || (word == 0xFFFF && Module1.ArchiveRead(ar, &dwCount, 4u) != 4u))
      Module1.AfxThrowArchiveException(3, null);
    return word == 0xFFFF ? dwCount : word;
  }

  /// <summary>AfxThrowArchiveException.</summary>
  internal static unsafe void AfxThrowArchiveException(int cause, sbyte* lpszArchiveName) => throw new ArchiveException(cause, lpszArchiveName == null ? null : new string(lpszArchiveName));

  internal static unsafe void AfxThrowArchiveException(int cause, int lpszArchiveName) => Module1.AfxThrowArchiveException(cause, (sbyte*) lpszArchiveName);
}
