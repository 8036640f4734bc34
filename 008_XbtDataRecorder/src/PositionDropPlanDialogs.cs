/*
 * Supports several MFC dialogs and the containers of a position drop plan. Every function is
 * static, takes a raw object pointer and reaches members by fixed byte offsets. The DoDataExchange
 * functions bind control IDs to control wrappers and to text, check or radio members. The other
 * dialog helpers read those members (completeness checks), write them (setters, and clear routines
 * bracketed by UpdateData), or move focus and read-only state among the controls. The container
 * helpers use 4-byte stored pointers and hold either 4-byte string handles or 16-byte records of
 * four handles. Serialization moves the count first, resizes on load, and then passes the elements
 * through SerializeStrings.
 */
using System;
using System.Management;
using System.Runtime.CompilerServices;

    internal partial class Module1
    {
        /// <summary>
        /// Runs in both directions of an MFC exchange: UpdateData(FALSE) fills the controls from
        /// the members, and UpdateData(TRUE) reads them back, where a DDV failure stops the
        /// exchange at that field. In every pair here the value member sits 84 bytes after its
        /// control wrapper, for example wrapper 1200 at +120 and its check state at +204. The calls
        /// are not in offset order (1211 at +1264 precedes 1209 at +1088), and reordering them
        /// changes which field is validated first on save.
        /// </summary>
        internal unsafe static void NotificationsSetupDlg_DoDataExchange(CNotificationsSetupDlg* dlg, CDataExchange* pDX)
        {
            DDX_Control(pDX, 1200, (CWnd*)((nint)dlg + 120));
            DDX_Check(pDX, 1200, (int*)((nint)dlg + 204));
            DDX_Control(pDX, 1077, (CWnd*)((nint)dlg + 208));
            ATL.CStringT* text1077 = (ATL.CStringT*)((nint)dlg + 292);
            DDX_Text(pDX, 1077, text1077);
            // Limits the 1077 text to 2 characters: on save a longer entry fails validation, and
            // when filling the controls it caps what the edit accepts.
            DDV_MaxChars(pDX, text1077, 2);
            DDX_Control(pDX, 1182, (CWnd*)((nint)dlg + 296));
            ATL.CStringT* text1182 = (ATL.CStringT*)((nint)dlg + 380);
            DDX_Text(pDX, 1182, text1182);
            DDV_MaxChars(pDX, text1182, 2);
            DDX_Control(pDX, 1201, (CWnd*)((nint)dlg + 384));
            DDX_Check(pDX, 1201, (int*)((nint)dlg + 468));
            DDX_Control(pDX, 1203, (CWnd*)((nint)dlg + 472));
            DDX_Check(pDX, 1203, (int*)((nint)dlg + 556));
            DDX_Control(pDX, 1206, (CWnd*)((nint)dlg + 648));
            DDX_Check(pDX, 1206, (int*)((nint)dlg + 732));
            DDX_Control(pDX, 1204, (CWnd*)((nint)dlg + 736));
            DDX_Check(pDX, 1204, (int*)((nint)dlg + 820));
            DDX_Control(pDX, 1205, (CWnd*)((nint)dlg + 912));
            DDX_Check(pDX, 1205, (int*)((nint)dlg + 996));
            DDX_Control(pDX, 1207, (CWnd*)((nint)dlg + 1000));
            DDX_Check(pDX, 1207, (int*)((nint)dlg + 1084));
            DDX_Control(pDX, 1211, (CWnd*)((nint)dlg + 1264));
            DDX_Check(pDX, 1211, (int*)((nint)dlg + 1348));
            DDX_Control(pDX, 1209, (CWnd*)((nint)dlg + 1088));
            DDX_Check(pDX, 1209, (int*)((nint)dlg + 1172));
            DDX_Control(pDX, 1210, (CWnd*)((nint)dlg + 1176));
            DDX_Check(pDX, 1210, (int*)((nint)dlg + 1260));
            DDX_Control(pDX, 1208, (CWnd*)((nint)dlg + 560));
            DDX_Check(pDX, 1208, (int*)((nint)dlg + 644));
            DDX_Control(pDX, 1212, (CWnd*)((nint)dlg + 1352));
            DDX_Check(pDX, 1212, (int*)((nint)dlg + 1436));
            DDX_Control(pDX, 1214, (CWnd*)((nint)dlg + 1440));
            DDX_Check(pDX, 1214, (int*)((nint)dlg + 1524));
            DDX_Control(pDX, 1323, (CWnd*)((nint)dlg + 1528));
            // Texts 1323 and 1322 are exchanged without a length limit.
            DDX_Text(pDX, 1323, (ATL.CStringT*)((nint)dlg + 1612));
            DDX_Control(pDX, 1202, (CWnd*)((nint)dlg + 1616));
            DDX_Check(pDX, 1202, (int*)((nint)dlg + 1700));
            DDX_Control(pDX, 1322, (CWnd*)((nint)dlg + 1704));
            DDX_Text(pDX, 1322, (ATL.CStringT*)((nint)dlg + 1788));
            DDX_Control(pDX, 1327, (CWnd*)((nint)dlg + 824));
            ATL.CStringT* text1327 = (ATL.CStringT*)((nint)dlg + 908);
            DDX_Text(pDX, 1327, text1327);
            DDV_MaxChars(pDX, text1327, 2);
            DDX_Control(pDX, 1369, (CWnd*)((nint)dlg + 1792));
            DDX_Check(pDX, 1369, (int*)((nint)dlg + 1876));
            DDX_Control(pDX, 1183, (CWnd*)((nint)dlg + 1880));
            ATL.CStringT* text1183 = (ATL.CStringT*)((nint)dlg + 1964);
            DDX_Text(pDX, 1183, text1183);
            // Field 1183 is the only text here limited to a single character; the other limited
            // fields allow 2.
            DDV_MaxChars(pDX, text1183, 1);
            DDX_Control(pDX, 1213, (CWnd*)((nint)dlg + 1968));
            DDX_Check(pDX, 1213, (int*)((nint)dlg + 2052));
        }

        /// <summary>
        /// Returns the class's shared message map; the dlg argument is not used, as in the other
        /// GetMessageMap functions below.
        /// </summary>
        internal unsafe static AFX_MSGMAP* NotificationsSetupDlg_GetMessageMap(CNotificationsSetupDlg* dlg)
        {
            return NotificationsSetupDlg_MessageMap();
        }

        /// <summary>
        /// Gives MFC's run-time class chain the dialog base class; the other GetBaseClass functions
        /// in this file return the same.
        /// </summary>
        internal unsafe static CRuntimeClass* PeriodicPositionTimeInputDlg_GetBaseClass()
        {
            return DialogRuntimeClass();
        }

        /// <summary>
        /// Controls 1314 and 1315 are bound only as wrappers. Their times reach the members at
        /// +1020 and +1028 through the change handlers below, not through this exchange.
        /// </summary>
        internal unsafe static void PeriodicPositionTimeInputDlg_DoDataExchange(CPeriodicPositionTimeInputDlg* dlg, CDataExchange* pDX)
        {
            DDX_Control(pDX, 1314, (CWnd*)((nint)dlg + 116));
            DDX_Control(pDX, 1315, (CWnd*)((nint)dlg + 216));
            DDX_Control(pDX, 1066, (CWnd*)((nint)dlg + 316));
            ATL.CStringT* latDegrees = (ATL.CStringT*)((nint)dlg + 400);
            DDX_Text(pDX, 1066, latDegrees);
            // Latitude degrees allow 2 characters and minutes 5; longitude degrees below allow 3,
            // and longitude minutes 5.
            DDV_MaxChars(pDX, latDegrees, 2);
            DDX_Control(pDX, 1067, (CWnd*)((nint)dlg + 404));
            ATL.CStringT* latMinutes = (ATL.CStringT*)((nint)dlg + 488);
            DDX_Text(pDX, 1067, latMinutes);
            DDV_MaxChars(pDX, latMinutes, 5);
            DDX_Control(pDX, 1068, (CWnd*)((nint)dlg + 492));
            // The texts 1068, 1071, 1083 and 1086 carry no length limit.
            DDX_Text(pDX, 1068, (ATL.CStringT*)((nint)dlg + 576));
            DDX_Control(pDX, 1069, (CWnd*)((nint)dlg + 580));
            ATL.CStringT* lonDegrees = (ATL.CStringT*)((nint)dlg + 664);
            DDX_Text(pDX, 1069, lonDegrees);
            DDV_MaxChars(pDX, lonDegrees, 3);
            DDX_Control(pDX, 1070, (CWnd*)((nint)dlg + 668));
            ATL.CStringT* lonMinutes = (ATL.CStringT*)((nint)dlg + 752);
            DDX_Text(pDX, 1070, lonMinutes);
            DDV_MaxChars(pDX, lonMinutes, 5);
            DDX_Control(pDX, 1071, (CWnd*)((nint)dlg + 756));
            DDX_Text(pDX, 1071, (ATL.CStringT*)((nint)dlg + 840));
            DDX_Control(pDX, 1083, (CWnd*)((nint)dlg + 844));
            DDX_Text(pDX, 1083, (ATL.CStringT*)((nint)dlg + 928));
            DDX_Control(pDX, 1086, (CWnd*)((nint)dlg + 932));
            DDX_Text(pDX, 1086, (ATL.CStringT*)((nint)dlg + 1016));
        }

        internal unsafe static AFX_MSGMAP* PeriodicPositionTimeInputDlg_GetMessageMap(CPeriodicPositionTimeInputDlg* dlg)
        {
            return PeriodicPositionTimeInputDlg_MessageMap();
        }

        internal unsafe static int PeriodicPositionTimeInputDlg_IsInputComplete(CPeriodicPositionTimeInputDlg* dlg)
        {
            // The check reads the member strings, not the controls, so it only sees text stored by
            // the last save-direction exchange.
            int result = 1;
            // Returns 0 if either the latitude or the longitude check reports 0, or if any of the
            // eight text fields is empty. Evaluation stops at the first failure.
            if (PeriodicPositionTimeInputDlg_IsLatitudeValid(dlg) == 0 || PeriodicPositionTimeInputDlg_IsLongitudeValid(dlg) == 0 || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 400)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 488)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 576)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 664)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 752)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 840)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 928)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 1016)))
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Moves focus to the wrapper at +580, which is control 1069 (longitude degrees) in the
        /// exchange; the latitude direction handler below does the same.
        /// </summary>
        internal unsafe static void PeriodicPositionTimeInputDlg_OnLatMinutesMaxText(CPeriodicPositionTimeInputDlg* dlg)
        {
            SetFocus((CWnd*)((nint)dlg + 580));
        }

        /// <summary>
        /// Moves focus to the wrapper at +844, control 1083, the field after longitude minutes in
        /// the exchange; the longitude direction handler does the same.
        /// </summary>
        internal unsafe static void PeriodicPositionTimeInputDlg_OnLonMinutesMaxText(CPeriodicPositionTimeInputDlg* dlg)
        {
            SetFocus((CWnd*)((nint)dlg + 844));
        }

        internal unsafe static void PeriodicPositionTimeInputDlg_OnLatDirChange(CPeriodicPositionTimeInputDlg* dlg)
        {
            SetFocus((CWnd*)((nint)dlg + 580));
        }

        internal unsafe static void PeriodicPositionTimeInputDlg_OnLonDirChange(CPeriodicPositionTimeInputDlg* dlg)
        {
            SetFocus((CWnd*)((nint)dlg + 844));
        }

        internal unsafe static void PeriodicPositionTimeInputDlg_OnTime1Change(CPeriodicPositionTimeInputDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
        {
            // Copies the time from the wrapper at +116 (ID 1314) into the time member at +1020 on
            // every change, so that member stays current without UpdateData. Setting *pResult to 0
            // gives the notification its default result.
            DateTimeGetTime((CDateTimeCtrl*)((nint)dlg + 116), (ATL.CTime*)((nint)dlg + 1020));
            *pResult = 0;
        }

        internal unsafe static void PeriodicPositionTimeInputDlg_OnTime2Change(CPeriodicPositionTimeInputDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
        {
            // As in PeriodicPositionTimeInputDlg_OnTime1Change, but for the second date and time
            // control and the member at +1028.
            DateTimeGetTime((CDateTimeCtrl*)((nint)dlg + 216), (ATL.CTime*)((nint)dlg + 1028));
            *pResult = 0;
        }

        /// <summary>
        /// Keeps a run counter at +96: a flag of 5 adds one, any other flag resets it to 0, and the
        /// new value is returned. Example: flags 5, 5, 5 return 1, 2, 3; a following 2 returns 0,
        /// and a later 5 returns 1. The counter is separate from the flag that
        /// PositionDropPlan_SetWaitFlag stores at +92, which this function never reads.
        /// </summary>
        internal unsafe static int PositionDropPlan_CountWaitFlag(CPositionDropPlan* plan, int iWaitFlag)
        {
            CPositionDropPlan* result = (CPositionDropPlan*)((nint)plan + 96);
            switch (iWaitFlag)
            {
                case 5:
                    (*(int*)result)++;
                    break;
                default:
                    *(int*)result = 0;
                    break;
            }
            return *(int*)result;
        }

        /// <summary>
        /// Only stores the flag; the counter at +96 is left as it is.
        /// </summary>
        internal unsafe static void PositionDropPlan_SetWaitFlag(CPositionDropPlan* plan, int iWaitFlag)
        {
            *(int*)((nint)plan + 92) = iWaitFlag;
        }

        /// <summary>
        /// Frees the object whose address is stored in the holder's first 4 bytes; the overload
        /// below does the same for the other holder type.
        /// </summary>
        internal unsafe static void DeleteOwned(std.PointerHolderP* owner)
        {
            delete((void*)(*(int*)owner));
        }

        internal unsafe static void DeleteOwned(std.PointerHolderQ* owner)
        {
            delete((void*)(*(int*)owner));
        }

        /// <summary>
        /// Destroys each 4-byte string handle in [_First, _Last) but frees no memory, because the
        /// buffer is released separately, as VectorTidy does. Equal pointers mean an empty range,
        /// and then nothing is touched. The vector argument is not used.
        /// </summary>
        internal unsafe static void VectorDestroyRange(std.CStringVector* vector, ATL.CStringT* _First, ATL.CStringT* _Last)
        {
            ATL.CStringT* ptr = _First;
            if ((nint)_First != (nint)_Last)
            {
                do
                {
                    DestroyStringHandle(ptr);
                    ptr = (ATL.CStringT*)((nint)ptr + 4);
                }
                while ((nint)ptr != (nint)_Last);
            }
        }

        /// <summary>
        /// The vector keeps three 4-byte pointers at +12, +16 and +20. The strings from the first
        /// pointer up to the second are destroyed before the block at +12 is deleted. A first
        /// pointer of 0 skips straight to the reset, so a second call only zeroes the fields again.
        /// Example: +12 = 0x1000 and +16 = 0x100C destroy three strings, free the block and set all
        /// three pointers to 0.
        /// </summary>
        internal unsafe static void VectorTidy(std.CStringVector* vector)
        {
            uint first = (uint)(*(int*)((nint)vector + 12));
            if (first != 0u)
            {
                ATL.CStringT* last = (ATL.CStringT*)(*(int*)((nint)vector + 16));
                ATL.CStringT* ptr = (ATL.CStringT*)first;
                if ((nint)ptr != (nint)last)
                {
                    do
                    {
                        DestroyStringHandle(ptr);
                        ptr = (ATL.CStringT*)((nint)ptr + 4);
                    }
                    while ((nint)ptr != (nint)last);
                }
                delete((void*)(*(int*)((nint)vector + 12)));
            }
            *(int*)((nint)vector + 12) = 0;
            *(int*)((nint)vector + 16) = 0;
            *(int*)((nint)vector + 20) = 0;
        }

        /// <summary>
        /// The element count is ignored; the whole block goes to delete at once, as in the string
        /// overload below.
        /// </summary>
        internal unsafe static void AllocatorDeallocate(std.Element4Allocator* allocator, Element4* _Ptr, uint count)
        {
            delete((void*)_Ptr);
        }

        internal unsafe static void AllocatorDeallocate(std.CStringAllocator* allocator, ATL.CStringT* _Ptr, uint count)
        {
            delete((void*)_Ptr);
        }

        /// <summary>
        /// Layout: data pointer at +4, element count at +8 and a further count at +12. Each 16-byte
        /// element is destroyed in turn before the buffer is freed; with a null buffer, only the
        /// two counts are reset. Example: a count of 3 destroys the elements at +0, +16 and +32 of
        /// the buffer.
        /// </summary>
        internal unsafe static void PositionDropPlanElementArray_RemoveAll(PositionDropPlanElementArray* array)
        {
            if (*(int*)((nint)array + 4) != 0)
            {
                int index = 0;
                if (*(int*)((nint)array + 8) > 0)
                {
                    int offset = 0;
                    do
                    {
                        PositionDropPlanElement_Destroy((CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT*)(*(int*)((nint)array + 4) + offset));
                        index++;
                        offset += 16;
                    }
                    while (index < *(int*)((nint)array + 8));
                }
                // The buffer is freed only after every element has been destroyed, since the
                // elements live inside it.
                delete((void*)(*(int*)((nint)array + 4)));
                *(int*)((nint)array + 4) = 0;
            }
            *(int*)((nint)array + 12) = 0;
            *(int*)((nint)array + 8) = 0;
        }

        internal unsafe static void PositionDropPlanElementArray_Serialize(PositionDropPlanElementArray* array, CArchive* ar)
        {
            // Bit 1 of the archive's field at +24 selects the direction: clear means the count is
            // written, set means a count is read.
            if ((*(int*)((nint)ar + 24) & 1) == 0)
            {
                ArchiveWriteCount(ar, (uint)(*(int*)((nint)array + 8)));
            }
            else
            {
                uint nCount = ArchiveReadCount(ar);
                // The array is resized to the stored count before SerializeElements fills its buffer, so the
                // buffer is large enough for the read.
                PositionDropPlanElementArray_SetSize(array, (int)nCount, -1);
            }
            // The buffer pointer at +4 is read after the resize, so on load it refers to the
            // resized storage. In both directions the elements follow the count in the archive.
            SerializeElements(ar, (CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT*)(*(int*)((nint)array + 4)), *(int*)((nint)array + 8));
        }

        internal unsafe static ATL.CStringT* UninitializedCopyStrings(ATL.CStringT* _First, ATL.CStringT* _Last, ATL.CStringT* _Dest)
        {
            // The result is one past the last destination string: count = (_Last - _First) >> 2
            // and result = _Dest + count * 4. Example: a 12-byte source range gives a count of 3
            // and returns _Dest + 12.
            ATL.CStringT* result = (ATL.CStringT*)((((nint)_Last - (nint)_First) >> 2) * 4 + (nint)_Dest);
            ATL.CStringT* source = _First;
            if ((nint)_First != (nint)_Last)
            {
                // One fixed offset maps each source slot to its destination slot, so the loop only
                // has to advance the source pointer.
                nint offset = (nint)_Dest - (nint)_First;
                do
                {
                    CopyStringHandle((ATL.CStringT*)(offset + (nint)source), source);
                    source = (ATL.CStringT*)((nint)source + 4);
                }
                while ((nint)source != (nint)_Last);
            }
            return result;
        }

        internal unsafe static ATL.CStringT* CopyStringsBackward(ATL.CStringT* _First, ATL.CStringT* _Last, ATL.CStringT* _Dest)
        {
            // The mirror of UninitializedCopyStrings. It returns the start of the destination range, which is _Dest
            // minus count * 4.
            ATL.CStringT* result = (ATL.CStringT*)((nint)_Dest - (((nint)_Last - (nint)_First) >> 2 << 2));
            // Copying runs from the last element down, so a destination that overlaps the upper
            // part of the source has each element read before its slot is written.
            ATL.CStringT* source = _Last;
            if ((nint)_First != (nint)_Last)
            {
                nint offset = (nint)_Dest - (nint)_Last;
                do
                {
                    source = (ATL.CStringT*)((nint)source - 4);
                    CopyStringHandle((ATL.CStringT*)(offset + (nint)source), source);
                }
                while ((nint)source != (nint)_First);
            }
            return result;
        }

        /// <summary>
        /// A negative index throws. An index at or past the count first grows the array to index +
        /// 1: a count of 3 and an index of 5 give a count of 6, with slots 3 and 4 left as SetSize
        /// makes them.
        /// </summary>
        internal unsafe static void PositionDropPlanElementArray_SetAtGrow(PositionDropPlanElementArray* array, int nIndex, CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT* newElement)
        {
            if (nIndex < 0)
            {
                AfxThrowInvalidArgException();
            }
            if (nIndex >= *(int*)((nint)array + 8))
            {
                PositionDropPlanElementArray_SetSize(array, nIndex + 1, -1);
            }
            // The buffer pointer is read after any growth, so it refers to the resized storage;
            // element nIndex starts nIndex * 16 bytes in.
            CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT* element = (CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT*)(nIndex * 16 + *(int*)((nint)array + 4));
            // An element is four string handles at byte offsets 0, 4, 8 and 12, so copying it
            // takes four handle copies.
            CopyStringHandle((ATL.CStringT*)element, (ATL.CStringT*)newElement);
            CopyStringHandle((ATL.CStringT*)((nint)element + 4), (ATL.CStringT*)((nint)newElement + 4));
            CopyStringHandle((ATL.CStringT*)((nint)element + 8), (ATL.CStringT*)((nint)newElement + 8));
            CopyStringHandle((ATL.CStringT*)((nint)element + 12), (ATL.CStringT*)((nint)newElement + 12));
        }

        internal unsafe static void SerializeElements(CArchive* ar, CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT* pElements, int nCount)
        {
            // A null buffer is accepted only when the count is 0.
            if (nCount != 0 && pElements == null)
            {
                AfxThrowInvalidArgException();
            }
            if ((*(int*)((nint)ar + 24) & 1) == 0)
            {
                // Each element's four CStrings are written as their texts, not as the addresses
                // their 16 bytes hold, so a plan loads back in another run.
                uint remaining = (uint)nCount;
                CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT* ptr = pElements;
                if (remaining > 0u)
                {
                    do
                    {
                        uint chunk;
                        // Elements go in chunks of at most 134217727, so chunk * 16 = 2147483632
                        // bytes and chunk * 4 = 536870908 strings both fit in a signed 32-bit int.
                        // Example: 10 elements form one chunk, passed as 40 strings.
                        if (remaining < 134217727u)
                        {
                            chunk = remaining;
                        }
                        else
                        {
                            chunk = 134217727u;
                        }
                        uint bytes = chunk * 16u;
                        // Each element holds four strings, which gives the string count of chunk *
                        // 4 and the pointer step of chunk * 16 bytes.
                        SerializeStrings(ar, ptr, (int)chunk * 4);
                        remaining -= chunk;
                        ptr = (CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT*)((nint)bytes + (nint)ptr);
                    }
                    while (remaining > 0u);
                }
            }
            else
            {
                // The reading branch makes the same calls as the writing branch, so any difference
                // between reading and writing lies inside SerializeStrings.
                uint remaining = (uint)nCount;
                CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT* ptr = pElements;
                while (remaining > 0u)
                {
                    uint chunk;
                    if (remaining < 134217727u)
                    {
                        chunk = remaining;
                    }
                    else
                    {
                        chunk = 134217727u;
                    }
                    uint bytes = chunk * 16u;
                    SerializeStrings(ar, ptr, (int)chunk * 4);
                    remaining -= chunk;
                    ptr = (CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT*)((nint)bytes + (nint)ptr);
                }
            }
        }

        /// <summary>
        /// Places a copy of _Val in the slot at _Ptr, and a null slot counts as done without
        /// constructing anything. If ConstructStringHandle throws, the finally block runs the
        /// two-argument delete on the slot before the exception continues.
        /// </summary>
        internal unsafe static void ConstructStringElement(std.CStringAllocator* allocator, ATL.CStringT* _Ptr, ATL.CStringT* _Val)
        {
            void* memory = (void*)_Ptr;
            ATL.CStringT* target = _Ptr;
            bool constructed = false;
            try
            {
                if (_Ptr == null)
                {
                    constructed = true;
                }
                else
                {
                    ConstructStringHandle(_Ptr, _Val);
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)target, memory);
                }
            }
        }

        internal unsafe static CRuntimeClass* PositionDropPlanDlg_GetBaseClass()
        {
            return DialogRuntimeClass();
        }

        /// <summary>
        /// Controls 1193, 1286, 1294 and 1296 are bound only as wrappers, and check 1170 is
        /// exchanged into +460 with no wrapper bound here.
        /// </summary>
        internal unsafe static void PositionDropPlanDlg_DoDataExchange(CPositionDropPlanDlg* dlg, CDataExchange* pDX)
        {
            DDX_Control(pDX, 1190, (CWnd*)((nint)dlg + 284));
            DDX_Text(pDX, 1190, (ATL.CStringT*)((nint)dlg + 368));
            DDX_Control(pDX, 1193, (CWnd*)((nint)dlg + 372));
            DDX_Control(pDX, 1324, (CWnd*)((nint)dlg + 464));
            DDX_Text(pDX, 1324, (ATL.CStringT*)((nint)dlg + 548));
            DDX_Control(pDX, 1286, (CWnd*)((nint)dlg + 552));
            DDX_Control(pDX, 1294, (CWnd*)((nint)dlg + 116));
            DDX_Control(pDX, 1296, (CWnd*)((nint)dlg + 200));
            DDX_Check(pDX, 1170, (int*)((nint)dlg + 460));
        }

        internal unsafe static AFX_MSGMAP* PositionDropPlanDlg_GetMessageMap(CPositionDropPlanDlg* dlg)
        {
            return PositionDropPlanDlg_MessageMap();
        }

        /// <summary>
        /// Re-applies the enabled state of the plan controls through
        /// PositionDropPlanDlg_EnablePlanControls each time the handler runs.
        /// </summary>
        internal unsafe static void PositionDropPlanDlg_OnPlanCheck(CPositionDropPlanDlg* dlg)
        {
            PositionDropPlanDlg_EnablePlanControls(dlg);
        }

        internal unsafe static CRuntimeClass* IncrementsDlg_GetBaseClass()
        {
            return DialogRuntimeClass();
        }

        /// <summary>
        /// The text fields form two groups of eight strings, +200 to +816 and +904 to +1520, in
        /// steps of 88 bytes. In the first group the limits run 2, 5, 2, 5, none, 2, 5, none; in
        /// the second they run 3, 5, 3, 5, none, 3, 5, none.
        /// </summary>
        internal unsafe static void IncrementsDlg_DoDataExchange(CPositionDropPlanIncrementsDlg* dlg, CDataExchange* pDX)
        {
            // The radio group starts at control 1197. The selected button's zero-based index is
            // exchanged with the member at +1608, which IncrementsDlg_SetSelection sets directly.
            DDX_Radio(pDX, 1197, (int*)((nint)dlg + 1608));
            DDX_Control(pDX, 1296, (CWnd*)((nint)dlg + 116));
            ATL.CStringT* text1296 = (ATL.CStringT*)((nint)dlg + 200);
            DDX_Text(pDX, 1296, text1296);
            DDV_MaxChars(pDX, text1296, 2);
            DDX_Control(pDX, 1297, (CWnd*)((nint)dlg + 204));
            ATL.CStringT* text1297 = (ATL.CStringT*)((nint)dlg + 288);
            DDX_Text(pDX, 1297, text1297);
            DDV_MaxChars(pDX, text1297, 5);
            DDX_Control(pDX, 1299, (CWnd*)((nint)dlg + 292));
            ATL.CStringT* text1299 = (ATL.CStringT*)((nint)dlg + 376);
            DDX_Text(pDX, 1299, text1299);
            DDV_MaxChars(pDX, text1299, 2);
            DDX_Control(pDX, 1300, (CWnd*)((nint)dlg + 380));
            ATL.CStringT* text1300 = (ATL.CStringT*)((nint)dlg + 464);
            DDX_Text(pDX, 1300, text1300);
            DDV_MaxChars(pDX, text1300, 5);
            DDX_Control(pDX, 1298, (CWnd*)((nint)dlg + 468));
            DDX_Text(pDX, 1298, (ATL.CStringT*)((nint)dlg + 552));
            DDX_Control(pDX, 1304, (CWnd*)((nint)dlg + 556));
            ATL.CStringT* text1304 = (ATL.CStringT*)((nint)dlg + 640);
            DDX_Text(pDX, 1304, text1304);
            DDV_MaxChars(pDX, text1304, 2);
            DDX_Control(pDX, 1305, (CWnd*)((nint)dlg + 644));
            ATL.CStringT* text1305 = (ATL.CStringT*)((nint)dlg + 728);
            DDX_Text(pDX, 1305, text1305);
            DDV_MaxChars(pDX, text1305, 5);
            DDX_Control(pDX, 1303, (CWnd*)((nint)dlg + 732));
            DDX_Text(pDX, 1303, (ATL.CStringT*)((nint)dlg + 816));
            DDX_Control(pDX, 1301, (CWnd*)((nint)dlg + 820));
            ATL.CStringT* text1301 = (ATL.CStringT*)((nint)dlg + 904);
            DDX_Text(pDX, 1301, text1301);
            DDV_MaxChars(pDX, text1301, 3);
            DDX_Control(pDX, 1302, (CWnd*)((nint)dlg + 908));
            ATL.CStringT* text1302 = (ATL.CStringT*)((nint)dlg + 992);
            DDX_Text(pDX, 1302, text1302);
            DDV_MaxChars(pDX, text1302, 5);
            DDX_Control(pDX, 1307, (CWnd*)((nint)dlg + 996));
            ATL.CStringT* text1307 = (ATL.CStringT*)((nint)dlg + 1080);
            DDX_Text(pDX, 1307, text1307);
            DDV_MaxChars(pDX, text1307, 3);
            DDX_Control(pDX, 1308, (CWnd*)((nint)dlg + 1084));
            ATL.CStringT* text1308 = (ATL.CStringT*)((nint)dlg + 1168);
            DDX_Text(pDX, 1308, text1308);
            DDV_MaxChars(pDX, text1308, 5);
            DDX_Control(pDX, 1306, (CWnd*)((nint)dlg + 1172));
            DDX_Text(pDX, 1306, (ATL.CStringT*)((nint)dlg + 1256));
            DDX_Control(pDX, 1310, (CWnd*)((nint)dlg + 1260));
            ATL.CStringT* text1310 = (ATL.CStringT*)((nint)dlg + 1344);
            DDX_Text(pDX, 1310, text1310);
            DDV_MaxChars(pDX, text1310, 3);
            DDX_Control(pDX, 1311, (CWnd*)((nint)dlg + 1348));
            ATL.CStringT* text1311 = (ATL.CStringT*)((nint)dlg + 1432);
            DDX_Text(pDX, 1311, text1311);
            DDV_MaxChars(pDX, text1311, 5);
            DDX_Control(pDX, 1309, (CWnd*)((nint)dlg + 1436));
            DDX_Text(pDX, 1309, (ATL.CStringT*)((nint)dlg + 1520));
            // Controls 1313, 1314 and 1312 are bound as wrappers only; 1313 at +1612 and 1314 at
            // +1696 are the ones the read-only helpers enable and disable.
            DDX_Control(pDX, 1313, (CWnd*)((nint)dlg + 1612));
            DDX_Control(pDX, 1314, (CWnd*)((nint)dlg + 1696));
            DDX_Control(pDX, 1312, (CWnd*)((nint)dlg + 1524));
        }

        internal unsafe static AFX_MSGMAP* IncrementsDlg_GetMessageMap(CPositionDropPlanIncrementsDlg* dlg)
        {
            return IncrementsDlg_MessageMap();
        }

        /// <summary>
        /// Writes the member only; the radio buttons show the new selection at the next exchange
        /// that fills the controls.
        /// </summary>
        internal unsafe static void IncrementsDlg_SetSelection(CPositionDropPlanIncrementsDlg* dlg, int* iSelection)
        {
            *(int*)((nint)dlg + 1608) = *iSelection;
        }

        /// <summary>
        /// Message 207 is sent with the flag as its wParam to the window handle stored 32 bytes
        /// into each edit wrapper (+116 gives +148, +204 gives +236, and so on). Example:
        /// *bReadOnly = 1 sends wParam 1 and calls EnableWindow with 0, while 0 sends 0 and enables
        /// the controls.
        /// </summary>
        internal unsafe static void IncrementsDlg_SetFirstGroupReadOnly(CPositionDropPlanIncrementsDlg* dlg, int* bReadOnly)
        {
            SendMessageA(*(int*)((nint)dlg + 148), 207u, (uint)(*bReadOnly), 0);
            SendMessageA(*(int*)((nint)dlg + 236), 207u, (uint)(*bReadOnly), 0);
            SendMessageA(*(int*)((nint)dlg + 324), 207u, (uint)(*bReadOnly), 0);
            SendMessageA(*(int*)((nint)dlg + 412), 207u, (uint)(*bReadOnly), 0);
            // Controls that have no read-only state are disabled while read-only is on and enabled
            // again when it is off.
            EnableWindow((CWnd*)((nint)dlg + 468), (*bReadOnly != 0) ? 0 : 1);
            SendMessageA(*(int*)((nint)dlg + 588), 207u, (uint)(*bReadOnly), 0);
            SendMessageA(*(int*)((nint)dlg + 676), 207u, (uint)(*bReadOnly), 0);
            EnableWindow((CWnd*)((nint)dlg + 732), (*bReadOnly != 0) ? 0 : 1);
            // The wrapper at +1612 (control 1313) follows the first group's state, just as +1696
            // (control 1314) follows the second group's.
            EnableWindow((CWnd*)((nint)dlg + 1612), (*bReadOnly != 0) ? 0 : 1);
        }

        internal unsafe static void IncrementsDlg_SetSecondGroupReadOnly(CPositionDropPlanIncrementsDlg* dlg, int* bReadOnly)
        {
            // Same pattern as IncrementsDlg_SetFirstGroupReadOnly, applied to the second group of fields.
            SendMessageA(*(int*)((nint)dlg + 852), 207u, (uint)(*bReadOnly), 0);
            SendMessageA(*(int*)((nint)dlg + 940), 207u, (uint)(*bReadOnly), 0);
            SendMessageA(*(int*)((nint)dlg + 1028), 207u, (uint)(*bReadOnly), 0);
            SendMessageA(*(int*)((nint)dlg + 1116), 207u, (uint)(*bReadOnly), 0);
            EnableWindow((CWnd*)((nint)dlg + 1172), (*bReadOnly != 0) ? 0 : 1);
            SendMessageA(*(int*)((nint)dlg + 1292), 207u, (uint)(*bReadOnly), 0);
            SendMessageA(*(int*)((nint)dlg + 1380), 207u, (uint)(*bReadOnly), 0);
            EnableWindow((CWnd*)((nint)dlg + 1436), (*bReadOnly != 0) ? 0 : 1);
            EnableWindow((CWnd*)((nint)dlg + 1696), (*bReadOnly != 0) ? 0 : 1);
        }

        internal unsafe static void IncrementsDlg_ClearFirstGroup(CPositionDropPlanIncrementsDlg* dlg)
        {
            // UpdateData is called with 1 before the eight fields are cleared and with 0 after, so the
            // dialog state and the cleared fields are exchanged in that order.
            UpdateData((CWnd*)dlg, 1);
            // The save-direction call before the clearing keeps what is typed in the other fields;
            // without it, the closing UpdateData(0) would put their older member values back into
            // the controls.
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 200));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 288));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 376));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 464));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 552));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 640));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 728));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 816));
            // The fill-direction exchange shows the emptied strings in the controls and rewrites
            // every other control from its member.
            UpdateData((CWnd*)dlg, 0);
        }

        internal unsafe static void IncrementsDlg_ClearSecondGroup(CPositionDropPlanIncrementsDlg* dlg)
        {
            // Clears the second field group, bracketed by the same 1 and 0 calls as IncrementsDlg_ClearFirstGroup.
            UpdateData((CWnd*)dlg, 1);
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 904));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 992));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 1080));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 1168));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 1256));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 1344));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 1432));
            EmptyString((ATL.CSimpleStringT*)((nint)dlg + 1520));
            UpdateData((CWnd*)dlg, 0);
        }

        internal unsafe static void IncrementsDlg_OnClearFirstGroup(CPositionDropPlanIncrementsDlg* dlg)
        {
            IncrementsDlg_ClearFirstGroup(dlg);
        }

        internal unsafe static void IncrementsDlg_OnClearSecondGroup(CPositionDropPlanIncrementsDlg* dlg)
        {
            IncrementsDlg_ClearSecondGroup(dlg);
        }

        internal unsafe static int IncrementsDlg_IsFirstGroupComplete(CPositionDropPlanIncrementsDlg* dlg)
        {
            // Like the latitude and longitude check above, it tests members, so only text from an
            // earlier save-direction exchange counts.
            int result = 1;
            // Returns 1 only when none of the first group's eight fields is empty.
            if (IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 200)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 288)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 376)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 464)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 552)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 640)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 728)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 816)))
            {
                result = 0;
            }
            return result;
        }

        internal unsafe static int IncrementsDlg_IsSecondGroupComplete(CPositionDropPlanIncrementsDlg* dlg)
        {
            int result = 1;
            // The same check as IncrementsDlg_IsFirstGroupComplete, for the second group of fields.
            if (IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 904)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 992)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 1080)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 1168)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 1256)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 1344)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 1432)) || IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 1520)))
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Moves focus to the wrapper at +556, control 1304, the field after the first group's
        /// first direction text; the direction handler below does the same.
        /// </summary>
        internal unsafe static void IncrementsDlg_OnFirstMinutesMaxText(CPositionDropPlanIncrementsDlg* dlg)
        {
            SetFocus((CWnd*)((nint)dlg + 556));
        }

        internal unsafe static void IncrementsDlg_OnFirstDirectionChange(CPositionDropPlanIncrementsDlg* dlg)
        {
            SetFocus((CWnd*)((nint)dlg + 556));
        }

        /// <summary>
        /// The second group's handlers move focus to the wrapper at +1260, control 1310.
        /// </summary>
        internal unsafe static void IncrementsDlg_OnSecondMinutesMaxText(CPositionDropPlanIncrementsDlg* dlg)
        {
            SetFocus((CWnd*)((nint)dlg + 1260));
        }

        internal unsafe static void IncrementsDlg_OnSecondDirectionChange(CPositionDropPlanIncrementsDlg* dlg)
        {
            SetFocus((CWnd*)((nint)dlg + 1260));
        }

        /// <summary>
        /// Returns the array pointer stored at +1780, not a copy, so the caller works on the
        /// dialog's own array.
        /// </summary>
        internal unsafe static CStringArray* IncrementsDlg_GetSteps(CPositionDropPlanIncrementsDlg* dlg)
        {
            return (CStringArray*)(*(int*)((nint)dlg + 1780));
        }

        internal unsafe static void CStringArray_RemoveAll(CStringArray* array)
        {
            // Same teardown as PositionDropPlanElementArray_RemoveAll, with a 4-byte stride for string entries.
            if (*(int*)((nint)array + 4) != 0)
            {
                int index = 0;
                if (*(int*)((nint)array + 8) > 0)
                {
                    do
                    {
                        // Each entry is a 4-byte string handle at index * 4 in the buffer.
                        DestroyStringHandle((ATL.CStringT*)(index * 4 + *(int*)((nint)array + 4)));
                        index++;
                    }
                    while (index < *(int*)((nint)array + 8));
                }
                delete((void*)(*(int*)((nint)array + 4)));
                *(int*)((nint)array + 4) = 0;
            }
            *(int*)((nint)array + 12) = 0;
            *(int*)((nint)array + 8) = 0;
        }

        /// <summary>
        /// The new entry goes at the current count, which is also the return value: a count of 2
        /// puts the string in slot 2, leaves a count of 3 and returns 2. A negative count throws
        /// before any resize.
        /// </summary>
        internal unsafe static int CStringArray_Add(CStringArray* array, ATL.CStringT* newElement)
        {
            int index = *(int*)((nint)array + 8);
            if (index < 0)
            {
                AfxThrowInvalidArgException();
            }
            // The resize comes before the copy so that slot index exists, and the buffer pointer
            // at +4 is read only afterwards, so it refers to the resized storage.
            StringArraySetSize(array, index + 1, -1);
            CopyStringHandle((ATL.CStringT*)(index * 4 + *(int*)((nint)array + 4)), newElement);
            return index;
        }

        internal unsafe static void CStringArray_Serialize(CStringArray* array, CArchive* ar)
        {
            // Same count-then-elements order as PositionDropPlanElementArray_Serialize, but for an
            // array of 4-byte string entries
            // written through SerializeStrings.
            if ((*(int*)((nint)ar + 24) & 1) == 0)
            {
                ArchiveWriteCount(ar, (uint)(*(int*)((nint)array + 8)));
            }
            else
            {
                uint nCount = ArchiveReadCount(ar);
                // The array is resized to the loaded count before SerializeStrings reads into it.
                StringArraySetSize(array, (int)nCount, -1);
            }
            // On load the buffer pointer is read after the resize, so SerializeStrings receives
            // the resized storage.
            SerializeStrings(ar, (ATL.CStringT*)(*(int*)((nint)array + 4)), *(int*)((nint)array + 8));
        }

        internal unsafe static CRuntimeClass* LatitudeDlg_GetBaseClass()
        {
            return DialogRuntimeClass();
        }

        /// <summary>
        /// As in the other dialogs, each value member sits 84 bytes after its wrapper. Degrees are
        /// limited to 2 characters and minutes to 5, while the direction and note texts are
        /// unlimited.
        /// </summary>
        internal unsafe static void LatitudeDlg_DoDataExchange(CPositionDropPlanLatitudeDlg* dlg, CDataExchange* pDX)
        {
            DDX_Control(pDX, 1066, (CWnd*)((nint)dlg + 116));
            ATL.CStringT* degrees = (ATL.CStringT*)((nint)dlg + 200);
            DDX_Text(pDX, 1066, degrees);
            DDV_MaxChars(pDX, degrees, 2);
            DDX_Control(pDX, 1067, (CWnd*)((nint)dlg + 204));
            ATL.CStringT* minutes = (ATL.CStringT*)((nint)dlg + 288);
            DDX_Text(pDX, 1067, minutes);
            DDV_MaxChars(pDX, minutes, 5);
            DDX_Control(pDX, 1068, (CWnd*)((nint)dlg + 292));
            DDX_Text(pDX, 1068, (ATL.CStringT*)((nint)dlg + 376));
            DDX_Control(pDX, 1204, (CWnd*)((nint)dlg + 380));
            DDX_Text(pDX, 1204, (ATL.CStringT*)((nint)dlg + 464));
        }

        internal unsafe static AFX_MSGMAP* LatitudeDlg_GetMessageMap(CPositionDropPlanLatitudeDlg* dlg)
        {
            return LatitudeDlg_MessageMap();
        }

        /// <summary>
        /// The setters write members only; the controls show the new text after the next
        /// fill-direction exchange.
        /// </summary>
        internal unsafe static void LatitudeDlg_SetLatDD(CPositionDropPlanLatitudeDlg* dlg, ATL.CStringT* sLatDD)
        {
            CopyStringHandle((ATL.CStringT*)((nint)dlg + 200), sLatDD);
        }

        internal unsafe static void LatitudeDlg_SetLatMMMM(CPositionDropPlanLatitudeDlg* dlg, ATL.CStringT* sLatMMMM)
        {
            CopyStringHandle((ATL.CStringT*)((nint)dlg + 288), sLatMMMM);
        }

        internal unsafe static void LatitudeDlg_SetLatDir(CPositionDropPlanLatitudeDlg* dlg, ATL.CStringT* sLatDir)
        {
            CopyStringHandle((ATL.CStringT*)((nint)dlg + 376), sLatDir);
        }

        internal unsafe static void LatitudeDlg_SetNote(CPositionDropPlanLatitudeDlg* dlg, ATL.CStringT* sNote)
        {
            CopyStringHandle((ATL.CStringT*)((nint)dlg + 464), sNote);
        }

        /// <summary>
        /// The operation string at +468 has no control in the exchange, so it is held only in the
        /// member.
        /// </summary>
        internal unsafe static void LatitudeDlg_SetOperation(CPositionDropPlanLatitudeDlg* dlg, ATL.CStringT* sOperation)
        {
            CopyStringHandle((ATL.CStringT*)((nint)dlg + 468), sOperation);
        }

        internal unsafe static void LatitudeDlg_OnOK(CPositionDropPlanLatitudeDlg* dlg)
        {
            // Pulls the current control text into the members so the emptiness checks see what was
            // typed.
            UpdateData((CWnd*)dlg, 1);
            // DialogOnOK is reached only when the degrees, minutes and direction fields are not empty. The
            // note field is not checked, and if the check fails the dialog stays open.
            if (!IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 200)) && !IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 288)) && !IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 376)))
            {
                DialogOnOK((CDialog*)dlg);
            }
        }

        /// <summary>
        /// Both handlers move focus to the wrapper at +380, control 1204, whose text is the note
        /// member written by LatitudeDlg_SetNote.
        /// </summary>
        internal unsafe static void LatitudeDlg_OnMinutesMaxText(CPositionDropPlanLatitudeDlg* dlg)
        {
            SetFocus((CWnd*)((nint)dlg + 380));
        }

        internal unsafe static void LatitudeDlg_OnDirectionChange(CPositionDropPlanLatitudeDlg* dlg)
        {
            SetFocus((CWnd*)((nint)dlg + 380));
        }

        /// <summary>
        /// Returns the same dialog runtime class as the other GetBaseClass functions here.
        /// </summary>
        internal unsafe static CRuntimeClass* LongitudeDlg_GetBaseClass()
        {
            return DialogRuntimeClass();
        }
    }
