/*
 * Dialog and report-reader helpers that work on native objects through raw byte offsets, so each
 * field is reached as the object pointer plus a fixed offset. The data-exchange routines bind each
 * dialog control ID to a control object and, usually, a value field, and the message handlers call
 * UpdateData or other Module1 routines to act on those fields. The reader routines take a
 * key/value line that is already split into tokens and write the values into navigation data and
 * flag blocks inside the reader. Navigation records are 88 bytes each, held in an array that is
 * streamed to a CArchive in bounded chunks. Every offset here must match the native layout,
 * because nothing checks it at run time.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Each DDX_Control binds a control ID to an 84-byte control object, and the value field for
    /// that ID sits right after it, at control offset plus 84. For example, control 1123 is at 120
    /// and its CTime is at 204. The same routine loads and saves, and pDX sets the direction. Any
    /// new pair must keep that spacing, or the value will overlap the next control object.
    /// </summary>
    internal unsafe static void ArrivalReportDlgDoDataExchange(CArrivalReportDlg* dlg, CDataExchange* pDX)
    {
        Module1.DDX_Control(pDX, 1123, (CWnd*)((IntPtr)dlg + 120));
        Module1.DDX_DateTimeCtrl(pDX, 1123, (ATL.CTime*)((IntPtr)dlg + 204));
        Module1.DDX_Control(pDX, 1043, (CWnd*)((IntPtr)dlg + 212));
        Module1.DDX_DateTimeCtrl(pDX, 1043, (ATL.CTime*)((IntPtr)dlg + 296));
        Module1.DDX_Control(pDX, 1127, (CWnd*)((IntPtr)dlg + 304));
        ATL.CStringT* text1127 = (ATL.CStringT*)((IntPtr)dlg + 388);
        Module1.DDX_Text(pDX, 1127, text1127);
        // As MFC requires, DDV_MaxChars comes right after the DDX_Text for the same field. On a
        // save, a value longer than 2 characters fails validation and UpdateData reports failure.
        Module1.DDV_MaxChars(pDX, text1127, 2);
        Module1.DDX_Control(pDX, 1088, (CWnd*)((IntPtr)dlg + 392));
        ATL.CStringT* text1088 = (ATL.CStringT*)((IntPtr)dlg + 476);
        Module1.DDX_Text(pDX, 1088, text1088);
        Module1.DDV_MaxChars(pDX, text1088, 2);
        Module1.DDX_Control(pDX, 1111, (CWnd*)((IntPtr)dlg + 480));
        Module1.DDX_Text(pDX, 1111, (ATL.CStringT*)((IntPtr)dlg + 564));
        Module1.DDX_Control(pDX, 1089, (CWnd*)((IntPtr)dlg + 568));
        ATL.CStringT* text1089 = (ATL.CStringT*)((IntPtr)dlg + 652);
        Module1.DDX_Text(pDX, 1089, text1089);
        // Field 1089 allows 3 characters, while the other limited text fields here allow 2.
        Module1.DDV_MaxChars(pDX, text1089, 3);
        Module1.DDX_Control(pDX, 1090, (CWnd*)((IntPtr)dlg + 656));
        ATL.CStringT* text1090 = (ATL.CStringT*)((IntPtr)dlg + 740);
        Module1.DDX_Text(pDX, 1090, text1090);
        Module1.DDV_MaxChars(pDX, text1090, 2);
        Module1.DDX_Control(pDX, 1112, (CWnd*)((IntPtr)dlg + 744));
        Module1.DDX_Text(pDX, 1112, (ATL.CStringT*)((IntPtr)dlg + 828));
        Module1.DDX_Control(pDX, 1068, (CWnd*)((IntPtr)dlg + 832));
        Module1.DDX_Text(pDX, 1068, (ATL.CStringT*)((IntPtr)dlg + 916));
        Module1.DDX_Control(pDX, 1007, (CWnd*)((IntPtr)dlg + 920));
        Module1.DDX_Check(pDX, 1007, (int*)((IntPtr)dlg + 1004));
        Module1.DDX_Control(pDX, 1009, (CWnd*)((IntPtr)dlg + 1008));
        Module1.DDX_Check(pDX, 1009, (int*)((IntPtr)dlg + 1092));
        Module1.DDX_Control(pDX, 1008, (CWnd*)((IntPtr)dlg + 1096));
        Module1.DDX_Check(pDX, 1008, (int*)((IntPtr)dlg + 1180));
        // Control 1 is bound as a control object only, with no value field exchanged.
        Module1.DDX_Control(pDX, 1, (CWnd*)((IntPtr)dlg + 1184));
    }

    /// <summary>
    /// The dlg argument is not used. Every instance gets the same map from ArrivalReportMessageMap.
    /// </summary>
    internal unsafe static AFX_MSGMAP* ArrivalReportDlgGetMessageMap(CArrivalReportDlg* dlg)
    {
        return Module1.ArrivalReportMessageMap();
    }

    /// <summary>
    /// Offset 568 is the control object that DoDataExchange binds to ID 1089, so picking a
    /// hemisphere moves the cursor to that 3-character field.
    /// </summary>
    internal unsafe static void ArrivalReportOnLatitudeHemisphereChange(CArrivalReportDlg* dlg)
    {
        Module1.SetFocus((CWnd*)((IntPtr)dlg + 568));
    }

    internal unsafe static void dcy(CArrivalReportDlg* dlg)
    {
    }

    /// <summary>
    /// This handler does not call UpdateData or close the dialog itself. Both are left to
    /// SaveArrivalReport.
    /// </summary>
    internal unsafe static void ArrivalReportOnOK(CArrivalReportDlg* dlg)
    {
        Module1.SaveArrivalReport(dlg);
    }

    /// <summary>
    /// Sets *pResult to 0 when done. The date is then re-read from control 1123 into the field at
    /// offset 204, so that field holds what the picker shows, whatever UpdateData left there.
    /// </summary>
    internal unsafe static void ArrivalReportOnDateChange(CArrivalReportDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
    {
        // UpdateData with 1 copies every control into its field and runs the DDV checks. Its
        // return value is ignored, so the date is read from the picker even when validation fails.
        Module1.UpdateData((CWnd*)dlg, 1);
        Module1.DateTimeGetTime((CDateTimeCtrl*)Module1.GetDlgItemWnd((CWnd*)dlg, 1123), (ATL.CTime*)((IntPtr)dlg + 204));
        *pResult = 0;
    }

    /// <summary>
    /// Same as ArrivalReportOnDateChange, but for control 1043 and the field at offset 296.
    /// </summary>
    internal unsafe static void ArrivalReportOnTimeChange(CArrivalReportDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
    {
        // Control 1043 is the picker bound to the CTime at 296 in ArrivalReportDlgDoDataExchange.
        Module1.UpdateData((CWnd*)dlg, 1);
        Module1.DateTimeGetTime((CDateTimeCtrl*)Module1.GetDlgItemWnd((CWnd*)dlg, 1043), (ATL.CTime*)((IntPtr)dlg + 296));
        *pResult = 0;
    }

    /// <summary>
    /// Reports the result of ObjectRuntimeClass as this dialog's base class for runtime type
    /// checks.
    /// </summary>
    internal unsafe static CRuntimeClass* ContactInfoDlgGetBaseClass()
    {
        return Module1.ObjectRuntimeClass();
    }

    /// <summary>
    /// Only values are exchanged here: two adjacent 4-byte string fields at 116 and 120, with no
    /// control objects bound.
    /// </summary>
    internal unsafe static void ContactInfoDlgDoDataExchange(CContactInfoDlg* dlg, CDataExchange* pDX)
    {
        Module1.DDX_Text(pDX, 1061, (ATL.CStringT*)((IntPtr)dlg + 116));
        Module1.DDX_Text(pDX, 1158, (ATL.CStringT*)((IntPtr)dlg + 120));
    }

    internal unsafe static AFX_MSGMAP* ContactInfoDlgGetMessageMap(CContactInfoDlg* dlg)
    {
        return Module1.DialogMessageMap();
    }

    /// <summary>
    /// Colouring goes to the shared DialogOnCtlColor with the dialog cast to CWnd. The brush it
    /// returns is handed back to the framework unchanged.
    /// </summary>
    internal unsafe static HBRUSH__* ContactInfoDlgOnCtlColor(CContactInfoDlg* dlg, CDC* pDC, CWnd* pWnd, uint nCtlColor)
    {
        return Module1.DialogOnCtlColor((CWnd*)dlg, pDC, pWnd, nCtlColor);
    }

    internal unsafe static CRuntimeClass* dem()
    {
        return Module1.DialogRuntimeClass();
    }

    internal unsafe static CRuntimeClass* dev()
    {
        return Module1.DialogRuntimeClass();
    }

    internal unsafe static CRuntimeClass* ExpectedPositionErrorDlgGetBaseClass()
    {
        return Module1.ObjectRuntimeClass();
    }

    /// <summary>
    /// This layout differs from the report dialogs. The eight value strings are packed at 4-byte
    /// steps from 116 to 144, and the control objects start at 148 in 84-byte steps. So a new field
    /// means extending both runs.
    /// </summary>
    internal unsafe static void ExpectedPositionErrorDlgDoDataExchange(CExpectedPositionErrorMessageDlg* dlg, CDataExchange* pDX)
    {
        Module1.DDX_Control(pDX, 1024, (CWnd*)((IntPtr)dlg + 148));
        Module1.DDX_Text(pDX, 1024, (ATL.CStringT*)((IntPtr)dlg + 116));
        Module1.DDX_Control(pDX, 1074, (CWnd*)((IntPtr)dlg + 232));
        Module1.DDX_Text(pDX, 1074, (ATL.CStringT*)((IntPtr)dlg + 120));
        Module1.DDX_Control(pDX, 1076, (CWnd*)((IntPtr)dlg + 316));
        Module1.DDX_Text(pDX, 1076, (ATL.CStringT*)((IntPtr)dlg + 124));
        Module1.DDX_Control(pDX, 1078, (CWnd*)((IntPtr)dlg + 400));
        Module1.DDX_Text(pDX, 1078, (ATL.CStringT*)((IntPtr)dlg + 128));
        Module1.DDX_Control(pDX, 1080, (CWnd*)((IntPtr)dlg + 484));
        Module1.DDX_Text(pDX, 1080, (ATL.CStringT*)((IntPtr)dlg + 132));
        Module1.DDX_Control(pDX, 1082, (CWnd*)((IntPtr)dlg + 568));
        Module1.DDX_Text(pDX, 1082, (ATL.CStringT*)((IntPtr)dlg + 136));
        Module1.DDX_Control(pDX, 1084, (CWnd*)((IntPtr)dlg + 652));
        Module1.DDX_Text(pDX, 1084, (ATL.CStringT*)((IntPtr)dlg + 140));
        Module1.DDX_Control(pDX, 1178, (CWnd*)((IntPtr)dlg + 736));
        Module1.DDX_Text(pDX, 1178, (ATL.CStringT*)((IntPtr)dlg + 144));
    }

    /// <summary>
    /// Returning 1 tells the MFC framework to set the focus to the first tab-stop control itself.
    /// </summary>
    internal unsafe static int ExpectedPositionErrorDlgOnInitDialog(CExpectedPositionErrorMessageDlg* dlg)
    {
        Module1.DialogOnInitDialog((CDialog*)dlg);
        return 1;
    }

    /// <summary>
    /// Uses the same shared colouring routine as the contact-info dialog.
    /// </summary>
    internal unsafe static HBRUSH__* ExpectedPositionErrorDlgOnCtlColor(CExpectedPositionErrorMessageDlg* dlg, CDC* pDC, CWnd* pWnd, uint nCtlColor)
    {
        return Module1.DialogOnCtlColor((CWnd*)dlg, pDC, pWnd, nCtlColor);
    }

    /// <summary>
    /// Only the string at offset 8 is released here.
    /// </summary>
    internal unsafe static void ReportBuilderDestruct(CImoStandardFormattedReportBuilder* builder)
    {
        Module1.DestroyStringHandle((ATL.CStringT*)((IntPtr)builder + 8));
    }

    /// <summary>
    /// Maps the memcpy_s result to MFC exceptions. Results 0 and 80 return normally, and 12 throws
    /// a memory exception. Every other value, including anything outside the listed cases, throws
    /// an invalid-argument exception. Callers therefore only continue after a copy that was
    /// accepted.
    /// </summary>
    internal unsafe static void Checked_memcpy_s(void* _S1, uint _S1max, void* _S2, uint _N)
    {
        switch (Module1.memcpy_s(_S1, _S1max, _S2, _N))
        {
            case 0:
                break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 23:
            case 24:
            case 25:
            case 26:
            case 27:
            case 28:
            case 29:
            case 30:
            case 31:
            case 32:
            case 33:
            case 35:
            case 36:
            case 37:
            case 38:
            case 39:
            case 40:
            case 41:
            case 42:
            case 43:
            case 44:
            case 45:
            case 46:
            case 47:
            case 48:
            case 49:
            case 50:
            case 51:
            case 52:
            case 53:
            case 54:
            case 55:
            case 56:
            case 57:
            case 58:
            case 59:
            case 60:
            case 61:
            case 62:
            case 63:
            case 64:
            case 65:
            case 66:
            case 67:
            case 68:
            case 69:
            case 70:
            case 71:
            case 72:
            case 73:
            case 74:
            case 75:
            case 76:
            case 77:
            case 78:
            case 79:
                // All of these values, like 22, 34 and the default case, end in the same
                // invalid-argument exception.
                Module1.AfxThrowInvalidArgException();
                break;
            case 12:
                Module1.AfxThrowMemoryException();
                break;
            case 22:
            case 34:
                Module1.AfxThrowInvalidArgException();
                break;
            case 80:
                break;
            default:
                Module1.AfxThrowInvalidArgException();
                break;
        }
    }

    /// <summary>
    /// Token 0 is the key, and only token 1 is used as the value. For example,
    /// ["DTG","121530Z","X"] passes "121530Z", and "X" is ignored. The navigation record written is
    /// the one embedded at reader offset 4.
    /// </summary>
    internal unsafe static void ReadDateTimeGroup(CImoStandardFormattedReportReader* reader, string[] splitArray)
    {
        if (splitArray.Length > 1)
        {
            Module1.SetNavDataDateTimeGroup(reader, splitArray[1], (INPUT_CALC_NAVDATA*)((IntPtr)reader + 4));
        }
    }

    /// <summary>
    /// Same guard as ReadDateTimeGroup: no value after the key leaves the navigation data untouched.
    /// </summary>
    internal unsafe static void ReadSpeed(CImoStandardFormattedReportReader* reader, string[] splitArray)
    {
        if (splitArray.Length > 1)
        {
            // Writes into the same embedded record at offset 4 as ReadDateTimeGroup.
            Module1.SetNavDataSpeed(reader, splitArray[1], (INPUT_CALC_NAVDATA*)((IntPtr)reader + 4));
        }
    }

    /// <summary>
    /// The anchored pattern accepts 1 to 6 digits followed by an upper-case Z and nothing else.
    /// "121530Z" and "5Z" match, but "1215301Z" (7 digits), "121530z" and "121530Z " do not. A null
    /// sTime makes IsMatch throw ArgumentNullException.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsDateTimeGroup(CImoStandardFormattedReportReader* reader, string sTime)
    {
        bool result = false;
        // A new Regex is built on every call, so the pattern is parsed again each time.
        var regex = new System.Text.RegularExpressions.Regex("^([0-9]{1,6})[Z]$");
        if (regex.IsMatch(sTime))
        {
            result = true;
        }
        IDisposable disposable = regex as IDisposable;
        if (disposable != null)
        {
            disposable.Dispose();
        }
        return result;
    }

    /// <summary>
    /// The match is exact and case-sensitive, so "Nurse" or " MD" sets nothing. Each recognised
    /// token sets one int to 1: MD at offset 0, NONE at 4, NURSE at 8 and PA at 12. Unknown tokens
    /// are ignored, and nothing is ever reset here.
    /// </summary>
    internal unsafe static void SetMedicalStaffFlag(CImoStandardFormattedReportReader* reader, string sMedicalStaff, MD_and_XMIT* structure)
    {
        if (sMedicalStaff == "NONE")
        {
            *(int*)((IntPtr)structure + 4) = 1;
            return;
        }
        if (sMedicalStaff == "NURSE")
        {
            *(int*)((IntPtr)structure + 8) = 1;
            return;
        }
        if (sMedicalStaff == "PA")
        {
            *(int*)((IntPtr)structure + 12) = 1;
            return;
        }
        if (sMedicalStaff == "MD")
        {
            *(int*)structure = 1;
        }
    }

    /// <summary>
    /// Clears all four medical-staff flags first. Without that, flags set by an earlier report
    /// would stay on, because SetMedicalStaffFlag never clears any.
    /// </summary>
    internal unsafe static void ReadMedicalStaff(CImoStandardFormattedReportReader* reader, string[] splitArray)
    {
        *(int*)((IntPtr)reader + 204) = 0;
        *(int*)((IntPtr)reader + 208) = 0;
        *(int*)((IntPtr)reader + 212) = 0;
        *(int*)((IntPtr)reader + 200) = 0;
        // Starts at 1 to skip the key token. Empty tokens, such as those left by two separators in
        // a row, are skipped. For example, ["MED","NURSE","","MD"] sets reader+208 (NURSE) and
        // reader+200 (MD), and the other two flags stay 0.
        int index = 1;
        if (1 < splitArray.Length)
        {
            do
            {
                string text = splitArray[index];
                if (text.Length > 0)
                {
                    // All tokens write into the same block at reader+200, so several staff types
                    // can be flagged by one line.
                    Module1.SetMedicalStaffFlag(reader, text, (MD_and_XMIT*)((IntPtr)reader + 200));
                }
                index++;
            }
            while (index < splitArray.Length);
        }
    }

    /// <summary>
    /// The relay flags sit at 216, 220 and 224, which is offsets 16, 20 and 24 of the MD_and_XMIT
    /// block at 200 that SetRelayFlag writes. They are cleared before parsing for the same reason
    /// as in ReadMedicalStaff.
    /// </summary>
    internal unsafe static void ReadRelays(CImoStandardFormattedReportReader* reader, string[] splitArray)
    {
        *(int*)((IntPtr)reader + 224) = 0;
        *(int*)((IntPtr)reader + 220) = 0;
        *(int*)((IntPtr)reader + 216) = 0;
        // For example, ["RELAY","AMVER","JASREP"] sets reader+224 and reader+220 and leaves
        // reader+216 at 0. A line with only the key token leaves all three relay flags cleared.
        int index = 1;
        if (1 < splitArray.Length)
        {
            do
            {
                string text = splitArray[index];
                if (text.Length > 0)
                {
                    Module1.SetRelayFlag(reader, text, (MD_and_XMIT*)((IntPtr)reader + 200));
                }
                index++;
            }
            while (index < splitArray.Length);
        }
    }

    /// <summary>
    /// The match is exact and case-sensitive. AMVER sets offset 24, MAREP offset 16 and JASREP
    /// offset 20, and any other text changes nothing. These flags live in the same MD_and_XMIT
    /// block as the medical-staff flags at offsets 0 to 12.
    /// </summary>
    internal unsafe static void SetRelayFlag(CImoStandardFormattedReportReader* reader, string sRelay, MD_and_XMIT* structure)
    {
        if (sRelay == "AMVER")
        {
            *(int*)((IntPtr)structure + 24) = 1;
            return;
        }
        if (sRelay == "MAREP")
        {
            *(int*)((IntPtr)structure + 16) = 1;
            return;
        }
        if (sRelay == "JASREP")
        {
            *(int*)((IntPtr)structure + 20) = 1;
        }
    }

    /// <summary>
    /// The element count argument is not used. The pointer is simply freed with delete.
    /// </summary>
    internal unsafe static void DeallocateWayPointHolder(std.WayPointHolderAllocator* allocator, WayPointHolder* _Ptr, uint __unnamed001)
    {
        Module1.delete((void*)_Ptr);
    }

    /// <summary>
    /// The array keeps its data pointer at offset 4 and its element count at offset 8, both read as
    /// 32-bit ints. Records are 88 bytes apart, so index 2 with data at D gives D + 176. A negative
    /// index or one at or past the count throws instead of returning.
    /// </summary>
    internal unsafe static INPUT_CALC_NAVDATA* GetNavDataAt(NavDataArray* array, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((IntPtr)array + 8))
        {
            return (INPUT_CALC_NAVDATA*)(nIndex * 88 + *(int*)((IntPtr)array + 4));
        }
        Module1.AfxThrowInvalidArgException();
        // AfxThrowInvalidArgException does not return, so the null return is never reached by a
        // caller.
        return null;
    }

    /// <summary>
    /// Bit 1 of the archive mode word at offset 24 marks loading. When storing, the count is
    /// written before the elements. When loading, the count is read and the array resized with
    /// SetNavDataArraySize before SerializeNavDataElements reads into it. That order must match on
    /// both sides, or the reader misreads every record after it.
    /// </summary>
    internal unsafe static void SerializeNavDataArray(NavDataArray* array, CArchive* ar)
    {
        if ((*(int*)((IntPtr)ar + 24) & 1) == 0)
        {
            // The count goes into the archive as an unsigned value, so it must be read back with
            // the matching ArchiveReadCount.
            Module1.ArchiveWriteCount(ar, (uint)(*(int*)((IntPtr)array + 8)));
        }
        else
        {
            uint count = Module1.ArchiveReadCount(ar);
            Module1.SetNavDataArraySize(array, (int)count, -1);
        }
        // The pointer and count are read again after the possible resize, so a load uses the newly
        // sized buffer and the new count.
        Module1.SerializeNavDataElements(ar, (INPUT_CALC_NAVDATA*)(*(int*)((IntPtr)array + 4)), *(int*)((IntPtr)array + 8));
    }

    /// <summary>
    /// Streams nCount 88-byte records as raw bytes, with bit 1 of the mode word at offset 24
    /// choosing the direction, as in SerializeNavDataArray. A null buffer with a nonzero count
    /// throws. A count of 0 skips both loops and writes or reads nothing.
    /// </summary>
    internal unsafe static void SerializeNavDataElements(CArchive* ar, INPUT_CALC_NAVDATA* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            Module1.AfxThrowInvalidArgException();
        }
        uint remaining = (uint)nCount;
        INPUT_CALC_NAVDATA* element = pElements;
        if ((*(int*)((IntPtr)ar + 24) & 1) == 0)
        {
            if ((uint)nCount > 0U)
            {
                do
                {
                    uint chunk;
                    // Caps each chunk at 24403223 records. 24403223 * 88 = 2147483624 bytes, just
                    // under 2^31, so the byte count still fits after the (int) cast used to
                    // advance element. A larger chunk would overflow and move the pointer backwards.
                    if (remaining < 24403223U)
                    {
                        chunk = remaining;
                    }
                    else
                    {
                        chunk = 24403223U;
                    }
                    uint bytes = chunk * 88U;
                    // For example, 30,000,000 records go out as two writes: 24403223 records, then
                    // 5596777 records.
                    Module1.ArchiveWrite(ar, (void*)element, bytes);
                    remaining -= chunk;
                    element = (INPUT_CALC_NAVDATA*)((IntPtr)element + (int)bytes);
                }
                while (remaining > 0U);
            }
            return;
        }
        // This is the loading branch, with the same chunk cap and pointer stepping as the store
        // branch above.
        if ((uint)nCount > 0U)
        {
            do
            {
                uint chunk;
                if (remaining < 24403223U)
                {
                    chunk = remaining;
                }
                else
                {
                    chunk = 24403223U;
                }
                uint bytes = chunk * 88U;
                // A short read means the archive ended early. It throws an archive exception with
                // cause endOfFile and stops, so the rest of the buffer keeps its earlier contents.
                if (Module1.ArchiveRead(ar, (void*)element, bytes) != bytes)
                {
                    Module1.AfxThrowArchiveException(CArchiveException.endOfFile, 0);
                    break;
                }
                remaining -= chunk;
                element = (INPUT_CALC_NAVDATA*)((IntPtr)element + (int)bytes);
            }
            while (remaining > 0U);
        }
    }

    /// <summary>
    /// Assigns one 88-byte record from other into data field by field. There are 21 string fields
    /// at 4-byte steps, with a plain int at offset 76 copied directly. Returns data so assignments
    /// can be chained. Adding a field means changing this list and the 88-byte stride used in
    /// GetNavDataAt and SerializeNavDataElements.
    /// </summary>
    internal unsafe static INPUT_CALC_NAVDATA* AssignNavData(INPUT_CALC_NAVDATA* data, INPUT_CALC_NAVDATA* other)
    {
        // Each string field goes through CopyStringHandle rather than a raw copy. Only the int at
        // 76 is copied as plain data.
        Module1.CopyStringHandle((ATL.CStringT*)data, (ATL.CStringT*)other);
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 4), (ATL.CStringT*)((IntPtr)other + 4));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 8), (ATL.CStringT*)((IntPtr)other + 8));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 12), (ATL.CStringT*)((IntPtr)other + 12));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 16), (ATL.CStringT*)((IntPtr)other + 16));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 20), (ATL.CStringT*)((IntPtr)other + 20));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 24), (ATL.CStringT*)((IntPtr)other + 24));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 28), (ATL.CStringT*)((IntPtr)other + 28));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 32), (ATL.CStringT*)((IntPtr)other + 32));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 36), (ATL.CStringT*)((IntPtr)other + 36));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 40), (ATL.CStringT*)((IntPtr)other + 40));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 44), (ATL.CStringT*)((IntPtr)other + 44));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 48), (ATL.CStringT*)((IntPtr)other + 48));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 52), (ATL.CStringT*)((IntPtr)other + 52));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 56), (ATL.CStringT*)((IntPtr)other + 56));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 60), (ATL.CStringT*)((IntPtr)other + 60));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 64), (ATL.CStringT*)((IntPtr)other + 64));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 68), (ATL.CStringT*)((IntPtr)other + 68));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 72), (ATL.CStringT*)((IntPtr)other + 72));
        *(int*)((IntPtr)data + 76) = *(int*)((IntPtr)other + 76);
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 80), (ATL.CStringT*)((IntPtr)other + 80));
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)data + 84), (ATL.CStringT*)((IntPtr)other + 84));
        return data;
    }

    /// <summary>
    /// The main frame reports FrameWndRuntimeClass as its base for runtime type checks.
    /// </summary>
    internal unsafe static CRuntimeClass* MainFrameGetBaseClass()
    {
        return Module1.FrameWndRuntimeClass();
    }

    internal unsafe static AFX_MSGMAP* MainFrameGetMessageMap(CMainFrame* frame)
    {
        return Module1.MainFrameMessageMap();
    }

    /// <summary>
    /// The base PreCreateWindow runs first, and a 0 from it is passed on so the window is not
    /// created.
    /// </summary>
    internal unsafe static int MainFramePreCreateWindow(CMainFrame* frame, tagCREATESTRUCTA* cs)
    {
        if (Module1.WndPreCreateWindow((CWnd*)frame, cs) == 0)
        {
            return 0;
        }
        *(int*)((IntPtr)cs + 32) = 13500416;
        return 1;
    }

    internal unsafe static CRuntimeClass* PortSearchByNameDlgGetBaseClass()
    {
        return Module1.ObjectRuntimeClass();
    }

    /// <summary>
    /// The edit 1105 pairs with its text at 200 (116 + 84), and 1013 pairs with its text at 288.
    /// Control 1017 is bound with no value field.
    /// </summary>
    internal unsafe static void PortSearchByNameDlgDoDataExchange(CPortSearchByNameDlg* dlg, CDataExchange* pDX)
    {
        Module1.DDX_Control(pDX, 1105, (CWnd*)((IntPtr)dlg + 116));
        Module1.DDX_Text(pDX, 1105, (ATL.CStringT*)((IntPtr)dlg + 200));
        Module1.DDX_Control(pDX, 1013, (CWnd*)((IntPtr)dlg + 204));
        Module1.DDX_Text(pDX, 1013, (ATL.CStringT*)((IntPtr)dlg + 288));
        Module1.DDX_Control(pDX, 1017, (CWnd*)((IntPtr)dlg + 292));
    }

    /// <summary>
    /// Runs the base dialog initialisation first, then ListAllPorts, then gives focus to the control at
    /// offset 116. Returning 0 tells the framework that the focus is set, so it stays there.
    /// </summary>
    internal unsafe static int PortSearchByNameDlgOnInitDialog(CPortSearchByNameDlg* dlg)
    {
        Module1.DialogOnInitDialog((CDialog*)dlg);
        Module1.ListAllPorts(dlg);
        Module1.SetFocus((CWnd*)((IntPtr)dlg + 116));
        return 0;
    }

    /// <summary>
    /// Runs SearchPortsByName only when IsStringEmpty reports false for the text at offset 200.
    /// </summary>
    internal unsafe static void PortSearchByNameOnOK(CPortSearchByNameDlg* dlg)
    {
        // UpdateData runs first so the string at 200 holds what is typed in edit 1105 before the
        // empty check.
        Module1.UpdateData((CWnd*)dlg, 1);
        if (!Module1.IsStringEmpty((ATL.CSimpleStringT*)((IntPtr)dlg + 200)))
        {
            Module1.SearchPortsByName(dlg);
        }
    }

    internal unsafe static CRuntimeClass* PortSearchDlgGetBaseClass()
    {
        return Module1.ObjectRuntimeClass();
    }

    /// <summary>
    /// Unlike the other fields, 1015 is exchanged as an int at 376. On a save, MFC rejects text
    /// that does not parse as an integer and the exchange fails.
    /// </summary>
    internal unsafe static void PortSearchDlgDoDataExchange(CPortSearchDlg* dlg, CDataExchange* pDX)
    {
        Module1.DDX_Control(pDX, 1011, (CWnd*)((IntPtr)dlg + 116));
        Module1.DDX_Text(pDX, 1011, (ATL.CStringT*)((IntPtr)dlg + 200));
        Module1.DDX_Control(pDX, 1012, (CWnd*)((IntPtr)dlg + 204));
        Module1.DDX_Text(pDX, 1012, (ATL.CStringT*)((IntPtr)dlg + 288));
        Module1.DDX_Control(pDX, 1015, (CWnd*)((IntPtr)dlg + 292));
        Module1.DDX_Text(pDX, 1015, (int*)((IntPtr)dlg + 376));
        Module1.DDX_Control(pDX, 1014, (CWnd*)((IntPtr)dlg + 380));
        Module1.DDX_Text(pDX, 1014, (ATL.CStringT*)((IntPtr)dlg + 464));
        Module1.DDX_Control(pDX, 1013, (CWnd*)((IntPtr)dlg + 468));
        Module1.DDX_Text(pDX, 1013, (ATL.CStringT*)((IntPtr)dlg + 552));
        Module1.DDX_Control(pDX, 1017, (CWnd*)((IntPtr)dlg + 556));
    }

    /// <summary>
    /// The self-copy check means passing the dialog's own position does nothing. Only the latitude
    /// at 12, the longitude at 40 and the int at 68 are copied into the position at dlg+772. The
    /// first 12 bytes of the target keep their old values.
    /// </summary>
    internal unsafe static void PortSearchSetPosition(CPortSearchDlg* dlg, PositionHolder* pPosition)
    {
        CGpsPosition* source = Module1.GetHeldPosition(pPosition);
        var target = (CGpsPosition*)((IntPtr)dlg + 772);
        if (target != source)
        {
            Module1.CopyLatitude((CGpsLatitude*)((IntPtr)target + 12), (CGpsLatitude*)((IntPtr)source + 12));
            Module1.CopyLongitude((CGpsLongitude*)((IntPtr)target + 40), (CGpsLongitude*)((IntPtr)source + 40));
            *(int*)((IntPtr)target + 68) = *(int*)((IntPtr)source + 68);
        }
    }

    /// <summary>
    /// PortSearchShowPosition runs before SearchPortsByPosition, so SearchPortsByPosition works on
    /// whatever PortSearchShowPosition has set up.
    /// </summary>
    internal unsafe static int PortSearchDlgOnInitDialog(CPortSearchDlg* dlg)
    {
        Module1.DialogOnInitDialog((CDialog*)dlg);
        Module1.PortSearchShowPosition(dlg);
        Module1.SearchPortsByPosition(dlg);
        // Returning 1 leaves the initial focus to the framework.
        return 1;
    }

    /// <summary>
    /// Fields are reloaded and the search runs again, but nothing here closes the dialog.
    /// </summary>
    internal unsafe static void PortSearchOnOK(CPortSearchDlg* dlg)
    {
        Module1.UpdateData((CWnd*)dlg, 1);
        Module1.SearchPortsByPosition(dlg);
    }

    /// <summary>
    /// Resets every field to a default: both held waypoints are reset, the ints at 20 to 44 become
    /// 0 except offset 32, which becomes 1, and the four strings are emptied. Any new report field
    /// needs a matching line here, or it survives a reset.
    /// </summary>
    internal unsafe static void ResetPositionReport(CPositionReport* report)
    {
        Module1.ResetWayPoint(Module1.GetHeldWayPoint((ReportWayPointHolder*)((IntPtr)report + 12)));
        *(int*)((IntPtr)report + 20) = 0;
        *(int*)((IntPtr)report + 24) = 0;
        *(int*)((IntPtr)report + 28) = 0;
        *(int*)((IntPtr)report + 32) = 1;
        *(int*)((IntPtr)report + 36) = 0;
        *(int*)((IntPtr)report + 40) = 0;
        *(int*)((IntPtr)report + 44) = 0;
        Module1.EmptyString((ATL.CSimpleStringT*)((IntPtr)report + 48));
        Module1.ResetWayPoint(Module1.GetHeldWayPoint((WayPointHolder*)((IntPtr)report + 52)));
        Module1.EmptyString((ATL.CSimpleStringT*)((IntPtr)report + 60));
        Module1.EmptyString((ATL.CSimpleStringT*)((IntPtr)report + 64));
    }

    /// <summary>
    /// Assigns into the same string at offset 60 that ResetPositionReport empties.
    /// </summary>
    internal unsafe static void SetPositionReportSpeed(CPositionReport* report, ATL.CStringT* sSpeed)
    {
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)report + 60), sSpeed);
    }

    /// <summary>
    /// Assigns into the same string at offset 64 that ResetPositionReport empties.
    /// </summary>
    internal unsafe static void SetPositionReportCourse(CPositionReport* report, ATL.CStringT* sCourse)
    {
        Module1.CopyStringHandle((ATL.CStringT*)((IntPtr)report + 64), sCourse);
    }

    internal unsafe static CRuntimeClass* PositionReportDlgGetBaseClass()
    {
        return Module1.ObjectRuntimeClass();
    }

    /// <summary>
    /// Every pair again keeps the value at control offset plus 84. For example, 2424 pairs with
    /// 2508 and 1808 pairs with 1892. The calls do not run in offset order, since 1010 at 2424
    /// comes before the checks from 1808. So the call order, not the layout, decides the order in
    /// which fields are exchanged and validated.
    /// </summary>
    internal unsafe static void PositionReportDlgDoDataExchange(CPositionReportDlg* dlg, CDataExchange* pDX)
    {
        Module1.DDX_Control(pDX, 1107, (CWnd*)((IntPtr)dlg + 120));
        Module1.DDX_DateTimeCtrl(pDX, 1107, (ATL.CTime*)((IntPtr)dlg + 204));
        Module1.DDX_Control(pDX, 1108, (CWnd*)((IntPtr)dlg + 212));
        Module1.DDX_DateTimeCtrl(pDX, 1108, (ATL.CTime*)((IntPtr)dlg + 296));
        Module1.DDX_Control(pDX, 1062, (CWnd*)((IntPtr)dlg + 304));
        ATL.CStringT* text1062 = (ATL.CStringT*)((IntPtr)dlg + 388);
        Module1.DDX_Text(pDX, 1062, text1062);
        Module1.DDV_MaxChars(pDX, text1062, 2);
        Module1.DDX_Control(pDX, 1063, (CWnd*)((IntPtr)dlg + 392));
        ATL.CStringT* text1063 = (ATL.CStringT*)((IntPtr)dlg + 476);
        Module1.DDX_Text(pDX, 1063, text1063);
        Module1.DDV_MaxChars(pDX, text1063, 2);
        Module1.DDX_Control(pDX, 1064, (CWnd*)((IntPtr)dlg + 480));
        Module1.DDX_Text(pDX, 1064, (ATL.CStringT*)((IntPtr)dlg + 564));
        Module1.DDX_Control(pDX, 1065, (CWnd*)((IntPtr)dlg + 568));
        ATL.CStringT* text1065 = (ATL.CStringT*)((IntPtr)dlg + 652);
        Module1.DDX_Text(pDX, 1065, text1065);
        Module1.DDV_MaxChars(pDX, text1065, 3);
        Module1.DDX_Control(pDX, 1066, (CWnd*)((IntPtr)dlg + 656));
        ATL.CStringT* text1066 = (ATL.CStringT*)((IntPtr)dlg + 740);
        Module1.DDX_Text(pDX, 1066, text1066);
        Module1.DDV_MaxChars(pDX, text1066, 2);
        Module1.DDX_Control(pDX, 1067, (CWnd*)((IntPtr)dlg + 744));
        Module1.DDX_Text(pDX, 1067, (ATL.CStringT*)((IntPtr)dlg + 828));
        Module1.DDX_Control(pDX, 1155, (CWnd*)((IntPtr)dlg + 832));
        // Two more date-time pickers, 1155 and 1125, are bound at 832 and 924. No change handler
        // is shown for them.
        Module1.DDX_DateTimeCtrl(pDX, 1155, (ATL.CTime*)((IntPtr)dlg + 916));
        Module1.DDX_Control(pDX, 1125, (CWnd*)((IntPtr)dlg + 924));
        Module1.DDX_DateTimeCtrl(pDX, 1125, (ATL.CTime*)((IntPtr)dlg + 1008));
        Module1.DDX_Control(pDX, 1083, (CWnd*)((IntPtr)dlg + 1016));
        ATL.CStringT* text1083 = (ATL.CStringT*)((IntPtr)dlg + 1100);
        Module1.DDX_Text(pDX, 1083, text1083);
        Module1.DDV_MaxChars(pDX, text1083, 2);
        Module1.DDX_Control(pDX, 1129, (CWnd*)((IntPtr)dlg + 1104));
        ATL.CStringT* text1129 = (ATL.CStringT*)((IntPtr)dlg + 1188);
        Module1.DDX_Text(pDX, 1129, text1129);
        Module1.DDV_MaxChars(pDX, text1129, 2);
        Module1.DDX_Control(pDX, 1113, (CWnd*)((IntPtr)dlg + 1192));
        Module1.DDX_Text(pDX, 1113, (ATL.CStringT*)((IntPtr)dlg + 1276));
        Module1.DDX_Control(pDX, 1131, (CWnd*)((IntPtr)dlg + 1280));
        ATL.CStringT* text1131 = (ATL.CStringT*)((IntPtr)dlg + 1364);
        Module1.DDX_Text(pDX, 1131, text1131);
        Module1.DDV_MaxChars(pDX, text1131, 3);
        Module1.DDX_Control(pDX, 1133, (CWnd*)((IntPtr)dlg + 1368));
        ATL.CStringT* text1133 = (ATL.CStringT*)((IntPtr)dlg + 1452);
        Module1.DDX_Text(pDX, 1133, text1133);
        Module1.DDV_MaxChars(pDX, text1133, 2);
        Module1.DDX_Control(pDX, 1114, (CWnd*)((IntPtr)dlg + 1456));
        Module1.DDX_Text(pDX, 1114, (ATL.CStringT*)((IntPtr)dlg + 1540));
        Module1.DDX_Control(pDX, 1153, (CWnd*)((IntPtr)dlg + 1544));
        Module1.DDX_Text(pDX, 1153, (ATL.CStringT*)((IntPtr)dlg + 1628));
        // The four DDV_MaxChars limits in the second group are 2, 2, 3 and 2 characters, matching
        // the first group.
        Module1.DDX_Control(pDX, 1010, (CWnd*)((IntPtr)dlg + 2424));
        Module1.DDX_Text(pDX, 1010, (ATL.CStringT*)((IntPtr)dlg + 2508));
        Module1.DDX_Control(pDX, 1003, (CWnd*)((IntPtr)dlg + 1808));
        // Each DDX_Check stores the button state as an int at control plus 84.
        Module1.DDX_Check(pDX, 1003, (int*)((IntPtr)dlg + 1892));
        Module1.DDX_Control(pDX, 1004, (CWnd*)((IntPtr)dlg + 1896));
        Module1.DDX_Check(pDX, 1004, (int*)((IntPtr)dlg + 1980));
        Module1.DDX_Control(pDX, 1005, (CWnd*)((IntPtr)dlg + 1984));
        Module1.DDX_Check(pDX, 1005, (int*)((IntPtr)dlg + 2068));
        Module1.DDX_Control(pDX, 1006, (CWnd*)((IntPtr)dlg + 2072));
        Module1.DDX_Check(pDX, 1006, (int*)((IntPtr)dlg + 2156));
        Module1.DDX_Control(pDX, 1149, (CWnd*)((IntPtr)dlg + 2160));
        Module1.DDX_Check(pDX, 1149, (int*)((IntPtr)dlg + 2244));
        Module1.DDX_Control(pDX, 1151, (CWnd*)((IntPtr)dlg + 2248));
        Module1.DDX_Check(pDX, 1151, (int*)((IntPtr)dlg + 2332));
        Module1.DDX_Control(pDX, 1150, (CWnd*)((IntPtr)dlg + 2336));
        Module1.DDX_Check(pDX, 1150, (int*)((IntPtr)dlg + 2420));
        Module1.DDX_Control(pDX, 1069, (CWnd*)((IntPtr)dlg + 1632));
        Module1.DDX_Text(pDX, 1069, (ATL.CStringT*)((IntPtr)dlg + 1716));
        Module1.DDX_Control(pDX, 1085, (CWnd*)((IntPtr)dlg + 1720));
        Module1.DDX_Text(pDX, 1085, (ATL.CStringT*)((IntPtr)dlg + 1804));
    }

    internal unsafe static AFX_MSGMAP* PositionReportDlgGetMessageMap(CPositionReportDlg* dlg)
    {
        // The dlg argument is not used, and the map comes from PositionReportMessageMap.
        return Module1.PositionReportMessageMap();
    }

    internal unsafe static void PositionReportOnPresentLatitudeHemisphereChange(CPositionReportDlg* dlg)
    {
        // Offset 568 is the control DoDataExchange binds to ID 1065, the 3-character field.
        Module1.SetFocus((CWnd*)((IntPtr)dlg + 568));
    }

    internal unsafe static void PositionReportOnNextLongitudeHemisphereChange(CPositionReportDlg* dlg)
    {
        // Offset 1632 is the control DoDataExchange binds to ID 1069.
        Module1.SetFocus((CWnd*)((IntPtr)dlg + 1632));
    }

    internal unsafe static void PositionReportOnOK(CPositionReportDlg* dlg)
    {
        // Saving and any closing of the dialog are left to SavePositionReport.
        Module1.SavePositionReport(dlg);
    }

    internal unsafe static void PositionReportOnClear(CPositionReportDlg* dlg)
    {
        // Clearing is delegated entirely, and no UpdateData runs here first.
        Module1.ClearPositionReport(dlg);
    }

    /// <summary>
    /// Same pattern as ArrivalReportOnDateChange, for control 1107 and the field at offset 204.
    /// </summary>
    internal unsafe static void PositionReportOnPresentDateChange(CPositionReportDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
    {
        Module1.UpdateData((CWnd*)dlg, 1);
        Module1.DateTimeGetTime((CDateTimeCtrl*)Module1.GetDlgItemWnd((CWnd*)dlg, 1107), (ATL.CTime*)((IntPtr)dlg + 204));
        *pResult = 0;
    }

    /// <summary>
    /// Same pattern as ArrivalReportOnDateChange, for control 1108 and the field at offset 296.
    /// </summary>
    internal unsafe static void PositionReportOnPresentTimeChange(CPositionReportDlg* dlg, tagNMHDR* pNMHDR, int* pResult)
    {
        Module1.UpdateData((CWnd*)dlg, 1);
        Module1.DateTimeGetTime((CDateTimeCtrl*)Module1.GetDlgItemWnd((CWnd*)dlg, 1108), (ATL.CTime*)((IntPtr)dlg + 296));
        *pResult = 0;
    }

    internal unsafe static CRuntimeClass* PositionReportErrorDlgGetBaseClass()
    {
        return Module1.ObjectRuntimeClass();
    }

    /// <summary>
    /// Most values are packed at 4-byte steps from 116, with controls from 248 in 84-byte steps.
    /// The exception is ID 1051: its control sits at 152 inside that run and its text at 236, which
    /// is 152 + 84. So the packed strings jump from 148 to 240.
    /// </summary>
    internal unsafe static void PositionReportErrorDlgDoDataExchange(CPositionReportErrorMessageDlg* dlg, CDataExchange* pDX)
    {
        Module1.DDX_Control(pDX, 1176, (CWnd*)((IntPtr)dlg + 248));
        Module1.DDX_Text(pDX, 1176, (ATL.CStringT*)((IntPtr)dlg + 116));
        Module1.DDX_Control(pDX, 1034, (CWnd*)((IntPtr)dlg + 332));
        Module1.DDX_Text(pDX, 1034, (ATL.CStringT*)((IntPtr)dlg + 120));
        Module1.DDX_Control(pDX, 1036, (CWnd*)((IntPtr)dlg + 416));
        Module1.DDX_Text(pDX, 1036, (ATL.CStringT*)((IntPtr)dlg + 124));
        Module1.DDX_Control(pDX, 1039, (CWnd*)((IntPtr)dlg + 500));
        Module1.DDX_Text(pDX, 1039, (ATL.CStringT*)((IntPtr)dlg + 128));
        Module1.DDX_Control(pDX, 1163, (CWnd*)((IntPtr)dlg + 584));
        Module1.DDX_Text(pDX, 1163, (ATL.CStringT*)((IntPtr)dlg + 132));
        Module1.DDX_Control(pDX, 1042, (CWnd*)((IntPtr)dlg + 668));
        Module1.DDX_Text(pDX, 1042, (ATL.CStringT*)((IntPtr)dlg + 136));
        Module1.DDX_Control(pDX, 1044, (CWnd*)((IntPtr)dlg + 752));
        Module1.DDX_Text(pDX, 1044, (ATL.CStringT*)((IntPtr)dlg + 140));
        Module1.DDX_Control(pDX, 1046, (CWnd*)((IntPtr)dlg + 836));
        Module1.DDX_Text(pDX, 1046, (ATL.CStringT*)((IntPtr)dlg + 144));
        Module1.DDX_Control(pDX, 1047, (CWnd*)((IntPtr)dlg + 920));
        Module1.DDX_Text(pDX, 1047, (ATL.CStringT*)((IntPtr)dlg + 148));
        Module1.DDX_Control(pDX, 1051, (CWnd*)((IntPtr)dlg + 152));
        Module1.DDX_Text(pDX, 1051, (ATL.CStringT*)((IntPtr)dlg + 236));
        Module1.DDX_Control(pDX, 1048, (CWnd*)((IntPtr)dlg + 1004));
        Module1.DDX_Text(pDX, 1048, (ATL.CStringT*)((IntPtr)dlg + 240));
        Module1.DDX_Control(pDX, 1174, (CWnd*)((IntPtr)dlg + 1088));
        Module1.DDX_Text(pDX, 1174, (ATL.CStringT*)((IntPtr)dlg + 244));
    }

    /// <summary>
    /// Returning 1 lets the framework choose the first focus.
    /// </summary>
    internal unsafe static int PositionReportErrorDlgOnInitDialog(CPositionReportErrorMessageDlg* dlg)
    {
        Module1.DialogOnInitDialog((CDialog*)dlg);
        return 1;
    }

    internal unsafe static HBRUSH__* PositionReportErrorDlgOnCtlColor(CPositionReportErrorMessageDlg* dlg, CDC* pDC, CWnd* pWnd, uint nCtlColor)
    {
        return Module1.DialogOnCtlColor((CWnd*)dlg, pDC, pWnd, nCtlColor);
    }

    internal unsafe static CRuntimeClass* RenameFileDlgGetBaseClass()
    {
        return Module1.ObjectRuntimeClass();
    }

    /// <summary>
    /// Two text fields are bound, 1019 at 116/200 and 1021 at 204/288, with the usual 84-byte
    /// spacing.
    /// </summary>
    internal unsafe static void RenameFileDlgDoDataExchange(CRenameFileDlg* dlg, CDataExchange* pDX)
    {
        Module1.DDX_Control(pDX, 1019, (CWnd*)((IntPtr)dlg + 116));
        Module1.DDX_Text(pDX, 1019, (ATL.CStringT*)((IntPtr)dlg + 200));
        Module1.DDX_Control(pDX, 1021, (CWnd*)((IntPtr)dlg + 204));
        Module1.DDX_Text(pDX, 1021, (ATL.CStringT*)((IntPtr)dlg + 288));
    }

    /// <summary>
    /// Copies the int that bNewSailingPlan points to into offset 72, so the pointer must not be
    /// null.
    /// </summary>
    internal unsafe static void SetNewSailingPlan(CSailingPlan* plan, int* bNewSailingPlan)
    {
        *(int*)((IntPtr)plan + 72) = *bNewSailingPlan;
    }

    /// <summary>
    /// Same pattern for offset 76. Only the value is copied, and the caller's int is not retained.
    /// </summary>
    internal unsafe static void SetSailingPlanTransmitted(CSailingPlan* plan, int* bTransmitted)
    {
        *(int*)((IntPtr)plan + 76) = *bTransmitted;
    }

    /// <summary>
    /// Same pattern for offset 80, the last of the three adjacent flags at 72, 76 and 80.
    /// </summary>
    internal unsafe static void SetSailingPlanSavedForTransmission(CSailingPlan* plan, int* bSavedForTransmission)
    {
        *(int*)((IntPtr)plan + 80) = *bSavedForTransmission;
    }
}
