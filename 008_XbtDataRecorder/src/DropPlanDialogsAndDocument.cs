/*
 * Implements the data exchange and message handlers of several MFC dialogs over raw object
 * pointers and fixed byte offsets. It also holds array serialization, storage handling for a
 * code-table vector, and accessors on the recorder document. Each DoDataExchange binds control IDs
 * to member fields. Handlers usually call UpdateData(1) to pull control values into those fields,
 * decide from them, and sometimes call UpdateData(0) to push changed fields back, so field writes
 * must come before that push. Serialization writes an element count and then the raw element bytes
 * in bounded chunks; on load it resizes the array before reading into it. Most document accessors
 * read or write one field; the exceptions are the notification scan, the managed table lookup and
 * the reader-thread wait.
 */
using System.Data;

internal unsafe partial class Module1 {
    internal static unsafe void LongitudeDlg_DoDataExchange(
        CPositionDropPlanLongitudeDlg* dlg,
        CDataExchange* pDX)
    {
        // Each control ID is bound twice: to a control object at one offset and to a value field
        // 84 bytes after it (116 and 200, 204 and 288, 292 and 376, 380 and 464). The same pairing
        // repeats throughout this file.
        DDX_Control(pDX, 1069, (CWnd*)((nint)dlg + 116));
        
        ATL.CStringT* minutes;

        ATL.CStringT* degrees = (ATL.CStringT*)((nint)dlg + 200);
        DDX_Text(pDX, 1069, degrees);
        // The degrees text is limited to 3 characters and the minutes text, below, to 5. The
        // direction and note fields get no length check.
        DDV_MaxChars(pDX, degrees, 3);
        
        DDX_Control(pDX, 1070, (CWnd*)((nint)dlg + 204));
        minutes = (ATL.CStringT*)((nint)dlg + 288);
        DDX_Text(pDX, 1070, minutes);
        DDV_MaxChars(pDX, minutes, 5);
        
        DDX_Control(pDX, 1071, (CWnd*)((nint)dlg + 292));
        // Field 376 is the one LongitudeDlg_SetLonDir writes, and 464 the one LongitudeDlg_SetNote
        // writes. LongitudeDlg_OnOK requires the first to be non-empty but not the second.
        DDX_Text(pDX, 1071, (ATL.CStringT*)((nint)dlg + 376));
        DDX_Control(pDX, 1204, (CWnd*)((nint)dlg + 380));
        DDX_Text(pDX, 1204, (ATL.CStringT*)((nint)dlg + 464));
    }
    
    internal static unsafe AFX_MSGMAP* LongitudeDlg_GetMessageMap(CPositionDropPlanLongitudeDlg* dlg) {
        return LongitudeDlg_MessageMap();
    }
    
    /// <summary>
    /// The setters fill the dialog's own fields before it is shown, so the first data exchange pass
    /// that loads the controls displays these values.
    /// </summary>
    internal static unsafe void LongitudeDlg_SetLonDDD(CPositionDropPlanLongitudeDlg* dlg, ATL.CStringT* sLonDDD) {
        CopyStringHandle((ATL.CStringT*)((nint)dlg + 200), sLonDDD);
    }
    
    internal static unsafe void LongitudeDlg_SetLonMMMM(CPositionDropPlanLongitudeDlg* dlg, ATL.CStringT* sLonMMMM) {
        CopyStringHandle((ATL.CStringT*)((nint)dlg + 288), sLonMMMM);
    }
    
    internal static unsafe void LongitudeDlg_SetLonDir(CPositionDropPlanLongitudeDlg* dlg, ATL.CStringT* sLonDir) {
        CopyStringHandle((ATL.CStringT*)((nint)dlg + 376), sLonDir);
    }
    
    internal static unsafe void LongitudeDlg_SetNote(CPositionDropPlanLongitudeDlg* dlg, ATL.CStringT* sNote) {
        CopyStringHandle((ATL.CStringT*)((nint)dlg + 464), sNote);
    }
    
    internal static unsafe void LongitudeDlg_SetOperation(CPositionDropPlanLongitudeDlg* dlg, ATL.CStringT* sOperation) {
        CopyStringHandle((ATL.CStringT*)((nint)dlg + 468), sOperation);
    }
    
    internal static unsafe void LongitudeDlg_OnOK(CPositionDropPlanLongitudeDlg* dlg) {
        // UpdateData(1) first copies the controls into their fields, so the emptiness checks below
        // see what the user typed.
        UpdateData((CWnd*)dlg, 1);
        // The dialog closes only when degrees, minutes and direction are all non-empty; the note
        // may be empty. Otherwise the handler returns and the dialog stays open, with no message
        // from this code.
        if (!IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 200)) && !IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 288)) && !IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 376))) {
            DialogOnOK((CDialog*)dlg);
        }
    }
    
    internal static unsafe void LongitudeDlg_OnMinutesMaxText(CPositionDropPlanLongitudeDlg* dlg) {
        // Focus moves to the control at 380, which is bound to ID 1204 and the note field.
        // LongitudeDlg_OnDirectionChange sends focus to the same control.
        SetFocus((CWnd*)((nint)dlg + 380));
    }
    
    internal static unsafe void LongitudeDlg_OnDirectionChange(CPositionDropPlanLongitudeDlg* dlg) {
        SetFocus((CWnd*)((nint)dlg + 380));
    }
    
    internal static unsafe AFX_MSGMAP* PositionPlanListCtrl_GetMessageMap(CPositionPlanListCtrl* list) {
        return PositionPlanListCtrl_MessageMap();
    }
    
    internal static unsafe CRuntimeClass* ProbeTypeDlg_GetBaseClass() {
        return DialogRuntimeClass();
    }
    
    internal static unsafe void ProbeTypeDlg_DoDataExchange(CProbeTypeDlg* dlg, CDataExchange* pDX) {
        DDX_Control(pDX, 1042, (CWnd*)((nint)dlg + 140));
        DDX_Text(pDX, 1042, (ATL.CStringT*)((nint)dlg + 224));
    }
    
    internal static unsafe int ProbeTypeDlg_OnInitDialog(CProbeTypeDlg* dlg) {
        // Base initialization runs first, which in MFC loads the controls from their fields, and
        // ProbeTypeDlg_UpdateControls then works on the loaded controls. Returning 1 leaves the
        // choice of initial focus to the system.
        DialogOnInitDialog((CDialog*)dlg);
        ProbeTypeDlg_UpdateControls(dlg);
        return 1;
    }
    
    internal static unsafe void Profile_Clear(CProfile* profile)
    {
        // The buffer pointer is set to 0 before EmptyString runs, so calling this again on the same
        // profile frees nothing twice.
        uint points = *(uint*) ((nint) profile + 4);
        if (points != 0U) {
            delete(points);
            *(uint*) ((nint) profile + 4) = 0;
            // The name string at offset 0 is emptied only together with the buffer. When the
            // buffer is already 0, the name is left as it is.
            EmptyString((ATL.CSimpleStringT*)profile);
        }
    }
    
    internal static unsafe void Profile_SetName(CProfile* profile, ATL.CStringT* sName) {
        CopyStringHandle((ATL.CStringT*)profile, sName);
    }
    
    /// <summary>
    /// The point buffer is returned as is, so it is null after Profile_Clear has released it.
    /// </summary>
    internal static unsafe t_PROFILEPOINT* Profile_GetPoints(CProfile* profile) {
        return (t_PROFILEPOINT*)*(int*)((nint)profile + 4);
    }
    
    internal static unsafe CRuntimeClass* ProfileResolutionDlg_GetBaseClass() {
        return DialogRuntimeClass();
    }
    
    internal static unsafe void ProfileResolutionDlg_DoDataExchange(
        CProfileResolutionDlg* dlg,
        CDataExchange* pDX)
    {
        DDX_Control(
            pDX,
            1006,
            (CWnd*)((nint)dlg + 116));
        DDX_Text(
            pDX,
            1006,
            (ATL.CStringT*)((nint)dlg + 200));
        DDX_Control(
            pDX,
            1002,
            (CWnd*)((nint)dlg + 204));
        
        int* selection = (int*)((nint)dlg + 288);
        // The radio group starting at 1002 stores the index of its checked button at 288, which
        // ProfileResolutionDlg_GetSelection returns. The lock flag at 292 is not exchanged with
        // any control.
        DDX_Radio(
            pDX,
            1002,
            selection);
    }
    
    internal static unsafe void ProfileResolutionDlg_SetProfileInfo(CProfileResolutionDlg* dlg, ATL.CStringT* sProfileInfo) {
        CopyStringHandle((ATL.CStringT*)((nint)dlg + 200), sProfileInfo);
    }
    
    internal static unsafe int ProfileResolutionDlg_GetSelection(CProfileResolutionDlg* dlg) {
        // This reflects the radio buttons only as of the last save pass of data exchange, such as
        // the one MFC runs when the dialog is confirmed.
        return *(int*)((nint)dlg + 288);
    }
    
    /// <summary>
    /// This only takes effect when it is called before the dialog initializes;
    /// ProfileResolutionDlg_OnInitDialog reads the flag
    /// just once.
    /// </summary>
    internal static unsafe void ProfileResolutionDlg_LockSelection(CProfileResolutionDlg* dlg) {
        *(int*)((nint)dlg + 292) = 1;
    }
    /// <summary>
    /// A flag set by ProfileResolutionDlg_LockSelection forces the radio value to 1 and locks the
    /// matching control, both before
    /// the form update that follows.
    /// </summary>
    internal static unsafe int ProfileResolutionDlg_OnInitDialog(CProfileResolutionDlg* dlg) {
        DialogOnInitDialog((CDialog*)dlg);
        if (*(int*)((nint)dlg + 292) == 1) {
            *(int*)((nint)dlg + 288) = 1;
            EnableWindow((CWnd*)((nint)dlg + 204), 0);
        }
        UpdateData((CWnd*)dlg, 0);
        return 1;
    }
    
    internal static unsafe CRuntimeClass* SetupInstrumentationDlg_GetBaseClass() {
        return DialogRuntimeClass();
    }
    
    internal static unsafe void SetupInstrumentationDlg_DoDataExchange(CSetupInstrumentationDlg* dlg, CDataExchange* pDX) {
        // Controls are bound out of offset order. Three radio groups store their indices at 652,
        // 740 and 828. The controls at 1360, 1460, 1544 and 1716 are bound with no value field.
        DDX_Control(pDX, 1045, (CWnd*)((nint)dlg + 1008));
        DDX_Text(pDX, 1045, (ATL.CStringT*)((nint)dlg + 1092));
        DDX_Control(pDX, 1044, (CWnd*)((nint)dlg + 920));
        DDX_Text(pDX, 1044, (ATL.CStringT*)((nint)dlg + 1004));
        DDX_Control(pDX, 1042, (CWnd*)((nint)dlg + 832));
        DDX_Text(pDX, 1042, (ATL.CStringT*)((nint)dlg + 916));
        DDX_Control(pDX, 1032, (CWnd*)((nint)dlg + 392));
        DDX_Text(pDX, 1032, (ATL.CStringT*)((nint)dlg + 476));
        DDX_Control(pDX, 1034, (CWnd*)((nint)dlg + 568));

        // The index at 652 drives the three SetupInstrumentationDlg_OnHardwareChoice handlers.
        int* hardwareChoice = (int*)((nint)dlg + 652);
        DDX_Radio(
            pDX,
            1034,
            hardwareChoice);

        DDX_Control(pDX, 1038, (CWnd*)((nint)dlg + 656));

        // This index is returned by SetupInstrumentationDlg_GetSecondRadio and tested by both
        // OnSecondRadioChoice handlers.
        int* secondRadio = (int*)((nint)dlg + 740);
        DDX_Radio(
            pDX,
            1038,
            secondRadio);
        
        DDX_Control(pDX, 1082, (CWnd*)((nint)dlg + 1096));
        DDX_Text(pDX, 1082, (ATL.CStringT*)((nint)dlg + 1180));
        DDX_Control(pDX, 1084, (CWnd*)((nint)dlg + 1184));
        DDX_Text(pDX, 1084, (ATL.CStringT*)((nint)dlg + 1268));
        DDX_Control(pDX, 1204, (CWnd*)((nint)dlg + 480));
        DDX_Text(pDX, 1204, (ATL.CStringT*)((nint)dlg + 564));
        DDX_Control(pDX, 1339, (CWnd*)((nint)dlg + 1272));
        DDX_Text(pDX, 1339, (ATL.CStringT*)((nint)dlg + 1356));
        DDX_Control(pDX, 1205, (CWnd*)((nint)dlg + 1360));
        DDX_Control(pDX, 1349, (CWnd*)((nint)dlg + 1460));
        DDX_Control(pDX, 1342, (CWnd*)((nint)dlg + 1544));
        DDX_Control(pDX, 1341, (CWnd*)((nint)dlg + 1628));
        DDX_Text(pDX, 1341, (ATL.CStringT*)((nint)dlg + 1712));
        DDX_Control(pDX, 1319, (CWnd*)((nint)dlg + 1716));
        DDX_Control(pDX, 1321, (CWnd*)((nint)dlg + 216));
        DDX_Text(pDX, 1321, (ATL.CStringT*)((nint)dlg + 300));
        DDX_Control(pDX, 1095, (CWnd*)((nint)dlg + 304));
        DDX_Text(pDX, 1095, (ATL.CStringT*)((nint)dlg + 388));
        DDX_Control(pDX, 1379, (CWnd*)((nint)dlg + 744));

        // This index is tested by SetupInstrumentationDlg_OnThirdRadioChoice.
        int* thirdRadio = (int*)((nint)dlg + 828);
        DDX_Radio(
            pDX,
            1379,
            thirdRadio);
    }
    
    internal static unsafe AFX_MSGMAP* SetupInstrumentationDlg_GetMessageMap(CSetupInstrumentationDlg* dlg) {
        return SetupInstrumentationDlg_MessageMap();
    }

    internal static unsafe int SetupInstrumentationDlg_GetSecondRadio(CSetupInstrumentationDlg* dlg) {
        // The stored index dates from the last save pass. MFC sets it to -1 when no button in the
        // group was checked.
        return *(int*)((nint)dlg + 740);
    }
    
    internal static unsafe void FXY2002_Destroy(FXY2002* elem) {
        // Each of the three FXY destroy functions forwards to CodeTableElem_Destroy, treating the
        // element as its base type.
        CodeTableElem_Destroy((CodeTableElem*)elem);
    }

    internal static unsafe void FXY2030_Destroy(FXY2030* elem) {
        CodeTableElem_Destroy((CodeTableElem*)elem);
    }

    internal static unsafe void FXY22068_Destroy(FXY22068* elem) {
        CodeTableElem_Destroy((CodeTableElem*)elem);
    }

    internal static unsafe void SetupInstrumentationDlg_OnThirdRadioChoice(CSetupInstrumentationDlg* dlg) {
        // The pull comes first. Index 1 sends message 334 with wParam 1 to the handle at 1304; any
        // other index, -1 included, sends wParam 0xFFFFFFFF. 1304 is the control at 1272 plus 32,
        // the handle offset used on windows elsewhere in this file, so the target is the control
        // bound to ID 1339.
        UpdateData((CWnd*)dlg, 1);
        if (*(int*)((nint)dlg + 828) != 1) {
            SendMessageA(
                *(int*)((nint)dlg + 1304),
                334U,
                uint.MaxValue,
                0);
        } else {
            SendMessageA(
                *(int*)((nint)dlg + 1304),
                334U,
                1U,
                0);
        }
    }
    
    internal static unsafe void SetupInstrumentationDlg_OnHardwareChoice2(CSetupInstrumentationDlg* dlg) {
        UpdateData((CWnd*)dlg, 1);
        // All three hardware handlers refresh the display with the new index. This one enables the
        // control at 1460 (ID 1349) only when the index is 2 and never disables it.
        // OnHardwareChoice0 and OnHardwareChoice1 only disable it, and only when the index is not
        // 2.
        SetupInstrumentationDlg_ShowHardwareChoice(dlg, *(int*)((nint)dlg + 652));

        if (*(int*)((nint)dlg + 652) == 2)
        {
            EnableWindow((CWnd*)((nint)dlg + 1460), 1);
        }
    }
    
    internal static unsafe void SetupInstrumentationDlg_OnHardwareChoice0(CSetupInstrumentationDlg* dlg) {
        UpdateData((CWnd*)dlg, 1);
        SetupInstrumentationDlg_ShowHardwareChoice(dlg, *(int*)((nint)dlg + 652));

        if (*(int*)((nint)dlg + 652) != 2)
        {
            EnableWindow((CWnd*)((nint)dlg + 1460), 0);
        }
    }
    
    internal static unsafe void SetupInstrumentationDlg_OnHardwareChoice1(CSetupInstrumentationDlg* dlg) {
        UpdateData((CWnd*)dlg, 1);
        SetupInstrumentationDlg_ShowHardwareChoice(dlg, *(int*)((nint)dlg + 652));

        if (*(int*)((nint)dlg + 652) != 2)
        {
            EnableWindow((CWnd*)((nint)dlg + 1460), 0);
        }
    }
    
    internal static unsafe void SetupInstrumentationDlg_OnEdit1095Change(CSetupInstrumentationDlg* dlg) {
        // The copy into 212 runs before UpdateData(1), so 212 keeps the text the field held before
        // this edit was read in. Field 388 then takes the control's new text.
        CopyStringHandle((ATL.CStringT*)((nint)dlg + 212), (ATL.CStringT*)((nint)dlg + 388));
        UpdateData((CWnd*)dlg, 1);
    }
    
    internal static unsafe void SetupInstrumentationDlg_OnSecondRadioChoice0(CSetupInstrumentationDlg* dlg) {
        // This acts only when the second group's index is 1 after the pull. It then sends wParam
        // 0xFFFFFFFF to the same handle at 1304 that SetupInstrumentationDlg_OnThirdRadioChoice
        // uses.
        UpdateData((CWnd*)dlg, 1);
        if (*(int*)((nint)dlg + 740) == 1) {
            SendMessageA(
                *(int*)((nint)dlg + 1304),
                334U,
                uint.MaxValue,
                0);
        }
    }
    
    internal static unsafe void SetupInstrumentationDlg_OnSecondRadioChoice1(CSetupInstrumentationDlg* dlg) {
        // Same test as SetupInstrumentationDlg_OnSecondRadioChoice0, but it sends wParam 1.
        UpdateData((CWnd*)dlg, 1);
        if (*(int*)((nint)dlg + 740) == 1)
        {
            SendMessageA(*(int*)((nint)dlg + 1304), 334U, 1U, 0);
        }
    }

    internal static unsafe void DeleteOwned(std.PointerHolderF* owner) {
        // Deletes the pointer stored at offset 0 of the holder. The holder keeps that value
        // afterwards.
        delete(*(int*)owner);
    }
    
    /// <summary>
    /// Layout: the allocator is at 8, the first slot at 12, the end of used slots at 16 and the end
    /// of capacity at 20. The three pointers are zeroed first, so both a zero capacity (which
    /// returns false) and ThrowVectorTooLong leave an empty vector.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool VectorAllocate(std.CodeTableVector* vector, uint _Capacity) {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        if (_Capacity == 0) {
            return false;
        }
        // Slots are 8 bytes each, so 536870911 is the largest count whose byte size, 4294967288,
        // still fits in 32 bits. Anything larger goes to ThrowVectorTooLong.
        if (536870911 < _Capacity) {
            ThrowVectorTooLong();
        }
        CodeTable* value = AllocatorAllocate((std.CodeTableAllocator*)((nint)vector + 8), _Capacity);
        *(int*)((nint)vector + 12) = (int)value;
        *(int*)((nint)vector + 16) = (int)value;
        *(int*)((nint)vector + 20) = (int)((int)_Capacity * 8 + (nint)value);
        return true;
    }
    
    internal static unsafe void VectorRelease(std.CodeTableVector* vector) {
        // Zeroing all three pointers after the delete means a second call deletes nothing. It also
        // leaves the same empty state that VectorAllocate starts from.
        uint buffer = *(uint*) ((nint) vector + 12);
        if (buffer != 0) {
            delete(buffer);
        }
        *(uint*) ((nint) vector + 12) = 0;
        *(uint*) ((nint) vector + 16) = 0;
        *(uint*) ((nint) vector + 20) = 0;
    }
    
    internal static unsafe void AllocatorDeallocate(std.CodeTableAllocator* allocator, CodeTable* _Ptr, uint count) {
        // The count is not used; the whole block is freed through its pointer.
        delete((void*)_Ptr);
    }
    
    internal static unsafe CRuntimeClass* SioAutoLauncherDiagnosticDlg_GetBaseClass() {
        return DialogRuntimeClass();
    }
    
    internal static unsafe void SioAutoLauncherDiagnosticDlg_DoDataExchange(
        CSioAutoLauncherDiagnosticDlg* dlg,
        CDataExchange* pDX)
    {
        DDX_Control(pDX, 1338, (CWnd*)((nint)dlg + 116));
        DDX_Text(pDX, 1338, (ATL.CStringT*)((nint)dlg + 200));
        DDX_Control(pDX, 1336, (CWnd*)((nint)dlg + 204));
        
        int* selection = (int*)((nint)dlg + 288);
        DDX_Radio(pDX, 1336, selection);
        
        DDX_Control(pDX, 1129, (CWnd*)((nint)dlg + 292));
        // Control ID 2 at 376 is bound as a control only, with no value field.
        DDX_Control(pDX, 2, (CWnd*)((nint)dlg + 376));
    }
    
    internal static unsafe AFX_MSGMAP* SioAutoLauncherDiagnosticDlg_GetMessageMap(
        CSioAutoLauncherDiagnosticDlg* dlg)
    {
        return SioAutoLauncherDiagnosticDlg_MessageMap();
    }
    
    internal static unsafe int SioAutoLauncherDiagnosticDlg_OnInitDialog(
        CSioAutoLauncherDiagnosticDlg* dlg)
    {
        // After base initialization, the radio index is forced to 0 and the control at 292 (ID
        // 1129) is disabled. UpdateData(0) then pushes the 0, so the first button shows checked;
        // the forced value must come before that push.
        DialogOnInitDialog((CDialog*)dlg);
        
        *(int*)((nint)dlg + 288) = 0;
        
        EnableWindow((CWnd*)((nint)dlg + 292), 0);
        UpdateData((CWnd*)dlg, 0);
        return 1;
    }
    
    internal static unsafe void SioAutoLauncherDiagnosticDlg_OnTextChange(
        CSioAutoLauncherDiagnosticDlg* dlg)
    {
        UpdateData((CWnd*)dlg, 1);
        // Enables the control at 292 only while the text at 200 is non-empty. It undoes the
        // disabled start set in SioAutoLauncherDiagnosticDlg_OnInitDialog once text is entered.
        if (IsStringEmpty((ATL.CSimpleStringT*)((nint)dlg + 200))) {
            EnableWindow((CWnd*)((nint)dlg + 292), 0);
        } else {
            EnableWindow((CWnd*)((nint)dlg + 292), 1);
        }
    }
    
    internal static unsafe CRuntimeClass* TerminationProbeDepthDlg_GetBaseClass() {
        return DialogRuntimeClass();
    }
    
    internal static unsafe void TerminationProbeDepthDlg_DoDataExchange(CTerminationProbeDepthDlg* dlg, CDataExchange* pDX) {
        // There are three control and text pairs: the type written by
        // TerminationProbeDepthDlg_SetProbeType at 200, the maximum written by
        // TerminationProbeDepthDlg_SetMaxAllowedDepth at 288, and the text at 376 bound to ID
        // 1050.
        DDX_Control(pDX, 1047, (CWnd*)((nint)dlg + 116));
        DDX_Text(pDX, 1047, (ATL.CStringT*)((nint)dlg + 200));
        DDX_Control(pDX, 1051, (CWnd*)((nint)dlg + 204));
        DDX_Text(pDX, 1051, (ATL.CStringT*)((nint)dlg + 288));
        DDX_Control(pDX, 1050, (CWnd*)((nint)dlg + 292));
        DDX_Text(pDX, 1050, (ATL.CStringT*)((nint)dlg + 376));
    }
    
    internal static unsafe AFX_MSGMAP* TerminationProbeDepthDlg_GetMessageMap(CTerminationProbeDepthDlg* dlg) {
        return TerminationProbeDepthDlg_MessageMap();
    }
    
    internal static unsafe void TerminationProbeDepthDlg_SetProbeType(CTerminationProbeDepthDlg* dlg, ATL.CStringT* sProbeType) {
        CopyStringHandle((ATL.CStringT*)((nint)dlg + 200), sProbeType);
    }
    
    internal static unsafe void TerminationProbeDepthDlg_SetMaxAllowedDepth(CTerminationProbeDepthDlg* dlg, ATL.CStringT* sMaxAllowedDepth) {
        CopyStringHandle((ATL.CStringT*)((nint)dlg + 288), sMaxAllowedDepth);
    }
    
    internal static unsafe int TerminationProbeDepthDlg_OnInitDialog(CTerminationProbeDepthDlg* dlg) {
        // Unlike the other OnInitDialog handlers here, nothing runs after base initialization.
        DialogOnInitDialog((CDialog*)dlg);
        return 1;
    }
    
    /// <summary>
    /// The dialog closes only when TerminationProbeDepthDlg_IsDepthValid returns exactly 1.
    /// </summary>
    internal static unsafe void TerminationProbeDepthDlg_OnOK(CTerminationProbeDepthDlg* dlg) {
        // The pull comes first, so TerminationProbeDepthDlg_IsDepthValid checks the text now in
        // the controls.
        UpdateData((CWnd*)dlg, 1);
        if (TerminationProbeDepthDlg_IsDepthValid(dlg) == 1) {
            DialogOnOK((CDialog*)dlg);
        }
    }
    
    /// <summary>
    /// When focus is on a child of this dialog and GetDlgCtrlID reports 2 for it,
    /// TerminationProbeDepthDlg_IsDepthValid is skipped, so that
    /// control can take focus without triggering the check.
    /// </summary>
    internal static unsafe void TerminationProbeDepthDlg_OnDepthKillFocus(CTerminationProbeDepthDlg* dlg) {
        CWnd* focus = WindowFromHandle((HWND__*)GetFocus());
        if (focus != null) {
            int controlId;
            // Offset 32 of a window object holds its handle. The same offset on the dialog gives
            // the parent handle that IsChild tests against.
            HWND__* handle = (HWND__*)*(int*)((nint)focus + 32);
            if (IsChild(*(int*)((nint)dlg + 32), handle) != 0) {
                controlId = GetDlgCtrlID(focus);
                if (2 == controlId) {
                    return;
                }
            }
        }
        // The result is discarded here; only TerminationProbeDepthDlg_OnOK acts on it.
        TerminationProbeDepthDlg_IsDepthValid(dlg);
    }
    
    internal static unsafe int TimeDropPlan_GetFrequency(CTimeDropPlan* plan) {
        // The frequency is a plain int at 124. The setter below copies the value behind the
        // pointer, not the pointer.
        return *(int*)((nint)plan + 124);
    }

    internal static unsafe void TimeDropPlan_SetFrequency(CTimeDropPlan* plan, int* iFrequency) {
        *(int*)((nint)plan + 124) = *iFrequency;
    }
    
    internal static unsafe void TimeDropPlanList_Serialize(CTimeDropPlanDlg.ElementArray* array, CArchive* ar) {
        // Bit 1 of the mode word at offset 24 marks a loading archive, as CArchive::load does.
        // When the bit is clear, the count at offset 8 is written first.
        if ((*(int*)((nint)ar + 24) & 1) == 0) {
            ArchiveWriteCount(ar, (uint)(*(int*)((nint)array + 8)));
        } else {
            uint count = ArchiveReadCount(ar);
            // The array must be resized before SerializeElements runs, because it reads into the
            // buffer at offset 4 using the count at offset 8.
            TimeDropPlanList_SetSize(array, (int) count, -1);
        }
        // Both directions end here. The buffer at 4 and the count at 8 are read after any resize.
        SerializeElements(
            ar,
            *(CTimeDropPlan.TIME_DROP_PLAN_ELEMENT**) ((nint) array + 4),
            *(int*) ((nint) array + 8));
    }
    
    internal static unsafe void TimeList_Serialize(CTimeDropPlanDlg.TimeArray* array, CArchive* ar) {
        // This has the same layout as the element array: the count first, then raw 8-byte time values.
        if ((*(int*)((nint)ar + 24) & 1) == 0) {
            ArchiveWriteCount(ar, (uint)(*(int*)((nint)array + 8)));
        } else {
            uint count = ArchiveReadCount(ar);
            TimeList_SetSize(array, (int) count, -1);
        }
        
        SerializeElements(
            ar,
            *(ATL.CTime**) ((nint) array + 4),
            *(int*) ((nint) array + 8));
    }
    
    internal static unsafe void SerializeElements(
        CArchive* ar,
        CTimeDropPlan.TIME_DROP_PLAN_ELEMENT* pElements,
        int nCount)
    {
        // A null buffer is an error only when there are elements to move; a count of 0 with a null
        // buffer does nothing.
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }
        if ((*(int*)((nint)ar + 24) & 1) == 0) {
            uint toWrite = (uint) nCount;
            CTimeDropPlan.TIME_DROP_PLAN_ELEMENT* ptr = pElements;
            if ((uint)nCount > 0U) {
                do {
                    uint chunk;
                    // Each chunk is at most 178956970 elements of 12 bytes, which is 2147483640
                    // bytes, below int.MaxValue (2147483647), so the int cast when the pointer
                    // advances does not wrap. Example: 5 elements go out as one 60-byte write.
                    if (toWrite < 178956970U) {
                        chunk = toWrite;
                    } else {
                        chunk = 178956970U;
                    }
                    uint byteCount = chunk * 12U;
                    ArchiveWrite(ar, ptr, byteCount);
                    toWrite = toWrite - chunk;
                    ptr = (CTimeDropPlan.TIME_DROP_PLAN_ELEMENT*)((int) byteCount + (nint) ptr);
                } while (toWrite > 0U);
            }

            return;
        }
        uint toRead = (uint) nCount;
        CTimeDropPlan.TIME_DROP_PLAN_ELEMENT* readPtr = pElements;
        if ((uint)nCount <= 0U)
        {
            return;
        }

        while (true) {
            uint chunk;
            if (toRead < 178956970U) {
                chunk = toRead;
            } else {
                chunk = 178956970U;
            }

            uint byteCount = chunk * 12U;
            // A short read leaves the loop and throws endOfFile below. Elements already read stay
            // in the buffer.
            if (ArchiveRead(ar, readPtr, byteCount) != byteCount)
            {
                break;
            }

            toRead = toRead - chunk;
            readPtr = (CTimeDropPlan.TIME_DROP_PLAN_ELEMENT*)((int) byteCount + (nint) readPtr);
            if (toRead > 0U) {
                continue;
            }

            return;
        }
        
        AfxThrowArchiveException(CArchiveException.endOfFile, null);
    }
    
    internal static unsafe void SerializeElements(CArchive* ar, ATL.CTime* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }

        uint remaining;
        uint chunk;

        if ((*(int*)((nint)ar + 24) & 1) == 0) {
            remaining = (uint)nCount;
            ATL.CTime* ptr = pElements;
            if ((uint)nCount > 0U) {
                do {
                    // With 8-byte elements the cap is 268435455, again 2147483640 bytes per chunk.
                    // Example: 3 times go out as one 24-byte write.
                    if (remaining < 268435455U) {
                        chunk = remaining;
                    } else {
                        chunk = 268435455U;
                    }
                    ArchiveWrite(ar, ptr, chunk * 8U);
                    remaining = remaining - chunk;
                    ptr = (ATL.CTime*)((int)(chunk * 8U) + (nint)ptr);
                } while (remaining > 0U);
            }
        } else {
            uint toRead = (uint) nCount;
            ATL.CTime* readPtr = pElements;
            if ((uint)nCount <= 0U) {
                return;
            }

            while (true) {
                uint readChunk;
                if (toRead < 268435455U) {
                    readChunk = toRead;
                } else {
                    readChunk = 268435455U;
                }

                uint byteCount = readChunk * 8U;
                // As in the 12-byte version, a short read falls through to the endOfFile
                // exception.
                if (ArchiveRead(ar, readPtr, byteCount) != byteCount)
                {
                    break;
                }
                
                toRead = toRead - readChunk;
                readPtr = (ATL.CTime*)((int)(readChunk * 8U) + (nint)readPtr);
                if (toRead > 0U) {
                    continue;
                }
                
                return;
            }
            
            AfxThrowArchiveException(CArchiveException.endOfFile, null);
        }
    }
    
    internal static unsafe CRuntimeClass* TimeDropPlanDlg_GetBaseClass() {
        return DialogRuntimeClass();
    }
    
    internal static unsafe void TimeDropPlanDlg_DoDataExchange(CTimeDropPlanDlg* dlg, CDataExchange* pDX) {
        // The four date-time controls at 116, 200, 284 and 368 have no value field here. Their
        // times are copied by the OnTime handlers instead.
        DDX_Control(pDX, 1233, (CWnd*)((nint)dlg + 116));
        DDX_Control(pDX, 1234, (CWnd*)((nint)dlg + 200));
        DDX_Control(pDX, 1235, (CWnd*)((nint)dlg + 284));
        DDX_Control(pDX, 1236, (CWnd*)((nint)dlg + 368));
        DDX_Control(pDX, 1187, (CWnd*)((nint)dlg + 452));
        // DDX_CBIndex stores the selected index of combo box 1187 at 536.
        DDX_CBIndex(pDX, 1187, (int*)((nint)dlg + 536));
        DDX_Control(pDX, 1190, (CWnd*)((nint)dlg + 540));
        DDX_Text(pDX, 1190, (ATL.CStringT*)((nint)dlg + 624));
        DDX_Control(pDX, 1194, (CWnd*)((nint)dlg + 628));
        DDX_Text(pDX, 1194, (ATL.CStringT*)((nint)dlg + 712));
        DDX_Control(pDX, 1195, (CWnd*)((nint)dlg + 716));
        DDX_Text(pDX, 1195, (ATL.CStringT*)((nint)dlg + 800));
        DDX_Control(pDX, 1193, (CWnd*)((nint)dlg + 804));
        DDX_Control(pDX, 1196, (CWnd*)((nint)dlg + 892));
        DDX_Control(pDX, 1197, (CWnd*)((nint)dlg + 980));

        // This index is tested by TimeDropPlanDlg_IsFirstChoice and
        // TimeDropPlanDlg_IsSecondChoice, and reset to -1 by TimeDropPlanDlg_OnSelChange.
        int* choice = (int*)((nint)dlg + 1064);
        DDX_Radio(pDX, 1197, choice);

        DDX_Control(pDX, 1199, (CWnd*)((nint)dlg + 1068));
        DDX_Text(pDX, 1199, (ATL.CStringT*)((nint)dlg + 1152));
        DDX_Control(pDX, 1200, (CWnd*)((nint)dlg + 1156));
        DDX_Text(pDX, 1200, (ATL.CStringT*)((nint)dlg + 1240));
        DDX_Control(pDX, 1201, (CWnd*)((nint)dlg + 1244));
        DDX_Text(pDX, 1201, (ATL.CStringT*)((nint)dlg + 1328));
        DDX_Control(pDX, 1202, (CWnd*)((nint)dlg + 1332));
        DDX_Text(pDX, 1202, (ATL.CStringT*)((nint)dlg + 1416));
        DDX_Control(pDX, 1170, (CWnd*)((nint)dlg + 1420));

        // TimeDropPlanDlg_OnPlanCheck reads this check state to enable or disable the four text
        // fields.
        int* planOn = (int*)((nint)dlg + 1504);
        DDX_Check(pDX, 1170, planOn);
    }
    
    internal static unsafe AFX_MSGMAP* TimeDropPlanDlg_GetMessageMap(CTimeDropPlanDlg* dlg) {
        return TimeDropPlanDlg_MessageMap();
    }
    
    /// <summary>
    /// Returns 1 only for the first radio choice. A value of -1, with no choice made, returns 0
    /// here and from TimeDropPlanDlg_IsSecondChoice.
    /// </summary>
    internal static unsafe int TimeDropPlanDlg_IsFirstChoice(CTimeDropPlanDlg* dlg) {
        var result = 0;
        
        if (*(int*)((nint)dlg + 1064) == 0)
        {
            result = 1;
        }

        return result;
    }

    internal static unsafe int TimeDropPlanDlg_IsSecondChoice(CTimeDropPlanDlg* dlg) {
        var result = 0;
        
        // Returns 1 only for index 1; index 0 and -1 both give 0.
        if (*(int*)((nint) dlg + 1064) == 1)
        {
            result = 1;
        }

        return result;
    }

    internal static unsafe void TimeDropPlanDlg_OnSelChange(CTimeDropPlanDlg* dlg) {
        UpdateData((CWnd*)dlg, 1);
        // Message 327 goes to the handle at 924, which is the control at 892 (ID 1196) plus 32. A
        // result of 0 clears the radio choice and disables the four text controls and the check
        // box at 1420. UpdateData(0) then pushes the -1, so no radio button stays checked.
        if (SendMessageA(*(int*)((nint)dlg + 924), 327U, 0U, 0) == 0) {
            *(int*)((nint)dlg + 1064) = -1;
            EnableWindow((CWnd*)((nint)dlg + 1068), 0);
            EnableWindow((CWnd*)((nint)dlg + 1156), 0);
            EnableWindow((CWnd*)((nint)dlg + 1244), 0);
            EnableWindow((CWnd*)((nint)dlg + 1332), 0);
            EnableWindow((CWnd*)((nint)dlg + 1420), 0);
        }
        UpdateData((CWnd*)dlg, 0);
    }
    
    internal static unsafe void TimeDropPlanDlg_OnTime1Change(
        CTimeDropPlanDlg* dlg,
        tagNMHDR* pNMHDR,
        int* pResult)
    {
        // Each OnTime handler copies its control's time into its own 8-byte CTime slot (1508,
        // 1516, 1524 and 1532, in order) and sets the result to 0.
        DateTimeGetTime((CDateTimeCtrl*)((nint)dlg + 116), (ATL.CTime*)((nint)dlg + 1508));
        *pResult = 0;
    }
    
    internal static unsafe void TimeDropPlanDlg_OnTime2Change(
        CTimeDropPlanDlg* dlg,
        tagNMHDR* pNMHDR,
        int* pResult)
    {
        DateTimeGetTime((CDateTimeCtrl*)((nint)dlg + 200), (ATL.CTime*)((nint)dlg + 1516));
        *pResult = 0;
    }
    
    internal static unsafe void TimeDropPlanDlg_OnTime3Change(
        CTimeDropPlanDlg* dlg,
        tagNMHDR* pNMHDR,
        int* pResult)
    {
        DateTimeGetTime((CDateTimeCtrl*)((nint)dlg + 284), (ATL.CTime*)((nint)dlg + 1524));
        *pResult = 0;
    }
    
    internal static unsafe void TimeDropPlanDlg_OnTime4Change(
        CTimeDropPlanDlg* dlg,
        tagNMHDR* pNMHDR,
        int* pResult)
    {
        DateTimeGetTime((CDateTimeCtrl*)((nint)dlg + 368), (ATL.CTime*)((nint)dlg + 1532));
        *pResult = 0;
    }
    
    internal static unsafe void TimeDropPlanDlg_OnPlanCheck(CTimeDropPlanDlg* dlg) {
        UpdateData((CWnd*)dlg, 1);
        // Unchecked disables, and checked enables, the same four text controls that
        // TimeDropPlanDlg_OnSelChange disables. The check box at 1420 itself is left alone.
        if (*(int*)((nint)dlg + 1504) == 0) {
            EnableWindow((CWnd*)((nint)dlg + 1068), 0);
            EnableWindow((CWnd*)((nint)dlg + 1156), 0);
            EnableWindow((CWnd*)((nint)dlg + 1244), 0);
            EnableWindow((CWnd*)((nint)dlg + 1332), 0);
            return;
        }
        EnableWindow((CWnd*)((nint)dlg + 1068), 1);
        EnableWindow((CWnd*)((nint)dlg + 1156), 1);
        EnableWindow((CWnd*)((nint)dlg + 1244), 1);
        EnableWindow((CWnd*)((nint)dlg + 1332), 1);
    }
    
    internal static unsafe CRuntimeClass* TransmissionSetupDlg_GetBaseClass() {
        return DialogRuntimeClass();
    }
    
    internal static unsafe void TransmissionSetupDlg_DoDataExchange(
        CTransmissionSetupDlg* dlg,
        CDataExchange* pDX)
    {
        // Three check boxes store their states at 200, 376 and 464, and a radio index goes to 288.
        // IDs 1204 and 1205 are exchanged as an int at 552 and a float at 640, so MFC parses their
        // text on a save pass.
        DDX_Control(pDX, 1058, (CWnd*)((nint)dlg + 116));

        int* firstCheck = (int*)((nint)dlg + 200);
        DDX_Check(pDX, 1058, firstCheck);

        DDX_Control(pDX, 1175, (CWnd*)((nint)dlg + 204));

        int* radio = (int*)((nint)dlg + 288);
        DDX_Radio(pDX, 1175, radio);

        DDX_Control(pDX, 1173, (CWnd*)((nint)dlg + 292));

        int* secondCheck = (int*)((nint)dlg + 376);
        DDX_Check(pDX, 1173, secondCheck);

        DDX_Control(pDX, 1174, (CWnd*)((nint)dlg + 380));

        int* thirdCheck = (int*)((nint)dlg + 464);
        DDX_Check(pDX, 1174, thirdCheck);

        DDX_Control(pDX, 1204, (CWnd*)((nint)dlg + 468));
        DDX_Text(pDX, 1204, (int*)((nint)dlg + 552));
        DDX_Control(pDX, 1205, (CWnd*)((nint)dlg + 556));
        DDX_Text(pDX, 1205, (float*)((nint)dlg + 640));
        DDX_Control(pDX, 1328, (CWnd*)((nint)dlg + 644));
    }
    
    internal static unsafe AFX_MSGMAP* TransmissionSetupDlg_GetMessageMap(CTransmissionSetupDlg* dlg) {
        return TransmissionSetupDlg_MessageMap();
    }

    internal static unsafe int TransmissionSetupDlg_GetFirstCheck(CTransmissionSetupDlg* dlg) {
        // Reflects the first check box only as of the last save pass.
        return *(int*)((nint)dlg + 200);
    }
    
    internal static unsafe int Add(CStringArray* array, sbyte* newElement) {
        // The count at offset 8 is the index one past the last element, so SetAtGrow appends
        // there. Example: with 3 strings, the new one lands at index 3 and 3 is returned.
        int index = *(int*) ((nint) array + 8);
        SetAtGrow(array, index, newElement);
        return index;
    }

    internal static unsafe int Document_IsModified(CDocument* doc) {
        // The modified flag is an int at 72, read and written as is, so values other than 0 and 1
        // pass through unchanged.
        return *(int*)((nint)doc + 72);
    }
    
    internal static unsafe void Document_SetModifiedFlag(CDocument* doc, int bModified) {
        *(int*) ((nint) doc + 72) = bModified;
    }

    internal static unsafe int SerialMFC_Open(
        CSerialMFC* serial,
        sbyte* lpszDevice,
        CWnd* pwndDest,
        uint nComMsg,
        int lParam,
        uint dwInQueue,
        uint dwOutQueue)
    {
        HWND__* wnd;
        // A null destination window sends a null handle to SerialWndOpen; otherwise the handle comes from
        // offset 32 of the window.
        if (pwndDest == null)
        {
            wnd = null;
        }
        else
        {
            wnd = (HWND__*)*(int*)((nint)pwndDest + 32);
        }
        return SerialWndOpen((CSerialWnd*)serial, lpszDevice, wnd, nComMsg, lParam, dwInQueue, dwOutQueue);
    }
    
    internal static unsafe CObject* Doc_CreateObject() {
        // 0x950 is 2384 bytes. The highest document field used in this file, the int at 2372, ends
        // within that block.
        CXbtDataRecorderDoc* doc = (CXbtDataRecorderDoc*)@new(0x950);
        bool constructed = false;
        CXbtDataRecorderDoc* result;
        // The flag becomes true only once construction finishes. If Doc_CXbtDataRecorderDoc throws, the finally block
        // hands the raw 0x950-byte block to the unwind helper, so it is not leaked.
        try {
            if (doc != null)
            {
                result = Doc_CXbtDataRecorderDoc(doc);
            }
            else
            {
                // A null allocation gives a null result without running the constructor, and it
                // still counts as finished.
                result = null;
            }
            constructed = true;
        } finally {
            if (!constructed) {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&delete), (void*)doc);
            }
        }
        return (CObject*)result;
    }
    
    internal static unsafe CRuntimeClass* Doc_GetBaseClass() {
        return AmverSeasGpsDocRuntimeClass();
    }
    
    internal static unsafe int Doc_IsAnyNotificationBreached(CXbtDataRecorderDoc* doc) {
        int result = 0;
        uint index = 0U;
        int notifications = *(int*)((nint)doc + 2344);
        std.NotificationVector* vector = (std.NotificationVector*)notifications;
        // The count is (end at 16 minus start at 12) shifted right by 3, so entries are 8 bytes;
        // with start 1000 and end 1024 there are 3. The vector pointer at 2344 is re-read after
        // each entry, and the scan stops at the first STATUS_BREACHED.
        while (index < (uint)(*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12) >> 3)) {
            if (CNotification_getNotificationStatus(NotificationEntry_GetNotification(NotificationVector_At(notifications, index))) == CNotification.ENotificationStatus.STATUS_BREACHED)
            {
                result = 1;
                break;
            }
            
            index ++;
            notifications = *(int*)((nint)doc + 2344);
            vector = (std.NotificationVector*)notifications;
        }

        return result;
    }
    
    internal static unsafe float Doc_GetField2356(CXbtDataRecorderDoc* doc) {
        return *(float*)((nint)doc + 2356);
    }
    
    internal static unsafe DataTable Doc_GetDropTable(CXbtDataRecorderDoc* doc) {
        // The int at 2360 is a GCHandle turned into an IntPtr. Its target is cast to DataTable,
        // which throws InvalidCastException if the target is any other type.
        var handlePointer = new System.IntPtr(*(int*)((nint)doc + 2360));
        var handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(handlePointer);
        return (DataTable) handle.Target;
    }
    
    /// <summary>
    /// The document setters here take a pointer and store the value behind it, not the pointer
    /// itself.
    /// </summary>
    internal static unsafe void Doc_SetButtonEndLaunchPressed(CXbtDataRecorderDoc* doc, int* bButtonEndLaunchPressed) {
        *(int*)((nint)doc + 2372) = *bButtonEndLaunchPressed;
    }
    
    internal static unsafe void Doc_SetStopSendingPulseToSioWatchdog(CXbtDataRecorderDoc* doc, int* bStopSendingPulseToSioWatchdog) {
        *(int*)((nint)doc + 1048) = *bStopSendingPulseToSioWatchdog;
    }
    
    internal static unsafe int Doc_IsReceivingData(CXbtDataRecorderDoc* doc) {
        return *(int*)((nint)doc + 1060);
    }
    
    internal static unsafe void CMk21MessageHandler_Destroy(CMk21MessageHandler* handler) {
        // Forwards destruction to the base message handler type.
        CMk21MessageHandlerBase_Destroy((CMk21MessageHandlerBase*)handler);
    }
    
    internal static unsafe void SerialMFC_Close(CSerialMFC* serial) {
        // Closing goes through the same CSerialWnd base that SerialMFC_Open uses.
        SerialWndClose((CSerialWnd*)serial);
    }

    internal static unsafe int Doc_IsField1052Set(CXbtDataRecorderDoc* doc) {
        int result = 0;
        bool isSet;
        // Reads 8 bytes at 1052 and returns 1 for any nonzero value, 0 otherwise.
        if (*(long*)((nint)doc + 1052) != 0L) {
            isSet = true;
        } else {
            isSet = false;
        }

        if (isSet) {
            result = 1;
        }
        return result;
    }
    
    internal static unsafe CXbtLauncher.EXbtLauncherType Doc_GetSecondLauncherType(CXbtDataRecorderDoc* doc) {
        // The second launcher type is at 1180 and the first at 1176, four bytes apart.
        return *(CXbtLauncher.EXbtLauncherType*)((nint)doc + 1180);
    }
    
    internal static unsafe void Doc_SetSecondLauncherType(CXbtDataRecorderDoc* doc, CXbtLauncher.EXbtLauncherType* eXbtLauncherType) {
        *(CXbtLauncher.EXbtLauncherType*)((nint)doc + 1180) = *eXbtLauncherType;
    }
    
    internal static unsafe CXbtLauncher.EXbtLauncherType Doc_GetFirstLauncherType(CXbtDataRecorderDoc* doc) {
        return *(CXbtLauncher.EXbtLauncherType*)((nint)doc + 1176);
    }
    
    internal static unsafe void Doc_SetFirstLauncherType(CXbtDataRecorderDoc* doc, CXbtLauncher.EXbtLauncherType* eXbtLauncherType) {
        *(CXbtLauncher.EXbtLauncherType*)((nint)doc + 1176) = *eXbtLauncherType;
    }
    
    internal static unsafe void Doc_CheckTempTransmissionQueue(CXbtDataRecorderDoc* doc) {
        // The queue object is embedded in the document at 1064, so its address is passed. The
        // reader thread at 1084, by contrast, is a stored pointer that gets dereferenced.
        CheckTempTransmissionQueue_Check((CCheckTempTransmissionQueue*)((nint)doc + 1064));
    }
    
    internal static unsafe CStringArray* Doc_GetLaunchNotes(CXbtDataRecorderDoc* doc) {
        // Returns the stored pointer itself, so changes made through it, for example by Add, act
        // on the document's array.
        return (CStringArray*)*(int*)((nint)doc + 2348);
    }
    
    internal static unsafe CReadDevilSerialPortThread* Doc_GetReadSerialPortThread(CXbtDataRecorderDoc* doc) {
        return (CReadDevilSerialPortThread*)*(int*)((nint)doc + 1084);
    }
    
    /// <summary>
    /// This waits on the handle of the reader thread at offset 1084 (its m_hThread, at 44) with
    /// timeout 0xFFFFFFFF, which is INFINITE for the Win32 wait functions, so it blocks until the
    /// thread has ended.
    /// </summary>
    internal static unsafe void Doc_WaitForReaderThread(CXbtDataRecorderDoc* doc) {
        WaitForSingleObject(*(void**)(*(int*)((nint)doc + 1084) + 44), 0xFFFFFFFF);
    }

    /// <summary>
    /// Any nonzero result from AmverSeasGpsDocComparePositions becomes exactly 1.
    /// </summary>
    internal static unsafe int Doc_ComparePositions(CXbtDataRecorderDoc* doc) {
        int result;
        if (AmverSeasGpsDocComparePositions((CAmverSeasGpsDoc*)doc) != 0) {
            result = 1;
        } else {
            result = 0;
        }
        return result;
    }
    
    internal static unsafe int Doc_GetHardwareSystem(CXbtDataRecorderDoc* doc) {
        // The hardware system at 1128 and the driver mode at 1132 are plain ints, each with a
        // matching setter.
        return *(int*)((nint)doc + 1128);
    }
    
    internal static unsafe void Doc_SetHardwareSystem(CXbtDataRecorderDoc* doc, int* iHardwareSystem) {
        *(int*)((nint)doc + 1128) = *iHardwareSystem;
    }
    
    internal static unsafe int Doc_GetDriverMode(CXbtDataRecorderDoc* doc) {
        return *(int*)((nint)doc + 1132);
    }
    
    internal static unsafe void Doc_SetDriverMode(CXbtDataRecorderDoc* doc, int* iDriverMode) {
        *(int*)((nint)doc + 1132) = *iDriverMode;
    }
    
    internal static unsafe int Doc_GetSaveWithoutQuestion(CXbtDataRecorderDoc* doc) {
        return *(int*)((nint)doc + 2280);
    }
}
