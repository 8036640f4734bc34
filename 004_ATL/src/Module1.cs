/*
 * Static helpers for a module that mixes native and managed code, covering load, app-domain
 * unload, native containers and application objects. Loading wraps InitializeModuleCore between a
 * message held in a GC handle and a reference count in __lockCount. Any failure rolls that count
 * back before the stored message is reported. The unload event handler and the failed-load path
 * both decrement the same count, and ReleaseModule runs only for the caller that brings it to
 * zero. The remaining helpers reach native objects through fixed byte offsets. These include
 * vectors (owner word at 0, allocator at 8, first, last and end-of-storage pointers at 12, 16 and
 * 20) and window, report and document fields.
 */
using System;
using ATL;
using std;
using CrtImplementationDetails;
using Native = CrtImplementationDetails;

internal partial class Module1
{
    /// <summary>
    /// Returns false only when __native_dllmain_reason is 0 or 1 and __native_vcclrit_reason still
    /// equals uint.MaxValue. For example, reason 1 with vcclrit at uint.MaxValue gives false.
    /// Reason 3, or any vcclrit value other than uint.MaxValue, gives true.
    /// </summary>
    internal static bool IsNativeDllMainUnset()
    {
        return __native_dllmain_reason == uint.MaxValue ||
            __native_vcclrit_reason != uint.MaxValue ||
            __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    internal static unsafe int KeepManagedObjectAlive(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    internal static bool CanRunNativeStartup()
    {
        // Startup is allowed in two cases. The first is the default domain while it is not
        // passivated. The second is a secondary domain, but only when no DllMain registration is
        // recorded and the native startup state is still uninitialized. ExitDomainCleanup clears
        // all of these flags, so both branches can pass again after a cleanup.
        return IsDefaultAppDomain() && !_dlldomain_is_passivated ||
            IsSecondaryAppDomain() && !__native_dllmain_reg && __native_startup_state == __enative_startup_state.__uninitialized;
    }

    /// <summary>
    /// While UnloadHandlerActive is 0, OnAppDomainUnload does nothing at all, even if the unload
    /// event fires.
    /// </summary>
    internal static void ResetUnloadHandlerActive()
    {
        UnloadHandlerActive = 0;
    }

    internal static void ResetUnloadHandlerEntered()
    {
        UnloadHandlerEntered = 0;
    }

    internal static void ResetInitializationCompleted()
    {
        InitializationCompleted = false;
    }

    internal static void ResetVtablesState()
    {
        VtablesState = Native.Progress.State.NotStarted;
    }

    internal static void ResetNativeState()
    {
        NativeState = Native.Progress.State.NotStarted;
    }

    internal static void ResetPerProcessState()
    {
        PerProcessState = Native.Progress.State.NotStarted;
    }

    internal static void ResetPerAppDomainState()
    {
        PerAppDomainState = Native.Progress.State.NotStarted;
    }

    /// <summary>
    /// The failure text for this stage replaces whatever the root held before, and only then does
    /// InitializeDefaultDomain run.
    /// </summary>
    internal static unsafe void LoadDefaultDomain(Native.LanguageSupport* support)
    {
        GcRootAssign((GcRootString*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomain();
    }

    /// <summary>
    /// OnAppDomainUnload is hooked up here, wrapped in an EventHandler. The stage's failure text is
    /// stored in the root first, as in the other stages.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void RegisterUnloadHandler(Native.LanguageSupport* support)
    {
        GcRootAssign((GcRootString*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterDomainUnload(new EventHandler(OnAppDomainUnload));
    }

    /// <summary>
    /// A thin wrapper around _app_exit_callback. CleanupAfterFailedLoad calls it, while
    /// OnAppDomainUnload calls the callback directly.
    /// </summary>
    internal static void InvokeAppExitCallback()
    {
        _app_exit_callback();
    }

    internal static unsafe int ExitDomainCleanup(void* cookie)
    {
        // The exit callback runs first. The C runtime is shut down only if __native_crt_initialized is set, and the
        // startup state then goes back to uninitialized, which CanRunNativeStartup requires before
        // startup can run again.
        _exit_callback();
        // Clearing the passivated flag reopens the default-domain branch of CanRunNativeStartup.
        _dlldomain_is_passivated = false;
        if (__native_crt_initialized)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            __native_crt_initialized = false;
        }

        // The registration flag is cleared whether or not the C runtime was shut down. The result
        // is 0 in every case.
        __native_dllmain_reg = false;
        return 0;
    }

    /// <summary>
    /// The constrained-execution attributes let this handler run during domain unload without
    /// needing fresh preparation. RegisterUnloadHandler subscribes it.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success), System.Runtime.ConstrainedExecution.PrePrepareMethod]
    internal static void OnAppDomainUnload(object source, EventArgs arguments)
    {
        // Runs only when UnloadHandlerActive is set, and only once: the exchange lets just the first caller through
        // until ResetUnloadHandlerEntered sets UnloadHandlerEntered back to 0.
        if (UnloadHandlerActive != 0 && System.Threading.Interlocked.Exchange(ref UnloadHandlerEntered, 1) == 0)
        {
            // The decrement comes before the exit callback, but ReleaseModule runs only for the caller that
            // brought __lockCount to zero.
            bool lastReference = System.Threading.Interlocked.Decrement(ref __lockCount) == 0;
            _app_exit_callback();
            if (lastReference)
            {
                ReleaseModule();
            }
        }
    }

    /// <summary>
    /// This rolls back the increment that LanguageSupportInitialize made, using the same
    /// decrement-then-callback order as OnAppDomainUnload. If the rollback itself throws, the new
    /// exception and the original load failure are passed together to
    /// ThrowNestedModuleLoadException.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough, System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void CleanupAfterFailedLoad(Native.LanguageSupport* support, Exception innerException)
    {
        try
        {
            bool lastReference = System.Threading.Interlocked.Decrement(ref __lockCount) == 0;
            InvokeAppExitCallback();
            if (lastReference)
            {
                ReleaseModule();
            }
        }
        catch (Exception ex) when (!(ex is System.Runtime.CompilerServices.RuntimeWrappedException)) {
            ThrowNestedModuleLoadException(innerException, ex);
        }
        catch (Exception) {
            // Reached for exceptions that the first filter lets through, that is,
            // RuntimeWrappedException. Those carry no usable CLS exception, so null is passed as
            // the nested one.
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [System.Diagnostics.DebuggerStepThrough, System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void LanguageSupportInitialize(Native.LanguageSupport* support)
    {
        // Stays false if the failure happens before the increment. This keeps the catch blocks
        // from decrementing a count that was never raised.
        bool lockTaken = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // The message is set before each stage, so the text handed to ThrowModuleLoadException names the stage that
            // failed.
            GcRootAssign((GcRootString*)support, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in the finally of an empty try inside a constrained region, so it
            // cannot be cut off between the increment and setting lockTaken. The catch blocks then undo it
            // only when it really happened.
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref __lockCount);
                lockTaken = true;
            }
            // The remaining load stages run inside this call, each replacing the root's message
            // with its own text before it runs.
            InitializeModuleCore(support);
        }
        catch (Exception ex) when (!(ex is System.Runtime.CompilerServices.RuntimeWrappedException)) {
            // The rollback runs before ThrowModuleLoadException, so the count in __lockCount is decremented even though ThrowModuleLoadException
            // reports the failure.
            if (lockTaken)
            {
                Exception innerException = ex;
                CleanupAfterFailedLoad(support, innerException);
            }
            // The text read here is whichever message the last stage stored, paired with the
            // caught exception.
            ThrowModuleLoadException(GcRootGet((GcRootString*)support), ex);
        }
        catch (Exception) {
            if (lockTaken)
            {
                CleanupAfterFailedLoad(support, null);
            }
            ThrowModuleLoadException(GcRootGet((GcRootString*)support), null);
        }
    }

    /// <summary>
    /// Must run before LanguageSupportInitialize or any stage that stores a message, since those
    /// read a handle from the first word of support.
    /// </summary>
    internal static unsafe Native.LanguageSupport* LanguageSupportConstruct(Native.LanguageSupport* support)
    {
        GcRootConstruct((GcRootString*)support);
        return support;
    }

    /// <summary>
    /// Frees the handle that LanguageSupportConstruct created; after this the first word of support
    /// is 0.
    /// </summary>
    internal static unsafe void LanguageSupportDestruct(Native.LanguageSupport* support)
    {
        GcRootDestruct((GcRootString*)support);
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe GcRootString* GcRootConstruct(GcRootString* root)
    {
        // The handle starts with a null target. Its value is kept as an int in the first word of
        // root, and GcRootAssign, GcRootGet and GcRootDestruct read it back
        // from there, so this call must come first.
        IntPtr value = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null));
        *(int*)root = value.ToInt32();
        return root;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void GcRootDestruct(GcRootString* root)
    {
        // The handle is rebuilt from the int stored by GcRootConstruct and freed. The word is then
        // set to 0 so it no longer names a freed handle.
        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        handle.Free();
        *(int*)root = 0;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe GcRootString* GcRootAssign(GcRootString* root, string t)
    {
        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        // The string stays reachable through the handle until the next assignment or
        // GcRootDestruct.
        handle.Target = t;
        return root;
    }

    internal static unsafe string GcRootGet(GcRootString* root)
    {
        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new IntPtr(*(int*)root));
        // Returns null if nothing has been assigned since GcRootConstruct, because the handle was
        // allocated with a null target.
        return (string)handle.Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ValueType GetLockHandleValue()
    {
        // The raw LockHandle value is turned back into a GCHandle and returned boxed. When
        // LockHandle is null the result is null rather than a default handle.
        if (LockHandle != null)
        {
            nint value = new IntPtr(LockHandle);
            return System.Runtime.InteropServices.GCHandle.FromIntPtr(value);
        }

        return null;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static bool IsLockInitialized()
    {
        // True as soon as GetLockObject yields an object, which AddLockReference arranges on first
        // use.
        return GetLockObject() != null;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void AddLockReference()
    {
        // On the first use, CreateLockHandle receives a new lock object and the counters are reset. Every call
        // then adds one reference in LockRefCount.
        if (!IsLockInitialized())
        {
            object lockObject = new object();
            // LockHandle is cleared before CreateLockHandle runs, so the new handle never sits
            // beside a stale one.
            LockHandle = null;
            CreateLockHandle(lockObject);
            LockRefCount = 0;
        }

        LockRefCount++;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static bool EnterLock()
    {
        // When the lock was never created this returns false without entering anything. A false
        // result therefore means the caller holds no lock.
        bool entered = false;
        if (IsLockInitialized())
        {
            System.Threading.Monitor.Enter(GetLockObject());
            entered = true;
        }

        return entered;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static bool ExitLock()
    {
        bool exited = false;
        if (IsLockInitialized())
        {
            // Monitor.Exit requires the calling thread to own the lock, so this must follow a
            // successful EnterLock on the same thread.
            System.Threading.Monitor.Exit(GetLockObject());
            exited = true;
        }

        return exited;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static bool EnsureLock()
    {
        // A reference is added on every call, so each call needs a matching ReleaseLockReference
        // even when this returns true for a lock that already existed.
        AddLockReference();
        return IsLockInitialized();
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static void ReleaseLockReference()
    {
        // The native state is released through DestroyLockHandle only when the last reference is dropped. Every
        // call here must be paired with an earlier AddLockReference.
        LockRefCount--;
        // When the count reaches exactly 0 the lock is torn down. The next AddLockReference then
        // sees no lock and builds a fresh one with the count reset.
        if (LockRefCount == 0)
        {
            DestroyLockHandle();
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int result = 0;
        if (EnsureLock())
        {
            // 128 bytes hold 32 entries of 4-byte pointers, which matches the size of 32 stored
            // below.
            IntPtr handle = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            // Begin is stored in encoded form, and end starts as the same encoded value, so begin
            // equal to end marks an empty exit list.
            __onexitbegin_m = (delegate*<void>*)_encode_pointer(handle.ToPointer());
            __onexitend_m = __onexitbegin_m;
            // If EnsureLock fails no buffer is allocated and the result stays 0.
            __exit_list_size = 32u;
            result = 1;
        }

        return result;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        // Unlike _initatexit_m, this returns 1 even when EnsureLock fails and no list is created.
        if (EnsureLock())
        {
            IntPtr handle = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(handle.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }

        return 1;
    }

    internal static unsafe sbyte* GetLogicErrorMessage(std.logic_error* error)
    {
        // The message string is taken to start 12 bytes into the logic_error object.
        return GetStdStringChars((basic_string*)((nint)error + 12));
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        // The handle is that of the module defining ThisModule, so the tokens resolved below are
        // looked up in this module.
        return typeof(Native.ThisModule).Module.ModuleHandle;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = GetThisModuleHandle();
        // The pointer argument is treated as a metadata method token, which is why it is cast to
        // int. Its native entry point is returned as a function pointer.
        RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
        IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    /// <summary>
    /// This has no body. The failure paths of ConstructEntry and ConstructString that call it
    /// therefore release nothing, and the slot's memory stays with its vector's buffer.
    /// </summary>
    internal static unsafe void delete(void* p, void* place)
    {
    }

    internal static void ThrowOnFailedHResult(int hr)
    {
        // One specific HRESULT is routed to AfxThrowMemoryException. Every other value goes to
        // AfxThrowOleException, because this method does not test for success itself.
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }

        AfxThrowOleException(hr);
    }

    internal static unsafe void SerializeObject(CObject* obj, CArchive* ar)
    {
    }

    internal static unsafe void FreeRaw(void* p)
    {
        // Pairs with AllocateRaw. CreateAmverReporterDoc and CreateAmverReporterView also pass it
        // as the deleter when a constructor fails.
        delete(p);
    }

    internal static unsafe void* AllocateRaw(uint nSize)
    {
        return @new(nSize);
    }

    internal static unsafe void AssertObjectValid(CObject* obj)
    {
    }

    internal static unsafe void DumpObject(CObject* obj, CDumpContext* dc)
    {
    }

    internal static unsafe void EnableFileDrop(CWnd* wnd, int bAccept)
    {
        // The native window handle is read from offset 32 of the CWnd. The other window helpers
        // below read it from the same place.
        DragAcceptFiles(*(int*)((nint)wnd + 32), bAccept);
    }

    internal static unsafe void WndUpdateWindow(CWnd* wnd)
    {
        UpdateWindow((HWND__*)*(int*)((nint)wnd + 32));
    }

    internal static unsafe int AmverReporterAppInitInstance(CAmverReporterApp* application)
    {
        // The application object is passed to the CAmverSeasApp initialization unchanged, as if it
        // were that type.
        return AmverSeasAppInitInstance((CAmverSeasApp*)application);
    }

    internal static unsafe void DestroyEntryVectorProxy(std.EntryVectorProxy* proxy)
    {
        // The proxy's first word holds the pointer that gets deleted. The section and string proxy
        // destructors follow the same pattern.
        delete((void*)*(int*)proxy);
    }

    internal static unsafe void DestroySectionVectorProxy(std.SectionVectorProxy* proxy)
    {
        delete((void*)*(int*)proxy);
    }

    internal static unsafe std.EntryIterator* GetEntryBegin(EntryVector* vector, std.EntryIterator* iterator)
    {
        // The iterator takes the vector's owner word (offset 0) in its first word and the element
        // pointer in its second. It is set to 0 first, so it starts cleared before the range
        // check.
        basic_string* first = (basic_string*)*(int*)((nint)vector + 12);
        *(int*)iterator = 0;
        // A first pointer greater than the last pointer means a corrupt vector, which is reported
        // through _invalid_parameter_noinfo before the iterator is filled.
        if ((nuint)first > (uint)(*(int*)((nint)vector + 16)))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)first;
        return iterator;
    }

    internal static unsafe std.EntryIterator* GetEntryEnd(EntryVector* vector, std.EntryIterator* iterator)
    {
        // The same as GetEntryBegin, but the iterator points at the last pointer (offset 16), one
        // past the final entry.
        basic_string* last = (basic_string*)*(int*)((nint)vector + 16);
        *(int*)iterator = 0;
        if ((uint)(*(int*)((nint)vector + 12)) > (nuint)last)
        {
            _invalid_parameter_noinfo();
        }

        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)last;
        return iterator;
    }

    /// <summary>
    /// Sets the vector to empty first, so it is left empty when the capacity is 0 and false is
    /// returned.
    /// </summary>
    internal static unsafe bool ReserveEntryBuffer(EntryVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }

        // 153391689 is the largest count whose byte size fits in 32 bits: 153391689 * 28 =
        // 4294967292. Anything larger goes to ThrowVectorTooLong.
        if (153391689u < _Capacity)
        {
            ThrowVectorTooLong();
        }

        // The allocator sits at offset 8. For 3 entries of 28 bytes each, first and last equal the
        // buffer and end-of-storage is the buffer plus 84.
        EntryAllocator* allocator = (EntryAllocator*)((nint)vector + 8);
        basic_string* result = AllocateEntries(allocator, _Capacity);
        *(int*)((nint)vector + 12) = (int)result;
        *(int*)((nint)vector + 16) = (int)result;
        *(int*)((nint)vector + 20) = (int)((int)_Capacity * 28 + (nint)result);
        return true;
    }

    internal static unsafe void ClearEntryBuffer(EntryVector* vector)
    {
        // A vector whose first pointer is 0 has no buffer, so only the final zeroing runs.
        uint first = (uint)(*(int*)((nint)vector + 12));
        if (first != 0u)
        {
            basic_string* last = (basic_string*)*(int*)((nint)vector + 16);
            // Only the constructed entries from first to last are destroyed, not the spare
            // capacity up to end-of-storage.
            for (basic_string* value = (basic_string*)first; (nint)value != (nint)last; value = (basic_string*)((nint)value + 28))
            {
                DestroyElement(value);
            }

            // The buffer is freed after its elements are destroyed, then all three pointers are
            // zeroed so the vector reads as empty.
            delete((void*)*(int*)((nint)vector + 12));
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    /// <summary>
    /// The section vector uses the same layout and checks as the entry vector, with 72-byte
    /// elements.
    /// </summary>
    internal static unsafe std.SectionIterator* GetSectionBegin(SectionVector* vector, std.SectionIterator* iterator)
    {
        CIniFile.section* first = (CIniFile.section*)*(int*)((nint)vector + 12);
        *(int*)iterator = 0;
        if ((nuint)first > (uint)(*(int*)((nint)vector + 16)))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)first;
        return iterator;
    }

    internal static unsafe std.SectionIterator* GetSectionEnd(SectionVector* vector, std.SectionIterator* iterator)
    {
        CIniFile.section* last = (CIniFile.section*)*(int*)((nint)vector + 16);
        *(int*)iterator = 0;
        if ((uint)(*(int*)((nint)vector + 12)) > (nuint)last)
        {
            _invalid_parameter_noinfo();
        }

        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)last;
        return iterator;
    }

    internal static unsafe bool ReserveSectionBuffer(SectionVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }

        // The largest section count whose byte size fits in 32 bits: 59652323 × 72 = 4294967256,
        // while one more would reach 4294967328.
        if (59652323u < _Capacity)
        {
            ThrowVectorTooLong();
        }

        // For 2 sections, end-of-storage is the buffer plus 144.
        SectionAllocator* allocator = (SectionAllocator*)((nint)vector + 8);
        CIniFile.section* result = AllocateSections(allocator, _Capacity);
        *(int*)((nint)vector + 12) = (int)result;
        *(int*)((nint)vector + 16) = (int)result;
        *(int*)((nint)vector + 20) = (int)((int)_Capacity * 72 + (nint)result);
        return true;
    }

    /// <summary>
    /// Destroys each section from first to last in 72-byte steps, frees the buffer, then zeroes the
    /// three pointers even when there was no buffer.
    /// </summary>
    internal static unsafe void ClearSectionBuffer(SectionVector* vector)
    {
        uint first = (uint)(*(int*)((nint)vector + 12));
        if (first != 0u)
        {
            CIniFile.section* last = (CIniFile.section*)*(int*)((nint)vector + 16);
            for (CIniFile.section* value = (CIniFile.section*)first; (nint)value != (nint)last; value = (CIniFile.section*)((nint)value + 72))
            {
                DestroySection(value);
            }

            delete((void*)*(int*)((nint)vector + 12));
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    /// <summary>
    /// Destroys the half-open range [_First, _Last) in 28-byte steps. Equal pointers destroy
    /// nothing, and the memory is not freed here.
    /// </summary>
    internal static unsafe void DestroyEntryRange(EntryVector* vector, basic_string* _First, basic_string* _Last)
    {
        for (basic_string* entry = _First; (nint)entry != (nint)_Last; entry = (basic_string*)((nint)entry + 28))
        {
            DestroyElement(entry);
        }
    }

    /// <summary>
    /// The element count is ignored, because the buffer is freed as a single block.
    /// </summary>
    internal static unsafe void DeallocateEntries(EntryAllocator* allocator, basic_string* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Destroys the sections in [_First, _Last) in 72-byte steps without freeing memory.
    /// </summary>
    internal static unsafe void DestroySectionRange(SectionVector* vector, CIniFile.section* _First, CIniFile.section* _Last)
    {
        for (CIniFile.section* item = _First; (nint)item != (nint)_Last; item = (CIniFile.section*)((nint)item + 72))
        {
            DestroySection(item);
        }
    }

    internal static unsafe void DeallocateSections(SectionAllocator* allocator, CIniFile.section* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// A null _Ptr skips construction but still counts as complete. The finally branch runs only if
    /// ConstructStdString throws.
    /// </summary>
    internal static unsafe void ConstructEntry(EntryAllocator* allocator, basic_string* _Ptr, basic_string* _Val)
    {
        void* place = _Ptr;
        bool complete = false;
        try
        {
            if (_Ptr != null)
            {
                ConstructStdString(_Ptr, _Val);
            }

            complete = true;
        }
        finally
        {
            if (!complete)
            {
                delete(_Ptr, place);
            }
        }
    }

    internal static unsafe void ResetReport(CAmverReport* report)
    {
        // Resets counts A to C to 0 and the flag at offset 32 to 1, and clears the fields at 36 to
        // 44 and the comment. IsReportEmpty checks the way point for emptiness and these last three
        // fields.
        ResetWayPoint(GetHeldWayPoint((ReportWayPointHolder*)((nint)report + 12)));
        *(int*)((nint)report + 20) = 0;
        *(int*)((nint)report + 24) = 0;
        *(int*)((nint)report + 28) = 0;
        *(int*)((nint)report + 32) = 1;
        *(int*)((nint)report + 36) = 0;
        *(int*)((nint)report + 40) = 0;
        *(int*)((nint)report + 44) = 0;
        EmptyString((CSimpleStringT*)((nint)report + 48));
    }

    internal static unsafe int IsReportEmpty(CAmverReport* report)
    {
        int result = 0;
        // Only the way point and the fields at 36, 40 and 44 are checked; counts A to C and the
        // flag play no part. For example, count A of 5 with an empty way point and those three
        // fields at 0 still gives 1.
        if (IsWayPointEmpty(GetHeldWayPoint((ReportWayPointHolder*)((nint)report + 12))) == 1u && *(int*)((nint)report + 36) == 0 && *(int*)((nint)report + 40) == 0 && *(int*)((nint)report + 44) == 0)
        {
            result = 1;
        }

        return result;
    }

    internal static unsafe int GetReportCountA(CAmverReport* report)
    {
        return *(int*)((nint)report + 20);
    }

    internal static unsafe int GetReportCountB(CAmverReport* report)
    {
        return *(int*)((nint)report + 24);
    }

    internal static unsafe int GetReportCountC(CAmverReport* report)
    {
        return *(int*)((nint)report + 28);
    }

    internal static unsafe int GetReportFlag(CAmverReport* report)
    {
        // Reading the flag can also write it. When all three counts are 0 the flag is forced to 1
        // before it is returned. Otherwise the stored value is returned as is, which may be 0.
        if (*(int*)((nint)report + 20) == 0 && *(int*)((nint)report + 24) == 0 && *(int*)((nint)report + 28) == 0)
        {
            *(int*)((nint)report + 32) = 1;
        }

        return *(int*)((nint)report + 32);
    }

    internal static unsafe void SetReportComment(CAmverReport* report, CStringT* sComment)
    {
        // The comment is copied into the string at offset 48, the same string ResetReport empties.
        CopyStringHandle((CStringT*)((nint)report + 48), sComment);
    }

    internal static unsafe bool EqualsNativeString(sbyte* psz1, CStringT* str2)
    {
        // CompareStrings returns 0 on a match. The pair and pointer variants below use that same
        // test, negated for inequality.
        return CompareStrings(str2, psz1) == 0;
    }

    internal static unsafe void ExchangeDialogData(CWnd* wnd, CDataExchange* pDX)
    {
    }

    internal static unsafe void DisableWindowInput(CWnd* wnd)
    {
        // EnableWindow receives 0 here and 1 in EnableWindowInput, acting on the handle at offset
        // 32.
        EnableWindow(*(int*)((nint)wnd + 32), 0);
    }

    internal static unsafe void EnableWindowInput(CWnd* wnd)
    {
        EnableWindow(*(int*)((nint)wnd + 32), 1);
    }

    internal static unsafe int CreateDialogFromId(CDialog* dialog, uint nIDTemplate, CWnd* pParentWnd)
    {
        // The template id travels as a pointer-sized value holding just its low 16 bits, the Win32
        // convention for integer resource ids. An id of 70000 would therefore arrive as 4464.
        return DialogCreate(dialog, (sbyte*)(ushort)nIDTemplate, pParentWnd);
    }

    internal static unsafe int GetDocumentModified(CDocument* document)
    {
        // The modified flag lives at offset 72 of the document, and SetDocumentModified writes the
        // same field.
        return *(int*)((nint)document + 72);
    }

    internal static unsafe void SetDocumentModified(CDocument* document, int bModified)
    {
        *(int*)((nint)document + 72) = bModified;
    }

    internal static unsafe CObject* CreateAmverReporterDoc()
    {
        // If allocation returns null, the constructor is skipped and null is returned.
        CAmverReporterDoc* memory = (CAmverReporterDoc*)@new(1040u);
        CAmverReporterDoc* result = null;
        bool complete = false;
        try
        {
            if (memory != null)
            {
                result = AmverReporterDocConstruct(memory);
            }

            complete = true;
        }
        finally
        {
            if (!complete)
            {
                // Runs only when AmverReporterDocConstruct throws: the raw 1040-byte block is
                // freed through FreeRaw and the exception keeps propagating.
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&FreeRaw), memory);
            }
        }

        return (CObject*)result;
    }

    internal static unsafe void SetLastSpeedForAll(CAmverReporterDoc* document, CStringT* sLastSpeedForAll)
    {
        // The document fields are reached by offset. These are last speed for all at 1012, report
        // type at 964, speed-radio flag at 956 and position at 1016.
        CopyStringHandle((CStringT*)((nint)document + 1012), sLastSpeedForAll);
    }

    internal static unsafe CAmverReporterDoc.EAmverReportType GetAmverReportType(CAmverReporterDoc* document)
    {
        return (CAmverReporterDoc.EAmverReportType)(*(int*)((nint)document + 964));
    }

    internal static unsafe void SetPosition(CAmverReporterDoc* document, int* iPosition)
    {
        *(int*)((nint)document + 1016) = *iPosition;
    }

    internal static unsafe int GetUseSpeedRadio(CAmverReporterDoc* document)
    {
        return *(int*)((nint)document + 956);
    }

    internal static unsafe void SetUseSpeedRadio(CAmverReporterDoc* document, int* bUseSpeedRadio)
    {
        *(int*)((nint)document + 956) = *bUseSpeedRadio;
    }

    internal static unsafe int ComputeReportResult(CAmverReporterDoc* document)
    {
        int result = 1;
        // ComputeLegs runs only when IsDepartureComplete, IsDestinationComplete and IsRouteComplete
        // all return nonzero. Otherwise the result is 0.
        if (IsDepartureComplete(document) == 0 || IsDestinationComplete(document) == 0 || IsRouteComplete(document) == 0)
        {
            result = 0;
        }

        if (result == 1)
        {
            result = ComputeLegs(document);
        }

        return result;
    }

    internal static unsafe int IsDocumentDirty(CAmverReporterDoc* document)
    {
        // Any nonzero stored flag is normalized to 1, so a stored 5 gives 1.
        return GetDocumentModified((CDocument*)document) != 0 ? 1 : 0;
    }

    internal static unsafe void SerializeDocument(CAmverReporterDoc* document, CArchive* ar)
    {
    }

    internal static unsafe bool EqualsNativeStringPair(CStringT* str1, CStringT* str2)
    {
        // The second string's characters are taken out with GetString, then compared against the
        // first string.
        return CompareStrings(str1, GetString((CSimpleStringT*)str2)) == 0;
    }

    internal static unsafe bool EqualsNativeStringPointer(CStringT* str1, sbyte* psz2)
    {
        return CompareStrings(str1, psz2) == 0;
    }

    internal static unsafe bool NotEqualsNativeStringPair(CStringT* str1, CStringT* str2)
    {
        return CompareStrings(str1, GetString((CSimpleStringT*)str2)) != 0;
    }

    internal static unsafe bool NotEqualsNativeStringPointer(CStringT* str1, sbyte* psz2)
    {
        return CompareStrings(str1, psz2) != 0;
    }

    internal static unsafe std.WayPointIterator* GetWayPointBegin(std.WayPointVector* vector, std.WayPointIterator* iterator)
    {
        // Way point elements are 8 bytes wide. This is the only iterator helper for this vector
        // here, and it uses the same layout and range check as the other begin helpers.
        OwnedPointer* first = (OwnedPointer*)*(int*)((nint)vector + 12);
        *(int*)iterator = 0;
        if ((nuint)first > (uint)(*(int*)((nint)vector + 16)))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)first;
        return iterator;
    }

    internal static unsafe uint GetElementCount(std.WayPointVector* vector)
    {
        // The byte distance from first to last is shifted right by 3 to give the count of 8-byte
        // elements. A 24-byte span gives 3.
        return (uint)(*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12) >> 3);
    }

    /// <summary>
    /// The whole 64-bit span value is stored in the first eight bytes of the span, and the same
    /// pointer is returned.
    /// </summary>
    internal static unsafe ATL.CTimeSpan* CTimeSpanConstruct(ATL.CTimeSpan* span, long time)
    {
        *(long*)span = time;
        return span;
    }

    internal static unsafe int ComputeWayPointDistance(CAmverReporterDoc* pDocument, OwnedPointer* pSourceWayPoint, OwnedPointer* pDestinationWayPoint, double* dTimeElapsedBetweenWayPoints, double* dDistance)
    {
        // Three ways of finding a leg are tried in a fixed order: positions and times, then
        // positions and speed, then times and speed. The first nonzero result ends the search. The
        // result is 0 only if all three return 0.
        int found = LegFromPositionsAndTimes(pDocument, pSourceWayPoint, pDestinationWayPoint, dTimeElapsedBetweenWayPoints, dDistance);
        if (found == 0)
        {
            found = LegFromPositionsAndSpeed(pDocument, pSourceWayPoint, pDestinationWayPoint, dTimeElapsedBetweenWayPoints, dDistance);
            if (found == 0)
            {
                found = LegFromTimesAndSpeed(pDocument, pSourceWayPoint, pDestinationWayPoint, dTimeElapsedBetweenWayPoints, dDistance);
            }
        }

        return found;
    }

    internal static unsafe void DestroyStringVectorProxy(std.StringVectorProxy* proxy)
    {
        delete((void*)*(int*)proxy);
    }

    internal static unsafe std.StringIterator* GetStringBegin(std.StringVector* vector, std.StringIterator* iterator)
    {
        // The string vector holds 4-byte string handles and uses the same layout and range check
        // as the other vectors.
        CStringT* first = (CStringT*)*(int*)((nint)vector + 12);
        *(int*)iterator = 0;
        if ((nuint)first > (uint)(*(int*)((nint)vector + 16)))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)first;
        return iterator;
    }

    internal static unsafe std.StringIterator* GetStringEnd(std.StringVector* vector, std.StringIterator* iterator)
    {
        CStringT* last = (CStringT*)*(int*)((nint)vector + 16);
        *(int*)iterator = 0;
        if ((uint)(*(int*)((nint)vector + 12)) > (nuint)last)
        {
            _invalid_parameter_noinfo();
        }

        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)last;
        return iterator;
    }

    internal static unsafe bool ReserveStringBuffer(std.StringVector* vector, uint _Capacity)
    {
        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }

        // The largest count of 4-byte handles whose byte size fits in 32 bits: 1073741823 × 4 =
        // 4294967292.
        if (1073741823u < _Capacity)
        {
            ThrowVectorTooLong();
        }

        // For 5 handles, end-of-storage is the buffer plus 20.
        CStringAllocator* allocator = (CStringAllocator*)((nint)vector + 8);
        CStringT* result = AllocateStrings(allocator, _Capacity);
        *(int*)((nint)vector + 12) = (int)result;
        *(int*)((nint)vector + 16) = (int)result;
        *(int*)((nint)vector + 20) = (int)((int)_Capacity * 4 + (nint)result);
        return true;
    }

    internal static unsafe void ClearStringBuffer(std.StringVector* vector)
    {
        // Each handle from first to last is destroyed, the buffer is freed, and the three pointers
        // are always zeroed.
        uint first = (uint)(*(int*)((nint)vector + 12));
        if (first != 0u)
        {
            CStringT* last = (CStringT*)*(int*)((nint)vector + 16);
            for (CStringT* value = (CStringT*)first; (nint)value != (nint)last; value = (CStringT*)((nint)value + 4))
            {
                DestroyStringHandle(value);
            }

            delete((void*)*(int*)((nint)vector + 12));
        }

        *(int*)((nint)vector + 12) = 0;
        *(int*)((nint)vector + 16) = 0;
        *(int*)((nint)vector + 20) = 0;
    }

    /// <summary>
    /// Destroys the handles in [_First, _Last) one 4-byte slot at a time, leaving the memory
    /// allocated.
    /// </summary>
    internal static unsafe void DestroyStringRange(std.StringVector* vector, CStringT* _First, CStringT* _Last)
    {
        for (CStringT* slot = _First; (nint)slot != (nint)_Last; slot = (CStringT*)((nint)slot + 4))
        {
            DestroyStringHandle(slot);
        }
    }

    internal static unsafe void DeallocateStrings(CStringAllocator* allocator, CStringT* _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    internal static unsafe CStringT* CopyStringRange(CStringT* _First, CStringT* _Last, CStringT* _Dest)
    {
        // The result is the start of the destination range, _Dest minus the source length rounded
        // to whole 4-byte handles. For 3 handles (12 bytes), it is _Dest minus 12. An empty range
        // returns _Dest unchanged.
        CStringT* start = (CStringT*)((nint)_Dest - ((nint)_Last - (nint)_First >> 2 << 2));
        CStringT* source = _Last;
        if ((nint)_First != (nint)_Last)
        {
            // Adding this byte offset to a source slot gives the matching destination slot, so the
            // copies mirror the source layout and end just before _Dest.
            CStringT* offset = (CStringT*)((nint)_Dest - (nint)_Last);
            do
            {
                source = (CStringT*)((nint)source - 4);
                // Copying runs from the last handle back to the first. A destination that overlaps
                // the source from above is therefore read before it is overwritten.
                CopyStringHandle((CStringT*)((nint)offset + (nint)source), source);
            }
            while ((nint)source != (nint)_First);
        }

        return start;
    }

    internal static unsafe void ConstructString(CStringAllocator* allocator, CStringT* _Ptr, CStringT* _Val)
    {
        // Same shape as ConstructEntry: a null _Ptr is skipped, and the finally branch acts only
        // if ConstructStringHandle throws.
        void* place = _Ptr;
        bool complete = false;
        try
        {
            if (_Ptr != null)
            {
                ConstructStringHandle(_Ptr, _Val);
            }

            complete = true;
        }
        finally
        {
            if (!complete)
            {
                delete(_Ptr, place);
            }
        }
    }

    internal static unsafe int PostWindowMessage(CWnd* wnd, uint message, uint wParam, int lParam)
    {
        // Posts to the window handle at offset 32 and returns the PostMessageA result unchanged.
        return PostMessageA(*(int*)((nint)wnd + 32), message, wParam, lParam);
    }

    internal static unsafe void HandleWindowTimer(CWnd* wnd, uint nIDEvent)
    {
        // The timer id is ignored, and the message goes to the window's default processing.
        WindowDefault(wnd);
    }

    internal static unsafe int GetAccessibleChild(CFormView* view, tagVARIANT varChild, IDispatch** ppdispChild)
    {
        // The accessibility methods here forward to the CWnd versions, treating the form view as
        // its window.
        return WndGetAccessibleChild((CWnd*)view, varChild, ppdispChild);
    }

    /// <summary>
    /// The count comes from the CWnd accessibility helper, and the result code is 0 in every case.
    /// </summary>
    internal static unsafe int GetChildCount(CFormView* view, int* pcountChildren)
    {
        *pcountChildren = WndGetAccessibleChildCount((CWnd*)view);
        return 0;
    }

    internal static unsafe int GetAccessibleName(CFormView* view, tagVARIANT varChild, char** pszName)
    {
        return WndGetAccessibleName((CWnd*)view, varChild, pszName);
    }

    internal static unsafe int LocateAccessible(CFormView* view, int* pxLeft, int* pyTop, int* pcxWidth, int* pcyHeight, tagVARIANT varChild)
    {
        return WndGetAccessibleLocation((CWnd*)view, varChild, pxLeft, pyTop, pcxWidth, pcyHeight);
    }

    internal static unsafe int HitTestAccessible(CFormView* view, int xLeft, int yTop, tagVARIANT* pvarChild)
    {
        return WndHitTestAccessible((CWnd*)view, xLeft, yTop, pvarChild);
    }

    internal static unsafe CObject* CreateAmverReporterView()
    {
        // Follows the same pattern as CreateAmverReporterDoc, but with a 224-byte block and the
        // view constructor. A null allocation yields null, and a throwing constructor frees the
        // block.
        CAmverReporterView* memory = (CAmverReporterView*)@new(224u);
        CAmverReporterView* result = null;
        bool complete = false;
        try
        {
            if (memory != null)
            {
                result = AmverReporterViewConstruct(memory);
            }

            complete = true;
        }
        finally
        {
            if (!complete)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&FreeRaw), memory);
            }
        }

        return (CObject*)result;
    }

    internal static unsafe CRuntimeClass* ViewGetBaseClass()
    {
        // The view reports the form view runtime class as its base.
        return FormViewRuntimeClass();
    }

    internal static unsafe MessageMap* ViewGetMessageMap(CAmverReporterView* view)
    {
        return ViewMessageMap();
    }

    internal static unsafe int ViewPreCreateWindow(CAmverReporterView* view, tagCREATESTRUCTA* cs)
    {
        // Creation parameters pass to the CWnd handling unchanged.
        return WndPreCreateWindow((CWnd*)view, cs);
    }

    internal static unsafe CRuntimeClass* DocumentGetBaseClass()
    {
        // The document reports the plain object runtime class as its base.
        return ObjectRuntimeClass();
    }
}
