// Stand-in for the C++/CLI start-up runtime that a mixed image carries (msvcm's
// <CrtImplementationDetails>: LanguageSupport, its progress and unload state, the module lock)
// and for what it calls in the C runtime (__native_startup_state, _cexit; the at-exit lists are
// in crt.cs). In a managed image there is no native start-up to run: the at-exit functions are
// recorded in their lists and run once, last first, when the domain unloads or the process ends.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace CrtImplementationDetails
{
  /// <summary>gcroot&lt;String^&gt;: a 4-byte GCHandle slot.</summary>
  [StructLayout(LayoutKind.Sequential, Size = 4)]
  internal struct GcRootString
  {
  }

  /// <summary>LanguageSupport: holds the message of the step being run (a GcRootString at +0).</summary>
  [StructLayout(LayoutKind.Sequential, Size = 4)]
  internal struct LanguageSupport
  {
  }

  internal static class Progress
  {
    internal enum State { NotStarted, Started, Completed }
  }

  /// <summary>The type whose module is this image.</summary>
  internal static class ThisModule
  {
  }

  /// <summary>Thrown when the module start-up fails; carries the message of the step reached.</summary>
  internal class ModuleLoadException : Exception
  {
    internal ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
  }

  /// <summary>Thrown when the clean-up after a failed start-up fails too; keeps both causes.</summary>
  internal class ModuleLoadExceptionHandlerException : ModuleLoadException
  {
    internal readonly Exception NestedException;

    internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
      : base(message, innerException) { NestedException = nestedException; }
  }
}

internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

internal partial class Module1
{
  internal static int UnloadHandlerActive, UnloadHandlerEntered, __lockCount, LockRefCount;
  internal static bool InitializationCompleted;
  internal static CrtImplementationDetails.Progress.State VtablesState, NativeState, PerProcessState, PerAppDomainState;
  internal static unsafe void* LockHandle;
  internal static uint __native_dllmain_reason = uint.MaxValue, __native_vcclrit_reason = uint.MaxValue;
  internal static bool __native_dllmain_reg, _dlldomain_is_passivated, __native_crt_initialized;
  internal static __enative_startup_state __native_startup_state;

  internal static bool IsDefaultAppDomain() => AppDomain.CurrentDomain.IsDefaultAppDomain();

  internal static bool IsSecondaryAppDomain() => !AppDomain.CurrentDomain.IsDefaultAppDomain();

  /// <summary>The module lock's object, or null before it is made.</summary>
  internal static unsafe object GetLockObject() => Module1.LockHandle == null ? null : GCHandle.FromIntPtr((IntPtr) Module1.LockHandle).Target;

  internal static unsafe void CreateLockHandle(object lockObject) => Module1.LockHandle = (void*) GCHandle.ToIntPtr(GCHandle.Alloc(lockObject));

  internal static unsafe void DestroyLockHandle()
  {
    GCHandle.FromIntPtr((IntPtr) Module1.LockHandle).Free();
    Module1.LockHandle = null;
  }

  /// <summary>LanguageSupport::_Initialize: the default domain's set-up, the native and
  /// per-process state with its at-exit list, the per-domain at-exit list, then the unload
  /// handler, each step recording its progress.</summary>
  internal static unsafe void InitializeModuleCore(CrtImplementationDetails.LanguageSupport* c)
  {
    VtablesState = CrtImplementationDetails.Progress.State.Completed;
    if (IsDefaultAppDomain())
      Module1.LoadDefaultDomain(c);
    NativeState = CrtImplementationDetails.Progress.State.Started;
    __native_startup_state = __enative_startup_state.__initialized;
    __native_crt_initialized = true;
    NativeState = CrtImplementationDetails.Progress.State.Completed;
    PerProcessState = CrtImplementationDetails.Progress.State.Started;
    Module1._initatexit_m();
    PerProcessState = CrtImplementationDetails.Progress.State.Completed;
    PerAppDomainState = CrtImplementationDetails.Progress.State.Started;
    Module1._initatexit_app_domain();
    PerAppDomainState = CrtImplementationDetails.Progress.State.Completed;
    Module1.RegisterUnloadHandler(c);
    UnloadHandlerActive = 1;
    InitializationCompleted = true;
  }

  /// <summary>_initialize_default_domain: runs the default domain's initializers; a managed
  /// image has none.</summary>
  internal static void InitializeDefaultDomain()
  {
  }

  /// <summary>ModuleUninitializer: the handler runs when the domain unloads or the process ends.</summary>
  internal static void RegisterDomainUnload(EventHandler handler)
  {
    AppDomain.CurrentDomain.DomainUnload += handler;
    AppDomain.CurrentDomain.ProcessExit += handler;
  }

  /// <summary>The last reference is gone: the default domain's clean-up runs.</summary>
  internal static unsafe void ReleaseModule() => Module1.ExitDomainCleanup(null);

  internal static void ThrowModuleLoadException(string message, Exception innerException)
  {
    throw new CrtImplementationDetails.ModuleLoadException(message, innerException);
  }

  internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
  {
    throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
  }

  /// <summary>_cexit: the C runtime's own exit work; with the lists run, only output is left to flush.</summary>
  internal static void _cexit()
  {
    Console.Out.Flush();
    Console.Error.Flush();
  }
}
