internal partial class Module1
{
    /// <summary>
    /// Resets the plan in three phases. The embedded waypoints and the route are cleared first.
    /// Next the int slots from 20 to 44 are set, all to 0 except offset 32, which becomes 1. Last,
    /// the string at offset 48 is emptied. Run it again on an already reset plan and it writes the
    /// same values.
    /// </summary>
    internal static unsafe void ResetSailingPlan(CSailingPlan* plan)
    {
        // Clears the waypoint embedded at offset 52 first, then ClearRoute, then the waypoint at offset
        // 12, before the scalar fields below are reset; the counters from offset 20 on are set
        // after the waypoints, so nothing read during clearing sees the new values.
        ResetWayPoint(GetHeldWayPoint((DestinationHolder*)((nint)plan + 52)));
        ClearRoute(plan);
        // The waypoint at offset 12 is cleared after ClearRoute, so the route's clearing still
        // sees the old contents of this waypoint.
        ResetWayPoint(GetHeldWayPoint((ReportWayPointHolder*)((nint)plan + 12)));
        *(int*)((nint)plan + 20) = 0;
        *(int*)((nint)plan + 24) = 0;
        *(int*)((nint)plan + 28) = 0;
        *(int*)((nint)plan + 32) = 1;
        *(int*)((nint)plan + 36) = 0;
        *(int*)((nint)plan + 40) = 0;
        *(int*)((nint)plan + 44) = 0;
        // The string at offset 48 is the last member reset. After this call IsSailingPlanEmpty can
        // return 1 only if IsReportEmpty also accepts the rest of the plan.
        EmptyString((ATL.CSimpleStringT*)((nint)plan + 48));
    }

    /// <summary>
    /// Returns 1 only when three things hold together: the waypoint at offset 52 reports 1, the
    /// list at offset 60 holds no entries, and the base report check IsReportEmpty also returns 1. Any other
    /// combination gives 0.
    /// </summary>
    internal static unsafe int IsSailingPlanEmpty(CSailingPlan* plan)
    {
        std.WayPointVector* wayPoints;
        int result = 0;
        // The checks short-circuit. If the waypoint test fails, the vector and IsReportEmpty are
        // never touched.
        if (IsWayPointEmpty(GetHeldWayPoint((DestinationHolder*)((nint)plan + 52))) == 1) {
            // Offset 60 holds a pointer to the route vector, the same pointer GetRoute returns. It
            // is read as a 32-bit int and cast back to a pointer.
            wayPoints = (std.WayPointVector*)*(int*)((nint)plan + 60);
            // The int at offset 16 minus the int at offset 12 gives a byte span, and the -8 mask
            // rounds it down to a multiple of 8. A span of 0 counts as empty; a span of 24 gives
            // 24 and is not empty. IsReportEmpty runs only when the masked span is 0.
            if ((*(int*)((nint)wayPoints + 16) - *(int*)((nint)wayPoints + 12) & -8) == 0 && IsReportEmpty((CAmverReport*)plan) == 1) {
                result = 1;
            }
        }
        // The result stays at 0 unless both nested tests pass. Callers can compare it to 1 the
        // same way the code compares its callees' results.
        return result;
    }

    internal static unsafe std.WayPointVector* GetRoute(CSailingPlan* plan)
    {
        // Returns the stored vector pointer itself. Anything the caller changes through it is seen
        // later by IsSailingPlanEmpty.
        return (std.WayPointVector*)*(int*)((nint)plan + 60);
    }

    internal static unsafe void DestroyWayPointVectorProxy(std.WayPointVectorProxy* proxy)
    {
        // Frees the object whose pointer is stored in the proxy's first int. The proxy's own
        // memory is not released here, and the stored pointer is left as it was.
        delete((void*)*(int*)proxy);
    }

    internal static unsafe HINSTANCE__* DllIsolationWrapperGetModuleHandle(CDllIsolationWrapperBase* wrapper)
    {
        // Offset 4 caches the module handle. Once it is nonzero, later calls skip the lookup and
        // return it directly.
        if (*(int*)((nint)wrapper + 4) == 0) {
            HINSTANCE__* library, moduleHandle;
            ATL.CSimpleStringT* libraryName = (ATL.CSimpleStringT*)((nint)wrapper + 12);
            // The library name comes from the string at offset 12. GetModuleHandleA finds a module
            // that is already mapped without adding a reference to it.
            moduleHandle = GetModuleHandleA(GetString(libraryName));
            *(int*)((nint)wrapper + 4) = (int)moduleHandle;
            if (moduleHandle == null) {
                // LoadLibraryA is tried only when the module is not already mapped. If it also
                // fails, offset 4 stays 0 and the next call tries both lookups again.
                library = LoadLibraryA(GetString(libraryName));
                *(int*)((nint)wrapper + 4) = (int)library;
                int loaded;
                // Offset 8 becomes 1 only when this wrapper loaded the library itself. When
                // GetModuleHandleA succeeds, the byte at offset 8 is not written at all.
                if ((nint)library == 0) {
                    loaded = 0;
                }
                else {
                    loaded = 1;
                }
                *(sbyte*)((nint)wrapper + 8) = (sbyte)loaded;
            }
        }
        // Returns the cached value, which is null only if both lookups failed.
        return (HINSTANCE__*)*(int*)((nint)wrapper + 4);
    }

    internal static unsafe int ComboBoxGetCurSel(CComboBox* comboBox)
    {
        // Offset 32 holds the window handle of the combo box. Message 327 is CB_GETCURSEL, which
        // returns the zero-based index of the selected item, or CB_ERR (-1) when nothing is
        // selected.
        return SendMessageA(*(int*)((nint)comboBox + 32), 327u, 0u, 0);
    }

    internal static unsafe CRuntimeClass* SailingPlanDlgGetBaseClass()
    {
        // Gives the same runtime class as the other two base-class getters in this class.
        return ObjectRuntimeClass();
    }

    /// <summary>
    /// Copies the caller's int unchanged into offset 5796. No other routine shown here reads that
    /// slot.
    /// </summary>
    internal static unsafe void SailingPlanDlgSetYes(CSailingPlanDlg* dlg, int* bYes)
    {
        *(int*)((nint)dlg + 5796) = *bYes;
    }

    internal static unsafe void SailingPlanDlgDoDataExchange(CSailingPlanDlg* dlg, CDataExchange* pDX)
    {
        // Each control is bound with DDX_Control before any value binding for the same ID. The
        // value member usually sits 84 bytes after its control: the control at 392 keeps its text
        // at 476, and the control at 1008 keeps its check state at 1092.
        DDX_Control(pDX, 1087, (CWnd*)((nint)dlg + 120));
        ATL.CStringT* text1121, text1120, text1119, text1118, text1115, text1132, text1130, text1128, text1126, text1093, text1077, text1075, text1071, text1070;
        ATL.CStringT* text1087 = (ATL.CStringT*)((nint)dlg + 204);
        // In MFC the direction comes from the exchange object. When saving, the control text is
        // read into the member; otherwise the member is written to the control.
        DDX_Text(pDX, 1087, text1087);
        // DDV_MaxChars must follow its DDX_Text. On load it caps the edit at 2 characters. On
        // save, longer text fails validation, the exchange stops there, and the bindings after it
        // are not processed.
        DDV_MaxChars(pDX, text1087, 2);
        DDX_Control(pDX, 1154, (CWnd*)((nint)dlg + 208));
        // Binds the picker's time to the CTime at offset 292. OnDepartureDateChange also writes
        // this member directly from control 1154.
        DDX_DateTimeCtrl(pDX, 1154, (ATL.CTime*)((nint)dlg + 292));
        DDX_Control(pDX, 1041, (CWnd*)((nint)dlg + 300));
        DDX_DateTimeCtrl(pDX, 1041, (ATL.CTime*)((nint)dlg + 384));
        DDX_Control(pDX, 1070, (CWnd*)((nint)dlg + 392));
        text1070 = (ATL.CStringT*)((nint)dlg + 476);
        DDX_Text(pDX, 1070, text1070);
        DDV_MaxChars(pDX, text1070, 2);
        DDX_Control(pDX, 1071, (CWnd*)((nint)dlg + 480));
        text1071 = (ATL.CStringT*)((nint)dlg + 564);
        DDX_Text(pDX, 1071, text1071);
        DDV_MaxChars(pDX, text1071, 2);
        DDX_Control(pDX, 1073, (CWnd*)((nint)dlg + 568));
        DDX_Text(pDX, 1073, (ATL.CStringT*)((nint)dlg + 652));
        DDX_Control(pDX, 1075, (CWnd*)((nint)dlg + 656));
        text1075 = (ATL.CStringT*)((nint)dlg + 740);
        DDX_Text(pDX, 1075, text1075);
        // This field allows 3 characters where its neighbours allow 2. The route group at 1130 and
        // the destination group at 1120 use the same 3-character limit.
        DDV_MaxChars(pDX, text1075, 3);
        DDX_Control(pDX, 1077, (CWnd*)((nint)dlg + 744));
        text1077 = (ATL.CStringT*)((nint)dlg + 828);
        DDX_Text(pDX, 1077, text1077);
        DDV_MaxChars(pDX, text1077, 2);
        DDX_Control(pDX, 1079, (CWnd*)((nint)dlg + 832));
        DDX_Text(pDX, 1079, (ATL.CStringT*)((nint)dlg + 916));
        DDX_Control(pDX, 1081, (CWnd*)((nint)dlg + 920));
        DDX_Text(pDX, 1081, (ATL.CStringT*)((nint)dlg + 1004));
        DDX_Control(pDX, 1040, (CWnd*)((nint)dlg + 1008));
        DDX_Check(pDX, 1040, (int*)((nint)dlg + 1092));
        // The controls at 4868, 4952 and 5036 get no value binding, and the enable routines and
        // handlers below switch them on and off. This call binds 4868, the first of them.
        DDX_Control(pDX, 1022, (CWnd*)((nint)dlg + 4868));
        DDX_Control(pDX, 1023, (CWnd*)((nint)dlg + 4952));
        DDX_Control(pDX, 1018, (CWnd*)((nint)dlg + 5036));
        DDX_Control(pDX, 1104, (CWnd*)((nint)dlg + 5120));
        DDX_Control(pDX, 1093, (CWnd*)((nint)dlg + 1184));
        text1093 = (ATL.CStringT*)((nint)dlg + 1268);
        DDX_Text(pDX, 1093, text1093);
        DDV_MaxChars(pDX, text1093, 2);
        // The route group repeats the departure layout: two pickers, then length-limited edits,
        // then a check at 2068.
        DDX_Control(pDX, 1122, (CWnd*)((nint)dlg + 1272));
        DDX_DateTimeCtrl(pDX, 1122, (ATL.CTime*)((nint)dlg + 1356));
        DDX_Control(pDX, 1124, (CWnd*)((nint)dlg + 1364));
        DDX_DateTimeCtrl(pDX, 1124, (ATL.CTime*)((nint)dlg + 1448));
        DDX_Control(pDX, 1126, (CWnd*)((nint)dlg + 1456));
        text1126 = (ATL.CStringT*)((nint)dlg + 1540);
        DDX_Text(pDX, 1126, text1126);
        DDV_MaxChars(pDX, text1126, 2);
        DDX_Control(pDX, 1128, (CWnd*)((nint)dlg + 1544));
        text1128 = (ATL.CStringT*)((nint)dlg + 1628);
        DDX_Text(pDX, 1128, text1128);
        DDV_MaxChars(pDX, text1128, 2);
        DDX_Control(pDX, 1092, (CWnd*)((nint)dlg + 1632));
        DDX_Text(pDX, 1092, (ATL.CStringT*)((nint)dlg + 1716));
        DDX_Control(pDX, 1130, (CWnd*)((nint)dlg + 1720));
        text1130 = (ATL.CStringT*)((nint)dlg + 1804);
        DDX_Text(pDX, 1130, text1130);
        DDV_MaxChars(pDX, text1130, 3);
        DDX_Control(pDX, 1132, (CWnd*)((nint)dlg + 1808));
        text1132 = (ATL.CStringT*)((nint)dlg + 1892);
        DDX_Text(pDX, 1132, text1132);
        DDV_MaxChars(pDX, text1132, 2);
        DDX_Control(pDX, 1091, (CWnd*)((nint)dlg + 1896));
        DDX_Text(pDX, 1091, (ATL.CStringT*)((nint)dlg + 1980));
        DDX_Control(pDX, 1027, (CWnd*)((nint)dlg + 1984));
        DDX_Check(pDX, 1027, (int*)((nint)dlg + 2068));
        // These four route controls have no value binding. The handlers below enable and disable
        // the controls at 5204, 5288 and 5372, and EnableRoutePosition includes the one at 5456.
        DDX_Control(pDX, 1025, (CWnd*)((nint)dlg + 5204));
        DDX_Control(pDX, 1031, (CWnd*)((nint)dlg + 5288));
        DDX_Control(pDX, 1020, (CWnd*)((nint)dlg + 5372));
        DDX_Control(pDX, 1106, (CWnd*)((nint)dlg + 5456));
        DDX_Control(pDX, 1140, (CWnd*)((nint)dlg + 2072));
        // The destination group repeats the same pattern, starting at offset 2156.
        DDX_Control(pDX, 1115, (CWnd*)((nint)dlg + 2156));
        text1115 = (ATL.CStringT*)((nint)dlg + 2240);
        DDX_Text(pDX, 1115, text1115);
        DDV_MaxChars(pDX, text1115, 2);
        DDX_Control(pDX, 1116, (CWnd*)((nint)dlg + 2244));
        DDX_DateTimeCtrl(pDX, 1116, (ATL.CTime*)((nint)dlg + 2328));
        DDX_Control(pDX, 1117, (CWnd*)((nint)dlg + 2336));
        DDX_DateTimeCtrl(pDX, 1117, (ATL.CTime*)((nint)dlg + 2420));
        DDX_Control(pDX, 1118, (CWnd*)((nint)dlg + 2428));
        text1118 = (ATL.CStringT*)((nint)dlg + 2512);
        DDX_Text(pDX, 1118, text1118);
        DDV_MaxChars(pDX, text1118, 2);
        DDX_Control(pDX, 1119, (CWnd*)((nint)dlg + 2516));
        text1119 = (ATL.CStringT*)((nint)dlg + 2600);
        DDX_Text(pDX, 1119, text1119);
        DDV_MaxChars(pDX, text1119, 2);
        DDX_Control(pDX, 1109, (CWnd*)((nint)dlg + 2604));
        DDX_Text(pDX, 1109, (ATL.CStringT*)((nint)dlg + 2688));
        DDX_Control(pDX, 1120, (CWnd*)((nint)dlg + 2692));
        text1120 = (ATL.CStringT*)((nint)dlg + 2776);
        DDX_Text(pDX, 1120, text1120);
        DDV_MaxChars(pDX, text1120, 3);
        DDX_Control(pDX, 1121, (CWnd*)((nint)dlg + 2780));
        text1121 = (ATL.CStringT*)((nint)dlg + 2864);
        DDX_Text(pDX, 1121, text1121);
        DDV_MaxChars(pDX, text1121, 2);
        DDX_Control(pDX, 1110, (CWnd*)((nint)dlg + 2868));
        DDX_Text(pDX, 1110, (ATL.CStringT*)((nint)dlg + 2952));
        DDX_Control(pDX, 1134, (CWnd*)((nint)dlg + 2956));
        DDX_Text(pDX, 1134, (ATL.CStringT*)((nint)dlg + 3040));
        DDX_Control(pDX, 1141, (CWnd*)((nint)dlg + 5540));
        DDX_Control(pDX, 1038, (CWnd*)((nint)dlg + 5624));
        DDX_Control(pDX, 1033, (CWnd*)((nint)dlg + 5708));
        DDX_Control(pDX, 1135, (CWnd*)((nint)dlg + 3044));
        DDX_Text(pDX, 1135, (ATL.CStringT*)((nint)dlg + 3128));
        // Here the value still sits 84 bytes after its control (3388 to 3472). The radio binding
        // that follows does not match the next DDX_Control offset.
        DDX_Control(pDX, 1138, (CWnd*)((nint)dlg + 3388));
        DDX_Text(pDX, 1138, (ATL.CStringT*)((nint)dlg + 3472));
        DDX_Control(pDX, 1136, (CWnd*)((nint)dlg + 3300));
        // DDX_Radio binds the radio group that begins at control 1136 to the index at offset 3384.
        // OnUseSpeedRadio sets that index to 1 and OnDestinationClear sets it to -1, which leaves no button selected.
        DDX_Radio(pDX, 1136, (int*)((nint)dlg + 3384));
        // DDX_Radio uses the first button's ID, 1136, for the whole group. The control objects at
        // 3216 and 3132 are bound separately for enabling.
        DDX_Control(pDX, 1137, (CWnd*)((nint)dlg + 3216));
        DDX_Control(pDX, 1056, (CWnd*)((nint)dlg + 3132));
        DDX_Control(pDX, 1001, (CWnd*)((nint)dlg + 3476));
        DDX_Control(pDX, 1000, (CWnd*)((nint)dlg + 3912));
        // The control at offset 4080 has its window handle at 4112, which is 32 bytes further.
        // OnRouteListItemChanged reads that handle to query the current selection.
        DDX_Control(pDX, 1002, (CWnd*)((nint)dlg + 4080));
        DDX_Control(pDX, 1139, (CWnd*)((nint)dlg + 4780));
        DDX_Text(pDX, 1139, (ATL.CStringT*)((nint)dlg + 4864));
        DDX_Control(pDX, 1142, (CWnd*)((nint)dlg + 4164));
        // The seven checks from 1142 to 1148 each use the control offset plus 84. Check 1148 is
        // bound before 1147, so the offsets are in call order even though the IDs are not.
        DDX_Check(pDX, 1142, (int*)((nint)dlg + 4248));
        DDX_Control(pDX, 1143, (CWnd*)((nint)dlg + 4252));
        DDX_Check(pDX, 1143, (int*)((nint)dlg + 4336));
        DDX_Control(pDX, 1144, (CWnd*)((nint)dlg + 4340));
        DDX_Check(pDX, 1144, (int*)((nint)dlg + 4424));
        DDX_Control(pDX, 1145, (CWnd*)((nint)dlg + 4428));
        DDX_Check(pDX, 1145, (int*)((nint)dlg + 4512));
        DDX_Control(pDX, 1146, (CWnd*)((nint)dlg + 4516));
        DDX_Check(pDX, 1146, (int*)((nint)dlg + 4600));
        DDX_Control(pDX, 1148, (CWnd*)((nint)dlg + 4604));
        DDX_Check(pDX, 1148, (int*)((nint)dlg + 4688));
        DDX_Control(pDX, 1147, (CWnd*)((nint)dlg + 4692));
        DDX_Check(pDX, 1147, (int*)((nint)dlg + 4776));
        // This check is exchanged last, and its value sits at 1180, just after the control at
        // 1096.
        DDX_Control(pDX, 1152, (CWnd*)((nint)dlg + 1096));
        DDX_Check(pDX, 1152, (int*)((nint)dlg + 1180));
    }

    internal static unsafe AFX_MSGMAP* SailingPlanDlgGetMessageMap(CSailingPlanDlg* dlg)
    {
        // Ignores the dialog pointer and returns the same message map for every instance.
        return SailingPlanMessageMap();
    }

    internal static unsafe void EnableRouteDateTime(CSailingPlanDlg* dlg, int* bEnable)
    {
        // Enables or disables the two route pickers bound to 1122 and 1124. Any nonzero value
        // enables them.
        EnableWindow((CWnd*)((nint)dlg + 1272), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 1364), *bEnable);
    }

    internal static unsafe void EnableDestinationDateTime(CSailingPlanDlg* dlg, int* bEnable)
    {
        // Covers the destination pickers bound to 1116 and 1117, the same pair that
        // EnableDestinationGroup also sets.
        EnableWindow((CWnd*)((nint)dlg + 2244), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 2336), *bEnable);
    }

    internal static unsafe void EnableDepartureButtons(CSailingPlanDlg* dlg, int* bEnable)
    {
        // Only the buttons at 4868 and 5036 are set here. The one at 4952 is left alone, and only
        // OnDepartureClear disables it.
        EnableWindow((CWnd*)((nint)dlg + 4868), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 5036), *bEnable);
    }

    internal static unsafe void EnableDestinationButtons(CSailingPlanDlg* dlg, int* bEnable)
    {
        // Likewise skips the destination button at 5624, which only OnDestinationClear disables.
        EnableWindow((CWnd*)((nint)dlg + 5540), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 5708), *bEnable);
    }

    /// <summary>
    /// Sets the enabled state of the whole group bound around controls 1115 to 1141. The controls
    /// at 2244 and 2336 are also handled by EnableDestinationDateTime, so either routine can change them.
    /// </summary>
    internal static unsafe void EnableDestinationGroup(CSailingPlanDlg* dlg, int* bEnable)
    {
        // The first window is the edit bound at 2156. Its text member at 2240 is not changed here.
        EnableWindow((CWnd*)((nint)dlg + 2156), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 2244), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 2336), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 2428), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 2516), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 2604), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 2692), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 2780), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 2868), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 2956), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 3044), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 3388), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 3132), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 3216), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 3300), *bEnable);
        // The last two calls repeat EnableDestinationButtons, so one call here already sets those
        // buttons.
        EnableWindow((CWnd*)((nint)dlg + 5540), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 5708), *bEnable);
    }

    internal static unsafe void EnableRoutePosition(CSailingPlanDlg* dlg, int* bEnable)
    {
        // Toggles the six route position edits and the control at 5456. The pickers and the check
        // at 1984 are left untouched.
        EnableWindow((CWnd*)((nint)dlg + 1456), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 1544), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 1632), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 1720), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 1808), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 1896), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 5456), *bEnable);
    }

    internal static unsafe void EnableDepartureGroup(CSailingPlanDlg* dlg, int* bEnable)
    {
        // Toggles every departure control from the first edit through the check at 1008.
        EnableWindow((CWnd*)((nint)dlg + 120), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 208), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 300), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 392), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 480), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 568), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 656), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 744), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 832), *bEnable);
        EnableWindow((CWnd*)((nint)dlg + 920), *bEnable);
        // The check control's window is enabled or disabled like the rest of the group.
        EnableWindow((CWnd*)((nint)dlg + 1008), *bEnable);
        *(int*)((nint)dlg + 1092) = 0;
    }

    /// <summary>
    /// UpdateData(1) pulls the values from the controls into the fields before TakeDeparture, TakeRoute and TakeDestination run, and
    /// UpdateData(0) pushes the results back afterwards. Without the first call the three routines would
    /// work on stale values.
    /// </summary>
    internal static unsafe void SailingPlanOnOK(CSailingPlanDlg* dlg)
    {
        UpdateData((CWnd*)dlg, 1);
        // Departure, route and destination are processed in this order, all on the values the
        // previous call just loaded.
        TakeDeparture(dlg);
        TakeRoute(dlg);
        TakeDestination(dlg);
        // Any fields the three routines changed are shown in the controls only after this push.
        UpdateData((CWnd*)dlg, 0);
    }

    /// <summary>
    /// The same pattern repeats in each of the handlers that follow. First focus moves on to the next
    /// field of the group. Then the two buttons of the group are disabled when the matching check, IsDepartureEmpty,
    /// IsRouteWayPointEmpty or IsDestinationEmpty, returns 1, and enabled for any other result.
    /// </summary>
    internal static unsafe void OnDepartureLatitudeHemisphereChange(CSailingPlanDlg* dlg)
    {
        // Focus moves to the control bound to 1075, which comes after the latitude field in the
        // group.
        SetFocus((CWnd*)((nint)dlg + 656));
        // The button state is recomputed on every change, so clearing the last field disables both
        // buttons again.
        if (IsDepartureEmpty(dlg) == 1) {
            EnableWindow((CWnd*)((nint)dlg + 4868), 0);
            EnableWindow((CWnd*)((nint)dlg + 5036), 0);
        }
        else {
            EnableWindow((CWnd*)((nint)dlg + 4868), 1);
            EnableWindow((CWnd*)((nint)dlg + 5036), 1);
        }
    }

    internal static unsafe void OnDepartureLongitudeHemisphereChange(CSailingPlanDlg* dlg)
    {
        // Focus moves to the control bound to 1081.
        SetFocus((CWnd*)((nint)dlg + 920));
        if (IsDepartureEmpty(dlg) == 1) {
            EnableWindow((CWnd*)((nint)dlg + 4868), 0);
            EnableWindow((CWnd*)((nint)dlg + 5036), 0);
        }
        else {
            EnableWindow((CWnd*)((nint)dlg + 4868), 1);
            EnableWindow((CWnd*)((nint)dlg + 5036), 1);
        }
    }

    internal static unsafe void OnDepartureFirstFieldChange(CSailingPlanDlg* dlg)
    {
        // Focus moves to the departure date picker bound to 1154.
        SetFocus((CWnd*)((nint)dlg + 208));
        if (IsDepartureEmpty(dlg) == 1) {
            EnableWindow((CWnd*)((nint)dlg + 4868), 0);
            EnableWindow((CWnd*)((nint)dlg + 5036), 0);
        }
        else {
            EnableWindow((CWnd*)((nint)dlg + 4868), 1);
            EnableWindow((CWnd*)((nint)dlg + 5036), 1);
        }
    }

    /// <summary>
    /// After ClearDeparture runs, all three buttons of the first group are disabled, the one at 4952 included.
    /// UpdateData(0) then refreshes the controls so they show the updated fields.
    /// </summary>
    internal static unsafe void OnDepartureClear(CSailingPlanDlg* dlg)
    {
        // ClearDeparture runs before the buttons are disabled, so the new state does not depend on
        // what it leaves in the fields.
        ClearDeparture(dlg);
        EnableWindow((CWnd*)((nint)dlg + 4868), 0);
        EnableWindow((CWnd*)((nint)dlg + 5036), 0);
        EnableWindow((CWnd*)((nint)dlg + 4952), 0);
        // The push happens after the buttons are disabled. Only the bound values are redrawn; the
        // enabled states are not touched.
        UpdateData((CWnd*)dlg, 0);
    }

    internal static unsafe void OnRouteLatitudeHemisphereChange(CSailingPlanDlg* dlg)
    {
        // Focus moves to the route edit bound to 1130. The buttons switched here are the ones at
        // 5204 and 5372.
        SetFocus((CWnd*)((nint)dlg + 1720));
        if (IsRouteWayPointEmpty(dlg) == 1) {
            EnableWindow((CWnd*)((nint)dlg + 5204), 0);
            EnableWindow((CWnd*)((nint)dlg + 5372), 0);
        }
        else {
            EnableWindow((CWnd*)((nint)dlg + 5204), 1);
            EnableWindow((CWnd*)((nint)dlg + 5372), 1);
        }
    }

    internal static unsafe void OnRouteLongitudeHemisphereChange(CSailingPlanDlg* dlg)
    {
        // Focus moves to the route check bound to 1027.
        SetFocus((CWnd*)((nint)dlg + 1984));
        if (IsRouteWayPointEmpty(dlg) == 1) {
            EnableWindow((CWnd*)((nint)dlg + 5204), 0);
            EnableWindow((CWnd*)((nint)dlg + 5372), 0);
        }
        else {
            EnableWindow((CWnd*)((nint)dlg + 5204), 1);
            EnableWindow((CWnd*)((nint)dlg + 5372), 1);
        }
    }

    internal static unsafe void OnRouteFirstFieldChange(CSailingPlanDlg* dlg)
    {
        // Focus moves to the route date picker bound to 1122.
        SetFocus((CWnd*)((nint)dlg + 1272));
        if (IsRouteWayPointEmpty(dlg) == 1) {
            EnableWindow((CWnd*)((nint)dlg + 5204), 0);
            EnableWindow((CWnd*)((nint)dlg + 5372), 0);
        }
        else {
            EnableWindow((CWnd*)((nint)dlg + 5204), 1);
            EnableWindow((CWnd*)((nint)dlg + 5372), 1);
        }
    }

    internal static unsafe void OnRouteClear(CSailingPlanDlg* dlg)
    {
        // The route clear also disables the control at 5288. The three field-change handlers above
        // never re-enable it; only a list selection does.
        ClearRouteWayPoint(dlg);
        EnableWindow((CWnd*)((nint)dlg + 5204), 0);
        EnableWindow((CWnd*)((nint)dlg + 5372), 0);
        EnableWindow((CWnd*)((nint)dlg + 5288), 0);
        UpdateData((CWnd*)dlg, 0);
    }

    internal static unsafe void OnRouteListItemChanged(CSailingPlanDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
    {
        // Message 4108 is LVM_GETNEXTITEM. Starting from -1 with flag 2 (LVNI_SELECTED) it returns
        // the index of the first selected item, or -1 when none is selected. With no selection the
        // buttons keep whatever state they had.
        if (SendMessageA(*(int*)((nint)dlg + 4112), 4108u, uint.MaxValue, 2) >= 0) {
            // Shows the selected waypoint before the three buttons are enabled, so they are never
            // enabled while the old values are still displayed.
            ShowSelectedWayPoint(dlg);
            EnableWindow((CWnd*)((nint)dlg + 5204), 1);
            EnableWindow((CWnd*)((nint)dlg + 5372), 1);
            EnableWindow((CWnd*)((nint)dlg + 5288), 1);
        }
        *pResult = 0;
    }

    internal static unsafe void OnDestinationLatitudeHemisphereChange(CSailingPlanDlg* dlg)
    {
        // Focus moves to the destination edit bound to 1120.
        SetFocus((CWnd*)((nint)dlg + 2692));
        if (IsDestinationEmpty(dlg) == 1) {
            EnableWindow((CWnd*)((nint)dlg + 5540), 0);
            EnableWindow((CWnd*)((nint)dlg + 5708), 0);
        }
        else {
            EnableWindow((CWnd*)((nint)dlg + 5540), 1);
            EnableWindow((CWnd*)((nint)dlg + 5708), 1);
        }
    }

    internal static unsafe void OnDestinationLongitudeHemisphereChange(CSailingPlanDlg* dlg)
    {
        // Focus moves to the destination edit bound to 1134.
        SetFocus((CWnd*)((nint)dlg + 2956));
        if (IsDestinationEmpty(dlg) == 1) {
            EnableWindow((CWnd*)((nint)dlg + 5540), 0);
            EnableWindow((CWnd*)((nint)dlg + 5708), 0);
        }
        else {
            EnableWindow((CWnd*)((nint)dlg + 5540), 1);
            EnableWindow((CWnd*)((nint)dlg + 5708), 1);
        }
    }

    internal static unsafe void OnDestinationFirstFieldChange(CSailingPlanDlg* dlg)
    {
        // Focus moves to the destination date picker bound to 1116.
        SetFocus((CWnd*)((nint)dlg + 2244));
        if (IsDestinationEmpty(dlg) == 1) {
            EnableWindow((CWnd*)((nint)dlg + 5540), 0);
            EnableWindow((CWnd*)((nint)dlg + 5708), 0);
        }
        else {
            EnableWindow((CWnd*)((nint)dlg + 5540), 1);
            EnableWindow((CWnd*)((nint)dlg + 5708), 1);
        }
    }

    /// <summary>
    /// The radio index is set before UpdateData(0) pushes the data, so the first button in the group is
    /// shown as selected before EnableSpeedOrArrival runs.
    /// </summary>
    internal static unsafe void OnUseSpeedRadio(CSailingPlanDlg* dlg)
    {
        *(int*)((nint)dlg + 3384) = 1;
        // DDX_Radio counts from 0 at control 1136, so an index of 1 selects the button that
        // follows 1136 in the group.
        UpdateData((CWnd*)dlg, 0);
        // Runs after the push, so it sees the controls already showing the new radio state.
        EnableSpeedOrArrival(dlg);
    }

    internal static unsafe void OnDestinationClear(CSailingPlanDlg* dlg)
    {
        // ClearDestination runs before the index is set to -1, so the -1 holds whatever it writes
        // to offset 3384.
        ClearDestination(dlg);
        *(int*)((nint)dlg + 3384) = -1;
        UpdateData((CWnd*)dlg, 0);
        // The three destination buttons, 5624 included, are disabled after the push. This matches
        // the pattern of the other clear handlers.
        EnableWindow((CWnd*)((nint)dlg + 5540), 0);
        EnableWindow((CWnd*)((nint)dlg + 5708), 0);
        EnableWindow((CWnd*)((nint)dlg + 5624), 0);
    }

    internal static unsafe void OnRouteRemove(CSailingPlanDlg* dlg)
    {
        // All work is done by RemoveSelectedWayPoint; button states are not changed here.
        RemoveSelectedWayPoint(dlg);
    }

    internal static unsafe void OnRouteAdd(CSailingPlanDlg* dlg)
    {
        // All work is done by AddRouteWayPoint.
        AddRouteWayPoint(dlg);
    }

    /// <summary>
    /// UpdateData(1) runs first so the other edits on the form are saved before the picker's time is
    /// written into the field at offset 292. Otherwise the refresh would overwrite them. The
    /// handlers below follow the same pattern for their own controls.
    /// </summary>
    internal static unsafe void OnDepartureDateChange(CSailingPlanDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
    {
        UpdateData((CWnd*)dlg, 1);
        // Control 1154 is the same picker bound at offset 208. Its time is copied straight into
        // the member that the UpdateData(1) above just loaded.
        DateTimeGetTime((CDateTimeCtrl*)GetDlgItemWnd((CWnd*)dlg, 1154), (ATL.CTime*)((nint)dlg + 292));
        *pResult = 0;
    }

    internal static unsafe void OnDepartureTimeChange(CSailingPlanDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
    {
        UpdateData((CWnd*)dlg, 1);
        // Reads the departure time picker, control 1041, into offset 384.
        DateTimeGetTime((CDateTimeCtrl*)GetDlgItemWnd((CWnd*)dlg, 1041), (ATL.CTime*)((nint)dlg + 384));
        *pResult = 0;
    }

    internal static unsafe void OnRouteDateChange(CSailingPlanDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
    {
        UpdateData((CWnd*)dlg, 1);
        // Reads route picker 1122 into 1356. Disabling the picker through EnableRouteDateTime
        // stops the user from changing it, so this handler receives no such notifications.
        DateTimeGetTime((CDateTimeCtrl*)GetDlgItemWnd((CWnd*)dlg, 1122), (ATL.CTime*)((nint)dlg + 1356));
        *pResult = 0;
    }

    internal static unsafe void OnRouteTimeChange(CSailingPlanDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
    {
        UpdateData((CWnd*)dlg, 1);
        // Reads route picker 1124 into 1448.
        DateTimeGetTime((CDateTimeCtrl*)GetDlgItemWnd((CWnd*)dlg, 1124), (ATL.CTime*)((nint)dlg + 1448));
        *pResult = 0;
    }

    internal static unsafe void OnDestinationDateChange(CSailingPlanDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
    {
        UpdateData((CWnd*)dlg, 1);
        // Reads destination picker 1116 into 2328.
        DateTimeGetTime((CDateTimeCtrl*)GetDlgItemWnd((CWnd*)dlg, 1116), (ATL.CTime*)((nint)dlg + 2328));
        *pResult = 0;
    }

    internal static unsafe void OnDestinationTimeChange(CSailingPlanDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
    {
        UpdateData((CWnd*)dlg, 1);
        // Reads destination picker 1117 into 2420.
        DateTimeGetTime((CDateTimeCtrl*)GetDlgItemWnd((CWnd*)dlg, 1117), (ATL.CTime*)((nint)dlg + 2420));
        *pResult = 0;
    }

    internal static unsafe CRuntimeClass* SailingPlanErrorDlgGetBaseClass()
    {
        // Returns the same runtime class as SailingPlanDlgGetBaseClass.
        return ObjectRuntimeClass();
    }

    internal static unsafe void SailingPlanErrorDlgDoDataExchange(CSailingPlanErrorMessageDlg* dlg, CDataExchange* pDX)
    {
        // In this dialog the texts sit in consecutive 4-byte slots from 116 to 180, and the
        // controls are 84 bytes apart. A text offset cannot be worked out from its control offset
        // here.
        DDX_Control(pDX, 1175, (CWnd*)((nint)dlg + 192));
        DDX_Text(pDX, 1175, (ATL.CStringT*)((nint)dlg + 116));
        DDX_Control(pDX, 1026, (CWnd*)((nint)dlg + 276));
        DDX_Text(pDX, 1026, (ATL.CStringT*)((nint)dlg + 120));
        DDX_Control(pDX, 1028, (CWnd*)((nint)dlg + 360));
        DDX_Text(pDX, 1028, (ATL.CStringT*)((nint)dlg + 124));
        DDX_Control(pDX, 1030, (CWnd*)((nint)dlg + 444));
        DDX_Text(pDX, 1030, (ATL.CStringT*)((nint)dlg + 128));
        DDX_Control(pDX, 1032, (CWnd*)((nint)dlg + 528));
        DDX_Text(pDX, 1032, (ATL.CStringT*)((nint)dlg + 132));
        DDX_Control(pDX, 1164, (CWnd*)((nint)dlg + 612));
        DDX_Text(pDX, 1164, (ATL.CStringT*)((nint)dlg + 136));
        DDX_Control(pDX, 1165, (CWnd*)((nint)dlg + 696));
        DDX_Text(pDX, 1165, (ATL.CStringT*)((nint)dlg + 140));
        DDX_Control(pDX, 1166, (CWnd*)((nint)dlg + 780));
        DDX_Text(pDX, 1166, (ATL.CStringT*)((nint)dlg + 144));
        DDX_Control(pDX, 1167, (CWnd*)((nint)dlg + 864));
        DDX_Text(pDX, 1167, (ATL.CStringT*)((nint)dlg + 148));
        DDX_Control(pDX, 1168, (CWnd*)((nint)dlg + 948));
        DDX_Text(pDX, 1168, (ATL.CStringT*)((nint)dlg + 152));
        DDX_Control(pDX, 1169, (CWnd*)((nint)dlg + 1032));
        DDX_Text(pDX, 1169, (ATL.CStringT*)((nint)dlg + 156));
        DDX_Control(pDX, 1170, (CWnd*)((nint)dlg + 1116));
        DDX_Text(pDX, 1170, (ATL.CStringT*)((nint)dlg + 160));
        DDX_Control(pDX, 1171, (CWnd*)((nint)dlg + 1200));
        DDX_Text(pDX, 1171, (ATL.CStringT*)((nint)dlg + 164));
        // Control 1172 writes to 172. Control 1177, bound last, writes to 168, so the slots are
        // not in call order.
        DDX_Control(pDX, 1172, (CWnd*)((nint)dlg + 1368));
        DDX_Text(pDX, 1172, (ATL.CStringT*)((nint)dlg + 172));
        DDX_Control(pDX, 1049, (CWnd*)((nint)dlg + 1452));
        DDX_Text(pDX, 1049, (ATL.CStringT*)((nint)dlg + 176));
        DDX_Control(pDX, 1173, (CWnd*)((nint)dlg + 1536));
        DDX_Text(pDX, 1173, (ATL.CStringT*)((nint)dlg + 180));
        // ID 2 is bound with no value. OnInitDialog shows or hides it.
        DDX_Control(pDX, 2, (CWnd*)((nint)dlg + 1620));
        DDX_Control(pDX, 1177, (CWnd*)((nint)dlg + 1284));
        DDX_Text(pDX, 1177, (ATL.CStringT*)((nint)dlg + 168));
    }

    internal static unsafe int SailingPlanErrorDlgOnInitDialog(CSailingPlanErrorMessageDlg* dlg)
    {
        // The base OnInitDialog runs first, so control 2 is bound at offset 1620 before it is
        // shown or hidden.
        DialogOnInitDialog((CDialog*)dlg);
        // Only the value 1 at offset 188 shows the control (SW_SHOW, 5). Any other value,
        // including 0, hides it (SW_HIDE, 0).
        if (*(int*)((nint)dlg + 188) == 1) {
            WndShowWindow((CWnd*)((nint)dlg + 1620), 5);
        }
        else {
            WndShowWindow((CWnd*)((nint)dlg + 1620), 0);
        }
        // Returning 1 lets Windows set the initial focus to the first control that can take it.
        return 1;
    }

    internal static unsafe void SetWayPointSpeed(CWayPoint* wayPoint, ATL.CStringT* sSpeed)
    {
        // Each waypoint setter writes one string slot. The slots are 4 bytes apart, running from
        // speed at 20 to priority type at 60.
        CopyStringHandle((ATL.CStringT*)((nint)wayPoint + 20), sSpeed);
    }

    internal static unsafe void SetWayPointDistance(CWayPoint* wayPoint, ATL.CStringT* sDistance)
    {
        CopyStringHandle((ATL.CStringT*)((nint)wayPoint + 24), sDistance);
    }

    internal static unsafe void SetWayPointTotalDistance(CWayPoint* wayPoint, ATL.CStringT* sTotalDistance)
    {
        CopyStringHandle((ATL.CStringT*)((nint)wayPoint + 28), sTotalDistance);
    }

    internal static unsafe void SetWayPointLatitude(CWayPoint* wayPoint, ATL.CStringT* sLat)
    {
        CopyStringHandle((ATL.CStringT*)((nint)wayPoint + 32), sLat);
    }

    internal static unsafe void SetWayPointLongitude(CWayPoint* wayPoint, ATL.CStringT* sLon)
    {
        CopyStringHandle((ATL.CStringT*)((nint)wayPoint + 36), sLon);
    }

    internal static unsafe void SetWayPointDate(CWayPoint* wayPoint, ATL.CStringT* sDate)
    {
        CopyStringHandle((ATL.CStringT*)((nint)wayPoint + 40), sDate);
    }

    internal static unsafe void SetWayPointTime(CWayPoint* wayPoint, ATL.CStringT* sTime)
    {
        CopyStringHandle((ATL.CStringT*)((nint)wayPoint + 44), sTime);
    }

    internal static unsafe void SetWayPointNotes(CWayPoint* wayPoint, ATL.CStringT* sNotes)
    {
        // The notes use slot 48, between time at 44 and port name at 52.
        CopyStringHandle((ATL.CStringT*)((nint)wayPoint + 48), sNotes);
    }

    internal static unsafe void SetWayPointPortName(CWayPoint* wayPoint, ATL.CStringT* sPortName)
    {
        CopyStringHandle((ATL.CStringT*)((nint)wayPoint + 52), sPortName);
    }

    internal static unsafe void SetWayPointPortNumber(CWayPoint* wayPoint, ATL.CStringT* sPortNumber)
    {
        CopyStringHandle((ATL.CStringT*)((nint)wayPoint + 56), sPortNumber);
    }

    internal static unsafe void SetWayPointPriorityType(CWayPoint* wayPoint, ATL.CStringT* sPriorityType)
    {
        // The priority type at 60 is the last string slot. The int flag follows it at offset 64.
        CopyStringHandle((ATL.CStringT*)((nint)wayPoint + 60), sPriorityType);
    }

    /// <summary>
    /// The flag at offset 64 is stored as an int and not limited to 0 or 1; SetWayPointUseSpeedRadio writes whatever
    /// value the caller passes.
    /// </summary>
    internal static unsafe int GetWayPointUseSpeedRadio(CWayPoint* wayPoint)
    {
        return *(int*)((nint)wayPoint + 64);
    }

    internal static unsafe void SetWayPointUseSpeedRadio(CWayPoint* wayPoint, int* bUseSpeedRadio)
    {
        *(int*)((nint)wayPoint + 64) = *bUseSpeedRadio;
    }

    internal static unsafe CRuntimeClass* dvn()
    {
        // Returns the same runtime class as the two dialog base-class getters.
        return ObjectRuntimeClass();
    }
}
