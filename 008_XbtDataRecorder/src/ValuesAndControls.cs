using System;

/// <summary>
/// The part's own members that its code (mostly GpsValues.cs and AppCompressAndNavigation.cs)
/// calls and no file holds: GPS value resets, the JJVV message's accessors and checks, the SIO box's report and sea
/// state, the status bar, the MAC address edit and date-time control, documents, runtime classes
/// and message maps, and the app's end.
/// </summary>
internal unsafe partial class Module1
{
    /// <summary>CGpsLatitude::Reset and CGpsLongitude::Reset: the three strings empty, not valid.</summary>
    internal static void CGpsLatitude_Reset(CGpsLatitude* self)
    {
        for (int offset = 12; offset <= 20; offset += 4)
            EmptyString((byte*)self + offset);
        *(int*)((byte*)self + 24) = 0;
    }

    internal static void CGpsLongitude_Reset(CGpsLongitude* self) => CGpsLatitude_Reset((CGpsLatitude*)self);

    // The JJVV message: its data type at 0, the number of values at 4 and the values (floats on
    // the native heap) at 8.

    internal static int JJVV_GetDataType(JJVV* self) => *(int*)self;

    internal static void JJVV_SetDataType(JJVV* self, int iDataType) => *(int*)self = iDataType;

    internal static int JJVV_GetNumberOfValues(JJVV* self) => *(int*)((byte*)self + 4);

    /// <summary>The value at index; an index out of range goes to the invalid-parameter handler.</summary>
    internal static float JJVV_GetValue(JJVV* self, int index)
    {
        if ((uint)index >= (uint)JJVV_GetNumberOfValues(self))
            _invalid_parameter_noinfo();
        return (*(float**)((byte*)self + 8))[index];
    }

    /// <summary>A data type 2 message (depths) is valid when it has values and each lies deeper than the one before.</summary>
    internal static bool JJVV_AreDepthsValid(JJVV* self)
    {
        for (int i = 1; i < JJVV_GetNumberOfValues(self); i++)
            if (JJVV_GetValue(self, i) <= JJVV_GetValue(self, i - 1))
                return false;
        return JJVV_GetNumberOfValues(self) > 0;
    }

    /// <summary>A data type 3 message (temperatures) is valid when it has values, each between -2.5 and 40 degrees.</summary>
    internal static bool JJVV_AreTemperaturesValid(JJVV* self)
    {
        for (int i = 0; i < JJVV_GetNumberOfValues(self); i++)
            if (!(JJVV_GetValue(self, i) >= -2.5f && JJVV_GetValue(self, i) <= 40f))
                return false;
        return JJVV_GetNumberOfValues(self) > 0;
    }

    /// <summary>1 when the message holds values to send, else 0.</summary>
    internal static int JJVV_HasValues(JJVV* self) => JJVV_GetNumberOfValues(self) > 0 ? 1 : 0;

    /// <summary>CXbtSioInterfaceBox's error report: the library's code in a message box.</summary>
    internal static void InterfaceBoxReportError(CXbtSioInterfaceBox* box, int error)
    {
        AfxMessageBox($"SIO interface box: digital I/O error {error} on board {box->BoardNum}.", 48u, 0u);
    }

    /// <summary>The sea state the box last read, kept at +32.</summary>
    internal static int InterfaceBoxGetSeaState(CXbtSioInterfaceBox* box) => *(int*)((byte*)box + 32);

    private static AFX_MSGMAP* s_statusBarMessageMap, s_macEditMessageMap, s_dateTimeMessageMap;
    private static IntPtr s_seasStatusBarClass, s_comboClass, s_amverSeasDocClass, s_amverSeasGpsDocClass, s_applicationExceptionClass;

    /// <summary>CSeasStatusBar(): zeroed, no window yet; its pane text is the window's text.</summary>
    internal static CSeasStatusBar* StatusBar_CSeasStatusBar(CSeasStatusBar* bar)
    {
        for (int i = 0; i < 168; i++)
            ((byte*)bar)[i] = 0;
        *(void***)bar = NewVtable(null, null, (delegate*<CSeasStatusBar*, AFX_MSGMAP*>)&StatusBar_GetMessageMap);
        return bar;
    }

    /// <summary>Shows the time (UTC) on the status bar.</summary>
    internal static void StatusBar_SetTime(CSeasStatusBar* bar, ATL.CTime* tTime)
    {
        WindowRecord w = GetWindowRecord(*(int*)((byte*)bar + 32));
        if (w != null)
            w.Text = DateTimeOffset.FromUnixTimeSeconds(tTime->m_time).UtcDateTime.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + " UTC";
    }

    internal static AFX_MSGMAP* StatusBar_MessageMap() => s_statusBarMessageMap != null ? s_statusBarMessageMap : (s_statusBarMessageMap = NewMessageMap(null));

    /// <summary>The MAC address edit's map: its key-down and key-up handlers, and WM_CUT, WM_PASTE and
    /// WM_CLEAR for its WindowProc (MacAddrEdit_WindowProc).</summary>
    internal static AFX_MSGMAP* MacAddrEdit_MessageMap() => s_macEditMessageMap != null ? s_macEditMessageMap : (s_macEditMessageMap = NewMessageMap(null,
        new AFX_MSGMAP_ENTRY(256u, 0u, 0u, 0u, AfxSig_vwww, (IntPtr)(delegate*<CMACAddrEdit*, uint, uint, uint, void>)&MacAddrEdit_OnKeyDown),
        new AFX_MSGMAP_ENTRY(257u, 0u, 0u, 0u, AfxSig_vwww, (IntPtr)(delegate*<CMACAddrEdit*, uint, uint, uint, void>)&MacAddrEdit_OnKeyUp),
        new AFX_MSGMAP_ENTRY(768u, 0u, 0u, 0u, AfxSig_lwl, (IntPtr)(delegate*<CMACAddrEdit*, uint, int, int>)&MacEditCut),
        new AFX_MSGMAP_ENTRY(770u, 0u, 0u, 0u, AfxSig_lwl, (IntPtr)(delegate*<CMACAddrEdit*, uint, int, int>)&MacEditPaste),
        new AFX_MSGMAP_ENTRY(771u, 0u, 0u, 0u, AfxSig_lwl, (IntPtr)(delegate*<CMACAddrEdit*, uint, int, int>)&MacEditClear)));

    private static int MacEditCut(CMACAddrEdit* self, uint wParam, int lParam) => MacAddrEdit_WindowProc(self, 768u, wParam, lParam);

    private static int MacEditPaste(CMACAddrEdit* self, uint wParam, int lParam) => MacAddrEdit_WindowProc(self, 770u, wParam, lParam);

    private static int MacEditClear(CMACAddrEdit* self, uint wParam, int lParam) => MacAddrEdit_WindowProc(self, 771u, wParam, lParam);

    internal static AFX_MSGMAP* MyDateTimeCtrl_MessageMap() => s_dateTimeMessageMap != null ? s_dateTimeMessageMap : (s_dateTimeMessageMap = NewMessageMap(null));

    /// <summary>WM_CUT and WM_CLEAR (and the Delete key): the address is cleared.</summary>
    internal static void MacAddrEdit_Clear(CMACAddrEdit* self)
    {
        WindowRecord w = GetWindowRecord(*(int*)((byte*)self + 32));
        if (w != null && !w.ReadOnly)
            w.Text = "";
    }

    /// <summary>WM_PASTE: nothing is pasted; the address is typed digit by digit.</summary>
    internal static void MacAddrEdit_Paste(CMACAddrEdit* self)
    {
    }

    /// <summary>Enables or disables the date-time control and keeps its background colour at +100.</summary>
    internal static void MyDateTimeCtrl_SetEnabledColor(CMyDateTimeCtrl* self, int bEnable, uint color)
    {
        EnableWindow((CWnd*)self, bEnable);
        *(uint*)((byte*)self + 100) = color;
    }

    private static CRuntimeClass* OwnRuntimeClass(ref IntPtr cache, string name, int size, void* createObject, void* getBaseClass)
    {
        if (cache == IntPtr.Zero)
            cache = (IntPtr)NewRuntimeClass(name, size, createObject, getBaseClass);
        return (CRuntimeClass*)cache;
    }

    internal static CRuntimeClass* StatusBar_RuntimeClass() => OwnRuntimeClass(ref s_seasStatusBarClass, "CSeasStatusBar", 168, (delegate*<CObject*>)&StatusBar_CreateObject, (delegate*<CRuntimeClass*>)&StatusBarRuntimeClass);

    internal static CRuntimeClass* MyComboBox_RuntimeClass() => OwnRuntimeClass(ref s_comboClass, "CMyComboBox", 84, null, (delegate*<CRuntimeClass*>)&WndRuntimeClass);

    internal static CRuntimeClass* AmverSeasDocRuntimeClass() => OwnRuntimeClass(ref s_amverSeasDocClass, "CAmverSeasDoc", 504, (delegate*<CObject*>)&AmverSeasDocCreateObject, (delegate*<CRuntimeClass*>)&DocumentRuntimeClass);

    internal static CRuntimeClass* AmverSeasGpsDocRuntimeClass() => OwnRuntimeClass(ref s_amverSeasGpsDocClass, "CAmverSeasGpsDoc", 928, (delegate*<CObject*>)&AmverSeasGpsDocCreateObject, (delegate*<CRuntimeClass*>)&AmverSeasDocRuntimeClass);

    internal static CRuntimeClass* ApplicationExceptionRuntimeClass() => OwnRuntimeClass(ref s_applicationExceptionClass, "CApplicationException", 12, null, null);

    /// <summary>CAmverSeasDoc(): zeroed, its strings empty.</summary>
    internal static CAmverSeasDoc* AmverSeasDocConstruct(CAmverSeasDoc* doc)
    {
        for (int i = 0; i < 504; i++)
            ((byte*)doc)[i] = 0;
        return doc;
    }

    /// <summary>CAmverSeasGpsDoc(): the base document, both positions empty and not valid.</summary>
    internal static CAmverSeasGpsDoc* AmverSeasGpsDocConstruct(CAmverSeasGpsDoc* doc)
    {
        AmverSeasDocConstruct((CAmverSeasDoc*)doc);
        for (int i = 504; i < 928; i++)
            ((byte*)doc)[i] = 0;
        return doc;
    }

    /// <summary>Storage for n match groups (8 bytes each, zeroed) in place of the old; 0 when it can't be had.</summary>
    internal static int MatchContextAllocateGroups(ATL.CAtlREMatchContext* context, uint n)
    {
        var groups = (ATL.MatchGroupArray*)context;
        free((void*)groups->m_pData);
        groups->m_pData = (int)calloc(n, 8u);
        return groups->m_pData != 0 || n == 0u ? 1 : 0;
    }

    /// <summary>The app's end on the exit list: the app object's strings are freed.</summary>
    internal static void DestroyAppStrings()
    {
        var app = (CAmverSeasApp*)*(int*)((byte*)AfxGetModuleState() + 4);
        if (app == null)
            return;
        DestroyStringHandle(&app->ApplicationName);
        DestroyStringHandle(&app->moduleVersion);
        DestroyStringHandle(&app->transmissionQueueDirectory);
        DestroyStringHandle(&app->m_sClassName);
    }
}
