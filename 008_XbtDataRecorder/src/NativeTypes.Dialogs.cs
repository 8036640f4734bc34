using Microsoft.VisualC;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The dialogs of the recorder and the classes they reach: the named members sit in declaration
// order after their MFC base (CDialog: 116 bytes; a control: 84; a CString: 4); the others are
// reached by byte offsets, their sizes from the largest offset the code uses.

/// <summary>The drop notes dialog (CDialog, 116 bytes, then its members).</summary>
[StructLayout(LayoutKind.Explicit, Size = 468)]
[NativeCppClass]
internal unsafe struct CAddDropNotesDlg
{
    [FieldOffset(32)] internal HWND__* _hWnd;
    [FieldOffset(116)] internal CWnd mEditNotes;
    [FieldOffset(200)] internal ATL.CStringT mstrNotes;
    [FieldOffset(204)] internal CWnd mEditWaitLabel;
    [FieldOffset(288)] internal CWnd mEditWait;
    [FieldOffset(372)] internal CWnd mButtonOk;
    [FieldOffset(456)] internal int miWaitCount;
    [FieldOffset(460)] internal int miElapsedWaitCount;
    [FieldOffset(464)] internal int miTimerID;
}

/// <summary>The administration dialog.</summary>
[StructLayout(LayoutKind.Explicit, Size = 1076)]
[NativeCppClass]
internal unsafe struct CAdministrationDlg
{
    [FieldOffset(116)] internal CWnd mEditTurbulenceDelayTime;
    [FieldOffset(200)] internal ATL.CStringT mstrTurbulenceDelayTime;
    [FieldOffset(204)] internal CWnd mEditStandardIdleDataAbortTime;
    [FieldOffset(288)] internal ATL.CStringT mstrStandardIdleDataAbortTime;
    [FieldOffset(292)] internal CWnd mEditTurbulenceIdleDataAbortTime;
    [FieldOffset(376)] internal ATL.CStringT mstrTurbulenceIdleDataAbortTime;
    [FieldOffset(380)] internal CWnd mEditTurbulenceDataAbortTime;
    [FieldOffset(464)] internal CWnd mEditTurbulencePostCastDelayTime;
    [FieldOffset(548)] internal CWnd mEditStandardIdleDataAbortDepth;
    [FieldOffset(632)] internal ATL.CStringT mstrStandardIdleDataAbortDepth;
    [FieldOffset(636)] internal CWnd mEditAccelerationPrecursorDataAbortDepth;
    [FieldOffset(720)] internal ATL.CStringT mstrAccelerationPrecursorDataAbortDepth;
    [FieldOffset(724)] internal CWnd mEditStandardIdleDataAbortSalinity;
    [FieldOffset(808)] internal ATL.CStringT mstrStandardIdleDataAbortSalinity;
    [FieldOffset(812)] internal CWnd mCheckManualLaunch;
    [FieldOffset(896)] internal int miManualLaunch;
    [FieldOffset(900)] internal CWnd mEditAccelerationPrecursorDataAbortSalinity;
    [FieldOffset(984)] internal ATL.CStringT mstrAccelerationPrecursorDataAbortSalinity;
    [FieldOffset(988)] internal CWnd mEditAutolauncherModemNumber;
    [FieldOffset(1072)] internal ATL.CStringT mstrAutolauncherModemNumber;
}

/// <summary>The Ixvedor autolauncher diagnostics dialog.</summary>
[StructLayout(LayoutKind.Explicit, Size = 1000)]
[NativeCppClass]
internal unsafe struct CIxvedorAutolauncherDiagnosticDlg
{
    [FieldOffset(116)] internal CWnd mEditStatus;
    [FieldOffset(200)] internal ATL.CStringT mstrStatus;
    [FieldOffset(204)] internal CWnd mEditOpenType;
    [FieldOffset(288)] internal ATL.CStringT mstrOpenType;
    [FieldOffset(292)] internal CWnd mEditOpenResponseSource;
    [FieldOffset(376)] internal ATL.CStringT mstrOpenResponseSource;
    [FieldOffset(380)] internal CWnd mEditCloseResponseSource;
    [FieldOffset(464)] internal ATL.CStringT mstrCloseResponseSource;
    [FieldOffset(468)] internal CWnd mEditCloseType;
    [FieldOffset(552)] internal CWnd mEditOpenResponse;
    [FieldOffset(636)] internal CWnd mEditCloseResponse;
    [FieldOffset(720)] internal CWnd mComboTestNames;
    [FieldOffset(804)] internal CWnd mButtonExecute;
    [FieldOffset(888)] internal CWnd mButtonClose;
    [FieldOffset(972)] internal std.RawVector methodList;
    [FieldOffset(996)] internal int miNumMethods;
}

/// <summary>The manual launch dialog.</summary>
[StructLayout(LayoutKind.Explicit, Size = 208)]
[NativeCppClass]
internal unsafe struct CAutolauncherManualLaunchDlg
{
    [FieldOffset(116)] internal CWnd mEditAutolauncherModemNumber;
    [FieldOffset(200)] internal ATL.CStringT mstrAutolauncherModemNumber;
    [FieldOffset(204)] internal int miDumpDataInFileCount;
}

/// <summary>The probe resistances dialog.</summary>
[StructLayout(LayoutKind.Explicit, Size = 1524)]
[NativeCppClass]
internal unsafe struct CAutoLauncherProbeResistancesDlg
{
    [FieldOffset(116)] internal CWnd mEditProbe1Section1;
    [FieldOffset(200)] internal ATL.CStringT mstrProbe1Section1;
    [FieldOffset(204)] internal CWnd mEditProbe1Section2;
    [FieldOffset(288)] internal ATL.CStringT mstrProbe1Section2;
    [FieldOffset(292)] internal CWnd mEditProbe1Section3;
    [FieldOffset(376)] internal ATL.CStringT mstrProbe1Section3;
    [FieldOffset(380)] internal CWnd mEditProbe1Section4;
    [FieldOffset(464)] internal ATL.CStringT mstrProbe1Section4;
    [FieldOffset(468)] internal CWnd mEditProbe2Section1;
    [FieldOffset(552)] internal ATL.CStringT mstrProbe2Section1;
    [FieldOffset(556)] internal CWnd mEditProbe2Section2;
    [FieldOffset(640)] internal ATL.CStringT mstrProbe2Section2;
    [FieldOffset(644)] internal CWnd mEditProbe2Section3;
    [FieldOffset(728)] internal ATL.CStringT mstrProbe2Section3;
    [FieldOffset(732)] internal CWnd mEditProbe2Section4;
    [FieldOffset(816)] internal ATL.CStringT mstrProbe2Section4;
    [FieldOffset(820)] internal CWnd mEditProbe3Section1;
    [FieldOffset(904)] internal ATL.CStringT mstrProbe3Section1;
    [FieldOffset(908)] internal CWnd mEditProbe3Section2;
    [FieldOffset(992)] internal ATL.CStringT mstrProbe3Section2;
    [FieldOffset(996)] internal CWnd mEditProbe3Section3;
    [FieldOffset(1080)] internal ATL.CStringT mstrProbe3Section3;
    [FieldOffset(1084)] internal CWnd mEditProbe3Section4;
    [FieldOffset(1168)] internal ATL.CStringT mstrProbe3Section4;
    [FieldOffset(1172)] internal CWnd mEditProbe4Section1;
    [FieldOffset(1256)] internal ATL.CStringT mstrProbe4Section1;
    [FieldOffset(1260)] internal CWnd mEditProbe4Section2;
    [FieldOffset(1344)] internal ATL.CStringT mstrProbe4Section2;
    [FieldOffset(1348)] internal CWnd mEditProbe4Section3;
    [FieldOffset(1432)] internal ATL.CStringT mstrProbe4Section3;
    [FieldOffset(1436)] internal CWnd mEditProbe4Section4;
    [FieldOffset(1520)] internal ATL.CStringT mstrProbe4Section4;
}

/// <summary>The autolauncher set-up dialog.</summary>
[StructLayout(LayoutKind.Explicit, Size = 384)]
[NativeCppClass]
internal unsafe struct CAutolauncherSetupDlg
{
    [FieldOffset(116)] internal CWnd mEditAutolauncherSerialNumber;
    [FieldOffset(200)] internal ATL.CStringT mstrAutolauncherSerialNumber;
    [FieldOffset(204)] internal CWnd mEditAutolauncherPhoneNumber;
    [FieldOffset(288)] internal ATL.CStringT mstrAutolauncherPhoneNumber;
    [FieldOffset(292)] internal int miIxvedor;
    [FieldOffset(296)] internal CWnd mEditNumExtraTextLinesInErrorMessageFromAutolauncher;
    [FieldOffset(380)] internal int miNumExtraTextLinesInErrorMessageFromAutolauncher;
}

/// <summary>The autolauncher set-up property sheet: its four tabs.</summary>
[StructLayout(LayoutKind.Explicit, Size = 132)]
[NativeCppClass]
internal unsafe struct CAutolauncherSetupSheet
{
    [FieldOffset(116)] internal CAutolauncherSetupTab* mptabGeneralSetup;
    [FieldOffset(120)] internal CAutolauncherSetupTab* mptabManualLaunch;
    [FieldOffset(124)] internal CAutolauncherSetupTab* mptabProbeResistances;
    [FieldOffset(128)] internal CAutolauncherSetupTab* mptabDiagnostics;
}

/// <summary>A tab (property page) of the sheet: the autolauncher it sets up.</summary>
[StructLayout(LayoutKind.Explicit, Size = 120)]
[NativeCppClass]
internal struct CAutolauncherSetupTab
{
    [FieldOffset(116)] internal int miAutolauncher;
}

/// <summary>Notifications set-up: check boxes and edits of 84 bytes from 120, their members after
/// each, the last at 2052.</summary>
[StructLayout(LayoutKind.Sequential, Size = 2056)]
[NativeCppClass]
internal struct CNotificationsSetupDlg
{
}

/// <summary>Periodic position and time input: two date-time controls at 116 and 216, edits from
/// 316 with their CStrings, the two CTimes at 1020 and 1028.</summary>
[StructLayout(LayoutKind.Sequential, Size = 1036)]
[NativeCppClass]
internal struct CPeriodicPositionTimeInputDlg
{
}

/// <summary>A position drop plan: the wait flag at 92, the count of flag-5 waits in a row at 96.</summary>
[StructLayout(LayoutKind.Sequential, Size = 100)]
[NativeCppClass]
internal struct CPositionDropPlan
{
    /// <summary>One plan step: four CStrings.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct POSITION_DROP_PLAN_ELEMENT
    {
    }
}

/// <summary>The position drop plan dialog: controls at 116, 200, 284, 372, 464 and 552, CStrings
/// at 368 and 548, the check at 460.</summary>
[StructLayout(LayoutKind.Sequential, Size = 636)]
[NativeCppClass]
internal struct CPositionDropPlanDlg
{
}

/// <summary>Position increments: a radio group's index at 1608, edits of 84 bytes each followed
/// by its CString, the plan's CString array pointer at 1780.</summary>
[StructLayout(LayoutKind.Sequential, Size = 1784)]
[NativeCppClass]
internal struct CPositionDropPlanIncrementsDlg
{
}

/// <summary>Latitude step: edits at 116, 204, 292, 380 with CStrings at 200, 288, 376, 464; the
/// operation at 468.</summary>
[StructLayout(LayoutKind.Sequential, Size = 472)]
[NativeCppClass]
internal struct CPositionDropPlanLatitudeDlg
{
}

/// <summary>CArray of plan elements: vtable, data at 4, size at 8, capacity at 12, grow-by at 16.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct PositionDropPlanElementArray
{
}

/// <summary>A gcroot&lt;String^&gt; read through its GCHandle.</summary>
[StructLayout(LayoutKind.Explicit, Size = 4)]
[NativeCppClass]
internal struct GcRootStringSlot
{
    [FieldOffset(0)] internal int _handle;
}

/// <summary>The autolauncher's launch parameters: the open results at 0.</summary>
[StructLayout(LayoutKind.Explicit, Size = 4)]
[NativeCppClass]
internal unsafe struct CXbtAutolauncher
{
    [FieldOffset(0)] internal LaunchParams mLaunchParams;

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    internal struct LaunchParams
    {
        [FieldOffset(0)] internal OpenResults* mpOpenResults;
    }

    /// <summary>The user errors of an open, 44 bytes each.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal struct OpenResults
    {
        [FieldOffset(0)] internal std.RawVector userErrors;
    }
}

/// <summary>The quality-test limits.</summary>
[StructLayout(LayoutKind.Explicit, Size = 28)]
[NativeCppClass]
internal struct CAdvancedConfig
{
    [FieldOffset(0)] internal float mfMaxDisplacement;
    [FieldOffset(4)] internal float mfMaxRMSDisplacement;
    [FieldOffset(8)] internal float mfMinDtDz;
    [FieldOffset(12)] internal float mfMinDtDzDispTest;
    [FieldOffset(16)] internal float mfMaxDelt;
    [FieldOffset(20)] internal float mfMax700mDelt;
    [FieldOffset(24)] internal float mfMaxDepth;
}

namespace std
{
    /// <summary>A vector reached by bytes: begin and end at 12 and 16 (the autolauncher's errors, 44
    /// bytes each; the diagnostics' method names, 4 bytes each).</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [NativeCppClass]
    internal unsafe struct RawVector
    {
        [FieldOffset(12)] internal sbyte* _Myfirst;
        [FieldOffset(16)] internal sbyte* _Mylast;
    }

    /// <summary>Checked iterators: the container at 0, the element at 4.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    [NativeCppClass]
    internal unsafe struct StringVectorIterator
    {
        [FieldOffset(0)] internal void* _Mycont;
        [FieldOffset(4)] internal basic_string* _Ptr;
    }

    [StructLayout(LayoutKind.Explicit, Size = 8)]
    [NativeCppClass]
    internal unsafe struct SectionVectorIterator
    {
        [FieldOffset(0)] internal void* _Mycont;
        [FieldOffset(4)] internal CIniFile.section* _Ptr;
    }

    /// <summary>Holders that own one block at 0.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    [NativeCppClass]
    internal unsafe struct PointerHolderA
    {
        [FieldOffset(0)] internal void* _Ptr;
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    [NativeCppClass]
    internal unsafe struct PointerHolderB
    {
        [FieldOffset(0)] internal void* _Ptr;
    }

    /// <summary>Allocators (no state).</summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct StringAllocator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct SectionAllocator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct Element4Allocator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CStringAllocator
    {
    }

    /// <summary>A vector of CStrings (begin, end, capacity end at 12, 16, 20) and holders of one
    /// block at 0.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct CStringVector
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct PointerHolderP
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct PointerHolderQ
    {
    }

    /// <summary>std::logic_error: its message, a std::string, at 12.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 40)]
    [NativeCppClass]
    internal struct logic_error
    {
        [FieldOffset(12)] internal basic_string _Mywhat;
    }
}

/// <summary>A 4-byte element, freed by Element4Allocator.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct Element4
{
}
