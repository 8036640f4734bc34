using System;
using System.Globalization;

/// <summary>
/// The reporter's own pieces that the rest of the code calls: the report model (way
/// points, their holders and the route), the document's report checks and leg distances, the
/// report reader's values, the navigation records' array, and the print layout's helpers.
/// A way point keeps its position as text, latitude "DDMMH" and longitude "DDDMMH" (H the
/// hemisphere letter), its date as "yyyy-MM-dd", its time as "HH:mm" and its speed in knots.
/// </summary>
internal partial class Module1
{
    /// <summary>Where the document keeps its three reports: the sailing plan, the position report
    /// and the arrival report.</summary>
    internal const int DocumentSailingPlan = 116, DocumentPositionReport = 200, DocumentArrivalReport = 268;

    internal static unsafe CWayPoint* GetHeldWayPoint(ReportWayPointHolder* holder) => *(CWayPoint**)holder;

    internal static unsafe CWayPoint* GetHeldWayPoint(DestinationHolder* holder) => *(CWayPoint**)holder;

    internal static unsafe CWayPoint* GetHeldWayPoint(WayPointHolder* holder) => *(CWayPoint**)holder;

    internal static unsafe CGpsPosition* GetHeldPosition(PositionHolder* holder) => *(CGpsPosition**)holder;

    internal static unsafe CSpeed* GetHeldSpeed(SpeedHolder* holder) => *(CSpeed**)holder;

    internal static unsafe CCourse* GetHeldCourse(CourseHolder* holder) => *(CCourse**)holder;

    internal static unsafe CGpsDate* GetHeldDate(DateHolder* holder) => *(CGpsDate**)holder;

    internal static unsafe CGpsTime* GetHeldTime(TimeHolder* holder) => *(CGpsTime**)holder;

    /// <summary>A holder's release: the object it holds is freed and the holder left empty.</summary>
    internal static unsafe void ReleaseHolder(void* holder)
    {
        delete(*(void**)holder);
        *(long*)holder = 0;
    }

    /// <summary>A new, empty way point in a holder.</summary>
    internal static unsafe void NewWayPoint(void* holder)
    {
        *(void**)holder = calloc(68u, 1u);
    }

    /// <summary>CWayPoint's reset: every text from 12 to 60 emptied, the speed radio cleared.</summary>
    internal static unsafe void ResetWayPoint(CWayPoint* wayPoint)
    {
        for (int offset = 12; offset <= 60; offset += 4)
        {
            EmptyString((byte*)wayPoint + offset);
        }
        *(int*)((nint)wayPoint + 64) = 0;
    }

    /// <summary>1 when the way point holds no text.</summary>
    internal static unsafe uint IsWayPointEmpty(CWayPoint* wayPoint)
    {
        for (int offset = 12; offset <= 60; offset += 4)
        {
            if (GetStringText((byte*)wayPoint + offset).Length > 0)
            {
                return 0u;
            }
        }
        return 1u;
    }

    /// <summary>CSailingPlan's route cleared: its way points released, the vector left empty.</summary>
    internal static unsafe void ClearRoute(CSailingPlan* plan)
    {
        std.WayPointVector* route = GetRoute(plan);
        for (int p = *(int*)((nint)route + 12); p != *(int*)((nint)route + 16); p += 8)
        {
            ReleaseHolder((void*)p);
        }
        *(int*)((nint)route + 16) = *(int*)((nint)route + 12);
    }

    /// <summary>push_back on the route: a new holder for a copy of the way point.</summary>
    internal static unsafe void AppendWayPoint(std.WayPointVector* route, CWayPoint* wayPoint)
    {
        int begin = *(int*)((nint)route + 12), count = (int)GetElementCount(route);
        if (*(int*)((nint)route + 16) == *(int*)((nint)route + 20))
        {
            int grown = (int)calloc((uint)(count * 2 + 1), 8u);
            memcpy_s((void*)grown, (uint)(count * 8), (void*)begin, (uint)(count * 8));
            delete((void*)begin);
            *(int*)((nint)route + 12) = begin = grown;
            *(int*)((nint)route + 20) = grown + (count * 2 + 1) * 8;
        }
        void* holder = (void*)(begin + count * 8);
        NewWayPoint(holder);
        for (int offset = 12; offset <= 60; offset += 4)
        {
            ConstructStringHandle((byte*)*(void**)holder + offset, (byte*)wayPoint + offset);
        }
        *(int*)((nint)(*(void**)holder) + 64) = *(int*)((nint)wayPoint + 64);
        *(int*)((nint)route + 16) = begin + (count + 1) * 8;
    }

    /// <summary>A position's text as signed degrees ("4530N" is 45.5, "01230W" is -12.5); false
    /// when it isn't one.</summary>
    internal static bool ParseCoordinate(string text, int degreeDigits, string hemispheres, out double degrees)
    {
        degrees = 0.0;
        text = text.Trim().ToUpperInvariant();
        if (text.Length < degreeDigits + 3 || hemispheres.IndexOf(text[text.Length - 1]) < 0
            || !int.TryParse(text.Substring(0, degreeDigits), NumberStyles.None, CultureInfo.InvariantCulture, out int whole)
            || !double.TryParse(text.Substring(degreeDigits, text.Length - degreeDigits - 1), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double minutes)
            || minutes >= 60.0 || whole + minutes / 60.0 > (degreeDigits == 2 ? 90.0 : 180.0))
        {
            return false;
        }
        degrees = (whole + minutes / 60.0) * (text[text.Length - 1] == hemispheres[1] ? -1.0 : 1.0);
        return true;
    }

    internal static unsafe bool WayPointPosition(CWayPoint* wayPoint, double* latitude, double* longitude)
    {
        return ParseCoordinate(GetStringText((byte*)wayPoint + 32), 2, "NS", out *latitude) && ParseCoordinate(GetStringText((byte*)wayPoint + 36), 3, "EW", out *longitude);
    }

    internal static unsafe bool WayPointTime(CWayPoint* wayPoint, out DateTime time)
    {
        return DateTime.TryParseExact(GetStringText((byte*)wayPoint + 40) + " " + GetStringText((byte*)wayPoint + 44), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
    }

    /// <summary>The speed of the leg that starts at the way point, in knots: the document's one
    /// speed for all legs when its speed radio is set, else the way point's own; 0 when none.</summary>
    internal static unsafe double WayPointSpeed(CAmverReporterDoc* document, CWayPoint* wayPoint)
    {
        string text = GetStringText(GetUseSpeedRadio(document) == 1 ? (byte*)document + 1012 : (byte*)wayPoint + 20);
        return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double speed) && speed > 0.0 ? speed : 0.0;
    }

    /// <summary>A leg from positions and times: the rhumb-line distance and the hours between.</summary>
    internal static unsafe int LegFromPositionsAndTimes(CAmverReporterDoc* pDocument, OwnedPointer* pSource, OwnedPointer* pDestination, double* dTime, double* dDistance)
    {
        CWayPoint* source = *(CWayPoint**)pSource, destination = *(CWayPoint**)pDestination;
        double latitude1, longitude1, latitude2, longitude2;
        if (!WayPointPosition(source, &latitude1, &longitude1) || !WayPointPosition(destination, &latitude2, &longitude2)
            || !WayPointTime(source, out DateTime start) || !WayPointTime(destination, out DateTime end))
        {
            return 0;
        }
        *dDistance = RhumbLineDistance(&latitude1, &longitude1, &latitude2, &longitude2);
        *dTime = (end - start).TotalHours;
        return 1;
    }

    /// <summary>A leg from positions and speed: the rhumb-line distance and the hours it takes.</summary>
    internal static unsafe int LegFromPositionsAndSpeed(CAmverReporterDoc* pDocument, OwnedPointer* pSource, OwnedPointer* pDestination, double* dTime, double* dDistance)
    {
        CWayPoint* source = *(CWayPoint**)pSource, destination = *(CWayPoint**)pDestination;
        double latitude1, longitude1, latitude2, longitude2, speed = WayPointSpeed(pDocument, source);
        if (speed == 0.0 || !WayPointPosition(source, &latitude1, &longitude1) || !WayPointPosition(destination, &latitude2, &longitude2))
        {
            return 0;
        }
        *dDistance = RhumbLineDistance(&latitude1, &longitude1, &latitude2, &longitude2);
        *dTime = *dDistance / speed;
        return 1;
    }

    /// <summary>A leg from times and speed: the hours between and the distance run at that speed.</summary>
    internal static unsafe int LegFromTimesAndSpeed(CAmverReporterDoc* pDocument, OwnedPointer* pSource, OwnedPointer* pDestination, double* dTime, double* dDistance)
    {
        CWayPoint* source = *(CWayPoint**)pSource, destination = *(CWayPoint**)pDestination;
        double speed = WayPointSpeed(pDocument, source);
        if (speed == 0.0 || !WayPointTime(source, out DateTime start) || !WayPointTime(destination, out DateTime end))
        {
            return 0;
        }
        *dTime = (end - start).TotalHours;
        *dDistance = speed * *dTime;
        return 1;
    }

    internal static unsafe CSailingPlan* DocumentSailingPlanOf(CAmverReporterDoc* document) => (CSailingPlan*)((nint)document + DocumentSailingPlan);

    /// <summary>The sailing plan's departure has a position and a time.</summary>
    internal static unsafe int IsDepartureComplete(CAmverReporterDoc* document)
    {
        CWayPoint* departure = GetHeldWayPoint((ReportWayPointHolder*)((nint)DocumentSailingPlanOf(document) + 12));
        double latitude, longitude;
        return WayPointPosition(departure, &latitude, &longitude) && WayPointTime(departure, out _) ? 1 : 0;
    }

    /// <summary>The sailing plan's destination has a position.</summary>
    internal static unsafe int IsDestinationComplete(CAmverReporterDoc* document)
    {
        double latitude, longitude;
        return WayPointPosition(GetHeldWayPoint((DestinationHolder*)((nint)DocumentSailingPlanOf(document) + 52)), &latitude, &longitude) ? 1 : 0;
    }

    /// <summary>Every way point of the route has a position.</summary>
    internal static unsafe int IsRouteComplete(CAmverReporterDoc* document)
    {
        std.WayPointVector* route = GetRoute(DocumentSailingPlanOf(document));
        double latitude, longitude;
        for (int p = *(int*)((nint)route + 12); p != *(int*)((nint)route + 16); p += 8)
        {
            if (!WayPointPosition(*(CWayPoint**)p, &latitude, &longitude))
            {
                return 0;
            }
        }
        return 1;
    }

    /// <summary>Each leg from the departure through the route to the destination: its distance
    /// and the total so far are written to the leg's end, its arrival time too when the leg's time
    /// came from a speed. 0 when a leg can't be worked out.</summary>
    internal static unsafe int ComputeLegs(CAmverReporterDoc* document)
    {
        CSailingPlan* plan = DocumentSailingPlanOf(document);
        std.WayPointVector* route = GetRoute(plan);
        int count = (int)GetElementCount(route);
        OwnedPointer* from = (OwnedPointer*)((nint)plan + 12);
        double total = 0.0;
        for (int leg = 0; leg <= count; leg++)
        {
            OwnedPointer* to = leg < count ? (OwnedPointer*)(*(int*)((nint)route + 12) + leg * 8) : (OwnedPointer*)((nint)plan + 52);
            double hours, distance;
            if (ComputeWayPointDistance(document, from, to, &hours, &distance) == 0)
            {
                return 0;
            }
            total += distance;
            CWayPoint* end = *(CWayPoint**)to;
            SetStringText((byte*)end + 24, distance.ToString("F1", CultureInfo.InvariantCulture));
            SetStringText((byte*)end + 28, total.ToString("F1", CultureInfo.InvariantCulture));
            if (!WayPointTime(end, out _) && WayPointTime(*(CWayPoint**)from, out DateTime start))
            {
                DateTime arrival = start.AddHours(hours);
                SetStringText((byte*)end + 40, arrival.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                SetStringText((byte*)end + 44, arrival.ToString("HH:mm", CultureInfo.InvariantCulture));
            }
            from = to;
        }
        return 1;
    }

    /// <summary>The date-time group ("DDHHMMZ") into the navigation data's first text, when it is one.</summary>
    internal static unsafe void SetNavDataDateTimeGroup(CImoStandardFormattedReportReader* reader, string sValue, INPUT_CALC_NAVDATA* data)
    {
        if (IsDateTimeGroup(reader, sValue))
        {
            SetStringText(data, sValue.Substring(0, sValue.Length - 1));
        }
    }

    /// <summary>The speed into the navigation data's second text.</summary>
    internal static unsafe void SetNavDataSpeed(CImoStandardFormattedReportReader* reader, string sValue, INPUT_CALC_NAVDATA* data)
    {
        SetStringText((byte*)data + 4, sValue);
    }

    /// <summary>INPUT_CALC_NAVDATA's destructor: its texts are freed.</summary>
    internal static unsafe void DestroyNavData(INPUT_CALC_NAVDATA* data)
    {
        for (int offset = 0; offset < 88; offset += 4)
        {
            if (offset != 76)
            {
                DestroyStringHandle((byte*)data + offset);
            }
        }
    }

    /// <summary>CArray&lt;INPUT_CALC_NAVDATA&gt;::SetSize: new records start empty, dropped ones are destroyed.</summary>
    internal static unsafe void SetNavDataArraySize(NavDataArray* array, int nNewSize, int nGrowBy)
    {
        int data = *(int*)((nint)array + 4), count = *(int*)((nint)array + 8);
        for (int i = nNewSize; i < count; i++)
        {
            DestroyNavData((INPUT_CALC_NAVDATA*)(data + i * 88));
        }
        if (nNewSize > count)
        {
            int grown = (int)calloc((uint)nNewSize, 88u);
            memcpy_s((void*)grown, (uint)(count * 88), (void*)data, (uint)(count * 88));
            delete((void*)data);
            *(int*)((nint)array + 4) = grown;
            *(int*)((nint)array + 12) = nNewSize;
        }
        *(int*)((nint)array + 8) = nNewSize;
    }

    /// <summary>CIniFile::section's destructor: its three string vectors are freed.</summary>
    internal static unsafe void DestroySection(CIniFile.section* section)
    {
        for (int offset = 0; offset < 72; offset += 24)
        {
            ClearEntryBuffer((std.EntryVector*)((nint)section + offset));
        }
    }

    internal static unsafe std.basic_string* AllocateEntries(std.EntryAllocator* allocator, uint count) => (std.basic_string*)@new(count * 28u);

    internal static unsafe CIniFile.section* AllocateSections(std.SectionAllocator* allocator, uint count) => (CIniFile.section*)@new(count * 72u);

    internal static unsafe ATL.CStringT* AllocateStrings(std.CStringAllocator* allocator, uint count) => (ATL.CStringT*)@new(count * 4u);

    /// <summary>The printer's resolution, which every print unit conversion scales by: the
    /// screen's 96 pixels per inch until the printing code (missing here) sets its device's
    /// LOGPIXELSX.</summary>
    internal static int PixelsPerInch = 96;

    /// <summary>CDrawObject's destructor: its field name goes.</summary>
    internal static unsafe void DisposeDrawObject(CDrawObject* drawObject)
    {
        DestroyStringHandle((byte*)drawObject + 4);
    }

    /// <summary>The object of that field name in template number tplate; null when none.</summary>
    internal static unsafe CDrawObject* FindTemplateObject(CReportGenerator* generator, ATL.CStringT* field, int tplate)
    {
        string name = GetStringText(field);
        for (int i = 0; i < *(int*)((nint)generator + 20); i++)
        {
            int container = *(int*)(*(int*)((nint)generator + 16) + i * 4);
            if (*(int*)(container + 4) != tplate)
            {
                continue;
            }
            for (int j = 0; j < *(int*)(container + 16); j++)
            {
                CDrawObject* drawObject = *(CDrawObject**)(*(int*)(container + 12) + j * 4);
                if (GetStringText((byte*)drawObject + 4) == name)
                {
                    return drawObject;
                }
            }
        }
        return null;
    }

    /// <summary>A device-dependent bitmap as a packed DIB in a global block: BITMAPINFOHEADER,
    /// the colour table (none above 8 bits per pixel), then the rows, last first. 0 on failure.</summary>
    internal static unsafe int DDBToDIB(HBITMAP__* bitmap)
    {
        byte* info = stackalloc byte[24];
        if (GetObjectA((int)bitmap, 24, info) == 0)
        {
            return 0;
        }
        int width = *(int*)(info + 4), height = *(int*)(info + 8), bits = *(ushort*)(info + 16) * *(ushort*)(info + 18);
        int colours = bits <= 8 ? 1 << bits : 0, image = ((width * bits + 31) & ~31) / 8 * height;
        int dib = GlobalAlloc(66u, (uint)(40 + colours * 4 + image));
        byte* header = (byte*)GlobalLock(dib);
        *(int*)header = 40;
        *(int*)(header + 4) = width;
        *(int*)(header + 8) = height;
        *(ushort*)(header + 12) = 1;
        *(ushort*)(header + 14) = (ushort)bits;
        *(int*)(header + 20) = image;
        int screen = GetDC(0);
        GetDIBits(screen, (int)bitmap, 0u, (uint)height, header + 40 + colours * 4, header, 0u);
        ReleaseDC(0, screen);
        GlobalUnlock((uint)dib);
        return dib;
    }
}
