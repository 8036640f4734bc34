using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// The dialogs' logic that their handlers call: the sailing plan's
/// groups (departure 1087-1081, route way point 1093-1027 with its list 1002, destination
/// 1115-1138), and the position and arrival reports' checks.
/// A dialog's position is three fields each way: degrees, minutes and hemisphere.
/// </summary>
internal partial class Module1
{
    /// <summary>The document the main frame shows (AfxGetMainWnd()->GetActiveDocument()); the dialogs report into it.</summary>
    internal static unsafe CAmverReporterDoc* ReporterDocument => (CAmverReporterDoc*)FrameGetActiveDocument(GetMainWindow());

    /// <summary>Degrees, minutes and hemisphere fields as one position text ("4530N", "01230W").</summary>
    internal static unsafe string ComposeCoordinate(void* dialog, int degrees, int minutes, int hemisphere, int degreeDigits)
    {
        string whole = GetStringText((byte*)dialog + degrees).Trim(), part = GetStringText((byte*)dialog + minutes).Trim();
        return whole.Length + part.Length == 0 ? "" : whole.PadLeft(degreeDigits, '0') + part.PadLeft(2, '0') + GetStringText((byte*)dialog + hemisphere).Trim().ToUpperInvariant();
    }

    /// <summary>A CTime (seconds since 1970, UTC here) as text.</summary>
    internal static unsafe string FormatTime(void* time, string format)
    {
        return DateTimeOffset.FromUnixTimeSeconds(*(long*)time).UtcDateTime.ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>Takes a group of fields into a way point: its first field (12), date (40), time
    /// (44), latitude (32) and longitude (36); the six position fields start at latitude's degrees.</summary>
    internal static unsafe void TakeWayPoint(void* dialog, int first, int date, int time, int[] position, CWayPoint* wayPoint)
    {
        CopyStringHandle((byte*)wayPoint + 12, (byte*)dialog + first);
        SetStringText((byte*)wayPoint + 40, FormatTime((byte*)dialog + date, "yyyy-MM-dd"));
        SetStringText((byte*)wayPoint + 44, FormatTime((byte*)dialog + time, "HH:mm"));
        SetStringText((byte*)wayPoint + 32, ComposeCoordinate(dialog, position[0], position[1], position[2], 2));
        SetStringText((byte*)wayPoint + 36, ComposeCoordinate(dialog, position[3], position[4], position[5], 3));
    }

    /// <summary>The errors of a way point's position, each naming what it belongs to.</summary>
    internal static unsafe void CheckPosition(List<string> errors, string what, CWayPoint* wayPoint)
    {
        if (!ParseCoordinate(GetStringText((byte*)wayPoint + 32), 2, "NS", out _))
        {
            errors.Add(what + ": the latitude must be 0 to 90 degrees, 0 to 59 minutes, N or S.");
        }
        if (!ParseCoordinate(GetStringText((byte*)wayPoint + 36), 3, "EW", out _))
        {
            errors.Add(what + ": the longitude must be 0 to 180 degrees, 0 to 59 minutes, E or W.");
        }
    }

    /// <summary>Shows an error list dialog with the errors in its texts (at the given offsets).</summary>
    internal static unsafe void ShowErrorList(CDialog* dialog, List<string> errors, int[] texts)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            SetStringText((byte*)dialog + texts[i], i < errors.Count ? errors[i] : "");
        }
        DialogDoModal(dialog);
        DialogDestruct(dialog);
        delete(dialog);
    }

    private static int[] Offsets(int from, int to) => Enumerable.Range(0, (to - from) / 4 + 1).Select(i => from + i * 4).ToArray();

    /// <summary>The arrival report's OK: its values into the document's arrival report, or the
    /// error list when its position is wrong.</summary>
    internal static unsafe void SaveArrivalReport(CArrivalReportDlg* dlg)
    {
        if (UpdateData((CWnd*)dlg, 1) == 0)
        {
            return;
        }
        CAmverReport* report = (CAmverReport*)((nint)ReporterDocument + DocumentArrivalReport);
        CWayPoint* wayPoint = GetHeldWayPoint((ReportWayPointHolder*)((nint)report + 12));
        TakeWayPoint(dlg, 916, 204, 296, new[] { 388, 476, 564, 652, 740, 828 }, wayPoint);
        SetWayPointPortName(wayPoint, (ATL.CStringT*)((nint)dlg + 916));
        List<string> errors = new List<string>();
        CheckPosition(errors, "Arrival", wayPoint);
        if (errors.Count > 0)
        {
            ShowErrorList((CDialog*)ExpectedPositionErrorMessageDlgConstruct(), errors, Offsets(116, 144));
            return;
        }
        *(int*)((nint)report + 36) = *(int*)((nint)dlg + 1004);
        *(int*)((nint)report + 40) = *(int*)((nint)dlg + 1092);
        *(int*)((nint)report + 44) = *(int*)((nint)dlg + 1180);
        *(int*)((nint)ReporterDocument + 964) = (int)CAmverReporterDoc.EAmverReportType.ArrivalReport;
        SetDocumentModified((CDocument*)ReporterDocument, 1);
        EndDialog((CDialog*)dlg, 1);
    }

    /// <summary>The position report's OK: present and next positions, speed, course and remarks into
    /// the document's position report, its medical staff and relay checks (1003 to 1151) into the
    /// document's, or the error list.</summary>
    internal static unsafe void SavePositionReport(CPositionReportDlg* dlg)
    {
        if (UpdateData((CWnd*)dlg, 1) == 0)
        {
            return;
        }
        CPositionReport* report = (CPositionReport*)((nint)ReporterDocument + DocumentPositionReport);
        CWayPoint* present = GetHeldWayPoint((ReportWayPointHolder*)((nint)report + 12)), next = GetHeldWayPoint((WayPointHolder*)((nint)report + 52));
        TakeWayPoint(dlg, 1628, 204, 296, new[] { 388, 476, 564, 652, 740, 828 }, present);
        TakeWayPoint(dlg, 1628, 916, 1008, new[] { 1100, 1188, 1276, 1364, 1452, 1540 }, next);
        SetPositionReportSpeed(report, (ATL.CStringT*)((nint)dlg + 1716));
        SetPositionReportCourse(report, (ATL.CStringT*)((nint)dlg + 1804));
        SetReportComment((CAmverReport*)report, (ATL.CStringT*)((nint)dlg + 2508));
        List<string> errors = new List<string>();
        CheckPosition(errors, "Present position", present);
        CheckPosition(errors, "Next position", next);
        if (!double.TryParse(GetStringText((byte*)dlg + 1716), NumberStyles.Float, CultureInfo.InvariantCulture, out double speed) || speed < 0.0)
        {
            errors.Add("The speed must be a number of knots.");
        }
        if (!int.TryParse(GetStringText((byte*)dlg + 1804), out int course) || course < 0 || course > 359)
        {
            errors.Add("The course must be 0 to 359 degrees.");
        }
        if (errors.Count > 0)
        {
            ShowErrorList((CDialog*)PositionReportErrorMessageDlgConstruct(), errors, Offsets(116, 148).Concat(new[] { 236, 240, 244 }).ToArray());
            return;
        }
        TakeMedicalStaffAndRelays(dlg, 1892);
        *(int*)((nint)ReporterDocument + 964) = (int)CAmverReporterDoc.EAmverReportType.PositionReport;
        SetDocumentModified((CDocument*)ReporterDocument, 1);
        EndDialog((CDialog*)dlg, 1);
    }

    /// <summary>The position report's clear: the report is reset and the fields emptied.</summary>
    internal static unsafe void ClearPositionReport(CPositionReportDlg* dlg)
    {
        ResetPositionReport((CPositionReport*)((nint)ReporterDocument + DocumentPositionReport));
        foreach (int offset in new[] { 388, 476, 564, 652, 740, 828, 1100, 1188, 1276, 1364, 1452, 1540, 1628, 1716, 1804, 2508 })
        {
            EmptyString((byte*)dlg + offset);
        }
        UpdateData((CWnd*)dlg, 0);
    }

    private static readonly int[] s_departure = { 476, 564, 652, 740, 828, 916 }, s_route = { 1540, 1628, 1716, 1804, 1892, 1980 }, s_destination = { 2512, 2600, 2688, 2776, 2864, 2952 };

    /// <summary>1 when none of the group's position controls shows text (they are read as typed,
    /// before the exchange).</summary>
    private static unsafe int GroupEmpty(CSailingPlanDlg* dlg, params int[] controls)
    {
        int window = *(int*)((nint)dlg + 32);
        return controls.All(id => GetWindowRecord(GetDlgItem(window, id)).Text.Trim().Length == 0) ? 1 : 0;
    }

    private static unsafe void ClearGroup(CSailingPlanDlg* dlg, int first, int[] position)
    {
        EmptyString((byte*)dlg + first);
        foreach (int offset in position)
        {
            EmptyString((byte*)dlg + offset);
        }
    }

    internal static unsafe int IsDepartureEmpty(CSailingPlanDlg* dlg) => GroupEmpty(dlg, 1070, 1071, 1073, 1075, 1077, 1079);

    internal static unsafe int IsRouteWayPointEmpty(CSailingPlanDlg* dlg) => GroupEmpty(dlg, 1126, 1128, 1092, 1130, 1132, 1091);

    internal static unsafe int IsDestinationEmpty(CSailingPlanDlg* dlg) => GroupEmpty(dlg, 1118, 1119, 1109, 1120, 1121, 1110);

    internal static unsafe void ClearDeparture(CSailingPlanDlg* dlg)
    {
        ClearGroup(dlg, 204, s_departure);
        EmptyString((byte*)dlg + 1004);
    }

    internal static unsafe void ClearRouteWayPoint(CSailingPlanDlg* dlg) => ClearGroup(dlg, 1268, s_route);

    internal static unsafe void ClearDestination(CSailingPlanDlg* dlg)
    {
        ClearGroup(dlg, 2240, s_destination);
        EmptyString((byte*)dlg + 3040);
        EmptyString((byte*)dlg + 3128);
        EmptyString((byte*)dlg + 3472);
    }

    /// <summary>The departure group into the plan's departure way point, port name and all.</summary>
    internal static unsafe void TakeDeparture(CSailingPlanDlg* dlg)
    {
        CWayPoint* departure = GetHeldWayPoint((ReportWayPointHolder*)((nint)DocumentSailingPlanOf(ReporterDocument) + 12));
        TakeWayPoint(dlg, 204, 292, 384, s_departure, departure);
        SetWayPointPortName(departure, (ATL.CStringT*)((nint)dlg + 1004));
    }

    /// <summary>The route list's rows into the plan's route, and the medical staff and relay
    /// checks (1142 to 1148) into the document's MD_and_XMIT at 320.</summary>
    internal static unsafe void TakeRoute(CSailingPlanDlg* dlg)
    {
        CSailingPlan* plan = DocumentSailingPlanOf(ReporterDocument);
        ClearRoute(plan);
        CWayPoint* wayPoint = (CWayPoint*)calloc(68u, 1u);
        foreach (string row in GetWindowRecord(*(int*)((nint)dlg + 4112)).Items)
        {
            string[] cells = row.Split('\t');
            for (int i = 0; i < 5; i++)
            {
                SetStringText((byte*)wayPoint + new[] { 12, 40, 44, 32, 36 }[i], cells[i]);
            }
            *(int*)((nint)wayPoint + 64) = cells[5] == "1" ? 1 : 0;
            AppendWayPoint(GetRoute(plan), wayPoint);
        }
        ResetWayPoint(wayPoint);
        free(wayPoint);
        TakeMedicalStaffAndRelays(dlg, 4248);
    }

    /// <summary>A dialog's seven medical staff and relay checks (MD, NONE, NURSE, PA, MAREP, JASREP,
    /// AMVER, 88 bytes apart from the first) into the document's MD_and_XMIT at 320.</summary>
    private static unsafe void TakeMedicalStaffAndRelays(void* dlg, int first)
    {
        for (int i = 0; i < 7; i++)
        {
            *(int*)((nint)ReporterDocument + 320 + i * 4) = *(int*)((nint)dlg + first + i * 88);
        }
    }

    /// <summary>The destination group into the plan's destination (with the speed radio set, its
    /// arrival is worked out from the speed rather than taken from the pickers), then the plan's
    /// check: its errors open the error list, otherwise the legs are worked out and the plan is kept.</summary>
    internal static unsafe void TakeDestination(CSailingPlanDlg* dlg)
    {
        CSailingPlan* plan = DocumentSailingPlanOf(ReporterDocument);
        CWayPoint* destination = GetHeldWayPoint((DestinationHolder*)((nint)plan + 52));
        TakeWayPoint(dlg, 2240, 2328, 2420, s_destination, destination);
        SetWayPointPortName(destination, (ATL.CStringT*)((nint)dlg + 3040));
        SetWayPointPortNumber(destination, (ATL.CStringT*)((nint)dlg + 3128));
        SetWayPointSpeed(destination, (ATL.CStringT*)((nint)dlg + 3472));
        int useSpeed = *(int*)((nint)dlg + 3384) == 1 ? 1 : 0;
        SetWayPointUseSpeedRadio(destination, &useSpeed);
        if (GetWayPointUseSpeedRadio(destination) == 1)
        {
            EmptyString((byte*)destination + 40);
            EmptyString((byte*)destination + 44);
        }
        SetUseSpeedRadio(ReporterDocument, &useSpeed);
        SetLastSpeedForAll(ReporterDocument, (ATL.CStringT*)((nint)dlg + 3472));
        SetReportComment((CAmverReport*)plan, (ATL.CStringT*)((nint)dlg + 4864));
        List<string> errors = new List<string>();
        CheckPosition(errors, "Departure", GetHeldWayPoint((ReportWayPointHolder*)((nint)plan + 12)));
        std.WayPointVector* route = GetRoute(plan);
        for (int p = *(int*)((nint)route + 12), n = 1; p != *(int*)((nint)route + 16); p += 8, n++)
        {
            CheckPosition(errors, "Way point " + n, *(CWayPoint**)p);
        }
        CheckPosition(errors, "Destination", destination);
        if (errors.Count == 0 && ComputeReportResult(ReporterDocument) == 0)
        {
            errors.Add("The legs can't be worked out: give the times or a speed.");
        }
        if (errors.Count > 0)
        {
            ShowErrorList((CDialog*)SailingPlanErrorMessageDlgConstruct(), errors, Offsets(116, 180));
            return;
        }
        *(int*)((nint)ReporterDocument + 964) = (int)CAmverReporterDoc.EAmverReportType.SailingPlan;
        SetDocumentModified((CDocument*)ReporterDocument, 1);
    }

    /// <summary>The route group as a list row: first field, date, time, latitude, longitude, check.</summary>
    private static unsafe string RouteRow(CSailingPlanDlg* dlg)
    {
        return string.Join("\t", GetStringText((byte*)dlg + 1268), FormatTime((byte*)dlg + 1356, "yyyy-MM-dd"), FormatTime((byte*)dlg + 1448, "HH:mm"),
            ComposeCoordinate(dlg, 1540, 1628, 1716, 2), ComposeCoordinate(dlg, 1804, 1892, 1980, 3), *(int*)((nint)dlg + 2068) == 1 ? "1" : "0");
    }

    /// <summary>The route group's way point into the list: it replaces the selected row, or is
    /// added when none is selected; a position that isn't one is reported instead.</summary>
    internal static unsafe void AddRouteWayPoint(CSailingPlanDlg* dlg)
    {
        if (UpdateData((CWnd*)dlg, 1) == 0)
        {
            return;
        }
        string[] cells = RouteRow(dlg).Split('\t');
        if (!ParseCoordinate(cells[3], 2, "NS", out _) || !ParseCoordinate(cells[4], 3, "EW", out _))
        {
            AfxMessageBox("The way point's position must be 0 to 90 degrees N or S and 0 to 180 degrees E or W.", 48u, 0u);
            return;
        }
        WindowRecord list = GetWindowRecord(*(int*)((nint)dlg + 4112));
        if (list.Selection >= 0 && list.Selection < list.Items.Count)
        {
            list.Items[list.Selection] = string.Join("\t", cells);
        }
        else
        {
            list.Items.Add(string.Join("\t", cells));
        }
        list.Selection = -1;
        OnRouteClear(dlg);
    }

    /// <summary>The selected way point goes from the list.</summary>
    internal static unsafe void RemoveSelectedWayPoint(CSailingPlanDlg* dlg)
    {
        WindowRecord list = GetWindowRecord(*(int*)((nint)dlg + 4112));
        if (list.Selection >= 0 && list.Selection < list.Items.Count)
        {
            list.Items.RemoveAt(list.Selection);
            list.Selection = -1;
            OnRouteClear(dlg);
        }
    }

    /// <summary>The selected row into the route group's fields.</summary>
    internal static unsafe void ShowSelectedWayPoint(CSailingPlanDlg* dlg)
    {
        WindowRecord list = GetWindowRecord(*(int*)((nint)dlg + 4112));
        string[] cells = list.Items[list.Selection].Split('\t');
        SetStringText((byte*)dlg + 1268, cells[0]);
        DateTime time = DateTime.ParseExact(cells[1] + " " + cells[2], "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        *(long*)((nint)dlg + 1356) = *(long*)((nint)dlg + 1448) = new DateTimeOffset(time, TimeSpan.Zero).ToUnixTimeSeconds();
        for (int i = 0; i < 6; i++)
        {
            string text = cells[3 + i / 3];
            int digits = i < 3 ? 2 : 3;
            SetStringText((byte*)dlg + s_route[i], i % 3 == 0 ? text.Substring(0, digits) : i % 3 == 1 ? text.Substring(digits, text.Length - digits - 1) : text.Substring(text.Length - 1));
        }
        *(int*)((nint)dlg + 2068) = cells[5] == "1" ? 1 : 0;
        UpdateData((CWnd*)dlg, 0);
    }

    /// <summary>The destination's speed radio: the speed field when set, the arrival date and
    /// time otherwise.</summary>
    internal static unsafe void EnableSpeedOrArrival(CSailingPlanDlg* dlg)
    {
        int useSpeed = *(int*)((nint)dlg + 3384) == 1 ? 1 : 0, useTime = 1 - useSpeed;
        EnableWindow((CWnd*)((nint)dlg + 3388), useSpeed);
        EnableDestinationDateTime(dlg, &useTime);
    }
}
