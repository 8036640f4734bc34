/*
 * Builds, tears down and fills three dialogs held as raw byte blocks, and runs a loop that reads a
 * serial port into a growing string. Each constructor first builds the CDialog base, then puts in
 * a vtable that is made on first use and shared by later instances through a static field, then
 * zeroes its own members and stores what the owner passed. Destructors free the member strings
 * before the CDialog base, the reverse of construction. The fill helpers read the owner's objects
 * through the pointers the constructors stored, so those objects must outlive the dialog. The
 * reader loop ends only when the stop flag is set from outside.
 */
using System;
using System.Runtime.InteropServices;
using CrtImplementationDetails;

internal partial class Module1
{
    /// <summary>
    /// Each table is built on the first construction of its dialog and reused by every later one;
    /// null means not yet built.
    /// </summary>
    private static unsafe void** s_calibrationVtable, s_passwordVtable, s_remoteCommandVtable;
    /// <summary>
    /// Null until the first call to CalibrationCoefficientsDlgGetThisMessageMap, which then returns
    /// the same block on every call.
    /// </summary>
    private static unsafe AFX_MSGMAP* s_calibrationMessageMap;

    /// <summary>
    /// The module's initializer, run once at the program's start as the runtime did: the C++/CLI
    /// start-up with a LanguageSupport that lives for the call only.
    /// </summary>
    internal static unsafe void ModuleInitializer()
    {
        // Lives on the stack; its address goes to construct, initialize and destruct in turn.
        LanguageSupport support;
        LanguageSupportConstruct(&support);
        try
        {
            InitializeModule(&support);
        }
        finally
        {
            // Runs even when InitializeModule throws, before the exception leaves this method.
            LanguageSupportDestruct(&support);
        }
    }

    internal static unsafe std.basic_string* AllocateStrings(std.StringAllocator* c, uint count)
    {
        // Raw storage only, with no string constructed in it; for example, a count of 3 gives 84
        // bytes.
        return (std.basic_string*)@new(count * 28u);
    }

    internal static unsafe CIniFile.section* AllocateSections(std.SectionAllocator* c, uint count)
    {
        // For example, 2 sections take 144 bytes, uninitialized.
        return (CIniFile.section*)@new(count * 72u);
    }

    /// <summary>
    /// Only the section's members are torn down; the 72-byte block itself stays with whoever
    /// allocated it.
    /// </summary>
    internal static unsafe void DestroySection(CIniFile.section* c)
    {
        // The three string vectors at 0, 24 and 48 each free their strings, then their proxy.
        for (int offset = 0; offset < 72; offset += 24)
        {
            StringVectorTidy((std.StringVector*)((nint)c + offset));
            DestroyStringVectorVal((std.StringVectorVal*)((nint)c + offset));
        }
    }

    internal static unsafe AFX_MSGMAP* CalibrationCoefficientsDlgGetThisMessageMap()
    {
        // The map's entries are missing with the rest of the native half: an empty map.
        if (s_calibrationMessageMap == null)
        {
            // A single 8-byte zero store clears the whole map; later calls skip this branch.
            s_calibrationMessageMap = (AFX_MSGMAP*)@new(8u);
            *(long*)s_calibrationMessageMap = 0;
        }
        return s_calibrationMessageMap;
    }

    /// <summary>
    /// The owner hands in the coefficient objects that the dialog shows and updates. The icon
    /// resource is missing, so the dialog has none.
    /// </summary>
    internal static unsafe CCalibrationCoefficientsDlg* CalibrationCoefficientsDlgConstruct(CCalibrationCoefficientsDlg* c, PrimaryCoefficients* primary, SecondaryCoefficients* secondary)
    {
        // The base goes first because its constructor sets the pointer at 0, which the next lines
        // overwrite with this dialog's table.
        DialogConstruct((CDialog*)c);
        if (s_calibrationVtable == null)
        {
            s_calibrationVtable = NewVtable((delegate*<CCalibrationCoefficientsDlg*, CDataExchange*, void>)&CalibrationCoefficientsDlgDoDataExchange, (delegate*<CCalibrationCoefficientsDlg*, int>)&CalibrationCoefficientsDlgOnInitDialog);
        }
        *(void***)c = s_calibrationVtable;
        // Clears 621 words, from 116 through 2596, so the 28 string slots from 2476 to 2584 hold
        // zero handles until set; the two reference slots are written right after.
        for (int offset = 116; offset < 2600; offset += 4)
        {
            *(int*)((nint)c + offset) = 0;
        }
        *(PrimaryCoefficients**)((nint)c + 2588) = primary;
        *(SecondaryCoefficients**)((nint)c + 2596) = secondary;
        return c;
    }

    internal static unsafe void CalibrationCoefficientsDlgDestruct(CCalibrationCoefficientsDlg* c)
    {
        // The 28 field strings, 2476 to 2584 in steps of 4.
        for (int offset = 2476; offset <= 2584; offset += 4)
        {
            DestroyStringHandle((void*)((nint)c + offset));
        }
        // Base last, the reverse of the constructor's order.
        DialogDestruct((CDialog*)c);
    }

    internal static unsafe PrimaryCoefficients* GetPrimaryCoefficients(PrimaryCoefficientsRef* c)
    {
        // Whatever pointer the constructor stored, null included.
        return *(PrimaryCoefficients**)c;
    }

    internal static unsafe SecondaryCoefficients* GetSecondaryCoefficients(SecondaryCoefficientsRef* c)
    {
        return *(SecondaryCoefficients**)c;
    }

    internal static unsafe void CalibrationCoefficientsDlgInitControls(CCalibrationCoefficientsDlg* c)
    {
        // The flag at 2472 makes the fields read-only: the toggle's own, then the four it leaves
        // out (controls 1047, 1048, 1046 and 1049).
        CalibrationCoefficientsDlgSetReadOnly(c, (int*)((nint)c + 2472));
        // Controls 4, 5, 20 and 21 of the 28 (116 + n × 84); each window handle is read at +32 and
        // sent EM_SETREADONLY (207) with the flag as wParam, so a nonzero flag locks them.
        foreach (int control in new[] { 452, 536, 1796, 1880 })
            SendMessageA(*(int*)((nint)c + control + 32), 207u, (uint)(*(int*)((nint)c + 2472)), 0);
    }

    /// <summary>
    /// The reverse of CopyPrimaryCoefficients and CopySecondaryCoefficients: the objects' strings go
    /// into the fields with the same pairing, then into the controls.
    /// </summary>
    internal static unsafe void CalibrationCoefficientsDlgInitValues(CCalibrationCoefficientsDlg* c)
    {
        PrimaryCoefficients* primary = GetPrimaryCoefficients((PrimaryCoefficientsRef*)((nint)c + 2588));
        // The 15 primary slots from 2476 to 2532 take the object's strings out of order: slot 2476
        // gets offset 40, 2480 to 2488 get 12 to 20, 2492 to 2516 get 44 to 68, and 2520 to 2532
        // get 24 to 36.
        CopyStringHandle((ATL.CStringA*)((nint)c + 2476), (ATL.CStringA*)((nint)primary + 40));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2480), (ATL.CStringA*)((nint)primary + 12));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2484), (ATL.CStringA*)((nint)primary + 16));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2488), (ATL.CStringA*)((nint)primary + 20));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2492), (ATL.CStringA*)((nint)primary + 44));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2496), (ATL.CStringA*)((nint)primary + 48));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2500), (ATL.CStringA*)((nint)primary + 52));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2504), (ATL.CStringA*)((nint)primary + 56));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2508), (ATL.CStringA*)((nint)primary + 60));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2512), (ATL.CStringA*)((nint)primary + 64));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2516), (ATL.CStringA*)((nint)primary + 68));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2520), (ATL.CStringA*)((nint)primary + 24));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2524), (ATL.CStringA*)((nint)primary + 28));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2528), (ATL.CStringA*)((nint)primary + 32));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2532), (ATL.CStringA*)((nint)primary + 36));
        // Secondary offsets 12 to 44 go in order into slots 2544 to 2576; slots 2536, 2540, 2580
        // and 2584 are left as they are.
        SecondaryCoefficients* secondary = GetSecondaryCoefficients((SecondaryCoefficientsRef*)((nint)c + 2596));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2544), (ATL.CStringA*)((nint)secondary + 12));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2548), (ATL.CStringA*)((nint)secondary + 16));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2552), (ATL.CStringA*)((nint)secondary + 20));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2556), (ATL.CStringA*)((nint)secondary + 24));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2560), (ATL.CStringA*)((nint)secondary + 28));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2564), (ATL.CStringA*)((nint)secondary + 32));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2568), (ATL.CStringA*)((nint)secondary + 36));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2572), (ATL.CStringA*)((nint)secondary + 40));
        CopyStringHandle((ATL.CStringA*)((nint)c + 2576), (ATL.CStringA*)((nint)secondary + 44));
        // UpdateData with 0 moves the member strings into the controls, so it must follow every
        // copy.
        UpdateData((CWnd*)c, 0);
    }

    internal static unsafe CPasswordDlg* PasswordDlgConstruct(CPasswordDlg* c)
    {
        DialogConstruct((CDialog*)c);
        if (s_passwordVtable == null)
        {
            // This dialog uses CDialog's own init-dialog handler rather than one of its own.
            s_passwordVtable = NewVtable((delegate*<CPasswordDlg*, CDataExchange*, void>)&PasswordDlgDoDataExchange, (delegate*<CDialog*, int>)&DialogOnInitDialog);
        }
        *(void***)c = s_passwordVtable;
        *(int*)((nint)c + 116) = 0;
        return c;
    }

    internal static unsafe void PasswordDlgDestruct(CPasswordDlg* c)
    {
        // The password string at 116 is the only member string.
        DestroyStringHandle((void*)((nint)c + 116));
        DialogDestruct((CDialog*)c);
    }

    /// <summary>
    /// The owner hands in its list of commands; the first six are the current ones.
    /// </summary>
    internal static unsafe CRemoteCommandSettingsDlg* RemoteCommandSettingsDlgConstruct(CRemoteCommandSettingsDlg* c, CStringArray* commands)
    {
        DialogConstruct((CDialog*)c);
        if (s_remoteCommandVtable == null)
        {
            s_remoteCommandVtable = NewVtable((delegate*<CRemoteCommandSettingsDlg*, CDataExchange*, void>)&RemoteCommandSettingsDlgDoDataExchange, (delegate*<CRemoteCommandSettingsDlg*, int>)&RemoteCommandSettingsDlgOnInitDialog);
        }
        *(void***)c = s_remoteCommandVtable;
        // Clears 116 through 732 (combos, command strings, edit and its string), then the slot at
        // 116 takes the owner's list.
        for (int offset = 116; offset < 736; offset += 4)
        {
            *(int*)((nint)c + offset) = 0;
        }
        *(CStringArray**)((nint)c + 116) = commands;
        return c;
    }

    internal static unsafe void RemoteCommandSettingsDlgDestruct(CRemoteCommandSettingsDlg* c)
    {
        // The six command strings, 624 to 644.
        for (int offset = 624; offset <= 644; offset += 4)
        {
            DestroyStringHandle((void*)((nint)c + offset));
        }
        DestroyStringHandle((void*)((nint)c + 732));
        DialogDestruct((CDialog*)c);
    }

    internal static unsafe int ComboBoxAddString(CComboBox* c, sbyte* lpszString)
    {
        // 323 is CB_ADDSTRING. It returns the new item's index.
        return SendMessageA(*(int*)((nint)c + 32), 323u, 0u, lpszString);
    }

    internal static unsafe void RemoteCommandSettingsDlgFillCombos(CRemoteCommandSettingsDlg* c)
    {
        // Each of the six combos from 120 offers every command of the owner's list.
        CStringArray* commands = *(CStringArray**)((nint)c + 116);
        // Combos at 120, 204, 288, 372, 456 and 540, 84 bytes apart; each handle sits at +32
        // inside its combo.
        for (int combo = 120; combo <= 540; combo += 84)
        {
            // The list's count is at +8 and its element array at +4, four bytes per CString; an
            // empty list leaves the combos empty, and calling again adds every command a second
            // time.
            for (int i = 0; i < *(int*)((nint)commands + 8); i++)
            {
                ComboBoxAddString((CComboBox*)((nint)c + combo), GetString((ATL.CSimpleStringA*)(*(int*)((nint)commands + 4) + i * 4)));
            }
        }
    }

    internal static unsafe void RemoteCommandSettingsDlgLoadCommands(CRemoteCommandSettingsDlg* c)
    {
        CStringArray* commands = *(CStringArray**)((nint)c + 116);
        // Copies at most six, fewer when the list is shorter, in which case the remaining slots
        // keep what they held.
        for (int i = 0; i < 6 && i < *(int*)((nint)commands + 8); i++)
        {
            CopyStringHandle((ATL.CStringA*)((nint)c + 624 + i * 4), (ATL.CStringA*)(*(int*)((nint)commands + 4) + i * 4));
        }
    }

    internal static unsafe void RemoteCommandSettingsDlgUpdateControls(CRemoteCommandSettingsDlg* c)
    {
        // Call after RemoteCommandSettingsDlgLoadCommands so the controls show the loaded strings.
        UpdateData((CWnd*)c, 0);
    }

    /// <summary>
    /// The reader state begins at 8, so the zero written at 12 is its text string's slot.
    /// </summary>
    internal static unsafe CReadTsgSerialPortThread* ReadTsgSerialPortThreadConstruct(CReadTsgSerialPortThread* c, void* hPort)
    {
        *(int*)((nint)c + 4) = 0;
        *(void**)((nint)c + 8) = hPort;
        *(int*)((nint)c + 12) = 0;
        return c;
    }

    internal static unsafe void DestroySerialReaderState(SerialReaderState* c)
    {
        // -1 is INVALID_HANDLE_VALUE; only other handle values are closed.
        if (*(int*)c != -1)
        {
            CloseHandle(*(void**)c);
        }
        DestroyStringHandle((void*)((nint)c + 4));
    }

    internal static unsafe uint ThreadFunc(CReadTsgSerialPortThread* c)
    {
        // The reader state at 8 gathers what the instrument sends until the stop flag at 4 is set.
        SerialReaderState* state = (SerialReaderState*)((nint)c + 8);
        // One 256-byte buffer is reused on every pass.
        sbyte* buffer = stackalloc sbyte[256];
        while (*(int*)((nint)c + 4) == 0)
        {
            uint read = 0;
            // A failed read or a read of zero bytes leaves the text unchanged; the 10 ms sleep
            // follows every pass either way, so the flag is rechecked after each read and pause.
            if (ReadFile(*(void**)state, buffer, 256u, &read, null) != 0 && read != 0u)
            {
                // New bytes are appended to everything read before; nothing in this loop shortens
                // the text.
                SetStringText((void*)((nint)state + 4), GetStringText((void*)((nint)state + 4)) + new string(buffer, 0, (int)read));
            }
            Sleep(10u);
        }
        // Reached only after the stop flag at 4 turns nonzero.
        return 0u;
    }
}
