/*
 * Thin helpers behind a set of MFC dialogs and containers: error and memory wrappers, window
 * enabling, list and combo box messages, and accessors for dialog, config and time-span fields.
 * Each dialog's DoDataExchange ties control IDs to members, and its handlers move values with
 * UpdateData. UpdateData(1) copies control contents into the members and UpdateData(0) writes the
 * members back to the controls, so handlers read after the first and show changes after the
 * second. The vector helpers reset or free storage as the begin/last/end pointer triple, which
 * must always satisfy first <= last <= end.
 */
using System;

internal partial class Module1 {
    internal static void CheckError(int hr) {
        // This one HRESULT value is turned into AfxThrowMemoryException; every other value goes to
        // AfxThrowOleException.
        if (hr == unchecked((int)0x8007000E)) {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }
    /// <summary>
    /// Has no body, so calling it does nothing, as with AssertValid, Dump and the CWnd
    /// DoDataExchange below.
    /// </summary>
    internal static unsafe void Serialize(CObject* obj, CArchive* ar) {
    }
    internal static unsafe void FreeMemory(void* p) {
        delete(p);
    }
    internal static unsafe void* AllocateMemory(uint nSize) => @new(nSize);
    internal static unsafe void AssertValid(CObject* obj) {
    }
    internal static unsafe void Dump(CObject* obj, CDumpContext* dc) {
    }
    internal static unsafe void DoDataExchange(CWnd* wnd, CDataExchange* pDX) {
    }
    internal static unsafe void BeginModalState(CWnd* wnd) {
        // Reads the window handle stored at byte offset 32 of the object and disables that window,
        // so it takes no input until EndModalState enables it again.
        EnableWindow(*(HWND__**)((sbyte*)wnd + 32), 0);
    }
    internal static unsafe void EndModalState(CWnd* wnd) {
        EnableWindow(*(HWND__**)((sbyte*)wnd + 32), 1);
    }
    /// <summary>
    /// The template ID is passed in the pointer argument rather than a string name. Only its low 16
    /// bits are kept: 70000 becomes 4464.
    /// </summary>
    internal static unsafe int CreateFromTemplateId(CDialog* dlg, uint nIDTemplate, CWnd* pParentWnd) => DialogCreate(dlg, (sbyte*)(ushort)nIDTemplate, pParentWnd);
    internal static unsafe sbyte* What(std.logic_error* error) => GetStdStringChars(&error->_Mywhat);
    /// <summary>
    /// Only the item position and text are given; the remaining arguments are fixed zeros with mask
    /// 1.
    /// </summary>
    internal static unsafe int InsertItem(CListCtrl* list, int nItem, sbyte* lpszItem) => ListInsertItem(list, 1u, nItem, lpszItem, 0u, 0u, 0, 0);
    /// <summary>
    /// Returns the result of SendMessageA, read from the same handle offset 32 that BeginModalState
    /// uses.
    /// </summary>
    internal static unsafe int InsertColumn(CListCtrl* list, int nCol, tagLVCOLUMNA* pColumn) => SendMessageA(*(HWND__**)((sbyte*)list + 32), 4123u, (nuint)nCol, pColumn);
    /// <summary>
    /// Returns the document pointer stored at byte offset 84 of the view, with no check that one is
    /// set.
    /// </summary>
    internal static unsafe CXbtDataRecorderDoc* GetDocument(CXbtDataRecorderView* view) => *(CXbtDataRecorderDoc**)((sbyte*)view + 84);
    internal static unsafe CRuntimeClass* GetAddDropNotesDlgBaseClass() => DialogRuntimeClass();
    internal static unsafe void DoDataExchange(CAddDropNotesDlg* dlg, CDataExchange* pDX) {
        // Each control is bound with DDX_Control before DDX_Text moves its text, so the control is
        // attached before its value is read or written.
        DDX_Control(pDX, 1088, &dlg->mEditNotes);
        DDX_Text(pDX, 1088, &dlg->mstrNotes);
        DDX_Control(pDX, 1367, &dlg->mEditWaitLabel);
        DDX_Control(pDX, 1368, &dlg->mEditWait);
    }
    internal static unsafe AFX_MSGMAP* GetMessageMap(CAddDropNotesDlg* dlg) => AddDropNotesDlg_MessageMap();
    internal static unsafe void SetWaitCount(CAddDropNotesDlg* dlg, int iWaitCount) {
        dlg->miWaitCount = iWaitCount;
    }
    internal static unsafe void ResetElapsedWaitCount(CAddDropNotesDlg* dlg) {
        dlg->miElapsedWaitCount = 0;
    }
    internal static unsafe void OnDestroy(CAddDropNotesDlg* dlg) {
        // The timer is killed while the window handle is still valid; miTimerID must be the ID
        // this dialog started it with.
        KillTimer(dlg->_hWnd, (nuint)dlg->miTimerID);
        WindowDefault((CWnd*)dlg);
    }
    internal static unsafe void OnClearNotes(CAddDropNotesDlg* dlg) {
        // The member is cleared first and UpdateData(0) then pushes the empty text into the notes
        // control.
        EmptyString((ATL.CSimpleStringT*)&dlg->mstrNotes);
        UpdateData((CWnd*)dlg, 0);
    }
    internal static unsafe int PreTranslateMessage(CAddDropNotesDlg* dlg, tagMSG* pMsg) {
        // For a message 256 with wParam 13, a target other than the OK button makes this return 0,
        // skipping the dialog's own translation so the message is dispatched normally. Only the OK
        // button, or any other message, reaches the base handler.
        if (pMsg->message == 256 && pMsg->wParam == 13) {
            var c = &dlg->mButtonOk;
            HWND__* p = c == null ? null : ((CWnd*)c)->_hWnd;
            if ((HWND__*)pMsg->hwnd != p) {
                return 0;
            }
        }
        return DialogPreTranslateMessage((CDialog*)dlg, pMsg);
    }
    internal static unsafe void DeleteOwned(std.PointerHolderA* owner) {
        delete(owner->_Ptr);
    }
    internal static unsafe void DeleteOwned(std.PointerHolderB* owner) {
        delete(owner->_Ptr);
    }
    /// <summary>
    /// Fills the caller's iterator and returns that same pointer. An empty vector (first == last,
    /// both null) passes the check; first beyond last goes to _invalid_parameter_noinfo.
    /// </summary>
    internal static unsafe std.StringVectorIterator* VectorBegin(std.StringVector* vector, std.StringVectorIterator* iterator) {
        var p = vector->_Myfirst;
        // The container link is cleared before the check, so a failed check never leaves the
        // iterator tied to this vector.
        iterator->_Mycont = null;
        if (!(p <= vector->_Mylast)) {
            _invalid_parameter_noinfo();
        }
        iterator->_Mycont = vector->_Myproxy;
        iterator->_Ptr = p;
        return iterator;
    }
    internal static unsafe std.StringVectorIterator* VectorEnd(std.StringVector* vector, std.StringVectorIterator* iterator) {
        // Same as VectorBegin, but positioned at _Mylast, one past the last constructed element.
        var p = vector->_Mylast;
        iterator->_Mycont = null;
        if (!(vector->_Myfirst <= p)) {
            _invalid_parameter_noinfo();
        }
        iterator->_Mycont = vector->_Myproxy;
        iterator->_Ptr = p;
        return iterator;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool VectorAllocate(std.StringVector* vector, uint _Capacity) {
        // The pointers are nulled first, so a zero capacity leaves a valid empty vector and
        // returns false.
        vector->_Myfirst = null;
        vector->_Mylast = null;
        vector->_Myend = null;
        if (_Capacity == 0) {
            return false;
        }
        // Requests above this count throw before any allocation, so the pointers stay null.
        if (_Capacity > 153391689) {
            ThrowVectorTooLong();
        }
        var p = AllocatorAllocate(&vector->_Alval, _Capacity);
        // The new block holds no elements yet: _Mylast equals _Myfirst and _Myend is capacity
        // elements ahead. For capacity 10, size is 0 and room is 10.
        vector->_Myfirst = p;
        vector->_Mylast = p;
        vector->_Myend = p + (int)_Capacity;
        return true;
    }
    internal static unsafe void VectorTidy(std.StringVector* vector) {
        // Destroys elements only up to _Mylast; slots between _Mylast and _Myend were never
        // constructed.
        std.basic_string* endPtr, cur;
        var p = vector->_Myfirst;
        if (p != null) {
            endPtr = vector->_Mylast;
            cur = p;
            if (cur != endPtr) {
                do {
                    // Each string is destroyed before the block is freed, because the element's
                    // own storage would otherwise be lost.
                    DestroyElement(cur);
                    cur++;
                } while (cur != endPtr);
            }
            delete(vector->_Myfirst);
        }
        // All three pointers are nulled even when _Myfirst was already null, so a second call
        // finds an empty vector and only resets it.
        vector->_Myfirst = null;
        vector->_Mylast = null;
        vector->_Myend = null;
    }
    internal static unsafe std.SectionVectorIterator* VectorBegin(std.SectionVector* vector, std.SectionVectorIterator* iterator) {
        // Same as the string-vector VectorBegin, for section elements.
        var p = vector->_Myfirst;
        iterator->_Mycont = null;
        if (!(p <= vector->_Mylast)) {
            _invalid_parameter_noinfo();
        }
        iterator->_Mycont = vector->_Myproxy;
        iterator->_Ptr = p;
        return iterator;
    }
    internal static unsafe std.SectionVectorIterator* VectorEnd(std.SectionVector* vector, std.SectionVectorIterator* iterator) {
        var p = vector->_Mylast;
        iterator->_Mycont = null;
        if (!(vector->_Myfirst <= p)) {
            _invalid_parameter_noinfo();
        }
        iterator->_Mycont = vector->_Myproxy;
        iterator->_Ptr = p;
        return iterator;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool VectorAllocate(std.SectionVector* vector, uint _Capacity) {
        // Same as the string-vector VectorAllocate, returning false for zero capacity.
        vector->_Myfirst = null;
        vector->_Mylast = null;
        vector->_Myend = null;
        if (_Capacity == 0) {
            return false;
        }
        // Same pattern as the string vector's VectorAllocate, with a lower limit for the
        // section element type.
        if (_Capacity > 59652323) {
            ThrowVectorTooLong();
        }
        var p = AllocatorAllocate(&vector->_Alval, _Capacity);
        vector->_Myfirst = p;
        vector->_Mylast = p;
        vector->_Myend = p + (int)_Capacity;
        return true;
    }
    internal static unsafe void VectorTidy(std.SectionVector* vector) {
        // Same as the string-vector VectorTidy, with each section destroyed through DestroySection
        // before the block is freed.
        CIniFile.section* endPtr, cur;
        var p = vector->_Myfirst;
        if (p != null) {
            endPtr = vector->_Mylast;
            cur = p;
            if (cur != endPtr) {
                do {
                    DestroySection(cur);
                    cur++;
                } while (cur != endPtr);
            }
            delete(vector->_Myfirst);
        }
        vector->_Myfirst = null;
        vector->_Mylast = null;
        vector->_Myend = null;
    }
    /// <summary>
    /// Destroys each string in [_First, _Last) but frees no memory and does not move the vector's
    /// pointers; an empty range does nothing.
    /// </summary>
    internal static unsafe void VectorDestroyRange(std.StringVector* vector, std.basic_string* _First, std.basic_string* _Last) {
        var p = _First;
        if (p != _Last) {
            do {
                DestroyElement(p);
                p++;
            } while (p != _Last);
        }
    }
    /// <summary>
    /// Frees the whole block with one delete; the count does not affect what is released.
    /// </summary>
    internal static unsafe void AllocatorDeallocate(std.StringAllocator* allocator, std.basic_string* _Ptr, uint count) {
        delete(_Ptr);
    }
    /// <summary>
    /// The section counterpart of the string VectorDestroyRange, also leaving memory and pointers
    /// untouched.
    /// </summary>
    internal static unsafe void VectorDestroyRange(std.SectionVector* vector, CIniFile.section* _First, CIniFile.section* _Last) {
        var p = _First;
        if (p != _Last) {
            do {
                DestroySection(p);
                p++;
            } while (p != _Last);
        }
    }
    internal static unsafe void AllocatorDeallocate(std.SectionAllocator* allocator, CIniFile.section* _Ptr, uint count) {
        delete(_Ptr);
    }
    /// <summary>
    /// Copy-constructs _Val into the storage at _Ptr. A null _Ptr constructs nothing and still
    /// counts as done.
    /// </summary>
    internal static unsafe void Construct(std.StringAllocator* allocator, std.basic_string* _Ptr, std.basic_string* _Val) {
        std.basic_string* _Pnode;
        void* _Ptr_container = _Ptr;
        _Pnode = _Ptr;
        var constructed = false;
        try {
            if (_Ptr != null) {
                ConstructStdString(_Ptr, _Val);
            }
            constructed = true;
        } finally {
            // If ConstructStdString throws, the finally releases the storage through delete and
            // the exception continues to the caller.
            if (!constructed) {
                delete(_Pnode, _Ptr_container);
            }
        }
    }
    internal static unsafe ATL.CTime* ConstructTime(ATL.CTime* time) {
        // A zero m_time is the value a default-constructed time holds.
        time->m_time = 0;
        return time;
    }
    /// <summary>
    /// Right minus left, so an unnormalized rectangle gives a negative width: left 50, right 10
    /// gives -40.
    /// </summary>
    internal static unsafe int Width(CRect* rect) => rect->_right - rect->_left;
    internal static unsafe int Height(CRect* rect) => rect->_bottom - rect->_top;
    internal static unsafe void Update(CWnd* wnd) {
        UpdateWindow(wnd->_hWnd);
    }
    internal static unsafe void Invalidate(CWnd* wnd, int bErase) {
        InvalidateRect(wnd->_hWnd, null, bErase);
    }
    internal static unsafe CRuntimeClass* GetAdministrationDlgBaseClass() => DialogRuntimeClass();
    internal static unsafe void DoDataExchange(CAdministrationDlg* dlg, CDataExchange* pDX) {
        DDX_Control(pDX, 1019, &dlg->mEditTurbulenceDelayTime);
        DDX_Text(pDX, 1019, &dlg->mstrTurbulenceDelayTime);
        DDV_MaxChars(pDX, &dlg->mstrTurbulenceDelayTime, 4);
        DDX_Control(pDX, 1005, &dlg->mEditStandardIdleDataAbortTime);
        DDX_Text(pDX, 1005, &dlg->mstrStandardIdleDataAbortTime);
        DDV_MaxChars(pDX, &dlg->mstrStandardIdleDataAbortTime, 7);
        DDX_Control(pDX, 1021, &dlg->mEditTurbulenceIdleDataAbortTime);
        DDX_Text(pDX, 1021, &dlg->mstrTurbulenceIdleDataAbortTime);
        DDX_Control(pDX, 1020, &dlg->mEditTurbulenceDataAbortTime);
        DDX_Control(pDX, 1023, &dlg->mEditTurbulencePostCastDelayTime);
        DDX_Control(pDX, 1004, &dlg->mEditStandardIdleDataAbortDepth);
        DDX_Text(pDX, 1004, &dlg->mstrStandardIdleDataAbortDepth);
        DDX_Control(pDX, 1006, &dlg->mEditAccelerationPrecursorDataAbortDepth);
        DDX_Text(pDX, 1006, &dlg->mstrAccelerationPrecursorDataAbortDepth);
        DDX_Control(pDX, 1007, &dlg->mEditStandardIdleDataAbortSalinity);
        DDX_Text(pDX, 1007, &dlg->mstrStandardIdleDataAbortSalinity);
        DDV_MaxChars(pDX, &dlg->mstrStandardIdleDataAbortSalinity, 7);
        DDX_Control(pDX, 1056, &dlg->mCheckManualLaunch);
        DDX_Check(pDX, 1056, &dlg->miManualLaunch);
        DDX_Control(pDX, 1008, &dlg->mEditAccelerationPrecursorDataAbortSalinity);
        DDX_Text(pDX, 1008, &dlg->mstrAccelerationPrecursorDataAbortSalinity);
        DDV_MaxChars(pDX, &dlg->mstrAccelerationPrecursorDataAbortSalinity, 7);
        DDX_Control(pDX, 1012, &dlg->mEditAutolauncherModemNumber);
        DDX_Text(pDX, 1012, &dlg->mstrAutolauncherModemNumber);
    }
    internal static unsafe AFX_MSGMAP* GetMessageMap(CAdministrationDlg* dlg) => AdministrationDlg_MessageMap();
    /// <summary>
    /// Base initialization runs first so the controls exist before the helpers fill or enable them.
    /// </summary>
    internal static unsafe int OnInitDialog(CAdministrationDlg* dlg) {
        DialogOnInitDialog((CDialog*)dlg);
        AdministrationDlg_ShowUnboundValues(dlg);
        AdministrationDlg_EnableModemNumber(dlg);
        // The standard idle abort time box is disabled when this check returns 0 and enabled
        // otherwise.
        if (AdministrationDlg_CanEditIdleAbortTime(dlg) == 0) {
            EnableWindow(&dlg->mEditStandardIdleDataAbortTime, 0);
        } else {
            EnableWindow(&dlg->mEditStandardIdleDataAbortTime, 1);
        }
        // Returns 1, leaving focus placement to the default dialog handling.
        return 1;
    }
    internal static unsafe void OnManualLaunchChanged(CAdministrationDlg* dlg) {
        // Reads the controls first so miManualLaunch holds the new check-box state.
        UpdateData((CWnd*)dlg, 1);
        // Control 1039 is invalidated and then updated, so it repaints at once rather than on a
        // later paint cycle.
        InvalidateRect(GetDlgItemWnd((CWnd*)dlg, 1039)->_hWnd, null, 1);
        UpdateWindow(GetDlgItemWnd((CWnd*)dlg, 1039)->_hWnd);
        if (dlg->miManualLaunch == 0) {
            // Turning manual launch off empties the modem number, and UpdateData(0) shows the
            // empty box.
            EmptyString((ATL.CSimpleStringT*)&dlg->mstrAutolauncherModemNumber);
            UpdateData((CWnd*)dlg, 0);
        }
    }
    internal static unsafe int OnCreate(CAdministrationDlg* dlg, tagCREATESTRUCTA* lpCreateStruct) {
        // A -1 from the default handling aborts creation, and the values are not loaded.
        if (WindowDefault((CWnd*)dlg) == -1)
            return -1;
        // Loading here, before the dialog's initialization, lets the data exchange in OnInitDialog
        // show the loaded values.
        AdministrationDlg_LoadValues(dlg);
        return 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreNotEqual(ATL.CStringT* str1, ATL.CStringT* str2) {
        bool result;
        // Any nonzero compare result counts as different, whatever its sign.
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
    internal static unsafe void FreeHandle(GcRootStringSlot* slot) {
        // The slot holds a handle as an integer; it is turned back into a GCHandle and freed, then
        // zeroed so the slot holds no freed value.
        var pinnedHandle = (System.Runtime.InteropServices.GCHandle)new IntPtr(slot->_handle);
        pinnedHandle.Free();
        slot->_handle = 0;
    }
    internal static unsafe string GetString(GcRootStringSlot* slot) {
        // Casts the handle's target to string; the slot must still hold a live handle, not one
        // already released by FreeHandle.
        var pinnedHandle = (System.Runtime.InteropServices.GCHandle)new IntPtr(slot->_handle);
        return (string)pinnedHandle.Target;
    }
    internal static unsafe float GetMaxDisplacement(CAdvancedConfig* config) => config->mfMaxDisplacement;
    /// <summary>
    /// The setters take the new value by pointer and copy it into the config; the caller keeps its
    /// own variable.
    /// </summary>
    internal static unsafe void SetMaxDisplacement(CAdvancedConfig* config, float* fMaxDisplacement) {
        config->mfMaxDisplacement = *fMaxDisplacement;
    }
    internal static unsafe float GetMaxRMSDisplacement(CAdvancedConfig* config) => config->mfMaxRMSDisplacement;
    internal static unsafe void SetMaxRMSDisplacement(CAdvancedConfig* config, float* fMaxRMSDisplacement) {
        config->mfMaxRMSDisplacement = *fMaxRMSDisplacement;
    }
    internal static unsafe float GetMinDtDz(CAdvancedConfig* config) => config->mfMinDtDz;
    internal static unsafe void SetMinDtDz(CAdvancedConfig* config, float* fMinDtDz) {
        config->mfMinDtDz = *fMinDtDz;
    }
    internal static unsafe float GetMinDtDzDispTest(CAdvancedConfig* config) => config->mfMinDtDzDispTest;
    internal static unsafe void SetMinDtDzDispTest(CAdvancedConfig* config, float* fMinDtDzDispTest) {
        config->mfMinDtDzDispTest = *fMinDtDzDispTest;
    }
    internal static unsafe float GetMaxDelt(CAdvancedConfig* config) => config->mfMaxDelt;
    internal static unsafe void SetMaxDelt(CAdvancedConfig* config, float* fMaxDelt) {
        config->mfMaxDelt = *fMaxDelt;
    }
    internal static unsafe float GetMax700mDelt(CAdvancedConfig* config) => config->mfMax700mDelt;
    internal static unsafe void SetMax700mDelt(CAdvancedConfig* config, float* fMax700mDelt) {
        config->mfMax700mDelt = *fMax700mDelt;
    }
    internal static unsafe float GetMaxDepth(CAdvancedConfig* config) => config->mfMaxDepth;
    internal static unsafe void SetMaxDepth(CAdvancedConfig* config, float* fMaxDepth) {
        config->mfMaxDepth = *fMaxDepth;
    }
    internal static unsafe ATL.CTimeSpan* ConstructTimeSpan(ATL.CTimeSpan* span, long time) {
        span->m_timeSpan = time;
        return span;
    }
    internal static unsafe int GetHours(ATL.CTimeSpan* span) {
        // Whole hours left after removing whole days: for 90061 seconds, 90061/3600 = 25 and
        // 90061/86400 = 1, giving 25 - 24 = 1.
        var timeSpan = span->m_timeSpan;
        return (int)(timeSpan / 3600L - timeSpan / 86400L * 24L);
    }
    internal static unsafe int GetMinutes(ATL.CTimeSpan* span) {
        // Whole minutes left after removing whole hours: for 90061 seconds, 1501 - 25*60 = 1.
        // Division truncates toward zero, so -3660 seconds gives -61 + 60 = -1.
        var timeSpan = span->m_timeSpan;
        return (int)(timeSpan / 60L - timeSpan / 3600L * 60L);
    }
    internal static unsafe long GetTimeSpan(ATL.CTimeSpan* span) => span->m_timeSpan;
    internal static unsafe int Add(CStringArray* array, ATL.CStringT* newElement) {
        // The current size is the index just past the end, so SetAtGrow appends there and the
        // method returns the new element's index.
        var index = array->m_nSize;
        SetAtGrow(array, index, newElement);
        return index;
    }
    internal static unsafe void SetFont(CWnd* wnd, CFont* pFont, int bRedraw) {
        void* tmpObj;
        // A null font sends a zero handle instead of dereferencing it.
        if (pFont == null)
            tmpObj = null;
        else
            tmpObj = pFont->m_hObject;
        SendMessageA(wnd->_hWnd, 48u, (nuint)tmpObj, bRedraw);
    }
    /// <summary>
    /// Returns the raw SendMessageA result, which callers check against a range before using it as
    /// an index.
    /// </summary>
    internal static unsafe int GetCurSel(CComboBox* combo) => SendMessageA(combo->_hWnd, 327u, 0u, 0);
    internal static unsafe int AddString(CComboBox* combo, sbyte* lpszString) => SendMessageA(combo->_hWnd, 323u, 0u, lpszString);
    internal static unsafe CRuntimeClass* GetIxvedorDiagnosticDlgBaseClass() => DialogRuntimeClass();
    internal static unsafe void DoDataExchange(CIxvedorAutolauncherDiagnosticDlg* dlg, CDataExchange* pDX) {
        DDX_Control(pDX, 1127, &dlg->mEditStatus);
        DDX_Text(pDX, 1127, &dlg->mstrStatus);
        DDX_Control(pDX, 1131, &dlg->mEditOpenType);
        DDX_Text(pDX, 1131, &dlg->mstrOpenType);
        DDX_Control(pDX, 1134, &dlg->mEditOpenResponseSource);
        DDX_Text(pDX, 1134, &dlg->mstrOpenResponseSource);
        DDX_Control(pDX, 1139, &dlg->mEditCloseResponseSource);
        DDX_Text(pDX, 1139, &dlg->mstrCloseResponseSource);
        DDX_Control(pDX, 1136, &dlg->mEditCloseType);
        DDX_Control(pDX, 1129, &dlg->mEditOpenResponse);
        DDX_Control(pDX, 1138, &dlg->mEditCloseResponse);
        DDX_Control(pDX, 1122, &dlg->mComboTestNames);
        DDX_Control(pDX, 1123, &dlg->mButtonExecute);
        DDX_Control(pDX, 2, &dlg->mButtonClose);
    }
    internal static unsafe AFX_MSGMAP* GetMessageMap(CIxvedorAutolauncherDiagnosticDlg* dlg) => IxvedorDiagnosticDlg_MessageMap();
    /// <summary>
    /// The selection is read straight from the combo box, after UpdateData(1) has refreshed the
    /// members.
    /// </summary>
    internal static unsafe void OnExecute(CIxvedorAutolauncherDiagnosticDlg* dlg) {
        UpdateData((CWnd*)dlg, 1);
        var currentIndex = SendMessageA(dlg->mComboTestNames._hWnd, 327u, 0u, 0);
        // A negative index, such as no selection, or one at or past miNumMethods does nothing at
        // all.
        if (currentIndex >= 0 && currentIndex < dlg->miNumMethods) {
            // The list pointers step in bytes, so its entry count is the byte span over 4. With 3
            // entries the span is 12 bytes, and index 2 reads bytes 8 to 11.
            if (currentIndex < (dlg->methodList._Mylast - dlg->methodList._Myfirst) / 4) {
                CopyStringHandle(&dlg->mstrStatus, *(int*)(dlg->methodList._Myfirst + currentIndex * 4));
                UpdateData((CWnd*)dlg, 0);
                // The open-response box is enabled after the status is shown.
                EnableWindow(&dlg->mEditOpenResponse, 1);
            } else {
                // An index below miNumMethods but outside the list throws instead of reading past
                // its end.
                AfxThrowInvalidArgException();
            }
        }
    }
    internal static unsafe void OnStatusChanged(CIxvedorAutolauncherDiagnosticDlg* dlg) {
        // Reads the controls first so mstrStatus holds the text just typed.
        UpdateData((CWnd*)dlg, 1);
        // The open-response box is disabled while the status is empty, and enabled otherwise.
        if (IsStringEmpty((ATL.CSimpleStringT*)&dlg->mstrStatus)) {
            EnableWindow(&dlg->mEditOpenResponse, 0);
        } else {
            EnableWindow(&dlg->mEditOpenResponse, 1);
        }
    }
    internal static unsafe void FocusOpenResponse(CIxvedorAutolauncherDiagnosticDlg* dlg) {
        // 1129 is the same ID that DoDataExchange binds to mEditOpenResponse.
        var wnd = GetDlgItemWnd((CWnd*)dlg, 1129);
        SendMessageA(((CWnd*)dlg)->_hWnd, 0x0028, (uint)wnd->_hWnd, 1);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreEqual(ATL.CStringT* str1, sbyte* psz2) => CompareStrings(str1, psz2) == 0;
    /// <summary>
    /// The element count is the byte span over 44: 88 bytes gives 2.
    /// </summary>
    internal static unsafe uint Count(std.RawVector* vector) => (uint)(vector->_Mylast - vector->_Myfirst) / 44;
    /// <summary>
    /// nStartAfter is sent as wParam and the string pointer as lParam.
    /// </summary>
    internal static unsafe int SelectString(CComboBox* combo, int nStartAfter, sbyte* lpszString) => SendMessageA(combo->_hWnd, 333u, (uint)nStartAfter, lpszString);
    internal static unsafe CRuntimeClass* GetManualLaunchDlgBaseClass() => DialogRuntimeClass();
    internal static unsafe void DoDataExchange(CAutolauncherManualLaunchDlg* dlg, CDataExchange* pDX) {
        DDX_Control(pDX, 1171, &dlg->mEditAutolauncherModemNumber);
        DDX_Text(pDX, 1171, &dlg->mstrAutolauncherModemNumber);
        // The check box state is stored as an integer through DDX_Check.
        DDX_Check(pDX, 1170, &dlg->miDumpDataInFileCount);
    }
    /// <summary>
    /// atoi gives 0 for empty or non-numeric text, so such input reads as modem number 0.
    /// </summary>
    internal static unsafe int GetAutolauncherModemNumber(CAutolauncherManualLaunchDlg* dlg) => atoi(GetString((ATL.CSimpleStringT*)&dlg->mstrAutolauncherModemNumber));
    internal static unsafe uint GetUserErrorCount(CXbtAutolauncher* launcher) {
        // Reads through mpOpenResults with no null check; the open results must already exist.
        var pAOM_RESULTS = launcher->mLaunchParams.mpOpenResults;
        // Counts user errors the same way Count does, at 44 bytes per element.
        return (uint)(pAOM_RESULTS->userErrors._Mylast - pAOM_RESULTS->userErrors._Myfirst) / 44;
    }
    internal static unsafe CRuntimeClass* GetProbeResistancesDlgBaseClass() => DialogRuntimeClass();
    internal static unsafe void DoDataExchange(CAutoLauncherProbeResistancesDlg* dlg, CDataExchange* pDX) {
        // Binds four probes with four sections each, pairing every control with its text member.
        DDX_Control(pDX, 1098, &dlg->mEditProbe1Section1);
        DDX_Text(pDX, 1098, &dlg->mstrProbe1Section1);
        DDX_Control(pDX, 1099, &dlg->mEditProbe1Section2);
        DDX_Text(pDX, 1099, &dlg->mstrProbe1Section2);
        DDX_Control(pDX, 1100, &dlg->mEditProbe1Section3);
        DDX_Text(pDX, 1100, &dlg->mstrProbe1Section3);
        DDX_Control(pDX, 1101, &dlg->mEditProbe1Section4);
        DDX_Text(pDX, 1101, &dlg->mstrProbe1Section4);
        DDX_Control(pDX, 1102, &dlg->mEditProbe2Section1);
        DDX_Text(pDX, 1102, &dlg->mstrProbe2Section1);
        DDX_Control(pDX, 1103, &dlg->mEditProbe2Section2);
        DDX_Text(pDX, 1103, &dlg->mstrProbe2Section2);
        DDX_Control(pDX, 1104, &dlg->mEditProbe2Section3);
        DDX_Text(pDX, 1104, &dlg->mstrProbe2Section3);
        DDX_Control(pDX, 1105, &dlg->mEditProbe2Section4);
        DDX_Text(pDX, 1105, &dlg->mstrProbe2Section4);
        DDX_Control(pDX, 1240, &dlg->mEditProbe3Section1);
        DDX_Text(pDX, 1240, &dlg->mstrProbe3Section1);
        DDX_Control(pDX, 1244, &dlg->mEditProbe3Section2);
        DDX_Text(pDX, 1244, &dlg->mstrProbe3Section2);
        DDX_Control(pDX, 1245, &dlg->mEditProbe3Section3);
        DDX_Text(pDX, 1245, &dlg->mstrProbe3Section3);
        DDX_Control(pDX, 1246, &dlg->mEditProbe3Section4);
        DDX_Text(pDX, 1246, &dlg->mstrProbe3Section4);
        DDX_Control(pDX, 1247, &dlg->mEditProbe4Section1);
        DDX_Text(pDX, 1247, &dlg->mstrProbe4Section1);
        DDX_Control(pDX, 1248, &dlg->mEditProbe4Section2);
        DDX_Text(pDX, 1248, &dlg->mstrProbe4Section2);
        DDX_Control(pDX, 1249, &dlg->mEditProbe4Section3);
        DDX_Text(pDX, 1249, &dlg->mstrProbe4Section3);
        DDX_Control(pDX, 1250, &dlg->mEditProbe4Section4);
        DDX_Text(pDX, 1250, &dlg->mstrProbe4Section4);
    }
    internal static unsafe CWaitCursor* ConstructWaitCursor(CWaitCursor* cursor) {
        // Starts the wait cursor through the value at offset 4 of the module state. The cursor
        // object itself is not modified and is returned for chaining.
        BeginWaitCursor(*(nint*)((sbyte*)AfxGetModuleState() + 4));
        return cursor;
    }
    internal static unsafe CRuntimeClass* GetSetupDlgBaseClass() => DialogRuntimeClass();
    internal static unsafe void DoDataExchange(CAutolauncherSetupDlg* dlg, CDataExchange* pDX) {
        // The serial and phone numbers pass as text; the extra-line count uses the DDX_Text
        // overload that matches its member's type.
        DDX_Control(pDX, 1321, &dlg->mEditAutolauncherSerialNumber);
        DDX_Text(pDX, 1321, &dlg->mstrAutolauncherSerialNumber);
        DDX_Control(pDX, 1095, &dlg->mEditAutolauncherPhoneNumber);
        DDX_Text(pDX, 1095, &dlg->mstrAutolauncherPhoneNumber);
        DDX_Check(pDX, 1097, &dlg->miIxvedor);
        DDX_Control(pDX, 1204, &dlg->mEditNumExtraTextLinesInErrorMessageFromAutolauncher);
        DDX_Text(pDX, 1204, &dlg->miNumExtraTextLinesInErrorMessageFromAutolauncher);
    }
    internal static unsafe AFX_MSGMAP* GetMessageMap(CAutolauncherSetupDlg* dlg) => AutolauncherSetupDlg_MessageMap();
    internal static unsafe CRuntimeClass* GetSetupSheetBaseClass() => PropertySheetRuntimeClass();
    /// <summary>
    /// The four tab getters return the pages the sheet already holds, without creating any.
    /// </summary>
    internal static unsafe CAutolauncherSetupTab* GetGeneralSetupTab(CAutolauncherSetupSheet* sheet) => sheet->mptabGeneralSetup;
    internal static unsafe CAutolauncherSetupTab* GetManualLaunchTab(CAutolauncherSetupSheet* sheet) => sheet->mptabManualLaunch;
    internal static unsafe CAutolauncherSetupTab* GetProbeResistancesTab(CAutolauncherSetupSheet* sheet) => sheet->mptabProbeResistances;
    internal static unsafe CAutolauncherSetupTab* GetDiagnosticsTab(CAutolauncherSetupSheet* sheet) => sheet->mptabDiagnostics;
    internal static unsafe CRuntimeClass* GetSetupTabBaseClass() => PropertyPageRuntimeClass();
    /// <summary>
    /// miAutolauncher is stored as given, with no range check in either accessor.
    /// </summary>
    internal static unsafe int GetAutolauncher(CAutolauncherSetupTab* tab) => tab->miAutolauncher;
    internal static unsafe void SetAutolauncher(CAutolauncherSetupTab* tab, int iAutolauncher) {
        tab->miAutolauncher = iAutolauncher;
    }
}
