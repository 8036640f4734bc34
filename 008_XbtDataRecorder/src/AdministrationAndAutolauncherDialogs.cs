using System;

internal partial class Module1 {
    internal static void CheckError(int hr) {
        // 0x8007000E is E_OUTOFMEMORY, so an out-of-memory HRESULT raises the MFC memory exception
        // instead of a generic OLE exception.
        if (hr == unchecked((int)0x8007000E)) {
            AfxThrowMemoryException();
        }
        // Every other code goes here, S_OK included, so call this only after a failure has been
        // seen.
        AfxThrowOleException(hr);
    }
    internal static unsafe void Serialize(CObject* b, CArchive* ar) {
    }
    internal static unsafe void FreeMemory(void* p) {
        delete(p);
    }
    internal static unsafe void* AllocateMemory(uint nSize) => @new(nSize);
    internal static unsafe void AssertValid(CObject* b) {
    }
    internal static unsafe void Dump(CObject* b, CDumpContext* dc) {
    }
    internal static unsafe void DoDataExchange(CWnd* b, CDataExchange* pDX) {
    }
    internal static unsafe void BeginModalState(CWnd* b) {
        // Disables the window at this handle so it takes no input while another window runs
        // modally; EndModalState must re-enable it.
        EnableWindow(*(HWND__**)((sbyte*)b + 32), 0);
    }
    internal static unsafe void EndModalState(CWnd* b) {
        EnableWindow(*(HWND__**)((sbyte*)b + 32), 1);
    }
    internal static unsafe int CreateFromTemplateId(CDialog* b, uint nIDTemplate, CWnd* pParentWnd) => DialogCreate(b, (sbyte*)(ushort)nIDTemplate, pParentWnd);
    internal static unsafe sbyte* What(std.logic_error* b) => GetStdStringChars(&b->_Mywhat);
    internal static unsafe int InsertItem(CListCtrl* b, int nItem, sbyte* lpszItem) => ListInsertItem(b, 1u, nItem, lpszItem, 0u, 0u, 0, 0);
    /// <summary>
    /// 4123 is LVM_INSERTCOLUMNA; the result is the new column index, or -1 when the insert fails.
    /// </summary>
    internal static unsafe int InsertColumn(CListCtrl* b, int nCol, tagLVCOLUMNA* pColumn) => SendMessageA(*(HWND__**)((sbyte*)b + 32), 4123u, (nuint)nCol, pColumn);
    internal static unsafe CXbtDataRecorderDoc* GetDocument(CXbtDataRecorderView* b) => *(CXbtDataRecorderDoc**)((sbyte*)b + 84);
    internal static unsafe CRuntimeClass* GetAddDropNotesDlgBaseClass() => DialogRuntimeClass();
    internal static unsafe void DoDataExchange(CAddDropNotesDlg* b, CDataExchange* pDX) {
        DDX_Control(pDX, 1088, &b->mEditNotes);
        DDX_Text(pDX, 1088, &b->mstrNotes);
        DDX_Control(pDX, 1367, &b->mEditWaitLabel);
        DDX_Control(pDX, 1368, &b->mEditWait);
    }
    internal static unsafe AFX_MSGMAP* GetMessageMap(CAddDropNotesDlg* b) => AddDropNotesDlg_MessageMap();
    internal static unsafe void SetWaitCount(CAddDropNotesDlg* b, int iWaitCount) {
        b->miWaitCount = iWaitCount;
    }
    internal static unsafe void ResetElapsedWaitCount(CAddDropNotesDlg* b) {
        b->miElapsedWaitCount = 0;
    }
    internal static unsafe void OnDestroy(CAddDropNotesDlg* b) {
        // The timer must be killed before the window is destroyed, or WM_TIMER could arrive for a
        // dialog that is gone.
        KillTimer(b->_hWnd, (nuint)b->miTimerID);
        WindowDefault((CWnd*)b);
    }
    internal static unsafe void OnClearNotes(CAddDropNotesDlg* b) {
        // Empties the notes string, then pushes it back to the controls (save flag 0) so the edit
        // box clears too.
        EmptyString((ATL.CSimpleStringT*)&b->mstrNotes);
        UpdateData((CWnd*)b, 0);
    }
    internal static unsafe int PreTranslateMessage(CAddDropNotesDlg* b, tagMSG* pMsg) {
        // 256 is WM_KEYDOWN and 13 is VK_RETURN. Enter only reaches the dialog when the OK button
        // has focus, so Enter in the notes box cannot close the dialog.
        if (pMsg->message == 256 && pMsg->wParam == 13) {
            var c = &b->mButtonOk;
            HWND__* p = c == null ? null : ((CWnd*)c)->_hWnd;
            if ((HWND__*)pMsg->hwnd != p) {
                // Returning 0 lets the key go on to the focused control as normal input instead of
                // being consumed here.
                return 0;
            }
        }
        return DialogPreTranslateMessage((CDialog*)b, pMsg);
    }
    internal static unsafe void Release(std.ct* b) {
        delete(b->_Ptr);
    }
    internal static unsafe void Release(std.cv* b) {
        delete(b->_Ptr);
    }
    internal static unsafe std.StringVectorIterator* Begin(std.StringVector* b, std.StringVectorIterator* c) {
        var p = b->_Myfirst;
        c->_Mycont = null;
        // Checked iterator setup: a first pointer past last means the vector is corrupt, so it
        // fails through the invalid-parameter handler.
        if (!(p <= b->_Mylast)) {
            _invalid_parameter_noinfo();
        }
        // The container proxy is attached only after the range check passes; on failure the
        // iterator stays unbound.
        c->_Mycont = b->_Myproxy;
        c->_Ptr = p;
        return c;
    }
    internal static unsafe std.StringVectorIterator* End(std.StringVector* b, std.StringVectorIterator* c) {
        var p = b->_Mylast;
        c->_Mycont = null;
        if (!(b->_Myfirst <= p)) {
            _invalid_parameter_noinfo();
        }
        c->_Mycont = b->_Myproxy;
        c->_Ptr = p;
        return c;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AllocateStorage(std.StringVector* b, uint _Capacity) {
        // All three pointers are cleared first, so the vector is validly empty even when the
        // request is zero or the length check throws.
        b->_Myfirst = null;
        b->_Mylast = null;
        b->_Myend = null;
        // A zero capacity allocates nothing and reports false; callers must treat false as
        // "nothing allocated", not as an error.
        if (_Capacity == 0) {
            return false;
        }
        // Requests above this count go to the length-error path before any allocation is
        // attempted.
        if (_Capacity > 153391689) {
            ThrowVectorTooLong();
        }
        var p = AllocatorAllocate(&b->_Alval, _Capacity);
        b->_Myfirst = p;
        b->_Mylast = p;
        // Capacity end is set while last equals first: storage is reserved but holds no elements
        // yet.
        b->_Myend = p + (int)_Capacity;
        return true;
    }
    internal static unsafe void ReleaseStorage(std.StringVector* b) {
        std.basic_string* endPtr, cur;
        var p = b->_Myfirst;
        // A null first pointer means nothing was allocated, so no element is destroyed or freed.
        if (p != null) {
            endPtr = b->_Mylast;
            cur = p;
            if (cur != endPtr) {
                // Each element in [first, last) is destroyed before the block is freed; slots past
                // last were never built and are skipped.
                do {
                    DestroyElement(cur);
                    cur++;
                } while (cur != endPtr);
            }
            delete(b->_Myfirst);
        }
        // Pointers are reset after the free so a second release, or a destructor run later, sees
        // an empty vector.
        b->_Myfirst = null;
        b->_Mylast = null;
        b->_Myend = null;
    }
    internal static unsafe std.SectionVectorIterator* Begin(std.SectionVector* b, std.SectionVectorIterator* c) {
        var p = b->_Myfirst;
        c->_Mycont = null;
        if (!(p <= b->_Mylast)) {
            _invalid_parameter_noinfo();
        }
        c->_Mycont = b->_Myproxy;
        c->_Ptr = p;
        return c;
    }
    internal static unsafe std.SectionVectorIterator* End(std.SectionVector* b, std.SectionVectorIterator* c) {
        var p = b->_Mylast;
        c->_Mycont = null;
        if (!(b->_Myfirst <= p)) {
            _invalid_parameter_noinfo();
        }
        c->_Mycont = b->_Myproxy;
        c->_Ptr = p;
        return c;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AllocateStorage(std.SectionVector* b, uint _Capacity) {
        b->_Myfirst = null;
        b->_Mylast = null;
        b->_Myend = null;
        if (_Capacity == 0) {
            return false;
        }
        // Same pattern as the other AllocateStorage, with a lower limit for the section element
        // type.
        if (_Capacity > 59652323) {
            ThrowVectorTooLong();
        }
        var p = AllocatorAllocate(&b->_Alval, _Capacity);
        b->_Myfirst = p;
        b->_Mylast = p;
        b->_Myend = p + (int)_Capacity;
        return true;
    }
    internal static unsafe void ReleaseStorage(std.SectionVector* b) {
        CIniFile.section* endPtr, cur;
        var p = b->_Myfirst;
        if (p != null) {
            endPtr = b->_Mylast;
            cur = p;
            if (cur != endPtr) {
                do {
                    DestroySection(cur);
                    cur++;
                } while (cur != endPtr);
            }
            delete(b->_Myfirst);
        }
        b->_Myfirst = null;
        b->_Mylast = null;
        b->_Myend = null;
    }
    internal static unsafe void DestroyRange(std.StringVector* b, std.basic_string* _First, std.basic_string* _Last) {
        var p = _First;
        if (p != _Last) {
            do {
                DestroyElement(p);
                p++;
            } while (p != _Last);
        }
    }
    internal static unsafe void Deallocate(std.StringAllocator* b, std.basic_string* _Ptr, uint __unnamed001) {
        delete(_Ptr);
    }
    internal static unsafe void DestroyRange(std.SectionVector* b, CIniFile.section* _First, CIniFile.section* _Last) {
        var p = _First;
        if (p != _Last) {
            do {
                DestroySection(p);
                p++;
            } while (p != _Last);
        }
    }
    internal static unsafe void Deallocate(std.SectionAllocator* b, CIniFile.section* _Ptr, uint __unnamed001) {
        delete(_Ptr);
    }
    internal static unsafe void Construct(std.StringAllocator* b, std.basic_string* _Ptr, std.basic_string* _Val) {
        std.basic_string* _Pnode;
        void* _Ptr_container = _Ptr;
        _Pnode = _Ptr;
        // The flag records whether construction finished; if it throws, the finally block releases
        // the storage so it does not leak.
        var flag = false;
        try {
            if (_Ptr != null) {
                ConstructStdString(_Ptr, _Val);
            }
            flag = true;
        } finally {
            if (!flag) {
                // Runs only when construction threw before the flag was set.
                delete(_Pnode, _Ptr_container);
            }
        }
    }
    internal static unsafe ATL.CTime* ConstructTime(ATL.CTime* b) {
        b->m_time = 0;
        return b;
    }
    internal static unsafe int Width(CRect* b) => b->_right - b->_left;
    internal static unsafe int Height(CRect* b) => b->_bottom - b->_top;
    internal static unsafe void Update(CWnd* b) {
        UpdateWindow(b->_hWnd);
    }
    internal static unsafe void Invalidate(CWnd* b, int bErase) {
        InvalidateRect(b->_hWnd, null, bErase);
    }
    internal static unsafe CRuntimeClass* GetAdministrationDlgBaseClass() => DialogRuntimeClass();
    internal static unsafe void DoDataExchange(CAdministrationDlg* b, CDataExchange* pDX) {
        DDX_Control(pDX, 1019, &b->mEditTurbulenceDelayTime);
        DDX_Text(pDX, 1019, &b->mstrTurbulenceDelayTime);
        // The turbulence delay time field accepts at most 4 characters; the abort time and
        // salinity fields allow 7.
        DDV_MaxChars(pDX, &b->mstrTurbulenceDelayTime, 4);
        DDX_Control(pDX, 1005, &b->mEditStandardIdleDataAbortTime);
        DDX_Text(pDX, 1005, &b->mstrStandardIdleDataAbortTime);
        DDV_MaxChars(pDX, &b->mstrStandardIdleDataAbortTime, 7);
        DDX_Control(pDX, 1021, &b->mEditTurbulenceIdleDataAbortTime);
        DDX_Text(pDX, 1021, &b->mstrTurbulenceIdleDataAbortTime);
        DDX_Control(pDX, 1020, &b->mEditTurbulenceDataAbortTime);
        DDX_Control(pDX, 1023, &b->mEditTurbulencePostCastDelayTime);
        DDX_Control(pDX, 1004, &b->mEditStandardIdleDataAbortDepth);
        DDX_Text(pDX, 1004, &b->mstrStandardIdleDataAbortDepth);
        DDX_Control(pDX, 1006, &b->mEditAccelerationPrecursorDataAbortDepth);
        DDX_Text(pDX, 1006, &b->mstrAccelerationPrecursorDataAbortDepth);
        DDX_Control(pDX, 1007, &b->mEditStandardIdleDataAbortSalinity);
        DDX_Text(pDX, 1007, &b->mstrStandardIdleDataAbortSalinity);
        DDV_MaxChars(pDX, &b->mstrStandardIdleDataAbortSalinity, 7);
        DDX_Control(pDX, 1056, &b->mCheckManualLaunch);
        DDX_Check(pDX, 1056, &b->miManualLaunch);
        DDX_Control(pDX, 1008, &b->mEditAccelerationPrecursorDataAbortSalinity);
        DDX_Text(pDX, 1008, &b->mstrAccelerationPrecursorDataAbortSalinity);
        DDV_MaxChars(pDX, &b->mstrAccelerationPrecursorDataAbortSalinity, 7);
        DDX_Control(pDX, 1012, &b->mEditAutolauncherModemNumber);
        DDX_Text(pDX, 1012, &b->mstrAutolauncherModemNumber);
    }
    internal static unsafe AFX_MSGMAP* GetMessageMap(CAdministrationDlg* b) => AdministrationDlg_MessageMap();
    internal static unsafe int OnInitDialog(CAdministrationDlg* b) {
        DialogOnInitDialog((CDialog*)b);
        AdministrationDlg_ShowUnboundValues(b);
        AdministrationDlg_EnableModemNumber(b);
        // The standard idle abort time box is read-only when this check returns 0 and editable
        // otherwise.
        if (AdministrationDlg_CanEditIdleAbortTime(b) == 0) {
            EnableWindow(&b->mEditStandardIdleDataAbortTime, 0);
        } else {
            EnableWindow(&b->mEditStandardIdleDataAbortTime, 1);
        }
        return 1;
    }
    internal static unsafe void OnManualLaunchChanged(CAdministrationDlg* b) {
        UpdateData((CWnd*)b, 1);
        // Control 1039 is repainted at once so it reflects the new manual-launch state without
        // waiting for a later paint.
        InvalidateRect(GetDlgItemWnd((CWnd*)b, 1039)->_hWnd, null, 1);
        UpdateWindow(GetDlgItemWnd((CWnd*)b, 1039)->_hWnd);
        // Turning manual launch off clears the modem number, then writes the empty value back to
        // the dialog.
        if (b->miManualLaunch == 0) {
            EmptyString((ATL.CSimpleStringT*)&b->mstrAutolauncherModemNumber);
            UpdateData((CWnd*)b, 0);
        }
    }
    internal static unsafe int OnCreate(CAdministrationDlg* b, tagCREATESTRUCTA* lpCreateStruct) {
        // -1 from the base OnCreate aborts window creation, so the extra setup after it runs only
        // for a window that was created.
        if (WindowDefault((CWnd*)b) == -1)
            return -1;
        AdministrationDlg_LoadValues(b);
        return 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreNotEqual(ATL.CStringT* str1, ATL.CStringT* str2) {
        bool result;
        // A compare result of 0 means equal; any other value, either sign, counts as not equal.
        if (CompareStrings(str1, GetString((ATL.CSimpleStringT*)str2)) == 0)
            result = false;
        else
            result = true;
        return result;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreNotEqual(ATL.CStringT* str1, sbyte* psz2) {
        bool result;
        if (CompareStrings(str1, psz2) == 0)
            result = false;
        else
            result = true;
        return result;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(GcRootStringSlot* b) {
        // The field holds a GCHandle stored as an integer. Freeing it and then zeroing the field
        // keeps GetString and a second free from using a stale handle.
        var pinnedHandle = (System.Runtime.InteropServices.GCHandle)new IntPtr(b->str);
        pinnedHandle.Free();
        b->str = 0;
    }
    internal static unsafe string GetString(GcRootStringSlot* b) {
        var pinnedHandle = (System.Runtime.InteropServices.GCHandle)new IntPtr(b->str);
        return (string)pinnedHandle.Target;
    }
    internal static unsafe float GetMaxDisplacement(CAdvancedConfig* b) => b->mfMaxDisplacement;
    internal static unsafe void SetMaxDisplacement(CAdvancedConfig* b, float* fMaxDisplacement) {
        b->mfMaxDisplacement = *fMaxDisplacement;
    }
    internal static unsafe float GetMaxRMSDisplacement(CAdvancedConfig* b) => b->mfMaxRMSDisplacement;
    internal static unsafe void SetMaxRMSDisplacement(CAdvancedConfig* b, float* fMaxRMSDisplacement) {
        b->mfMaxRMSDisplacement = *fMaxRMSDisplacement;
    }
    internal static unsafe float GetMinDtDz(CAdvancedConfig* b) => b->mfMinDtDz;
    internal static unsafe void SetMinDtDz(CAdvancedConfig* b, float* fMinDtDz) {
        b->mfMinDtDz = *fMinDtDz;
    }
    internal static unsafe float GetMinDtDzDispTest(CAdvancedConfig* b) => b->mfMinDtDzDispTest;
    internal static unsafe void SetMinDtDzDispTest(CAdvancedConfig* b, float* fMinDtDzDispTest) {
        b->mfMinDtDzDispTest = *fMinDtDzDispTest;
    }
    internal static unsafe float GetMaxDelt(CAdvancedConfig* b) => b->mfMaxDelt;
    internal static unsafe void SetMaxDelt(CAdvancedConfig* b, float* fMaxDelt) {
        b->mfMaxDelt = *fMaxDelt;
    }
    internal static unsafe float GetMax700mDelt(CAdvancedConfig* b) => b->mfMax700mDelt;
    internal static unsafe void SetMax700mDelt(CAdvancedConfig* b, float* fMax700mDelt) {
        b->mfMax700mDelt = *fMax700mDelt;
    }
    internal static unsafe float GetMaxDepth(CAdvancedConfig* b) => b->mfMaxDepth;
    internal static unsafe void SetMaxDepth(CAdvancedConfig* b, float* fMaxDepth) {
        b->mfMaxDepth = *fMaxDepth;
    }
    internal static unsafe ATL.CTimeSpan* ConstructTimeSpan(ATL.CTimeSpan* b, long time) {
        b->m_timeSpan = time;
        return b;
    }
    internal static unsafe int GetHours(ATL.CTimeSpan* b) {
        var timeSpan = b->m_timeSpan;
        // Hours within the day: subtracting whole days times 24 leaves 0-23. With 93784 s, 26 -
        // 1*24 = 2.
        return (int)(timeSpan / 3600L - timeSpan / 86400L * 24L);
    }
    internal static unsafe int GetMinutes(ATL.CTimeSpan* b) {
        var timeSpan = b->m_timeSpan;
        // Minutes within the hour, 0-59. With 93784 s, 1563 - 26*60 = 3.
        return (int)(timeSpan / 60L - timeSpan / 3600L * 60L);
    }
    internal static unsafe long GetTimeSpan(ATL.CTimeSpan* b) => b->m_timeSpan;
    internal static unsafe int Add(CStringArray* b, ATL.CStringT* newElement) {
        // The element is appended at the old size, so the index returned is where it landed.
        var index = b->m_nSize;
        SetAtGrow(b, index, newElement);
        return index;
    }
    internal static unsafe void SetFont(CWnd* b, CFont* pFont, int bRedraw) {
        void* tmpObj;
        // A null font sends a null handle, which makes WM_SETFONT (48) use the system font.
        if (pFont == null)
            tmpObj = null;
        else
            tmpObj = pFont->m_hObject;
        // bRedraw nonzero repaints the control right away.
        SendMessageA(b->_hWnd, 48u, (nuint)tmpObj, bRedraw);
    }
    /// <summary>
    /// CB_GETCURSEL returns CB_ERR (-1) when nothing is selected.
    /// </summary>
    internal static unsafe int GetCurSel(CComboBox* b) => SendMessageA(b->_hWnd, 327u, 0u, 0);
    internal static unsafe int AddString(CComboBox* b, sbyte* lpszString) => SendMessageA(b->_hWnd, 323u, 0u, lpszString);
    internal static unsafe CRuntimeClass* GetIxvedorDiagnosticDlgBaseClass() => DialogRuntimeClass();
    internal static unsafe void DoDataExchange(CIxvedorAutolauncherDiagnosticDlg* b, CDataExchange* pDX) {
        DDX_Control(pDX, 1127, &b->mEditStatus);
        DDX_Text(pDX, 1127, &b->mstrStatus);
        DDX_Control(pDX, 1131, &b->mEditOpenType);
        DDX_Text(pDX, 1131, &b->mstrOpenType);
        DDX_Control(pDX, 1134, &b->mEditOpenResponseSource);
        DDX_Text(pDX, 1134, &b->mstrOpenResponseSource);
        DDX_Control(pDX, 1139, &b->mEditCloseResponseSource);
        DDX_Text(pDX, 1139, &b->mstrCloseResponseSource);
        DDX_Control(pDX, 1136, &b->mEditCloseType);
        DDX_Control(pDX, 1129, &b->mEditOpenResponse);
        DDX_Control(pDX, 1138, &b->mEditCloseResponse);
        DDX_Control(pDX, 1122, &b->mComboTestNames);
        DDX_Control(pDX, 1123, &b->mButtonExecute);
        DDX_Control(pDX, 2, &b->mButtonClose);
    }
    internal static unsafe AFX_MSGMAP* GetMessageMap(CIxvedorAutolauncherDiagnosticDlg* b) => IxvedorDiagnosticDlg_MessageMap();
    internal static unsafe void OnExecute(CIxvedorAutolauncherDiagnosticDlg* b) {
        // Controls are read into members (save flag 1) before the selection is used.
        UpdateData((CWnd*)b, 1);
        var currentIndex = SendMessageA(b->mComboTestNames._hWnd, 327u, 0u, 0);
        // The selection has to be a real index and below the method count; otherwise the button
        // does nothing.
        if (currentIndex >= 0 && currentIndex < b->miNumMethods) {
            // A second bound against the list's actual length: if the count and the list disagree,
            // it throws instead of reading past the list.
            if (currentIndex < (b->methodList._Mylast - b->methodList._Myfirst) / 4) {
                CopyStringHandle(&b->mstrStatus, *(int*)(b->methodList._Myfirst + currentIndex * 4));
                UpdateData((CWnd*)b, 0);
                // Read-only is set on the open-response box after the status is shown.
                EnableWindow(&b->mEditOpenResponse, 1);
            } else {
                AfxThrowInvalidArgException();
            }
        }
    }
    internal static unsafe void OnStatusChanged(CIxvedorAutolauncherDiagnosticDlg* b) {
        UpdateData((CWnd*)b, 1);
        // The open-response box is read-only only when this status check is true, and editable
        // otherwise.
        if (IsStringEmpty((ATL.CSimpleStringT*)&b->mstrStatus)) {
            EnableWindow(&b->mEditOpenResponse, 0);
        } else {
            EnableWindow(&b->mEditOpenResponse, 1);
        }
    }
    internal static unsafe void FocusOpenResponse(CIxvedorAutolauncherDiagnosticDlg* b) {
        var wnd = GetDlgItemWnd((CWnd*)b, 1129);
        // 0x28 is WM_NEXTDLGCTL. With lParam 1, wParam is a control handle, so focus moves to
        // control 1129 through the dialog's own focus logic.
        SendMessageA(((CWnd*)b)->_hWnd, 0x0028, (uint)wnd->_hWnd, 1);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreEqual(ATL.CStringT* str1, sbyte* psz2) => CompareStrings(str1, psz2) == 0;
    internal static unsafe uint Count(std.bu* b) => (uint)(b->_Mylast - b->_Myfirst) / 44;
    /// <summary>
    /// CB_SELECTSTRING searches after nStartAfter (-1 searches the whole list) and returns the
    /// matched index, or CB_ERR.
    /// </summary>
    internal static unsafe int SelectString(CComboBox* b, int nStartAfter, sbyte* lpszString) => SendMessageA(b->_hWnd, 333u, (uint)nStartAfter, lpszString);
    internal static unsafe CRuntimeClass* GetManualLaunchDlgBaseClass() => DialogRuntimeClass();
    internal static unsafe void DoDataExchange(CAutolauncherManualLaunchDlg* b, CDataExchange* pDX) {
        DDX_Control(pDX, 1171, &b->mEditAutolauncherModemNumber);
        DDX_Text(pDX, 1171, &b->mstrAutolauncherModemNumber);
        DDX_Check(pDX, 1170, &b->miDumpDataInFileCount);
    }
    /// <summary>
    /// atoi returns 0 for an empty or non-numeric entry, so 0 cannot be told apart from a bad
    /// entry.
    /// </summary>
    internal static unsafe int GetAutolauncherModemNumber(CAutolauncherManualLaunchDlg* b) => atoi(GetString((ATL.CSimpleStringT*)&b->mstrAutolauncherModemNumber));
    internal static unsafe uint GetUserErrorCount(CXbtAutolauncher* b) {
        var pAOM_RESULTS = b->mLaunchParams.mpOpenResults;
        return (uint)(pAOM_RESULTS->userErrors._Mylast - pAOM_RESULTS->userErrors._Myfirst) / 44;
    }
    internal static unsafe CRuntimeClass* GetProbeResistancesDlgBaseClass() => DialogRuntimeClass();
    internal static unsafe void DoDataExchange(CAutoLauncherProbeResistancesDlg* b, CDataExchange* pDX) {
        DDX_Control(pDX, 1098, &b->mEditProbe1Section1);
        DDX_Text(pDX, 1098, &b->mstrProbe1Section1);
        DDX_Control(pDX, 1099, &b->mEditProbe1Section2);
        DDX_Text(pDX, 1099, &b->mstrProbe1Section2);
        DDX_Control(pDX, 1100, &b->mEditProbe1Section3);
        DDX_Text(pDX, 1100, &b->mstrProbe1Section3);
        DDX_Control(pDX, 1101, &b->mEditProbe1Section4);
        DDX_Text(pDX, 1101, &b->mstrProbe1Section4);
        DDX_Control(pDX, 1102, &b->mEditProbe2Section1);
        DDX_Text(pDX, 1102, &b->mstrProbe2Section1);
        DDX_Control(pDX, 1103, &b->mEditProbe2Section2);
        DDX_Text(pDX, 1103, &b->mstrProbe2Section2);
        DDX_Control(pDX, 1104, &b->mEditProbe2Section3);
        DDX_Text(pDX, 1104, &b->mstrProbe2Section3);
        DDX_Control(pDX, 1105, &b->mEditProbe2Section4);
        DDX_Text(pDX, 1105, &b->mstrProbe2Section4);
        DDX_Control(pDX, 1240, &b->mEditProbe3Section1);
        DDX_Text(pDX, 1240, &b->mstrProbe3Section1);
        DDX_Control(pDX, 1244, &b->mEditProbe3Section2);
        DDX_Text(pDX, 1244, &b->mstrProbe3Section2);
        DDX_Control(pDX, 1245, &b->mEditProbe3Section3);
        DDX_Text(pDX, 1245, &b->mstrProbe3Section3);
        DDX_Control(pDX, 1246, &b->mEditProbe3Section4);
        DDX_Text(pDX, 1246, &b->mstrProbe3Section4);
        DDX_Control(pDX, 1247, &b->mEditProbe4Section1);
        DDX_Text(pDX, 1247, &b->mstrProbe4Section1);
        DDX_Control(pDX, 1248, &b->mEditProbe4Section2);
        DDX_Text(pDX, 1248, &b->mstrProbe4Section2);
        DDX_Control(pDX, 1249, &b->mEditProbe4Section3);
        DDX_Text(pDX, 1249, &b->mstrProbe4Section3);
        DDX_Control(pDX, 1250, &b->mEditProbe4Section4);
        DDX_Text(pDX, 1250, &b->mstrProbe4Section4);
    }
    internal static unsafe CWaitCursor* ConstructWaitCursor(CWaitCursor* b) {
        // The wait cursor is turned on through the current application object; it stays until it
        // is restored.
        BeginWaitCursor(*(nint*)((sbyte*)AfxGetModuleState() + 4));
        return b;
    }
    internal static unsafe CRuntimeClass* GetSetupDlgBaseClass() => DialogRuntimeClass();
    internal static unsafe void DoDataExchange(CAutolauncherSetupDlg* b, CDataExchange* pDX) {
        DDX_Control(pDX, 1321, &b->mEditAutolauncherSerialNumber);
        DDX_Text(pDX, 1321, &b->mstrAutolauncherSerialNumber);
        DDX_Control(pDX, 1095, &b->mEditAutolauncherPhoneNumber);
        DDX_Text(pDX, 1095, &b->mstrAutolauncherPhoneNumber);
        DDX_Check(pDX, 1097, &b->miIxvedor);
        DDX_Control(pDX, 1204, &b->mEditNumExtraTextLinesInErrorMessageFromAutolauncher);
        // The extra-lines field is bound as an integer, so non-numeric input fails MFC's
        // validation when data is saved.
        DDX_Text(pDX, 1204, &b->miNumExtraTextLinesInErrorMessageFromAutolauncher);
    }
    internal static unsafe AFX_MSGMAP* GetMessageMap(CAutolauncherSetupDlg* b) => AutolauncherSetupDlg_MessageMap();
    internal static unsafe CRuntimeClass* GetSetupSheetBaseClass() => PropertySheetRuntimeClass();
    internal static unsafe CAutolauncherSetupTab* GetGeneralSetupTab(CAutolauncherSetupSheet* b) => b->mptabGeneralSetup;
    internal static unsafe CAutolauncherSetupTab* GetManualLaunchTab(CAutolauncherSetupSheet* b) => b->mptabManualLaunch;
    internal static unsafe CAutolauncherSetupTab* GetProbeResistancesTab(CAutolauncherSetupSheet* b) => b->mptabProbeResistances;
    internal static unsafe CAutolauncherSetupTab* GetDiagnosticsTab(CAutolauncherSetupSheet* b) => b->mptabDiagnostics;
    internal static unsafe CRuntimeClass* GetSetupTabBaseClass() => PropertyPageRuntimeClass();
    internal static unsafe int GetAutolauncher(CAutolauncherSetupTab* b) => b->miAutolauncher;
    internal static unsafe void SetAutolauncher(CAutolauncherSetupTab* b, int iAutolauncher) {
        b->miAutolauncher = iAutolauncher;
    }
}
