/*
 * Calls part008's device, document, archive and plot code directly. Helpers allocate zeroed blocks
 * and fill CString slots, profiles and archives by writing fields at fixed offsets, and the tests
 * read results back the same way. The tests cover probe resistance conversion and tube copying, a
 * document's launch count taken from a SQLite Setup row, its profile vector, and card, plan and
 * time arrays round-tripped through an archive over a MemoryStream. They also cover the line
 * plot's series and axis scaling, the Mk21 interface over a driver library, serial arrivals over a
 * Pty, and the metadata dialog. The document test swaps the current app and restores it in
 * finally.
 */
extern alias part008;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;
using Module1 = part008::Module1;
using CArchive = part008::CArchive;
using CCruiseReportProvider = part008::CCruiseReportProvider;
using CDialog = part008::CDialog;
using CLinePlot = part008::CLinePlot;
using CMk21DllInterface = part008::CMk21DllInterface;
using CPlotData = part008::CPlotData;
using CProfile = part008::CProfile;
using CSerialMFC = part008::CSerialMFC;
using CSQLiteDataProvider = part008::CSQLiteDataProvider;
using CString = part008::ATL.CStringT;
using CWnd = part008::CWnd;
using CXbtDataRecorderApp = part008::CXbtDataRecorderApp;
using CXbtDataRecorderDoc = part008::CXbtDataRecorderDoc;
using CXbtDataRecorderView = part008::CXbtDataRecorderView;
using CXbtDrop = part008::CXbtDrop;
using CXbtLauncherTube = part008::CXbtLauncherTube;
using CXbtMetaDataDlg = part008::CXbtMetaDataDlg;
using ElementArray = part008::CTimeDropPlanDlg.ElementArray;
using TimeArray = part008::CTimeDropPlanDlg.TimeArray;
using XbtCardDataArray = part008::XbtCardDataArray;

/// <summary>008's devices, document, archives and profile plot (LinePlotMainFrameAndMk21.cs to ViewDropsAndMetaData.cs).</summary>
public unsafe class Part008DeviceTests
{
  /// <summary>
  /// calloc zeroes the block, so each helper starts from null pointers and zero counts.
  /// </summary>
  private static byte* New(int size) => (byte*) Module1.calloc(1, (uint) size);

  private static CString* Text(string text)
  {
    // A zeroed 4-byte slot is an empty string before SetStringText fills it.
    var slot = (CString*) New(4);
    Module1.SetStringText(slot, text);
    return slot;
  }

  /// <summary>A profile with its name and (depth, temperature) points.</summary>
  private static CProfile* Profile(string name, params float[] points)
  {
    var profile = (CProfile*) New(12);
    Module1.Profile_SetName(profile, Text(name));
    *(float**) ((byte*) profile + 4) = (float*) Module1.@new((uint) points.Length * 4u);
    Marshal.Copy(points, 0, *(IntPtr*) ((byte*) profile + 4), points.Length);
    *(int*) ((byte*) profile + 8) = points.Length / 2;
    return profile;
  }

  /// <summary>
  /// Subtracts the begin pointer at offset 12 from the end pointer at offset 16 and divides by the
  /// element size. For example, two 12-byte profiles span 24 bytes, and 24 / 12 = 2.
  /// </summary>
  private static int Count(void* vector, int size) => (*(int*) ((byte*) vector + 16) - *(int*) ((byte*) vector + 12)) / size;

  /// <summary>An archive as the stand-in reads it: the stream's GCHandle at 0, loading in bit 0 of 24.</summary>
  internal static CArchive* Archive(Stream stream, bool loading)
  {
    var ar = (CArchive*) New(32);
    *(IntPtr*) ar = GCHandle.ToIntPtr(GCHandle.Alloc(stream));
    *(int*) ((byte*) ar + 24) = loading ? 1 : 0;
    return ar;
  }

  [Fact]
  public void ProbeResistanceGivesTemperatureClampedAtBothEndsAndTubesCopy()
  {
    // 100 lies below lowEnd and 1e6 lies above highEnd, so both should give the same temperature
    // as the end they pass.
    double r = 10000.0, low = 100.0, lowEnd = 3200.0, high = 1e6, highEnd = 18600.0;
    Assert.Equal(9.9, Module1.ResistanceToTemperature(&r), 1);
    Assert.Equal(Module1.ResistanceToTemperature(&lowEnd), Module1.ResistanceToTemperature(&low));
    Assert.Equal(Module1.ResistanceToTemperature(&highEnd), Module1.ResistanceToTemperature(&high));
    // A higher resistance gives a lower temperature.
    Assert.True(Module1.ResistanceToTemperature(&lowEnd) > Module1.ResistanceToTemperature(&highEnd));

    var tube = (CXbtLauncherTube*) New(44);
    float resistance = 8123.5f;
    int state = 2;
    Module1.Tube_SetResistance(tube, &resistance);
    Module1.Tube_SetState(tube, (CXbtLauncherTube.EXbtTubeState*) &state);
    Module1.Tube_SetProbeSerialNumber(tube, Text("1234567"));
    // Tube_Assign copies into the fresh 44-byte block and returns it. Changing the original's
    // serial afterwards shows that the copy keeps its own string at offset 24.
    var copy = Module1.Tube_Assign((CXbtLauncherTube*) New(44), tube);
    Module1.Tube_SetProbeSerialNumber(tube, Text("7654321"));
    Assert.Equal(8123.5f, Module1.Tube_GetResistance(copy));
    Assert.Equal(2, (int) Module1.Tube_GetState(copy));
    Assert.Equal("1234567", Module1.GetStringText((byte*) copy + 24));
  }

  [Fact]
  public void DocumentCountsLaunchesKeepsProfilesAndResetsDrops()
  {
    string folder = Path.Combine(Path.GetTempPath(), "part008d-" + Guid.NewGuid().ToString("N"));
    Directory.CreateDirectory(folder);
    // SetCurrentApp replaces the app that other code reads, so the old one is restored in finally.
    void* oldApp = Module1.AfxGetApp();
    try
    {
      var store = Module1.CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*) New(12));
      Module1.CSQLiteDataProvider_SetDataBasePath(store, Path.Combine(folder, "cruise.db"));
      // The schema is loaded first, then the Setup row with 4 launches that the document reads.
      Module1.CSQLiteDataProvider_ExecuteNonQuery(store, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CruiseReport.sql")));
      Module1.CSQLiteDataProvider_ExecuteNonQuery(store, "INSERT INTO Setup (Id, NumberOfLaunches) VALUES (1, 4);");
      var app = (CXbtDataRecorderApp*) New(276);
      *(CCruiseReportProvider**) ((byte*) app + 264) = (CCruiseReportProvider*) store;
      Module1.SetCurrentApp(app);

      var doc = (CXbtDataRecorderDoc*) Module1.Doc_CreateObject();
      Assert.Equal(4, Module1.Doc_GetNumberOfLaunches(doc));
      // Incrementing moves the count from the stored 4 to 5.
      Module1.Doc_IncrementNumberOfLaunches(doc);
      Assert.Equal(5, Module1.Doc_GetNumberOfLaunches(doc));
      Assert.NotNull(Module1.Doc_GetDropTable(doc));

      var profiles = Module1.Doc_GetProfiles(doc);
      foreach (string name in new[] { "D0001", "D0002", "D0003" })
        Module1.ProfileVectorPushBack(profiles, Profile(name, 0f, 20.5f, 100f, 12.25f));
      // Removing index 1 drops D0002 and moves D0003 up to index 1.
      Module1.Doc_RemoveProfile(doc, 1);
      Assert.Equal(2, Count(profiles, 12));
      // Element 1 begins 12 bytes after the begin pointer, and the name is read from its start.
      var second = (CProfile*) (*(int*) ((byte*) profiles + 12) + 12);
      Assert.Equal("D0003", Module1.GetStringText(second));
      // Index 3 is the temperature of the second point.
      Assert.Equal(12.25f, ((float*) Module1.Profile_GetPoints(second))[3]);
      Module1.VectorPopBack(profiles);
      Assert.Equal(1, Count(profiles, 12));

      var drop = (CXbtDrop*) New(80);
      int launch = 7, transmitted = 1;
      float sst = 18.5f;
      Module1.Drop_SetLaunchNo(drop, &launch);
      Module1.Drop_SetSST(drop, &sst);
      Module1.Drop_SetTransmitted(drop, &transmitted);
      Module1.Drop_SetLatitude(drop, Text("45 30.00N"));
      // Reset zeroes the launch number, SST and transmitted flag, and empties the latitude string
      // at offset 44.
      Module1.Drop_Reset(drop);
      Assert.Equal(new object[] { 0, 0f, 0, "" }, new object[] { Module1.Drop_GetLaunchNo(drop), Module1.Drop_GetSST(drop), Module1.Drop_GetTransmitted(drop), Module1.GetStringText((byte*) drop + 44) });
    }
    finally
    {
      Module1.SetCurrentApp(oldApp);
      Directory.Delete(folder, true);
    }
  }

  [Fact]
  public void XbtCardsAndTimeDropPlansGoToAnArchiveAndBack()
  {
    var cards = (XbtCardDataArray*) New(20);
    // Three cards in a 120-byte buffer at offset 4, which is 40 bytes per card.
    Module1.XbtCardDataArray_SetSize(cards, 3, -1);
    for (int i = 0; i < 120; i++)
      (*(byte**) ((byte*) cards + 4))[i] = (byte) (i * 7);
    var plan = (ElementArray*) New(20);
    // Two plan elements. The int at byte 12 of their buffer is set to 1234.
    Module1.TimeDropPlanList_SetSize(plan, 2, -1);
    *(int*) (*(int*) ((byte*) plan + 4) + 12) = 1234;
    var times = (TimeArray*) New(20);
    Module1.TimeList_SetSize(times, 1, -1);
    **(long**) ((byte*) times + 4) = 1765627200L;

    var stream = new MemoryStream();
    var store = Archive(stream, false);
    Module1.XbtCardDataArray_Serialize(cards, store);
    Module1.TimeDropPlanList_Serialize(plan, store);
    Module1.TimeList_Serialize(times, store);
    // Each array writes a 2-byte count and then its raw elements: 2 + 120 for the cards, 2 + 24
    // for two 12-byte plan elements, and 2 + 8 for one time, so 158 in total.
    Assert.Equal(2 + 120 + 2 + 24 + 2 + 8, stream.Length);

    stream.Position = 0;
    // Loading reads the arrays back in the order they were stored, from the rewound stream.
    var load = Archive(stream, true);
    var cards2 = (XbtCardDataArray*) New(20);
    var plan2 = (ElementArray*) New(20);
    var times2 = (TimeArray*) New(20);
    Module1.XbtCardDataArray_Serialize(cards2, load);
    Module1.TimeDropPlanList_Serialize(plan2, load);
    Module1.TimeList_Serialize(times2, load);
    Assert.Equal(3, Module1.XbtCardDataArray_GetSize(cards2));
    // Byte 39 of card 2 is buffer byte 119, so (byte) 833 = 65.
    Assert.Equal(unchecked((byte) (119 * 7)), ((byte*) Module1.XbtCardDataArray_GetAt(cards2, 2))[39]);
    Assert.Equal(1234, *(int*) (*(int*) ((byte*) plan2 + 4) + 12));
    Assert.Equal(1765627200L, **(long**) ((byte*) times2 + 4));
    // Index 3 is past the three loaded cards, so GetAt throws.
    Assert.ThrowsAny<Exception>(() => Module1.XbtCardDataArray_GetAt(cards2, 3));

    // An archive that ends inside the elements throws endOfFile.
    var cut = new MemoryStream(stream.ToArray(), 0, 50);
    Assert.StartsWith("Archive exception 3", Assert.ThrowsAny<Exception>(() => Module1.XbtCardDataArray_Serialize((XbtCardDataArray*) New(20), Archive(cut, true))).Message);
  }

  [Fact]
  public void PlotTakesSeriesScalesItsAxesAndRemovesTheSelectedProfile()
  {
    // The constructor also creates the line plot whose pointer sits at offset 260; the document is
    // attached at offset 84.
    var view = Module1.View_CXbtDataRecorderView((CXbtDataRecorderView*) Module1.@new(6696u));
    var doc = (CXbtDataRecorderDoc*) Module1.Doc_CreateObject();
    *(CXbtDataRecorderDoc**) ((byte*) view + 84) = doc;
    var plot = *(CLinePlot**) ((byte*) view + 260);
    foreach (string name in new[] { "D0001", "D0002", "D0003" })
      Module1.ProfileVectorPushBack(Module1.Doc_GetProfiles(doc), Profile(name, 0f, 20f, 500f, 8f));

    Module1.View_ShowProfiles(view);
    Assert.Equal(3, Module1.CLinePlot_GetNumberOfSeries(plot));
    var series = Module1.CLinePlot_GetData(plot, 2);
    Assert.Equal("D0003", Module1.GetStringText(series));
    // The series stores each point as temperature and then depth, so the pairs come out as (20, 0)
    // and (8, 500).
    Assert.Equal(new[] { 20f, 0f, 8f, 500f }, new[] { (*(float**) ((byte*) series + 20))[0], (*(float**) ((byte*) series + 20))[1], (*(float**) ((byte*) series + 20))[2], (*(float**) ((byte*) series + 20))[3] });
    // An index past the last series returns null.
    Assert.True(Module1.CLinePlot_GetData(plot, 3) == null);
    // The axes span the points: 8..20 C (13 divisions) ticked every 2, 0..500 m every 50.
    Assert.Equal(new[] { 8f, 20f, 0f, 500f, 2f, 50f }, new[] { *(float*) ((byte*) plot + 132), *(float*) ((byte*) plot + 136), *(float*) ((byte*) plot + 140), *(float*) ((byte*) plot + 144), *(float*) ((byte*) plot + 148), *(float*) ((byte*) plot + 152) });
    Assert.Equal(13, *(int*) ((byte*) view + 264));

    float xMax = 30f, yMax = 1000f;
    // Raising the maxima to 30 and 1000 widens the ticks to 5 and 100.
    Assert.True(Module1.CLinePlot_SetXMax(plot, &xMax));
    Assert.True(Module1.CLinePlot_SetYMax(plot, &yMax));
    Assert.Equal(new[] { 5f, 100f }, new[] { *(float*) ((byte*) plot + 148), *(float*) ((byte*) plot + 152) });
    bool locked = true;
    Module1.CLinePlot_SetXLock(plot, &locked);
    float other = 40f;
    // Once X is locked, SetXMax returns false and the maximum stays at 30.
    Assert.False(Module1.CLinePlot_SetXMax(plot, &other));
    Assert.Equal(30f, *(float*) ((byte*) plot + 136));

    *(float*) ((byte*) view + 272) = 2.3f;
    *(float*) ((byte*) view + 276) = 30.7f;
    // Recomputes the division count at offset 264 from the minimum and maximum at view offsets 272
    // and 276.
    Module1.View_CalculateAxisDivisions(view);
    Assert.Equal(14, *(int*) ((byte*) view + 264));

    // wParam is the index of the profile to remove, so index 1 removes D0002.
    Module1.View_OnRemoveProfile(view, 1u, 0);
    // The plot still shows three series; index 2 is past the document's two profiles.
    Module1.View_OnRemoveProfile(view, 2u, 0);
    Assert.Equal(2, Count(Module1.Doc_GetProfiles(doc), 12));
    Assert.Equal("D0003", Module1.GetStringText((void*) (*(int*) ((byte*) Module1.Doc_GetProfiles(doc) + 12) + 12)));
    Module1.CLinePlot_RemoveAllData(plot);
    Assert.Equal(0, Module1.CLinePlot_GetNumberOfSeries(plot));
    // Removing all data empties the series and sets the field at offset 1052 to -1.
    Assert.Equal(-1, *(int*) ((byte*) plot + 1052));
  }

  [Fact]
  public void Mk21AnswersItsDriverInfoRunsALaunchAndRepliesWithErrors()
  {
    var mk21 = (CMk21DllInterface*) New(68);
    // Before a library path is set, GetInfo returns 2.
    Assert.Equal(2, Module1.CMk21DllInterface_GetInfo(mk21, null));
    Module1.CMk21DllInterface_SetLibraryPath(mk21, Text(Path.Combine("drivers", "MK21Interface.dll")));
    // The path is relative to the working directory; Load returns 1 and the entry point is found.
    Assert.Equal(1, Module1.CMk21DllInterface_Load(mk21));
    Assert.Equal(1, Module1.CMk21DllInterface_HasEntryPoint(mk21));

    byte* driver = New(80);
    Assert.Equal(0, Module1.CMk21DllInterface_GetDriverInfo(mk21, (part008::MK21DriverInfoRec*) driver));
    // The driver description is an ANSI string at offset 48 of the 80-byte record.
    Assert.Equal("MK21 simulated", Marshal.PtrToStringAnsi((IntPtr) (driver + 48)));

    uint state = 9, group = 0;
    byte* canister = New(8);
    Assert.Equal(0, Module1.CMk21DllInterface_SetLoadDetectMode(mk21, 1));
    Assert.Equal(0, Module1.CMk21DllInterface_GetCanisterInLauncher(mk21, group, (part008::MK21CanisterInLauncherRec*) canister));
    // With load detection on, group 0 reports 1 in the field at offset 4 of the canister record.
    Assert.Equal(1u, *(uint*) (canister + 4));
    Assert.Equal(0, Module1.CMk21DllInterface_Launch(mk21));
    Module1.CMk21DllInterface_GetOperationState(mk21, &state);
    Assert.Equal(1u, state);
    // A second launch while the operation state is 1 returns 3; Stop returns the state to 0.
    Assert.Equal(3, Module1.CMk21DllInterface_Launch(mk21));
    Assert.Equal(0, Module1.CMk21DllInterface_Stop(mk21));
    Module1.CMk21DllInterface_GetOperationState(mk21, &state);
    Assert.Equal(0u, state);

    // Group 5 and mode 7 are both refused with 4.
    Assert.Equal(4, Module1.CMk21DllInterface_GetCanisterInLauncher(mk21, 5u, (part008::MK21CanisterInLauncherRec*) canister));
    Assert.Equal(4, Module1.CMk21DllInterface_SetLoadDetectMode(mk21, 7));
    Module1.CMk21DllInterface_Unload(mk21);
    Assert.Equal(0, Module1.CMk21DllInterface_IsLoaded(mk21));
    // After unloading, Stop returns 2 because no library is loaded.
    Assert.Equal(2, Module1.CMk21DllInterface_Stop(mk21));
  }

  [Fact]
  public void SerialPortPostsItsMessageWhenEachLineArrivesAndReportsAPortThatCannotOpen()
  {
    using (var pty = new Pty())
    {
      var window = (CWnd*) New(84);
      *(int*) ((byte*) window + 32) = Module1.CreateWindowRecord(0, 0);
      var serial = (CSerialMFC*) New(64);
      // The path is ASCII-encoded, NUL-terminated and pinned for the call.
      fixed (byte* device = System.Text.Encoding.ASCII.GetBytes(pty.Path + "\0"))
        Assert.Equal(0, Module1.SerialMFC_Open(serial, (sbyte*) device, window, 0x8123u, 77, 0u, 0u));
      byte* buffer = New(64);
      // The second line, of the same length, comes right after the first is read.
      foreach (string line in new[] { "T 12.5\r\n", "T 12.6\r\n" })
      {
        // Empties the queue first, so only this line's message is awaited.
        while (Module1.PeekMessageA(out _) != 0)
        {
        }
        pty.Write(line);
        part008::QueuedMessage message = default;
        // The started program's timers (tests of Part008ProgramTests) may post WM_TIMER meanwhile.
        for (int i = 0; i < 200 && (Module1.PeekMessageA(out message) == 0 || message.Message == 275u); i++)
          Thread.Sleep(10);
        Assert.Equal(new[] { 0x8123u, 1u, 77u }, new[] { message.Message, message.WParam, (uint) message.LParam });
        uint read = 0;
        // Here the port handle at offset 8 is read as a pointer.
        Module1.ReadFile(*(void**) ((byte*) serial + 8), buffer, 64u, &read, null);
        Assert.Equal(line, Marshal.PtrToStringAnsi((IntPtr) buffer, (int) read));
      }
      Module1.SerialMFC_Close(serial);
    }
    fixed (byte* missing = System.Text.Encoding.ASCII.GetBytes("/dev/no-such-port\0"))
      Assert.Equal(2, Module1.SerialMFC_Open((CSerialMFC*) New(64), (sbyte*) missing, null, 0x8123u, 0, 0u, 0u));
  }

  [Fact]
  public void MetaDataDialogShowsItsFieldsAndRefusesAnOverlongSerialNumber()
  {
    var dialog = Module1.NewMetaDataDlg();
    // The values are set before DialogCreate so that the dialog's initialization shows them.
    Module1.MetaDataDlg_SetLatDD(dialog, Text("45"));
    Module1.MetaDataDlg_SetProbeSerialNumber(dialog, Text("1234567"));
    int manual = 1;
    Module1.MetaDataDlg_SetManualEntry(dialog, &manual);
    Module1.DialogCreate((CDialog*) dialog, null, null);
    int hDlg = *(int*) ((byte*) dialog + 32);
    Assert.Equal("45", Module1.GetWindowRecord(Module1.FindChildWindow(hDlg, 1066)).Text);
    Assert.Equal(1, Module1.GetWindowRecord(Module1.FindChildWindow(hDlg, 1063)).Check);
    // Latitude degrees alone do not complete the position, so the check returns 0.
    Assert.Equal(0, Module1.MetaDataDlg_IsPositionComplete(dialog));

    // The date picker's change reaches the dialog's handler, which keeps the picked date.
    Module1.GetWindowRecord(Module1.FindChildWindow(hDlg, 1232)).Text = "2026-12-13 06:30:00";
    // Three ints in notification header layout: the sender's handle, the control id and the code,
    // sent as WM_NOTIFY (0x4E).
    int* change = stackalloc[] { Module1.FindChildWindow(hDlg, 1232), 1232, -759 };
    Module1.SendMessageA(hDlg, 0x4Eu, 1232u, (int) change);
    // The handler stores the picked time as a 64-bit value at offset 2096.
    Assert.Equal(1797143400L, *(long*) ((byte*) dialog + 2096));

    Module1.GetWindowRecord(Module1.FindChildWindow(hDlg, 1073)).Text = "12345678";
    // An 8-character serial number fails validation: UpdateData returns 0 and the message mentions
    // 7 characters.
    Assert.Contains("7 characters", ProgramRun.ErrorOutput(() => Assert.Equal(0, Module1.UpdateData((CWnd*) dialog, 1))));

    int several = 1;
    Module1.MetaDataDlg_SetEditingMultipleProfiles(dialog, &several);
    // While several profiles are being edited, the same partial position counts as complete.
    Assert.Equal(1, Module1.MetaDataDlg_IsPositionComplete(dialog));
  }
}
