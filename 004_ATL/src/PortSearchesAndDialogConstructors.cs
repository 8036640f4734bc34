/*
 * Backs the ports database, the two port-search dialogs, the dialogs' construction and the
 * document's reports. Each search runs one query over every port, filters or sorts the rows in
 * memory, fills the dialog's list and then pushes the dialog's fields back to its controls with
 * UpdateData. The list's window record is found through the window handle at offset 32 of the list
 * control, which is also how the searches read back the count of found rows. The dialog
 * constructors share one allocator that zeroes the object, runs the base dialog construction and
 * installs a three-slot vtable.
 */
using CrtImplementationDetails;
using System;
using System.Data;
using System.Globalization;
using System.Linq;

/// <summary>
/// The port searches over the ports database (Ports.db, which InitInstance opens), the dialogs'
/// constructors, which give each its vtable (DoDataExchange, OnInitDialog, GetMessageMap), and
/// the document's reports.
/// </summary>
internal partial class Module1
{
    /// <summary>The ports database's provider, which InitInstance opens.</summary>
    internal static unsafe CSQLiteDataProvider* PortsProvider;

    /// <summary>CSQLiteDataProvider's constructor: the error, path and connection string handles (gcroots).</summary>
    internal static unsafe CSQLiteDataProvider* SQLiteProviderConstruct(string sDataBasePath)
    {
        // Twelve zeroed bytes hold three 4-byte gcroot handles at offsets 0, 4 and 8.
        // ExitReporterApp destroys the same three offsets.
        CSQLiteDataProvider* provider = (CSQLiteDataProvider*)calloc(12u, 1u);
        for (int offset = 0; offset < 12; offset += 4)
        {
            // Each handle is constructed before SetConnectionString writes into the provider.
            GcRootConstruct((GcRootString*)((nint)provider + offset));
        }
        SetConnectionString(provider, sDataBasePath);
        return provider;
    }

    /// <summary>Every port: name, number, latitude and longitude in signed degrees.</summary>
    private static unsafe DataRow[] Ports()
    {
        // Every search queries the whole table again. ORDER BY Name gives the name searches
        // alphabetical lists, and the position search reorders by distance.
        return ExecuteQuery(PortsProvider, "SELECT Name, Number, Latitude, Longitude FROM Ports ORDER BY Name").Rows.Cast<DataRow>().ToArray();
    }

    /// <summary>Fills a list with rows; a failed query is reported instead.</summary>
    private static unsafe void ListPorts(CWnd* list, Func<DataRow[], string[]> rows)
    {
        WindowRecord record = GetWindowRecord(*(int*)((nint)list + 32));
        // The list is emptied before the query, so a failed query leaves it empty and shows only
        // the message.
        record.Items.Clear();
        try
        {
            // Exceptions from the row projection are caught here as well as those from the query.
            record.Items.AddRange(rows(Ports()));
        }
        catch (Exception ex)
        {
            AfxMessageBox(ex.Message, 16u, 0u);
        }
    }

    /// <summary>Port search by name, on opening: every port in the list.</summary>
    internal static unsafe void ListAllPorts(CPortSearchByNameDlg* dlg)
    {
        // UpdateData with 0 copies the dialog's member values into its controls.
        UpdateData((CWnd*)dlg, 0);
        // The list control sits at offset 292 of the dialog, and each row is the name and number
        // separated by a tab.
        ListPorts((CWnd*)((nint)dlg + 292), ports => ports.Select(p => p["Name"] + "\t" + p["Number"]).ToArray());
    }

    /// <summary>Port search by name: the ports whose name holds the text, and their count.</summary>
    internal static unsafe void SearchPortsByName(CPortSearchByNameDlg* dlg)
    {
        // An empty text matches every port, because IndexOf with an empty string returns 0.
        string name = GetStringText((byte*)dlg + 200).Trim();
        // The match is a case-insensitive substring, so "ham" finds "Hamburg".
        ListPorts((CWnd*)((nint)dlg + 292), ports => ports.Where(p => p["Name"].ToString().IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).Select(p => p["Name"] + "\t" + p["Number"]).ToArray());
        // Offset 324 is 292 + 32, the list's window handle, so the count is read after ListPorts
        // has filled the list.
        SetStringText((byte*)dlg + 288, GetWindowRecord(*(int*)((nint)dlg + 324)).Items.Count + " ports found");
        UpdateData((CWnd*)dlg, 0);
    }

    /// <summary>Port search by position, on opening: the position it was given into its fields.</summary>
    internal static unsafe void PortSearchShowPosition(CPortSearchDlg* dlg)
    {
        byte* position = (byte*)dlg + 772;
        // Three texts of the given position are joined into the latitude field at 200, and three
        // into the longitude field at 288. These are the fields the position search parses.
        SetStringText((byte*)dlg + 200, GetStringText(position + 24) + GetStringText(position + 28) + GetStringText(position + 32));
        SetStringText((byte*)dlg + 288, GetStringText(position + 52) + GetStringText(position + 56) + GetStringText(position + 60));
        UpdateData((CWnd*)dlg, 0);
    }

    /// <summary>Port search by position: the ports within the range (nautical miles, great circle),
    /// nearest first, their count and the nearest one's name.</summary>
    internal static unsafe void SearchPortsByPosition(CPortSearchDlg* dlg)
    {
        // The latitude takes 2 degree digits and the longitude 3, so "4530N" gives 45.5 and
        // "01230W" gives -12.5.
        if (!ParseCoordinate(GetStringText((byte*)dlg + 200), 2, "NS", out double latitude) || !ParseCoordinate(GetStringText((byte*)dlg + 288), 3, "EW", out double longitude))
        {
            AfxMessageBox("The position must be DDMMH and DDDMMH, as 4530N and 01230W.", 48u, 0u);
            // When either coordinate is rejected, the previous list and count are left unchanged.
            return;
        }
        // The range is an integer number of nautical miles, and a port exactly at the range is
        // kept, because the filter uses <=.
        int range = *(int*)((nint)dlg + 376);
        ListPorts((CWnd*)((nint)dlg + 556), ports => ports.Select(p =>
        {
            // Copies are made into lambda locals because GreatCircleDistance takes pointers, and
            // C# cannot take the address of a captured outer variable.
            double hereLatitude = latitude, hereLongitude = longitude, portLatitude = Convert.ToDouble(p["Latitude"]), portLongitude = Convert.ToDouble(p["Longitude"]);
            return (p, distance: GreatCircleDistance(&hereLatitude, &hereLongitude, &portLatitude, &portLongitude));
        }).Where(p => p.distance <= range).OrderBy(p => p.distance).Select(p => p.p["Name"] + "\t" + p.p["Number"] + "\t" + p.distance.ToString("F1", CultureInfo.InvariantCulture)).ToArray());
        // Offset 588 is 556 + 32, the result list's window handle.
        var found = GetWindowRecord(*(int*)((nint)dlg + 588)).Items;
        SetStringText((byte*)dlg + 464, found.Count + " ports found");
        // The list is sorted nearest first, so the first item's text before the tab is the nearest
        // port's name. When nothing is found, this field is empty.
        SetStringText((byte*)dlg + 552, found.Count > 0 ? found[0].Split('\t')[0] : "");
        UpdateData((CWnd*)dlg, 0);
    }

    /// <summary>A new dialog object of that size: zeroed, with its vtable.</summary>
    private static unsafe void* NewDialog(uint size, void* doDataExchange, void* onInitDialog, void* getMessageMap)
    {
        CDialog* dialog = (CDialog*)calloc(size, 1u);
        // calloc has already zeroed every byte, so only the base dialog's own state is set up
        // here.
        DialogConstruct(dialog);
        *(void***)dialog = NewVtable(doDataExchange, onInitDialog, getMessageMap);
        // The vtable is written after DialogConstruct, so the dialog keeps these three functions.
        return dialog;
    }

    /// <summary>
    /// Each size is the whole dialog object. Dialogs with no OnInitDialog of their own use
    /// DialogOnInitDialog.
    /// </summary>
    internal static unsafe CArrivalReportDlg* ArrivalReportDlgConstruct() => (CArrivalReportDlg*)NewDialog(1268u, (delegate*<CArrivalReportDlg*, CDataExchange*, void>)&ArrivalReportDlgDoDataExchange, (delegate*<CDialog*, int>)&DialogOnInitDialog, (delegate*<CArrivalReportDlg*, AFX_MSGMAP*>)&ArrivalReportDlgGetMessageMap);

    internal static unsafe CContactInfoDlg* ContactInfoDlgConstruct() => (CContactInfoDlg*)NewDialog(124u, (delegate*<CContactInfoDlg*, CDataExchange*, void>)&ContactInfoDlgDoDataExchange, (delegate*<CDialog*, int>)&DialogOnInitDialog, (delegate*<CContactInfoDlg*, AFX_MSGMAP*>)&ContactInfoDlgGetMessageMap);

    /// <summary>
    /// The error-message dialogs have their own OnInitDialog but use the base DialogGetMessageMap,
    /// so they handle only OK and Cancel.
    /// </summary>
    internal static unsafe CExpectedPositionErrorMessageDlg* ExpectedPositionErrorMessageDlgConstruct() => (CExpectedPositionErrorMessageDlg*)NewDialog(820u, (delegate*<CExpectedPositionErrorMessageDlg*, CDataExchange*, void>)&ExpectedPositionErrorDlgDoDataExchange, (delegate*<CExpectedPositionErrorMessageDlg*, int>)&ExpectedPositionErrorDlgOnInitDialog, (delegate*<CDialog*, AFX_MSGMAP*>)&DialogGetMessageMap);

    /// <summary>
    /// The port searches' maps route OK to their search.
    /// </summary>
    internal static unsafe CPortSearchByNameDlg* PortSearchByNameDlgConstruct() => (CPortSearchByNameDlg*)NewDialog(376u, (delegate*<CPortSearchByNameDlg*, CDataExchange*, void>)&PortSearchByNameDlgDoDataExchange, (delegate*<CPortSearchByNameDlg*, int>)&PortSearchByNameDlgOnInitDialog, (delegate*<CPortSearchByNameDlg*, AFX_MSGMAP*>)&PortSearchByNameDlgGetMessageMap);

    internal static unsafe CPortSearchDlg* PortSearchDlgConstruct() => (CPortSearchDlg*)NewDialog(844u, (delegate*<CPortSearchDlg*, CDataExchange*, void>)&PortSearchDlgDoDataExchange, (delegate*<CPortSearchDlg*, int>)&PortSearchDlgOnInitDialog, (delegate*<CPortSearchDlg*, AFX_MSGMAP*>)&PortSearchDlgGetMessageMap);

    internal static unsafe CPositionReportDlg* PositionReportDlgConstruct() => (CPositionReportDlg*)NewDialog(2512u, (delegate*<CPositionReportDlg*, CDataExchange*, void>)&PositionReportDlgDoDataExchange, (delegate*<CDialog*, int>)&DialogOnInitDialog, (delegate*<CPositionReportDlg*, AFX_MSGMAP*>)&PositionReportDlgGetMessageMap);

    internal static unsafe CPositionReportErrorMessageDlg* PositionReportErrorMessageDlgConstruct() => (CPositionReportErrorMessageDlg*)NewDialog(1172u, (delegate*<CPositionReportErrorMessageDlg*, CDataExchange*, void>)&PositionReportErrorDlgDoDataExchange, (delegate*<CPositionReportErrorMessageDlg*, int>)&PositionReportErrorDlgOnInitDialog, (delegate*<CDialog*, AFX_MSGMAP*>)&DialogGetMessageMap);

    internal static unsafe CRenameFileDlg* RenameFileDlgConstruct() => (CRenameFileDlg*)NewDialog(292u, (delegate*<CRenameFileDlg*, CDataExchange*, void>)&RenameFileDlgDoDataExchange, (delegate*<CDialog*, int>)&DialogOnInitDialog, (delegate*<CDialog*, AFX_MSGMAP*>)&DialogGetMessageMap);

    internal static unsafe CSailingPlanDlg* SailingPlanDlgConstruct() => (CSailingPlanDlg*)NewDialog(5800u, (delegate*<CSailingPlanDlg*, CDataExchange*, void>)&SailingPlanDlgDoDataExchange, (delegate*<CDialog*, int>)&DialogOnInitDialog, (delegate*<CSailingPlanDlg*, AFX_MSGMAP*>)&SailingPlanDlgGetMessageMap);

    internal static unsafe CSailingPlanErrorMessageDlg* SailingPlanErrorMessageDlgConstruct() => (CSailingPlanErrorMessageDlg*)NewDialog(1704u, (delegate*<CSailingPlanErrorMessageDlg*, CDataExchange*, void>)&SailingPlanErrorDlgDoDataExchange, (delegate*<CSailingPlanErrorMessageDlg*, int>)&SailingPlanErrorDlgOnInitDialog, (delegate*<CDialog*, AFX_MSGMAP*>)&DialogGetMessageMap);

    /// <summary>A report's way point holders and the sailing plan's route vector, then its reset.</summary>
    private static unsafe void ConstructReports(CAmverReporterDoc* document)
    {
        // The sailing plan holds the departure at 12, the destination at 52 and a pointer to the
        // route vector at 60.
        CSailingPlan* plan = DocumentSailingPlanOf(document);
        NewWayPoint((byte*)plan + 12);
        NewWayPoint((byte*)plan + 52);
        *(void**)((nint)plan + 60) = calloc(24u, 1u);
        // The holders must exist before the reset, because each reset empties texts inside the
        // held way points.
        ResetSailingPlan(plan);
        CPositionReport* position = (CPositionReport*)((nint)document + DocumentPositionReport);
        NewWayPoint((byte*)position + 12);
        NewWayPoint((byte*)position + 52);
        // The position report gets two way points, at 12 and 52.
        ResetPositionReport(position);
        CAmverReport* arrival = (CAmverReport*)((nint)document + DocumentArrivalReport);
        // The arrival report has only one way point.
        NewWayPoint((byte*)arrival + 12);
        ResetReport(arrival);
    }
}
