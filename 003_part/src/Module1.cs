/*
 * Runs the load and unload bookkeeping for a module that mixes managed and native code, and
 * provides thin helpers over native objects that are reached through fixed byte offsets. Loading
 * increments __lockCount and records a failure message in a GCHandle slot before each stage, so a
 * failure can be reported with the stage that was running. Domain unload and load failure both
 * give the count back and release the module when it reaches zero. A reference-counted lock object
 * guards creation of the at-exit tables. The vector helpers all share one layout: begin, last and
 * end pointers at offsets 12, 16 and 20, with 28-byte strings, 72-byte sections, 24-byte rows and
 * 8-byte doubles.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;
using std;

internal unsafe partial class Module1
{
    /// <summary>
    /// Uses uint.MaxValue as the "not set" value for both reason fields. Returns true when the
    /// DllMain reason is unset, or when the vcclrit reason is set. Otherwise it returns true only
    /// if the DllMain reason is neither 1 nor 0. Example: a DllMain reason of 1 with the vcclrit
    /// reason unset gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsProcessAttachPending()
    {
        bool dllMainReasonSet = __native_dllmain_reason != uint.MaxValue;
        if (!dllMainReasonSet)
        {
            return true;
        }

        bool vcclritReasonSet = __native_vcclrit_reason != uint.MaxValue;
        if (vcclritReasonSet)
        {
            return true;
        }

        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Ignores the cookie argument, keeps a constant alive and always reports 0.
    /// </summary>
    internal static int KeepAliveCookie(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this is true in two cases: the default domain
    /// while it is not passivated, or a secondary domain where DllMain has not registered and
    /// native startup is still uninitialized.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsStartupCleanup()
    {
        return IsDefaultAppDomain() && !_dlldomain_is_passivated
            || IsSecondaryAppDomain() && !__native_dllmain_reg && __native_startup_state == __enative_startup_state.__uninitialized;
    }

    /// <summary>
    /// Setting this to 0 makes OnDomainUnload do nothing until the field is set again.
    /// </summary>
    internal static void ClearUnloadHandlerActive()
    {
        UnloadHandlerActive = 0;
    }

    /// <summary>
    /// Clearing this re-arms OnDomainUnload so that its next call can run the exit work once more.
    /// </summary>
    internal static void ResetExitGuard()
    {
        UnloadHandlerEntered = 0;
    }

    internal static void ClearInitializationCompleted()
    {
        InitializationCompleted = false;
    }

    /// <summary>
    /// The four reset methods below each return one stage's progress state to NotStarted, so that
    /// stage's initialization will be treated as not yet begun.
    /// </summary>
    internal static void ResetVtablesProgress()
    {
        VtablesState = CrtImplementationDetails.Progress.State.NotStarted;
    }

    internal static void ResetNativeProgress()
    {
        NativeState = CrtImplementationDetails.Progress.State.NotStarted;
    }

    internal static void ResetPerProcessProgress()
    {
        PerProcessState = CrtImplementationDetails.Progress.State.NotStarted;
    }

    internal static void ResetPerAppDomainProgress()
    {
        PerAppDomainState = CrtImplementationDetails.Progress.State.NotStarted;
    }

    /// <summary>
    /// Records the stage message before starting the work, so a throw from InitializeDefaultDomain
    /// is reported with this text.
    /// </summary>
    internal static void LoadDefaultDomain(CrtImplementationDetails.LanguageSupport* e)
    {
        SetHandleMessage((GcRootString*)e, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomain();
    }

    /// <summary>
    /// The handler is registered only after the message is recorded, so a failure during
    /// registration reports this text.
    /// </summary>
    [DebuggerStepThrough]
    internal static void RegisterUnloadHandler(CrtImplementationDetails.LanguageSupport* e)
    {
        SetHandleMessage((GcRootString*)e, "The C++ module failed to load during registration for the unload events.\n");
        RegisterDomainUnload(new EventHandler(OnDomainUnload));
    }

    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callback first, then clears the passivated flag and the DllMain registration
    /// flag. Because of that order, NeedsStartupCleanup sees the domain as active again afterwards.
    /// Always returns 0.
    /// </summary>
    internal static int ExitDomainCleanup(void* cookie)
    {
        _exit_callback();
        _dlldomain_is_passivated = false;
        // _cexit runs only while __native_crt_initialized is set, and clearing it makes _cexit run
        // at most once each time it is set. The startup state goes back to uninitialized with it.
        if (__native_crt_initialized)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            __native_crt_initialized = false;
        }

        __native_dllmain_reg = false;
        return 0;
    }

    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnDomainUnload(object source, EventArgs arguments)
    {
        // Runs at most once until ResetExitGuard clears UnloadHandlerEntered, because the exchange
        // lets only the first caller that finds UnloadHandlerEntered at 0 through. Nothing happens
        // while UnloadHandlerActive is 0.
        if (UnloadHandlerActive != 0 && Interlocked.Exchange(ref UnloadHandlerEntered, 1) == 0)
        {
            // __lockCount is decremented before the callback runs, and ReleaseModule follows only
            // when this decrement brought __lockCount to zero.
            bool lastReference = Interlocked.Decrement(ref __lockCount) == 0;
            // The app exit callback runs whether or not this was the last reference. Only the
            // module release depends on the count.
            _app_exit_callback();
            if (lastReference)
            {
                ReleaseModule();
            }
        }
    }

    /// <summary>
    /// Undoes the __lockCount increment made by LoadNativeModuleSafely and runs the same exit steps
    /// as OnDomainUnload. If that cleanup throws, the cleanup exception is wrapped as a nested load
    /// exception with innerException as the original failure. A throw that is not an Exception
    /// passes null in its place.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static void ReleaseAfterFailure(CrtImplementationDetails.LanguageSupport* e, Exception innerException)
    {
        try
        {
            bool lastReference = Interlocked.Decrement(ref __lockCount) == 0;
            RunAppExitCallback();
            if (lastReference)
            {
                ReleaseModule();
            }
        }
        catch (Exception exception)
        {
            ThrowNestedModuleLoadException(innerException, exception);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// Wraps the whole native module load. After setting a generic failure message and counting one
    /// reference, any failure gives back that reference and then rethrows as a module load
    /// exception.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static void LoadNativeModuleSafely(CrtImplementationDetails.LanguageSupport* e)
    {
        bool counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetHandleMessage((GcRootString*)e, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in the finally of an empty try, so it and setting counted run as
            // one unit. The handlers use counted to tell whether __lockCount has to be given back.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref __lockCount);
                counted = true;
            }

            // If anything inside sets a more specific message in the slot, that text replaces the
            // generic one in the exception thrown below.
            InitializeModuleCore(e);
        }
        catch (Exception exception)
        {
            // The increment is undone only if it happened; otherwise __lockCount would drop below
            // its true count.
            if (counted)
            {
                ReleaseAfterFailure(e, exception);
            }

            // The message is read from the slot at the time of failure, so it names the last stage
            // that recorded one.
            ThrowModuleLoadException(GetHandleMessage((GcRootString*)e), exception);
        }
        catch
        {
            if (counted)
            {
                ReleaseAfterFailure(e, null);
            }

            ThrowModuleLoadException(GetHandleMessage((GcRootString*)e), (Exception)null);
        }
    }

    /// <summary>
    /// The slot must be allocated before SetHandleMessage or GetHandleMessage touches it, and freed
    /// exactly once with FreeNativeHandle.
    /// </summary>
    internal static CrtImplementationDetails.LanguageSupport* AttachNativeHandle(CrtImplementationDetails.LanguageSupport* e)
    {
        AllocHandleSlot((GcRootString*)e);
        return e;
    }

    internal static void FreeNativeHandle(CrtImplementationDetails.LanguageSupport* e)
    {
        FreeHandleSlot((GcRootString*)e);
    }

    [DebuggerStepThrough]
    internal static GcRootString* AllocHandleSlot(GcRootString* e)
    {
        // Allocates a handle with no target yet and stores its raw value in the first
        // pointer-sized word at e. That word is the only record of the handle.
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(void**)e = handle.ToPointer();
        return e;
    }

    [DebuggerStepThrough]
    internal static void FreeHandleSlot(GcRootString* e)
    {
        IntPtr pointer = new IntPtr(*(void**)e);
        GCHandle handle = (GCHandle)pointer;
        // Frees the handle and then nulls the stored word, so that a later read sees an empty
        // slot.
        handle.Free();
        *(void**)e = null;
    }

    /// <summary>
    /// Replaces the handle's target with the string, and returns the same slot so calls can be
    /// chained.
    /// </summary>
    [DebuggerStepThrough]
    internal static GcRootString* SetHandleMessage(GcRootString* e, string t)
    {
        IntPtr pointer = new IntPtr(*(void**)e);
        GCHandle handle = (GCHandle)pointer;
        handle.Target = t;
        return e;
    }

    /// <summary>
    /// Returns the string last stored by SetHandleMessage, or null if none was set since
    /// allocation.
    /// </summary>
    internal static string GetHandleMessage(GcRootString* e)
    {
        IntPtr pointer = new IntPtr(*(void**)e);
        GCHandle handle = (GCHandle)pointer;
        return (string)handle.Target;
    }

    [DebuggerStepThrough]
    internal static ValueType GetStoredHandleValue()
    {
        // Returns null when LockHandle is unset; otherwise the handle is returned boxed as a GCHandle.
        if (LockHandle != null)
        {
            IntPtr pointer = new IntPtr(LockHandle);
            return GCHandle.FromIntPtr(pointer);
        }

        return null;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasLockObject()
    {
        // The lock counts as present whenever GetLockObject returns non-null. The lock helpers
        // below all rely on this test.
        return GetLockObject() != null;
    }

    [DebuggerStepThrough]
    internal static void EnsureLockObject()
    {
        // Creating the lock object resets LockRefCount to 0, so after this call LockRefCount counts
        // EnsureLockObject calls since creation.
        if (!HasLockObject())
        {
            object lockObject = new object();
            LockHandle = null;
            // LockHandle is cleared just before CreateLockHandle is called with the new object.
            CreateLockHandle(lockObject);
            LockRefCount = 0;
        }

        LockRefCount = LockRefCount + 1;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        // Enters the monitor only when the lock object exists, and returns false without blocking
        // otherwise. Each true result must be matched by a TryExitLock call.
        bool entered = false;
        if (HasLockObject())
        {
            Monitor.Enter(GetLockObject());
            entered = true;
        }

        return entered;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool exited = false;
        if (HasLockObject())
        {
            Monitor.Exit(GetLockObject());
            exited = true;
        }

        return exited;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnsureAndCheckLock()
    {
        // Increments LockRefCount, creating the lock object first if needed, and then reports
        // whether a lock object now exists.
        EnsureLockObject();
        return HasLockObject();
    }

    [DebuggerStepThrough]
    internal static void ReleaseLockCount()
    {
        // Each call must match one EnsureLockObject; when the count returns to 0, DestroyLockHandle runs.
        LockRefCount = LockRefCount - 1;
        if (LockRefCount == 0)
        {
            // Example: two EnsureLockObject calls leave the count at 2, and the second
            // ReleaseLockCount brings it to 0 and destroys the handle.
            DestroyLockHandle();
        }
    }

    [DebuggerStepThrough]
    internal static int _initatexit_m()
    {
        // Returns 0 and allocates nothing when no lock object can be obtained. Otherwise it
        // returns 1 after setting up an empty table.
        int result = 0;
        if (EnsureAndCheckLock())
        {
            // 128 bytes hold 32 entries of 4 bytes each, and __exit_list_size records that capacity. The begin
            // pointer is stored encoded, and begin equal to end means the list is empty.
            IntPtr table = Marshal.AllocHGlobal(128);
            __onexitbegin_m = (delegate*<void>*)_encode_pointer(table.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32u;
            result = 1;
        }

        return result;
    }

    [DebuggerStepThrough]
    internal static int _initatexit_app_domain()
    {
        // Sets up the per-domain table with the same 128-byte, 32-entry layout. It returns 1 even
        // when EnsureAndCheckLock fails and no table is allocated.
        if (EnsureAndCheckLock())
        {
            IntPtr table = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(table.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }

        return 1;
    }

    internal static sbyte* GetLogicErrorMessage(std.logic_error* e)
    {
        // Reads the string object stored 12 bytes into the logic_error and returns a pointer to
        // its characters.
        return GetStdStringChars((basic_string*)((byte*)e + 12));
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the incoming pointer value as a metadata token, resolves it against this module's
    /// handle, and returns the native entry point of the resolved method.
    /// </summary>
    [DebuggerStepThrough]
    internal static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        IntPtr functionPointer;
        RuntimeMethodHandle methodHandle;
        ModuleHandle module = GetThisModuleHandle();
        methodHandle = module.ResolveMethodHandle((int)(void*)methodToken);
        functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    internal static void ThrowOnHResult(int hr)
    {
        // This one HRESULT value is sent to AfxThrowMemoryException. Every other value, and this
        // one too if that call returns, goes to AfxThrowOleException.
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }

        AfxThrowOleException(hr);
    }

    internal static void SerializeObjectNoOp(CObject* e, CArchive* ar)
    {
    }

    /// <summary>
    /// Also serves as the unwind deleter in CreateDataLoggerDoc.
    /// </summary>
    internal static void DeleteMemory(void* p)
    {
        delete(p);
    }

    internal static void* AllocateMemory(uint nSize)
    {
        return @new(nSize);
    }

    internal static void AssertValidObject(CObject* e)
    {
    }

    internal static void DumpObject(CObject* e, CDumpContext* dc)
    {
    }

    internal static void RegisterAtExitHandler()
    {
        // Registers DestroyTheApp through _atexit_m.
        _atexit_m((delegate*<void>)&DestroyTheApp);
    }

    internal static void DestroyMetApp(CMetApp* e)
    {
        DestroyAmverSeasApp((CAmverSeasApp*)e);
    }

    internal static void DestroyDataLoggerApp(CAutoImetDataLoggerApp* e)
    {
        DestroyAmverSeasApp((CAmverSeasApp*)e);
    }

    internal static int InitializeDataLoggerApp(CAutoImetDataLoggerApp* e)
    {
        return BaseInitializeApp((CAmverSeasApp*)e);
    }

    /// <summary>
    /// This two-pointer overload has an empty body. The construct helpers call it when a
    /// constructor throws, so no memory is freed on that path.
    /// </summary>
    internal static void delete(void* e, void* f)
    {
    }

    internal static void DoDataExchange(CWnd* e, CDataExchange* pDX)
    {
    }

    internal static void DisableControl(CWnd* e)
    {
        // The int 32 bytes into the window object is passed as the window handle, and 0 disables
        // the window. EnableControl passes 1 to enable it.
        EnableWindow(*(int*)((byte*)e + 32), 0);
    }

    internal static void EnableControl(CWnd* e)
    {
        EnableWindow(*(int*)((byte*)e + 32), 1);
    }

    internal static int CreateDialogFromId(CDialog* e, uint nIDTemplate, CWnd* pParentWnd)
    {
        // The template ID is passed in the pointer argument as a 16-bit value. This is the Win32
        // way of giving an integer resource ID where a name is expected.
        return DialogCreate(e, (sbyte*)(ushort)nIDTemplate, pParentWnd);
    }

    internal static CRuntimeClass* GetTransmissionDlgBaseClass()
    {
        return DialogRuntimeClass();
    }

    internal static void ExchangeTransmissionDlgData(CArchiveTransmissionDlg* e, CDataExchange* pDX)
    {
        // Binds control 1031 to the int at offset 124 and control 1041 to the int at offset 128 as
        // check-box state. Control 1032 is bound to the window object at offset 132.
        DDX_Check(pDX, 1031, (int*)((byte*)e + 124));
        DDX_Check(pDX, 1041, (int*)((byte*)e + 128));
        DDX_Control(pDX, 1032, (CWnd*)((byte*)e + 132));
    }

    internal static void OnTransmissionDlgShow(CArchiveTransmissionDlg* e, int bShow, uint nStatus)
    {
        // Lets default show processing run first, then applies EnableTransmissionControl. The
        // bShow and nStatus arguments are not used.
        WindowDefault((CWnd*)e);
        EnableTransmissionControl(e);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TextNotEquals(CString* str1, CString* str2)
    {
        return CompareStrings(str1, GetString(str2)) != 0;
    }

    internal static void ReleaseAllocatorBuffer(ElementAllocator* e)
    {
        delete(*(void**)e);
    }

    internal static void ReleaseBufferOwner(ElementBuffer* e)
    {
        delete(*(void**)e);
    }

    /// <summary>
    /// Builds a two-word iterator at f: the container's first word, then the begin pointer at
    /// offset 12. It first checks that begin is not past last, and calls _invalid_parameter_noinfo
    /// if it is.
    /// </summary>
    internal static StringRange* GetStringRange(StringVector* e, StringRange* f)
    {
        basic_string* first = *(basic_string**)((byte*)e + 12);
        *(int*)f = 0;
        if (!((uint)first <= *(uint*)((byte*)e + 16)))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)f = *(int*)e;
        *(basic_string**)((byte*)f + 4) = first;
        return f;
    }

    /// <summary>
    /// Same as GetStringRange, but the iterator points at the last pointer, which is one past the
    /// final string.
    /// </summary>
    internal static StringRange* GetStringRangeFromEnd(StringVector* e, StringRange* f)
    {
        basic_string* last = *(basic_string**)((byte*)e + 16);
        *(int*)f = 0;
        if (!(*(uint*)((byte*)e + 12) <= (uint)last))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)f = *(int*)e;
        *(basic_string**)((byte*)f + 4) = last;
        return f;
    }

    /// <summary>
    /// Always zeroes begin, last and end first, so a zero capacity leaves an empty vector and
    /// returns false. 153391689 is the largest count whose size of count times 28 bytes fits in 32
    /// bits. Example: a capacity of 3 allocates 84 bytes, sets begin and last to the block, and
    /// sets end to block + 84.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReserveElements(StringVector* e, uint _Capacity)
    {
        *(int*)((byte*)e + 12) = 0;
        *(int*)((byte*)e + 16) = 0;
        *(int*)((byte*)e + 20) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }

        if (153391689u < _Capacity)
        {
            ThrowVectorTooLong();
        }

        basic_string* block = (basic_string*)@new(_Capacity * 28u);
        *(basic_string**)((byte*)e + 12) = block;
        *(basic_string**)((byte*)e + 16) = block;
        *(basic_string**)((byte*)e + 20) = (basic_string*)((byte*)block + (int)_Capacity * 28);
        return true;
    }

    /// <summary>
    /// Destroys only the constructed strings, from begin up to last in 28-byte steps. The unused
    /// capacity between last and end is never touched. A vector that was never allocated just has
    /// its three pointers zeroed.
    /// </summary>
    internal static void ClearElements(StringVector* e)
    {
        basic_string* current, last;
        uint first = *(uint*)((byte*)e + 12);
        if (first != 0u)
        {
            last = *(basic_string**)((byte*)e + 16);
            current = (basic_string*)first;
            if (current != last)
            {
                do
                {
                    DestroyElement(current);
                    current = (basic_string*)((byte*)current + 28);
                }
                while (current != last);
            }

            delete(*(void**)((byte*)e + 12));
        }

        *(int*)((byte*)e + 12) = 0;
        *(int*)((byte*)e + 16) = 0;
        *(int*)((byte*)e + 20) = 0;
    }

    /// <summary>
    /// The section vector counterpart of GetStringRange, with the same begin-before-last check.
    /// </summary>
    internal static SectionRange* GetSectionRange(SectionVector* e, SectionRange* f)
    {
        CIniFile.section* first = *(CIniFile.section**)((byte*)e + 12);
        *(int*)f = 0;
        if (!((uint)first <= *(uint*)((byte*)e + 16)))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)f = *(int*)e;
        *(CIniFile.section**)((byte*)f + 4) = first;
        return f;
    }

    /// <summary>
    /// The section vector counterpart of GetStringRangeFromEnd.
    /// </summary>
    internal static SectionRange* GetSectionRangeFromEnd(SectionVector* e, SectionRange* f)
    {
        CIniFile.section* last = *(CIniFile.section**)((byte*)e + 16);
        *(int*)f = 0;
        if (!(*(uint*)((byte*)e + 12) <= (uint)last))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)f = *(int*)e;
        *(CIniFile.section**)((byte*)f + 4) = last;
        return f;
    }

    /// <summary>
    /// 59652323 times 72 is the largest section block size that still fits in 32 bits. Otherwise
    /// this behaves the same as ReserveElements.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReserveSections(SectionVector* e, uint _Capacity)
    {
        *(int*)((byte*)e + 12) = 0;
        *(int*)((byte*)e + 16) = 0;
        *(int*)((byte*)e + 20) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }

        if (59652323u < _Capacity)
        {
            ThrowVectorTooLong();
        }

        CIniFile.section* block = (CIniFile.section*)@new(_Capacity * 72u);
        *(CIniFile.section**)((byte*)e + 12) = block;
        *(CIniFile.section**)((byte*)e + 16) = block;
        *(CIniFile.section**)((byte*)e + 20) = (CIniFile.section*)((byte*)block + (int)_Capacity * 72);
        return true;
    }

    /// <summary>
    /// Destroys the 72-byte sections from begin to last, then frees the block and zeroes the three
    /// pointers.
    /// </summary>
    internal static void ClearSections(SectionVector* e)
    {
        CIniFile.section* current, last;
        uint first = *(uint*)((byte*)e + 12);
        if (first != 0u)
        {
            last = *(CIniFile.section**)((byte*)e + 16);
            current = (CIniFile.section*)first;
            if (current != last)
            {
                do
                {
                    DestroySection(current);
                    current = (CIniFile.section*)((byte*)current + 72);
                }
                while (current != last);
            }

            delete(*(void**)((byte*)e + 12));
        }

        *(int*)((byte*)e + 12) = 0;
        *(int*)((byte*)e + 16) = 0;
        *(int*)((byte*)e + 20) = 0;
    }

    /// <summary>
    /// Destroys the strings in [_First, _Last) without freeing their storage. An empty range does
    /// nothing.
    /// </summary>
    internal static void DestroyElementRange(StringVector* e, basic_string* _First, basic_string* _Last)
    {
        basic_string* current = _First;
        if (_First != _Last)
        {
            do
            {
                DestroyElement(current);
                current = (basic_string*)((byte*)current + 28);
            }
            while (current != _Last);
        }
    }

    /// <summary>
    /// The count argument is ignored, and the whole block at _Ptr is released.
    /// </summary>
    internal static void DeallocateElements(StdStringAllocator* e, basic_string* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    internal static void DestroySectionRange(SectionVector* e, CIniFile.section* _First, CIniFile.section* _Last)
    {
        CIniFile.section* current = _First;
        if (_First != _Last)
        {
            do
            {
                DestroySection(current);
                current = (CIniFile.section*)((byte*)current + 72);
            }
            while (current != _Last);
        }
    }

    internal static void DeallocateSections(SectionAllocator* e, CIniFile.section* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Constructs a copy of *_Val in place at _Ptr, and skips construction when _Ptr is null. If
    /// the constructor throws, done stays false and the empty two-pointer delete runs before the
    /// exception continues.
    /// </summary>
    internal static void ConstructElementAt(StdStringAllocator* e, basic_string* _Ptr, basic_string* _Val)
    {
        void* place = (void*)_Ptr;
        bool done = false;
        try
        {
            if (_Ptr != null)
            {
                ConstructStdString(_Ptr, _Val);
            }

            done = true;
        }
        finally
        {
            if (!done)
            {
                delete((void*)_Ptr, place);
            }
        }
    }

    internal static int GetDocumentModified(CDocument* e)
    {
        // The modified flag is the int 72 bytes into the document object.
        return *(int*)((byte*)e + 72);
    }

    internal static void SetDocumentModified(CDocument* e, int bModified)
    {
        *(int*)((byte*)e + 72) = bModified;
    }

    /// <summary>
    /// Otherwise the window handle stored 32 bytes into pwndDest is passed to OpenSerialWnd.
    /// </summary>
    internal static int OpenSerialPort(CSerialMFC* e, sbyte* lpszDevice, CWnd* pwndDest, uint nComMsg, int lParam, uint dwInQueue, uint dwOutQueue)
    {
        HWND__* window;
        // A null destination window passes a null window handle to OpenSerialWnd.
        if (pwndDest == null)
        {
            window = null;
        }
        else
        {
            window = *(HWND__**)((byte*)pwndDest + 32);
        }

        return OpenSerialWnd((CSerialWnd*)e, lpszDevice, window, nComMsg, lParam, dwInQueue, dwOutQueue);
    }

    internal static CObject* CreateDataLoggerDoc()
    {
        // A failed allocation yields a null document rather than an exception from this method.
        CAutoImetDataLoggerDoc* memory = (CAutoImetDataLoggerDoc*)@new(3184u);
        bool constructed = false;
        CAutoImetDataLoggerDoc* document;
        try
        {
            if (memory != null)
            {
                document = ConstructDataLoggerDoc(memory);
            }
            else
            {
                document = null;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // Reached only when ConstructDataLoggerDoc throws. The raw 3184-byte block is then
                // freed through DeleteMemory before the exception propagates.
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&DeleteMemory, (void*)memory);
            }
        }

        return (CObject*)document;
    }

    internal static void CloseSerialPort(CSerialMFC* e)
    {
        CloseSerialWnd((CSerialWnd*)e);
    }

    /// <summary>
    /// The accessors below each read one field at a fixed offset in the document: the client
    /// pointer at 980, the connection state at 968, the sample count at 984 and the row buffer at
    /// 1024.
    /// </summary>
    internal static CWSocketClient* GetSocketClient(CAutoImetDataLoggerDoc* e)
    {
        return *(CWSocketClient**)((byte*)e + 980);
    }

    internal static int GetConnectionState(CAutoImetDataLoggerDoc* e)
    {
        return *(int*)((byte*)e + 968);
    }

    internal static int GetSampleCount(CAutoImetDataLoggerDoc* e)
    {
        return *(int*)((byte*)e + 984);
    }

    internal static int IsDocumentModified(CAutoImetDataLoggerDoc* e)
    {
        // Reduces any nonzero flag to exactly 1.
        return GetDocumentModified((CDocument*)e) != 0 ? 1 : 0;
    }

    internal static RowVector* GetPositionRows(CAutoImetDataLoggerDoc* e)
    {
        return *(RowVector**)((byte*)e + 1024);
    }

    internal static void UpdateSpeedMadeGood(CAutoImetDataLoggerDoc* e)
    {
        RowVector* rows = *(RowVector**)((byte*)e + 1024);
        // Rows 0 and 12 must both have their first two columns set, and -1 marks a missing value.
        // If any of the four is missing, the value at 656 keeps its old contents. The buffer must
        // hold at least 13 rows. The rhumb distance between the two rows is divided by 3, so 36
        // becomes 12.
        if (*DoubleAt(RowAt(rows, 0u), 0u) != -1d && *DoubleAt(RowAt(rows, 0u), 1u) != -1d
            && *DoubleAt(RowAt(rows, 12u), 0u) != -1d && *DoubleAt(RowAt(rows, 12u), 1u) != -1d)
        {
            *(double*)((byte*)e + 656) =
                CalculateRhumbDistance(DoubleAt(RowAt(rows, 0u), 0u), DoubleAt(RowAt(rows, 0u), 1u),
                                       DoubleAt(RowAt(rows, 12u), 0u), DoubleAt(RowAt(rows, 12u), 1u)) / 3d;
        }
    }

    /// <summary>
    /// Stores the bearing from the row 0 position to the row 12 position at offset 664.
    /// </summary>
    internal static void UpdateCourseMadeGood(CAutoImetDataLoggerDoc* e)
    {
        RowVector* rows = *(RowVector**)((byte*)e + 1024);
        // This uses the same -1 guard as UpdateSpeedMadeGood. The bearing runs from row 0 to row
        // 12, and the value at 664 is kept when any coordinate is missing.
        if (*DoubleAt(RowAt(rows, 0u), 0u) != -1d && *DoubleAt(RowAt(rows, 0u), 1u) != -1d
            && *DoubleAt(RowAt(rows, 12u), 0u) != -1d && *DoubleAt(RowAt(rows, 12u), 1u) != -1d)
        {
            *(double*)((byte*)e + 664) =
                ComputeBearing(DoubleAt(RowAt(rows, 0u), 0u), DoubleAt(RowAt(rows, 0u), 1u),
                               DoubleAt(RowAt(rows, 12u), 0u), DoubleAt(RowAt(rows, 12u), 1u));
        }
    }

    internal static void OnCloseDataLoggerDoc(CAutoImetDataLoggerDoc* e)
    {
        // The acquisition stops first (StopAcquisition: only while IsAcquiring returns 1 are the threads at 3172 and
        // 3176 stopped, followed by CloseAcquisitionPort). The base cleanup always runs last.
        StopAcquisition((int)e);
        DocumentOnCloseDocument((CDocument*)e);
    }

    internal static void SerializeDocument(CAutoImetDataLoggerDoc* e, CArchive* ar)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TextEqualsAnsi(CString* str1, sbyte* psz2)
    {
        return CompareStrings(str1, psz2) == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TextNotEquals(CString* str1, sbyte* psz2)
    {
        return CompareStrings(str1, psz2) != 0;
    }

    /// <summary>
    /// Rows are 24 bytes each, so a span of 72 bytes between begin and last gives 3.
    /// </summary>
    internal static uint GetRowCount(RowVector* e)
    {
        return (uint)((*(int*)((byte*)e + 16) - *(int*)((byte*)e + 12)) / 24);
    }

    internal static void ReleaseRowBuffer(RowBuffer* e)
    {
        delete(*(void**)e);
    }

    internal static void ReleaseRowBufferPtr(RowBufferPtr* e)
    {
        delete(*(void**)e);
    }

    internal static void ClearRowVector(RowVector* e)
    {
        uint first = *(uint*)((byte*)e + 12);
        if (first != 0u)
        {
            std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
            // DestroyRows releases each row's own storage before the row block itself is freed.
            DestroyRows((DoubleVector*)first, *(DoubleVector**)((byte*)e + 16), (RowAllocator*)((byte*)e + 8), tag);
            delete(*(void**)((byte*)e + 12));
        }

        *(int*)((byte*)e + 12) = 0;
        *(int*)((byte*)e + 16) = 0;
        *(int*)((byte*)e + 20) = 0;
    }

    /// <summary>
    /// Doubles need no per-element destruction, so only the block is freed before the pointers are
    /// zeroed.
    /// </summary>
    internal static void ClearDoubleVector(DoubleVector* e)
    {
        uint first = *(uint*)((byte*)e + 12);
        if (first != 0u)
        {
            delete((void*)first);
        }

        *(int*)((byte*)e + 12) = 0;
        *(int*)((byte*)e + 16) = 0;
        *(int*)((byte*)e + 20) = 0;
    }

    /// <summary>
    /// Destroys the rows in [_First, _Last) using the allocator stored 8 bytes into the vector. The
    /// row block itself is not freed.
    /// </summary>
    internal static void DestroyRowRange(RowVector* e, DoubleVector* _First, DoubleVector* _Last)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        DestroyRows(_First, _Last, (RowAllocator*)((byte*)e + 8), tag);
    }

    internal static void DeallocateRows(RowAllocator* e, DoubleVector* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// The double vector counterpart of GetStringRange, with the same check that begin is not past
    /// last.
    /// </summary>
    internal static DoubleRange* GetDoubleRange(DoubleVector* e, DoubleRange* f)
    {
        double* first = *(double**)((byte*)e + 12);
        *(int*)f = 0;
        if (!((uint)first <= *(uint*)((byte*)e + 16)))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)f = *(int*)e;
        *(double**)((byte*)f + 4) = first;
        return f;
    }

    internal static DoubleRange* GetDoubleRangeFromEnd(DoubleVector* e, DoubleRange* f)
    {
        double* last = *(double**)((byte*)e + 16);
        *(int*)f = 0;
        if (!(*(uint*)((byte*)e + 12) <= (uint)last))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)f = *(int*)e;
        *(double**)((byte*)f + 4) = last;
        return f;
    }

    /// <summary>
    /// 536870911 times 8 is the largest double block size that fits in 32 bits. Example: a capacity
    /// of 4 allocates 32 bytes with begin = last = block and end = block + 32.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReserveDoubles(DoubleVector* e, uint _Capacity)
    {
        *(int*)((byte*)e + 12) = 0;
        *(int*)((byte*)e + 16) = 0;
        *(int*)((byte*)e + 20) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }

        if (536870911u < _Capacity)
        {
            ThrowVectorTooLong();
        }

        double* block = (double*)@new(_Capacity * 8u);
        *(double**)((byte*)e + 12) = block;
        *(double**)((byte*)e + 16) = block;
        *(double**)((byte*)e + 20) = (double*)((byte*)block + (int)_Capacity * 8);
        return true;
    }

    /// <summary>
    /// Copies whole rows back to front so that the destination range ending at _Dest may overlap
    /// the source range if it lies later in memory. Returns the start of the destination. Example:
    /// two rows (48 bytes) with _Dest = D give D - 48, and the second row is copied first.
    /// </summary>
    internal static DoubleVector* CopyRowsBackward(DoubleVector* _First, DoubleVector* _Last, DoubleVector* _Dest)
    {
        DoubleVector* current;
        long offset;
        DoubleVector* result = (DoubleVector*)((byte*)_Dest - ((byte*)_Last - (byte*)_First) / 24 * 24);
        current = _Last;
        if (_First != _Last)
        {
            offset = (byte*)_Dest - (byte*)_Last;
            do
            {
                current = (DoubleVector*)((byte*)current - 24);
                AssignDoubleVector((DoubleVector*)((byte*)current + offset), current);
            }
            while (current != _First);
        }

        return result;
    }

    /// <summary>
    /// The row counterpart of ConstructElementAt. It copy-constructs *_Val at a non-null _Ptr, and
    /// the empty placement delete runs only if that throws.
    /// </summary>
    internal static void ConstructRowAt(RowAllocator* e, DoubleVector* _Ptr, DoubleVector* _Val)
    {
        void* place = (void*)_Ptr;
        bool done = false;
        try
        {
            if (_Ptr != null)
            {
                CopyConstructDoubles(_Ptr, _Val);
            }

            done = true;
        }
        finally
        {
            if (!done)
            {
                delete((void*)_Ptr, place);
            }
        }
    }

    /// <summary>
    /// Self-assignment is skipped. There are three paths by source count: it fits in the current
    /// size, it fits in the capacity, or a new block is needed.
    /// </summary>
    internal static DoubleVector* AssignDoubleVector(DoubleVector* e, DoubleVector* _Right)
    {
        if (e != _Right)
        {
            int first, count;
            double* middle;
            int source, capacity, size, rightFirst;
            int rightLast = *(int*)((byte*)_Right + 16);
            rightFirst = *(int*)((byte*)_Right + 12);
            count = rightLast - rightFirst >> 3;
            // An empty source just clears e through ClearDoubles.
            if (count == 0)
            {
                ClearDoubles(e);
            }
            else
            {
                first = *(int*)((byte*)e + 12);
                size = *(int*)((byte*)e + 16) - first >> 3;
                if ((uint)count <= (uint)size)
                {
                    // Example: e holds 5 doubles and _Right holds 3. All 3 are copied over the
                    // front and last becomes begin + 24. The 2 leftover doubles are simply
                    // dropped.
                    MoveDoublesForward((double*)rightFirst, (double*)rightLast, (double*)first);
                    *(int*)((byte*)e + 16) = (*(int*)((byte*)_Right + 16) - *(int*)((byte*)_Right + 12) >> 3) * 8 + *(int*)((byte*)e + 12);
                }
                else
                {
                    if (first == 0)
                    {
                        capacity = 0;
                    }
                    else
                    {
                        capacity = *(int*)((byte*)e + 20) - first >> 3;
                    }

                    if ((uint)count <= (uint)capacity)
                    {
                        source = *(int*)((byte*)_Right + 12);
                        middle = (double*)(size * 8 + source);
                        // Example: size 2, capacity 8, count 5. The first 2 source doubles
                        // overwrite the existing ones, and the remaining 3 are appended after
                        // last, which ends at begin + 40.
                        MoveDoublesForward((double*)source, middle, (double*)first);
                        *(double**)((byte*)e + 16) = MoveDoublesBackward(e, middle, *(double**)((byte*)_Right + 16), *(double**)((byte*)e + 16));
                    }
                    else
                    {
                        if (first != 0)
                        {
                            delete((void*)first);
                        }

                        uint newCount = (uint)(*(int*)((byte*)_Right + 16) - *(int*)((byte*)_Right + 12) >> 3);
                        // ReserveDoubles zeroes the pointers before allocating exactly the source
                        // count. The freed block is therefore no longer referenced, even if the
                        // reserve returns false.
                        if (ReserveDoubles(e, newCount))
                        {
                            *(double**)((byte*)e + 16) = MoveDoublesBackward(e, *(double**)((byte*)_Right + 12), *(double**)((byte*)_Right + 16), *(double**)((byte*)e + 12));
                        }
                    }
                }
            }
        }

        return e;
    }

    /// <summary>
    /// Writes _Count copies of *_Val starting at _Ptr and returns the position just past them. A
    /// zero count writes nothing and returns _Ptr.
    /// </summary>
    internal static double* FillDoubles(DoubleVector* e, double* _Ptr, uint _Count, double* _Val)
    {
        double* current;
        uint remaining = _Count;
        current = _Ptr;
        if (0u < _Count)
        {
            do
            {
                *current = *_Val;
                remaining = remaining - 1u;
                current = (double*)((byte*)current + 8);
            }
            while (remaining > 0u);
        }

        return (double*)((byte*)_Ptr + (int)(_Count * 8u));
    }

    /// <summary>
    /// Copies (_Last - _First) doubles to _Dest with memmove_s, which allows overlapping ranges.
    /// Returns _Dest plus the copied length. An empty range copies nothing and returns _Dest.
    /// </summary>
    internal static double* MoveDoublesForward(double* _First, double* _Last, double* _Dest)
    {
        int bytes;
        int count = (int)((byte*)_Last - (byte*)_First >> 3);
        bytes = count * 8;
        double* end = (double*)((byte*)_Dest + bytes);
        if (count > 0)
        {
            memmove_s((void*)_Dest, (uint)bytes, (void*)_First, (uint)bytes);
        }

        return end;
    }

    /// <summary>
    /// Behaves the same as MoveDoublesForward; the vector argument is not used.
    /// </summary>
    internal static double* MoveDoublesBackward(DoubleVector* e, double* _First, double* _Last, double* _Ptr)
    {
        int bytes;
        uint count = (uint)(int)((byte*)_Last - (byte*)_First >> 3);
        bytes = (int)count * 8;
        double* end = (double*)((byte*)_Ptr + bytes);
        if (count > 0u)
        {
            memmove_s((void*)_Ptr, (uint)bytes, (void*)_First, (uint)bytes);
        }

        return end;
    }

    /// <summary>
    /// Posts asynchronously to the window handle stored 32 bytes into the window object, and
    /// returns PostMessageA's result.
    /// </summary>
    internal static int PostWindowMessage(CWnd* e, uint message, uint wParam, int lParam)
    {
        return PostMessageA(*(int*)((byte*)e + 32), message, wParam, lParam);
    }

    /// <summary>
    /// Passes the timer message to default processing without looking at nIDEvent.
    /// </summary>
    internal static void OnWindowTimer(CWnd* e, uint nIDEvent)
    {
        WindowDefault(e);
    }

    internal static int GetAccessibleChild(CFormView* e, tagVARIANT varChild, IDispatch** ppdispChild)
    {
        return WndGetAccessibleChild((CWnd*)e, varChild, ppdispChild);
    }

    /// <summary>
    /// Stores the child count through the pointer and returns 0 whatever the count is.
    /// </summary>
    internal static int GetAccessibleChildCount(CFormView* e, int* pcountChildren)
    {
        *pcountChildren = WndGetAccessibleChildCount((CWnd*)e);
        return 0;
    }

    internal static int GetAccessibleName(CFormView* e, tagVARIANT varChild, char** pszName)
    {
        return WndGetAccessibleName((CWnd*)e, varChild, pszName);
    }

    internal static int GetAccessibleLocation(CFormView* e, int* pxLeft, int* pyTop, int* pcxWidth, int* pcyHeight, tagVARIANT varChild)
    {
        // The child identifier moves to the front when forwarding; the four output pointers keep
        // their order.
        return WndGetAccessibleLocation((CWnd*)e, varChild, pxLeft, pyTop, pcxWidth, pcyHeight);
    }

    internal static int GetAccessibleChildAtPoint(CFormView* e, int xLeft, int yTop, tagVARIANT* pvarChild)
    {
        return WndHitTestAccessible((CWnd*)e, xLeft, yTop, pvarChild);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasSerialHandle(CSerial* e)
    {
        // A handle counts as present when the int 12 bytes into the serial object is nonzero.
        return *(int*)((byte*)e + 12) != 0;
    }

    internal static CAutoImetDataLoggerDoc* GetDataLoggerDoc(CAutoImetDataLoggerView* e)
    {
        // The view's document pointer is read from offset 84 without any type check.
        return *(CAutoImetDataLoggerDoc**)((byte*)e + 84);
    }
}
