/*
 * Manages a mixed managed and native module's load and unload, and backs its MFC dialogs and
 * vectors with raw memory access. The load and unload paths share `__lockCount`: each path runs
 * the exit callback and calls `ReleaseModule` only when its decrement reaches zero. Failure
 * messages live in a GCHandle-backed root inside `LanguageSupport`. A reference-counted lock
 * object gates the creation of the at-exit lists. The dialog and vector helpers read native
 * objects by fixed byte offsets: a window handle at offset 32, controls at an 84-byte stride, and
 * first, last and end-of-storage pointers at offsets 12, 16 and 20.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;
using CrtImplementationDetails;

internal partial class Module1
{
    /// <summary>
    /// Returns true when `__native_dllmain_reason` is `uint.MaxValue`, or when
    /// `__native_vcclrit_reason` holds any value other than `uint.MaxValue`. Otherwise it returns
    /// true unless the dllmain reason is exactly 1 or 0. Example: a dllmain reason of 1 with a
    /// vcclrit reason of `uint.MaxValue` gives false, while a dllmain reason of 2 gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsVcclrInitialized()
    {
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Ignores the cookie and returns 0 on every call.
    /// </summary>
    internal static unsafe int _CatchGuardHandler(void* cookie)
    {
        GC.KeepAlive(0x7FFFFFFF);
        return 0;
    }

    /// <summary>
    /// True in two cases: the default domain when its DLL domain has not been passivated, or a
    /// secondary domain when no DllMain registration happened and `__native_startup_state` is still
    /// 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool _DelayedAtExitRequired()
    {
        return (IsDefaultAppDomain() && !_dlldomain_is_passivated) || (IsSecondaryAppDomain() && !__native_dllmain_reg && __native_startup_state == 0);
    }

    /// <summary>
    /// Each Reset method here returns one piece of load-tracking state to its zero value: the
    /// unload-handler flags to 0, `InitializationCompleted` to false, and the four `Progress.State`
    /// fields to default.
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
        VtablesState = default(Progress.State);
    }

    internal static void ResetNativeState()
    {
        NativeState = default(Progress.State);
    }

    internal static void ResetPerProcessState()
    {
        PerProcessState = default(Progress.State);
    }

    internal static void ResetPerAppDomainState()
    {
        PerAppDomainState = default(Progress.State);
    }

    internal static unsafe void LoadDefaultDomain(LanguageSupport* c)
    {
        // The message is stored before `InitializeDefaultDomain` runs, so a reader of the root via
        // `GcRootGet` sees this step's text if that initialization throws.
        GcRootAssign((GcRootString*)c, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomain();
    }

    [DebuggerStepThrough]
    internal static unsafe void RegisterUnloadHandler(LanguageSupport* c)
    {
        // `OnDomainUnload` is the handler that runs for the unload events registered here.
        GcRootAssign((GcRootString*)c, "The C++ module failed to load during registration for the unload events.\n");
        RegisterDomainUnload(new EventHandler(OnDomainUnload));
    }

    internal static void InvokeAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callback, then clears the passivated flag. The `_cexit` teardown and the
    /// startup-state reset happen only while the CRT is marked initialized, so a second call skips
    /// `_cexit`. The cookie is ignored and the result is 0.
    /// </summary>
    internal static unsafe int ExitDomainCleanup(void* cookie)
    {
        _exit_callback();
        _dlldomain_is_passivated = false;
        if (__native_crt_initialized)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            __native_crt_initialized = false;
        }
        __native_dllmain_reg = false;
        return 0;
    }

    /// <summary>
    /// Acts only while `UnloadHandlerActive` is nonzero. `Interlocked.Exchange` lets only the
    /// caller that flips `UnloadHandlerEntered` from 0 to 1 proceed, so repeated unload events do
    /// nothing. The count is decremented before the exit callback, and only the caller whose
    /// decrement reached zero calls `ReleaseModule`. Example: a count of 2 becomes 1 and the module
    /// stays loaded.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void OnDomainUnload(object source, EventArgs arguments)
    {
        if (UnloadHandlerActive != 0 && Interlocked.Exchange(ref UnloadHandlerEntered, 1) == 0)
        {
            bool lastReference = Interlocked.Decrement(ref __lockCount) == 0;
            _app_exit_callback();
            if (lastReference)
            {
                ReleaseModule();
            }
        }
    }

    /// <summary>
    /// Undoes the reference `InitializeModule` took: it decrements `__lockCount`, runs the exit
    /// callback and releases the module if the count reached zero. An exception thrown during this
    /// cleanup is combined with the original load error by `ThrowNestedModuleLoadException`. The
    /// second catch covers throws that are not `System.Exception` and passes null as the cleanup
    /// error.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void CleanupAfterFailedLoad(LanguageSupport* c, Exception innerException)
    {
        try
        {
            bool lastReference = Interlocked.Decrement(ref __lockCount) == 0;
            InvokeAppExitCallback();
            if (lastReference)
            {
                ReleaseModule();
            }
        }
        catch (Exception e)
        {
            ThrowNestedModuleLoadException(innerException, e);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void InitializeModule(LanguageSupport* c)
    {
        // `counted` records whether this call's increment happened, so the failure handlers undo
        // only a reference that was actually taken.
        bool counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // This is the default failure text; later steps may overwrite the root, and the catch
            // blocks report whatever text it holds when the exception arrives.
            GcRootAssign((GcRootString*)c, "The C++ module failed to load.\n");
            // The increment and the flag sit in the finally block of a constrained region, which a
            // thread abort does not interrupt, so the count and `counted` cannot get out of step.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref __lockCount);
                counted = true;
            }
            InitializeModuleCore(c);
        }
        catch (Exception ex)
        {
            if (counted)
            {
                CleanupAfterFailedLoad(c, ex);
            }
            // Rethrows as a module load exception carrying the root's current message, with the
            // original error passed along.
            ThrowModuleLoadException(GcRootGet((GcRootString*)c), ex);
        }
        catch
        {
            if (counted)
            {
                CleanupAfterFailedLoad(c, null);
            }
            ThrowModuleLoadException(GcRootGet((GcRootString*)c), null);
        }
    }

    /// <summary>
    /// The cast shows that `LanguageSupport` begins with the `GcRootString` slot; construction only
    /// allocates that root's handle.
    /// </summary>
    internal static unsafe LanguageSupport* LanguageSupportConstruct(LanguageSupport* c)
    {
        GcRootConstruct((GcRootString*)c);
        return c;
    }

    internal static unsafe void LanguageSupportDestruct(LanguageSupport* c)
    {
        GcRootDestruct((GcRootString*)c);
    }

    /// <summary>
    /// Allocates a normal, unpinned GCHandle with a null target and keeps it as a 32-bit integer in
    /// the first four bytes of `c`. Every other GcRoot method rebuilds the GCHandle from that
    /// integer. The handle stays allocated until `GcRootDestruct` frees it.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe GcRootString* GcRootConstruct(GcRootString* c)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(int*)c = handle.ToInt32();
        return c;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot. Call it once per `GcRootConstruct`, since afterwards
    /// the slot holds 0 and no longer names a handle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void GcRootDestruct(GcRootString* c)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)c);
        handle.Free();
        *(int*)c = 0;
    }

    /// <summary>
    /// Replaces the handle's target, so the previous string is no longer reachable through this
    /// root. The handle and the stored integer stay the same, and `c` is returned for chaining.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe GcRootString* GcRootAssign(GcRootString* c, string value)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)c);
        handle.Target = value;
        return c;
    }

    /// <summary>
    /// Returns the string the last `GcRootAssign` stored, or null if none was assigned since
    /// `GcRootConstruct`.
    /// </summary>
    internal static unsafe string GcRootGet(GcRootString* c)
    {
        GCHandle handle = (GCHandle)new IntPtr(*(int*)c);
        return (string)handle.Target;
    }

    /// <summary>
    /// The message is read as the characters of the std string stored 12 bytes into the
    /// `logic_error` object.
    /// </summary>
    internal static unsafe sbyte* LogicErrorWhat(std.logic_error* c)
    {
        return GetStdStringChars((std.basic_string*)((nint)c + 12));
    }

    /// <summary>
    /// Returns the stored `LockHandle` boxed as a GCHandle value, or null when no handle pointer is
    /// stored.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ValueType GetLockHandleValue()
    {
        if (LockHandle != null)
        {
            return GCHandle.FromIntPtr(new IntPtr(LockHandle));
        }
        return null;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        return GetLockObject() != null;
    }

    /// <summary>
    /// When `IsLockInitialized` reports no lock object, this creates one, clears `LockHandle`,
    /// passes the object to `CreateLockHandle` and resets the count. Every call then adds one
    /// reference. Example: from no lock object, two calls leave `LockRefCount` at 2, and two
    /// `ReleaseLockReference` calls bring it back to 0 and destroy the handle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void AddLockReference()
    {
        if (!IsLockInitialized())
        {
            object lockObject = new object();
            LockHandle = null;
            CreateLockHandle(lockObject);
            LockRefCount = 0;
        }
        LockRefCount = LockRefCount + 1;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnterLock()
    {
        bool entered = false;
        if (IsLockInitialized())
        {
            Monitor.Enter(GetLockObject());
            entered = true;
        }
        return entered;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ExitLock()
    {
        bool exited = false;
        if (IsLockInitialized())
        {
            Monitor.Exit(GetLockObject());
            exited = true;
        }
        return exited;
    }

    /// <summary>
    /// Adds a reference on every call, then reports whether a lock object exists. The reference is
    /// counted whether or not the result is true.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnsureLock()
    {
        AddLockReference();
        return IsLockInitialized();
    }

    /// <summary>
    /// Destroys the handle only when the count lands exactly on 0. A call with the count already at
    /// 0 takes it to -1 and destroys nothing.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReleaseLockReference()
    {
        LockRefCount = LockRefCount - 1;
        if (LockRefCount == 0)
        {
            DestroyLockHandle();
        }
    }

    /// <summary>
    /// Sets up an empty at-exit list of 128 bytes, which holds 32 four-byte entries to match
    /// `__exit_list_size`; begin equal to end means no entries. Both pointers are stored encoded by
    /// `_encode_pointer`. Returns 1 on success, or 0 with nothing allocated when `EnsureLock`
    /// reports no lock. A failed allocation makes `AllocHGlobal` throw `OutOfMemoryException`.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int result = 0;
        if (EnsureLock())
        {
            IntPtr list = Marshal.AllocHGlobal(128);
            __onexitbegin_m = (delegate*<void>*)_encode_pointer(list.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Does the same setup as `_initatexit_m` for the per-app-domain list, but returns 1 even when
    /// `EnsureLock` reports no lock and the list is left unset.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        if (EnsureLock())
        {
            IntPtr list = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(list.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    /// <summary>
    /// Gives the handle of the module that defines `ThisModule`; `ResolveMethodToken` looks up
    /// tokens in this module.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle ThisModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The argument carries a metadata method token in its pointer bits, not an address. The value
    /// is cast to int, resolved in this module's metadata, and the method's entry point is returned
    /// as a function pointer. A value that is not a valid token in this module makes
    /// `ResolveMethodHandle` throw.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodToken(delegate*<void*> methodToken)
    {
        ModuleHandle module = ThisModuleHandle();
        RuntimeMethodHandle method = module.ResolveMethodHandle((int)(void*)methodToken);
        IntPtr pointer = method.GetFunctionPointer();
        return (delegate*<void*>)pointer.ToPointer();
    }

    /// <summary>
    /// HRESULT -2147024882 goes to `AfxThrowMemoryException`; any other value goes straight to
    /// `AfxThrowOleException`.
    /// </summary>
    internal static void _com_issue_error(int hr)
    {
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }

    /// <summary>
    /// Serialize, AssertValid and Dump have empty bodies here, so calling them has no effect.
    /// </summary>
    internal static unsafe void ObjectSerialize(CObject* c, CArchive* ar)
    {
    }

    internal static unsafe void ObjectOperatorDelete(void* p)
    {
        delete(p);
    }

    internal static unsafe void* ObjectOperatorNew(uint nSize)
    {
        return @new(nSize);
    }

    internal static unsafe void ObjectAssertValid(CObject* c)
    {
    }

    internal static unsafe void ObjectDump(CObject* c, CDumpContext* dc)
    {
    }

    /// <summary>
    /// The application object pointer is the 32-bit value stored 4 bytes into the module state.
    /// </summary>
    internal static unsafe CWinApp* AfxGetApp()
    {
        return (CWinApp*)(*(int*)((nint)AfxGetModuleState() + 4));
    }

    /// <summary>
    /// Both arguments are ignored; the message is handed to `WindowDefault`.
    /// </summary>
    internal static unsafe void WindowOnShowWindow(CWnd* c, int bShow, uint nStatus)
    {
        WindowDefault(c);
    }

    internal static unsafe void WindowDoDataExchange(CWnd* c, CDataExchange* pDX)
    {
    }

    internal static unsafe void WindowDisable(CWnd* c)
    {
        // The window handle sits 32 bytes into each CWnd-based object used here. `EnableWindow`
        // gets 0 here and 1 in `WindowEnable`.
        EnableWindow(*(int*)((nint)c + 32), 0);
    }

    internal static unsafe void WindowEnable(CWnd* c)
    {
        EnableWindow(*(int*)((nint)c + 32), 1);
    }

    /// <summary>
    /// Converts the numeric template ID into the pointer form the string overload accepts, using
    /// its low 16 bits as the pointer value. Example: 1000 becomes pointer value 1000, while 70000
    /// would truncate to 4464.
    /// </summary>
    internal static unsafe int DialogCreate(CDialog* c, uint nIDTemplate, CWnd* pParentWnd)
    {
        return DialogCreate(c, (sbyte*)(ushort)nIDTemplate, pParentWnd);
    }

    /// <summary>
    /// Sends message 207 to the edit's window handle, with the flag as wParam and 0 as lParam, and
    /// returns the result of `SendMessageA`.
    /// </summary>
    internal static unsafe int EditSetReadOnly(CEdit* c, int bReadOnly)
    {
        return SendMessageA(*(int*)((nint)c + 32), 207u, (uint)bReadOnly, 0);
    }

    internal static unsafe CRuntimeClass* CalibrationCoefficientsDlgGetBaseClass()
    {
        return DialogRuntimeClass();
    }

    /// <summary>
    /// Binds each control ID first as a control object, at an 84-byte stride from offset 116, then
    /// as text in a CStringA slot from offset 2476 on. The text slots do not follow the control
    /// order: 1047 uses 2540 and 1048 uses 2536, while 1046 and 1049 take the last slots, 2580 and
    /// 2584. Keep these pairings in step with the copy methods and the read-only offsets.
    /// </summary>
    internal static unsafe void CalibrationCoefficientsDlgDoDataExchange(CCalibrationCoefficientsDlg* c, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1012, (CWnd*)((nint)c + 116));
        DDX_Text(pDX, 1012, (ATL.CStringA*)((nint)c + 2476));
        DDX_Control(pDX, 1025, (CWnd*)((nint)c + 200));
        DDX_Text(pDX, 1025, (ATL.CStringA*)((nint)c + 2480));
        DDX_Control(pDX, 1021, (CWnd*)((nint)c + 284));
        DDX_Text(pDX, 1021, (ATL.CStringA*)((nint)c + 2484));
        DDX_Control(pDX, 1023, (CWnd*)((nint)c + 368));
        DDX_Text(pDX, 1023, (ATL.CStringA*)((nint)c + 2488));
        DDX_Control(pDX, 1047, (CWnd*)((nint)c + 452));
        DDX_Text(pDX, 1047, (ATL.CStringA*)((nint)c + 2540));
        DDX_Control(pDX, 1048, (CWnd*)((nint)c + 536));
        DDX_Text(pDX, 1048, (ATL.CStringA*)((nint)c + 2536));
        DDX_Control(pDX, 1030, (CWnd*)((nint)c + 620));
        DDX_Text(pDX, 1030, (ATL.CStringA*)((nint)c + 2492));
        DDX_Control(pDX, 1031, (CWnd*)((nint)c + 704));
        DDX_Text(pDX, 1031, (ATL.CStringA*)((nint)c + 2496));
        DDX_Control(pDX, 1032, (CWnd*)((nint)c + 788));
        DDX_Text(pDX, 1032, (ATL.CStringA*)((nint)c + 2500));
        DDX_Control(pDX, 1033, (CWnd*)((nint)c + 872));
        DDX_Text(pDX, 1033, (ATL.CStringA*)((nint)c + 2504));
        DDX_Control(pDX, 1034, (CWnd*)((nint)c + 956));
        DDX_Text(pDX, 1034, (ATL.CStringA*)((nint)c + 2508));
        DDX_Control(pDX, 1035, (CWnd*)((nint)c + 1040));
        DDX_Text(pDX, 1035, (ATL.CStringA*)((nint)c + 2512));
        DDX_Control(pDX, 1039, (CWnd*)((nint)c + 1124));
        DDX_Text(pDX, 1039, (ATL.CStringA*)((nint)c + 2516));
        DDX_Control(pDX, 1026, (CWnd*)((nint)c + 1208));
        DDX_Text(pDX, 1026, (ATL.CStringA*)((nint)c + 2520));
        DDX_Control(pDX, 1027, (CWnd*)((nint)c + 1292));
        DDX_Text(pDX, 1027, (ATL.CStringA*)((nint)c + 2524));
        DDX_Control(pDX, 1029, (CWnd*)((nint)c + 1376));
        DDX_Text(pDX, 1029, (ATL.CStringA*)((nint)c + 2528));
        DDX_Control(pDX, 1028, (CWnd*)((nint)c + 1460));
        DDX_Text(pDX, 1028, (ATL.CStringA*)((nint)c + 2532));
        DDX_Control(pDX, 1041, (CWnd*)((nint)c + 1544));
        DDX_Text(pDX, 1041, (ATL.CStringA*)((nint)c + 2544));
        DDX_Control(pDX, 1042, (CWnd*)((nint)c + 1628));
        DDX_Text(pDX, 1042, (ATL.CStringA*)((nint)c + 2548));
        DDX_Control(pDX, 1043, (CWnd*)((nint)c + 1712));
        DDX_Text(pDX, 1043, (ATL.CStringA*)((nint)c + 2552));
        DDX_Control(pDX, 1046, (CWnd*)((nint)c + 1796));
        DDX_Text(pDX, 1046, (ATL.CStringA*)((nint)c + 2580));
        DDX_Control(pDX, 1049, (CWnd*)((nint)c + 1880));
        DDX_Text(pDX, 1049, (ATL.CStringA*)((nint)c + 2584));
        DDX_Control(pDX, 1036, (CWnd*)((nint)c + 1964));
        DDX_Text(pDX, 1036, (ATL.CStringA*)((nint)c + 2556));
        DDX_Control(pDX, 1037, (CWnd*)((nint)c + 2048));
        DDX_Text(pDX, 1037, (ATL.CStringA*)((nint)c + 2560));
        DDX_Control(pDX, 1040, (CWnd*)((nint)c + 2132));
        DDX_Text(pDX, 1040, (ATL.CStringA*)((nint)c + 2564));
        DDX_Control(pDX, 1038, (CWnd*)((nint)c + 2216));
        DDX_Text(pDX, 1038, (ATL.CStringA*)((nint)c + 2568));
        DDX_Control(pDX, 1051, (CWnd*)((nint)c + 2300));
        DDX_Text(pDX, 1051, (ATL.CStringA*)((nint)c + 2572));
        DDX_Control(pDX, 1052, (CWnd*)((nint)c + 2384));
        DDX_Text(pDX, 1052, (ATL.CStringA*)((nint)c + 2576));
    }

    internal static unsafe AFX_MSGMAP* CalibrationCoefficientsDlgGetMessageMap(CCalibrationCoefficientsDlg* c)
    {
        return CalibrationCoefficientsDlgGetThisMessageMap();
    }

    /// <summary>
    /// After base initialization, message 128 goes twice to the dialog handle at offset 32, with
    /// wParam 1 and then 0, each time with the value at offset 2468 as lParam. Controls are
    /// prepared before values are loaded, and the window is centered last. Returning 1 leaves the
    /// default focus to the framework.
    /// </summary>
    internal static unsafe int CalibrationCoefficientsDlgOnInitDialog(CCalibrationCoefficientsDlg* c)
    {
        DialogOnInitDialog((CDialog*)c);
        SendMessageA(*(int*)((nint)c + 32), 128u, 1u, *(int*)((nint)c + 2468));
        SendMessageA(*(int*)((nint)c + 32), 128u, 0u, *(int*)((nint)c + 2468));
        CalibrationCoefficientsDlgInitControls(c);
        CalibrationCoefficientsDlgInitValues(c);
        CenterWindow((CWnd*)c, 0);
        return 1;
    }

    /// <summary>
    /// Each handle offset is a control's base offset plus 32; for example, 148 is 116 + 32 for the
    /// control bound to ID 1012. The three `EditSetReadOnly` calls pass the base offsets 2132, 2216
    /// and 2300, because that method adds the 32 itself. Controls 1047, 1048, 1046 and 1049 (bases
    /// 452, 536, 1796 and 1880) are left untouched, and the flag is read through the pointer for
    /// every send.
    /// </summary>
    internal static unsafe void CalibrationCoefficientsDlgSetReadOnly(CCalibrationCoefficientsDlg* c, int* bReadOnly)
    {
        SendMessageA(*(int*)((nint)c + 148), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 232), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 316), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 400), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 652), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 736), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 820), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 904), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 988), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 1072), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 1156), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 1240), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 1324), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 1408), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 1492), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 1576), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 1660), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 1744), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 1996), 207u, (uint)(*bReadOnly), 0);
        SendMessageA(*(int*)((nint)c + 2080), 207u, (uint)(*bReadOnly), 0);
        EditSetReadOnly((CEdit*)((nint)c + 2132), *bReadOnly);
        EditSetReadOnly((CEdit*)((nint)c + 2216), *bReadOnly);
        EditSetReadOnly((CEdit*)((nint)c + 2300), *bReadOnly);
        SendMessageA(*(int*)((nint)c + 2416), 207u, (uint)(*bReadOnly), 0);
    }

    /// <summary>
    /// Pairs the fifteen dialog strings from 2476 through 2532 with CStringA fields of the object
    /// that `GetPrimaryCoefficients` returns for the reference at offset 2588. The pairing is not
    /// linear: 2476 goes with field +40, 2480 to 2488 with +12 to +20, 2492 to 2516 with +44 to
    /// +68, and 2520 to 2532 with +24 to +36.
    /// </summary>
    internal static unsafe void CopyPrimaryCoefficients(CCalibrationCoefficientsDlg* c)
    {
        PrimaryCoefficientsRef* target = (PrimaryCoefficientsRef*)((nint)c + 2588);
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 40), (ATL.CStringA*)((nint)c + 2476));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 12), (ATL.CStringA*)((nint)c + 2480));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 16), (ATL.CStringA*)((nint)c + 2484));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 20), (ATL.CStringA*)((nint)c + 2488));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 44), (ATL.CStringA*)((nint)c + 2492));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 48), (ATL.CStringA*)((nint)c + 2496));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 52), (ATL.CStringA*)((nint)c + 2500));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 56), (ATL.CStringA*)((nint)c + 2504));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 60), (ATL.CStringA*)((nint)c + 2508));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 64), (ATL.CStringA*)((nint)c + 2512));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 68), (ATL.CStringA*)((nint)c + 2516));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 24), (ATL.CStringA*)((nint)c + 2520));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 28), (ATL.CStringA*)((nint)c + 2524));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 32), (ATL.CStringA*)((nint)c + 2528));
        CopyStringHandle((ATL.CStringA*)((nint)GetPrimaryCoefficients(target) + 36), (ATL.CStringA*)((nint)c + 2532));
    }

    /// <summary>
    /// Pairs the nine strings from 2544 through 2576, in order, with fields +12 through +44 of the
    /// object reached through offset 2596. Neither copy method handles the strings at 2536, 2540,
    /// 2580 and 2584 (IDs 1048, 1047, 1046 and 1049).
    /// </summary>
    internal static unsafe void CopySecondaryCoefficients(CCalibrationCoefficientsDlg* c)
    {
        SecondaryCoefficientsRef* target = (SecondaryCoefficientsRef*)((nint)c + 2596);
        CopyStringHandle((ATL.CStringA*)((nint)GetSecondaryCoefficients(target) + 12), (ATL.CStringA*)((nint)c + 2544));
        CopyStringHandle((ATL.CStringA*)((nint)GetSecondaryCoefficients(target) + 16), (ATL.CStringA*)((nint)c + 2548));
        CopyStringHandle((ATL.CStringA*)((nint)GetSecondaryCoefficients(target) + 20), (ATL.CStringA*)((nint)c + 2552));
        CopyStringHandle((ATL.CStringA*)((nint)GetSecondaryCoefficients(target) + 24), (ATL.CStringA*)((nint)c + 2556));
        CopyStringHandle((ATL.CStringA*)((nint)GetSecondaryCoefficients(target) + 28), (ATL.CStringA*)((nint)c + 2560));
        CopyStringHandle((ATL.CStringA*)((nint)GetSecondaryCoefficients(target) + 32), (ATL.CStringA*)((nint)c + 2564));
        CopyStringHandle((ATL.CStringA*)((nint)GetSecondaryCoefficients(target) + 36), (ATL.CStringA*)((nint)c + 2568));
        CopyStringHandle((ATL.CStringA*)((nint)GetSecondaryCoefficients(target) + 40), (ATL.CStringA*)((nint)c + 2572));
        CopyStringHandle((ATL.CStringA*)((nint)GetSecondaryCoefficients(target) + 44), (ATL.CStringA*)((nint)c + 2576));
    }

    /// <summary>
    /// True when `CompareStrings` gives a nonzero result for `str1` against the characters of
    /// `str2`; how case is treated depends on `CompareStrings`.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringsDiffer(ATL.CStringA* str1, ATL.CStringA* str2)
    {
        return CompareStrings(str1, GetString((ATL.CSimpleStringA*)str2)) != 0;
    }

    internal static unsafe CRuntimeClass* PasswordDlgGetBaseClass()
    {
        return DialogRuntimeClass();
    }

    /// <summary>
    /// Only exchanges the text for ID 1082 into the string at offset 116; unlike the other dialogs
    /// here, no control object is bound.
    /// </summary>
    internal static unsafe void PasswordDlgDoDataExchange(CPasswordDlg* c, CDataExchange* pDX)
    {
        DDX_Text(pDX, 1082, (ATL.CStringA*)((nint)c + 116));
    }

    /// <summary>
    /// Tears down only the serial reader state embedded 8 bytes into the thread object.
    /// </summary>
    internal static unsafe void ReadTsgSerialPortThreadDestruct(CReadTsgSerialPortThread* c)
    {
        DestroySerialReaderState((SerialReaderState*)((nint)c + 8));
    }

    /// <summary>
    /// Adapts the untyped thread-start argument to the typed overload, so `lpArg` must point to a
    /// `CReadTsgSerialPortThread`.
    /// </summary>
    internal static unsafe uint ThreadFunc(void* lpArg)
    {
        return ThreadFunc((CReadTsgSerialPortThread*)lpArg);
    }

    /// <summary>
    /// This placement delete releases nothing. `ConstructStringAt` calls it when construction
    /// throws.
    /// </summary>
    internal static unsafe void delete(void* ptr, void* place)
    {
    }

    /// <summary>
    /// Sends message 333 to the combo box's handle at offset 32, with the start-after index as
    /// wParam and the string pointer as lParam.
    /// </summary>
    internal static unsafe int ComboBoxSelectString(CComboBox* c, int nStartAfter, sbyte* lpszString)
    {
        return SendMessageA(*(int*)((nint)c + 32), 333u, (uint)nStartAfter, lpszString);
    }

    internal static unsafe CRuntimeClass* RemoteCommandSettingsDlgGetBaseClass()
    {
        return DialogRuntimeClass();
    }

    /// <summary>
    /// Binds six controls at an 84-byte stride from offset 120, for IDs 1003 to 1018 in steps of 3.
    /// ID 1087 is bound as a control at 648 and as text at 732, which is 648 + 84.
    /// </summary>
    internal static unsafe void RemoteCommandSettingsDlgDoDataExchange(CRemoteCommandSettingsDlg* c, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1003, (CWnd*)((nint)c + 120));
        DDX_Control(pDX, 1006, (CWnd*)((nint)c + 204));
        DDX_Control(pDX, 1009, (CWnd*)((nint)c + 288));
        DDX_Control(pDX, 1012, (CWnd*)((nint)c + 372));
        DDX_Control(pDX, 1015, (CWnd*)((nint)c + 456));
        DDX_Control(pDX, 1018, (CWnd*)((nint)c + 540));
        DDX_Control(pDX, 1087, (CWnd*)((nint)c + 648));
        DDX_Text(pDX, 1087, (ATL.CStringA*)((nint)c + 732));
    }

    internal static unsafe int RemoteCommandSettingsDlgOnInitDialog(CRemoteCommandSettingsDlg* c)
    {
        DialogOnInitDialog((CDialog*)c);
        // The combos are filled before `SelectCommands` looks entries up by string in them, and
        // `UpdateControls` runs after the selection is made.
        RemoteCommandSettingsDlgFillCombos(c);
        RemoteCommandSettingsDlgSelectCommands(c);
        RemoteCommandSettingsDlgUpdateControls(c);
        CenterWindow((CWnd*)c, 0);
        return 1;
    }

    /// <summary>
    /// Reloads the commands first so the six CStringA slots from 624 to 644 are current, then sends
    /// each one to a combo with the message `ComboBoxSelectString` uses. Each combo handle is its
    /// base offset plus 32; for example, handle 152 (120 + 32) pairs with the string at 624. As
    /// start-after, `uint.MaxValue` reads as -1 when taken as an int.
    /// </summary>
    internal static unsafe void RemoteCommandSettingsDlgSelectCommands(CRemoteCommandSettingsDlg* c)
    {
        RemoteCommandSettingsDlgLoadCommands(c);
        SendMessageA(*(int*)((nint)c + 152), 333u, uint.MaxValue, GetString((ATL.CSimpleStringA*)((nint)c + 624)));
        SendMessageA(*(int*)((nint)c + 236), 333u, uint.MaxValue, GetString((ATL.CSimpleStringA*)((nint)c + 628)));
        SendMessageA(*(int*)((nint)c + 320), 333u, uint.MaxValue, GetString((ATL.CSimpleStringA*)((nint)c + 632)));
        SendMessageA(*(int*)((nint)c + 404), 333u, uint.MaxValue, GetString((ATL.CSimpleStringA*)((nint)c + 636)));
        SendMessageA(*(int*)((nint)c + 488), 333u, uint.MaxValue, GetString((ATL.CSimpleStringA*)((nint)c + 640)));
        SendMessageA(*(int*)((nint)c + 572), 333u, uint.MaxValue, GetString((ATL.CSimpleStringA*)((nint)c + 644)));
    }

    /// <summary>
    /// Frees only the buffer whose pointer sits in the first four bytes; the elements are not
    /// destroyed here.
    /// </summary>
    internal static unsafe void DestroyStringVectorVal(std.StringVectorVal* c)
    {
        delete((void*)(*(int*)c));
    }

    internal static unsafe void DestroySectionVectorVal(std.SectionVectorVal* c)
    {
        delete((void*)(*(int*)c));
    }

    /// <summary>
    /// Reads the vector by offset: bytes 12, 16 and 20 hold the first, last and end-of-storage
    /// pointers, and its first word is copied into the iterator's owner word. The iterator's
    /// pointer word is set to first. If first lies above last, `_invalid_parameter_noinfo` is
    /// called before the iterator is filled in.
    /// </summary>
    internal static unsafe std.StringVectorConstIterator* StringVectorBegin(std.StringVector* c, std.StringVectorConstIterator* result)
    {
        std.basic_string* first = (std.basic_string*)(*(int*)((nint)c + 12));
        *(int*)result = 0;
        if (!((nuint)(nint)first <= (uint)(*(int*)((nint)c + 16))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)c;
        *(int*)((nint)result + 4) = (int)first;
        return result;
    }

    /// <summary>
    /// Works like `StringVectorBegin`, but the iterator's pointer word is set to last, one past the
    /// final element.
    /// </summary>
    internal static unsafe std.StringVectorConstIterator* StringVectorEnd(std.StringVector* c, std.StringVectorConstIterator* result)
    {
        std.basic_string* last = (std.basic_string*)(*(int*)((nint)c + 16));
        *(int*)result = 0;
        if (!((uint)(*(int*)((nint)c + 12)) <= (nuint)(nint)last))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)c;
        *(int*)((nint)result + 4) = (int)last;
        return result;
    }

    /// <summary>
    /// Clears the pointers first, so a zero capacity returns false with an empty vector, and an
    /// oversized request leaves the vector empty when `ThrowVectorTooLong` throws. The limit
    /// 153391689 is 4294967295 / 28 rounded down, so capacity × 28 bytes fits in 32 bits. Example:
    /// a capacity of 3 sets first and last to the buffer and end-of-storage to buffer + 84.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringVectorBuy(std.StringVector* c, uint _Capacity)
    {
        *(int*)((nint)c + 12) = 0;
        *(int*)((nint)c + 16) = 0;
        *(int*)((nint)c + 20) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }
        if (153391689u < _Capacity)
        {
            ThrowVectorTooLong();
        }
        std.basic_string* buffer = AllocateStrings((std.StringAllocator*)((nint)c + 8), _Capacity);
        *(int*)((nint)c + 12) = (int)buffer;
        *(int*)((nint)c + 16) = (int)buffer;
        *(int*)((nint)c + 20) = (int)((int)_Capacity * 28 + (nint)buffer);
        return true;
    }

    /// <summary>
    /// Destroys each element from first up to last in 28-byte steps, frees the buffer, then clears
    /// all three pointers; with a null first pointer it only clears them. Example: two elements are
    /// destroyed at buffer and buffer + 28 before `delete`.
    /// </summary>
    internal static unsafe void StringVectorTidy(std.StringVector* c)
    {
        std.basic_string* current, last;
        uint first = (uint)(*(int*)((nint)c + 12));
        if (first != 0u)
        {
            last = (std.basic_string*)(*(int*)((nint)c + 16));
            current = (std.basic_string*)first;
            if (current != last)
            {
                do
                {
                    DestroyElement(current);
                    current = (std.basic_string*)((nint)current + 28);
                } while (current != last);
            }
            delete((void*)(*(int*)((nint)c + 12)));
        }
        *(int*)((nint)c + 12) = 0;
        *(int*)((nint)c + 16) = 0;
        *(int*)((nint)c + 20) = 0;
    }

    /// <summary>
    /// Uses the same layout and checks as the string-vector iterators, over `CIniFile.section`
    /// elements.
    /// </summary>
    internal static unsafe std.SectionVectorConstIterator* SectionVectorBegin(std.SectionVector* c, std.SectionVectorConstIterator* result)
    {
        CIniFile.section* first = (CIniFile.section*)(*(int*)((nint)c + 12));
        *(int*)result = 0;
        if (!((nuint)(nint)first <= (uint)(*(int*)((nint)c + 16))))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)c;
        *(int*)((nint)result + 4) = (int)first;
        return result;
    }

    internal static unsafe std.SectionVectorConstIterator* SectionVectorEnd(std.SectionVector* c, std.SectionVectorConstIterator* result)
    {
        CIniFile.section* last = (CIniFile.section*)(*(int*)((nint)c + 16));
        *(int*)result = 0;
        if (!((uint)(*(int*)((nint)c + 12)) <= (nuint)(nint)last))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)result = *(int*)c;
        *(int*)((nint)result + 4) = (int)last;
        return result;
    }

    /// <summary>
    /// Works like `StringVectorBuy` with 72-byte sections; 59652323 is 4294967295 / 72 rounded
    /// down. Example: a capacity of 2 sets end-of-storage to buffer + 144.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SectionVectorBuy(std.SectionVector* c, uint _Capacity)
    {
        *(int*)((nint)c + 12) = 0;
        *(int*)((nint)c + 16) = 0;
        *(int*)((nint)c + 20) = 0;
        if (_Capacity == 0u)
        {
            return false;
        }
        if (59652323u < _Capacity)
        {
            ThrowVectorTooLong();
        }
        CIniFile.section* buffer = AllocateSections((std.SectionAllocator*)((nint)c + 8), _Capacity);
        *(int*)((nint)c + 12) = (int)buffer;
        *(int*)((nint)c + 16) = (int)buffer;
        *(int*)((nint)c + 20) = (int)((int)_Capacity * 72 + (nint)buffer);
        return true;
    }

    /// <summary>
    /// Works like `StringVectorTidy`, stepping 72 bytes and calling `DestroySection` for each
    /// element.
    /// </summary>
    internal static unsafe void SectionVectorTidy(std.SectionVector* c)
    {
        CIniFile.section* current, last;
        uint first = (uint)(*(int*)((nint)c + 12));
        if (first != 0u)
        {
            last = (CIniFile.section*)(*(int*)((nint)c + 16));
            current = (CIniFile.section*)first;
            if (current != last)
            {
                do
                {
                    DestroySection(current);
                    current = (CIniFile.section*)((nint)current + 72);
                } while (current != last);
            }
            delete((void*)(*(int*)((nint)c + 12)));
        }
        *(int*)((nint)c + 12) = 0;
        *(int*)((nint)c + 16) = 0;
        *(int*)((nint)c + 20) = 0;
    }

    /// <summary>
    /// Destroys the range from `_First` up to but not including `_Last` without freeing memory, and
    /// equal pointers do nothing. `_Last` must be reachable from `_First` in 28-byte steps for the
    /// loop to stop there.
    /// </summary>
    internal static unsafe void DestroyStringRange(std.StringVector* c, std.basic_string* _First, std.basic_string* _Last)
    {
        std.basic_string* current = _First;
        if (_First != _Last)
        {
            do
            {
                DestroyElement(current);
                current = (std.basic_string*)((nint)current + 28);
            } while (current != _Last);
        }
    }

    /// <summary>
    /// `delete` releases the whole block whatever `count` says.
    /// </summary>
    internal static unsafe void DeallocateStrings(std.StringAllocator* c, std.basic_string* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// This is the section counterpart of `DestroyStringRange`, stepping 72 bytes.
    /// </summary>
    internal static unsafe void DestroySectionRange(std.SectionVector* c, CIniFile.section* _First, CIniFile.section* _Last)
    {
        CIniFile.section* current = _First;
        if (_First != _Last)
        {
            do
            {
                DestroySection(current);
                current = (CIniFile.section*)((nint)current + 72);
            } while (current != _Last);
        }
    }

    internal static unsafe void DeallocateSections(std.SectionAllocator* c, CIniFile.section* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static unsafe void ConstructStringAt(std.StringAllocator* c, std.basic_string* _Ptr, std.basic_string* _Val)
    {
        // `place` holds the same address and is passed only to the placement delete.
        void* place = _Ptr;
        bool constructed = false;
        try
        {
            // A null slot is skipped but still counts as constructed. The placement delete runs
            // only if ConstructStdString throws.
            if (_Ptr != null)
            {
                ConstructStdString(_Ptr, _Val);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(_Ptr, place);
            }
        }
    }
}
