internal partial class Module1 {
    /// <summary>
    /// Opens an IPv4 stream socket through Winsock (address family 2, type 1, protocol 0). The
    /// handle goes into the word at offset 4 before it is checked, so after a failure that field
    /// already holds the invalid value all-ones that CloseSocket tests for, and the exception is
    /// thrown.
    /// </summary>
    internal static unsafe void CreateSocket(CWSocket* socketObject) {
        int* allocated, referenceCount;
        uint handle = socket(2, 1, 0);
        *(int*)((nint)socketObject + 4) = (int)handle;
        if (handle == uint.MaxValue) {
            ThrowSocketException(0);
        }
        // Allocates a 4-byte counter that starts at 1 and stores its address at offset 8. If the
        // allocation returns null, the field is set to null and no exception is raised here.
        allocated = (int*)@new(4u);
        if (allocated != null) {
            *allocated = 1;
            referenceCount = allocated;
        } else {
            referenceCount = null;
        }
        *(int*)((nint)socketObject + 8) = (int)referenceCount;
    }
    /// <summary>
    /// Closes only when offset 4 holds a real handle. It then resets that field to -1 and clears
    /// the word at offset 12, so a second call does nothing.
    /// </summary>
    internal static unsafe void CloseSocket(CWSocket* socketObject) {
        uint handle = (uint)(*(int*)((nint)socketObject + 4));
        if (handle != uint.MaxValue) {
            closesocket(handle);
            *(int*)((nint)socketObject + 4) = -1;
            *(int*)((nint)socketObject + 12) = 0;
        }
    }
    internal static unsafe void ReleaseClient(CWSocketClient* client) {
        DestroySocket((CWSocket*)client);
    }
    internal static unsafe CRuntimeClass* GetSocketBaseClass() {
        return ObjectRuntimeClass();
    }
    internal static unsafe void DisposeFailure(CWSocketException* exception) {
    }
    internal static unsafe void SetCourseText(CCourse* course, CString* sValue) {
        CopyStringHandle((CString*)((nint)course + 12), sValue);
    }
    internal static unsafe int GetCourseValid(CCourse* course) {
        return *(int*)((nint)course + 16);
    }
    /// <summary>
    /// The flag is passed by pointer and read through it, so the argument must point to a readable
    /// int. The same holds for every Set…Valid method below.
    /// </summary>
    internal static unsafe void SetCourseValid(CCourse* course, int* bValid) {
        *(int*)((nint)course + 16) = *bValid;
    }
    /// <summary>
    /// Copies every part of a GPS record field by field: the position block at 12 (latitude at +12,
    /// longitude at +40, an int at +68), the speed block at 84, the course block at 108, the date
    /// at 128, the time at 156, then an int at 184, a string at 188 and an int at 192. Copying a
    /// record onto itself is skipped entirely, and each sub-block also checks for self-copy before
    /// copying its own fields.
    /// </summary>
    internal static unsafe CGpsData* CopyGpsData(CGpsData* target, CGpsData* other) {
        if (target != other) {
            CGpsPosition* sourcePosition = (CGpsPosition*)((nint)other + 12);
            CGpsPosition* targetPosition = (CGpsPosition*)((nint)target + 12);
            if (targetPosition != sourcePosition) {
                CopyLatitude((CGpsLatitude*)((nint)targetPosition + 12), (CGpsLatitude*)((nint)sourcePosition + 12));
                CopyLongitude((CGpsLongitude*)((nint)targetPosition + 40), (CGpsLongitude*)((nint)sourcePosition + 40));
                *(int*)((nint)targetPosition + 68) = *(int*)((nint)sourcePosition + 68);
            }
            CSpeed* sourceSpeed = (CSpeed*)((nint)other + 84);
            CSpeed* targetSpeed = (CSpeed*)((nint)target + 84);
            if (targetSpeed != sourceSpeed) {
                CopyStringHandle((CString*)((nint)targetSpeed + 12), (CString*)((nint)sourceSpeed + 12));
                CopyStringHandle((CString*)((nint)targetSpeed + 16), (CString*)((nint)sourceSpeed + 16));
                *(int*)((nint)targetSpeed + 20) = *(int*)((nint)sourceSpeed + 20);
            }
            CCourse* sourceCourse = (CCourse*)((nint)other + 108);
            CCourse* targetCourse = (CCourse*)((nint)target + 108);
            if (targetCourse != sourceCourse) {
                CopyStringHandle((CString*)((nint)targetCourse + 12), (CString*)((nint)sourceCourse + 12));
                *(int*)((nint)targetCourse + 16) = *(int*)((nint)sourceCourse + 16);
            }
            // CopyDate and CopyTime do their own self-copy check, so no guard is needed around
            // these calls.
            CopyDate((CGpsDate*)((nint)target + 128), (CGpsDate*)((nint)other + 128));
            CopyTime((CGpsTime*)((nint)target + 156), (CGpsTime*)((nint)other + 156));
            *(int*)((nint)target + 184) = *(int*)((nint)other + 184);
            CopyStringHandle((CString*)((nint)target + 188), (CString*)((nint)other + 188));
            *(int*)((nint)target + 192) = *(int*)((nint)other + 192);
        }
        return target;
    }
    internal static unsafe void SetDay(CGpsDate* date, CString* sDD) {
        CopyStringHandle((CString*)((nint)date + 12), sDD);
    }
    internal static unsafe void SetMonth(CGpsDate* date, CString* sMM) {
        CopyStringHandle((CString*)((nint)date + 16), sMM);
    }
    internal static unsafe void SetYear(CGpsDate* date, CString* sYY) {
        CopyStringHandle((CString*)((nint)date + 20), sYY);
    }
    internal static unsafe void SetDateValid(CGpsDate* date, int* bValid) {
        *(int*)((nint)date + 24) = *bValid;
    }
    /// <summary>
    /// The three string fields at 12, 16 and 20 are copied through CopyStringHandle rather than as
    /// raw words. The int flag at 24 is copied directly. Latitude, longitude and time below use the
    /// same layout.
    /// </summary>
    internal static unsafe CGpsDate* CopyDate(CGpsDate* date, CGpsDate* other) {
        if (date != other) {
            CopyStringHandle((CString*)((nint)date + 12), (CString*)((nint)other + 12));
            CopyStringHandle((CString*)((nint)date + 16), (CString*)((nint)other + 16));
            CopyStringHandle((CString*)((nint)date + 20), (CString*)((nint)other + 20));
            *(int*)((nint)date + 24) = *(int*)((nint)other + 24);
        }
        return date;
    }
    internal static unsafe void SetLatitudeDegrees(CGpsLatitude* latitude, CString* sDD) {
        CopyStringHandle((CString*)((nint)latitude + 12), sDD);
    }
    internal static unsafe void SetLatitudeMinutes(CGpsLatitude* latitude, CString* sMM) {
        CopyStringHandle((CString*)((nint)latitude + 16), sMM);
    }
    internal static unsafe void SetLatitudeCardinal(CGpsLatitude* latitude, CString* sCardinalPoint) {
        CopyStringHandle((CString*)((nint)latitude + 20), sCardinalPoint);
    }
    internal static unsafe void SetLatitudeValid(CGpsLatitude* latitude, int* bValid) {
        *(int*)((nint)latitude + 24) = *bValid;
    }
    internal static unsafe CGpsLatitude* CopyLatitude(CGpsLatitude* latitude, CGpsLatitude* other) {
        if (latitude != other) {
            CopyStringHandle((CString*)((nint)latitude + 12), (CString*)((nint)other + 12));
            CopyStringHandle((CString*)((nint)latitude + 16), (CString*)((nint)other + 16));
            CopyStringHandle((CString*)((nint)latitude + 20), (CString*)((nint)other + 20));
            *(int*)((nint)latitude + 24) = *(int*)((nint)other + 24);
        }
        return latitude;
    }
    internal static unsafe void SetLongitudeDegrees(CGpsLongitude* longitude, CString* sDDD) {
        CopyStringHandle((CString*)((nint)longitude + 12), sDDD);
    }
    internal static unsafe void SetLongitudeMinutes(CGpsLongitude* longitude, CString* sMM) {
        CopyStringHandle((CString*)((nint)longitude + 16), sMM);
    }
    internal static unsafe void SetLongitudeCardinal(CGpsLongitude* longitude, CString* sCardinalPoint) {
        CopyStringHandle((CString*)((nint)longitude + 20), sCardinalPoint);
    }
    internal static unsafe int GetLongitudeValid(CGpsLongitude* longitude) {
        return *(int*)((nint)longitude + 24);
    }
    internal static unsafe void SetLongitudeValid(CGpsLongitude* longitude, int* bValid) {
        *(int*)((nint)longitude + 24) = *bValid;
    }
    internal static unsafe CGpsLongitude* CopyLongitude(CGpsLongitude* longitude, CGpsLongitude* other) {
        if (longitude != other) {
            CopyStringHandle((CString*)((nint)longitude + 12), (CString*)((nint)other + 12));
            CopyStringHandle((CString*)((nint)longitude + 16), (CString*)((nint)other + 16));
            CopyStringHandle((CString*)((nint)longitude + 20), (CString*)((nint)other + 20));
            *(int*)((nint)longitude + 24) = *(int*)((nint)other + 24);
        }
        return longitude;
    }
    internal static unsafe void SetTimeHours(CGpsTime* time, CString* sHH) {
        CopyStringHandle((CString*)((nint)time + 12), sHH);
    }
    internal static unsafe void SetTimeMinutes(CGpsTime* time, CString* sMM) {
        CopyStringHandle((CString*)((nint)time + 16), sMM);
    }
    internal static unsafe void SetTimeSeconds(CGpsTime* time, CString* sSS) {
        CopyStringHandle((CString*)((nint)time + 20), sSS);
    }
    internal static unsafe void SetTimeValid(CGpsTime* time, int* bValid) {
        *(int*)((nint)time + 24) = *bValid;
    }
    internal static unsafe CGpsTime* CopyTime(CGpsTime* time, CGpsTime* other) {
        if (time != other) {
            CopyStringHandle((CString*)((nint)time + 12), (CString*)((nint)other + 12));
            CopyStringHandle((CString*)((nint)time + 16), (CString*)((nint)other + 16));
            CopyStringHandle((CString*)((nint)time + 20), (CString*)((nint)other + 20));
            *(int*)((nint)time + 24) = *(int*)((nint)other + 24);
        }
        return time;
    }
    internal static unsafe void SetSpeedValue(CSpeed* speed, CString* sValue) {
        CopyStringHandle((CString*)((nint)speed + 12), sValue);
    }
    internal static unsafe void SetSpeedUnit(CSpeed* speed, CString* sUnitOfMeasurement) {
        CopyStringHandle((CString*)((nint)speed + 16), sUnitOfMeasurement);
    }
    internal static unsafe int GetSpeedValid(CSpeed* speed) {
        return *(int*)((nint)speed + 20);
    }
    internal static unsafe void SetSpeedValid(CSpeed* speed, int* bValid) {
        *(int*)((nint)speed + 20) = *bValid;
    }
    /// <summary>
    /// Copies two strings, an int, and then 16 more strings at offsets 24 through 84 in steps of 4
    /// ((84 - 24) / 4 + 1 = 16). Unlike the other copy methods, there is no check for ship ==
    /// other.
    /// </summary>
    internal static unsafe CShip* CopyShip(CShip* ship, CShip* other) {
        CopyStringHandle((CString*)((nint)ship + 12), (CString*)((nint)other + 12));
        CopyStringHandle((CString*)((nint)ship + 16), (CString*)((nint)other + 16));
        *(int*)((nint)ship + 20) = *(int*)((nint)other + 20);
        for (int offset = 24; offset <= 84; offset += 4) {
            CopyStringHandle((CString*)((nint)ship + offset), (CString*)((nint)other + offset));
        }
        return ship;
    }
    internal static unsafe void SetCruiseName(CAdminInfo* adminInfo, CString* sCruiseName) {
        CopyStringHandle((CString*)((nint)adminInfo + 132), sCruiseName);
    }
    /// <summary>
    /// Each control ID is bound twice: first to a window member, then to a string member. The
    /// window members sit 88 bytes apart (116, 204, 292), and each window member's string comes
    /// right after it at 200, 288 and 376.
    /// </summary>
    internal static unsafe void DoDataExchange(CAboutDlg* dialog, CDataExchange* pDX) {
        DDX_Control(pDX, 1042, (CWnd*)((nint)dialog + 116));
        DDX_Text(pDX, 1042, (CString*)((nint)dialog + 200));
        DDX_Control(pDX, 1497, (CWnd*)((nint)dialog + 204));
        DDX_Text(pDX, 1497, (CString*)((nint)dialog + 288));
        DDX_Control(pDX, 1498, (CWnd*)((nint)dialog + 292));
        DDX_Text(pDX, 1498, (CString*)((nint)dialog + 376));
    }
    internal static unsafe CObject* CreateDocument() {
        // Allocates the 504-byte document and constructs it in place. If ConstructDocument throws,
        // constructed stays false, so the finally block frees the raw memory before the exception
        // propagates. If the allocation itself returns null, null is returned and no construction
        // is attempted.
        CAmverSeasDoc* memory = (CAmverSeasDoc*)@new(504u);
        bool constructed = false;
        CAmverSeasDoc* document;
        try {
            if (memory != null) {
                document = ConstructDocument(memory);
            } else {
                document = null;
            }
            constructed = true;
        } finally {
            if (!constructed) {
                DeleteMemory((void*)memory);
            }
        }
        return (CObject*)document;
    }
    internal static unsafe CRuntimeClass* GetAmverSeasDocBaseClass() {
        return DocumentRuntimeClass();
    }
    internal static unsafe int IsDocumentModified(CAmverSeasDoc* document) {
        int result;
        // Any nonzero modified state is reduced to exactly 1, so callers can compare the result
        // with 1.
        if (GetDocumentModified((CDocument*)document) != 0) {
            result = 1;
        } else {
            result = 0;
        }
        return result;
    }
    internal static unsafe void SerializeDocument(CAmverSeasDoc* document, CArchive* ar) {
    }
    internal static unsafe CRuntimeClass* GetObjectClass() {
        return ObjectRuntimeClass();
    }
    /// <summary>
    /// Only the string held at offset 8 is released.
    /// </summary>
    internal static unsafe void ReleaseExceptionMessage(CApplicationException* exception) {
        DestroyStringHandle((CString*)((nint)exception + 8));
    }
    /// <summary>
    /// This is a Shell folder-browser callback. On message 1 (BFFM_INITIALIZED) it preselects a
    /// folder by sending message 1126 (BFFM_SETSELECTIONA) with wParam 1, which marks lParam as a
    /// path string. The path is the string at offset 12 of the object whose address arrives in
    /// lpData. An empty string leaves the default selection, and every message returns 0.
    /// </summary>
    internal static unsafe int BrowseCallbackProc(HWND__* hwnd, uint uMsg, int lParam, int lpData) {
        if (uMsg == 1u) {
            int pathAddress = lpData + 12;
            if (!IsStringEmpty((void*)pathAddress)) {
                int path = (int)GetString((void*)pathAddress);
                SendMessageA((int)hwnd, 1126u, 1u, path);
            }
        }
        return 0;
    }
    internal static unsafe void SecureCopy(void* destination, uint destinationSize, void* source, uint count) {
        // The result of memcpy_s is mapped to MFC exceptions. Success and STRUNCATE return
        // normally, ENOMEM throws a memory exception, and any other code falls through to the
        // invalid-argument exception.
        int error = memcpy_s(destination, destinationSize, source, count);
        switch (error) {
        case 0:
        case STRUNCATE:
            return;
        case ENOMEM:
            AfxThrowMemoryException();
            break;
        }
        AfxThrowInvalidArgException();
    }
    internal static unsafe std.ios_base* SetStreamFlags(std.ios_base* _Iosbase) {
        // Only the bits under mask 3584 are replaced, with 512, and all other format flags keep
        // their values. The stream base is returned, so the method can be used like a stream
        // manipulator.
        IosSetFlags(_Iosbase, 512, 3584);
        return _Iosbase;
    }
    internal static unsafe int CompareNChars(sbyte* szLeft, sbyte* szRight, uint nCount) {
        return strncmp(szLeft, szRight, nCount);
    }
    internal static unsafe int CompareNCharsIgnoreCase(sbyte* szLeft, sbyte* szRight, uint nCount) {
        return _strnicmp(szLeft, szRight, nCount);
    }
    internal static unsafe sbyte* ToLowerInPlace(sbyte* sz, int nSize) {
        // Lowercases in place within nSize bytes, using the same error mapping as SecureCopy. The
        // string pointer is returned on success.
        int error = _strlwr_s(sz, (uint)nSize);
        switch (error) {
        case 0:
        case STRUNCATE:
            return sz;
        case ENOMEM:
            AfxThrowMemoryException();
            break;
        }
        AfxThrowInvalidArgException();
        return null;
    }
    /// <summary>
    /// Frees the instruction buffer whose address is stored at offset 4. The stored address is left
    /// as it was.
    /// </summary>
    internal static unsafe void FreeInstructionBuffer(ATL.CAtlRegExp* regExp) {
        uint instructions = (uint)(*(int*)((nint)regExp + 4));
        if (instructions != 0u) {
            free((void*)instructions);
        }
    }
    /// <summary>
    /// Returns the rhumb-line (Mercator) course from point 1 to point 2 in degrees, in the range 0
    /// to 360. Longitudes are negated on conversion, so west counts as positive inside the
    /// computation.
    /// </summary>
    internal static unsafe double ComputeBearing(double* dLatitude1, double* dLongitude1, double* dLatitude2, double* dLongitude2) {
        const double DegreesToRadians = 0.017453292519943295;
        const double TwoPi = 6.283185307179586;
        double latitude1 = *dLatitude1 * DegreesToRadians;
        double latitude2 = *dLatitude2 * DegreesToRadians;
        double longitude1 = *dLongitude1 * -DegreesToRadians;
        double longitude2 = *dLongitude2 * -DegreesToRadians;
        // Both wrapped longitude differences are kept, and whichever is smaller gives the shorter
        // way around the globe. Example: both latitudes 0, lon1 = 0, lon2 = 10 east. Here westward
        // is about 6.109 rad and eastward about 0.1745, so the else branch computes atan2(0.1745,
        // 0) = pi/2, which gives 90 degrees.
        double westward = WrapAngle(longitude2 - longitude1);
        double eastward = WrapAngle(longitude1 - longitude2);
        // This is the difference in Mercator-stretched latitude, ln(tan(lat/2 + pi/4)), between
        // the two points. It is the denominator that makes the course a constant-heading line.
        double stretchedLatitude = System.Math.Log(System.Math.Tan(latitude2 * 0.5 + 0.7853981633974483) / System.Math.Tan(latitude1 * 0.5 + 0.7853981633974483));
        double course;
        if (westward < eastward) {
            course = WrapAngle(System.Math.Atan2(-westward, stretchedLatitude));
        } else {
            course = WrapAngle(System.Math.Atan2(eastward, stretchedLatitude));
        }
        return course * 180d / 3.141592653589793;

        // Maps any angle into [0, 2*pi) using truncating integer division. For a negative angle
        // such as -0.1745, (int)(-0.028) is 0, so the result is 2*pi - 0.1745.
        double WrapAngle(double angle) {
            if (angle >= 0d) {
                return angle - (int)(angle / TwoPi) * TwoPi;
            }
            return (1 - (int)(angle / TwoPi)) * TwoPi + angle;
        }
    }
    /// <summary>
    /// Each block gets an 8-byte header in front of the caller's bytes. The check guarantees
    /// nRequestedSize + 8 cannot wrap: for 0xFFFFFFF8, uint.MaxValue - n is 7, so E_INVALIDARG is
    /// thrown.
    /// </summary>
    internal static unsafe void* AllocSafeBuffer(ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager* buffer, uint nRequestedSize) {
        ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.CAtlSafeAllocBufferNode* node;
        uint totalSize = default;
        if (uint.MaxValue - nRequestedSize >= 8u) {
            totalSize = nRequestedSize + 8u;
        } else {
            ThrowOnHResult(-2147024809);
        }
        node = (ATL._ATL_SAFE_ALLOCA_IMPL.CAtlSafeAllocBufferManager.CAtlSafeAllocBufferNode*)malloc(totalSize);
        // When malloc fails, null is returned and the manager's list is left unchanged.
        if (node == null) {
            return null;
        }
        *(int*)node = *(int*)buffer;
        *(int*)buffer = (int)node;
        return (void*)((nint)node + 8);
    }
    /// <summary>
    /// Zeroing the stored pointer after freeing means a repeated call passes null to free.
    /// FreeMatchGroups below works the same way.
    /// </summary>
    internal static unsafe void FreeHandleStore(ATL.HandleStore* store) {
        free((void*)*(int*)store);
        *(int*)store = 0;
    }
    internal static unsafe void FreeMatchGroups(ATL.MatchGroupVectorPtr* block) {
        free((void*)*(int*)block);
        *(int*)block = 0;
    }
    /// <summary>
    /// The words at 4, 8 and 12 line up with the data pointer, count and capacity of the
    /// instruction array layout that SetInstructionCount uses. All three are cleared so
    /// GetInstructionRef rejects every index afterwards. The word at 28 is set back to 1, and the
    /// words at 0, 20 and 24 are cleared.
    /// </summary>
    internal static unsafe void ResetRegExp(ATL.CAtlRegExp* regExp) {
        uint instructions = (uint)(*(int*)((nint)regExp + 4));
        if (instructions != 0u) {
            free((void*)instructions);
            *(int*)((nint)regExp + 4) = 0;
        }
        *(int*)((nint)regExp + 4 + 4) = 0;
        *(int*)((nint)regExp + 4 + 8) = 0;
        *(int*)((nint)regExp + 24) = 0;
        *(int*)((nint)regExp + 28) = 1;
        *(int*)((nint)regExp + 20) = 0;
        *(int*)regExp = 0;
    }
    /// <summary>
    /// The index must be below the element count stored at regExp + 8, or E_INVALIDARG is thrown.
    /// Entries are 8 bytes, so index 3 starts 24 bytes into the block.
    /// </summary>
    internal static unsafe ATL.CAtlRegExp.INSTRUCTION* GetInstructionRef(ATL.CAtlRegExp* regExp, uint nIndex) {
        if (nIndex >= (uint)(*(int*)((nint)regExp + 4 + 4))) {
            ThrowOnHResult(-2147024809);
        }
        return (ATL.CAtlRegExp.INSTRUCTION*)((int)(nIndex * 8u) + *(int*)((nint)regExp + 4));
    }
    internal static unsafe int ForwardMatch(ATL.CAtlREMatchContext* matcher, uint n) {
        return ForwardMatch(matcher, n);
    }
    /// <summary>
    /// Returns the raw block pointer. It is null after FreeMatchGroups.
    /// </summary>
    internal static unsafe ATL.CAtlREMatchContext.MatchGroup* GetMatchGroups(ATL.MatchGroupVectorPtr* block) {
        return (ATL.CAtlREMatchContext.MatchGroup*)(*(int*)block);
    }
    /// <summary>
    /// Returns E_INVALIDARG and leaves *ptResult untouched when the sum would wrap. Example: tLeft
    /// 0xFFFFFFF0 and tRight 0x20 leave only 15 of headroom, which is less than 32.
    /// </summary>
    internal static unsafe int AddUnsigned(uint* ptResult, uint tLeft, uint tRight) {
        if (uint.MaxValue - tLeft < tRight) {
            return -2147024809;
        }
        *ptResult = tLeft + tRight;
        return 0;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetPointerArraySize(ATL.PointerArray* array, uint nNewSize, int nGrowBy) {
        if (nGrowBy != -1) {
            *(int*)((nint)array + 12) = nGrowBy;
        }
        uint size;
        // Resizing to zero releases the storage and clears both the count and the capacity.
        if (nNewSize == 0u) {
            uint data = (uint)(*(int*)array);
            if (data != 0u) {
                free((void*)data);
                *(int*)array = 0;
            }
            *(int*)((nint)array + 4) = 0;
            *(int*)((nint)array + 8) = 0;
        } else if (nNewSize <= (uint)(*(int*)((nint)array + 8))) {
            size = (uint)(*(int*)((nint)array + 4));
            if (nNewSize > size) {
                CallConstructors((void**)((int)(size * 4u) + *(int*)array), nNewSize - size);
            }
            *(int*)((nint)array + 4) = (int)nNewSize;
        } else {
            // If growth fails, false is returned with the count and the contents unchanged.
            if (!GrowPointerArray(array, nNewSize)) {
                return false;
            }
            size = (uint)(*(int*)((nint)array + 4));
            CallConstructors((void**)((int)(size * 4u) + *(int*)array), nNewSize - size);
            *(int*)((nint)array + 4) = (int)nNewSize;
        }
        return true;
    }
    internal static unsafe void FreePointerArray(ATL.PointerArray* array) {
        uint data = (uint)(*(int*)array);
        if (data != 0u) {
            free((void*)data);
        }
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetInstructionCount(ATL.InstructionArray* array, uint nNewSize, int nGrowBy) {
        if (nGrowBy != -1) {
            *(int*)((nint)array + 12) = nGrowBy;
        }
        uint size;
        if (nNewSize == 0u) {
            uint data = (uint)(*(int*)array);
            if (data != 0u) {
                free((void*)data);
                *(int*)array = 0;
            }
            *(int*)((nint)array + 4) = 0;
            *(int*)((nint)array + 8) = 0;
        } else if (nNewSize <= (uint)(*(int*)((nint)array + 8))) {
            size = (uint)(*(int*)((nint)array + 4));
            if (nNewSize > size) {
                CallConstructors((ATL.CAtlRegExp.INSTRUCTION*)((int)(size * 8u) + *(int*)array), nNewSize - size);
            }
            *(int*)((nint)array + 4) = (int)nNewSize;
        } else {
            if (!GrowInstructionArray(array, nNewSize)) {
                return false;
            }
            size = (uint)(*(int*)((nint)array + 4));
            CallConstructors((ATL.CAtlRegExp.INSTRUCTION*)((int)(size * 8u) + *(int*)array), nNewSize - size);
            *(int*)((nint)array + 4) = (int)nNewSize;
        }
        return true;
    }
    internal static unsafe ATL.CAtlRegExp.INSTRUCTION* GetInstructionAt(ATL.InstructionArray* array, uint iElement) {
        // The index is checked against the element count at offset 4, not the capacity. Slots that
        // are allocated but not yet in use are therefore rejected with E_INVALIDARG.
        if (iElement >= (uint)(*(int*)((nint)array + 4))) {
            ThrowOnHResult(-2147024809);
        }
        return (ATL.CAtlRegExp.INSTRUCTION*)((int)(iElement * 8u) + *(int*)array);
    }
    internal static unsafe void FreeInstructionArray(ATL.InstructionArray* array) {
        uint data = (uint)(*(int*)array);
        if (data != 0u) {
            free((void*)data);
        }
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GrowPointerArray(ATL.PointerArray* array, uint nNewSize) {
        uint capacity = (uint)(*(int*)((nint)array + 8));
        if (nNewSize <= capacity) {
            return true;
        }
        uint growBy = (uint)(*(int*)((nint)array + 12));
        uint newCapacity;
        // For the first allocation, the capacity is the larger of the growth step and the request.
        // The result of calloc is stored before the null test, so on failure the data pointer
        // stays null and the capacity stays 0.
        if (*(int*)array == 0) {
            newCapacity = growBy > nNewSize ? growBy : nNewSize;
            void* data = calloc(newCapacity, 4u);
            *(int*)array = (int)data;
            if (data == null) {
                return false;
            }
            *(int*)((nint)array + 8) = (int)newCapacity;
        } else {
            // A growth step of zero means automatic: one eighth of the current count, clamped to
            // between 4 and 1024. Example: count 100 and capacity 104 give a step of 12, so a
            // request for 105 yields a capacity of 116.
            if (growBy == 0u) {
                uint eighth = (uint)(*(int*)((nint)array + 4)) >> 3;
                if (eighth < 4u) {
                    growBy = 4u;
                } else if (eighth > 1024u) {
                    growBy = 1024u;
                } else {
                    growBy = eighth;
                }
            }
            uint grown = growBy + capacity;
            newCapacity = nNewSize < grown ? grown : nNewSize;
            // The new buffer is filled and swapped in before the old one is freed. If calloc
            // fails, the old buffer and its capacity remain valid.
            void** data = (void**)calloc(newCapacity, 4u);
            if (data == null) {
                return false;
            }
            CopyPointers(data, (void**)(*(int*)array), (uint)(*(int*)((nint)array + 4)));
            free((void*)(*(int*)array));
            *(int*)array = (int)data;
            *(int*)((nint)array + 8) = (int)newCapacity;
        }
        return true;
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GrowInstructionArray(ATL.InstructionArray* array, uint nNewSize) {
        uint capacity = (uint)(*(int*)((nint)array + 8));
        if (nNewSize <= capacity) {
            return true;
        }
        uint growBy = (uint)(*(int*)((nint)array + 12));
        uint newCapacity;
        if (*(int*)array == 0) {
            newCapacity = growBy > nNewSize ? growBy : nNewSize;
            void* data = calloc(newCapacity, 8u);
            *(int*)array = (int)data;
            if (data == null) {
                return false;
            }
            *(int*)((nint)array + 8) = (int)newCapacity;
        } else {
            if (growBy == 0u) {
                uint eighth = (uint)(*(int*)((nint)array + 4)) >> 3;
                if (eighth < 4u) {
                    growBy = 4u;
                } else if (eighth > 1024u) {
                    growBy = 1024u;
                } else {
                    growBy = eighth;
                }
            }
            uint grown = growBy + capacity;
            newCapacity = nNewSize < grown ? grown : nNewSize;
            ATL.CAtlRegExp.INSTRUCTION* data = (ATL.CAtlRegExp.INSTRUCTION*)calloc(newCapacity, 8u);
            if (data == null) {
                return false;
            }
            CopyInstructions(data, (ATL.CAtlRegExp.INSTRUCTION*)(*(int*)array), (uint)(*(int*)((nint)array + 4)));
            free((void*)(*(int*)array));
            *(int*)array = (int)data;
            *(int*)((nint)array + 8) = (int)newCapacity;
        }
        return true;
    }
}
