/*
 * Builds the recorder's dialog objects in unmanaged memory and ties them to their handlers.
 * NewDialog zeroes a block of the class's size, runs the base construction, then installs a
 * three-slot vtable, using CDialog's init and map for any slot left null. Message maps are built
 * once by Map, chained to CDialog's map and cached in static fields. The administration dialog
 * moves values by key between the Admin table and CString members at fixed offsets, loading and
 * saving through one shared table. The Ixvedor diagnostics dialog fills its test lists from the
 * XBT database at init.
 */
using System;
using System.Data;

// The recorder's dialogs where the first commit lacks them: constructors (vtable: DoDataExchange,
// OnInitDialog, GetMessageMap), message maps with the entries the handlers show, and the helpers
// the handlers call. A dialog's OK and Cancel come from CDialog's map (stubs/MfcApp.cs) unless
// its map names its own.
internal unsafe partial class Module1
{
    /// <summary>
    /// One cached map for each dialog class that has entries of its own. Each stays null until Map
    /// first builds it, and nothing here resets it afterwards.
    /// </summary>
    private static AFX_MSGMAP* s_addDropNotesMap, s_administrationMap, s_ixvedorMap,
        s_periodicPositionMap, s_positionPlanMap, s_incrementsMap, s_latitudeMap, s_noneDropPlanMap;

    /// <summary>A dialog object of T's size, zeroed, with its vtable: DoDataExchange, OnInitDialog and
    /// GetMessageMap (CDialog's where the class has none).</summary>
    private static T* NewDialog<T>(void* doDataExchange, void* onInitDialog = null, void* getMessageMap = null) where T : unmanaged
    {
        // calloc zeroes the whole block, so every member that construction does not set starts at
        // zero or null. The size comes from the struct's declared layout, for example 468 bytes
        // for the drop notes dialog.
        var dialog = (CDialog*)calloc(1u, (uint)sizeof(T));
        // The vtable pointer at offset 0 is written after construction, so whatever construction
        // leaves there is replaced by the vtable built here.
        DialogConstruct(dialog);
        *(void***)dialog = NewVtable(doDataExchange, onInitDialog == null ? (delegate*<CDialog*, int>)&DialogOnInitDialog : onInitDialog,
            getMessageMap == null ? (delegate*<CDialog*, AFX_MSGMAP*>)&DialogGetMessageMap : getMessageMap);
        // The CDialog pointer and the T pointer are the same address, because every dialog struct
        // begins with its 116-byte CDialog base.
        return (T*)dialog;
    }

    /// <summary>
    /// Later calls return the cached map and ignore the entries passed. The entries array is still
    /// built on each call, but only the first call's entries go into the map, with DialogMessageMap
    /// as its base.
    /// </summary>
    private static AFX_MSGMAP* Map(ref AFX_MSGMAP* map, params AFX_MSGMAP_ENTRY[] entries) => map != null ? map : (map = NewMessageMap(&DialogMessageMap, entries));

    /// <summary>
    /// A WM_COMMAND entry for a single control id, since the first and last id are equal. The
    /// default code 0 is the button-click notification, and AfxSig_vv means the handler takes only
    /// the dialog pointer.
    /// </summary>
    private static AFX_MSGMAP_ENTRY Command(uint id, void* handler, uint code = 0) => new AFX_MSGMAP_ENTRY(WM_COMMAND, code, id, id, AfxSig_vv, (IntPtr)handler);

    /// <summary>
    /// The signed notify code is stored as its unsigned bit pattern, so -759 becomes 0xFFFFFD09,
    /// which is how it appears in the NMHDR code field. The handler receives the NMHDR and a result
    /// pointer.
    /// </summary>
    private static AFX_MSGMAP_ENTRY Notify(uint id, int code, void* handler) => new AFX_MSGMAP_ENTRY(WM_NOTIFY, (uint)code, id, id, AfxSig_vNMHDRpl, (IntPtr)handler);

    /// <summary>
    /// EN_CHANGE comes after an edit's text changes, and EN_MAXTEXT when typing reaches the
    /// control's text limit. The maps use these codes to tell apart two entries on the same control
    /// id.
    /// </summary>
    private const uint EN_CHANGE = 0x300, EN_MAXTEXT = 0x501;

    private const int DTN_DATETIMECHANGE = -759;

    /// <summary>
    /// The drop notes dialog passes null for init, so it uses CDialog's OnInitDialog, but it has
    /// its own map.
    /// </summary>
    internal static CAddDropNotesDlg* NewAddDropNotesDlg() => NewDialog<CAddDropNotesDlg>((delegate*<CAddDropNotesDlg*, CDataExchange*, void>)&DoDataExchange, null, (delegate*<CAddDropNotesDlg*, AFX_MSGMAP*>)&GetMessageMap);

    /// <summary>
    /// Besides the clear-notes button 1366, the map routes WM_DESTROY (ids 0) to OnDestroy.
    /// </summary>
    internal static AFX_MSGMAP* AddDropNotesDlg_MessageMap() => Map(ref s_addDropNotesMap,
        new AFX_MSGMAP_ENTRY(WM_DESTROY, 0, 0, 0, AfxSig_vv, (IntPtr)(delegate*<CAddDropNotesDlg*, void>)&OnDestroy),
        Command(1366, (delegate*<CAddDropNotesDlg*, void>)&OnClearNotes));

    internal static CAdministrationDlg* NewAdministrationDlg() => NewDialog<CAdministrationDlg>((delegate*<CAdministrationDlg*, CDataExchange*, void>)&DoDataExchange, (delegate*<CAdministrationDlg*, int>)&OnInitDialog, (delegate*<CAdministrationDlg*, AFX_MSGMAP*>)&GetMessageMap);

    /// <summary>
    /// WM_CREATE uses AfxSig_is, whose handler takes the CREATESTRUCT and returns an int. Id 1 is
    /// IDOK, so OK goes to OnAdministrationOk, which saves the values before closing.
    /// </summary>
    internal static AFX_MSGMAP* AdministrationDlg_MessageMap() => Map(ref s_administrationMap,
        new AFX_MSGMAP_ENTRY(WM_CREATE, 0, 0, 0, AfxSig_is, (IntPtr)(delegate*<CAdministrationDlg*, tagCREATESTRUCTA*, int>)&OnCreate),
        Command(1056, (delegate*<CAdministrationDlg*, void>)&OnManualLaunchChanged),
        Command(1, (delegate*<CAdministrationDlg*, void>)&OnAdministrationOk));

    /// <summary>The admin keys of the administration dialog's texts, by the members' offsets.</summary>
    private static readonly (int offset, string key)[] s_administrationKeys =
    {
        (200, "TurbulenceDelayTime"), (288, "StandardIdleDataAbortTime"), (376, "TurbulenceIdleDataAbortTime"),
        (632, "StandardIdleDataAbortDepth"), (720, "AccelerationPrecursorDataAbortDepth"), (808, "StandardIdleDataAbortSalinity"),
        (984, "AccelerationPrecursorDataAbortSalinity"), (1072, "AutolauncherModemNumber"),
    };

    /// <summary>An Admin value of the app's admin store; null when the store or the key is missing.</summary>
    internal static string GetAdminValue(string key)
    {
        // With no app object the store counts as missing, and the method returns null.
        void* app = AfxGetApp();
        // The admin provider is read through its SQLite base, so the Admin table can be queried
        // directly.
        var admin = app == null ? null : (CSQLiteDataProvider*)((CAmverSeasApp*)app)->pAdminDataProvider;
        // Checking for the table first makes a missing table yield null instead of a failed query.
        if (admin == null || !CSQLiteDataProvider_IsTableExists(admin, "Admin"))
            return null;
        // Scans every row linearly and compares keys with ordinal, case-sensitive equality. With
        // duplicate keys, the first row returned wins. A database null in Value reads as an empty
        // string, not null, because DBNull.ToString() gives "".
        foreach (DataRow row in CSQLiteDataProvider_ExecuteQuery(admin, "SELECT Key, Value FROM Admin").Rows)
            if (row[0].ToString() == key)
                return row[1].ToString();
        return null;
    }

    /// <summary>On creation: the members take the Admin values, ready for OnInitDialog to show them.</summary>
    internal static void AdministrationDlg_LoadValues(CAdministrationDlg* dlg)
    {
        // The offsets must match CAdministrationDlg's CString members: 200 is
        // mstrTurbulenceDelayTime and 1072 is mstrAutolauncherModemNumber. OnAdministrationOk
        // walks the same table, so an entry added here is both loaded and saved.
        foreach (var (offset, key) in s_administrationKeys)
            SetStringText((byte*)dlg + offset, GetAdminValue(key));
        // Only the exact text "1" turns manual launch on. A missing key, "0", "true" or " 1" all
        // give 0.
        dlg->miManualLaunch = GetAdminValue("ManualLaunch") == "1" ? 1 : 0;
    }

    /// <summary>The turbulence data abort time and post-cast delay have controls but no members: they
    /// show the Admin values as they are.</summary>
    internal static void AdministrationDlg_ShowUnboundValues(CAdministrationDlg* dlg)
    {
        // These two edits have no CString members, so their text is set on the window record found
        // by the control's handle. A missing key shows as an empty edit.
        GetWindowRecord((int)dlg->mEditTurbulenceDataAbortTime._hWnd).Text = GetAdminValue("TurbulenceDataAbortTime") ?? "";
        GetWindowRecord((int)dlg->mEditTurbulencePostCastDelayTime._hWnd).Text = GetAdminValue("TurbulencePostCastDelayTime") ?? "";
    }

    /// <summary>OK: the controls go into the members, then each value that
    /// AdministrationDlg_LoadValues and AdministrationDlg_ShowUnboundValues load goes back
    /// under its key into the app's admin store (CAdminDataProvider::SetValue), and the dialog closes.</summary>
    internal static void OnAdministrationOk(CAdministrationDlg* dlg)
    {
        // UpdateData with 1 copies the controls into the members. A result of 0 means validation
        // failed, and the handler returns before anything is stored, leaving the dialog open.
        if (UpdateData((CWnd*)dlg, 1) == 0)
            return;
        // This is the same store that GetAdminValue reads, used here for writes through its
        // CAdminDataProvider interface.
        CAdminDataProvider* admin = ((CAmverSeasApp*)AfxGetApp())->pAdminDataProvider;
        foreach (var (offset, key) in s_administrationKeys)
            CAdminDataProvider_SetValue(admin, key, GetStringText((byte*)dlg + offset));
        // The flag is stored as decimal text, so a ticked box saves "1", the exact text
        // AdministrationDlg_LoadValues tests for.
        CAdminDataProvider_SetValue(admin, "ManualLaunch", dlg->miManualLaunch.ToString());
        // The unbound edits are read back from their window records, mirroring
        // AdministrationDlg_ShowUnboundValues.
        CAdminDataProvider_SetValue(admin, "TurbulenceDataAbortTime", GetWindowRecord((int)dlg->mEditTurbulenceDataAbortTime._hWnd).Text);
        CAdminDataProvider_SetValue(admin, "TurbulencePostCastDelayTime", GetWindowRecord((int)dlg->mEditTurbulencePostCastDelayTime._hWnd).Text);
        // Closes with 1 (IDOK) as the modal result, only after every value has been written.
        EndDialog((CDialog*)dlg, 1);
    }

    /// <summary>The modem number is only entered for a manual launch.</summary>
    internal static void AdministrationDlg_EnableModemNumber(CAdministrationDlg* dlg) => EnableWindow(&dlg->mEditAutolauncherModemNumber, dlg->miManualLaunch);

    /// <summary>Nonzero when the standard idle data abort time may be edited: with a manual launch.</summary>
    internal static int AdministrationDlg_CanEditIdleAbortTime(CAdministrationDlg* dlg) => dlg->miManualLaunch;

    internal static CIxvedorAutolauncherDiagnosticDlg* NewIxvedorDiagnosticDlg() => NewDialog<CIxvedorAutolauncherDiagnosticDlg>((delegate*<CIxvedorAutolauncherDiagnosticDlg*, CDataExchange*, void>)&DoDataExchange, (delegate*<CIxvedorAutolauncherDiagnosticDlg*, int>)&OnInitIxvedorDiagnosticDlg, (delegate*<CIxvedorAutolauncherDiagnosticDlg*, AFX_MSGMAP*>)&GetMessageMap);

    /// <summary>OnInitDialog: the tests to run are the XBT database's (the app's) Ixvedor
    /// autolauncher commands, in the combo and in the method list, one text each.</summary>
    internal static int OnInitIxvedorDiagnosticDlg(CIxvedorAutolauncherDiagnosticDlg* dlg)
    {
        // The base init runs first, so the members are bound to their controls before the combo is
        // filled.
        DialogOnInitDialog((CDialog*)dlg);
        void* app = AfxGetApp();
        CXbtDatabaseDataProvider* database = app == null ? null : App_GetDatabaseDataProvider((CXbtDataRecorderApp*)app);
        // Without a database or its command table the dialog still opens. It then has an empty
        // combo, null list pointers and a method count of zero, all left by calloc.
        if (database == null || !CXbtDatabaseDataProvider_IsIxvedorAutolauncherCommandTableExists(database))
            return 1;
        // ORDER BY Id fixes one order for both lists, so combo index i and methodList entry i name
        // the same command.
        DataRowCollection rows = CSQLiteDataProvider_ExecuteQuery((CSQLiteDataProvider*)database, "SELECT Command FROM IxvedorAutolauncherCommand ORDER BY Id").Rows;
        // One 4-byte slot per row holds a 32-bit string pointer. Math.Max keeps at least one slot,
        // so with zero rows the list still has a non-null begin equal to its end.
        var names = (int*)calloc((uint)Math.Max(rows.Count, 1), 4u);
        for (int i = 0; i < rows.Count; i++)
        {
            // Each command becomes an ANSI copy whose address is kept as an int in its slot, and
            // the same pointer is handed to the combo.
            names[i] = (int)AnsiString(rows[i][0].ToString());
            AddString((CComboBox*)&dlg->mComboTestNames, (sbyte*)names[i]);
        }
        // Begin and end bracket the filled slots. With 3 rows, end is names + 3, which is 12 bytes
        // past begin, so (end − begin) / 4 gives the count.
        dlg->methodList._Myfirst = (sbyte*)names;
        dlg->methodList._Mylast = (sbyte*)(names + rows.Count);
        dlg->miNumMethods = rows.Count;
        // Returns 1 on both paths, which leaves the initial focus to Windows.
        return 1;
    }

    /// <summary>
    /// Control 1127 has two entries told apart by notification code: EN_CHANGE runs
    /// OnStatusChanged, and EN_MAXTEXT moves focus through FocusOpenResponse.
    /// </summary>
    internal static AFX_MSGMAP* IxvedorDiagnosticDlg_MessageMap() => Map(ref s_ixvedorMap,
        Command(1123, (delegate*<CIxvedorAutolauncherDiagnosticDlg*, void>)&OnExecute),
        Command(1127, (delegate*<CIxvedorAutolauncherDiagnosticDlg*, void>)&OnStatusChanged, EN_CHANGE),
        Command(1127, (delegate*<CIxvedorAutolauncherDiagnosticDlg*, void>)&FocusOpenResponse, EN_MAXTEXT));

    /// <summary>
    /// No entries of its own: the map returned is CDialog's, unchanged, and the notifications
    /// set-up dialog does the same.
    /// </summary>
    internal static AFX_MSGMAP* AutolauncherSetupDlg_MessageMap() => DialogMessageMap();

    internal static AFX_MSGMAP* NotificationsSetupDlg_MessageMap() => DialogMessageMap();

    /// <summary>
    /// Each position has a minutes edit answering EN_MAXTEXT (1067 for latitude, 1070 for
    /// longitude) and a direction edit answering EN_CHANGE (1068, 1071). Controls 1314 and 1315 are
    /// the two date-time controls, handled through WM_NOTIFY.
    /// </summary>
    internal static AFX_MSGMAP* PeriodicPositionTimeInputDlg_MessageMap() => Map(ref s_periodicPositionMap,
        Command(1067, (delegate*<CPeriodicPositionTimeInputDlg*, void>)&PeriodicPositionTimeInputDlg_OnLatMinutesMaxText, EN_MAXTEXT),
        Command(1070, (delegate*<CPeriodicPositionTimeInputDlg*, void>)&PeriodicPositionTimeInputDlg_OnLonMinutesMaxText, EN_MAXTEXT),
        Command(1068, (delegate*<CPeriodicPositionTimeInputDlg*, void>)&PeriodicPositionTimeInputDlg_OnLatDirChange, EN_CHANGE),
        Command(1071, (delegate*<CPeriodicPositionTimeInputDlg*, void>)&PeriodicPositionTimeInputDlg_OnLonDirChange, EN_CHANGE),
        Notify(1314, DTN_DATETIMECHANGE, (delegate*<CPeriodicPositionTimeInputDlg*, tagNMHDR*, int*, void>)&PeriodicPositionTimeInputDlg_OnTime1Change),
        Notify(1315, DTN_DATETIMECHANGE, (delegate*<CPeriodicPositionTimeInputDlg*, tagNMHDR*, int*, void>)&PeriodicPositionTimeInputDlg_OnTime2Change));

    /// <summary>A position's degrees, minutes and hemisphere (the CStrings at offset, +88 and +176)
    /// are whole degrees up to maxDegrees, minutes under 60 (none past maxDegrees) and one of the
    /// two letters.</summary>
    private static int IsPositionValid(void* dlg, int offset, int maxDegrees, string hemispheres)
    {
        // Upper-cased with the invariant culture, so "n" or "w" counts as its capital letter.
        string direction = GetStringText((byte*)dlg + offset + 176).ToUpperInvariant();
        // Degrees must be whole, because int.TryParse rejects "12.5", while minutes may be
        // fractional; the maximum itself is allowed only with zero minutes. For latitude, 90°0′
        // passes, 90°0.5′ fails, 89°59.9′ passes and 89°60′ fails. The Length check matters
        // because every string contains "", so an empty direction would otherwise pass. Evaluation
        // short-circuits, so minutes are not parsed once degrees fail.
        bool valid = int.TryParse(GetStringText((byte*)dlg + offset), out int degrees) && degrees >= 0 && degrees <= maxDegrees
            && TryParseNumber((byte*)dlg + offset + 88, out double minutes)
            && minutes >= 0 && minutes < 60 && (degrees < maxDegrees || minutes == 0) && direction.Length == 1 && hemispheres.Contains(direction);
        return valid ? 1 : 0;
    }

    /// <summary>
    /// Latitude's degrees, minutes and hemisphere CStrings sit at 400, 488 and 576.
    /// </summary>
    internal static int PeriodicPositionTimeInputDlg_IsLatitudeValid(CPeriodicPositionTimeInputDlg* dlg) => IsPositionValid(dlg, 400, 90, "NS");

    /// <summary>
    /// Longitude's sit at 664, 752 and 840, with up to 180 degrees and a hemisphere of E or W.
    /// </summary>
    internal static int PeriodicPositionTimeInputDlg_IsLongitudeValid(CPeriodicPositionTimeInputDlg* dlg) => IsPositionValid(dlg, 664, 180, "EW");

    internal static void PositionDropPlanElement_Destroy(CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT* element)
    {
        // The element is four 4-byte CString handles back to back, at 0, 4, 8 and 12, which makes
        // its size 16.
        for (int i = 0; i < 4; i++)
            DestroyStringHandle((byte*)element + i * 4);
    }

    /// <summary>CArray&lt;POSITION_DROP_PLAN_ELEMENT&gt;::SetSize: the elements past the new size are
    /// destroyed, new ones hold four empty CStrings.</summary>
    internal static void PositionDropPlanElementArray_SetSize(PositionDropPlanElementArray* array, int nNewSize, int nGrowBy)
    {
        // The old size is read before the resize, so the number of elements that existed is still
        // known.
        int size = *(int*)((nint)array + 8);
        ArraySetSize(array, nNewSize, nGrowBy, 16);
        // The loop runs only when shrinking. Going from 5 to 3 destroys elements 3 and 4, and
        // growing or keeping the same size skips it. Element i is at the data pointer (offset 4)
        // plus i × 16, so element 3 is at data + 48.
        for (int i = nNewSize; i < size; i++)
            PositionDropPlanElement_Destroy((CPositionDropPlan.POSITION_DROP_PLAN_ELEMENT*)(*(int*)((nint)array + 4) + i * 16));
    }

    /// <summary>
    /// Uses CDialog's init. Its map handles only the plan check box.
    /// </summary>
    internal static CPositionDropPlanDlg* NewPositionDropPlanDlg() => NewDialog<CPositionDropPlanDlg>((delegate*<CPositionDropPlanDlg*, CDataExchange*, void>)&PositionDropPlanDlg_DoDataExchange, null, (delegate*<CPositionDropPlanDlg*, AFX_MSGMAP*>)&PositionDropPlanDlg_GetMessageMap);

    internal static AFX_MSGMAP* PositionDropPlanDlg_MessageMap() => Map(ref s_positionPlanMap, Command(1170, (delegate*<CPositionDropPlanDlg*, void>)&PositionDropPlanDlg_OnPlanCheck));

    /// <summary>The check box 1170 turns the plan on: its note and value edits (1190, 1324) and the
    /// plan's list (1193) are enabled only while it is ticked.</summary>
    internal static void PositionDropPlanDlg_EnablePlanControls(CPositionDropPlanDlg* dlg)
    {
        // The return value is ignored. The controls are copied into the members first, so the
        // check value at 460 is current.
        UpdateData((CWnd*)dlg, 1);
        int on = *(int*)((nint)dlg + 460);
        // The three dependent controls are switched from one value, so they are enabled or
        // disabled together.
        EnableWindow((CWnd*)((nint)dlg + 284), on);
        EnableWindow((CWnd*)((nint)dlg + 372), on);
        EnableWindow((CWnd*)((nint)dlg + 464), on);
    }

    internal static CPositionDropPlanIncrementsDlg* NewPositionDropPlanIncrementsDlg() => NewDialog<CPositionDropPlanIncrementsDlg>((delegate*<CPositionDropPlanIncrementsDlg*, CDataExchange*, void>)&IncrementsDlg_DoDataExchange, null, (delegate*<CPositionDropPlanIncrementsDlg*, AFX_MSGMAP*>)&IncrementsDlg_GetMessageMap);

    /// <summary>
    /// Two groups of the same shape: a clear button (1313, 1314), a minutes edit on EN_MAXTEXT
    /// (1300, 1308) and a direction edit on EN_CHANGE (1298, 1306).
    /// </summary>
    internal static AFX_MSGMAP* IncrementsDlg_MessageMap() => Map(ref s_incrementsMap,
        Command(1313, (delegate*<CPositionDropPlanIncrementsDlg*, void>)&IncrementsDlg_OnClearFirstGroup),
        Command(1314, (delegate*<CPositionDropPlanIncrementsDlg*, void>)&IncrementsDlg_OnClearSecondGroup),
        Command(1300, (delegate*<CPositionDropPlanIncrementsDlg*, void>)&IncrementsDlg_OnFirstMinutesMaxText, EN_MAXTEXT),
        Command(1298, (delegate*<CPositionDropPlanIncrementsDlg*, void>)&IncrementsDlg_OnFirstDirectionChange, EN_CHANGE),
        Command(1308, (delegate*<CPositionDropPlanIncrementsDlg*, void>)&IncrementsDlg_OnSecondMinutesMaxText, EN_MAXTEXT),
        Command(1306, (delegate*<CPositionDropPlanIncrementsDlg*, void>)&IncrementsDlg_OnSecondDirectionChange, EN_CHANGE));

    internal static CPositionDropPlanLatitudeDlg* NewPositionDropPlanLatitudeDlg() => NewDialog<CPositionDropPlanLatitudeDlg>((delegate*<CPositionDropPlanLatitudeDlg*, CDataExchange*, void>)&LatitudeDlg_DoDataExchange, null, (delegate*<CPositionDropPlanLatitudeDlg*, AFX_MSGMAP*>)&LatitudeDlg_GetMessageMap);

    /// <summary>
    /// Names its own OK on id 1, and handles a minutes edit and a direction edit like the periodic
    /// dialog's latitude.
    /// </summary>
    internal static AFX_MSGMAP* LatitudeDlg_MessageMap() => Map(ref s_latitudeMap,
        Command(1, (delegate*<CPositionDropPlanLatitudeDlg*, void>)&LatitudeDlg_OnOK),
        Command(1067, (delegate*<CPositionDropPlanLatitudeDlg*, void>)&LatitudeDlg_OnMinutesMaxText, EN_MAXTEXT),
        Command(1068, (delegate*<CPositionDropPlanLatitudeDlg*, void>)&LatitudeDlg_OnDirectionChange, EN_CHANGE));

    // ---- the other dialogs' constructors ----

    internal static CAutolauncherManualLaunchDlg* NewManualLaunchDlg() => NewDialog<CAutolauncherManualLaunchDlg>((delegate*<CAutolauncherManualLaunchDlg*, CDataExchange*, void>)&DoDataExchange);

    /// <summary>
    /// Like the manual launch dialog, only data exchange differs from CDialog; init and map are the
    /// base's.
    /// </summary>
    internal static CAutoLauncherProbeResistancesDlg* NewProbeResistancesDlg() => NewDialog<CAutoLauncherProbeResistancesDlg>((delegate*<CAutoLauncherProbeResistancesDlg*, CDataExchange*, void>)&DoDataExchange);

    internal static CAutolauncherSetupDlg* NewAutolauncherSetupDlg() => NewDialog<CAutolauncherSetupDlg>((delegate*<CAutolauncherSetupDlg*, CDataExchange*, void>)&DoDataExchange, null, (delegate*<CAutolauncherSetupDlg*, AFX_MSGMAP*>)&GetMessageMap);

    /// <summary>The autolauncher set-up sheet: its general set-up, manual launch, probe resistances and
    /// diagnostics tabs, each for the autolauncher given.</summary>
    internal static CAutolauncherSetupSheet* NewAutolauncherSetupSheet(int iAutolauncher)
    {
        // The sheet is only zeroed memory: unlike NewDialog, no construction call runs and no
        // vtable is installed here.
        var sheet = (CAutolauncherSetupSheet*)calloc(1u, (uint)sizeof(CAutolauncherSetupSheet));
        // The four tab pointers are consecutive fields at 116, 120, 124 and 128. Indexing from the
        // first therefore reaches general set-up, manual launch, probe resistances and diagnostics
        // in that order. Reordering or spacing those fields would break the loop.
        CAutolauncherSetupTab** tabs = &sheet->mptabGeneralSetup;
        for (int i = 0; i < 4; i++)
        {
            // Each tab is its own zeroed 120-byte block, and every tab gets the same autolauncher
            // number.
            tabs[i] = (CAutolauncherSetupTab*)calloc(1u, (uint)sizeof(CAutolauncherSetupTab));
            SetAutolauncher(tabs[i], iAutolauncher);
        }
        return sheet;
    }

    internal static CNotificationsSetupDlg* NewNotificationsSetupDlg() => NewDialog<CNotificationsSetupDlg>((delegate*<CNotificationsSetupDlg*, CDataExchange*, void>)&NotificationsSetupDlg_DoDataExchange, null, (delegate*<CNotificationsSetupDlg*, AFX_MSGMAP*>)&NotificationsSetupDlg_GetMessageMap);

    internal static CPeriodicPositionTimeInputDlg* NewPeriodicPositionTimeInputDlg() => NewDialog<CPeriodicPositionTimeInputDlg>((delegate*<CPeriodicPositionTimeInputDlg*, CDataExchange*, void>)&PeriodicPositionTimeInputDlg_DoDataExchange, null, (delegate*<CPeriodicPositionTimeInputDlg*, AFX_MSGMAP*>)&PeriodicPositionTimeInputDlg_GetMessageMap);

    internal static CMK21DriverInfoDlg* NewMk21DriverInfoDlg() => NewDialog<CMK21DriverInfoDlg>((delegate*<CMK21DriverInfoDlg*, CDataExchange*, void>)&MK21DriverInfoDlg_DoDataExchange);

    internal static CMk21EthernetIpAddressSelectionDlg* NewMk21EthernetIpAddressSelectionDlg() => NewDialog<CMk21EthernetIpAddressSelectionDlg>((delegate*<CMk21EthernetIpAddressSelectionDlg*, CDataExchange*, void>)&Mk21EthernetIpAddressSelectionDlg_DoDataExchange, null, (delegate*<CMk21EthernetIpAddressSelectionDlg*, AFX_MSGMAP*>)&Mk21EthernetIpAddressSelectionDlg_GetMessageMap);

    /// <summary>The none-drop plan's dialog on its owner's plan (at 116).</summary>
    internal static CNoneDropPlanDlg* NewNoneDropPlanDlg(CNoneDropPlan* plan)
    {
        // NoneDropPlanMap fills the GetMessageMap slot. Once the dialog is built, the plan pointer
        // is written at offset 116, the first member after the CDialog base.
        var dlg = NewDialog<CNoneDropPlanDlg>((delegate*<CNoneDropPlanDlg*, CDataExchange*, void>)&NoneDropPlanDlg_DoDataExchange, null, (delegate*<CNoneDropPlanDlg*, AFX_MSGMAP*>)&NoneDropPlanMap);
        *(CNoneDropPlan**)((nint)dlg + 116) = plan;
        return dlg;
    }

    /// <summary>
    /// Handles its own OK on id 1 and the check box 1170. The same cached map serves every
    /// instance, whichever dialog asks.
    /// </summary>
    private static AFX_MSGMAP* NoneDropPlanMap(CNoneDropPlanDlg* dlg) => Map(ref s_noneDropPlanMap,
        Command(1, (delegate*<CNoneDropPlanDlg*, void>)&NoneDropPlanDlg_OnOK),
        Command(1170, (delegate*<CNoneDropPlanDlg*, void>)&NoneDropPlanDlg_OnStopAtLimitCheck));

    internal static CTimeDropPlanDlg* NewTimeDropPlanDlg() => NewDialog<CTimeDropPlanDlg>((delegate*<CTimeDropPlanDlg*, CDataExchange*, void>)&TimeDropPlanDlg_DoDataExchange, null, (delegate*<CTimeDropPlanDlg*, AFX_MSGMAP*>)&TimeDropPlanDlg_GetMessageMap);

    internal static CPositionDropPlanLongitudeDlg* NewPositionDropPlanLongitudeDlg() => NewDialog<CPositionDropPlanLongitudeDlg>((delegate*<CPositionDropPlanLongitudeDlg*, CDataExchange*, void>)&LongitudeDlg_DoDataExchange, null, (delegate*<CPositionDropPlanLongitudeDlg*, AFX_MSGMAP*>)&LongitudeDlg_GetMessageMap);

    internal static CNotificationsDisplayDlg* NewNotificationsDisplayDlg() => NewDialog<CNotificationsDisplayDlg>((delegate*<CNotificationsDisplayDlg*, CDataExchange*, void>)&NotificationsDisplayDlg_DoDataExchange, (delegate*<CNotificationsDisplayDlg*, int>)&NotificationsDisplayDlg_OnInitDialog, (delegate*<CNotificationsDisplayDlg*, AFX_MSGMAP*>)&NotificationsDisplayDlg_GetMessageMap);

    /// <summary>
    /// The probe type and profile resolution dialogs supply their own init but keep CDialog's map.
    /// </summary>
    internal static CProbeTypeDlg* NewProbeTypeDlg() => NewDialog<CProbeTypeDlg>((delegate*<CProbeTypeDlg*, CDataExchange*, void>)&ProbeTypeDlg_DoDataExchange, (delegate*<CProbeTypeDlg*, int>)&ProbeTypeDlg_OnInitDialog);

    internal static CProfileResolutionDlg* NewProfileResolutionDlg() => NewDialog<CProfileResolutionDlg>((delegate*<CProfileResolutionDlg*, CDataExchange*, void>)&ProfileResolutionDlg_DoDataExchange, (delegate*<CProfileResolutionDlg*, int>)&ProfileResolutionDlg_OnInitDialog);

    internal static CSetupInstrumentationDlg* NewSetupInstrumentationDlg() => NewDialog<CSetupInstrumentationDlg>((delegate*<CSetupInstrumentationDlg*, CDataExchange*, void>)&SetupInstrumentationDlg_DoDataExchange, null, (delegate*<CSetupInstrumentationDlg*, AFX_MSGMAP*>)&SetupInstrumentationDlg_GetMessageMap);

    internal static CTerminationProbeDepthDlg* NewTerminationProbeDepthDlg() => NewDialog<CTerminationProbeDepthDlg>((delegate*<CTerminationProbeDepthDlg*, CDataExchange*, void>)&TerminationProbeDepthDlg_DoDataExchange, (delegate*<CTerminationProbeDepthDlg*, int>)&TerminationProbeDepthDlg_OnInitDialog, (delegate*<CTerminationProbeDepthDlg*, AFX_MSGMAP*>)&TerminationProbeDepthDlg_GetMessageMap);

    internal static CTransmissionSetupDlg* NewTransmissionSetupDlg() => NewDialog<CTransmissionSetupDlg>((delegate*<CTransmissionSetupDlg*, CDataExchange*, void>)&TransmissionSetupDlg_DoDataExchange, null, (delegate*<CTransmissionSetupDlg*, AFX_MSGMAP*>)&TransmissionSetupDlg_GetMessageMap);

    internal static CSioAutoLauncherDiagnosticDlg* NewSioDiagnosticDlg() => NewDialog<CSioAutoLauncherDiagnosticDlg>((delegate*<CSioAutoLauncherDiagnosticDlg*, CDataExchange*, void>)&SioAutoLauncherDiagnosticDlg_DoDataExchange, (delegate*<CSioAutoLauncherDiagnosticDlg*, int>)&SioAutoLauncherDiagnosticDlg_OnInitDialog, (delegate*<CSioAutoLauncherDiagnosticDlg*, AFX_MSGMAP*>)&SioAutoLauncherDiagnosticDlg_GetMessageMap);

    internal static CXbtMetaDataDlg* NewMetaDataDlg() => NewDialog<CXbtMetaDataDlg>((delegate*<CXbtMetaDataDlg*, CDataExchange*, void>)&MetaDataDlg_DoDataExchange, null, (delegate*<CXbtMetaDataDlg*, AFX_MSGMAP*>)&MetaDataDlg_GetMessageMap);

    /// <summary>
    /// The about dialog replaces only data exchange; its init and map are CDialog's.
    /// </summary>
    internal static CAboutDlg* NewAboutDlg() => NewDialog<CAboutDlg>((delegate*<CAboutDlg*, CDataExchange*, void>)&AboutDlgDoDataExchange);
}
