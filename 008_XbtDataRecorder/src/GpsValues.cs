/*
 * Works on native objects through raw pointers and fixed byte offsets. It copies and reassigns
 * runs of 28-byte elements. It does the same for vectors of those elements, whose first, last and
 * capacity-end pointers sit at +12, +16 and +20, and for 72-byte records made of three such
 * vectors. The GPS types nest: latitude and longitude sit in a position, and position, speed,
 * course, date and time sit in a data record. Each Equals or Assign walks its parts through the
 * matching helper. Critical-section wrappers, control key handling, a checked allocator and add,
 * and data-manager queries complete it.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Assigns each element of [_First, _Last) onto the matching slot at _Dest, front to back, and
    /// returns the destination end. The span is rounded down to whole 28-byte elements. With _First
    /// = 1000, _Last = 1084 and _Dest = 2000, three elements are copied and 2084 is returned. An
    /// empty range returns _Dest unchanged.
    /// </summary>
    internal static unsafe std.basic_string* CopyStringElements(std.basic_string* _First, std.basic_string* _Last, std.basic_string* _Dest)
    {
        // The end is computed before the loop, so the same value is returned whether or not any
        // element is copied.
        var end = (std.basic_string*)(((nint)_Last - (nint)_First) / 28 * 28 + (nint)_Dest);
        var current = _First;
        if (_First != _Last)
        {
            // Keeping the distance between the two ranges lets one cursor address both: current +
            // offset is the destination slot for current.
            var offset = (nint)_Dest - (nint)_First;
            do
            {
                // Each element goes through CopyElement rather than a raw byte copy, so any strings inside
                // a 28-byte element are assigned properly.
                CopyElement((std.basic_string*)(offset + (nint)current), current);
                current = (std.basic_string*)((nint)current + 28);
            }
            while (current != _Last);
        }
        return end;
    }


    /// <summary>
    /// Mirror of CopyStringElements that walks from _Last down to _First and hands each pair to
    /// MoveElement. Here _Dest is the end of the destination range and the returned value is its
    /// start. With _First = 1000, _Last = 1056 and _Dest = 3000, two elements go to 2972 and then
    /// 2944, and 2944 is returned. Writing the highest slot first means a destination that overlaps
    /// and lies after the source is written only after those source elements have been handled.
    /// </summary>
    internal static unsafe std.basic_string* CopyStringElementsBackward(std.basic_string* _First, std.basic_string* _Last, std.basic_string* _Dest)
    {
        var begin = (std.basic_string*)((nint)_Dest - ((nint)_Last - (nint)_First) / 28 * 28);
        var current = _Last;
        if (_First != _Last)
        {
            var offset = (nint)_Dest - (nint)_Last;
            do
            {
                // The cursor steps back before use because _Last points one past the final
                // element.
                current = (std.basic_string*)((nint)current - 28);
                MoveElement((std.basic_string*)(offset + (nint)current), current);
            }
            while (current != _First);
        }
        return begin;
    }


    /// <summary>
    /// Makes self hold copies of _Right's elements, reusing self's storage when it can. Counts are
    /// (last - first) / 28 from the pointers at +16 and +12, and capacity comes from the end
    /// pointer at +20. There are three paths. An equal or smaller count assigns over the front and
    /// destroys the surplus. Growth within capacity assigns over the live elements and constructs
    /// the rest. Growth beyond capacity destroys and frees everything before allocating anew. Self
    /// is returned in every case.
    /// </summary>
    internal static unsafe std.StringVector* StringVector_Assign(std.StringVector* self, std.StringVector* _Right)
    {
        // Assigning a vector to itself changes nothing, so both sets of pointers are left alone.
        if (self != _Right)
        {
            int rightLast = *(int*)((byte*)_Right + 16);
            int rightFirst = *(int*)((byte*)_Right + 12);
            int newSize = (rightLast - rightFirst) / 28;
            // An empty source only clears self through ClearStringVector. Any storage self already holds is left
            // to ClearStringVector.
            if (newSize == 0)
            {
                ClearStringVector(self);
            }
            else
            {
                int myLast = *(int*)((byte*)self + 16);
                int myFirst = *(int*)((byte*)self + 12);
                int oldSize = (myLast - myFirst) / 28;
                // Example: self holds 3 elements and _Right holds 2. CopyStringElements assigns
                // both over slots 0 and 1 and returns first + 56, the loop below destroys slot 2,
                // and last becomes first + 56.
                if ((uint)newSize <= (uint)oldSize)
                {
                    var newLast = CopyStringElements((std.basic_string*)rightFirst, (std.basic_string*)rightLast, (std.basic_string*)myFirst);
                    // The old last is re-read from self after the copy, and every slot from the
                    // copy's end up to it is destroyed, leaving exactly newSize live elements.
                    var oldLast = (std.basic_string*)(*(int*)((byte*)self + 16));
                    var cursor = newLast;
                    if (newLast != oldLast)
                    {
                        do
                        {
                            DestroyElement(cursor);
                            cursor = (std.basic_string*)((nint)cursor + 28);
                        }
                        while (cursor != oldLast);
                    }
                    *(int*)((byte*)self + 16) = (*(int*)((byte*)_Right + 16) - *(int*)((byte*)_Right + 12)) / 28 * 28 + *(int*)((byte*)self + 12);
                }
                else
                {
                    int capacity;
                    // A null first pointer means there is no buffer, so capacity is taken as 0 and
                    // the allocation path below is chosen.
                    if (myFirst == 0)
                    {
                        capacity = 0;
                    }
                    else
                    {
                        capacity = (*(int*)((byte*)self + 20) - myFirst) / 28;
                    }
                    // If the new count fits in capacity, the first oldSize elements are assigned
                    // over the live ones. The rest are built into the free slots by CopyConstructStrings, starting
                    // at the old end.
                    if ((uint)newSize <= (uint)capacity)
                    {
                        int source = *(int*)((byte*)_Right + 12);
                        // Example: self holds 2 elements with room for 5 and _Right holds 4.
                        // sourceMid is source + 56, so _Right's first two elements are assigned
                        // over self's two. The remaining two are constructed starting at self's
                        // old last, and the returned pointer becomes the new last.
                        int sourceMid = oldSize * 28 + source;
                        CopyStringElements((std.basic_string*)source, (std.basic_string*)sourceMid, (std.basic_string*)myFirst);
                        *(int*)((byte*)self + 16) = (int)(nint)CopyConstructStrings(self, (std.basic_string*)sourceMid, (std.basic_string*)(*(int*)((byte*)_Right + 16)), (std.basic_string*)(*(int*)((byte*)self + 16)));
                    }
                    else
                    {
                        // Too small: every old element is cleaned up and the buffer freed before
                        // AllocateStringVector allocates room for the new count.
                        if (myFirst != 0)
                        {
                            var oldEnd = (std.basic_string*)myLast;
                            var element = (std.basic_string*)myFirst;
                            if (element != oldEnd)
                            {
                                do
                                {
                                    DestroyElement(element);
                                    element = (std.basic_string*)((nint)element + 28);
                                }
                                while (element != oldEnd);
                            }
                            // The buffer is released only after each old element has been
                            // destroyed, and only when a buffer existed.
                            delete((void*)(*(int*)((byte*)self + 12)));
                        }
                        // The count passed on is in elements, not bytes: a 112-byte span in _Right
                        // gives 4.
                        uint count = (uint)((*(int*)((byte*)_Right + 16) - *(int*)((byte*)_Right + 12)) / 28);
                        // The elements are copied only if AllocateStringVector reports success. Otherwise the last
                        // pointer at +16 is left as it was.
                        if (AllocateStringVector(self, count))
                        {
                            *(int*)((byte*)self + 16) = (int)(nint)CopyConstructStrings(self, (std.basic_string*)(*(int*)((byte*)_Right + 12)), (std.basic_string*)(*(int*)((byte*)_Right + 16)), (std.basic_string*)(*(int*)((byte*)self + 12)));
                        }
                    }
                }
            }
        }
        return self;
    }


    /// <summary>
    /// Assigns a run of 72-byte section records front to back. Each one holds three vectors at +0,
    /// +24 and +48, each assigned with StringVector_Assign.
    /// </summary>
    internal static unsafe CIniFile.section* CopySections(CIniFile.section* _First, CIniFile.section* _Last, CIniFile.section* _Dest, std.forward_iterator_tag _IterCat, std._Nonscalar_ptr_iterator_tag _PtrCat, std._Range_checked_iterator_tag _CheckedCat)
    {
        // An empty range returns _Dest as passed. Otherwise the return value is one past the last
        // record written, so two records copied to 5000 return 5144.
        if (_First != _Last)
        {
            do
            {
                StringVector_Assign((std.StringVector*)_Dest, (std.StringVector*)_First);
                StringVector_Assign((std.StringVector*)((byte*)_Dest + 24), (std.StringVector*)((byte*)_First + 24));
                StringVector_Assign((std.StringVector*)((byte*)_Dest + 48), (std.StringVector*)((byte*)_First + 48));
                _Dest = (CIniFile.section*)((byte*)_Dest + 72);
                _First = (CIniFile.section*)((byte*)_First + 72);
            }
            while (_First != _Last);
        }
        return _Dest;
    }


    /// <summary>
    /// Backward counterpart of CopySections. _Last and _Dest both mark range ends, and each step
    /// moves both back 72 bytes before assigning the three vectors. The start of the written range
    /// is returned. Two records ending at 5144 are written at 5072 and then 5000, and 5000 is
    /// returned.
    /// </summary>
    internal static unsafe CIniFile.section* CopySectionsBackward(CIniFile.section* _First, CIniFile.section* _Last, CIniFile.section* _Dest, std.forward_iterator_tag _IterCat, std._Nonscalar_ptr_iterator_tag _PtrCat, std._Range_checked_iterator_tag _CheckedCat)
    {
        if (_First != _Last)
        {
            do
            {
                _Last = (CIniFile.section*)((byte*)_Last - 72);
                _Dest = (CIniFile.section*)((byte*)_Dest - 72);
                StringVector_Assign((std.StringVector*)_Dest, (std.StringVector*)_Last);
                StringVector_Assign((std.StringVector*)((byte*)_Dest + 24), (std.StringVector*)((byte*)_Last + 24));
                StringVector_Assign((std.StringVector*)((byte*)_Dest + 48), (std.StringVector*)((byte*)_Last + 48));
            }
            while (_Last != _First);
        }
        return _Dest;
    }


    /// <summary>
    /// Ignores all its arguments and reports success with 1 without releasing anything.
    /// </summary>
    internal static unsafe int SyncObject_Unlock(CSyncObject* self, int count, int* aBuf)
    {
        return 1;
    }


    /// <summary>
    /// The critical section lives at +8 of the object. Returns 1 after initialization, or 0 when
    /// InitializeCriticalSection raises the one exception code filtered here. Any other exception
    /// propagates.
    /// </summary>
    internal static unsafe int CriticalSection_Init(CCriticalSection* self)
    {
        try
        {
            InitializeCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)self + 8));
        }
        catch when (Marshal.GetExceptionCode() == -1073741801)
        {
            return 0;
        }
        return 1;
    }


    /// <summary>
    /// Enters the critical section at +8 and returns 1. The filtered exception code becomes
    /// AfxThrowMemoryException, and other codes are not caught here.
    /// </summary>
    internal static unsafe int CriticalSection_Lock(CCriticalSection* self)
    {
        try
        {
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)self + 8));
        }
        catch when (Marshal.GetExceptionCode() == -1073741801)
        {
            AfxThrowMemoryException();
        }
        return 1;
    }


    /// <summary>
    /// dwTimeout is ignored. The call waits without a limit through the one-argument overload.
    /// </summary>
    internal static unsafe int CriticalSection_Lock(CCriticalSection* self, uint dwTimeout)
    {
        return CriticalSection_Lock(self);
    }


    /// <summary>
    /// Leaves the critical section at +8. Each successful CriticalSection_Lock must be paired with
    /// one call here on the same thread.
    /// </summary>
    internal static unsafe int CriticalSection_Unlock(CCriticalSection* self)
    {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)self + 8));
        return 1;
    }


    /// <summary>
    /// A course is a string value at +12 and an int valid flag at +16.
    /// </summary>
    internal static unsafe void CCourse_SetValue(CCourse* self, ATL.CStringT* sValue)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 12), sValue);
    }


    internal static unsafe int CCourse_GetValid(CCourse* self)
    {
        return *(int*)((byte*)self + 16);
    }


    /// <summary>
    /// bValid must point to a readable int. Its value, not the pointer, is stored at +16.
    /// </summary>
    internal static unsafe void CCourse_SetValid(CCourse* self, int* bValid)
    {
        *(int*)((byte*)self + 16) = *bValid;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CCourse_NotEquals(CCourse* self, CCourse* other)
    {
        // The courses differ when CompareStrings returns nonzero for the two values or when the
        // valid flags differ. The string test runs first and short-circuits the flag test.
        return CompareStrings((ATL.CStringT*)((byte*)self + 12), GetString((ATL.CSimpleStringT*)((byte*)other + 12))) != 0 || *(int*)((byte*)self + 16) != *(int*)((byte*)other + 16);
    }


    internal static unsafe CCourse* CCourse_Assign(CCourse* self, CCourse* other)
    {
        // The identity check keeps a string handle from being copied onto itself.
        if (self != other)
        {
            CopyStringHandle((ATL.CStringT*)((byte*)self + 12), (ATL.CStringT*)((byte*)other + 12));
            *(int*)((byte*)self + 16) = *(int*)((byte*)other + 16);
        }
        return self;
    }


    /// <summary>
    /// The speed part starts at +84 of a GPS data record.
    /// </summary>
    internal static unsafe void CGpsData_SetSpeed(CGpsData* self, CSpeed* pSpeed)
    {
        CSpeed_Assign((CSpeed*)((byte*)self + 84), pSpeed);
    }


    /// <summary>
    /// The course part starts at +108 of a GPS data record.
    /// </summary>
    internal static unsafe void CGpsData_SetCourse(CGpsData* self, CCourse* pCourse)
    {
        CCourse_Assign((CCourse*)((byte*)self + 108), pCourse);
    }


    /// <summary>
    /// Reads only the record's own flag at +192. The nested parts keep their own valid flags, and
    /// those are not consulted here.
    /// </summary>
    internal static unsafe int CGpsData_GetValid(CGpsData* self)
    {
        return *(int*)((byte*)self + 192);
    }


    internal static unsafe void CGpsData_SetValid(CGpsData* self, int* bValid)
    {
        *(int*)((byte*)self + 192) = *bValid;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CGpsData_Equals(CGpsData* self, CGpsData* other)
    {
        // Compares the parts in this order: position (+12), speed (+84), course (+108), date
        // (+128), time (+156), the int at +184, the string at +188 and the valid flag at +192. It
        // stops at the first difference, so later parts are not evaluated once one differs.
        var equal = true;
        if (CGpsPosition_NotEquals((CGpsPosition*)((byte*)self + 12), (CGpsPosition*)((byte*)other + 12)))
        {
            equal = false;
        }
        else if (CSpeed_NotEquals((CSpeed*)((byte*)self + 84), (CSpeed*)((byte*)other + 84)))
        {
            equal = false;
        }
        else if (CCourse_NotEquals((CCourse*)((byte*)self + 108), (CCourse*)((byte*)other + 108)))
        {
            equal = false;
        }
        else if (CGpsDate_NotEquals((CGpsDate*)((byte*)self + 128), (CGpsDate*)((byte*)other + 128)))
        {
            equal = false;
        }
        else if (CGpsTime_NotEquals((CGpsTime*)((byte*)self + 156), (CGpsTime*)((byte*)other + 156)))
        {
            equal = false;
        }
        else if (*(int*)((byte*)self + 184) != *(int*)((byte*)other + 184))
        {
            equal = false;
        }
        else if (CompareStrings((ATL.CStringT*)((byte*)self + 188), GetString((ATL.CStringT*)((byte*)other + 188))) != 0)
        {
            equal = false;
        }
        else if (*(int*)((byte*)self + 192) != *(int*)((byte*)other + 192))
        {
            equal = false;
        }
        return equal;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CGpsData_NotEquals(CGpsData* self, CGpsData* other)
    {
        return !CGpsData_Equals(self, other);
    }


    internal static unsafe CGpsData* CGpsData_Assign(CGpsData* self, CGpsData* other)
    {
        // Copies every part that CGpsData_Equals compares. Each nested part goes through its own
        // Assign helper, and the string at +188 goes through CopyStringHandle.
        if (self != other)
        {
            CGpsPosition_Assign((CGpsPosition*)((byte*)self + 12), (CGpsPosition*)((byte*)other + 12));
            CSpeed_Assign((CSpeed*)((byte*)self + 84), (CSpeed*)((byte*)other + 84));
            CCourse_Assign((CCourse*)((byte*)self + 108), (CCourse*)((byte*)other + 108));
            CGpsDate_Assign((CGpsDate*)((byte*)self + 128), (CGpsDate*)((byte*)other + 128));
            CGpsTime_Assign((CGpsTime*)((byte*)self + 156), (CGpsTime*)((byte*)other + 156));
            *(int*)((nint)self + 184) = *(int*)((nint)other + 184);
            CopyStringHandle((ATL.CStringT*)((byte*)self + 188), (ATL.CStringT*)((byte*)other + 188));
            *(int*)((nint)self + 192) = *(int*)((nint)other + 192);
        }
        return self;
    }


    /// <summary>
    /// A date holds three strings at +12, +16 and +20 and a valid flag at +24. That makes 28 bytes
    /// up to the end of the flag, which matches the time sitting 28 bytes after the date inside
    /// CGpsData, at +156.
    /// </summary>
    internal static unsafe void CGpsDate_SetDD(CGpsDate* self, ATL.CStringT* sDD)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 12), sDD);
    }


    internal static unsafe void CGpsDate_SetMM(CGpsDate* self, ATL.CStringT* sMM)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 16), sMM);
    }


    internal static unsafe void CGpsDate_SetYY(CGpsDate* self, ATL.CStringT* sYY)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 20), sYY);
    }


    internal static unsafe int CGpsDate_GetValid(CGpsDate* self)
    {
        return *(int*)((byte*)self + 24);
    }


    internal static unsafe void CGpsDate_SetValid(CGpsDate* self, int* bValid)
    {
        *(int*)((byte*)self + 24) = *bValid;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CGpsDate_Equals(CGpsDate* self, CGpsDate* other)
    {
        // All three strings are compared before the valid flag, and the first mismatch decides the
        // result.
        var equal = true;
        if (CompareStrings((ATL.CStringT*)((byte*)self + 12), GetString((ATL.CSimpleStringT*)((byte*)other + 12))) != 0)
        {
            equal = false;
        }
        else if (CompareStrings((ATL.CStringT*)((byte*)self + 16), GetString((ATL.CSimpleStringT*)((byte*)other + 16))) != 0)
        {
            equal = false;
        }
        else if (CompareStrings((ATL.CStringT*)((byte*)self + 20), GetString((ATL.CSimpleStringT*)((byte*)other + 20))) != 0)
        {
            equal = false;
        }
        else if (*(int*)((byte*)self + 24) != *(int*)((byte*)other + 24))
        {
            equal = false;
        }
        return equal;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CGpsDate_NotEquals(CGpsDate* self, CGpsDate* other)
    {
        return !CGpsDate_Equals(self, other);
    }


    internal static unsafe CGpsDate* CGpsDate_Assign(CGpsDate* self, CGpsDate* other)
    {
        // Skips self-assignment. Otherwise it copies the three strings and then the flag.
        if (self != other)
        {
            CopyStringHandle((ATL.CStringT*)((byte*)self + 12), (ATL.CStringT*)((byte*)other + 12));
            CopyStringHandle((ATL.CStringT*)((byte*)self + 16), (ATL.CStringT*)((byte*)other + 16));
            CopyStringHandle((ATL.CStringT*)((byte*)self + 20), (ATL.CStringT*)((byte*)other + 20));
            *(int*)((nint)self + 24) = *(int*)((nint)other + 24);
        }
        return self;
    }


    /// <summary>
    /// Latitude uses the same layout as a date: strings at +12, +16 and +20 and the flag at +24.
    /// Inside a position it starts at +12 and the longitude starts at +40, so a latitude spans 28
    /// bytes.
    /// </summary>
    internal static unsafe void CGpsLatitude_SetDD(CGpsLatitude* self, ATL.CStringT* sDD)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 12), sDD);
    }


    internal static unsafe void CGpsLatitude_SetMM(CGpsLatitude* self, ATL.CStringT* sMM)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 16), sMM);
    }


    internal static unsafe void CGpsLatitude_SetCardinalPoint(CGpsLatitude* self, ATL.CStringT* sCardinalPoint)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 20), sCardinalPoint);
    }


    internal static unsafe int CGpsLatitude_GetValid(CGpsLatitude* self)
    {
        return *(int*)((byte*)self + 24);
    }


    internal static unsafe void CGpsLatitude_SetValid(CGpsLatitude* self, int* bValid)
    {
        *(int*)((byte*)self + 24) = *bValid;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CGpsLatitude_Equals(CGpsLatitude* self, CGpsLatitude* other)
    {
        // Same field-by-field comparison as CGpsDate_Equals: three strings, then the flag.
        var equal = true;
        if (CompareStrings((ATL.CStringT*)((byte*)self + 12), GetString((ATL.CSimpleStringT*)((byte*)other + 12))) != 0)
        {
            equal = false;
        }
        else if (CompareStrings((ATL.CStringT*)((byte*)self + 16), GetString((ATL.CSimpleStringT*)((byte*)other + 16))) != 0)
        {
            equal = false;
        }
        else if (CompareStrings((ATL.CStringT*)((byte*)self + 20), GetString((ATL.CSimpleStringT*)((byte*)other + 20))) != 0)
        {
            equal = false;
        }
        else if (*(int*)((byte*)self + 24) != *(int*)((byte*)other + 24))
        {
            equal = false;
        }
        return equal;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CGpsLatitude_NotEquals(CGpsLatitude* self, CGpsLatitude* other)
    {
        return !CGpsLatitude_Equals(self, other);
    }


    internal static unsafe CGpsLatitude* CGpsLatitude_Assign(CGpsLatitude* self, CGpsLatitude* other)
    {
        if (self != other)
        {
            CopyStringHandle((ATL.CStringT*)((byte*)self + 12), (ATL.CStringT*)((byte*)other + 12));
            CopyStringHandle((ATL.CStringT*)((byte*)self + 16), (ATL.CStringT*)((byte*)other + 16));
            CopyStringHandle((ATL.CStringT*)((byte*)self + 20), (ATL.CStringT*)((byte*)other + 20));
            *(int*)((nint)self + 24) = *(int*)((nint)other + 24);
        }
        return self;
    }


    /// <summary>
    /// Longitude shares the latitude layout. Its first string, at +12, is set here.
    /// </summary>
    internal static unsafe void CGpsLongitude_SetDDD(CGpsLongitude* self, ATL.CStringT* sDDD)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 12), sDDD);
    }


    internal static unsafe void CGpsLongitude_SetMM(CGpsLongitude* self, ATL.CStringT* sMM)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 16), sMM);
    }


    internal static unsafe void CGpsLongitude_SetCardinalPoint(CGpsLongitude* self, ATL.CStringT* sCardinalPoint)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 20), sCardinalPoint);
    }


    internal static unsafe int CGpsLongitude_GetValid(CGpsLongitude* self)
    {
        return *(int*)((byte*)self + 24);
    }


    internal static unsafe void CGpsLongitude_SetValid(CGpsLongitude* self, int* bValid)
    {
        *(int*)((byte*)self + 24) = *bValid;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CGpsLongitude_Equals(CGpsLongitude* self, CGpsLongitude* other)
    {
        // Strings at +12, +16 and +20 are compared before the flag at +24, with the first mismatch
        // deciding.
        var equal = true;
        if (CompareStrings((ATL.CStringT*)((byte*)self + 12), GetString((ATL.CSimpleStringT*)((byte*)other + 12))) != 0)
        {
            equal = false;
        }
        else if (CompareStrings((ATL.CStringT*)((byte*)self + 16), GetString((ATL.CSimpleStringT*)((byte*)other + 16))) != 0)
        {
            equal = false;
        }
        else if (CompareStrings((ATL.CStringT*)((byte*)self + 20), GetString((ATL.CSimpleStringT*)((byte*)other + 20))) != 0)
        {
            equal = false;
        }
        else if (*(int*)((byte*)self + 24) != *(int*)((byte*)other + 24))
        {
            equal = false;
        }
        return equal;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CGpsLongitude_NotEquals(CGpsLongitude* self, CGpsLongitude* other)
    {
        return !CGpsLongitude_Equals(self, other);
    }


    internal static unsafe CGpsLongitude* CGpsLongitude_Assign(CGpsLongitude* self, CGpsLongitude* other)
    {
        if (self != other)
        {
            CopyStringHandle((ATL.CStringT*)((byte*)self + 12), (ATL.CStringT*)((byte*)other + 12));
            CopyStringHandle((ATL.CStringT*)((byte*)self + 16), (ATL.CStringT*)((byte*)other + 16));
            CopyStringHandle((ATL.CStringT*)((byte*)self + 20), (ATL.CStringT*)((byte*)other + 20));
            *(int*)((nint)self + 24) = *(int*)((nint)other + 24);
        }
        return self;
    }


    /// <summary>
    /// Clears the position's own valid flag at +68, then resets the latitude at +12 and the
    /// longitude at +40. What those two resets write is decided by CGpsLatitude_Reset and
    /// CGpsLongitude_Reset.
    /// </summary>
    internal static unsafe void CGpsPosition_Reset(CGpsPosition* self)
    {
        *(int*)((byte*)self + 68) = 0;
        CGpsLatitude_Reset((CGpsLatitude*)((byte*)self + 12));
        CGpsLongitude_Reset((CGpsLongitude*)((byte*)self + 40));
    }


    internal static unsafe int CGpsPosition_GetValid(CGpsPosition* self)
    {
        return *(int*)((byte*)self + 68);
    }


    internal static unsafe void CGpsPosition_SetValid(CGpsPosition* self, int* bValid)
    {
        *(int*)((byte*)self + 68) = *bValid;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CGpsPosition_Equals(CGpsPosition* self, CGpsPosition* other)
    {
        // Latitude is compared first, then longitude, then the flag at +68.
        var equal = true;
        if (CGpsLatitude_NotEquals((CGpsLatitude*)((byte*)self + 12), (CGpsLatitude*)((byte*)other + 12)))
        {
            equal = false;
        }
        else if (CGpsLongitude_NotEquals((CGpsLongitude*)((byte*)self + 40), (CGpsLongitude*)((byte*)other + 40)))
        {
            equal = false;
        }
        else if (*(int*)((nint)self + 68) != *(int*)((nint)other + 68))
        {
            equal = false;
        }
        return equal;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CGpsPosition_NotEquals(CGpsPosition* self, CGpsPosition* other)
    {
        return !CGpsPosition_Equals(self, other);
    }


    internal static unsafe CGpsPosition* CGpsPosition_Assign(CGpsPosition* self, CGpsPosition* other)
    {
        // Latitude and longitude are copied through their own Assign helpers before the flag at
        // +68.
        if (self != other)
        {
            CGpsLatitude_Assign((CGpsLatitude*)((byte*)self + 12), (CGpsLatitude*)((byte*)other + 12));
            CGpsLongitude_Assign((CGpsLongitude*)((byte*)self + 40), (CGpsLongitude*)((byte*)other + 40));
            *(int*)((nint)self + 68) = *(int*)((nint)other + 68);
        }
        return self;
    }


    /// <summary>
    /// Time keeps three strings at +12, +16 and +20 and its valid flag at +24.
    /// </summary>
    internal static unsafe void CGpsTime_SetHH(CGpsTime* self, ATL.CStringT* sHH)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 12), sHH);
    }


    internal static unsafe void CGpsTime_SetMM(CGpsTime* self, ATL.CStringT* sMM)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 16), sMM);
    }


    internal static unsafe void CGpsTime_SetSS(CGpsTime* self, ATL.CStringT* sSS)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 20), sSS);
    }


    internal static unsafe int CGpsTime_GetValid(CGpsTime* self)
    {
        return *(int*)((byte*)self + 24);
    }


    internal static unsafe void CGpsTime_SetValid(CGpsTime* self, int* bValid)
    {
        *(int*)((byte*)self + 24) = *bValid;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CGpsTime_Equals(CGpsTime* self, CGpsTime* other)
    {
        // Hours, minutes and seconds strings are compared in field order before the flag.
        var equal = true;
        if (CompareStrings((ATL.CStringT*)((byte*)self + 12), GetString((ATL.CSimpleStringT*)((byte*)other + 12))) != 0)
        {
            equal = false;
        }
        else if (CompareStrings((ATL.CStringT*)((byte*)self + 16), GetString((ATL.CSimpleStringT*)((byte*)other + 16))) != 0)
        {
            equal = false;
        }
        else if (CompareStrings((ATL.CStringT*)((byte*)self + 20), GetString((ATL.CSimpleStringT*)((byte*)other + 20))) != 0)
        {
            equal = false;
        }
        else if (*(int*)((byte*)self + 24) != *(int*)((byte*)other + 24))
        {
            equal = false;
        }
        return equal;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CGpsTime_NotEquals(CGpsTime* self, CGpsTime* other)
    {
        return !CGpsTime_Equals(self, other);
    }


    internal static unsafe CGpsTime* CGpsTime_Assign(CGpsTime* self, CGpsTime* other)
    {
        if (self != other)
        {
            CopyStringHandle((ATL.CStringT*)((byte*)self + 12), (ATL.CStringT*)((byte*)other + 12));
            CopyStringHandle((ATL.CStringT*)((byte*)self + 16), (ATL.CStringT*)((byte*)other + 16));
            CopyStringHandle((ATL.CStringT*)((byte*)self + 20), (ATL.CStringT*)((byte*)other + 20));
            *(int*)((nint)self + 24) = *(int*)((nint)other + 24);
        }
        return self;
    }


    /// <summary>
    /// Speed is smaller: the value at +12, the unit at +16 and the valid flag at +20. It sits at
    /// +84 in a GPS data record, 24 bytes before the course at +108.
    /// </summary>
    internal static unsafe void CSpeed_SetValue(CSpeed* self, ATL.CStringT* sValue)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 12), sValue);
    }


    internal static unsafe void CSpeed_SetUnitOfMeasurement(CSpeed* self, ATL.CStringT* sUnitOfMeasurement)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)self + 16), sUnitOfMeasurement);
    }


    internal static unsafe int CSpeed_GetValid(CSpeed* self)
    {
        return *(int*)((byte*)self + 20);
    }


    internal static unsafe void CSpeed_SetValid(CSpeed* self, int* bValid)
    {
        *(int*)((byte*)self + 20) = *bValid;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CSpeed_Equals(CSpeed* self, CSpeed* other)
    {
        // The value is compared first, then the unit, then the flag.
        var equal = true;
        if (CompareStrings((ATL.CStringT*)((byte*)self + 12), GetString((ATL.CSimpleStringT*)((byte*)other + 12))) != 0)
        {
            equal = false;
        }
        else if (CompareStrings((ATL.CStringT*)((byte*)self + 16), GetString((ATL.CSimpleStringT*)((byte*)other + 16))) != 0)
        {
            equal = false;
        }
        else if (*(int*)((byte*)self + 20) != *(int*)((byte*)other + 20))
        {
            equal = false;
        }
        return equal;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CSpeed_NotEquals(CSpeed* self, CSpeed* other)
    {
        return !CSpeed_Equals(self, other);
    }


    internal static unsafe CSpeed* CSpeed_Assign(CSpeed* self, CSpeed* other)
    {
        if (self != other)
        {
            CopyStringHandle((ATL.CStringT*)((byte*)self + 12), (ATL.CStringT*)((byte*)other + 12));
            CopyStringHandle((ATL.CStringT*)((byte*)self + 16), (ATL.CStringT*)((byte*)other + 16));
            *(int*)((nint)self + 20) = *(int*)((nint)other + 20);
        }
        return self;
    }


    /// <summary>
    /// Allocates 168 bytes and runs StatusBar_CSeasStatusBar on them. A null allocation yields null
    /// without construction. If construction throws, constructed is still false, so the finally
    /// block hands the memory to delete through ___CxxCallUnwindDelDtor before the exception
    /// leaves.
    /// </summary>
    internal static unsafe CObject* StatusBar_CreateObject()
    {
        var statusBar = (CSeasStatusBar*)@new(168u);
        var constructed = false;
        CSeasStatusBar* result;
        try
        {
            if (statusBar == null)
            {
                result = null;
            }
            else
            {
                result = StatusBar_CSeasStatusBar(statusBar);
            }
            // This flag is set only after construction returns, and it tells the finally block
            // whether to free the memory.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&delete), (void*)statusBar);
            }
        }
        return (CObject*)result;
    }


    internal static unsafe CRuntimeClass* StatusBar_GetRuntimeClass()
    {
        return StatusBar_RuntimeClass();
    }


    /// <summary>
    /// self is not read, so every instance gets the same message map.
    /// </summary>
    internal static unsafe AFX_MSGMAP* StatusBar_GetMessageMap(CSeasStatusBar* self)
    {
        return StatusBar_MessageMap();
    }


    internal static unsafe AFX_MSGMAP* MacAddrEdit_GetMessageMap(CMACAddrEdit* self)
    {
        return MacAddrEdit_MessageMap();
    }


    /// <summary>
    /// Defers to WindowDefault with no other handling.
    /// </summary>
    internal static unsafe void MacAddrEdit_OnDefault(CMACAddrEdit* self)
    {
        WindowDefault((CWnd*)self);
    }


    /// <summary>
    /// Key-down handler. Key code 45 is swallowed. Key code 17 sets the flag at +108 that later
    /// keys check. Key code 46 sends message 768, which the window procedure below handles with
    /// MacAddrEdit_Clear.
    /// </summary>
    internal static unsafe void MacAddrEdit_OnKeyDown(CMACAddrEdit* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        // Key 45 returns before WindowDefault, so the default handling never sees it.
        if (nChar == 45)
        {
            return;
        }
        // Key 17 sets the flag and still falls through to WindowDefault.
        if (nChar == 17)
        {
            *(int*)((byte*)self + 108) = 1;
        }
        else if (nChar == 46)
        {
            // The message goes to the handle stored at +32, and the key is not passed to
            // WindowDefault.
            SendMessageA(*(int*)((byte*)self + 32), 768u, 0u, 0);
            return;
        }
        else if (*(int*)((byte*)self + 108) != 0)
        {
            // While the flag is set, keys 88, 67 and 86 map to messages 768, 769 and 770. For
            // example, key 86 sends 770, which MacAddrEdit_WindowProc passes to MacAddrEdit_Paste.
            // Any other key leaves message at 0 and reaches WindowDefault.
            uint message = 0u;
            if (nChar == 88)
            {
                message = 768u;
            }
            else if (nChar == 67)
            {
                message = 769u;
            }
            else if (nChar == 86)
            {
                message = 770u;
            }
            if (message != 0u)
            {
                SendMessageA(*(int*)((byte*)self + 32), message, 0u, 0);
                return;
            }
        }
        WindowDefault((CWnd*)self);
    }


    internal static unsafe void MacAddrEdit_OnKeyUp(CMACAddrEdit* self, uint nChar, uint nRepCnt, uint nFlags)
    {
        // Releasing key 17 clears the flag that MacAddrEdit_OnKeyDown set. Every key-up, including
        // 17, still reaches WindowDefault.
        if (nChar == 17)
        {
            *(int*)((byte*)self + 108) = 0;
        }
        WindowDefault((CWnd*)self);
    }


    /// <summary>
    /// Clipboard messages are routed here: 768 and 771 go to MacAddrEdit_Clear, 770 goes to
    /// MacAddrEdit_Paste, and return 0.
    /// All other messages go to the base window procedure.
    /// </summary>
    internal static unsafe int MacAddrEdit_WindowProc(CMACAddrEdit* self, uint message, uint wParam, int lParam)
    {
        int result = 0;
        switch (message)
        {
            case 768u:
            {
                MacAddrEdit_Clear(self);
                break;
            }
            case 771u:
            {
                MacAddrEdit_Clear(self);
                break;
            }
            case 770u:
            {
                MacAddrEdit_Paste(self);
                break;
            }
            default:
            {
                // Messages outside the three cases, 769 among them, return the base procedure's
                // result unchanged.
                result = WndWindowProc((CWnd*)self, message, wParam, lParam);
                break;
            }
        }
        return result;
    }


    /// <summary>
    /// WindowDefault runs first. The window is then looked up through GetWindow on the handle at
    /// +32 with 5, followed by WindowFromHandle. When found, it is always enabled with 1, while
    /// message 207 carries 1 when bEnable is 0 and 0 otherwise. So disabling leaves that window
    /// enabled, and only the 207 argument changes.
    /// </summary>
    internal static unsafe void MyComboBox_EnableWindow(CMyComboBox* self, int bEnable)
    {
        WindowDefault((CWnd*)self);
        var edit = (CEdit*)WindowFromHandle(GetWindow(*(int*)((byte*)self + 32), 5u));
        if (edit != null)
        {
            EnableWindow((CWnd*)edit, 1);
            uint readOnly = 1u;
            if (bEnable != 0)
            {
                readOnly = 0u;
            }
            SendMessageA(*(int*)((byte*)edit + 32), 207u, readOnly, 0);
        }
    }


    internal static unsafe CRuntimeClass* MyComboBox_GetRuntimeClass()
    {
        return MyComboBox_RuntimeClass();
    }


    internal static unsafe AFX_MSGMAP* MyDateTimeCtrl_GetMessageMap(CMyDateTimeCtrl* self)
    {
        return MyDateTimeCtrl_MessageMap();
    }


    /// <summary>
    /// A bEnable of 0 passes 0 and system color 30 to MyDateTimeCtrl_SetEnabledColor. Any nonzero
    /// value passes 1 and system color 5.
    /// </summary>
    internal static unsafe void MyDateTimeCtrl_EnableWindow(CMyDateTimeCtrl* self, int bEnable)
    {
        if (bEnable == 0)
        {
            MyDateTimeCtrl_SetEnabledColor(self, 0, GetSysColor(30));
        }
        else
        {
            MyDateTimeCtrl_SetEnabledColor(self, 1, GetSysColor(5));
        }
    }


    /// <summary>
    /// Stores the format text at +96 before sending message 4101 with the same pointer to the
    /// handle at +32, and returns SendMessageA's result. pstrFormat must be null-terminated, since
    /// new string(sbyte*) reads up to the first zero byte.
    /// </summary>
    internal static unsafe int MyDateTimeCtrl_SetFormat(CMyDateTimeCtrl* self, sbyte* pstrFormat)
    {
        SetStringText((ATL.CStringT*)((byte*)self + 96), new string(pstrFormat));
        return SendMessageA(*(int*)((byte*)self + 32), 4101u, 0u, pstrFormat);
    }


    /// <summary>
    /// Each block gets an 8-byte header in front of the returned memory. The header's first int
    /// links to the previous block, and the int at self+0 holds the newest block, forming a list
    /// from newest to oldest. A request of 100 bytes mallocs 108 and returns node + 8. A failed
    /// malloc returns null and leaves the list as it was.
    /// </summary>
    internal static unsafe void* CAtlSafeAllocBufferManager_Allocate(ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager* self, uint nRequestedSize)
    {
        uint size = 0u;
        // Guards against unsigned overflow when adding the 8-byte header. If it would overflow,
        // AtlThrow is called with an error code.
        if (uint.MaxValue - nRequestedSize >= 8u)
        {
            size = nRequestedSize + 8u;
        }
        else
        {
            // Example: a request of 4294967290 leaves 5 below MaxValue, which is under 8, so this
            // branch is taken.
            AtlThrow(-2147024809);
        }
        var node = (ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.CAtlSafeAllocBufferNode*)malloc(size);
        if (node == null)
        {
            return null;
        }
        *(int*)node = *(int*)self;
        *(int*)self = (int)(nint)node;
        // The node is linked in before returning, so the head at self+0 already names it when the
        // caller receives node + 8.
        return (void*)((nint)node + 8);
    }


    /// <summary>
    /// Writes the sum and returns 0 only when it fits in 32 bits. Otherwise it returns the error
    /// code and leaves *ptResult untouched. With tLeft = 4294967280 and tRight = 32, MaxValue -
    /// tLeft is 15, which is below 32, so the error is returned.
    /// </summary>
    internal static unsafe int AtlAdd(uint* ptResult, uint tLeft, uint tRight)
    {
        if (uint.MaxValue - tLeft < tRight)
        {
            return -2147024809;
        }
        *(int*)ptResult = (int)(tLeft + tRight);
        return 0;
    }


    internal static unsafe void CAdminInfoDecoder_SetAdminInfoString(CAdminInfoDecoder* self, ATL.CStringT* sAdminInfoString)
    {
        // The decoder's string lives at +12.
        CopyStringHandle((ATL.CStringT*)((byte*)self + 12), sAdminInfoString);
    }


    /// <summary>
    /// The manager's message object sits at +16, and the data-type accessors forward to it.
    /// </summary>
    internal static unsafe int XbtDataManager_GetDataType(CXbtDataManager* self)
    {
        return JJVV_GetDataType((JJVV*)((byte*)self + 16));
    }


    internal static unsafe void XbtDataManager_SetDataType(CXbtDataManager* self, int* iDataType)
    {
        // iDataType must point to a readable int. Its value is passed on, not the pointer.
        JJVV_SetDataType((JJVV*)((byte*)self + 16), *iDataType);
    }


    internal static unsafe int XbtDataManager_IsMessageValid(CXbtDataManager* self)
    {
        var message = (JJVV*)((byte*)self + 16);
        var valid = 1;
        // Type 2 is checked with JJVV_AreDepthsValid and type 3 with JJVV_AreTemperaturesValid.
        // Any other type, including 1, counts as valid and returns 1.
        if (JJVV_GetDataType(message) == 2)
        {
            valid = JJVV_AreDepthsValid(message) ? 1 : 0;
        }
        else if (JJVV_GetDataType(message) == 3)
        {
            valid = JJVV_AreTemperaturesValid(message) ? 1 : 0;
        }
        return valid;
    }


    internal static unsafe float XbtDataManager_GetMinimumValue(CXbtDataManager* self)
    {
        var message = (JJVV*)((byte*)self + 16);
        float minimum = default;
        // Returns 0 unless the message has at least one value and its type is 1. Otherwise it
        // scans from index 0 upward, re-reading the count on each pass. Values 5, 3, 3, 7 give 3,
        // taken at index 1.
        if (JJVV_GetNumberOfValues(message) > 0 && JJVV_GetDataType(message) == 1)
        {
            minimum = JJVV_GetValue(message, 0);
            var index = 1;
            if (1 < JJVV_GetNumberOfValues(message))
            {
                do
                {
                    // A strict comparison keeps the first of equal values. A NaN from JJVV_GetValue never
                    // replaces the minimum, but a NaN at index 0 stays the result.
                    if (minimum > JJVV_GetValue(message, index))
                    {
                        minimum = JJVV_GetValue(message, index);
                    }
                    index++;
                }
                while (index < JJVV_GetNumberOfValues(message));
            }
        }
        return minimum;
    }


    internal static unsafe float XbtDataManager_GetMaximumValue(CXbtDataManager* self)
    {
        var message = (JJVV*)((byte*)self + 16);
        float maximum = default;
        // Mirrors the minimum scan: the result is 0 when there are no values or the type is not 1.
        // Otherwise it is the largest value, with ties keeping the first one found and a NaN at
        // index 0 kept. Values 5, 3, 9, 9 give 9, taken at index 2.
        if (JJVV_GetNumberOfValues(message) > 0 && JJVV_GetDataType(message) == 1)
        {
            maximum = JJVV_GetValue(message, 0);
            var index = 1;
            if (1 < JJVV_GetNumberOfValues(message))
            {
                do
                {
                    if (maximum < JJVV_GetValue(message, index))
                    {
                        maximum = JJVV_GetValue(message, index);
                    }
                    index++;
                }
                while (index < JJVV_GetNumberOfValues(message));
            }
        }
        return maximum;
    }
}
