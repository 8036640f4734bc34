/*
 * Grows raw arrays of four- and eight-byte slots, measures rhumb-line and great-circle distances
 * in minutes of arc, wraps Win32 critical sections and named file mappings, copies the parts of
 * GPS records, and assigns vectors of 28-byte entries. Objects are reached through fixed byte
 * offsets and 32-bit pointer words, so each layout stated in these comments has to match the
 * structs it is used with. The grow helpers move old contents with CopyPointers or
 * CopyInstructions, which turn memmove_s results into Afx exceptions. CreateMapping, OpenMapping
 * and CloseMapping share one CSharedMemory layout. They hold the mutex whose handle is at offset
 * 48 around every change to the handle, view and error fields. CopyGpsData delegates to the
 * per-part copy routines, which move strings through CopyStringHandle and skip copying an object
 * onto itself.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Makes room for at least nNewSize four-byte slots in a buffer laid out as a data pointer at
    /// 0, an element count at 4, the capacity at 8 and the grow step at 12. Returns true when the
    /// capacity already suffices or growth succeeds, and false when calloc fails.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GrowPointerBuffer(ATL.PointerBuffer* buffer, uint nNewSize)
    {
        // The comparison is strict, so asking for exactly the current capacity returns true
        // without allocating.
        uint maxSize = (uint)(*(int*)((nint)buffer + 8));
        if (nNewSize > maxSize)
        {
            // A null data pointer means there is no block yet, so the first block takes the larger
            // of the grow step and nNewSize. A step of 16 with a request of 5 gives 16 slots; a
            // step of 0 with a request of 5 gives 5.
            if (*(int*)buffer == 0)
            {
                uint growBy = (uint)(*(int*)((nint)buffer + 12));
                uint newMaxSize;
                if (growBy > nNewSize)
                {
                    newMaxSize = growBy;
                }
                else
                {
                    newMaxSize = nNewSize;
                }
                // The calloc result is stored before the null check, so after a failed first
                // allocation the data pointer is still null and the capacity is unchanged.
                void* data = calloc(newMaxSize, 4u);
                *(int*)buffer = (int)data;
                if (data == null)
                {
                    return false;
                }
                *(int*)((nint)buffer + 8) = (int)newMaxSize;
            }
            else
            {
                uint growBy = (uint)(*(int*)((nint)buffer + 12));
                // A zero grow step is replaced by one eighth of the current count, clamped to the
                // range 4 to 1024. A count of 20 gives 4, a count of 100 gives 12, and a count of
                // 10000 gives 1024.
                if (growBy == 0u)
                {
                    uint eighth = (uint)(*(int*)((nint)buffer + 4)) >> 3;
                    uint step;
                    if (eighth < 4u)
                    {
                        step = 4u;
                    }
                    else
                    {
                        int limited;
                        if (eighth > 1024u)
                        {
                            limited = 1024;
                        }
                        else
                        {
                            limited = (int)eighth;
                        }
                        step = (uint)limited;
                    }
                    growBy = step;
                }
                // The new capacity is the old capacity plus the step, or nNewSize if that is
                // larger. With capacity 100, step 12 and a request of 101, the result is 112
                // slots.
                uint grownSize = growBy + maxSize;
                uint newMaxSize;
                if (nNewSize < grownSize)
                {
                    newMaxSize = grownSize;
                }
                else
                {
                    newMaxSize = nNewSize;
                }
                // The new block is zero-filled and only the first count slots are copied into it.
                // The old block is freed only after the copy, so if the allocation fails the
                // buffer keeps its old block and capacity.
                void** data = (void**)calloc(newMaxSize, 4u);
                if (data == null)
                {
                    return false;
                }
                CopyPointers(data, (void**)(*(int*)buffer), (uint)(*(int*)((nint)buffer + 4)));
                free((void*)(*(int*)buffer));
                *(int*)buffer = (int)data;
                *(int*)((nint)buffer + 8) = (int)newMaxSize;
            }
        }
        return true;
    }

    /// <summary>
    /// Uses the same growth rule and the same header roles at offsets 0, 4, 8 and 12 as
    /// GrowPointerBuffer, but each slot is eight bytes, the element size CopyInstructions moves.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GrowInstructionBuffer(ATL.InstructionBuffer* buffer, uint nNewSize)
    {
        uint maxSize = (uint)(*(int*)((nint)buffer + 8));
        if (nNewSize > maxSize)
        {
            if (*(int*)buffer == 0)
            {
                uint growBy = (uint)(*(int*)((nint)buffer + 12));
                uint newMaxSize;
                if (growBy > nNewSize)
                {
                    newMaxSize = growBy;
                }
                else
                {
                    newMaxSize = nNewSize;
                }
                void* data = calloc(newMaxSize, 8u);
                *(int*)buffer = (int)data;
                if (data == null)
                {
                    return false;
                }
                *(int*)((nint)buffer + 8) = (int)newMaxSize;
            }
            else
            {
                uint growBy = (uint)(*(int*)((nint)buffer + 12));
                if (growBy == 0u)
                {
                    uint eighth = (uint)(*(int*)((nint)buffer + 4)) >> 3;
                    uint step;
                    if (eighth < 4u)
                    {
                        step = 4u;
                    }
                    else
                    {
                        int limited;
                        if (eighth > 1024u)
                        {
                            limited = 1024;
                        }
                        else
                        {
                            limited = (int)eighth;
                        }
                        step = (uint)limited;
                    }
                    growBy = step;
                }
                uint grownSize = growBy + maxSize;
                uint newMaxSize;
                if (nNewSize < grownSize)
                {
                    newMaxSize = grownSize;
                }
                else
                {
                    newMaxSize = nNewSize;
                }
                ATL.Disassembler.INSTRUCTION* data = (ATL.Disassembler.INSTRUCTION*)calloc(newMaxSize, 8u);
                if (data == null)
                {
                    return false;
                }
                // The count at offset 4 is not changed here; only the data pointer and the
                // capacity at offset 8 are replaced.
                CopyInstructions(data, (ATL.Disassembler.INSTRUCTION*)(*(int*)buffer), (uint)(*(int*)((nint)buffer + 4)));
                free((void*)(*(int*)buffer));
                *(int*)buffer = (int)data;
                *(int*)((nint)buffer + 8) = (int)newMaxSize;
            }
        }
        return true;
    }

    /// <summary>
    /// Copies nElements four-byte slots with memmove_s, passing the same byte count as both the
    /// destination size and the length. A return of 0 or 80 is accepted, 12 raises
    /// AfxThrowMemoryException, and any other code raises AfxThrowInvalidArgException.
    /// </summary>
    internal static unsafe void CopyPointers(void** pDest, void** pSrc, uint nElements)
    {
        uint byteCount = nElements * 4u;
        switch (memmove_s((void*)pDest, byteCount, (void*)pSrc, byteCount))
        {
            case 0:
            case 80:
                break;
            case 12:
                AfxThrowMemoryException();
                break;
            default:
                AfxThrowInvalidArgException();
                break;
        }
    }

    /// <summary>
    /// Eight-byte counterpart of CopyPointers with the same handling of return codes; three
    /// instructions move 24 bytes.
    /// </summary>
    internal static unsafe void CopyInstructions(ATL.Disassembler.INSTRUCTION* pDest, ATL.Disassembler.INSTRUCTION* pSrc, uint nElements)
    {
        uint byteCount = nElements * 8u;
        switch (memmove_s((void*)pDest, byteCount, (void*)pSrc, byteCount))
        {
            case 0:
            case 80:
                break;
            case 12:
                AfxThrowMemoryException();
                break;
            default:
                AfxThrowInvalidArgException();
                break;
        }
    }

    /// <summary>
    /// Returns the rhumb-line distance in minutes of arc, because radians times 10800/π equals
    /// degrees times 60. Longitudes are negated, so the first difference taken is measured
    /// westward.
    /// </summary>
    internal static unsafe double RhumbLineDistance(double* dLatitude1, double* dLongitude1, double* dLatitude2, double* dLongitude2)
    {
        double latitude1 = *dLatitude1 * (Math.PI / 180);
        double latitude2 = *dLatitude2 * (Math.PI / 180);
        double longitude1 = *dLongitude1 * -(Math.PI / 180);
        double longitude2 = *dLongitude2 * -(Math.PI / 180);

        // Each difference is reduced to a value from 0 up to one full turn: a positive value loses
        // whole turns, and a negative one gains enough turns to become positive. For inputs of 10°
        // and 350°, the westward difference of -340° becomes 20° and the eastward difference stays
        // 340°.
        double westDifference = longitude2 - longitude1;
        double west;
        if (westDifference >= 0.0)
        {
            west = westDifference - (int)(westDifference / (2.0 * Math.PI)) * (2.0 * Math.PI);
        }
        else
        {
            west = (1 - (int)(westDifference / (2.0 * Math.PI))) * (2.0 * Math.PI) + westDifference;
        }

        double eastDifference = longitude1 - longitude2;
        double east;
        if (eastDifference >= 0.0)
        {
            east = eastDifference - (int)(eastDifference / (2.0 * Math.PI)) * (2.0 * Math.PI);
        }
        else
        {
            east = (1 - (int)(eastDifference / (2.0 * Math.PI))) * (2.0 * Math.PI) + eastDifference;
        }

        double latitudeDifference = latitude2 - latitude1;
        double stretch;
        // The stretch factor is the latitude change divided by the change in ln tan(φ/2 + π/4).
        // Below √1E-15, about 3.2e-8 radians, that ratio approaches 0/0, so the cosine of the
        // first latitude, its limit for an east-west track, is used instead.
        if (Math.Abs(latitudeDifference) < Math.Sqrt(1E-15))
        {
            stretch = Math.Cos(latitude1);
        }
        else
        {
            stretch = latitudeDifference / Math.Log(Math.Tan(latitude2 * 0.5 + Math.PI / 4.0) / Math.Tan(latitude1 * 0.5 + Math.PI / 4.0));
        }

        double distance;
        // The shorter of the two wrapped longitude differences is used, which is 20° in the 10°
        // and 350° example. The track is the hypotenuse of the stretched longitude change and the
        // latitude change; two equator points 1° apart give π/180 radians, which becomes 60.
        if (west < east)
        {
            distance = Math.Sqrt(west * west * (stretch * stretch) + latitudeDifference * latitudeDifference);
        }
        else
        {
            distance = Math.Sqrt(east * east * (stretch * stretch) + latitudeDifference * latitudeDifference);
        }
        return distance * 10800.0 / Math.PI;
    }

    /// <summary>
    /// Uses the same minutes-of-arc unit as RhumbLineDistance, so the two results compare directly.
    /// For two points on one meridian both methods return the absolute latitude difference.
    /// </summary>
    internal static unsafe double GreatCircleDistance(double* dLatitude1, double* dLongitude1, double* dLatitude2, double* dLongitude2)
    {
        double latitude1 = *dLatitude1 * (Math.PI / 180);
        double latitude2 = *dLatitude2 * (Math.PI / 180);
        // This is the spherical law of cosines. Negating both longitudes leaves the cosine of
        // their difference unchanged. Example: two points on the equator one degree apart give 60
        // miles. Rounding can take the cosine just over 1 for identical points, so it is capped there.
        return Math.Acos(Math.Min(1.0, Math.Cos(*dLongitude1 * -(Math.PI / 180) - *dLongitude2 * -(Math.PI / 180)) * (Math.Cos(latitude2) * Math.Cos(latitude1)) + Math.Sin(latitude2) * Math.Sin(latitude1))) * 10800.0 / Math.PI;
    }

    internal static unsafe int WaitSyncObject(CSyncObject* syncObject, int timeout, int* signaled)
    {
        return 1;
    }

    /// <summary>
    /// Initializes the critical section stored at offset 8 of the object and returns 1. A
    /// structured exception with code -1073741801 is caught by the filter and makes the method
    /// return 0; other exceptions pass through.
    /// </summary>
    internal static unsafe int CCriticalSectionInit(CCriticalSection* section)
    {
        try
        {
            InitializeCriticalSection((_RTL_CRITICAL_SECTION*)((nint)section + 8));
        }
        catch when (-1073741801 == Marshal.GetExceptionCode())
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Enters the critical section at offset 8, blocking until it is free. The exception code that
    /// makes CCriticalSectionInit return 0 becomes AfxThrowMemoryException here, so 1 is returned
    /// only after the section has been entered.
    /// </summary>
    internal static unsafe int CCriticalSectionLock(CCriticalSection* section)
    {
        try
        {
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)section + 8));
        }
        catch when (-1073741801 == Marshal.GetExceptionCode())
        {
            AfxThrowMemoryException();
        }
        return 1;
    }

    internal static unsafe int CCriticalSectionLock(CCriticalSection* section, uint dwTimeout)
    {
        return CCriticalSectionLock(section);
    }

    /// <summary>
    /// Leaves the section entered through CCriticalSectionLock. The same thread needs one unlock
    /// per lock before other threads can enter.
    /// </summary>
    internal static unsafe int CCriticalSectionUnlock(CCriticalSection* section)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)section + 8));
        return 1;
    }

    /// <summary>
    /// Creates a named mapping of the size at offset 20 under the name string at 28, then maps a
    /// view of it. It records the read-only flag at 24, the mapping handle at 12 and the view at
    /// 16. It sets a flag at 32 when GetLastError reports 183 and a flag at 36 once a view is
    /// mapped, and keeps the last error at 40, which is cleared to 0 first.
    /// </summary>
    internal static unsafe void CreateMapping(CSharedMemory* memory, int bReadOnly)
    {
        // This method has no early return, so the ReleaseMutex call at the end runs after this one unless a
        // call in between throws.
        WaitForSingleObject((void*)*(int*)((nint)memory + 48), uint.MaxValue);
        *(int*)((nint)memory + 40) = 0;
        *(int*)((nint)memory + 24) = bReadOnly;
        int protection;
        // Only a value of exactly 1 selects read-only; any other value, such as 2, takes the
        // writable path with protection 4 and view access 983071.
        if (bReadOnly != 1)
        {
            protection = 4;
        }
        else
        {
            protection = 2;
        }
        *(int*)((nint)memory + 12) = (int)CreateFileMappingA((void*)(-1), null, (uint)protection, 0u, (uint)(*(int*)((nint)memory + 20)), GetString((ATL.CSimpleStringT*)((nint)memory + 28)));
        // GetLastError is read right after CreateFileMappingA whatever that call returned. Nothing
        // shown here clears the flag at offset 32 once it is set.
        if (GetLastError() == 183u)
        {
            *(int*)((nint)memory + 32) = 1;
        }
        // A zero handle means creation failed, so its error is stored at 40 and no view is
        // attempted.
        uint mapping = (uint)(*(int*)((nint)memory + 12));
        if (mapping == 0u)
        {
            *(int*)((nint)memory + 40) = (int)GetLastError();
        }
        else
        {
            // The view starts at offset 0 and spans the byte count at offset 20. If mapping the
            // view fails, the error is saved before CloseHandle runs, and the handle slot is set
            // to -1, the value CloseMapping treats as having no handle.
            void* view = MapViewOfFile((void*)mapping, bReadOnly == 1 ? 4u : 983071u, 0u, 0u, (uint)(*(int*)((nint)memory + 20)));
            *(int*)((nint)memory + 16) = (int)view;
            if (view == null)
            {
                *(int*)((nint)memory + 40) = (int)GetLastError();
                CloseHandle((void*)(*(int*)((nint)memory + 12)));
                *(int*)((nint)memory + 12) = -1;
            }
            else
            {
                *(int*)((nint)memory + 36) = 1;
            }
        }
        ReleaseMutex((void*)*(int*)((nint)memory + 48));
    }

    /// <summary>
    /// Attaches to a mapping by the name at offset 28 instead of creating one. No size or
    /// protection is passed to OpenFileMappingA, so the size at 20 only sets the view length, and
    /// the flag at 32 keeps its previous value.
    /// </summary>
    internal static unsafe void OpenMapping(CSharedMemory* memory, int bReadOnly)
    {
        WaitForSingleObject((void*)*(int*)((nint)memory + 48), uint.MaxValue);
        *(int*)((nint)memory + 40) = 0;
        *(int*)((nint)memory + 24) = bReadOnly;
        int access;
        // As in CreateMapping, only exactly 1 means read-only; the chosen code, 4 or 983071,
        // serves as both the open access and the view access.
        if (bReadOnly != 1)
        {
            access = 983071;
        }
        else
        {
            access = 4;
        }
        void* mapping = OpenFileMappingA((uint)access, 0, GetString((ATL.CSimpleStringT*)((nint)memory + 28)));
        *(int*)((nint)memory + 12) = (int)mapping;
        // On a null result, GetLastError is stored at 40 and no view is mapped.
        if (mapping == null)
        {
            *(int*)((nint)memory + 40) = (int)GetLastError();
        }
        else
        {
            void* view = MapViewOfFile(mapping, bReadOnly == 1 ? 4u : 983071u, 0u, 0u, (uint)(*(int*)((nint)memory + 20)));
            *(int*)((nint)memory + 16) = (int)view;
            if (view == null)
            {
                *(int*)((nint)memory + 40) = (int)GetLastError();
                CloseHandle((void*)(*(int*)((nint)memory + 12)));
                *(int*)((nint)memory + 12) = -1;
            }
            else
            {
                *(int*)((nint)memory + 36) = 1;
            }
        }
        ReleaseMutex((void*)*(int*)((nint)memory + 48));
    }

    /// <summary>
    /// Tears down under the mutex at 48 in view-then-handle order: the view at 16 is flushed and
    /// unmapped before the mapping handle at 12 is closed. The error at 40 is reset first, so
    /// afterwards it holds only an UnmapViewOfFile failure.
    /// </summary>
    internal static unsafe void CloseMapping(CSharedMemory* memory)
    {
        WaitForSingleObject((void*)*(int*)((nint)memory + 48), uint.MaxValue);
        *(int*)((nint)memory + 40) = 0;
        uint view = (uint)(*(int*)((nint)memory + 16));
        if (view != 0u)
        {
            // A flush length of 0 covers the whole view, and the flush result is not checked. The
            // view pointer is cleared even when unmapping fails, so a second call does not unmap
            // again.
            FlushViewOfFile((void*)view, 0u);
            if (UnmapViewOfFile((void*)(*(int*)((nint)memory + 16))) == 0)
            {
                *(int*)((nint)memory + 40) = (int)GetLastError();
            }
            *(int*)((nint)memory + 16) = 0;
        }
        uint mapping = (uint)(*(int*)((nint)memory + 12));
        // The handle slot holds -1 after a failed view or a previous close, and this check skips
        // it; after closing, the slot is set back to -1, so repeated calls close a handle once.
        if (mapping != uint.MaxValue)
        {
            CloseHandle((void*)mapping);
            *(int*)((nint)memory + 12) = -1;
        }
        ReleaseMutex((void*)*(int*)((nint)memory + 48));
    }

    /// <summary>
    /// The course keeps its text at offset 12 and its valid flag at 16. The setters copy through
    /// CopyStringHandle, and the flag accessors read or write the int directly.
    /// </summary>
    internal static unsafe void SetCourseText(CCourse* course, ATL.CStringT* sValue)
    {
        CopyStringHandle((ATL.CStringT*)((nint)course + 12), sValue);
    }

    internal static unsafe int GetCourseIsValid(CCourse* course)
    {
        return *(int*)((nint)course + 16);
    }

    internal static unsafe void SetCourseIsValid(CCourse* course, int* bValid)
    {
        *(int*)((nint)course + 16) = *bValid;
    }

    /// <summary>
    /// Copies the speed held by pSpeed into the CSpeed at offset 84 of the GPS record: the value
    /// string at 12, the unit string at 16 and the valid flag at 20. The method returns at once
    /// when the held speed is that same object.
    /// </summary>
    internal static unsafe void AssignSpeed(CGpsData* data, SpeedHolder* pSpeed)
    {
        CSpeed* source = GetHeldSpeed(pSpeed);
        CSpeed* target = (CSpeed*)((nint)data + 84);
        if (target == source)
        {
            return;
        }
        CopyStringHandle((ATL.CStringT*)((nint)target + 12), (ATL.CStringT*)((nint)source + 12));
        CopyStringHandle((ATL.CStringT*)((nint)target + 16), (ATL.CStringT*)((nint)source + 16));
        *(int*)((nint)target + 20) = *(int*)((nint)source + 20);
    }

    /// <summary>
    /// Follows the AssignSpeed pattern for the course at offset 108, which has its text at 12 and
    /// its valid flag at 16.
    /// </summary>
    internal static unsafe void AssignCourse(CGpsData* data, CourseHolder* pCourse)
    {
        CCourse* source = GetHeldCourse(pCourse);
        CCourse* target = (CCourse*)((nint)data + 108);
        if (target == source)
        {
            return;
        }
        CopyStringHandle((ATL.CStringT*)((nint)target + 12), (ATL.CStringT*)((nint)source + 12));
        *(int*)((nint)target + 16) = *(int*)((nint)source + 16);
    }

    /// <summary>
    /// The date at offset 128 holds three strings at 12, 16 and 20 and its valid flag at 24; the
    /// strings are written by SetDateDay, SetDateMonth and SetDateYear below.
    /// </summary>
    internal static unsafe void AssignDate(CGpsData* data, DateHolder* oDate)
    {
        CGpsDate* source = GetHeldDate(oDate);
        CGpsDate* target = (CGpsDate*)((nint)data + 128);
        if (target == source)
        {
            return;
        }
        CopyStringHandle((ATL.CStringT*)((nint)target + 12), (ATL.CStringT*)((nint)source + 12));
        CopyStringHandle((ATL.CStringT*)((nint)target + 16), (ATL.CStringT*)((nint)source + 16));
        CopyStringHandle((ATL.CStringT*)((nint)target + 20), (ATL.CStringT*)((nint)source + 20));
        *(int*)((nint)target + 24) = *(int*)((nint)source + 24);
    }

    /// <summary>
    /// The time at offset 156 has the same layout as the date: three strings at 12, 16 and 20 and
    /// the flag at 24.
    /// </summary>
    internal static unsafe void AssignTime(CGpsData* data, TimeHolder* pTime)
    {
        CGpsTime* source = GetHeldTime(pTime);
        CGpsTime* target = (CGpsTime*)((nint)data + 156);
        if (target == source)
        {
            return;
        }
        CopyStringHandle((ATL.CStringT*)((nint)target + 12), (ATL.CStringT*)((nint)source + 12));
        CopyStringHandle((ATL.CStringT*)((nint)target + 16), (ATL.CStringT*)((nint)source + 16));
        CopyStringHandle((ATL.CStringT*)((nint)target + 20), (ATL.CStringT*)((nint)source + 20));
        *(int*)((nint)target + 24) = *(int*)((nint)source + 24);
    }

    /// <summary>
    /// The record's valid flag at 192 is stored apart from each part's own flag, and nothing here
    /// derives it from them.
    /// </summary>
    internal static unsafe int GetGpsIsValid(CGpsData* data)
    {
        return *(int*)((nint)data + 192);
    }

    internal static unsafe void SetGpsIsValid(CGpsData* data, int* bValid)
    {
        *(int*)((nint)data + 192) = *bValid;
    }

    /// <summary>
    /// Copies every part of other into data and returns data, so assignments can be chained;
    /// nothing happens when both pointers are the same record. Position is copied inline (latitude
    /// at +12, longitude at +40, flag at +68), and so are speed and course, as in AssignSpeed and
    /// AssignCourse. Date and time go through CopyGpsDate and CopyTime, followed by the int at 184,
    /// the string at 188 and the flag at 192.
    /// </summary>
    internal static unsafe CGpsData* CopyGpsData(CGpsData* data, CGpsData* other)
    {
        if (data != other)
        {
            CGpsPosition* sourcePosition = (CGpsPosition*)((nint)other + 12);
            CGpsPosition* targetPosition = (CGpsPosition*)((nint)data + 12);
            if (targetPosition != sourcePosition)
            {
                CopyLatitude((CGpsLatitude*)((nint)targetPosition + 12), (CGpsLatitude*)((nint)sourcePosition + 12));
                CopyLongitude((CGpsLongitude*)((nint)targetPosition + 40), (CGpsLongitude*)((nint)sourcePosition + 40));
                *(int*)((nint)targetPosition + 68) = *(int*)((nint)sourcePosition + 68);
            }
            CSpeed* sourceSpeed = (CSpeed*)((nint)other + 84);
            CSpeed* targetSpeed = (CSpeed*)((nint)data + 84);
            if (targetSpeed != sourceSpeed)
            {
                CopyStringHandle((ATL.CStringT*)((nint)targetSpeed + 12), (ATL.CStringT*)((nint)sourceSpeed + 12));
                CopyStringHandle((ATL.CStringT*)((nint)targetSpeed + 16), (ATL.CStringT*)((nint)sourceSpeed + 16));
                *(int*)((nint)targetSpeed + 20) = *(int*)((nint)sourceSpeed + 20);
            }
            CCourse* sourceCourse = (CCourse*)((nint)other + 108);
            CCourse* targetCourse = (CCourse*)((nint)data + 108);
            if (targetCourse != sourceCourse)
            {
                CopyStringHandle((ATL.CStringT*)((nint)targetCourse + 12), (ATL.CStringT*)((nint)sourceCourse + 12));
                *(int*)((nint)targetCourse + 16) = *(int*)((nint)sourceCourse + 16);
            }
            CopyGpsDate((CGpsDate*)((nint)data + 128), (CGpsDate*)((nint)other + 128));
            CopyTime((CGpsTime*)((nint)data + 156), (CGpsTime*)((nint)other + 156));
            *(int*)((nint)data + 184) = *(int*)((nint)other + 184);
            CopyStringHandle((ATL.CStringT*)((nint)data + 188), (ATL.CStringT*)((nint)other + 188));
            *(int*)((nint)data + 192) = *(int*)((nint)other + 192);
        }
        return data;
    }

    internal static unsafe void SetDateDay(CGpsDate* date, ATL.CStringT* sDD)
    {
        CopyStringHandle((ATL.CStringT*)((nint)date + 12), sDD);
    }

    internal static unsafe void SetDateMonth(CGpsDate* date, ATL.CStringT* sMM)
    {
        CopyStringHandle((ATL.CStringT*)((nint)date + 16), sMM);
    }

    internal static unsafe void SetDateYear(CGpsDate* date, ATL.CStringT* sYY)
    {
        CopyStringHandle((ATL.CStringT*)((nint)date + 20), sYY);
    }

    internal static unsafe int GetDateIsValid(CGpsDate* date)
    {
        return *(int*)((nint)date + 24);
    }

    internal static unsafe void SetDateIsValid(CGpsDate* date, int* bValid)
    {
        *(int*)((nint)date + 24) = *bValid;
    }

    /// <summary>
    /// Overwrites the three strings and the flag, then returns date for chaining.
    /// </summary>
    internal static unsafe CGpsDate* CopyGpsDate(CGpsDate* date, CGpsDate* other)
    {
        if (date != other)
        {
            CopyStringHandle((ATL.CStringT*)((nint)date + 12), (ATL.CStringT*)((nint)other + 12));
            CopyStringHandle((ATL.CStringT*)((nint)date + 16), (ATL.CStringT*)((nint)other + 16));
            CopyStringHandle((ATL.CStringT*)((nint)date + 20), (ATL.CStringT*)((nint)other + 20));
            *(int*)((nint)date + 24) = *(int*)((nint)other + 24);
        }
        return date;
    }

    /// <summary>
    /// Latitude layout: a degrees string at 12, a minutes string at 16, a cardinal-point string at
    /// 20 and the valid flag at 24.
    /// </summary>
    internal static unsafe void SetLatitudeDegrees(CGpsLatitude* latitude, ATL.CStringT* sDD)
    {
        CopyStringHandle((ATL.CStringT*)((nint)latitude + 12), sDD);
    }

    internal static unsafe void SetLatitudeMinutes(CGpsLatitude* latitude, ATL.CStringT* sMM)
    {
        CopyStringHandle((ATL.CStringT*)((nint)latitude + 16), sMM);
    }

    internal static unsafe void SetLatitudeCardinal(CGpsLatitude* latitude, ATL.CStringT* sCardinalPoint)
    {
        CopyStringHandle((ATL.CStringT*)((nint)latitude + 20), sCardinalPoint);
    }

    internal static unsafe int GetLatitudeIsValid(CGpsLatitude* latitude)
    {
        return *(int*)((nint)latitude + 24);
    }

    internal static unsafe void SetLatitudeIsValid(CGpsLatitude* latitude, int* bValid)
    {
        *(int*)((nint)latitude + 24) = *bValid;
    }

    internal static unsafe CGpsLatitude* CopyLatitude(CGpsLatitude* latitude, CGpsLatitude* other)
    {
        if (latitude != other)
        {
            CopyStringHandle((ATL.CStringT*)((nint)latitude + 12), (ATL.CStringT*)((nint)other + 12));
            CopyStringHandle((ATL.CStringT*)((nint)latitude + 16), (ATL.CStringT*)((nint)other + 16));
            CopyStringHandle((ATL.CStringT*)((nint)latitude + 20), (ATL.CStringT*)((nint)other + 20));
            *(int*)((nint)latitude + 24) = *(int*)((nint)other + 24);
        }
        return latitude;
    }

    /// <summary>
    /// Longitude uses the same offsets as latitude (12, 16, 20 and 24), so CopyLongitude does the
    /// same work as CopyLatitude on its own type.
    /// </summary>
    internal static unsafe void SetLongitudeDegrees(CGpsLongitude* longitude, ATL.CStringT* sDDD)
    {
        CopyStringHandle((ATL.CStringT*)((nint)longitude + 12), sDDD);
    }

    internal static unsafe void SetLongitudeMinutes(CGpsLongitude* longitude, ATL.CStringT* sMM)
    {
        CopyStringHandle((ATL.CStringT*)((nint)longitude + 16), sMM);
    }

    internal static unsafe void SetLongitudeCardinal(CGpsLongitude* longitude, ATL.CStringT* sCardinalPoint)
    {
        CopyStringHandle((ATL.CStringT*)((nint)longitude + 20), sCardinalPoint);
    }

    internal static unsafe int GetLongitudeIsValid(CGpsLongitude* longitude)
    {
        return *(int*)((nint)longitude + 24);
    }

    internal static unsafe void SetLongitudeIsValid(CGpsLongitude* longitude, int* bValid)
    {
        *(int*)((nint)longitude + 24) = *bValid;
    }

    internal static unsafe CGpsLongitude* CopyLongitude(CGpsLongitude* longitude, CGpsLongitude* other)
    {
        if (longitude != other)
        {
            CopyStringHandle((ATL.CStringT*)((nint)longitude + 12), (ATL.CStringT*)((nint)other + 12));
            CopyStringHandle((ATL.CStringT*)((nint)longitude + 16), (ATL.CStringT*)((nint)other + 16));
            CopyStringHandle((ATL.CStringT*)((nint)longitude + 20), (ATL.CStringT*)((nint)other + 20));
            *(int*)((nint)longitude + 24) = *(int*)((nint)other + 24);
        }
        return longitude;
    }

    /// <summary>
    /// The position's own valid flag is at 68, after the latitude block at offsets 12 to 39 and the
    /// longitude block at 40 to 67.
    /// </summary>
    internal static unsafe int GetPositionIsValid(CGpsPosition* position)
    {
        return *(int*)((nint)position + 68);
    }

    internal static unsafe void SetPositionIsValid(CGpsPosition* position, int* bValid)
    {
        *(int*)((nint)position + 68) = *bValid;
    }

    /// <summary>
    /// Time strings: hours at 12, minutes at 16 and seconds at 20, with the flag at 24.
    /// </summary>
    internal static unsafe void SetTimeHours(CGpsTime* time, ATL.CStringT* sHH)
    {
        CopyStringHandle((ATL.CStringT*)((nint)time + 12), sHH);
    }

    internal static unsafe void SetTimeMinutes(CGpsTime* time, ATL.CStringT* sMM)
    {
        CopyStringHandle((ATL.CStringT*)((nint)time + 16), sMM);
    }

    internal static unsafe void SetTimeSeconds(CGpsTime* time, ATL.CStringT* sSS)
    {
        CopyStringHandle((ATL.CStringT*)((nint)time + 20), sSS);
    }

    internal static unsafe int GetTimeIsValid(CGpsTime* time)
    {
        return *(int*)((nint)time + 24);
    }

    internal static unsafe void SetTimeIsValid(CGpsTime* time, int* bValid)
    {
        *(int*)((nint)time + 24) = *bValid;
    }

    internal static unsafe CGpsTime* CopyTime(CGpsTime* time, CGpsTime* other)
    {
        if (time != other)
        {
            CopyStringHandle((ATL.CStringT*)((nint)time + 12), (ATL.CStringT*)((nint)other + 12));
            CopyStringHandle((ATL.CStringT*)((nint)time + 16), (ATL.CStringT*)((nint)other + 16));
            CopyStringHandle((ATL.CStringT*)((nint)time + 20), (ATL.CStringT*)((nint)other + 20));
            *(int*)((nint)time + 24) = *(int*)((nint)other + 24);
        }
        return time;
    }

    /// <summary>
    /// Speed layout is the one AssignSpeed and CopyGpsData copy: the value at 12, the unit at 16
    /// and the flag at 20.
    /// </summary>
    internal static unsafe void SetSpeedValue(CSpeed* speed, ATL.CStringT* sValue)
    {
        CopyStringHandle((ATL.CStringT*)((nint)speed + 12), sValue);
    }

    internal static unsafe void SetSpeedUnit(CSpeed* speed, ATL.CStringT* sUnitOfMeasurement)
    {
        CopyStringHandle((ATL.CStringT*)((nint)speed + 16), sUnitOfMeasurement);
    }

    internal static unsafe int GetSpeedIsValid(CSpeed* speed)
    {
        return *(int*)((nint)speed + 20);
    }

    internal static unsafe void SetSpeedIsValid(CSpeed* speed, int* bValid)
    {
        *(int*)((nint)speed + 20) = *bValid;
    }

    /// <summary>
    /// Returns the address of section _Pos in a vector whose begin pointer is at 12 and end pointer
    /// at 16, with 72-byte elements. A 216-byte span holds 3 sections, so index 2 maps to begin +
    /// 144 and any index of 3 or more reaches _invalid_parameter_noinfo.
    /// </summary>
    internal static unsafe CIniFile.section* GetSectionAt(std.SectionVector* sections, uint _Pos)
    {
        if (_Pos >= (uint)((*(int*)((nint)sections + 16) - *(int*)((nint)sections + 12)) / 72))
        {
            _invalid_parameter_noinfo();
        }
        return (CIniFile.section*)((int)(_Pos * 72u) + *(int*)((nint)sections + 12));
    }

    /// <summary>
    /// Copies the 28-byte entries in [_First, _Last) to _Dest from front to back and returns the
    /// end of the destination range. A fixed offset between destination and source lets one pointer
    /// walk both ranges; 3 entries give a result of _Dest + 84. Front-to-back order keeps an
    /// overlapping copy correct only when the destination starts at or before the source.
    /// </summary>
    internal static unsafe std.basic_string* CopyEntriesForward(std.basic_string* _First, std.basic_string* _Last, std.basic_string* _Dest)
    {
        std.basic_string* result = (std.basic_string*)(((nint)_Last - (nint)_First) / 28 * 28 + (nint)_Dest);
        std.basic_string* current = _First;
        if (_First != _Last)
        {
            nint offset = (nint)_Dest - (nint)_First;
            do
            {
                CopyElement((std.basic_string*)(offset + (nint)current), current);
                current = (std.basic_string*)((nint)current + 28);
            }
            while (current != _Last);
        }
        return result;
    }

    /// <summary>
    /// Mirror of CopyEntriesForward: here _Dest is the end of the destination, entries are copied
    /// from last to first, and the return value is the start of the destination, _Dest - n*28.
    /// Back-to-front order keeps an overlapping copy correct when the destination lies after the
    /// source.
    /// </summary>
    internal static unsafe std.basic_string* CopyEntriesBackward(std.basic_string* _First, std.basic_string* _Last, std.basic_string* _Dest)
    {
        std.basic_string* result = (std.basic_string*)((nint)_Dest - ((nint)_Last - (nint)_First) / 28 * 28);
        std.basic_string* current = _Last;
        if (_First != _Last)
        {
            nint offset = (nint)_Dest - (nint)_Last;
            do
            {
                // The pointer steps back before each copy because _Last is one past the final
                // entry.
                current = (std.basic_string*)((nint)current - 28);
                CopyElement((std.basic_string*)(offset + (nint)current), current);
            }
            while (current != _First);
        }
        return result;
    }

    /// <summary>
    /// Makes target hold copies of the entries of _Right, reusing target's block when it is large
    /// enough, and returns target. Both vectors keep begin at 12, end at 16 and the end of capacity
    /// at 20, with 28-byte entries.
    /// </summary>
    internal static unsafe std.EntryVector* AssignEntryVector(std.EntryVector* target, std.EntryVector* _Right)
    {
        if (target != _Right)
        {
            // Counts are byte spans divided by 28, so a 140-byte span holds 5 entries.
            int sourceEnd = *(int*)((nint)_Right + 16);
            int sourceBegin = *(int*)((nint)_Right + 12);
            int count = (sourceEnd - sourceBegin) / 28;
            // An empty source is handled by passing the target to ClearStringVector.
            if (count == 0)
            {
                ClearStringVector(target);
            }
            else
            {
                int targetEnd = *(int*)((nint)target + 16);
                int targetBegin = *(int*)((nint)target + 12);
                int size = (targetEnd - targetBegin) / 28;
                // Case one is a source that fits in the current size. Records are copied over the
                // existing ones, each surplus record from the new end to the old end goes through
                // DestroyElement, and then end is moved. Example: with 5 target records and 3 source
                // records, records 3 and 4 go through DestroyElement.
                if ((uint)count <= (uint)size)
                {
                    // CopyEntriesForward returns targetBegin + count*28, which is the new end and
                    // the starting point of the DestroyElement loop.
                    std.basic_string* newEnd = CopyEntriesForward((std.basic_string*)sourceBegin, (std.basic_string*)sourceEnd, (std.basic_string*)targetBegin);
                    std.basic_string* oldEnd = (std.basic_string*)(*(int*)((nint)target + 16));
                    std.basic_string* current = newEnd;
                    if (newEnd != oldEnd)
                    {
                        do
                        {
                            DestroyElement(current);
                            current = (std.basic_string*)((nint)current + 28);
                        }
                        while (current != oldEnd);
                    }
                    *(int*)((nint)target + 16) = (*(int*)((nint)_Right + 16) - *(int*)((nint)_Right + 12)) / 28 * 28 + *(int*)((nint)target + 12);
                }
                else
                {
                    int capacity;
                    // A null begin means there is no block, so the capacity is 0 and case three
                    // follows; otherwise the capacity is (capacity end - begin) / 28.
                    if (targetBegin == 0)
                    {
                        capacity = 0;
                    }
                    else
                    {
                        capacity = (*(int*)((nint)target + 20) - targetBegin) / 28;
                    }
                    // Case two is a source that fits in capacity but exceeds the size. The first
                    // size records overwrite existing ones, and the rest go through CopyConstructStrings starting
                    // at the old end. Example: size 3, capacity 8 and source 5 give 3 overwritten
                    // and 2 added.
                    if ((uint)count <= (uint)capacity)
                    {
                        int begin = *(int*)((nint)_Right + 12);
                        std.basic_string* middle = (std.basic_string*)(size * 28 + begin);
                        // The return value of this prefix copy is not needed, because
                        // CopyConstructStrings starts at the old end and returns the new end,
                        // which is stored at 16.
                        CopyEntriesForward((std.basic_string*)begin, middle, (std.basic_string*)targetBegin);
                        *(int*)((nint)target + 16) = (int)CopyConstructStrings(target, middle, (std.basic_string*)(*(int*)((nint)_Right + 16)), (std.basic_string*)(*(int*)((nint)target + 16)));
                    }
                    else
                    {
                        // Case three: every existing record goes through DestroyElement and the block is
                        // released before ReserveEntryBuffer makes room for the full source count.
                        if (targetBegin != 0)
                        {
                            std.basic_string* last = (std.basic_string*)targetEnd;
                            std.basic_string* current = (std.basic_string*)targetBegin;
                            if (current != last)
                            {
                                do
                                {
                                    DestroyElement(current);
                                    current = (std.basic_string*)((nint)current + 28);
                                }
                                while (current != last);
                            }
                            // The old block is released only after every entry in it has gone
                            // through DestroyElement.
                            delete((void*)(*(int*)((nint)target + 12)));
                        }
                        // The source count is read again from _Right. End is updated only when
                        // ReserveEntryBuffer returns true, and CopyConstructStrings then fills the
                        // new block from its start at offset 12.
                        uint newCount = (uint)((*(int*)((nint)_Right + 16) - *(int*)((nint)_Right + 12)) / 28);
                        if (ReserveEntryBuffer(target, newCount))
                        {
                            *(int*)((nint)target + 16) = (int)CopyConstructStrings(target, (std.basic_string*)(*(int*)((nint)_Right + 12)), (std.basic_string*)(*(int*)((nint)_Right + 16)), (std.basic_string*)(*(int*)((nint)target + 12)));
                        }
                    }
                }
            }
        }
        return target;
    }
}
