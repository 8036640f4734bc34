/*
 * Gathers free-standing helpers for the recorder: digital output through an interface box and
 * autolauncher, setters that copy string handles into ship, admin, app and document records,
 * document factories, ZIP packaging of files and directories, navigation math for bearings,
 * distances and drop spacing, input validators, file and directory utilities, and the buffer
 * handling behind an ATL regular-expression engine. Many methods take a raw pointer to a native
 * record and read or write its fields in place, so the caller owns that memory and must pass a
 * live, constructed object. The interface box writes only take effect after InterfaceBoxInitialize
 * has set BoardFound to 1. The array and regex helpers share one model: m_nSize counts used
 * elements, m_nMaxSize counts allocated ones, and m_pData holds the buffer address as an integer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Packaging;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

internal partial class Module1
{
    internal static unsafe int AutolauncherGetSeaState(CXbtSioAutolauncher* launcher)
    {
        // The result stays 0 unless SeaSelected is exactly 1; only then is the sea state read from
        // the embedded interface box.
        var result = 0;
        if (launcher->SeaSelected == 1)
        {
            result = InterfaceBoxGetSeaState(&launcher->InterfaceBox);
        }
        return result;
    }

    internal static unsafe int AutolauncherGetAlarmOn(CXbtSioAutolauncher* launcher)
    {
        // The alarm flag lives in the embedded interface box, so this reads the same value that
        // InterfaceBoxGetAlarmOn returns for that box.
        return InterfaceBoxGetAlarmOn(&launcher->InterfaceBox);
    }

    internal static unsafe int InterfaceBoxWriteData(CXbtSioInterfaceBox* box, int iDataValue)
    {
        // When no board was found nothing is written and 0 comes back, the same value as a
        // successful write.
        var error = 0;
        if (box->BoardFound == 1)
        {
            // The value is narrowed to 16 bits before it goes to the data port; higher bits are
            // dropped.
            error = cbDOut(box->BoardNum, box->DataPortNum, (ushort)iDataValue);
            if (error != 0)
            {
                InterfaceBoxReportError(box, error);
            }
        }
        return error;
    }

    internal static unsafe int InterfaceBoxWriteControl(CXbtSioInterfaceBox* box, int iDataValue)
    {
        var error = 0;
        if (box->BoardFound == 1)
        {
            // This mirrors InterfaceBoxWriteData but targets the control port set up in
            // InterfaceBoxInitialize.
            error = cbDOut(box->BoardNum, box->CtrlPortNum, (ushort)iDataValue);
            if (error != 0)
            {
                InterfaceBoxReportError(box, error);
            }
        }
        return error;
    }

    internal static unsafe int InterfaceBoxGetAlarmOn(CXbtSioInterfaceBox* box)
    {
        return box->AlarmOn;
    }

    internal static unsafe void InterfaceBoxSetAlarmOn(CXbtSioInterfaceBox* box, int* bAlarmOn)
    {
        // The flag is copied out of the pointer at call time, so later changes to the caller's
        // variable do not reach the box.
        box->AlarmOn = *bAlarmOn;
    }

    internal static unsafe int InterfaceBoxInitialize(CXbtSioInterfaceBox* box, int iBoardNum)
    {
        box->BoardNum = iBoardNum;
        // Board numbers outside 0 to 4 fall back to board 0; for example, 7 or -1 both configure
        // board 0.
        if (iBoardNum < 0 || iBoardNum > 4)
        {
            box->BoardNum = 0;
        }
        // The port numbers are fixed here, and both write methods depend on them being set before
        // any write.
        box->CtrlPortNum = 11;
        box->DataPortNum = 12;
        // The control port's configuration result is discarded; only the data port's result
        // decides whether the board counts as found.
        _ = cbDConfigPort(box->BoardNum, box->CtrlPortNum, 1);
        var error = cbDConfigPort(box->BoardNum, box->DataPortNum, 1);
        // On failure the error is reported and BoardFound is left as it was, so a box that was
        // never found keeps ignoring writes.
        if (error != 0)
        {
            InterfaceBoxReportError(box, error);
        }
        else
        {
            box->BoardFound = 1;
        }
        return error;
    }

    internal static unsafe CShip* ShipAssign(CShip* ship, CShip* source)
    {
        // The record is handled as raw memory: each 4-byte slot from byte offset 12 through 84,
        // except 20, is copied as a string handle, which makes 18 string fields.
        var target = (nint)ship;
        var from = (nint)source;
        CopyStringHandle((ATL.CStringT*)(target + 12), (ATL.CStringT*)(from + 12));
        CopyStringHandle((ATL.CStringT*)(target + 16), (ATL.CStringT*)(from + 16));
        // CruiseID is copied as a plain value rather than through CopyStringHandle.
        ship->CruiseID = source->CruiseID;
        CopyStringHandle((ATL.CStringT*)(target + 24), (ATL.CStringT*)(from + 24));
        CopyStringHandle((ATL.CStringT*)(target + 28), (ATL.CStringT*)(from + 28));
        CopyStringHandle((ATL.CStringT*)(target + 32), (ATL.CStringT*)(from + 32));
        CopyStringHandle((ATL.CStringT*)(target + 36), (ATL.CStringT*)(from + 36));
        CopyStringHandle((ATL.CStringT*)(target + 40), (ATL.CStringT*)(from + 40));
        CopyStringHandle((ATL.CStringT*)(target + 44), (ATL.CStringT*)(from + 44));
        CopyStringHandle((ATL.CStringT*)(target + 48), (ATL.CStringT*)(from + 48));
        CopyStringHandle((ATL.CStringT*)(target + 52), (ATL.CStringT*)(from + 52));
        CopyStringHandle((ATL.CStringT*)(target + 56), (ATL.CStringT*)(from + 56));
        CopyStringHandle((ATL.CStringT*)(target + 60), (ATL.CStringT*)(from + 60));
        CopyStringHandle((ATL.CStringT*)(target + 64), (ATL.CStringT*)(from + 64));
        CopyStringHandle((ATL.CStringT*)(target + 68), (ATL.CStringT*)(from + 68));
        CopyStringHandle((ATL.CStringT*)(target + 72), (ATL.CStringT*)(from + 72));
        CopyStringHandle((ATL.CStringT*)(target + 76), (ATL.CStringT*)(from + 76));
        CopyStringHandle((ATL.CStringT*)(target + 80), (ATL.CStringT*)(from + 80));
        CopyStringHandle((ATL.CStringT*)(target + 84), (ATL.CStringT*)(from + 84));
        // Returning the target pointer lets assignments be chained the way a C++ assignment
        // operator allows.
        return ship;
    }

    internal static unsafe void AdminInfoSetCruiseLine(CAdminInfo* info, ATL.CStringT* sCruiseLine)
    {
        // Each of these setters stores the passed string through CopyStringHandle rather than
        // keeping the caller's pointer.
        CopyStringHandle(&info->Cruiseline, sCruiseLine);
    }

    internal static unsafe void AdminInfoSetCruiseName(CAdminInfo* info, ATL.CStringT* sCruiseName)
    {
        CopyStringHandle(&info->CruiseName, sCruiseName);
    }

    internal static unsafe void AdminInfoSetTransectNumber(CAdminInfo* info, ATL.CStringT* sTransectNumber)
    {
        CopyStringHandle(&info->TransectNumber, sTransectNumber);
    }

    internal static unsafe void AdminInfoSetNurse(CAdminInfo* info, int* bNurse)
    {
        // The flag setters copy the pointed-to int, so a caller can pass the address of a local
        // without it outliving the call.
        info->bNurse = *bNurse;
    }

    internal static unsafe void AdminInfoSetPA(CAdminInfo* info, int* bPA)
    {
        info->bPA = *bPA;
    }

    internal static unsafe void AdminInfoSetMD(CAdminInfo* info, int* bMD)
    {
        info->bMD = *bMD;
    }

    internal static unsafe void AdminInfoSetAmver(CAdminInfo* info, int* bAMVER)
    {
        info->bAMVER = *bAMVER;
    }

    internal static unsafe void AdminInfoSetJasrep(CAdminInfo* info, int* bJASREP)
    {
        info->bJASREP = *bJASREP;
    }

    internal static unsafe void AdminInfoSetMarep(CAdminInfo* info, int* bMAREP)
    {
        info->bMAREP = *bMAREP;
    }

    internal static unsafe void AppSetApplicationName(CAmverSeasApp* app, ATL.CStringT* sApplicationName)
    {
        CopyStringHandle(&app->ApplicationName, sApplicationName);
    }

    internal static unsafe void AppSetModuleVersion(CAmverSeasApp* app, ATL.CStringT* sModuleVersion)
    {
        CopyStringHandle(&app->moduleVersion, sModuleVersion);
    }

    internal static unsafe void AppSetTransmissionQueueDirectory(CAmverSeasApp* app, ATL.CStringT* sTransmissionQueueDirectory)
    {
        CopyStringHandle(&app->transmissionQueueDirectory, sTransmissionQueueDirectory);
    }

    internal static unsafe CTextMessageProvider* AppGetTextMessageProvider(CAmverSeasApp* app)
    {
        return app->pTextMessageProvider;
    }

    internal static unsafe CAdminDataProvider* AppGetAdminDataProvider(CAmverSeasApp* app)
    {
        return app->pAdminDataProvider;
    }

    internal static unsafe void AppSetClassName(CAmverSeasApp* app, ATL.CStringT* sClassName)
    {
        CopyStringHandle(&app->m_sClassName, sClassName);
    }

    internal static unsafe void AboutDlgDoDataExchange(CAboutDlg* dialog, CDataExchange* pDX)
    {
        // Each of the three control IDs is bound twice, first to an edit-control member and then
        // to a string member, so the same field is reachable both as a window and as text.
        DDX_Control(pDX, 1042, (CWnd*)&dialog->m_editLink);
        DDX_Text(pDX, 1042, &dialog->m_sHomePage);
        DDX_Control(pDX, 1497, (CWnd*)&dialog->m_editEmail);
        DDX_Text(pDX, 1497, &dialog->m_sZenritixMail);
        DDX_Control(pDX, 1498, (CWnd*)&dialog->m_editGmail);
        DDX_Text(pDX, 1498, &dialog->m_sGeneralMail);
    }

    internal static unsafe CObject* AmverSeasDocCreateObject()
    {
        // A fixed 504-byte block is allocated for the document, so this size must match the native
        // record layout.
        var memory = (CAmverSeasDoc*)@new(504u);
        // The flag turns true only after construction finishes; if the constructor throws, the
        // finally block frees the raw block so it does not leak.
        var constructed = false;
        CAmverSeasDoc* result;
        try
        {
            if (memory != null)
            {
                result = AmverSeasDocConstruct(memory);
            }
            else
            {
                // A failed allocation yields a null object rather than an exception from this
                // method.
                result = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&delete), memory);
            }
        }
        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* AmverSeasDocGetRuntimeClass()
    {
        return AmverSeasDocRuntimeClass();
    }

    internal static unsafe int AmverSeasDocOnNewDocument(CAmverSeasDoc* doc)
    {
        int result;
        // Any nonzero result from the base document is folded to 1, so callers see a strict 0 or
        // 1.
        if (DocumentOnNewDocument((CDocument*)doc) != 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    internal static unsafe void AmverSeasDocSetErrorText(CAmverSeasDoc* doc, ATL.CStringT* sErrorText)
    {
        CopyStringHandle(&doc->m_sErrorText, sErrorText);
    }

    internal static unsafe void AmverSeasDocSerialize(CAmverSeasDoc* doc, CArchive* ar)
    {
    }

    internal static unsafe void AmverSeasDocSetDirectory(CAmverSeasDoc* doc, ATL.CStringT* sDirectory)
    {
        CopyStringHandle(&doc->m_sDirectory, sDirectory);
    }

    internal static unsafe CObject* AmverSeasGpsDocCreateObject()
    {
        // The GPS document uses the same allocate-then-construct pattern as
        // AmverSeasDocCreateObject, with a 928-byte block.
        var memory = (CAmverSeasGpsDoc*)@new(928u);
        var constructed = false;
        CAmverSeasGpsDoc* result;
        try
        {
            if (memory != null)
            {
                result = AmverSeasGpsDocConstruct(memory);
            }
            else
            {
                result = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&delete), memory);
            }
        }
        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* AmverSeasGpsDocGetRuntimeClass()
    {
        return AmverSeasGpsDocRuntimeClass();
    }

    internal static unsafe int AmverSeasGpsDocComparePositions(CAmverSeasGpsDoc* doc)
    {
        // The result is 1 when the current position differs from the last known one and 0 when
        // they are equal.
        return CGpsData_NotEquals(&doc->CurrentPositionData, &doc->LastKnownPositionData) ? 1 : 0;
    }

    internal static unsafe int AmverSeasGpsDocOnNewDocument(CAmverSeasGpsDoc* doc)
    {
        int result;
        // New-document setup runs through the base document version first, so the base
        // initialisation always applies to GPS documents too.
        if (AmverSeasDocOnNewDocument((CAmverSeasDoc*)doc) != 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    internal static unsafe void AmverSeasGpsDocSerialize(CAmverSeasGpsDoc* doc, CArchive* ar)
    {
    }

    internal static unsafe CRuntimeClass* ApplicationExceptionGetRuntimeClass()
    {
        return ApplicationExceptionRuntimeClass();
    }

    internal static unsafe void ApplicationExceptionDestroy(CApplicationException* exception)
    {
        // Only the message string is released; the exception record itself is not freed here.
        DestroyStringHandle(&exception->m_Text);
    }

    internal static unsafe CCompress* CompressConstruct(CCompress* compress)
    {
        return compress;
    }

    internal static unsafe void CompressDestroy(CCompress* compress)
    {
    }

    internal static unsafe void CompressAddFileToZip(CCompress* compress, Package zip, string fileToAdd)
    {
        // Spaces become underscores and only the file name is kept, so every file lands at the
        // package root; for example, a path ending in my file.txt becomes the part /my_file.txt.
        // Two files with the same name in different folders map to the same part URI, and
        // Package.CreatePart throws for a part that already exists.
        var text = fileToAdd.Replace(" ", "_");
        var uri = new Uri("/" + Path.GetFileName(text), UriKind.Relative);
        var contentType = "application/zip";
        var packagePart = zip.CreatePart(uri, contentType, CompressionOption.Normal);
        // The original path, with its spaces, is still used to read the bytes; only the part name
        // is altered.
        var array = File.ReadAllBytes(fileToAdd);
        packagePart.GetStream().Write(array, 0, array.Length);
    }

    internal static unsafe void CompressAddFile(
        CCompress* compress,
        Package zip,
        string zipPath,
        string fileFullPath,
        CCompress.BackupType bcktyp)
    {
        // The package is closed at the end only when this method opened it, so a caller that
        // passes an open package keeps ownership and must close it.
        var closeWhenDone = true;
        var openedHere = false;
        if (zip == null)
        {
            zip = Package.Open(zipPath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            openedHere = true;
        }
        try
        {
            // Empty files are skipped entirely, and their attributes are left untouched.
            if (new FileInfo(fileFullPath).Length != 0)
            {
                if (bcktyp == CCompress.BackupType.BackupIncremental)
                {
                    _ = File.GetAttributes(fileFullPath);
                    // Incremental backups take only files whose Archive attribute is set, meaning
                    // they have not been marked as backed up.
                    if ((byte)((File.GetAttributes(fileFullPath) & FileAttributes.Archive) == FileAttributes.Archive ? 1 : 0) != 0)
                    {
                        CompressAddFileToZip(compress, zip, fileFullPath);
                    }
                }
                else
                {
                    CompressAddFileToZip(compress, zip, fileFullPath);
                }
                // Resetting the attributes to Normal clears the Archive bit, so the next
                // incremental run skips this file until it changes again; it also clears any other
                // attributes such as ReadOnly or Hidden.
                File.SetAttributes(fileFullPath, FileAttributes.Normal);
            }
        }
        finally
        {
            if (openedHere == closeWhenDone)
            {
                zip.Close();
            }
        }
    }

    internal static unsafe void CompressDirectory(
        CCompress* compress,
        string zipPath,
        string sourceDirectory)
    {
        // FileMode.Create replaces any existing package at zipPath, so the archive holds only this
        // directory's current contents.
        var package = Package.Open(zipPath, FileMode.Create);
        try
        {
            // Files from all subdirectories are included, so nested structure is carried into the
            // part names.
            var files = Directory.GetFiles(sourceDirectory, "*.*", SearchOption.AllDirectories);
            var i = 0;
            if (i < files.Length)
            {
                do
                {
                    var text = files[i];
                    // Replacing a space with an underscore keeps the string length, so cutting at
                    // sourceDirectory.Length still removes exactly the source prefix and leaves
                    // the relative path.
                    var uri = new Uri(text.Replace(" ", "_").Substring(sourceDirectory.Length), UriKind.Relative);
                    // Parts here use maximum compression, unlike the normal compression used by
                    // CompressAddFileToZip.
                    var part = package.CreatePart(PackUriHelper.CreatePartUri(uri), "application/zip", CompressionOption.Maximum);
                    var array = File.ReadAllBytes(text);
                    part.GetStream().Write(array, 0, array.Length);
                    i++;
                }
                while (i < files.Length);
            }
        }
        finally
        {
            package.Close();
        }
    }

    internal static unsafe int BrowseCallbackProc(HWND__* hwnd, uint uMsg, int lParam, int lpData)
    {
        // Only message 1 is handled; every other message returns 0 with no effect.
        if (uMsg == 1U)
        {
            // The path string is read from 12 bytes past the address passed as lpData, so the
            // caller must pass an object whose string field sits at that offset.
            var path = (void*)(lpData + 12);
            if (!IsStringEmpty(path))
            {
                var text = GetString(path);
                // A non-empty path is sent back to the dialog window as message 1126 with wParam
                // 1, together with the path text.
                SendMessageA((int)hwnd, 1126U, 1U, text);
            }
        }
        return 0;
    }

    internal static unsafe std.ios_base* Dec(std.ios_base* _Iosbase)
    {
        // The values 512 and 3584 are passed as a flag and a mask, and the same stream is returned
        // so the call can be chained in a stream expression.
        IosSetFlags(_Iosbase, 512, 3584);
        return _Iosbase;
    }

    internal static unsafe void RegisterExitHandler()
    {
        // DestroyAppStrings is registered to run when the process exits, so the strings it
        // releases must stay alive until then.
        _atexit_m((delegate*<void>)(&DestroyAppStrings));
    }

    internal static unsafe int StringCompareN(sbyte* szLeft, sbyte* szRight, uint nCount)
    {
        return strncmp(szLeft, szRight, nCount);
    }

    internal static unsafe int StringCompareNoCaseN(sbyte* szLeft, sbyte* szRight, uint nCount)
    {
        return _strnicmp(szLeft, szRight, nCount);
    }

    internal static unsafe sbyte* StringToLower(sbyte* sz, int nSize)
    {
        // Return codes 0 and 80 give the lowered string back; the other known codes raise an
        // exception through the MFC throw helpers.
        switch (_strlwr_s(sz, (uint)nSize))
        {
            case 0:
            case 80:
                return sz;
            case 12:
                // Code 12 goes to the memory exception helper before the invalid-argument one.
                AfxThrowMemoryException();
                AfxThrowInvalidArgException();
                return sz;
            case 22:
            case 34:
                AfxThrowInvalidArgException();
                return sz;
            default:
                AfxThrowInvalidArgException();
                return null;
        }
    }

    internal static unsafe void RegExpDestroy(ATL.CAtlRegExp* regExp)
    {
        // The buffer is freed but the pointer is left as it was, so the object must not be used
        // again after this call.
        var instructions = (uint)regExp->m_pInstructions;
        if (instructions != 0)
        {
            free((void*)instructions);
        }
    }

    internal static unsafe CHelper* HelperConstruct(CHelper* helper)
    {
        return helper;
    }

    internal static unsafe void HelperDestroy(CHelper* helper)
    {
    }

    internal static unsafe double PositiveModulo(double* y, double* x)
    {
        if (*y >= 0.0)
        {
            // The result lies in [0, x) for positive x. For example, y = -1 and x = 360 gives -1 - (-1)
            // * 360 = 359; an exact multiple, such as -360, gives 0.
            return *y - (int)(*y / *x) * *x;
        }
        // For negative y, Math.Floor rounds toward minus infinity, which keeps the result
        // non-negative; for y >= 0 the int cast truncates, which is the same as floor, for example
        // y = 725 and x = 360 gives 725 - 2 * 360 = 5.
        return *y - Math.Floor(*y / *x) * *x;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsValidCruiseLine(string sCruiseLine)
    {
        // Exactly two ASCII letters of either case followed by two digits match, for example AB12
        // or ab12; A1B2 and ABC12 do not. A null argument makes IsMatch throw.
        var regex = new Regex("^[a-zA-Z][a-zA-Z][0-9][0-9]$");
        var result = false;
        if (regex.IsMatch(sCruiseLine))
        {
            result = true;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsValidIpAddress(string sIpAddress)
    {
        var regex = new Regex(
            "^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$");
        var result = false;
        if (regex.IsMatch(sIpAddress))
        {
            result = true;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsValidMacAddress(string sMacAddress)
    {
        // Only uppercase hex digits are accepted, and colons and hyphens may be mixed between the
        // six pairs; 00:1A-2B:3C:4D:5E passes, while the same text with lowercase letters fails.
        var regex = new Regex("^([0-9A-F]{2}[:-]){5}([0-9A-F]{2})$");
        var result = false;
        if (regex.IsMatch(sMacAddress))
        {
            result = true;
        }
        return result;
    }

    internal static unsafe int GetProcessCount(ATL.CStringT* processName)
    {
        // The native string is copied into a managed string and the number of running processes
        // with that name is returned, 0 when none are running.
        return Process.GetProcessesByName(new string(GetString((ATL.CSimpleStringT*)processName))).Length;
    }

    internal static unsafe double RhumbLineBearing(
        double* dLatitude1,
        double* dLongitude1,
        double* dLatitude2,
        double* dLongitude2)
    {
        // Degrees become radians by multiplying by pi/180; longitudes are also negated, so in the
        // maths that follows west counts as positive.
        var latitude1 = *dLatitude1 * 0.017453292519943295;
        var latitude2 = *dLatitude2 * 0.017453292519943295;
        var longitude1 = *dLongitude1 * -0.017453292519943295;
        var longitude2 = *dLongitude2 * -0.017453292519943295;
        // Both longitude differences are brought into the range 0 to 2 pi, one measured westward
        // and one eastward, so the smaller of them picks the shorter way round the globe.
        var westDelta = longitude2 - longitude1;
        double west;
        if (westDelta >= 0.0)
        {
            west = westDelta - (int)(westDelta / 6.283185307179586) * 6.283185307179586;
        }
        else
        {
            west = (1 - (int)(westDelta / 6.283185307179586)) * 6.283185307179586 + westDelta;
        }
        var eastDelta = longitude1 - longitude2;
        double east;
        if (eastDelta >= 0.0)
        {
            east = eastDelta - (int)(eastDelta / 6.283185307179586) * 6.283185307179586;
        }
        else
        {
            east = (1 - (int)(eastDelta / 6.283185307179586)) * 6.283185307179586 + eastDelta;
        }
        // This is the difference of the two latitudes on a Mercator projection, ln(tan(lat/2 +
        // pi/4)), which is what keeps a rhumb line straight.
        var stretch = Math.Log(Math.Tan(latitude2 * 0.5 + 0.7853981633974483) / Math.Tan(latitude1 * 0.5 + 0.7853981633974483));
        double course;
        // Example: from 0,0 to 0,10 the westward difference is 2 pi - 0.1745 and the eastward one
        // 0.1745, so the else branch runs atan2(0.1745, 0) = pi/2, giving 90 degrees, due east.
        if (west < east)
        {
            var angle = Math.Atan2(-west, stretch);
            if (angle >= 0.0)
            {
                course = angle - (int)(angle / 6.283185307179586) * 6.283185307179586;
            }
            else
            {
                course = (1 - (int)(angle / 6.283185307179586)) * 6.283185307179586 + angle;
            }
        }
        else
        {
            var angle = Math.Atan2(east, stretch);
            if (angle >= 0.0)
            {
                course = angle - (int)(angle / 6.283185307179586) * 6.283185307179586;
            }
            else
            {
                course = (1 - (int)(angle / 6.283185307179586)) * 6.283185307179586 + angle;
            }
        }
        // The course is in 0 to 2 pi and is returned in degrees, 0 to just under 360.
        return course * 180.0 / Math.PI;
    }

    internal static unsafe double GreatCircleCourse(double* dLatitude1, double* dLongitude1, double* dLatitude2, double* dLongitude2)
    {
        var latitude1 = *dLatitude1 * 0.017453292519943295;
        var latitude2 = *dLatitude2 * 0.017453292519943295;
        var longitude1 = *dLongitude1 * -0.017453292519943295;
        var longitude2 = *dLongitude2 * -0.017453292519943295;
        var cosLatitude1 = Math.Cos(latitude1);
        // At a pole the usual formula is undefined, so a start at the north pole returns 180
        // degrees and one at the south pole returns 0.
        if (cosLatitude1 < 1E-15)
        {
            var pole = latitude1 <= 0.0 ? 0.0 : Math.PI;
            return pole * 180.0 / Math.PI;
        }
        // With the negated longitudes this difference equals the eastward change in the original
        // degrees, so eastward travel gives a positive sine.
        var delta = longitude1 - longitude2;
        var cosLatitude2 = Math.Cos(latitude2);
        // Example: from 0,0 to 10,0 the difference is 0, so atan2(0, sin(10 degrees)) = 0 and the
        // course is 0 degrees, due north.
        var angle = Math.Atan2(Math.Sin(delta) * cosLatitude2, Math.Sin(latitude2) * cosLatitude1 - Math.Sin(latitude1) * cosLatitude2 * Math.Cos(delta));
        double course;
        if (angle >= 0.0)
        {
            course = angle - (int)(angle / 6.283185307179586) * 6.283185307179586;
        }
        else
        {
            course = (1 - (int)(angle / 6.283185307179586)) * 6.283185307179586 + angle;
        }
        return course * 180.0 / Math.PI;
    }

    internal static double CalculateBearing(double lat1, double lon1, double lat2, double lon2)
    {
        lat1 *= 0.017453292519943295;
        lat2 *= 0.017453292519943295;
        // Unlike the two methods above, longitudes keep their sign, with east positive.
        var delta = lon2 * 0.017453292519943295 - lon1 * 0.017453292519943295;
        var cosLat2 = Math.Cos(lat2);
        var y = Math.Sin(delta) * cosLat2;
        double bearing;
        // A zero east-west term covers the same meridian and the opposite one; the result is then
        // 0 if the target lies further north and 180 otherwise, including identical points.
        if (y == 0.0)
        {
            bearing = lat2 > lat1 ? 0.0 : 180.0;
        }
        else
        {
            // Example: from 0,0 to 0,90 gives atan2(1, 0) = 90 degrees; negative angles are lifted
            // by 360 so the bearing is in 0 to under 360.
            bearing = Math.Atan2(y, Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * cosLat2 * Math.Cos(delta)) * 57.29577951308232;
            if (bearing < 0.0)
            {
                bearing += 360.0;
            }
        }
        return bearing;
    }

    internal static double CalculateDistance(double lat1, double lon1, double lat2, double lon2, sbyte unit)
    {
        lat1 *= 0.017453292519943295;
        lat2 *= 0.017453292519943295;
        // This is the spherical law of cosines on a 6378.137 km radius, giving kilometres. The
        // acos argument is kept within 1, which rounding can pass for identical points.
        var distance = Math.Acos(Math.Min(1.0, Math.Cos(lon2 * 0.017453292519943295 - lon1 * 0.017453292519943295) *
                                 (Math.Cos(lat1) * Math.Cos(lat2)) + Math.Sin(lat1) * Math.Sin(lat2))) * 6378.137;
        // A NaN result is reported as -1, which callers can test for as an invalid distance.
        if (_isnan(distance) != 0)
        {
            distance = -1.0;
        }
        else if (unit == 77)
        {
            distance *= 0.621371192;
        }
        else if (unit == 78)
        {
            distance *= 0.539956803;
        }
        return distance;
    }

    internal static unsafe void CalculateDestination(
        double lat1,
        double lon1,
        double speed,
        double bearing,
        double time,
        double* lat2,
        double* lon2)
    {
        // Speed times time is divided by the earth radius in metres, so the product must be a
        // distance in metres; the result is the angular distance in radians.
        var angularDistance = speed * time / 6.378137E+06;
        var latitude = lat1 * Math.PI / 180.0;
        var course = bearing * Math.PI / 180.0;
        var cosLatitude = Math.Cos(latitude);
        var sinDistance = Math.Sin(angularDistance);
        var sinLatitude = Math.Sin(latitude);
        var cosDistance = Math.Cos(angularDistance);
        var newLatitude = Math.Asin(Math.Cos(course) * (sinDistance * cosLatitude) + cosDistance * sinLatitude);
        *lon2 = (Math.Atan2(Math.Sin(course) * sinDistance * cosLatitude, cosDistance - Math.Sin(newLatitude) * sinLatitude) + lon1 * Math.PI / 180.0) * 180.0 / Math.PI;
        *lat2 = newLatitude * 180.0 / Math.PI;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFileLocked(FileInfo file)
    {
        FileStream fileStream = null;
        var result = false;
        try
        {
            // Opening with FileShare.None succeeds only when no other handle has the file open;
            // the stream is closed again at once.
            fileStream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
        }
        catch (IOException)
        {
            // Any IOException counts as locked, which includes a file that does not exist; other
            // exceptions, such as missing permission, pass to the caller.
            result = true;
        }
        finally
        {
            fileStream?.Close();
        }
        return result;
    }

    internal static void DirectoryCopy(string sourceDirName, string destDirName, [MarshalAs(UnmanagedType.U1)] bool copySubDirs)
    {
        var directoryInfo = new DirectoryInfo(sourceDirName);
        if (!directoryInfo.Exists)
        {
            throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
        }
        // Subdirectories are listed before the destination is created, so when the destination is
        // a direct child of the source the new folder is not copied into itself.
        var directories = directoryInfo.GetDirectories();
        if (!Directory.Exists(destDirName))
        {
            Directory.CreateDirectory(destDirName);
        }
        var files = directoryInfo.GetFiles();
        var i = 0;
        if (i < files.Length)
        {
            do
            {
                var fileInfo = files[i];
                var destFileName = Path.Combine(destDirName, fileInfo.Name);
                // Overwrite is off, so an existing file of the same name in the destination makes
                // CopyTo throw and stops the copy partway.
                fileInfo.CopyTo(destFileName, false);
                i++;
            } while (i < files.Length);
        }
        if (!copySubDirs)
        {
            return;
        }
        var j = 0;
        if (j >= directories.Length)
        {
            return;
        }
        do
        {
            var subDirectory = directories[j];
            var subDestDirName = Path.Combine(destDirName, subDirectory.Name);
            // Each subdirectory is copied by a recursive call with the same flag, so the whole
            // tree below the source is copied.
            DirectoryCopy(subDirectory.FullName, subDestDirName, copySubDirs);
            j++;
        } while (j < directories.Length);
    }

    internal static unsafe double CalculateDropInterval(int* iShipSpeed, float* fDistanceBetweenDrops)
    {
        double result;
        var speed = *iShipSpeed;
        // A speed of zero or less returns 0 instead of dividing by zero.
        if (speed <= 0)
        {
            result = 0.0;
        }
        else
        {
            // Speed is multiplied by 1.852 to turn knots into km/h, so a distance in kilometres
            // gives hours; for example, 18.52 km at 10 knots gives 1.0.
            result = *fDistanceBetweenDrops / (speed * 1.852);
        }
        return result;
    }

    internal static unsafe void FreeMatchBuffer(ATL.MatchBuffer* buffer)
    {
        free((void*)buffer->m_pData);
        // The pointer is cleared after freeing, so a second call frees a null pointer, which free
        // ignores.
        buffer->m_pData = 0;
    }

    internal static unsafe void FreeMatchGroups(ATL.MatchGroupArray* groups)
    {
        free((void*)groups->m_pData);
        groups->m_pData = 0;
    }

    internal static unsafe void RegExpReset(ATL.CAtlRegExp* regExp)
    {
        // Unlike RegExpDestroy, this also clears the pointer and every counter, so the object can
        // be used again; case sensitivity returns to on.
        var instructions = (uint)regExp->m_pInstructions;
        if (instructions != 0)
        {
            free((void*)instructions);
            regExp->m_pInstructions = 0;
        }
        regExp->m_nInstructionCount = 0;
        regExp->m_nInstructionCapacity = 0;
        regExp->m_nRequiredMemory = 0;
        regExp->m_bCaseSensitive = 1;
        regExp->m_nGroupCount = 0;
        regExp->m_LastError = 0;
    }

    internal static unsafe ATL.CAtlRegExp.INSTRUCTION* RegExpGetInstruction(ATL.CAtlRegExp* regExp, uint nIndex)
    {
        // An index at or beyond the instruction count goes to AtlThrow with an invalid-argument HRESULT
        // and does not return a pointer past the buffer.
        if (nIndex >= (uint)regExp->m_nInstructionCount)
        {
            AtlThrow(-2147024809);
        }
        // Each instruction takes 8 bytes, so element n starts at n * 8 past the base address held
        // in m_pInstructions.
        return (ATL.CAtlRegExp.INSTRUCTION*)((int)(nIndex * 8u) + regExp->m_pInstructions);
    }

    internal static unsafe int MatchContextReserve(ATL.CAtlREMatchContext* context, uint n)
    {
        // Group storage is reserved through MatchContextAllocateGroups, and its result is returned
        // unchanged.
        return MatchContextAllocateGroups(context, n);
    }

    internal static unsafe ATL.CAtlREMatchContext.MatchGroup* GetMatchGroups(ATL.MatchGroupArray* groups)
    {
        return (ATL.CAtlREMatchContext.MatchGroup*)groups->m_pData;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PointerArraySetSize(ATL.PointerArray* array, uint nNewSize, int nGrowBy)
    {
        // A growth step of -1 means keep the current step; any other value replaces it before
        // resizing.
        if (nGrowBy != -1)
        {
            array->m_nGrowBy = nGrowBy;
        }
        if (nNewSize == 0u)
        {
            // A new size of zero frees the buffer and resets both counts, so the array returns to
            // its empty state.
            var data = (uint)array->m_pData;
            if (data != 0)
            {
                free((void*)data);
                array->m_pData = 0;
            }
            array->m_nSize = 0;
            array->m_nMaxSize = 0;
        }
        else if (nNewSize <= (uint)array->m_nMaxSize)
        {
            var oldSize = (uint)array->m_nSize;
            // Slots between the old size and the new size go through CallConstructors, so entries that come
            // into use do not expose whatever they held earlier. Shrinking only lowers m_nSize and
            // keeps the capacity.
            if (nNewSize > oldSize)
            {
                CallConstructors((void**)((int)(oldSize * 4u) + array->m_pData), nNewSize - oldSize);
            }
            array->m_nSize = (int)nNewSize;
        }
        else
        {
            // When the request exceeds capacity the buffer is enlarged first; if that fails, false
            // is returned and the size stays as it was, though a new growth step may already have
            // been stored.
            if (!PointerArrayGrowBuffer(array, nNewSize))
            {
                return false;
            }
            var oldSize = (uint)array->m_nSize;
            // Elements are 4 bytes wide, so new slots start at oldSize * 4 past the base address.
            CallConstructors((void**)((int)(oldSize * 4u) + array->m_pData), nNewSize - oldSize);
            array->m_nSize = (int)nNewSize;
        }
        return true;
    }

    internal static unsafe void PointerArrayDestroy(ATL.PointerArray* array)
    {
        var data = (uint)array->m_pData;
        if (data != 0)
        {
            free((void*)data);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool InstructionArraySetSize(ATL.InstructionArray* array, uint nNewSize, int nGrowBy)
    {
        if (nGrowBy != -1)
        {
            array->m_nGrowBy = nGrowBy;
        }
        // This follows the same rules as PointerArraySetSize, with 8-byte elements that are grown
        // through IncreaseWideSafeArray and prepared through CallConstructors.
        if (nNewSize == 0u)
        {
            var data = (uint)array->m_pData;
            if (data != 0)
            {
                free((void*)data);
                array->m_pData = 0;
            }
            array->m_nSize = 0;
            array->m_nMaxSize = 0;
        }
        else if (nNewSize <= (uint)array->m_nMaxSize)
        {
            var oldSize = (uint)array->m_nSize;
            if (nNewSize > oldSize)
            {
                CallConstructors((ATL.CAtlRegExp.INSTRUCTION*)((int)(oldSize * 8u) + array->m_pData), nNewSize - oldSize);
            }
            array->m_nSize = (int)nNewSize;
        }
        else
        {
            if (!IncreaseWideSafeArray((ATL.WIDE_SAFE_ARRAY*)array, nNewSize))
            {
                return false;
            }
            var oldSize = (uint)array->m_nSize;
            CallConstructors((ATL.CAtlRegExp.INSTRUCTION*)((int)(oldSize * 8u) + array->m_pData), nNewSize - oldSize);
            array->m_nSize = (int)nNewSize;
        }
        return true;
    }

    internal static unsafe ATL.CAtlRegExp.INSTRUCTION* InstructionArrayGetAt(ATL.InstructionArray* array, uint iElement)
    {
        // The index is checked against the used size, not the capacity, so slots reserved but not
        // yet in use cannot be read.
        if (iElement >= (uint)array->m_nSize)
        {
            AtlThrow(-2147024809);
        }
        // Each instruction is 8 bytes, so element n starts at n * 8 past the base address.
        return (ATL.CAtlRegExp.INSTRUCTION*)((int)(iElement * 8u) + array->m_pData);
    }

    internal static unsafe void InstructionArrayDestroy(ATL.InstructionArray* array)
    {
        var data = (uint)array->m_pData;
        if (data != 0)
        {
            free((void*)data);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PointerArrayGrowBuffer(ATL.PointerArray* array, uint nNewSize)
    {
        var maxSize = (uint)array->m_nMaxSize;
        // When the requested size already fits, nothing changes and true is returned.
        if (nNewSize > maxSize)
        {
            if (array->m_pData == 0)
            {
                // An empty array gets the larger of its growth step and the requested size,
                // zero-filled by calloc; for example, growth step 16 with a request for 5
                // allocates 16 slots.
                var growBy = (uint)array->m_nGrowBy;
                uint allocSize;
                if (growBy > nNewSize)
                {
                    allocSize = growBy;
                }
                else
                {
                    allocSize = nNewSize;
                }
                var buffer = calloc(allocSize, 4u);
                // The pointer is stored before the null check, so a failed allocation leaves the
                // array with no buffer and its old capacity.
                array->m_pData = (int)buffer;
                if (buffer == null)
                {
                    return false;
                }
                array->m_nMaxSize = (int)allocSize;
            }
            else
            {
                var growBy = (uint)array->m_nGrowBy;
                if (growBy == 0)
                {
                    // With no fixed growth step, the array grows by one eighth of its used size,
                    // kept between 4 and 1024; for example, size 100 gives 12 and size 20 gives 4.
                    var eighth = (uint)array->m_nSize >> 3;
                    uint step;
                    if (eighth < 4u)
                    {
                        step = 4u;
                    }
                    else
                    {
                        int limited;
                        if (eighth > 1024u)
                        {
                            limited = 1024;
                        }
                        else
                        {
                            limited = (int)eighth;
                        }
                        step = (uint)limited;
                    }
                    growBy = step;
                }
                var grownSize = growBy + maxSize;
                uint newMaxSize;
                // The new capacity is the larger of the grown size and the request; for example,
                // capacity 100, step 12 and a request for 101 give 112.
                if (nNewSize < grownSize)
                {
                    newMaxSize = grownSize;
                }
                else
                {
                    newMaxSize = nNewSize;
                }
                // The old buffer is freed only after the new one is allocated and filled, so a
                // failed allocation leaves the existing data intact.
                var newData = (void**)calloc(newMaxSize, 4u);
                if (newData == null)
                {
                    return false;
                }
                // The existing entries are copied with m_nSize as the count; slots past that stay
                // zero from calloc.
                CopyMemory(newData, (void**)array->m_pData, (uint)array->m_nSize);
                free((void*)array->m_pData);
                array->m_pData = (int)newData;
                array->m_nMaxSize = (int)newMaxSize;
            }
        }
        return true;
    }
}
