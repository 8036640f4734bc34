internal partial class Module1
{
    /// <summary>
    /// Reads the series count from the plot-data vector at offset 1208, using its begin (1220 =
    /// 1208+12) and end (1224 = 1208+16) pointers without going through the vector helpers. Each
    /// element is 84 bytes, so begin 1000 and end 1252 give 252 / 84 = 3 series.
    /// PlotDataVector_Size and CLinePlot_GetData apply the same arithmetic.
    /// </summary>
    internal static unsafe int CLinePlot_GetNumberOfSeries(CLinePlot* plot)
    {
        return (*(int*)((byte*)plot + 1224) - *(int*)((byte*)plot + 1220)) / 84;
    }

    internal static unsafe AFX_MSGMAP* CLinePlot_GetMessageMap(CLinePlot* plot)
    {
        return CLinePlot_MessageMap();
    }

    /// <summary>
    /// The night-mode flag is a single byte at offset 1232, and any nonzero value reads as true.
    /// CLinePlot_SetNightMode writes the same byte but triggers no repaint.
    /// </summary>
    internal static unsafe bool CLinePlot_GetNightMode(CLinePlot* plot)
    {
        return *(byte*)((byte*)plot + 1232) != 0;
    }

    internal static unsafe void CLinePlot_SetNightMode(CLinePlot* plot, bool bNightMode)
    {
        *(bool*)((byte*)plot + 1232) = bNightMode;
    }

    /// <summary>
    /// Returning 1 without drawing tells Windows that the background has been handled, so nothing
    /// is erased before the plot paints itself.
    /// </summary>
    internal static unsafe int CLinePlot_OnEraseBkgnd(CLinePlot* plot, CDC* pDC)
    {
        return 1;
    }

    /// <summary>
    /// WindowDefault runs first so the base window processes the resize. The tooltip control is
    /// embedded at offset 1236, and its window handle sits at 1268 (1236 + 32, the same handle
    /// offset every window here uses). Tool 1 is deleted only when that handle exists and the query
    /// message returns nonzero.
    /// </summary>
    internal static unsafe void CLinePlot_OnSize(CLinePlot* plot, uint nType, int cx, int cy)
    {
        WindowDefault((CWnd*)plot);

        uint hTooltip = (uint)*(int*)((byte*)plot + 1268);
        if (hTooltip != 0u && SendMessageA((int)hTooltip, 1037u, 0u, 0) != 0)
        {
            ToolTipDelTool((CToolTipCtrl*)((byte*)plot + 1236), (CWnd*)plot, 1u);
        }

        // CLinePlot_FitToWindow runs last, after the base handler and the tooltip update.
        CLinePlot_FitToWindow(plot);
    }

    /// <summary>
    /// Clears the series vector, requests a full repaint with erase if the window exists, and then
    /// resets the selected-series index at offset 1052 to -1. CLinePlot_NotifySelection treats -1
    /// as nothing selected, so no stale index survives the clear.
    /// </summary>
    internal static unsafe void CLinePlot_RemoveAllData(CLinePlot* plot)
    {
        PlotDataVector_Clear((std.PlotDataVector*)((byte*)plot + 1208));

        uint hWnd = (uint)*(int*)((byte*)plot + 32);
        if (hWnd != 0u)
        {
            InvalidateRect(hWnd, 0, 1);
        }

        *(int*)((byte*)plot + 1052) = -1;
    }

    internal static unsafe void CLinePlot_NotifySelection(CLinePlot* plot)
    {
        // The parent is found through the plot's own window handle at offset 32. The message
        // carries the selected index as its wParam and is posted, so the parent handles it later
        // rather than inside this call.
        CWnd* pParent = WindowFromHandle(GetParent(*(HWND__**)((byte*)plot + 32)));
        // Posts the selected series to the parent only when one is selected (zero or more); none
        // (-1) posts nothing.
        if (*(int*)((byte*)plot + 1052) >= 0)
        {
            PostMessageA(*(int*)((byte*)pParent + 32), PlotSelectionMessage, (uint)*(int*)((byte*)plot + 1052), 0);
        }
    }

    /// <summary>
    /// The value is stored as a plain int at offset 96, with no repaint. Whatever reads this flag
    /// sees the new value on its next use.
    /// </summary>
    internal static unsafe void CLinePlot_SetFrozen(CLinePlot* plot, int* bFrozen)
    {
        *(int*)((byte*)plot + 96) = *bFrozen;
    }

    /// <summary>
    /// Stores the zoom flag as an int at offset 100 and, like CLinePlot_SetFrozen, triggers no
    /// repaint.
    /// </summary>
    internal static unsafe void CLinePlot_SetZoomOn(CLinePlot* plot, int* bZoomOn)
    {
        *(int*)((byte*)plot + 100) = *bZoomOn;
    }

    /// <summary>
    /// The X range is locked only when the byte at offset 1078 equals exactly 1, and then the call
    /// returns false with nothing changed. An equal value returns true without recomputing ticks or
    /// repainting. Because NaN never compares equal, a NaN argument always takes the update path.
    /// </summary>
    internal static unsafe bool CLinePlot_SetXMin(CLinePlot* plot, float* eXMin)
    {
        if (*(byte*)((byte*)plot + 1078) == 1)
        {
            return false;
        }

        // The minimum lives at offset 132. A new value goes through CLinePlot_CalculateTickSteps
        // before the invalidate, so the repaint uses tick steps for the new range.
        if ((double)*(float*)((byte*)plot + 132) != (double)*eXMin)
        {
            *(float*)((byte*)plot + 132) = *eXMin;
            CLinePlot_CalculateTickSteps(plot);

            uint hWnd = (uint)*(int*)((byte*)plot + 32);
            if (hWnd != 0u)
            {
                InvalidateRect(hWnd, 0, 1);
            }
        }

        return true;
    }

    /// <summary>
    /// Works like CLinePlot_SetXMin but on the maximum at offset 136 and under the same X lock byte
    /// at 1078. No check keeps the maximum above the minimum.
    /// </summary>
    internal static unsafe bool CLinePlot_SetXMax(CLinePlot* plot, float* eXMax)
    {
        if (*(byte*)((byte*)plot + 1078) == 1)
        {
            return false;
        }

        if ((double)*(float*)((byte*)plot + 136) != (double)*eXMax)
        {
            *(float*)((byte*)plot + 136) = *eXMax;
            CLinePlot_CalculateTickSteps(plot);

            uint hWnd = (uint)*(int*)((byte*)plot + 32);
            if (hWnd != 0u)
            {
                InvalidateRect(hWnd, 0, 1);
            }
        }

        return true;
    }

    /// <summary>
    /// Works like CLinePlot_SetXMin but uses the Y lock byte at offset 1079 and the Y minimum at
    /// offset 140.
    /// </summary>
    internal static unsafe bool CLinePlot_SetYMin(CLinePlot* plot, float* eYMin)
    {
        if (*(byte*)((byte*)plot + 1079) == 1)
        {
            return false;
        }

        if ((double)*(float*)((byte*)plot + 140) != (double)*eYMin)
        {
            *(float*)((byte*)plot + 140) = *eYMin;
            CLinePlot_CalculateTickSteps(plot);

            uint hWnd = (uint)*(int*)((byte*)plot + 32);
            if (hWnd != 0u)
            {
                InvalidateRect(hWnd, 0, 1);
            }
        }

        return true;
    }

    /// <summary>
    /// Works like CLinePlot_SetYMin but writes the Y maximum at offset 144, guarded by the same
    /// lock byte at 1079.
    /// </summary>
    internal static unsafe bool CLinePlot_SetYMax(CLinePlot* plot, float* eYMax)
    {
        if (*(byte*)((byte*)plot + 1079) == 1)
        {
            return false;
        }

        if ((double)*(float*)((byte*)plot + 144) != (double)*eYMax)
        {
            *(float*)((byte*)plot + 144) = *eYMax;
            CLinePlot_CalculateTickSteps(plot);

            uint hWnd = (uint)*(int*)((byte*)plot + 32);
            if (hWnd != 0u)
            {
                InvalidateRect(hWnd, 0, 1);
            }
        }

        return true;
    }

    /// <summary>
    /// Copies the raw byte of the caller's bool into offset 1078 and repaints only when it differs
    /// from the stored byte. The setters test for exactly 1, so only a stored byte of 1 blocks
    /// them. The function always returns true.
    /// </summary>
    internal static unsafe bool CLinePlot_SetXLock(CLinePlot* plot, bool* oLock)
    {
        byte lockByte = *(byte*)oLock;
        if (*(byte*)((byte*)plot + 1078) != lockByte)
        {
            *(byte*)((byte*)plot + 1078) = lockByte;
            uint hWnd = (uint)*(int*)((byte*)plot + 32);
            if (hWnd != 0u)
            {
                InvalidateRect(hWnd, 0, 1);
            }
        }
        return true;
    }

    /// <summary>
    /// Works like CLinePlot_SetXLock on the Y lock byte at 1079, which CLinePlot_SetYMin and
    /// CLinePlot_SetYMax consult.
    /// </summary>
    internal static unsafe bool CLinePlot_SetYLock(CLinePlot* plot, bool* oLock)
    {
        byte lockByte = *(byte*)oLock;
        if (*(byte*)((byte*)plot + 1079) != lockByte)
        {
            *(byte*)((byte*)plot + 1079) = lockByte;
            uint hWnd = (uint)*(int*)((byte*)plot + 32);
            if (hWnd != 0u)
            {
                InvalidateRect(hWnd, 0, 1);
            }
        }
        return true;
    }

    /// <summary>
    /// A negative index returns null at once. A valid index is checked against the element count
    /// before PlotDataVector_ElementAt, so that call only ever receives an index that is in range.
    /// </summary>
    internal static unsafe CPlotData* CLinePlot_GetData(CLinePlot* plot, int nIndex)
    {
        if (nIndex >= 0)
        {
            std.PlotDataVector* plotData = (std.PlotDataVector*)((byte*)plot + 1208);
            // Indices at or past the element count return null rather than reaching PlotDataVector_ElementAt, so
            // callers must check the result for null.
            if (nIndex < (*(int*)((byte*)plotData + 16) - *(int*)((byte*)plotData + 12)) / 84)
            {
                return PlotDataVector_ElementAt(plotData, (uint)nIndex);
            }
        }
        return null;
    }

    /// <summary>
    /// The vector stores its begin pointer at offset 12 and its end pointer at offset 16. The size
    /// is their byte distance divided by the 84-byte element size.
    /// </summary>
    internal static unsafe uint PlotDataVector_Size(std.PlotDataVector* vector)
    {
        return (uint)((*(int*)((byte*)vector + 16) - *(int*)((byte*)vector + 12)) / 84);
    }

    /// <summary>
    /// Out-of-range positions are passed to the CRT invalid-parameter handler. Because the
    /// comparison is unsigned, an index that wrapped from a negative number also lands there. The
    /// address is begin + _Pos × 84, so position 2 with begin 1000 yields 1168.
    /// </summary>
    internal static unsafe CPlotData* PlotDataVector_At(std.PlotDataVector* vector, uint _Pos)
    {
        if (_Pos >= (uint)((*(int*)((byte*)vector + 16) - *(int*)((byte*)vector + 12)) / 84))
        {
            _invalid_parameter_noinfo();
        }
        return (CPlotData*)((int)(_Pos * 84u) + *(int*)((byte*)vector + 12));
    }

    /// <summary>
    /// Frees the pointer held in the holder's first word. The holder keeps that value, so it should
    /// not be freed again.
    /// </summary>
    internal static unsafe void DeleteOwned(std.PointerHolderC* owner)
    {
        delete(*(int*)owner);
    }

    internal static unsafe std.FloatPointConstIterator* VectorBegin(std.FloatPointVector* vector, std.FloatPointConstIterator* c)
    {
        // Builds an iterator pair of container and begin pointer; a begin pointer above the end
        // pointer is rejected as invalid.
        t_FLOATPOINT* first = (t_FLOATPOINT*)*(int*)((byte*)vector + 12);
        *(int*)c = 0;
        if (!((uint)first <= (uint)*(int*)((byte*)vector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)c = *(int*)vector;
        *(int*)((byte*)c + 4) = (int)first;

        return c;
    }

    /// <summary>
    /// The count argument is ignored, and the whole block is released with one delete.
    /// </summary>
    internal static unsafe void AllocatorDeallocate(std.PlotDataAllocator* allocator, CPlotData* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Copies [_First, _Last) forward, one 84-byte element at a time, through CPlotData_Assign. A
    /// fixed byte delta maps each source element to its destination. The result is the end of the
    /// written range: three elements copied to dest 2000 return 2252. An empty range copies nothing
    /// and returns _Dest.
    /// </summary>
    internal static unsafe CPlotData* UninitializedCopyPlotData(CPlotData* _First, CPlotData* _Last, CPlotData* _Dest)
    {
        CPlotData* _Result = (CPlotData*)((byte*)_Dest + ((byte*)_Last - (byte*)_First) / 84 * 84);

        CPlotData* _Pstart = _First;
        if (_First != _Last)
        {
            long _Delta = (byte*)_Dest - (byte*)_First;
            do
            {
                CPlotData_Assign((CPlotData*)((byte*)_Pstart + _Delta), _Pstart);
                _Pstart = (CPlotData*)((byte*)_Pstart + 84);
            } while (_Pstart != _Last);
        }

        return _Result;
    }

    /// <summary>
    /// Here _Dest marks the end of the destination range. Elements are copied from the last one
    /// down to the first, so a move toward higher addresses over overlapping storage never
    /// overwrites a source element before it has been read. The return value is the start of the
    /// written range, for example dest 2252 minus 3 × 84 = 2000.
    /// </summary>
    internal static unsafe CPlotData* CopyPlotDataBackward(CPlotData* _First, CPlotData* _Last, CPlotData* _Dest)
    {
        CPlotData* _Result = (CPlotData*)((byte*)_Dest - ((byte*)_Last - (byte*)_First) / 84 * 84);

        CPlotData* _Pstart = _Last;
        if (_First != _Last)
        {
            long _Delta = (byte*)_Dest - (byte*)_Last;
            do
            {
                _Pstart = (CPlotData*)((byte*)_Pstart - 84);
                CPlotData_Assign((CPlotData*)((byte*)_Pstart + _Delta), _Pstart);
            } while (_Pstart != _First);
        }

        return _Result;
    }

    /// <summary>
    /// A null slot counts as success, so nothing is constructed and nothing is freed. If
    /// CPlotData_CPlotData throws, _Success stays false and the finally block deletes the slot's
    /// storage before the exception propagates.
    /// </summary>
    internal static unsafe void ConstructPlotData(std.PlotDataAllocator* allocator, CPlotData* _Ptr, CPlotData* _Val)
    {
        void* _Raw = _Ptr;
        CPlotData* _Temp = _Ptr;
        bool _Success = false;
        try
        {
            if (_Ptr == null)
            {
                _Success = true;
                return;
            }

            CPlotData_CPlotData(_Ptr, _Val);

            _Success = true;
        }
        finally
        {
            if (!_Success)
            {
                delete(_Temp, _Raw);
            }
        }
    }

    /// <summary>
    /// Forwards to the handle-based lookup, using the window handle stored at offset 32 of the
    /// wrapper.
    /// </summary>
    internal static unsafe CWnd* GetDescendantWindow(CWnd* wnd, int nID, int bOnlyPerm)
    {
        return GetDescendantWindow(*(HWND__**)((byte*)wnd + 32), nID, bOnlyPerm);
    }

    internal static unsafe CRuntimeClass* MainFrame_GetBaseClass()
    {
        return FrameWndRuntimeClass();
    }

    internal static unsafe AFX_MSGMAP* MainFrame_GetMessageMap(CMainFrame* frame)
    {
        return MainFrame_MessageMap();
    }

    /// <summary>
    /// If the base frame's pre-create step fails, the function returns 0 and leaves the create
    /// structure untouched. On success it overwrites the whole style field at offset 32, replacing
    /// the base style rather than adding bits to it.
    /// </summary>
    internal static unsafe int MainFrame_PreCreateWindow(CMainFrame* frame, tagCREATESTRUCTA* cs)
    {
        if (WndPreCreateWindow((CFrameWnd*)frame, cs) == 0)
        {
            return 0;
        }

        *(int*)((byte*)cs + 32) = 13565952; // WS_OVERLAPPEDWINDOW
        return 1;
    }

    /// <summary>
    /// The status bar is embedded in the frame at offset 232, and the time is passed to it
    /// unchanged.
    /// </summary>
    internal static unsafe void MainFrame_SetStatusBarTime(CMainFrame* frame, ATL.CTime* tTime)
    {
        StatusBar_SetTime((CSeasStatusBar*)((byte*)frame + 232), tTime);
    }

    internal static unsafe void MainFrame_EmptyMethod(CMainFrame* frame)
    {
    }

    /// <summary>
    /// Fixes the destination capacity at 256 bytes, which matches the CharArray256 buffer, so
    /// callers cannot pass a different size.
    /// </summary>
    internal static unsafe int vsprintf_s(CharArray256* _Dest, sbyte* _Format, sbyte* _Args)
    {
        return vsprintf_s((sbyte*)_Dest, 256u, _Format, _Args);
    }

    /// <summary>
    /// The library path string is kept at offset 52. Offset 60 holds the loaded flag, which both
    /// CMk21DllInterface_IsLoaded and CMk21DllInterface_GetInfo read.
    /// </summary>
    internal static unsafe void CMk21DllInterface_SetLibraryPath(CMk21DllInterface* mk21, ATL.CStringT* sLibraryPath)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)mk21 + 52), sLibraryPath);
    }

    internal static unsafe int CMk21DllInterface_IsLoaded(CMk21DllInterface* mk21)
    {
        return *(int*)((byte*)mk21 + 60);
    }

    internal static unsafe void CMk21DllInterface_Unload(CMk21DllInterface* mk21)
    {
        // CMk21DllInterface_FreeLibrary runs before the flag is cleared, so the flag still reads as
        // set while it runs.
        CMk21DllInterface_FreeLibrary(mk21);
        *(int*)((byte*)mk21 + 60) = 0;
    }

    /// <summary>
    /// Returns the int at offset 64 as is, with no normalisation to 0 or 1.
    /// </summary>
    internal static unsafe int CMk21DllInterface_IsInterfaceOpen(CMk21DllInterface* mk21)
    {
        return *(int*)((byte*)mk21 + 64);
    }

    /// <summary>
    /// Releases only the string embedded at offset 4 of the error record. The rest of the record
    /// needs no cleanup here.
    /// </summary>
    internal static unsafe void MK21Error_Destroy(t_MK21Error* error)
    {
        DestroyStringHandle((ATL.CStringT*)((byte*)error + 4));
    }

    /// <summary>
    /// Only this query checks the loaded flag. When the library is not loaded it returns 2 without
    /// calling CMk21DllInterface_Command. The other wrappers below pass their codes straight
    /// through.
    /// </summary>
    internal static unsafe int CMk21DllInterface_GetInfo(CMk21DllInterface* mk21, MK21InfoRec* pMK21Info)
    {
        if (*(int*)((byte*)mk21 + 60) != 0)
        {
            return CMk21DllInterface_Command(mk21, 3u, 1u, pMK21Info);
        }
        return 2;
    }

    /// <summary>
    /// Each wrapper sends a fixed command code, a parameter and an output record to
    /// CMk21DllInterface_Command and returns that call's result unchanged.
    /// </summary>
    internal static unsafe int CMk21DllInterface_GetDriverInfo(CMk21DllInterface* mk21, MK21DriverInfoRec* pMK21DriverInfo)
    {
        return CMk21DllInterface_Command(mk21, 20u, 0u, pMK21DriverInfo);
    }

    internal static unsafe int CMk21DllInterface_GetDeviceFWInfo(CMk21DllInterface* mk21, MK21DeviceFWInfoRec* pMK21DeviceFWInfo)
    {
        return CMk21DllInterface_Command(mk21, 0x25u, 0u, pMK21DeviceFWInfo);
    }

    internal static unsafe int CMk21DllInterface_GetOperationState(CMk21DllInterface* mk21, uint* pulOperationState)
    {
        return CMk21DllInterface_Command(mk21, 9u, 0u, pulOperationState);
    }

    internal static unsafe int CMk21DllInterface_GetNumEthernetDevices(CMk21DllInterface* mk21, uint* pulNumDevices)
    {
        return CMk21DllInterface_Command(mk21, 0x20u, 0u, pulNumDevices);
    }

    /// <summary>
    /// The device index goes through as the command parameter. Valid indices presumably run below
    /// the count from CMk21DllInterface_GetNumEthernetDevices, but nothing here checks that.
    /// </summary>
    internal static unsafe int CMk21DllInterface_GetEthernetDevice(CMk21DllInterface* mk21, uint uIndex, MK21EthernetDeviceRec* pMK21EthernetDevice)
    {
        return CMk21DllInterface_Command(mk21, 0x21u, uIndex, pMK21EthernetDevice);
    }

    internal static unsafe int CMk21DllInterface_GetIPv4(CMk21DllInterface* mk21, MK21IPv4Rec* pMK21IPv4)
    {
        return CMk21DllInterface_Command(mk21, 0x1Eu, 0u, pMK21IPv4);
    }

    /// <summary>
    /// Commands that return no data pass a null output pointer.
    /// </summary>
    internal static unsafe int CMk21DllInterface_Stop(CMk21DllInterface* mk21)
    {
        return CMk21DllInterface_Command(mk21, 0xFu, 0u, null);
    }

    /// <summary>
    /// The 16-bit mode value is widened to the command parameter.
    /// </summary>
    internal static unsafe int CMk21DllInterface_SetLoadDetectMode(CMk21DllInterface* mk21, ushort uiLoadDetectMode)
    {
        return CMk21DllInterface_Command(mk21, 0x15u, uiLoadDetectMode, null);
    }

    internal static unsafe int CMk21DllInterface_GetCanisterInLauncher(CMk21DllInterface* mk21, uint ulProbeGroup, MK21CanisterInLauncherRec* pcilr)
    {
        return CMk21DllInterface_Command(mk21, 0x11u, ulProbeGroup, pcilr);
    }

    internal static unsafe int CMk21DllInterface_Launch(CMk21DllInterface* mk21)
    {
        return CMk21DllInterface_Command(mk21, 0xAu, 1u, null);
    }

    /// <summary>
    /// Returns 1 only when both the word at offset 56 and the word at offset 44 are nonzero, and 0
    /// otherwise.
    /// </summary>
    internal static unsafe int CMk21DllInterface_HasEntryPoint(CMk21DllInterface* mk21)
    {
        int result = 0;
        if (*(int*)((byte*)mk21 + 56) != 0 && *(int*)((byte*)mk21 + 44) != 0)
        {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Frees the element buffer at offset 4 and clears that pointer, then zeroes the words at
    /// offsets 12 and 8. The element count is the word at offset 8. An array with no buffer still
    /// has both words zeroed.
    /// </summary>
    internal static unsafe void XbtCardDataArray_RemoveAll(XbtCardDataArray* array)
    {
        uint hGlobalMem = (uint)*(int*)((byte*)array + 4);
        if (hGlobalMem != 0u)
        {
            delete(hGlobalMem);
            *(int*)((byte*)array + 4) = 0;
        }
        *(int*)((byte*)array + 12) = 0;
        *(int*)((byte*)array + 8) = 0;
    }

    /// <summary>
    /// Bit 0 of the archive mode word at offset 24 set means loading. When storing, the element
    /// count is written first. When loading, the count is read and the array is resized to match.
    /// The buffer pointer and count are read only after that branch, so loading fills the newly
    /// sized buffer.
    /// </summary>
    internal static unsafe void XbtCardDataArray_Serialize(XbtCardDataArray* array, CArchive* ar)
    {
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            ArchiveWriteCount(ar, (uint)*(int*)((byte*)array + 8));
        }
        else
        {
            uint count = ArchiveReadCount(ar);
            XbtCardDataArray_SetSize(array, (int)count, -1);
        }

        SerializeElements(ar, (XBTCARDDATA*)*(int*)((byte*)array + 4), *(int*)((byte*)array + 8));
    }

    /// <summary>
    /// Elements are raw 40-byte blocks, written or read as bytes. A nonzero count with a null
    /// buffer throws before any I/O, while a zero count does nothing.
    /// </summary>
    internal static unsafe void SerializeElements(CArchive* ar, XBTCARDDATA* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            uint remaining = (uint)nCount;
            XBTCARDDATA* current = pElements;
            if (remaining > 0)
            {
                do
                {
                    uint chunk;
                    // The byte size of each chunk must fit in a signed int: 53687091 × 40 =
                    // 2147483640. A count of 100 goes in one 4000-byte chunk, and a count of
                    // 60000000 goes in chunks of 53687091 and then 6312909 elements.
                    if (remaining < 53687091u) // (uint)INT_MAX / 40
                    {
                        chunk = remaining;
                    }
                    else
                    {
                        chunk = 53687091u;
                    }

                    uint byteSize = chunk * 40u;

                    ArchiveWrite(ar, current, byteSize);

                    remaining -= chunk;
                    current = (XBTCARDDATA*)((byte*)current + byteSize);
                } while (remaining > 0);
            }
        }
        else
        {
            uint remaining = (uint)nCount;
            XBTCARDDATA* current = pElements;
            if (remaining > 0)
            {
                do
                {
                    uint chunk;
                    if (remaining < 53687091u)
                    {
                        chunk = remaining;
                    }
                    else
                    {
                        chunk = 53687091u;
                    }

                    uint byteSize = chunk * 40u;

                    // A short read means the archive ended early. The function throws an archive
                    // exception instead of keeping a partly filled buffer.
                    uint actuallyRead = ArchiveRead(ar, current, byteSize);
                    if (actuallyRead != byteSize)
                    {
                        AfxThrowArchiveException(3, 0);
                    }

                    remaining -= chunk;
                    current = (XBTCARDDATA*)((byte*)current + byteSize);
                } while (remaining > 0);
            }
        }
    }

    internal static unsafe CRuntimeClass* MK21DriverInfoDlg_GetBaseClass()
    {
        return DialogRuntimeClass();
    }

    /// <summary>
    /// Each ID is first bound to its control member, then paired with the string exchanged through
    /// that control. Members are spaced 88 bytes apart: an 84-byte control followed by a 4-byte
    /// string.
    /// </summary>
    internal static unsafe void MK21DriverInfoDlg_DoDataExchange(CMK21DriverInfoDlg* dlg, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1204, (CWnd*)((byte*)dlg + 116));
        DDX_Text(pDX, 1204, (ATL.CStringT*)((byte*)dlg + 200));
        DDX_Control(pDX, 1205, (CWnd*)((byte*)dlg + 204));
        DDX_Text(pDX, 1205, (ATL.CStringT*)((byte*)dlg + 288));
        DDX_Control(pDX, 1206, (CWnd*)((byte*)dlg + 292));
        DDX_Text(pDX, 1206, (ATL.CStringT*)((byte*)dlg + 376));
        DDX_Control(pDX, 1207, (CWnd*)((byte*)dlg + 380));
        DDX_Text(pDX, 1207, (ATL.CStringT*)((byte*)dlg + 464));
        DDX_Control(pDX, 1208, (CWnd*)((byte*)dlg + 468));
        DDX_Text(pDX, 1208, (ATL.CStringT*)((byte*)dlg + 552));
    }

    /// <summary>
    /// The cursor argument is not used. The wait cursor is ended through the module state, whatever
    /// cursor object this is.
    /// </summary>
    internal static unsafe void WaitCursor_Destroy(CWaitCursor* cursor)
    {
        EndWaitCursor(*(int*)((byte*)AfxGetModuleState() + 4));
    }

    internal static unsafe CRuntimeClass* Mk21EthernetIpAddressSelectionDlg_GetBaseClass()
    {
        return DialogRuntimeClass();
    }

    /// <summary>
    /// The radio group starting at ID 1360 exchanges its selected index with the int at offset 284,
    /// which Mk21EthernetIpAddressSelectionDlg_UpdateOkButton tests. The text at offset 488 belongs
    /// to ID 1327, and the control at offset 116 (ID 1363) is the button that method enables.
    /// </summary>
    internal static unsafe void Mk21EthernetIpAddressSelectionDlg_DoDataExchange(CMk21EthernetIpAddressSelectionDlg* dlg, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1360, (CWnd*)((byte*)dlg + 200));
        DDX_Radio(pDX, 1360, (int*)((byte*)dlg + 284));
        DDX_Control(pDX, 1346, (CWnd*)((byte*)dlg + 288));
        DDX_Text(pDX, 1346, (ATL.CStringT*)((byte*)dlg + 372));
        DDX_Control(pDX, 1327, (CWnd*)((byte*)dlg + 376));
        DDX_Text(pDX, 1327, (ATL.CStringT*)((byte*)dlg + 488));
        DDX_Control(pDX, 1348, (CWnd*)((byte*)dlg + 492));
        DDX_Text(pDX, 1348, (ATL.CStringT*)((byte*)dlg + 576));
        DDX_Control(pDX, 1351, (CWnd*)((byte*)dlg + 580));
        DDX_Control(pDX, 1352, (CWnd*)((byte*)dlg + 796));
        DDX_Control(pDX, 1353, (CWnd*)((byte*)dlg + 880));
        DDX_Control(pDX, 1354, (CWnd*)((byte*)dlg + 964));
        DDX_Control(pDX, 1355, (CWnd*)((byte*)dlg + 1048));
        DDX_Control(pDX, 1356, (CWnd*)((byte*)dlg + 1132));
        DDX_Control(pDX, 1363, (CWnd*)((byte*)dlg + 116));
    }

    internal static unsafe AFX_MSGMAP* Mk21EthernetIpAddressSelectionDlg_GetMessageMap(CMk21EthernetIpAddressSelectionDlg* dlg)
    {
        return Mk21EthernetIpAddressSelectionDlg_MessageMap();
    }

    /// <summary>
    /// Reads the controls into the members first, so the radio index and edit text are current.
    /// When the radio index is anything other than 1, the button keeps its current enabled state.
    /// </summary>
    internal static unsafe void Mk21EthernetIpAddressSelectionDlg_UpdateOkButton(CMk21EthernetIpAddressSelectionDlg* dlg)
    {
        UpdateData((CWnd*)dlg, 1);

        if (*(int*)((byte*)dlg + 284) == 1)
        {
            ATL.CSimpleStringT* editCtrl = (ATL.CSimpleStringT*)((byte*)dlg + 488);

            // OK is enabled only when the edit field is not empty and IsValidIpAddress accepts its text.
            if (!IsStringEmpty(editCtrl) && IsValidIpAddress(new string(GetString(editCtrl))))
            {
                EnableWindow((CWnd*)((byte*)dlg + 116), 1);
            }
            else
            {
                EnableWindow((CWnd*)((byte*)dlg + 116), 0);
            }
        }
    }

    /// <summary>
    /// Same checked-iterator construction as the plot-point VectorBegin: the container word comes
    /// from the vector's first word and the pointer from the begin field at offset 12.
    /// </summary>
    internal static unsafe std.Element24VectorIterator* VectorBegin(std.Element24Vector* vector, std.Element24VectorIterator* iterator)
    {
        Element24* first = (Element24*)*(int*)((byte*)vector + 12);
        *(int*)iterator = 0;

        if (!((uint)first <= (uint)*(int*)((byte*)vector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)vector;
        *(int*)((byte*)iterator + 4) = (int)first;

        return iterator;
    }

    /// <summary>
    /// Builds the end iterator from the end pointer at offset 16, after checking that begin is not
    /// above end. Paired with VectorBegin, it gives a range for IteratorNotEqual loops.
    /// </summary>
    internal static unsafe std.Element24VectorIterator* VectorEnd(std.Element24Vector* vector, std.Element24VectorIterator* iterator)
    {
        Element24* end = (Element24*)*(int*)((byte*)vector + 16);
        *(int*)iterator = 0;

        if (!((uint)*(int*)((byte*)vector + 12) <= (uint)end))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)vector;
        *(int*)((byte*)iterator + 4) = (int)end;

        return iterator;
    }

    /// <summary>
    /// Both iterators must belong to the same nonzero container, or the invalid-parameter handler
    /// is called. Only then are their element pointers at offset 4 compared.
    /// </summary>
    internal static unsafe bool IteratorNotEqual(std.CheckedIterator* left, std.CheckedIterator* _Right)
    {
        int container = *(int*)left;

        if (container == 0 || container != *(int*)_Right)
        {
            _invalid_parameter_noinfo();
        }

        return *(int*)((byte*)left + 4) != *(int*)((byte*)_Right + 4);
    }

    internal static unsafe void DeleteOwned(std.PointerHolderD* owner)
    {
        delete(*(int*)owner);
    }

    internal static unsafe void DeleteOwned(std.PointerHolderE* owner)
    {
        delete(*(int*)owner);
    }

    internal static unsafe void AllocatorDeallocate(std.Mk21EthernetDeviceAllocator* allocator, MK21EthernetDeviceRec* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void AllocatorDeallocate(std.Element24Allocator* allocator, Element24* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe CRuntimeClass* ModelessMsgDlg_GetBaseClass()
    {
        return DialogRuntimeClass();
    }

    /// <summary>
    /// Exchanges the message text at offset 204 with control 1176. On every exchange it also copies
    /// the title string at offset 208 into the window caption, so a title set through
    /// ModelessMsgDlg_SetTitle appears at the next UpdateData.
    /// </summary>
    internal static unsafe void ModelessMsgDlg_DoDataExchange(CModelessMsgDlg* dlg, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1176, (CWnd*)((byte*)dlg + 120));
        DDX_Text(pDX, 1176, (ATL.CStringT*)((byte*)dlg + 204));
        SetWindowText((CWnd*)dlg, GetString((ATL.CSimpleStringT*)((byte*)dlg + 208)));
    }

    internal static unsafe AFX_MSGMAP* ModelessMsgDlg_GetMessageMap(CModelessMsgDlg* dlg)
    {
        return ModelessMsgDlg_MessageMap();
    }

    /// <summary>
    /// Replaces the stored text only. The control shows it after the next data exchange.
    /// </summary>
    internal static unsafe void ModelessMsgDlg_SetText(CModelessMsgDlg* dlg, ATL.CStringT* sText)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)dlg + 204), sText);
    }

    internal static unsafe void ModelessMsgDlg_SetTitle(CModelessMsgDlg* dlg, ATL.CStringT* sTitle)
    {
        CopyStringHandle((ATL.CStringT*)((byte*)dlg + 208), sTitle);
    }

    /// <summary>
    /// The timer ID at offset 116 is killed while the window handle at offset 32 is still valid.
    /// The window is destroyed afterwards.
    /// </summary>
    internal static unsafe void ModelessMsgDlg_Close(CModelessMsgDlg* dlg)
    {
        KillTimer(*(int*)((byte*)dlg + 32), (uint)*(int*)((byte*)dlg + 116));
        WndDestroyWindow((CWnd*)dlg);
    }

    /// <summary>
    /// The plan keeps four fields: the breach number at offset 56, the minimum and maximum
    /// temperatures at offsets 60 and 64, and the stop-at-limit flag at offset 68. Setters copy the
    /// value at the pointer without range checks.
    /// </summary>
    internal static unsafe int NoneDropPlan_GetBreachNum(CNoneDropPlan* plan)
    {
        return *(int*)((byte*)plan + 56);
    }

    internal static unsafe void NoneDropPlan_SetBreachNum(CNoneDropPlan* plan, int* iBreachNum)
    {
        *(int*)((byte*)plan + 56) = *iBreachNum;
    }

    internal static unsafe float NoneDropPlan_GetMinTemp(CNoneDropPlan* plan)
    {
        return *(float*)((byte*)plan + 60);
    }

    internal static unsafe void NoneDropPlan_SetMinTemp(CNoneDropPlan* plan, float* fMinTemp)
    {
        *(float*)((byte*)plan + 60) = *fMinTemp;
    }

    internal static unsafe float NoneDropPlan_GetMaxTemp(CNoneDropPlan* plan)
    {
        return *(float*)((byte*)plan + 64);
    }

    internal static unsafe void NoneDropPlan_SetMaxTemp(CNoneDropPlan* plan, float* fMaxTemp)
    {
        *(float*)((byte*)plan + 64) = *fMaxTemp;
    }

    internal static unsafe int NoneDropPlan_GetStopDropAtLimit(CNoneDropPlan* plan)
    {
        return *(int*)((byte*)plan + 68);
    }

    internal static unsafe void NoneDropPlan_SetStopDropAtLimit(CNoneDropPlan* plan, int* bStopDropAtLimit)
    {
        *(int*)((byte*)plan + 68) = *bStopDropAtLimit;
    }

    internal static unsafe CRuntimeClass* NoneDropPlanDlg_GetBaseClass()
    {
        return DialogRuntimeClass();
    }

    /// <summary>
    /// The three edit fields (IDs 1200–1202) are bound to strings. Check box 1170 exchanges its
    /// state with the int at offset 468, which NoneDropPlanDlg_OnStopAtLimitCheck reads.
    /// </summary>
    internal static unsafe void NoneDropPlanDlg_DoDataExchange(CNoneDropPlanDlg* dlg, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1200, (CWnd*)((byte*)dlg + 120));
        DDX_Text(pDX, 1200, (ATL.CStringT*)((byte*)dlg + 204));
        DDX_Control(pDX, 1201, (CWnd*)((byte*)dlg + 208));
        DDX_Text(pDX, 1201, (ATL.CStringT*)((byte*)dlg + 292));
        DDX_Control(pDX, 1202, (CWnd*)((byte*)dlg + 296));
        DDX_Text(pDX, 1202, (ATL.CStringT*)((byte*)dlg + 380));
        DDX_Control(pDX, 1170, (CWnd*)((byte*)dlg + 384));
        DDX_Check(pDX, 1170, (int*)((byte*)dlg + 468));
    }

    internal static unsafe void NoneDropPlanDlg_OnOK(CNoneDropPlanDlg* dlg)
    {
        UpdateData((CWnd*)dlg, 1);
        // Leaves the dialog only when NoneDropPlanDlg_IsValid returns 1; otherwise it stays open with the values
        // already read.
        if (NoneDropPlanDlg_IsValid(dlg) == 1)
        {
            // The controls are refreshed again after validation, before NoneDropPlanDlg_StorePlan runs and the dialog
            // closes.
            UpdateData((CWnd*)dlg, 1);
            NoneDropPlanDlg_StorePlan(dlg);

            DialogOnOK((CDialog*)dlg);
        }
    }

    /// <summary>
    /// Refreshes the check state from the control, then enables the three edit controls at offsets
    /// 120, 208 and 296 when it is checked and disables them when it is not.
    /// </summary>
    internal static unsafe void NoneDropPlanDlg_OnStopAtLimitCheck(CNoneDropPlanDlg* dlg)
    {
        UpdateData((CWnd*)dlg, 1);

        if (*(int*)((byte*)dlg + 468) == 0)
        {
            EnableWindow((CWnd*)((byte*)dlg + 120), 0);
            EnableWindow((CWnd*)((byte*)dlg + 208), 0);
            EnableWindow((CWnd*)((byte*)dlg + 296), 0);
        }
        else
        {
            EnableWindow((CWnd*)((byte*)dlg + 120), 1);
            EnableWindow((CWnd*)((byte*)dlg + 208), 1);
            EnableWindow((CWnd*)((byte*)dlg + 296), 1);
        }
    }

    /// <summary>
    /// A null wrapper yields a null handle. Otherwise the handle is the word at offset 4, the same
    /// field NotificationsDisplayDlg_OnInitDialog reads.
    /// </summary>
    internal static unsafe HBITMAP__* Bitmap_GetHandle(CBitmap* bitmap)
    {
        return (HBITMAP__*)(bitmap == null ? 0 : *(int*)((byte*)bitmap + 4));
    }

    /// <summary>
    /// The resource ID is cut to 16 bits before lookup, so 0x10001 would load resource 1. The
    /// result is whatever AttachGdiHandle returns for the loaded handle.
    /// </summary>
    internal static unsafe int Bitmap_LoadBitmap(CBitmap* bitmap, uint nIDResource)
    {
        ushort resId = (ushort)nIDResource;
        void* hGdiObj = (void*)LoadBitmapA(AfxFindResourceHandle(resId, 2), resId);

        return AttachGdiHandle((CGdiObject*)bitmap, hGdiObj);
    }

    /// <summary>
    /// Sends message 370 to the control's window and returns the previous handle the control gives
    /// back, cast to a bitmap handle.
    /// </summary>
    internal static unsafe HBITMAP__* Static_SetBitmap(CStatic* control, HBITMAP__* hBitmap)
    {
        return (HBITMAP__*)SendMessageA(*(int*)((byte*)control + 32), 370u, 0u, hBitmap);
    }

    internal static unsafe CRuntimeClass* NotificationsDisplayDlg_GetBaseClass()
    {
        return DialogRuntimeClass();
    }

    /// <summary>
    /// IDs whose members sit 84 bytes apart are bound as controls only. From ID 1202 onward, each
    /// ID is paired with a string. The member at offset 1724 (ID 1253) is the control whose window
    /// handle at 1756 receives the bitmap in NotificationsDisplayDlg_OnInitDialog.
    /// </summary>
    internal static unsafe void NotificationsDisplayDlg_DoDataExchange(CNotificationsDisplayDlg* dlg, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1203, (CWnd*)((byte*)dlg + 128));
        DDX_Control(pDX, 1205, (CWnd*)((byte*)dlg + 212));
        DDX_Control(pDX, 1207, (CWnd*)((byte*)dlg + 296));
        DDX_Control(pDX, 1209, (CWnd*)((byte*)dlg + 380));
        DDX_Control(pDX, 1211, (CWnd*)((byte*)dlg + 464));
        DDX_Control(pDX, 1213, (CWnd*)((byte*)dlg + 548));
        DDX_Control(pDX, 1221, (CWnd*)((byte*)dlg + 632));
        DDX_Control(pDX, 1224, (CWnd*)((byte*)dlg + 716));
        DDX_Control(pDX, 1230, (CWnd*)((byte*)dlg + 800));
        DDX_Control(pDX, 1226, (CWnd*)((byte*)dlg + 884));
        DDX_Control(pDX, 1232, (CWnd*)((byte*)dlg + 968));
        DDX_Control(pDX, 1235, (CWnd*)((byte*)dlg + 1052));
        DDX_Control(pDX, 1238, (CWnd*)((byte*)dlg + 1136));
        DDX_Control(pDX, 1241, (CWnd*)((byte*)dlg + 1220));
        DDX_Control(pDX, 1244, (CWnd*)((byte*)dlg + 1304));
        DDX_Control(pDX, 1247, (CWnd*)((byte*)dlg + 1388));
        DDX_Control(pDX, 1250, (CWnd*)((byte*)dlg + 1472));
        DDX_Control(pDX, 1254, (CWnd*)((byte*)dlg + 1556));
        DDX_Control(pDX, 1257, (CWnd*)((byte*)dlg + 1640));
        DDX_Control(pDX, 1253, (CWnd*)((byte*)dlg + 1724));
        DDX_Control(pDX, 1202, (CWnd*)((byte*)dlg + 1848));
        DDX_Text(pDX, 1202, (ATL.CStringT*)((byte*)dlg + 1932));
        DDX_Control(pDX, 1204, (CWnd*)((byte*)dlg + 1936));
        DDX_Text(pDX, 1204, (ATL.CStringT*)((byte*)dlg + 2020));
        DDX_Control(pDX, 1206, (CWnd*)((byte*)dlg + 2024));
        DDX_Text(pDX, 1206, (ATL.CStringT*)((byte*)dlg + 2108));
        DDX_Control(pDX, 1208, (CWnd*)((byte*)dlg + 2112));
        DDX_Text(pDX, 1208, (ATL.CStringT*)((byte*)dlg + 2196));
        DDX_Control(pDX, 1210, (CWnd*)((byte*)dlg + 2200));
        DDX_Text(pDX, 1210, (ATL.CStringT*)((byte*)dlg + 2284));
        DDX_Control(pDX, 1212, (CWnd*)((byte*)dlg + 2288));
        DDX_Text(pDX, 1212, (ATL.CStringT*)((byte*)dlg + 2372));
        DDX_Control(pDX, 1218, (CWnd*)((byte*)dlg + 2376));
        DDX_Text(pDX, 1218, (ATL.CStringT*)((byte*)dlg + 2460));
        DDX_Control(pDX, 1223, (CWnd*)((byte*)dlg + 2464));
        DDX_Text(pDX, 1223, (ATL.CStringT*)((byte*)dlg + 2548));
        DDX_Control(pDX, 1229, (CWnd*)((byte*)dlg + 2552));
        DDX_Text(pDX, 1229, (ATL.CStringT*)((byte*)dlg + 2636));
        DDX_Control(pDX, 1227, (CWnd*)((byte*)dlg + 2640));
        DDX_Text(pDX, 1227, (ATL.CStringT*)((byte*)dlg + 2724));
        DDX_Control(pDX, 1233, (CWnd*)((byte*)dlg + 2728));
        DDX_Text(pDX, 1233, (ATL.CStringT*)((byte*)dlg + 2812));
        DDX_Control(pDX, 1236, (CWnd*)((byte*)dlg + 2816));
        DDX_Text(pDX, 1236, (ATL.CStringT*)((byte*)dlg + 2900));
        DDX_Control(pDX, 1239, (CWnd*)((byte*)dlg + 2904));
        DDX_Text(pDX, 1239, (ATL.CStringT*)((byte*)dlg + 2988));
        DDX_Control(pDX, 1242, (CWnd*)((byte*)dlg + 2992));
        DDX_Text(pDX, 1242, (ATL.CStringT*)((byte*)dlg + 3076));
        DDX_Control(pDX, 1245, (CWnd*)((byte*)dlg + 3080));
        DDX_Text(pDX, 1245, (ATL.CStringT*)((byte*)dlg + 3164));
        DDX_Control(pDX, 1248, (CWnd*)((byte*)dlg + 3168));
        DDX_Text(pDX, 1248, (ATL.CStringT*)((byte*)dlg + 3252));
        DDX_Control(pDX, 1251, (CWnd*)((byte*)dlg + 3256));
        DDX_Text(pDX, 1251, (ATL.CStringT*)((byte*)dlg + 3340));
        DDX_Control(pDX, 1255, (CWnd*)((byte*)dlg + 3344));
        DDX_Text(pDX, 1255, (ATL.CStringT*)((byte*)dlg + 3428));
        DDX_Control(pDX, 1258, (CWnd*)((byte*)dlg + 3432));
        DDX_Text(pDX, 1258, (ATL.CStringT*)((byte*)dlg + 3516));
        DDX_Control(pDX, 1355, (CWnd*)((byte*)dlg + 3520));
    }

    internal static unsafe AFX_MSGMAP* NotificationsDisplayDlg_GetMessageMap(CNotificationsDisplayDlg* dlg)
    {
        return NotificationsDisplayDlg_MessageMap();
    }

    /// <summary>
    /// The base dialog initialisation runs first, so the controls are bound before
    /// NotificationsDisplayDlg_UpdateControlsFirst uses them. Five bitmaps are then loaded into
    /// members at offsets 1808–1840, 8 bytes apart.
    /// </summary>
    internal static unsafe int NotificationsDisplayDlg_OnInitDialog(CNotificationsDisplayDlg* dlg)
    {
        DialogOnInitDialog((CDialog*)dlg);
        NotificationsDisplayDlg_UpdateControlsFirst(dlg);

        AttachGdiHandle((CGdiObject*)((byte*)dlg + 1824), (void*)LoadBitmapA(AfxFindResourceHandle(316, 2), 316));
        AttachGdiHandle((CGdiObject*)((byte*)dlg + 1816), (void*)LoadBitmapA(AfxFindResourceHandle(315, 2), 315));
        AttachGdiHandle((CGdiObject*)((byte*)dlg + 1808), (void*)LoadBitmapA(AfxFindResourceHandle(314, 2), 314));

        CBitmap* shownBitmap = (CBitmap*)((byte*)dlg + 1832);
        AttachGdiHandle((CGdiObject*)shownBitmap, (void*)LoadBitmapA(AfxFindResourceHandle(325, 2), 325));
        AttachGdiHandle((CGdiObject*)((byte*)dlg + 1840), (void*)LoadBitmapA(AfxFindResourceHandle(366, 2), 366));

        // The null check follows the same rule as Bitmap_GetHandle.
        void* hShown = shownBitmap == null ? null : (void*)*(int*)((byte*)shownBitmap + 4);
        // Gives control 1253, at offset 1724 with its handle at 1756, the bitmap loaded from
        // resource 325, using the same message as Static_SetBitmap.
        SendMessageA(*(int*)((byte*)dlg + 1756), 370u, 0u, hShown);

        // NotificationsDisplayDlg_UpdateControlsSecond runs only after the bitmaps are loaded. The
        // return value of 1 leaves focus placement to Windows.
        NotificationsDisplayDlg_UpdateControlsSecond(dlg);

        return 1;
    }

    internal static unsafe void NotificationsDisplayDlg_EmptyMethod(CNotificationsDisplayDlg* dlg)
    {
    }

    internal static unsafe CRuntimeClass* NotificationsSetupDlg_GetBaseClass()
    {
        return DialogRuntimeClass();
    }
}
