    /// <summary>
    /// 
    /// class CSharedMemory
    /// 
    /// Purpose : This class giveing access to shared memory tools (i.e. Creat, Read, Write, Execute).
    /// 
    /// </summary>

    unsafe partial class Module1
    {
        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CSharedMemory::Open(int bReadOnly)
        //
        //  Description: Create a file mapping
        //
        /////////////////////////////////////////////////////////////////////////////

        internal static unsafe void CSharedMemory_Open(CSharedMemory* _this, int bReadOnly)
        {
            byte* p = (byte*)_this;
            // Open, OpenEx and Close each hold the mutex at offset 48 for their whole body and
            // wait with no timeout, so calls on one object don't interleave. The error code at
            // offset 40 is reset on every call.
            WaitForSingleObject((void*)(*(int*)(p + 48)), uint.MaxValue);
            *(int*)(p + 40) = 0;
            *(int*)(p + 24) = bReadOnly;

            // The mapping is backed by the paging file (handle -1). Its size comes from offset 20
            // and its name from the string at offset 28.
            uint flProtect;
            // Only the value 1 means read-only; any other value opens the mapping read-write.
            if (bReadOnly != 1)
            {
                flProtect = 4u;     // PAGE_READWRITE
            }
            else
            {
                flProtect = 2u;     // PAGE_READONLY
            }

            *(int*)(p + 12) = (int)CreateFileMappingA((void*)(-1), null, flProtect, 0u, (uint)(*(int*)(p + 20)), GetString((ATL.CStringA*)(p + 28)));
            // In this case CreateFileMappingA still returns a handle, but to the mapping that
            // already existed. The flag at offset 32 lets callers tell that apart from a fresh
            // mapping.
            if (GetLastError() == 183u)     // ERROR_ALREADY_EXISTS
            {
                *(int*)(p + 32) = 1;
            }

            // CreateFileMappingA signals failure with null, and its Win32 error code is then
            // stored at offset 40.
            void* hMapping = (void*)(*(int*)(p + 12));
            if (hMapping == null)
            {
                *(int*)(p + 40) = (int)GetLastError();
            }
            else
            {
                // A read-only mapping is viewed with read access only.
                void* pView = MapViewOfFile(hMapping, bReadOnly != 1 ? 983071u : 4u, 0u, 0u, (uint)(*(int*)(p + 20)));     // FILE_MAP_ALL_ACCESS or FILE_MAP_READ
                *(int*)(p + 16) = (int)pView;
                if (pView == null)
                {
                    *(int*)(p + 40) = (int)GetLastError();
                    // The handle is closed and marked so, so Close doesn't close it again.
                    CloseHandle((void*)(*(int*)(p + 12)));
                    *(int*)(p + 12) = -1;
                }
                else
                {
                    *(int*)(p + 36) = 1;
                }
            }
            // No branch returns early, so the mutex is released on every path.
            ReleaseMutex((void*)(*(int*)(p + 48)));
        }


        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CSharedMemory::OpenEx(int bReadOnly)
        //
        //  Description: Open a file mapping
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe void CSharedMemory_OpenEx(CSharedMemory* _this, int bReadOnly)
        {
            // Unlike Open, this only attaches to a mapping that already exists under the name, and
            // leaves the already-exists flag alone.
            byte* p = (byte*)_this;
            WaitForSingleObject((void*)(*(int*)(p + 48)), uint.MaxValue);
            *(int*)(p + 40) = 0;
            *(int*)(p + 24) = bReadOnly;

            uint dwDesiredAccess;
            if (bReadOnly != 1)
            {
                dwDesiredAccess = 983071u;  // FILE_MAP_ALL_ACCESS
            }
            else
            {
                dwDesiredAccess = 4u;       // FILE_MAP_READ
            }

            // The same access rights are used for the handle and the view. The 0 argument makes
            // the handle non-inheritable.
            void* hMapping = OpenFileMappingA(dwDesiredAccess, 0, GetString((ATL.CStringA*)(p + 28)));
            *(int*)(p + 12) = (int)hMapping;
            if (hMapping == null)
            {
                *(int*)(p + 40) = (int)GetLastError();
            }
            else
            {
                // The view covers the size stored at offset 20, starting at the beginning of the
                // mapping.
                void* pView = MapViewOfFile(hMapping, dwDesiredAccess, 0u, 0u, (uint)(*(int*)(p + 20)));
                *(int*)(p + 16) = (int)pView;
                if (pView == null)
                {
                    *(int*)(p + 40) = (int)GetLastError();
                    // The handle is set to -1 after closing, so a later Close skips it.
                    CloseHandle((void*)(*(int*)(p + 12)));
                    *(int*)(p + 12) = -1;
                }
                else
                {
                    *(int*)(p + 36) = 1;
                }
            }
            ReleaseMutex((void*)(*(int*)(p + 48)));
        }


        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CSharedMemory::Close()
        //
        //  Description: Close current file mapping.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe void CSharedMemory_Close(CSharedMemory* _this)
        {
            byte* p = (byte*)_this;
            WaitForSingleObject((void*)(*(int*)(p + 48)), uint.MaxValue);
            *(int*)(p + 40) = 0;

            // Close works after either Open or OpenEx. After one Close the view pointer is 0 and
            // the handle -1, so a second call only takes and releases the mutex.
            void* pView = (void*)(*(int*)(p + 16));
            if (pView != null)
            {
                // A length of 0 flushes from the view's base address to its end, before the view
                // is unmapped.
                FlushViewOfFile(pView, 0u);
                // A failed unmap is recorded at offset 40, but the view pointer and the valid flag
                // are cleared anyway.
                if (UnmapViewOfFile((void*)(*(int*)(p + 16))) == 0)
                {
                    *(int*)(p + 40) = (int)GetLastError();
                }
                *(int*)(p + 16) = 0;
                *(int*)(p + 36) = 0;
            }

            // -1 marks that no handle is held. It is set by a failed view, by OpenEx and by an
            // earlier Close.
            if (*(int*)(p + 12) != -1)
            {
                CloseHandle((void*)(*(int*)(p + 12)));
                *(int*)(p + 12) = -1;
            }
            ReleaseMutex((void*)(*(int*)(p + 48)));
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CSharedMemory::getAlreadyExists()
        //
        //  Description: Check if the file mapping did already exist when it was created.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe int CSharedMemory_getAlreadyExists(CSharedMemory* _this)
        {
            // Open sets this flag to 1 when CreateFileMappingA reported that the mapping already
            // existed.
            return *(int*)((byte*)_this + 32);
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CSharedMemory::getIsValid()
        //
        //  Description: Check if shared memory is valid.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe int CSharedMemory_getIsValid(CSharedMemory* _this)
        {
            // 1 only after both mapping and view succeeded, until Close unmaps the view.
            return *(int*)((byte*)_this + 36);
        }
    }
