// Stand-in for kernel32's file mappings backed by the paging file (CreateFileMappingA,
// OpenFileMappingA, MapViewOfFile, UnmapViewOfFile, FlushViewOfFile), its mutexes (CreateMutexA,
// WaitForSingleObject, ReleaseMutex) and CloseHandle on them. A mapping is a block of zeroed native
// memory, shared by name within the process: every view of one mapping is the same memory, so two
// objects that map one name see the same bytes. Errors are set as Windows sets them:
// ERROR_ALREADY_EXISTS (183) when a create finds the name taken, ERROR_FILE_NOT_FOUND (2) when an
// open finds none, ERROR_INVALID_HANDLE (6) and ERROR_INVALID_ADDRESS (487) for bad arguments, and
// ERROR_ACCESS_DENIED (5) for a writable view of a read-only mapping.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>One mapping object: its memory, size and name, and the handles and views that keep it.</summary>
internal sealed class FileMappingObject
{
  internal IntPtr Memory;
  internal uint Size;
  internal string Name;
  internal int References;
  internal bool ReadOnly;
}

internal partial class Module1
{
  private static readonly Dictionary<int, object> s_kernelObjects = new Dictionary<int, object>();
  private static readonly Dictionary<string, object> s_namedObjects = new Dictionary<string, object>();
  // Each view address with its mapping; views of one mapping share an address, so they are counted.
  private static readonly Dictionary<long, FileMappingObject> s_views = new Dictionary<long, FileMappingObject>();
  private static readonly Dictionary<long, int> s_viewCounts = new Dictionary<long, int>();
  // Above any file descriptor, so CloseHandle tells these handles from a serial port's.
  private static int s_lastKernelHandle = 0x70000000;

  private static unsafe void* NewKernelHandle(object target)
  {
    s_lastKernelHandle += 4;
    s_kernelObjects[s_lastKernelHandle] = target;
    return (void*) s_lastKernelHandle;
  }

  private static unsafe object KernelObject(void* handle)
  {
    lock (s_kernelObjects)
      return s_kernelObjects.TryGetValue((int) handle, out object target) ? target : null;
  }

  /// <summary>CreateFileMappingA on the paging file (hFile -1): a new mapping of dwMaximumSizeLow
  /// zeroed bytes, or, when the name is taken, a new handle to that mapping with error 183.</summary>
  internal static unsafe void* CreateFileMappingA(void* hFile, void* lpAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, sbyte* lpName)
  {
    string name = lpName == null ? null : new string(lpName);
    lock (s_kernelObjects)
    {
      if (name != null && s_namedObjects.TryGetValue(name, out object found))
      {
        if (!(found is FileMappingObject existing))
        {
          SetLastError(6u);
          return null;
        }
        existing.References++;
        SetLastError(183u);
        return NewKernelHandle(existing);
      }
      if ((int) hFile != -1 || dwMaximumSizeHigh != 0u || dwMaximumSizeLow == 0u)
      {
        SetLastError(87u); // ERROR_INVALID_PARAMETER
        return null;
      }
      var mapping = new FileMappingObject { Memory = (IntPtr) Module1.calloc(dwMaximumSizeLow, 1u), Size = dwMaximumSizeLow, Name = name, References = 1, ReadOnly = flProtect == 2u };
      if (name != null)
        s_namedObjects[name] = mapping;
      SetLastError(0u);
      return NewKernelHandle(mapping);
    }
  }

  /// <summary>OpenFileMappingA: a new handle to the named mapping; null with error 2 when there is none.</summary>
  internal static unsafe void* OpenFileMappingA(uint dwDesiredAccess, int bInheritHandle, sbyte* lpName)
  {
    lock (s_kernelObjects)
    {
      if (lpName == null || !s_namedObjects.TryGetValue(new string(lpName), out object found) || !(found is FileMappingObject mapping))
      {
        SetLastError(2u);
        return null;
      }
      mapping.References++;
      SetLastError(0u);
      return NewKernelHandle(mapping);
    }
  }

  /// <summary>MapViewOfFile: the mapping's memory from dwFileOffsetLow; a size of 0 maps it all.</summary>
  internal static unsafe void* MapViewOfFile(void* hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap)
  {
    lock (s_kernelObjects)
    {
      if (!(KernelObject(hFileMappingObject) is FileMappingObject mapping))
      {
        SetLastError(6u);
        return null;
      }
      if (mapping.ReadOnly && (dwDesiredAccess & 2u) != 0u)
      {
        SetLastError(5u); // FILE_MAP_WRITE on PAGE_READONLY
        return null;
      }
      if (dwFileOffsetHigh != 0u || (ulong) dwFileOffsetLow + dwNumberOfBytesToMap > mapping.Size)
      {
        SetLastError(8u); // ERROR_NOT_ENOUGH_MEMORY, as Windows gives for a view past the end
        return null;
      }
      // Through a pointer (not IntPtr, which widens with its sign), so an address above 2 GB gives
      // the same key as the one UnmapViewOfFile and FlushViewOfFile are handed.
      long view = (long) (byte*) mapping.Memory + dwFileOffsetLow;
      mapping.References++;
      s_views[view] = mapping;
      s_viewCounts[view] = s_viewCounts.TryGetValue(view, out int count) ? count + 1 : 1;
      return (void*) view;
    }
  }

  /// <summary>UnmapViewOfFile: 0 with error 487 for an address that isn't a view.</summary>
  internal static unsafe int UnmapViewOfFile(void* lpBaseAddress)
  {
    lock (s_kernelObjects)
    {
      if (!s_views.TryGetValue((long) lpBaseAddress, out FileMappingObject mapping))
      {
        SetLastError(487u);
        return 0;
      }
      if (--s_viewCounts[(long) lpBaseAddress] == 0)
      {
        s_views.Remove((long) lpBaseAddress);
        s_viewCounts.Remove((long) lpBaseAddress);
      }
      ReleaseMapping(mapping);
      return 1;
    }
  }

  /// <summary>FlushViewOfFile: the memory is the mapping itself, so there is nothing to write back.</summary>
  internal static unsafe int FlushViewOfFile(void* lpBaseAddress, uint dwNumberOfBytesToFlush) => s_views.ContainsKey((long) lpBaseAddress) ? 1 : 0;

  private static void ReleaseMapping(FileMappingObject mapping)
  {
    if (--mapping.References > 0)
      return;
    if (mapping.Name != null)
      s_namedObjects.Remove(mapping.Name);
    Marshal.FreeHGlobal(mapping.Memory);
  }

  /// <summary>A new handle to the object of that name (error 183), or to a new one that make makes,
  /// kept under its name.</summary>
  private static unsafe void* OpenOrCreateNamedObject(sbyte* lpName, Func<object> make)
  {
    string name = lpName == null ? null : new string(lpName);
    lock (s_kernelObjects)
    {
      SetLastError(0u);
      if (name != null && s_namedObjects.TryGetValue(name, out object found))
        SetLastError(183u);
      else
      {
        found = make();
        if (name != null)
          s_namedObjects[name] = found;
      }
      return NewKernelHandle(found);
    }
  }

  /// <summary>CreateMutexA: a mutex, shared by name within the process (error 183 when it exists).</summary>
  internal static unsafe void* CreateMutexA(void* lpMutexAttributes, int bInitialOwner, sbyte* lpName) => OpenOrCreateNamedObject(lpName, () => new Mutex(bInitialOwner != 0));

  /// <summary>WaitForSingleObject on a mutex, event or thread: WAIT_OBJECT_0 (0), WAIT_TIMEOUT (258),
  /// or WAIT_FAILED (uint.MaxValue) with error 6 for a handle that isn't one. INFINITE is uint.MaxValue.</summary>
  internal static unsafe uint WaitForSingleObject(void* hHandle, uint dwMilliseconds)
  {
    int timeout = dwMilliseconds == uint.MaxValue ? Timeout.Infinite : (int) dwMilliseconds;
    switch (KernelObject(hHandle))
    {
      case WaitHandle waitHandle:
        return waitHandle.WaitOne(timeout) ? 0u : 258u;
      case Thread thread:
        return thread.Join(timeout) ? 0u : 258u;
      default:
        SetLastError(6u);
        return uint.MaxValue;
    }
  }

  /// <summary>ReleaseMutex: 0 with error 288 when the calling thread doesn't own it.</summary>
  internal static unsafe int ReleaseMutex(void* hMutex)
  {
    try
    {
      ((Mutex) KernelObject(hMutex)).ReleaseMutex();
      return 1;
    }
    catch (Exception)
    {
      SetLastError(288u); // ERROR_NOT_OWNER
      return 0;
    }
  }

  /// <summary>A handle of this stand-in for a managed thread, for WaitForSingleObject and CloseHandle.</summary>
  internal static unsafe void* ThreadHandle(Thread thread)
  {
    lock (s_kernelObjects)
      return NewKernelHandle(thread);
  }

  /// <summary>CloseHandle on one of these objects: the handle goes; the mapping goes with its last
  /// handle and view.</summary>
  static unsafe partial void CloseKernelObject(void* hObject, ref int result)
  {
    lock (s_kernelObjects)
    {
      if (!s_kernelObjects.TryGetValue((int) hObject, out object target))
        return;
      s_kernelObjects.Remove((int) hObject);
      if (target is FileMappingObject mapping)
        ReleaseMapping(mapping);
      result = 1;
    }
  }

  /// <summary>CreateEventA: an event, shared by name within the process (error 183 when it exists).</summary>
  internal static unsafe void* CreateEventA(void* lpEventAttributes, int bManualReset, int bInitialState, sbyte* lpName) =>
    OpenOrCreateNamedObject(lpName, () => new EventWaitHandle(bInitialState != 0, bManualReset != 0 ? EventResetMode.ManualReset : EventResetMode.AutoReset));

  /// <summary>SetEvent: 0 with error 6 for a handle that isn't an event.</summary>
  internal static unsafe int SetEvent(void* hEvent)
  {
    if (KernelObject(hEvent) is EventWaitHandle e)
      return e.Set() ? 1 : 0;
    SetLastError(6u);
    return 0;
  }
}
