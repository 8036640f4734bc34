using System;
using System.Data;
using System.Globalization;

// The recorder's own pieces that the native half held and the managed files call: the document's
// constructor and its parts (MK21 handler, launch event, profiles, notifications, drop table), the
// profile and plot-series copies and destructors, the arrays' SetSize, the line plot's series and
// scale, the MK21 library's load and call, the view's and dialogs' helpers and message maps.
internal unsafe partial class Module1
{
    /// <summary>Placement delete: the storage is the caller's, so nothing is freed.</summary>
    internal static void delete(void* pointer, void* place)
    {
    }

    // ---- document ----

    /// <summary>CXbtDataRecorderDoc(): the GPS document below it, the rest zeroed; then its heap
    /// parts: the MK21 handler with its library interface (at 1136), the launch event (1160), the data
    /// manager (2264), the profiles (2304), the notifications (2344), the launch notes (2348) and the
    /// drop table (2360). Its vtable's first slot is OnCloseDocument.</summary>
    internal static CXbtDataRecorderDoc* Doc_CXbtDataRecorderDoc(CXbtDataRecorderDoc* doc)
    {
        AmverSeasGpsDocConstruct((CAmverSeasGpsDoc*)doc);
        for (int i = sizeof(CAmverSeasGpsDoc); i < sizeof(CXbtDataRecorderDoc); i++)
            ((byte*)doc)[i] = 0;
        *(void***)doc = NewVtable((void*)(delegate*<CDocument*, void>)&DocumentOnCloseDocument, null);
        *(void**)((nint)doc + 1136) = NewZeroed((uint)sizeof(CMk21DllInterface));
        *(void**)((nint)doc + 1164) = CreateEventA(null, 1, 0, null);
        *(void**)((nint)doc + 2264) = NewZeroed((uint)sizeof(CXbtDataManager));
        *(void**)((nint)doc + 2304) = NewZeroed((uint)sizeof(std.ProfileVector));
        *(void**)((nint)doc + 2344) = NewZeroed(24u);
        *(void**)((nint)doc + 2348) = NewZeroed(20u);
        GcRootDataTable_Assign(GcRootDataTable_GcRootDataTable((GcRootDataTable*)((nint)doc + 2360)), new DataTable("XBT"));
        return doc;
    }

    /// <summary>Removes the profile at nIndex: the ones after it are copied down a place
    /// (UninitializedCopyProfiles), and
    /// the last one is destroyed.</summary>
    internal static void Doc_RemoveProfile(CXbtDataRecorderDoc* doc, int nIndex)
    {
        std.ProfileVector* profiles = Doc_GetProfiles(doc);
        int first = *(int*)((nint)profiles + 12), last = *(int*)((nint)profiles + 16);
        UninitializedCopyProfiles((CProfile*)(first + nIndex * 12 + 12), (CProfile*)last, (CProfile*)(first + nIndex * 12));
        Profile_Destroy((CProfile*)(last - 12));
        *(int*)((nint)profiles + 16) = last - 12;
    }

    /// <summary>vector&lt;CProfile&gt;::push_back: a copy of the profile at the end; the storage grows
    /// by half (at least one) when it is full, the profiles moving by copy (UninitializedCopyProfiles) and the old ones
    /// destroyed (VectorDestroyRange).</summary>
    internal static void ProfileVectorPushBack(std.ProfileVector* profiles, CProfile* profile)
    {
        int first = *(int*)((nint)profiles + 12), last = *(int*)((nint)profiles + 16), end = *(int*)((nint)profiles + 20);
        if (last == end)
        {
            int count = (last - first) / 12, capacity = count + Math.Max(1, count / 2);
            CProfile* grown = (CProfile*)NewZeroed((uint)capacity * 12u);
            UninitializedCopyProfiles((CProfile*)first, (CProfile*)last, grown);
            VectorDestroyRange(profiles, (CProfile*)first, (CProfile*)last);
            delete((void*)first);
            first = (int)grown;
            last = first + count * 12;
            *(int*)((nint)profiles + 12) = first;
            *(int*)((nint)profiles + 20) = first + capacity * 12;
        }
        ConstructProfile(null, (CProfile*)last, profile);
        *(int*)((nint)profiles + 16) = last + 12;
    }

    internal static void* NotificationVector_At(int notifications, uint index) => (void*)(*(int*)((nint)notifications + 12) + (int)index * 8);

    /// <summary>A notification entry: the notification at 0.</summary>
    internal static CNotification* NotificationEntry_GetNotification(void* entry) => *(CNotification**)entry;

    internal static CMk21DllInterface* CMk21MessageHandler_GetDllInterface(CMk21MessageHandlerBase* handler) => *(CMk21DllInterface**)handler;

    /// <summary>~CMk21MessageHandler: its library is unloaded and its interface freed.</summary>
    internal static void CMk21MessageHandlerBase_Destroy(CMk21MessageHandlerBase* handler)
    {
        CMk21DllInterface* mk21 = CMk21MessageHandler_GetDllInterface(handler);
        if (mk21 == null)
            return;
        CMk21DllInterface_FreeLibrary(mk21);
        DestroyStringHandle((ATL.CStringT*)((nint)mk21 + 52));
        delete(mk21);
        *(int*)handler = 0;
    }

    /// <summary>CSyncObject's handle (operator HANDLE).</summary>
    internal static void* Event_GetHandle(CEvent* syncObject) => *(void**)((nint)syncObject + 4);

    internal static CXbtDataManager* XbtDataManagerPtr_Get(XbtDataManagerPtr* holder) => *(CXbtDataManager**)holder;

    /// <summary>The temperature transmission queue's check: what it sends is held by the native half
    /// that is missing, so nothing is queued here.</summary>
    internal static void CheckTempTransmissionQueue_Check(CCheckTempTransmissionQueue* queue)
    {
    }

    /// <summary>The document's resources close with it.</summary>
    internal static void Doc_OnCloseDocument(CXbtDataRecorderDoc* doc) => DocumentOnCloseDocument((CDocument*)doc);

    /// <summary>The periodic check (every 301st tick of the view): the transmission queue.</summary>
    internal static void Doc_PeriodicCheck(CXbtDataRecorderDoc* doc) => Doc_CheckTempTransmissionQueue(doc);

    /// <summary>While no data comes in (1060 clear), the no-data counter (2272) goes up.</summary>
    internal static void Doc_IncrementNoDataCollectedCounter(CXbtDataRecorderDoc* doc) => *(int*)((nint)doc + 2272) += 1;

    // ---- profiles ----

    /// <summary>CProfile's copy constructor: its own name and copy of the points.</summary>
    internal static CProfile* Profile_CProfile(CProfile* profile, CProfile* other)
    {
        *(int*)profile = 0;
        *(int*)((nint)profile + 4) = 0;
        *(int*)((nint)profile + 8) = 0;
        return Profile_Assign(profile, other);
    }

    /// <summary>CProfile's assignment: the name and the points (8 bytes each) are copied.</summary>
    internal static CProfile* Profile_Assign(CProfile* profile, CProfile* other)
    {
        if (profile == other)
            return profile;
        CopyStringHandle(profile, other);
        delete(*(int*)((nint)profile + 4));
        int count = *(int*)((nint)other + 8);
        void* points = count == 0 ? null : @new((uint)count * 8u);
        if (count != 0)
            Buffer.MemoryCopy(*(void**)((nint)other + 4), points, count * 8, count * 8);
        *(void**)((nint)profile + 4) = points;
        *(int*)((nint)profile + 8) = count;
        return profile;
    }

    /// <summary>~CProfile: the points and the name go.</summary>
    internal static void Profile_Destroy(CProfile* profile)
    {
        Profile_Clear(profile);
        DestroyStringHandle(profile);
    }

    // ---- element destructors (the BUFR elements hold no resource of their own) ----

    internal static void FM94Elem_Destroy(FM94Elem* element)
    {
    }

    internal static void CodeTableElem_Destroy(CodeTableElem* element)
    {
    }

    internal static void AgencyTableElem_Destroy(AgencyTableElem* element)
    {
    }

    // ---- arrays ----

    /// <summary>CArray::SetSize for elements of elementSize bytes: new elements zeroed, the storage
    /// grown by MFC's default step when needed (every caller passes nGrowBy -1, keeping it).</summary>
    private static void ArraySetSize(void* array, int nNewSize, int nGrowBy, int elementSize)
    {
        if (nNewSize < 0)
            AfxThrowInvalidArgException();
        int size = *(int*)((nint)array + 8), capacity = *(int*)((nint)array + 12);
        byte* data = *(byte**)((nint)array + 4);
        if (nNewSize > capacity)
        {
            capacity = Math.Max(nNewSize, capacity + Math.Min(1024, Math.Max(4, size / 8)));
            byte* grown = (byte*)@new((uint)(capacity * elementSize));
            if (size != 0)
                Buffer.MemoryCopy(data, grown, size * elementSize, size * elementSize);
            delete(data);
            *(byte**)((nint)array + 4) = data = grown;
            *(int*)((nint)array + 12) = capacity;
        }
        for (int i = size * elementSize; i < nNewSize * elementSize; i++)
            data[i] = 0;
        *(int*)((nint)array + 8) = nNewSize;
    }

    internal static void XbtCardDataArray_SetSize(XbtCardDataArray* array, int nNewSize, int nGrowBy) => ArraySetSize(array, nNewSize, nGrowBy, 40);

    internal static void TimeDropPlanList_SetSize(CTimeDropPlanDlg.ElementArray* array, int nNewSize, int nGrowBy) => ArraySetSize(array, nNewSize, nGrowBy, 12);

    internal static void TimeList_SetSize(CTimeDropPlanDlg.TimeArray* array, int nNewSize, int nGrowBy) => ArraySetSize(array, nNewSize, nGrowBy, 8);

    // ---- std::vector storage ----

    /// <summary>A section of the ini file: its three string vectors go.</summary>
    internal static void DestroySection(CIniFile.section* section)
    {
        for (int offset = 0; offset < 72; offset += 24)
            DestroyStringVector((byte*)section + offset);
    }

    internal static std.basic_string* AllocatorAllocate(std.StringAllocator* allocator, uint count) => (std.basic_string*)@new(count * 28u);

    internal static CIniFile.section* AllocatorAllocate(std.SectionAllocator* allocator, uint count) => (CIniFile.section*)@new(count * 72u);

    internal static CodeTable* AllocatorAllocate(std.CodeTableAllocator* allocator, uint count) => (CodeTable*)@new(count * 8u);

    internal static float* AllocatorAllocate(std.FloatAllocator* allocator, uint count) => (float*)@new(count * 4u);

    internal static FM94Elem** AllocatorAllocate(std.FM94ElemAllocator* allocator, uint count) => (FM94Elem**)@new(count * 4u);

    internal static FXY22042S* AllocatorAllocate(std.FXY22042SAllocator* allocator, uint count) => (FXY22042S*)@new(count * 248u);

    internal static DepTemp* AllocatorAllocate(std.DepTempAllocator* allocator, uint count) => (DepTemp*)@new(count * 8u);

    /// <summary>vector&lt;t_FLOATPOINT&gt;::_Insert for forward iterators: [first, last) goes in before
    /// where, in new storage when it doesn't fit.</summary>
    internal static void VectorInsertForward(std.FloatPointVector* points, std.FloatPointIterator where, std.FloatPointConstIterator first, std.FloatPointConstIterator last, std.forward_iterator_tag tag)
    {
        byte* from = *(byte**)((nint)(&first) + 4), to = *(byte**)((nint)(&last) + 4), at = *(byte**)((nint)(&where) + 4);
        int count = (int)(to - from), begin = *(int*)((nint)points + 12), end = *(int*)((nint)points + 16);
        if (count == 0)
            return;
        int before = (int)at - begin, after = end - (int)at, size = end - begin;
        byte* storage = (byte*)@new((uint)(size + count));
        Buffer.MemoryCopy((void*)begin, storage, before, before);
        Buffer.MemoryCopy(from, storage + before, count, count);
        Buffer.MemoryCopy(at, storage + before + count, after, after);
        delete(begin);
        *(int*)((nint)points + 12) = (int)storage;
        *(int*)((nint)points + 16) = *(int*)((nint)points + 20) = (int)storage + size + count;
    }

    // ---- line plot ----

    /// <summary>CPlotData's copy constructor.</summary>
    internal static void CPlotData_CPlotData(CPlotData* data, CPlotData* other)
    {
        for (int i = 0; i < sizeof(CPlotData); i++)
            ((byte*)data)[i] = 0;
        CPlotData_Assign(data, other);
    }

    /// <summary>CPlotData's assignment: the name (at 0) and the points (the vector at 8) are copied,
    /// the other fields as they are.</summary>
    internal static CPlotData* CPlotData_Assign(CPlotData* data, CPlotData* other)
    {
        if (data == other)
            return data;
        CopyStringHandle(data, other);
        *(int*)((nint)data + 4) = *(int*)((nint)other + 4);
        Buffer.MemoryCopy((byte*)other + 32, (byte*)data + 32, 52, 52);
        std.FloatPointVector* points = (std.FloatPointVector*)((nint)data + 8);
        delete(*(int*)((nint)points + 12));
        *(int*)((nint)points + 12) = *(int*)((nint)points + 16) = *(int*)((nint)points + 20) = 0;
        *(int*)points = (int)points;
        std.FloatPointIterator where = default;
        *(int*)&where = (int)points;
        std.FloatPointConstIterator first = default, last = default;
        *(int*)((nint)(&first) + 4) = *(int*)((nint)other + 20);
        *(int*)((nint)(&last) + 4) = *(int*)((nint)other + 24);
        VectorInsertRange(points, where, first, last);
        return data;
    }

    /// <summary>~CPlotData: its points and name go.</summary>
    internal static void CPlotData_Destroy(CPlotData* data)
    {
        delete(*(int*)((nint)data + 20));
        *(int*)((nint)data + 20) = *(int*)((nint)data + 24) = *(int*)((nint)data + 28) = 0;
        DestroyStringHandle(data);
    }

    internal static CPlotData* PlotDataVector_ElementAt(std.PlotDataVector* series, uint index) => PlotDataVector_At(series, index);

    /// <summary>vector&lt;CPlotData&gt;::clear: every series is destroyed.</summary>
    internal static void PlotDataVector_Clear(std.PlotDataVector* series)
    {
        for (int p = *(int*)((nint)series + 12); p != *(int*)((nint)series + 16); p += 84)
            CPlotData_Destroy((CPlotData*)p);
        *(int*)((nint)series + 16) = *(int*)((nint)series + 12);
    }

    /// <summary>CLinePlot::AddData: a copy of the series goes at the end (ConstructPlotData builds it; when the
    /// storage is full, it grows by half and the series move with UninitializedCopyPlotData); the plot is rescaled and
    /// repainted.</summary>
    internal static void CLinePlot_AddData(CLinePlot* plot, CPlotData* data)
    {
        std.PlotDataVector* series = (std.PlotDataVector*)((nint)plot + 1208);
        int first = *(int*)((nint)series + 12), last = *(int*)((nint)series + 16), end = *(int*)((nint)series + 20);
        if (last == end)
        {
            int count = (last - first) / 84, capacity = count + Math.Max(1, count / 2);
            CPlotData* grown = (CPlotData*)NewZeroed((uint)capacity * 84u);
            UninitializedCopyPlotData((CPlotData*)first, (CPlotData*)last, grown);
            PlotDataVector_Clear(series);
            delete(first);
            first = (int)grown;
            last = first + count * 84;
            *(int*)((nint)series + 12) = first;
            *(int*)((nint)series + 20) = first + capacity * 84;
        }
        ConstructPlotData(null, (CPlotData*)last, data);
        *(int*)((nint)series + 16) = last + 84;
        CLinePlot_CalculateTickSteps(plot);
        InvalidateRect(*(uint*)((nint)plot + 32), 0, 1);
    }

    /// <summary>The axes' scale: a tick step for each axis, a round number (1, 2 or 5 times a power
    /// of ten) that divides its range into at most ten parts, kept at 148 (X) and 152 (Y).</summary>
    internal static void CLinePlot_CalculateTickSteps(CLinePlot* plot)
    {
        for (int axis = 0; axis < 2; axis++)
        {
            double range = Math.Abs(*(float*)((nint)plot + 136 + axis * 8) - *(float*)((nint)plot + 132 + axis * 8));
            double step = 0.0;
            if (range > 0.0)
            {
                double power = Math.Pow(10.0, Math.Floor(Math.Log10(range / 10.0)));
                step = range / 10.0 <= power ? power : range / 10.0 <= 2.0 * power ? 2.0 * power : range / 10.0 <= 5.0 * power ? 5.0 * power : 10.0 * power;
            }
            *(float*)((nint)plot + 148 + axis * 4) = (float)step;
        }
    }

    /// <summary>After a resize the plot is rescaled to its new area.</summary>
    internal static void CLinePlot_FitToWindow(CLinePlot* plot) => CLinePlot_CalculateTickSteps(plot);

    private static uint s_plotSelectionMessage;

    /// <summary>The message the plot posts to its parent with the selected series.</summary>
    internal static uint PlotSelectionMessage => s_plotSelectionMessage != 0u ? s_plotSelectionMessage : s_plotSelectionMessage = RegisterWindowMessageA(AnsiString("CLinePlot selection"));

    /// <summary>A NUL-terminated copy of the text on the native heap.</summary>
    private static sbyte* AnsiString(string text) => (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(text);

    // ---- MK21 library ----

    /// <summary>Loads the MK21 interface library from its path (at 52): its module at 56, its entry
    /// point at 44, and the loaded flag at 60. 0 when it can't be loaded.</summary>
    internal static int CMk21DllInterface_Load(CMk21DllInterface* mk21)
    {
        HINSTANCE__* module = LoadLibraryA(GetString((ATL.CStringT*)((nint)mk21 + 52)));
        void* entry = module == null ? null : GetProcAddress(module, AnsiString("MK21Command"));
        *(void**)((nint)mk21 + 56) = module;
        *(void**)((nint)mk21 + 44) = entry;
        *(int*)((nint)mk21 + 60) = entry == null ? 0 : 1;
        return *(int*)((nint)mk21 + 60);
    }

    /// <summary>One command to the MK21 through the library's entry point: its reply code (0 is
    /// success); 2 when the library isn't loaded.</summary>
    internal static int CMk21DllInterface_Command(CMk21DllInterface* mk21, uint command, uint parameter, void* buffer)
    {
        void* entry = *(void**)((nint)mk21 + 44);
        return entry == null ? 2 : ((delegate*<uint, uint, void*, int>)entry)(command, parameter, buffer);
    }

    /// <summary>Unloads the MK21 library.</summary>
    internal static void CMk21DllInterface_FreeLibrary(CMk21DllInterface* mk21)
    {
        if (*(void**)((nint)mk21 + 56) != null)
            FreeLibrary(*(HINSTANCE__**)((nint)mk21 + 56));
        *(int*)((nint)mk21 + 56) = 0;
        *(int*)((nint)mk21 + 44) = 0;
    }

    // ---- view ----

    /// <summary>CXbtDataRecorderView(): zeroed, its vtable (DoDataExchange, message map), its plot (at
    /// 260) with no series selected, and no profile selected (292).</summary>
    internal static CXbtDataRecorderView* View_CXbtDataRecorderView(CXbtDataRecorderView* view)
    {
        for (int i = 0; i < sizeof(CXbtDataRecorderView); i++)
            ((byte*)view)[i] = 0;
        *(void***)view = NewVtable((void*)(delegate*<CXbtDataRecorderView*, CDataExchange*, void>)&View_DoDataExchange, null, (void*)(delegate*<CXbtDataRecorderView*, AFX_MSGMAP*>)&View_GetMessageMap);
        CLinePlot* plot = (CLinePlot*)NewZeroed((uint)sizeof(CLinePlot));
        *(int*)((nint)plot + 1052) = -1;
        *(int*)((nint)plot + 1208) = (int)((nint)plot + 1208);
        *(CLinePlot**)((nint)view + 260) = plot;
        *(int*)((nint)view + 292) = -1;
        return view;
    }

    /// <summary>The plot's window, a child of the view.</summary>
    internal static void View_CreatePlotWindow(CXbtDataRecorderView* view) => AttachNewWindow(*(void**)((nint)view + 260), *(int*)((nint)view + 32), 0, "");

    /// <summary>The view's one-second timer.</summary>
    internal static void View_StartTimer(CXbtDataRecorderView* view) => SetTimer(*(int*)((nint)view + 32), 1u, 1000u, null);

    /// <summary>The periodic refresh of the view's fields.</summary>
    internal static void View_RefreshFields(CXbtDataRecorderView* view) => UpdateData((CWnd*)view, 0);

    internal static void View_RedrawPlot(CXbtDataRecorderView* view) => View_ShowProfiles(view);

    /// <summary>After every profile is gone: the plot is cleared and the fields refreshed.</summary>
    internal static void View_OnAllProfilesRemoved(CXbtDataRecorderView* view)
    {
        CLinePlot_RemoveAllData(*(CLinePlot**)((nint)view + 260));
        UpdateData((CWnd*)view, 0);
    }

    /// <summary>The plot shows the document's profiles again: one series a profile, its name and its
    /// points (temperature across, depth down). The axes span the points: the temperature range (at
    /// 272/276) widened to whole degrees with its divisions (View_CalculateAxisDivisions), the
    /// depths as they are.</summary>
    internal static void View_ShowProfiles(CXbtDataRecorderView* view)
    {
        CLinePlot* plot = *(CLinePlot**)((nint)view + 260);
        CLinePlot_RemoveAllData(plot);
        std.ProfileVector* profiles = Doc_GetProfiles(*(CXbtDataRecorderDoc**)((nint)view + 84));
        CPlotData* data = (CPlotData*)NewZeroed((uint)sizeof(CPlotData));
        float xMin = float.MaxValue, xMax = float.MinValue, yMin = float.MaxValue, yMax = float.MinValue;
        for (int p = *(int*)((nint)profiles + 12); p != *(int*)((nint)profiles + 16); p += 12)
        {
            CopyStringHandle(data, (void*)p);
            int count = *(int*)((nint)p + 8);
            float* points = (float*)@new((uint)Math.Max(count, 1) * 8u);
            for (int i = 0; i < count; i++)
            {
                points[i * 2] = (*(float**)((nint)p + 4))[i * 2 + 1];
                points[i * 2 + 1] = (*(float**)((nint)p + 4))[i * 2];
                xMin = Math.Min(xMin, points[i * 2]); xMax = Math.Max(xMax, points[i * 2]);
                yMin = Math.Min(yMin, points[i * 2 + 1]); yMax = Math.Max(yMax, points[i * 2 + 1]);
            }
            *(int*)((nint)data + 20) = (int)points;
            *(int*)((nint)data + 24) = *(int*)((nint)data + 28) = (int)points + count * 8;
            CLinePlot_AddData(plot, data);
            CPlotData_Destroy(data);
        }
        delete(data);
        if (xMin > xMax)
            return;
        *(float*)((nint)view + 272) = xMin;
        *(float*)((nint)view + 276) = xMax;
        View_CalculateAxisDivisions(view);
        float left = (float)Math.Floor(xMin), right = (float)Math.Ceiling(xMax);
        CLinePlot_SetXMin(plot, &left);
        CLinePlot_SetXMax(plot, &right);
        CLinePlot_SetYMin(plot, &yMin);
        CLinePlot_SetYMax(plot, &yMax);
    }

    /// <summary>The zoom changed: the plot is repainted.</summary>
    internal static void View_RepaintPlot(CXbtDataRecorderView* view) => InvalidateRect(*(uint*)(*(int*)((nint)view + 260) + 32), 0, 1);

    /// <summary>A message for the operator, in a message box titled as given.</summary>
    internal static void View_ShowMessage(CXbtDataRecorderView* view, ATL.CStringT* sTitle, ATL.CStringT* sText) => AfxMessageBox(GetStringText(sTitle) + ": " + GetStringText(sText), 64u, 0u);

    // ---- dialogs ----

    /// <summary>A CString's text read as a number, whatever the culture.</summary>
    private static bool TryParseNumber(void* text, out double value) => double.TryParse(GetStringText(text), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>The none-drop plan's limits must be numbers while they apply (the check box).</summary>
    internal static int NoneDropPlanDlg_IsValid(CNoneDropPlanDlg* dlg)
    {
        if (*(int*)((nint)dlg + 468) == 0)
            return 1;
        foreach (int offset in new[] { 204, 292, 380 })
            if (!TryParseNumber((byte*)dlg + offset, out _))
            {
                AfxMessageBox("Please enter a number.", 48u, 0u);
                return 0;
            }
        return 1;
    }

    /// <summary>The dialog's values go into its plan (at 116): breach number, minimum and maximum
    /// temperature, and whether the drop stops at the limit.</summary>
    internal static void NoneDropPlanDlg_StorePlan(CNoneDropPlanDlg* dlg)
    {
        CNoneDropPlan* plan = *(CNoneDropPlan**)((nint)dlg + 116);
        int breach = atoi(GetString((void*)((nint)dlg + 204)));
        TryParseNumber((byte*)dlg + 292, out double min);
        TryParseNumber((byte*)dlg + 380, out double max);
        float minTemp = (float)min, maxTemp = (float)max;
        NoneDropPlan_SetBreachNum(plan, &breach);
        NoneDropPlan_SetMinTemp(plan, &minTemp);
        NoneDropPlan_SetMaxTemp(plan, &maxTemp);
        NoneDropPlan_SetStopDropAtLimit(plan, (int*)((nint)dlg + 468));
    }

    /// <summary>The entered depth (at 376) must be a number no deeper than the probe's maximum (288).</summary>
    internal static int TerminationProbeDepthDlg_IsDepthValid(CTerminationProbeDepthDlg* dlg)
    {
        UpdateData((CWnd*)dlg, 1);
        if (TryParseNumber((byte*)dlg + 376, out double depth)
            && TryParseNumber((byte*)dlg + 288, out double maximum)
            && depth > 0.0 && depth <= maximum)
            return 1;
        AfxMessageBox("Please enter a depth between 0 and " + GetStringText((void*)((nint)dlg + 288)) + ".", 48u, 0u);
        return 0;
    }

    /// <summary>The hardware choice moves into the controls.</summary>
    internal static void SetupInstrumentationDlg_ShowHardwareChoice(CSetupInstrumentationDlg* dlg, int choice) => UpdateData((CWnd*)dlg, 0);

    internal static void ProbeTypeDlg_UpdateControls(CProbeTypeDlg* dlg) => UpdateData((CWnd*)dlg, 0);

    internal static void NotificationsDisplayDlg_UpdateControlsFirst(CNotificationsDisplayDlg* dlg) => UpdateData((CWnd*)dlg, 0);

    internal static void NotificationsDisplayDlg_UpdateControlsSecond(CNotificationsDisplayDlg* dlg) => UpdateData((CWnd*)dlg, 0);

    // ---- message maps ----

    private static AFX_MSGMAP* s_frameMap, s_viewMap, s_ethernetMap, s_longitudeMap, s_instrumentationMap, s_sioMap, s_depthMap,
        s_timePlanMap, s_metaDataMap;

    /// <summary>A window's message map with no base map.</summary>
    private static AFX_MSGMAP* CachedMap(ref AFX_MSGMAP* map, params AFX_MSGMAP_ENTRY[] entries) => map != null ? map : (map = NewMessageMap(null, entries));

    internal static AFX_MSGMAP* CLinePlot_MessageMap() => GetBaseMessageMap();

    internal static AFX_MSGMAP* MainFrame_MessageMap() => CachedMap(ref s_frameMap, new AFX_MSGMAP_ENTRY(WM_CREATE, 0u, 0u, 0u, AfxSig_is, (IntPtr)(delegate*<CMainFrame*, tagCREATESTRUCTA*, int>)&OnCreateMainFrame),
        new AFX_MSGMAP_ENTRY(WM_TIMER, 0u, 0u, 0u, AfxSig_vv, (IntPtr)(delegate*<CMainFrame*, void>)&OnTimerMainFrame));

    internal static AFX_MSGMAP* Mk21EthernetIpAddressSelectionDlg_MessageMap() => Map(ref s_ethernetMap, Command(1360u, (delegate*<CMk21EthernetIpAddressSelectionDlg*, void>)&Mk21EthernetIpAddressSelectionDlg_UpdateOkButton), Command(1361u, (delegate*<CMk21EthernetIpAddressSelectionDlg*, void>)&Mk21EthernetIpAddressSelectionDlg_UpdateOkButton), Command(1327u, (delegate*<CMk21EthernetIpAddressSelectionDlg*, void>)&Mk21EthernetIpAddressSelectionDlg_UpdateOkButton, EN_CHANGE));

    internal static AFX_MSGMAP* ModelessMsgDlg_MessageMap() => DialogMessageMap();

    internal static AFX_MSGMAP* NotificationsDisplayDlg_MessageMap() => DialogMessageMap();

    internal static AFX_MSGMAP* LongitudeDlg_MessageMap() => Map(ref s_longitudeMap, Command(1u, (delegate*<CPositionDropPlanLongitudeDlg*, void>)&LongitudeDlg_OnOK),
        Command(1070u, (delegate*<CPositionDropPlanLongitudeDlg*, void>)&LongitudeDlg_OnMinutesMaxText, EN_MAXTEXT), Command(1071u, (delegate*<CPositionDropPlanLongitudeDlg*, void>)&LongitudeDlg_OnDirectionChange, EN_CHANGE));

    internal static AFX_MSGMAP* PositionPlanListCtrl_MessageMap() => GetBaseMessageMap();

    internal static AFX_MSGMAP* SetupInstrumentationDlg_MessageMap() => Map(ref s_instrumentationMap, Command(1034u, (delegate*<CSetupInstrumentationDlg*, void>)&SetupInstrumentationDlg_OnHardwareChoice0), Command(1035u, (delegate*<CSetupInstrumentationDlg*, void>)&SetupInstrumentationDlg_OnHardwareChoice1),
        Command(1036u, (delegate*<CSetupInstrumentationDlg*, void>)&SetupInstrumentationDlg_OnHardwareChoice2), Command(1038u, (delegate*<CSetupInstrumentationDlg*, void>)&SetupInstrumentationDlg_OnSecondRadioChoice0), Command(1039u, (delegate*<CSetupInstrumentationDlg*, void>)&SetupInstrumentationDlg_OnSecondRadioChoice1),
        Command(1379u, (delegate*<CSetupInstrumentationDlg*, void>)&SetupInstrumentationDlg_OnThirdRadioChoice), Command(1380u, (delegate*<CSetupInstrumentationDlg*, void>)&SetupInstrumentationDlg_OnThirdRadioChoice), Command(1095u, (delegate*<CSetupInstrumentationDlg*, void>)&SetupInstrumentationDlg_OnEdit1095Change, EN_CHANGE));

    internal static AFX_MSGMAP* SioAutoLauncherDiagnosticDlg_MessageMap() => Map(ref s_sioMap, Command(1338u, (delegate*<CSioAutoLauncherDiagnosticDlg*, void>)&SioAutoLauncherDiagnosticDlg_OnTextChange, EN_CHANGE));

    internal static AFX_MSGMAP* TerminationProbeDepthDlg_MessageMap() => Map(ref s_depthMap, Command(1u, (delegate*<CTerminationProbeDepthDlg*, void>)&TerminationProbeDepthDlg_OnOK), Command(1050u, (delegate*<CTerminationProbeDepthDlg*, void>)&TerminationProbeDepthDlg_OnDepthKillFocus, 0x200u));

    internal static AFX_MSGMAP* TimeDropPlanDlg_MessageMap() => Map(ref s_timePlanMap, Command(1170u, (delegate*<CTimeDropPlanDlg*, void>)&TimeDropPlanDlg_OnPlanCheck), Command(1187u, (delegate*<CTimeDropPlanDlg*, void>)&TimeDropPlanDlg_OnSelChange, 1u),
        Notify(1233u, DTN_DATETIMECHANGE, (delegate*<CTimeDropPlanDlg*, tagNMHDR*, int*, void>)&TimeDropPlanDlg_OnTime1Change), Notify(1234u, DTN_DATETIMECHANGE, (delegate*<CTimeDropPlanDlg*, tagNMHDR*, int*, void>)&TimeDropPlanDlg_OnTime2Change),
        Notify(1235u, DTN_DATETIMECHANGE, (delegate*<CTimeDropPlanDlg*, tagNMHDR*, int*, void>)&TimeDropPlanDlg_OnTime3Change), Notify(1236u, DTN_DATETIMECHANGE, (delegate*<CTimeDropPlanDlg*, tagNMHDR*, int*, void>)&TimeDropPlanDlg_OnTime4Change));

    internal static AFX_MSGMAP* TransmissionSetupDlg_MessageMap() => DialogMessageMap();

    internal static AFX_MSGMAP* View_MessageMap() => CachedMap(ref s_viewMap, new AFX_MSGMAP_ENTRY(WM_CREATE, 0u, 0u, 0u, AfxSig_is, (IntPtr)(delegate*<CXbtDataRecorderView*, tagCREATESTRUCTA*, int>)&View_OnCreate),
        new AFX_MSGMAP_ENTRY(WM_TIMER, 0u, 0u, 0u, AfxSig_vv, (IntPtr)(delegate*<CXbtDataRecorderView*, void>)&View_OnTimer),
        new AFX_MSGMAP_ENTRY(PlotSelectionMessage, 0u, 0u, 0u, AfxSig_lwl, (IntPtr)(delegate*<CXbtDataRecorderView*, uint, int, int>)&View_OnRemoveProfile));

    internal static AFX_MSGMAP* MetaDataDlg_MessageMap() => Map(ref s_metaDataMap, Notify(1232u, DTN_DATETIMECHANGE, (delegate*<CXbtMetaDataDlg*, tagNMHDR*, int*, void>)&MetaDataDlg_OnDateChange),
        Notify(1025u, DTN_DATETIMECHANGE, (delegate*<CXbtMetaDataDlg*, tagNMHDR*, int*, void>)&MetaDataDlg_OnTimeChange));
}
