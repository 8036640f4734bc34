/*
 * Unit tests that call the recorder's library code directly. They cover SQLite providers on
 * per-test database files, deflate output checked by .NET's DeflateStream, named shared memory, a
 * growable array, value classes, GPS records, navigation math, validators, JJVV statistics, zip
 * packaging, the SIO box, and controls driven by window messages. xUnit makes one instance per
 * test, so the constructor gives each test its own temp folder and a de-DE culture, and Dispose
 * restores the culture and deletes the folder. Objects are built in zeroed blocks from the
 * program's calloc, set up through its functions or by writing fields at fixed byte offsets, and
 * read back the same way.
 */
extern alias part008;
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;
using Module1 = part008::Module1;
using CSQLiteDataProvider = part008::CSQLiteDataProvider;
using CCruiseReportProvider = part008::CCruiseReportProvider;
using CXbtAdminDataProvider = part008::CXbtAdminDataProvider;
using CXbtDatabaseDataProvider = part008::CXbtDatabaseDataProvider;
using CAdminDataProvider = part008::CAdminDataProvider;
using CBathymetryProvider = part008::CBathymetryProvider;
using CClimatologyProvider = part008::CClimatologyProvider;
using TState = part008::TState;
using CSharedMemory = part008::CSharedMemory;
using CNotification = part008::CNotification;
using CShip = part008::CShip;
using CStringW = part008::ATL.CStringW;
using WIDE_SAFE_ARRAY = part008::ATL.WIDE_SAFE_ARRAY;
using CString = part008::ATL.CStringT;
using CGpsData = part008::CGpsData;
using CGpsLatitude = part008::CGpsLatitude;
using CGpsPosition = part008::CGpsPosition;
using CXbtDataManager = part008::CXbtDataManager;
using CXbtSioInterfaceBox = part008::CXbtSioInterfaceBox;
using CCompress = part008::CCompress;
using CMACAddrEdit = part008::CMACAddrEdit;
using CMyComboBox = part008::CMyComboBox;
using CMyDateTimeCtrl = part008::CMyDateTimeCtrl;
using CWnd = part008::CWnd;
using HWND__ = part008::HWND__;

public unsafe class Part008Tests : IDisposable
{
  /// <summary>
  /// One folder per test, since xUnit builds the class for each test; Dispose deletes it together
  /// with every database the providers wrote.
  /// </summary>
  private readonly string m_folder = Path.Combine(Path.GetTempPath(), "part008-" + Guid.NewGuid().ToString("N"));

  /// <summary>
  /// The thread's culture before the test, restored in Dispose so de-DE does not carry over to
  /// later tests on the same thread.
  /// </summary>
  private readonly CultureInfo m_culture = Thread.CurrentThread.CurrentCulture;

  // A decimal-comma culture throughout: numbers that go into SQL must not follow it.
  public Part008Tests()
  {
    Directory.CreateDirectory(m_folder);
    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
  }

  public void Dispose()
  {
    Thread.CurrentThread.CurrentCulture = m_culture;
    Directory.Delete(m_folder, true);
  }

  /// <summary>
  /// A zeroed unmanaged block from the program's own calloc, so any field a test does not set reads
  /// as 0 or null.
  /// </summary>
  private static byte* New(int size) => (byte*) Module1.calloc(1, (uint) size);

  /// <summary>A provider on a database in the test folder, made from the named schema (null: none).</summary>
  private CSQLiteDataProvider* Provider(string schema, string file = "test.db")
  {
    // The constructor runs on a 12-byte block and then gets the file path; SQL runs here only when
    // a schema is named, which the missing-file tests rely on.
    var provider = Module1.CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*) New(12));
    Module1.CSQLiteDataProvider_SetDataBasePath(provider, Path.Combine(m_folder, file));
    if (schema != null)
      Module1.CSQLiteDataProvider_ExecuteNonQuery(provider, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, schema)));
    return provider;
  }

  /// <summary>
  /// The provider's first 4-byte field is a GCHandle to the text of the last error, read back as
  /// its managed string.
  /// </summary>
  private static string LastError(CSQLiteDataProvider* p) => (string) GCHandle.FromIntPtr(new IntPtr(*(int*) p)).Target;

  [Fact]
  public void CruiseReportLogsXbtLaunches()
  {
    var store = (CCruiseReportProvider*) Provider("CruiseReport.sql");
    // The Setup row starts the launch count at 4, for the update to 6 below.
    Module1.CSQLiteDataProvider_ExecuteNonQuery((CSQLiteDataProvider*) store, "INSERT INTO Setup (Id, NumberOfLaunches) VALUES (1, 4);");
    Assert.True(Module1.CCruiseReportProvider_AddXBTRecord(store, "5", "T-7", "4000", "2026-12-13", "12:00", "45 30.00N", "010 15.00W", "Manual", "", "", "D0005.RDF", "S1", "", "t1"));
    Assert.True(Module1.CCruiseReportProvider_AddXBTRecord(store, "6", "T-5", "3900", "2026-12-13", "13:00", "45 40.00N", "010 25.00W", "Auto", "1", "2", "D0006.RDF", "S1", "", "t2"));
    // The note contains two apostrophes, so it reaches the table unchanged only if the provider
    // quotes or binds it.
    Assert.True(Module1.CCruiseReportProvider_UpdateXBT_Note(store, "6", "O'Neil's note", "t3"));
    // The first row returned for ("2", "2") is the second record: Id 2, launch 6, and the note and
    // time stamp from the update; SQLite integers come back as long.
    var rows = Module1.CCruiseReportProvider_GetXBTRecord(store, "2", "2").Rows;
    Assert.Equal(new object[] { 2L, 6L, "T-5", "O'Neil's note", "t3" }, new[] { rows[0]["Id"], rows[0]["LaunchNo"], rows[0]["ProbeType"], rows[0]["Note"], rows[0]["TimeStamp"] });
    Assert.Equal(2, Module1.CCruiseReportProvider_GetNumberOfXBTRecords(store));
    // "D0006" finds the record stored with file name "D0006.RDF"; a name with no record gives 0.
    Assert.Equal(6, Module1.CCruiseReportProvider_GetLaunchNoWithFileName(store, "D0006"));
    Assert.Equal(0, Module1.CCruiseReportProvider_GetLaunchNoWithFileName(store, "D0009"));
    Assert.True(Module1.CCruiseReportProvider_UpdateNumberOfLaunches(store, 6));
    Assert.Equal(6L, Module1.CCruiseReportProvider_GetNumberOfLaunches(store).Rows[0]["NumberOfLaunches"]);
    // The cruise report schema makes the Setup, Note, Buoy and Extra tables these checks look for.
    Assert.True(Module1.CCruiseReportProvider_IsSetupTableExists(store));
    Assert.True(Module1.CCruiseReportProvider_IsNoteTableExist(store) && Module1.CCruiseReportProvider_IsBuoyTableExists(store) && Module1.CCruiseReportProvider_IsExtraTableExists(store));
  }

  [Fact]
  public void CruiseReportChecksOnMissingFileFailWithoutCreatingIt()
  {
    // No schema and a file that does not exist: every check fails, the launch query gives null,
    // and the file-exists assertion after them shows none of them created the file.
    var store = (CCruiseReportProvider*) Provider(null, "missing.db");
    Assert.False(Module1.CCruiseReportProvider_IsXBTTableExist(store));
    Assert.False(Module1.CCruiseReportProvider_IsSetupTableExists(store));
    Assert.Null(Module1.CCruiseReportProvider_GetNumberOfLaunches(store));
    Assert.False(Module1.CCruiseReportProvider_UpdateXBT_Note(store, "1", "n", "t"));
    Assert.False(Module1.CCruiseReportProvider_IsBuoyTableExists(store));
    Assert.False(File.Exists(Path.Combine(m_folder, "missing.db")));
    // An insert into a database without the table fails and keeps the reason.
    var empty = Provider(null, "empty.db");
    // With all arguments empty, the insert still reaches SQLite, which fails on the absent table;
    // the provider keeps that error text for LastError.
    Assert.False(Module1.CCruiseReportProvider_AddXBTRecord((CCruiseReportProvider*) empty, "1", "", "", "", "", "", "", "", "", "", "", "", "", ""));
    Assert.Contains("no such table: XBT", LastError(empty));
  }

  [Fact]
  public void XbtAdminKeepsSettingsSequenceAndLimits()
  {
    var p = Provider("XbtAdmin.sql");
    var admin = (CXbtAdminDataProvider*) p;
    // In the SQL literal the key's apostrophe is doubled, while SetValue below gets the plain key
    // and must quote it itself.
    Module1.CSQLiteDataProvider_ExecuteNonQuery(p, "INSERT INTO Admin VALUES ('Ship''s name', 'old'); INSERT INTO AutolauncherSequence VALUES (1, 2, 'SN9', '2026-01', 0, 0);"
      + "INSERT INTO ProfileConfiguration (Id, Line, MaxDepth) VALUES (3, 'AX07', 760); INSERT INTO BatchesContent VALUES (1);");
    Module1.CAdminDataProvider_SetValue((CAdminDataProvider*) p, "Ship's name", "Oleander");
    Assert.Equal("Oleander", Module1.CSQLiteDataProvider_ExecuteQuery(p, "SELECT Value FROM Admin WHERE Key = 'Ship''s name';").Rows[0][0]);
    // The three updates with "1" and "2" reach the one sequence row inserted above; under de-DE,
    // 0.5 prints as "0,5", and reading back the double 0.5 shows it went in with a point.
    Assert.True(Module1.CXbtAdminDataProvider_ClearProbeSerialNumber(admin, "1", "2") && Module1.CXbtAdminDataProvider_ClearProbeManufactureDate(admin, "1", "2") && Module1.CXbtAdminDataProvider_UpdateTubeStateAndResistance(admin, "1", "2", 3, 0.5));
    var row = Module1.CSQLiteDataProvider_ExecuteQuery(p, "SELECT * FROM AutolauncherSequence;").Rows[0];
    Assert.Equal(new object[] { "", "", 3L, 0.5 }, new[] { row["ProbeSerialNumber"], row["ProbeManufactureDate"], row["State"], row["Resistance"] });
    // An id with no row gives an empty table, while a missing file gives null, so null means the
    // query failed and empty means there was no match.
    Assert.Equal("AX07", Module1.CXbtAdminDataProvider_GetProfileConfiguration(admin, "3").Rows[0]["Line"]);
    Assert.Empty(Module1.CXbtAdminDataProvider_GetProfileConfiguration(admin, "4").Rows.Cast<object>());
    Assert.True(Module1.CXbtAdminDataProvider_IsNotificationsTableExists(admin) && Module1.CXbtAdminDataProvider_IsBatchesContentTableExists(admin));
    Assert.True(Module1.CXbtAdminDataProvider_DeleteBatchesContent(admin));
    Assert.Equal(0, Module1.CSQLiteDataProvider_GetNumberOfRecords(p, "BatchesContent"));
  }

  [Fact]
  public void XbtAdminErrorPaths()
  {
    var missing = (CXbtAdminDataProvider*) Provider(null, "missing.db");
    // With no file, the profile query gives null rather than an empty table.
    Assert.Null(Module1.CXbtAdminDataProvider_GetProfileConfiguration(missing, "1"));
    Assert.False(Module1.CXbtAdminDataProvider_IsNotificationsTableExists(missing) || Module1.CXbtAdminDataProvider_IsBatchesContentTableExists(missing));
    var empty = Provider(null, "empty.db");
    // The empty file has no BatchesContent table, so the delete fails and keeps SQLite's message.
    Assert.False(Module1.CXbtAdminDataProvider_DeleteBatchesContent((CXbtAdminDataProvider*) empty));
    Assert.Contains("no such table: BatchesContent", LastError(empty));
    Assert.False(Module1.CXbtAdminDataProvider_UpdateTubeState((CXbtAdminDataProvider*) empty, "1", "2", 1));
  }

  [Fact]
  public void XbtDatabaseTablesAreChecked()
  {
    var db = (CXbtDatabaseDataProvider*) Provider("XbtDatabase.sql");
    // The schema creates all seven MK21, probe, autolauncher and SIO tables checked here; the
    // missing file fails both of the checks tried on it.
    Assert.True(Module1.CXbtDatabaseDataProvider_IsMK21MessagesTableExists(db) && Module1.CXbtDatabaseDataProvider_IsMK21ErrorMessagesTableExists(db) && Module1.CXbtDatabaseDataProvider_IsMK21OperationStateTableExists(db) && Module1.CXbtDatabaseDataProvider_IsMK21LauncherStateTableExists(db) && Module1.CXbtDatabaseDataProvider_IsXbtProbesTableExists(db) && Module1.CXbtDatabaseDataProvider_IsIxvedorAutolauncherCommandTableExists(db) && Module1.CXbtDatabaseDataProvider_IsSioErrorMessagesTableExists(db));
    var missing = (CXbtDatabaseDataProvider*) Provider(null, "missing.db");
    Assert.False(Module1.CXbtDatabaseDataProvider_IsMK21MessagesTableExists(missing) || Module1.CXbtDatabaseDataProvider_IsSioErrorMessagesTableExists(missing));
  }

  [Fact]
  public void BathymetryGivesTheMeanDepthAround()
  {
    var p = Provider("Bathymetry.sql");
    // -10.0 is taken as 350.0; land (positive depth) and points out of the box don't count.
    Module1.CSQLiteDataProvider_ExecuteNonQuery(p, "INSERT INTO bathy VALUES (45.0, 350.0, -4000); INSERT INTO bathy VALUES (45.01, 350.01, -3000);"
      + "INSERT INTO bathy VALUES (45.0, 350.005, 20); INSERT INTO bathy VALUES (46.0, 350.0, -100);");
    var bathy = (CBathymetryProvider*) p;
    Assert.True(Module1.CBathymetryProvider_IsBathyTableExists(bathy));
    // The points at (45.0, 350.0) and (45.01, 350.01) count, so the mean is (-4000 + -3000) / 2 =
    // -3500; a position with no sea point near it gives 0.
    Assert.Equal(-3500f, Module1.CBathymetryProvider_returnWaterDepth(bathy, 45f, -10f));
    Assert.Equal(0f, Module1.CBathymetryProvider_returnWaterDepth(bathy, 10f, 10f));
  }

  [Fact]
  public void ClimatologyGivesTheWoa13Profile()
  {
    var p = Provider("Climatology.sql");
    Module1.CSQLiteDataProvider_ExecuteNonQuery(p, "INSERT INTO Position VALUES (1, 12.5, -30.5); INSERT INTO Depth VALUES (1, 0); INSERT INTO Depth VALUES (2, 500); INSERT INTO Depth VALUES (3, 1000);"
      + "INSERT INTO WOA13_Temperature VALUES (25.1, 0.5, 1, 1); INSERT INTO WOA13_Temperature VALUES (8.2, 0.3, 2, 1); INSERT INTO WOA13_Temperature VALUES (4.9, 0.2, 3, 1);");
    var climatology = (CClimatologyProvider*) p;
    Assert.True(Module1.CClimatologyProvider_IsClimatologyTableExists(climatology));
    // The 0 m and 500 m temperatures, 25.1 and 8.2, come back for a limit of 600, but the 1000 m
    // value 4.9 does not; a request 0.2° and 0.3° off the stored position still finds it.
    var rows = Module1.CClimatologyProvider_GetTemperatureProfileFromWOA13_Tabled(climatology, 12.7f, -30.2f, 600f).Rows;
    // The row order isn't fixed, so the values are sorted before they are compared.
    Assert.Equal(new[] { 8.2, 25.1 }, rows.Cast<System.Data.DataRow>().Select(r => (double) r["x"]).OrderBy(x => x));
    Assert.False(Module1.CClimatologyProvider_IsClimatologyTableExists((CClimatologyProvider*) Provider(null, "missing.db")));
  }

  [Fact]
  public void DeflatedBufferInflatesBack()
  {
    // A fixed seed gives the same input on every run: 4000 short repetitive phrases that compress
    // well, then 70000 random bytes that do not.
    var random = new Random(8);
    var text = string.Concat(Enumerable.Range(0, 4000).Select(i => "XBT drop " + random.Next(100) + " at " + random.Next(1000) + "m; "));
    byte[] input = System.Text.Encoding.ASCII.GetBytes(text).Concat(Enumerable.Range(0, 70000).Select(i => (byte) random.Next(256))).ToArray();
    // Each of the three levels gets a fresh zeroed 438180-byte state block.
    foreach (int level in new[] { 1, 6, 9 })
    {
      // The output buffer is 1000 bytes larger than the input, leaving room for the random part,
      // which does not shrink.
      var output = new byte[input.Length + 1000];
      uint length;
      fixed (byte* source = input, target = output)
        length = Module1.DeflateBuffer((TState*) New(438180), source, (uint) input.Length, target, (uint) output.Length, level);
      // A length from 1 up to the input size shows data was written and that the text part saved
      // room.
      Assert.InRange(length, 1u, (uint) input.Length);
      var inflated = new MemoryStream();
      // DeflateStream reads raw deflate with no zlib header, so the output must be plain deflate
      // data that inflates back to every input byte.
      using (var inflater = new DeflateStream(new MemoryStream(output, 0, (int) length), CompressionMode.Decompress))
        inflater.CopyTo(inflated);
      Assert.Equal(input, inflated.ToArray());
    }
  }

  /// <summary>A CSharedMemory as its users leave it before opening: no handle (-1), its size, name and mutex.</summary>
  private static CSharedMemory* SharedMemory(string name, int size)
  {
    byte* p = New(52);
    *(int*) (p + 12) = -1;
    *(int*) (p + 20) = size;
    Module1.SetStringText(p + 28, name);
    *(int*) (p + 48) = (int) Module1.CreateMutexA(null, 0, null);
    return (CSharedMemory*) p;
  }

  [Fact]
  public void SharedMemoryIsCreatedOpenedAndClosed()
  {
    var writer = SharedMemory("XbtRecorderShared", 64);
    // Open creates the named mapping: it is valid, and it did not already exist because nothing
    // else holds this name yet.
    Module1.CSharedMemory_Open(writer, 0);
    Assert.Equal(new[] { 1, 0 }, new[] { Module1.CSharedMemory_getIsValid(writer), Module1.CSharedMemory_getAlreadyExists(writer) });
    **(int**) ((byte*) writer + 16) = 4711;
    var reader = SharedMemory("XbtRecorderShared", 64);
    // OpenEx opens an existing mapping, and reading 4711 shows it views the writer's memory.
    Module1.CSharedMemory_OpenEx(reader, 1);
    Assert.Equal(4711, **(int**) ((byte*) reader + 16));
    var second = SharedMemory("XbtRecorderShared", 64);
    // A second Open on the same name succeeds but reports that the mapping already existed.
    Module1.CSharedMemory_Open(second, 0);
    Assert.Equal(new[] { 1, 1 }, new[] { Module1.CSharedMemory_getIsValid(second), Module1.CSharedMemory_getAlreadyExists(second) });
    // A read-only mapping is viewed for reading, which it allows.
    var readOnly = SharedMemory("XbtRecorderReadOnly", 16);
    Module1.CSharedMemory_Open(readOnly, 1);
    Assert.Equal(new[] { 1, 0 }, new[] { Module1.CSharedMemory_getIsValid(readOnly), *(int*) ((byte*) readOnly + 40) });
    // A view larger than the mapping fails (ERROR_NOT_ENOUGH_MEMORY) and its handle is closed once.
    var tooLarge = SharedMemory("XbtRecorderShared", 128);
    Module1.CSharedMemory_OpenEx(tooLarge, 0);
    Assert.Equal(new[] { 0, 8, -1 }, new[] { Module1.CSharedMemory_getIsValid(tooLarge), *(int*) ((byte*) tooLarge + 40), *(int*) ((byte*) tooLarge + 12) });
    // tooLarge is left out because its failed open already set its handle back to -1; Close must
    // clear the view at +16, set the handle at +12 to -1 and make the object invalid.
    foreach (var memory in new[] { writer, reader, second, readOnly })
    {
      Module1.CSharedMemory_Close(memory);
      Assert.Equal(new[] { 0, -1, 0 }, new[] { *(int*) ((byte*) memory + 16), *(int*) ((byte*) memory + 12), Module1.CSharedMemory_getIsValid(memory) });
    }
    // Once every handle is closed the name is gone: opening it fails with ERROR_FILE_NOT_FOUND.
    var late = SharedMemory("XbtRecorderShared", 64);
    Module1.CSharedMemory_OpenEx(late, 0);
    Assert.Equal(new[] { 0, 2 }, new[] { Module1.CSharedMemory_getIsValid(late), *(int*) ((byte*) late + 40) });
  }

  [Fact]
  public void WideSafeArrayGrowsKeepingItsElements()
  {
    // The 16-byte header is four ints: data pointer, used count, capacity, and at a[3] the grow-by
    // step, which is 3 here.
    var array = (WIDE_SAFE_ARRAY*) New(16);
    int* a = (int*) array;
    a[3] = 3;
    // An empty array takes the larger of the request and the grow-by step.
    Assert.True(Module1.IncreaseWideSafeArray(array, 2));
    // Capacity is 3: the step wins over the request of 2.
    Assert.Equal(3, a[2]);
    ((long*) a[0])[0] = 11;
    ((long*) a[0])[1] = 22;
    a[1] = 2;
    // Full, it grows by the step, or to the request when that is larger; the used elements move.
    Assert.True(Module1.IncreaseWideSafeArray(array, 4));
    // 3 grows to 3 + 3 = 6, which already covers the request of 4.
    Assert.Equal(6, a[2]);
    // From 6 the step would give only 9, so the request of 20 is taken; the two used values
    // survive and the next slot is zero.
    Assert.True(Module1.IncreaseWideSafeArray(array, 20));
    Assert.Equal(new[] { 20L, 11L, 22L, 0L }, new[] { a[2], ((long*) a[0])[0], ((long*) a[0])[1], ((long*) a[0])[2] });
    // 20 already covers a request of 5, so nothing changes and the call still reports success.
    Assert.True(Module1.IncreaseWideSafeArray(array, 5));
    Assert.Equal(20, a[2]);
  }

  [Fact]
  public void NotificationShipPersonAndReportFileKeepTheirValues()
  {
    // Each setter is called on a zeroed block of its class's size, with the one string object
    // below as the value.
    var notification = (CNotification*) New(20);
    Module1.CNotification_setNotificationStatus(notification, CNotification.ENotificationStatus.STATUS_BREACHED);
    Assert.Equal(CNotification.ENotificationStatus.STATUS_BREACHED, Module1.CNotification_getNotificationStatus(notification));
    var text = (CStringW*) New(4);
    Module1.SetStringText(text, "Oleander");
    var ship = (CShip*) New(88);
    Module1.CShip_setSHIPName(ship, text);
    Module1.CShip_setInmarsatNumber(ship, text);
    int hasImo = 1;
    // The IMO flag is passed as a pointer to an int and read back as 1.
    Module1.CShip_setHasIMONumber(ship, &hasImo);
    var person = New(28);
    Module1.CPerson_setEmail((part008::CPerson*) person, text);
    var report = New(24);
    Module1.CReportFile_setPcDate((part008::CReportFile*) report, text);
    // Each value is read at its object's own field offset: the ship's name at +16, its Inmarsat
    // number at +80, and the person's email and the report's PC date both at +20.
    Assert.Equal(new[] { "Oleander", "Oleander", "Oleander", "Oleander" },
      new[] { Module1.GetStringText((byte*) ship + 16), Module1.GetStringText((byte*) ship + 80), Module1.GetStringText(person + 20), Module1.GetStringText(report + 20) });
    Assert.Equal(1, Module1.CShip_getHasIMONumber(ship));
  }

  private static CString* Text(string s)
  {
    // A string object is one 4-byte field, so a zeroed 4-byte slot is enough before its text is
    // set.
    var slot = (CString*) New(4);
    Module1.SetStringText(slot, s);
    return slot;
  }

  [Fact]
  public void GpsValuesAreSetCopiedAndCompared()
  {
    int valid = 1;
    // The 196-byte GPS record holds its position at +12, with the latitude at +24 and the
    // longitude at +52; speed, course, date and time follow at +84, +108, +128 and +156.
    var data = (CGpsData*) New(196);
    var lat = (CGpsLatitude*) ((byte*) data + 12 + 12);
    Module1.CGpsLatitude_SetDD(lat, Text("38"));
    Module1.CGpsLatitude_SetMM(lat, Text("15.50"));
    Module1.CGpsLatitude_SetCardinalPoint(lat, Text("N"));
    Module1.CGpsLatitude_SetValid(lat, &valid);
    Module1.CGpsLongitude_SetDDD((part008::CGpsLongitude*) ((byte*) data + 12 + 40), Text("045"));
    Module1.CGpsPosition_SetValid((CGpsPosition*) ((byte*) data + 12), &valid);
    Module1.CSpeed_SetValue((part008::CSpeed*) ((byte*) data + 84), Text("12.5"));
    Module1.CCourse_SetValue((part008::CCourse*) ((byte*) data + 108), Text("270"));
    Module1.CGpsDate_SetYY((part008::CGpsDate*) ((byte*) data + 128), Text("26"));
    Module1.CGpsTime_SetHH((part008::CGpsTime*) ((byte*) data + 156), Text("06"));
    Module1.CGpsData_SetValid(data, &valid);
    // Assign fills a second zeroed record from the first and returns it, and the two must then
    // compare equal.
    var copy = Module1.CGpsData_Assign((CGpsData*) New(196), data);
    Assert.True(Module1.CGpsData_Equals(copy, data));
    // Each value is read from the copy at its absolute offset, e.g. latitude degrees at 24 + 12 =
    // 36 and the hour at 156 + 12 = 168.
    Assert.Equal(new[] { "38", "15.50", "N", "045", "12.5", "270", "26", "06" }, new[] { 36, 40, 44, 64, 96, 120, 148, 168 }.Select(o => Module1.GetStringText((byte*) copy + o)));
    Assert.Equal(1, Module1.CGpsData_GetValid(copy));
    // One field apart is enough to differ; a reset position is empty and not valid.
    Module1.CGpsTime_SetSS((part008::CGpsTime*) ((byte*) copy + 156), Text("59"));
    Assert.True(Module1.CGpsData_NotEquals(copy, data));
    Module1.CGpsPosition_Reset((CGpsPosition*) ((byte*) copy + 12));
    Assert.Equal(new[] { "", "0", "0" }, new[] { Module1.GetStringText((byte*) copy + 36), Module1.CGpsPosition_GetValid((CGpsPosition*) ((byte*) copy + 12)).ToString(), Module1.CGpsLatitude_GetValid((CGpsLatitude*) ((byte*) copy + 24)).ToString() });
  }

  [Fact]
  public void NavigationBearingsDistancesAndDropInterval()
  {
    double lat1 = 0, lon1 = 0, lat2 = 1, lon2 = 1, south = 0, westLon = -1;
    // From (0,0) to (1,1), the rhumb line and the great-circle course are both 45°, to 0 and 1
    // decimal places; moving the end to longitude -1 mirrors the bearing to 315°.
    Assert.Equal(45.0, Module1.RhumbLineBearing(&lat1, &lon1, &lat2, &lon2), 0);
    Assert.Equal(45.0, Module1.GreatCircleCourse(&lat1, &lon1, &lat2, &lon2), 1);
    Assert.Equal(315.0, Module1.RhumbLineBearing(&lat1, &lon1, &lat2, &westLon), 0);
    // Going from latitude 10 to 5 on the same longitude is due south, 180°.
    Assert.Equal(180.0, Module1.CalculateBearing(10, 20, 5, 20));
    // One degree of longitude on the equator is 111.32 in kilometres ('K') and 111.32 / 1.852 =
    // 60.11 in nautical miles ('N').
    Assert.Equal(111.32, Module1.CalculateDistance(0, 0, 0, 1, (sbyte) 'K'), 2);
    Assert.Equal(60.11, Module1.CalculateDistance(0, 0, 0, 1, (sbyte) 'N'), 2);
    // Identical points are 0 apart, also where rounding takes the cosine just past 1.
    Assert.Equal(0.0, Module1.CalculateDistance(0.08, 10, 0.08, 10, (sbyte) 'K'));
    double lat3, lon3;
    // 5 × 3600 = 18000, and 18 km over the 111.32 km per degree above is 0.1617° of longitude; a
    // 90° course leaves the latitude at 0.
    Module1.CalculateDestination(0, 0, 5, 90, 3600, &lat3, &lon3);
    Assert.Equal(new[] { 0.0, 0.1617 }, new[] { Math.Round(lat3, 4), Math.Round(lon3, 4) });
    int speed = 10, stopped = 0;
    float distance = 18.52f;
    // 18.52 / (10 × 1.852) = 1.0: 18.52 km is 10 nautical miles, one hour at speed 10; a speed of
    // 0 gives 0 rather than a division by zero.
    Assert.Equal(1.0, Module1.CalculateDropInterval(&speed, &distance), 6);
    Assert.Equal(0.0, Module1.CalculateDropInterval(&stopped, &distance));
    double y = -1, x = 360, full = -360;
    // Results stay in [0, 360): -1 wraps to 359 and -360 to 0.
    Assert.Equal(359.0, Module1.PositiveModulo(&y, &x));
    Assert.Equal(0.0, Module1.PositiveModulo(&full, &x));
  }

  [Fact]
  public void ValidatorsRefuseMalformedValues()
  {
    Assert.True(Module1.IsValidCruiseLine("AX07") && Module1.IsValidIpAddress("192.168.1.254") && Module1.IsValidMacAddress("00:1A-2B:3C:4D:5E"));
    // A cruise line is refused when it is too short or has a digit as its second character; an IP
    // address is refused with an octet over 255 or with three octets; a MAC address is refused
    // with lower-case hex or with five pairs, while ':' and '-' may be mixed.
    Assert.False(Module1.IsValidCruiseLine("AX7") || Module1.IsValidCruiseLine("A107"));
    Assert.False(Module1.IsValidIpAddress("192.168.1.256") || Module1.IsValidIpAddress("10.0.0"));
    Assert.False(Module1.IsValidMacAddress("00:1a:2b:3c:4d:5e") || Module1.IsValidMacAddress("00:1A:2B:3C:4D"));
  }

  /// <summary>A data manager whose JJVV message holds the data type and values.</summary>
  private static CXbtDataManager* Manager(int dataType, params float[] values)
  {
    // The count at +20 and the float buffer at +24 are written directly as the message values the
    // statistics read.
    var manager = (CXbtDataManager*) New(40);
    Module1.XbtDataManager_SetDataType(manager, &dataType);
    var buffer = (float*) New(4 * values.Length);
    for (int i = 0; i < values.Length; i++)
      buffer[i] = values[i];
    *(int*) ((byte*) manager + 20) = values.Length;
    *(float**) ((byte*) manager + 24) = buffer;
    return manager;
  }

  [Fact]
  public void JjvvStatisticsOfAProfile()
  {
    // For type 1 the minimum and maximum are 4.75 and 21.0, whatever their place in the buffer.
    var temperatures = Manager(1, 18.5f, 12.25f, 4.75f, 21.0f);
    Assert.Equal(1, Module1.XbtDataManager_GetDataType(temperatures));
    Assert.Equal(new[] { 4.75f, 21.0f }, new[] { Module1.XbtDataManager_GetMinimumValue(temperatures), Module1.XbtDataManager_GetMaximumValue(temperatures) });
    Assert.Equal(1, Module1.XbtDataManager_IsMessageValid(temperatures));
    // Minimum and maximum are only taken for data type 1; types 2 and 3 are checked.
    var depths = Manager(2, 0f, 10f, 10f);
    Assert.Equal(new[] { 0f, 0f }, new[] { Module1.XbtDataManager_GetMinimumValue(depths), Module1.XbtDataManager_GetMaximumValue(depths) });
    // 0, 10, 10 is refused while 0, 10, 20 passes; the repeated 10 is the only difference between
    // them.
    Assert.Equal(0, Module1.XbtDataManager_IsMessageValid(depths));
    Assert.Equal(1, Module1.XbtDataManager_IsMessageValid(Manager(2, 0f, 10f, 20f)));
    // Type 3 is refused both with these two values and with none.
    Assert.Equal(0, Module1.XbtDataManager_IsMessageValid(Manager(3, 12f, 45f)));
    Assert.Equal(0, Module1.XbtDataManager_IsMessageValid(Manager(3)));
  }

  [Fact]
  public void ZipPackagesAFolderAndAFile()
  {
    // One file sits at the top and one in a subfolder, so the zip must keep relative paths.
    var source = Directory.CreateDirectory(Path.Combine(m_folder, "drops"));
    File.WriteAllText(Path.Combine(source.FullName, "D0001.RDF"), "profile one");
    Directory.CreateDirectory(Path.Combine(source.FullName, "sub"));
    File.WriteAllText(Path.Combine(source.FullName, "sub", "D0002.RDF"), "profile two");
    string zip = Path.Combine(m_folder, "drops.zip");
    // Both calls take null as their first argument; the zip is built from the folder and then
    // extended by one file.
    Module1.CompressDirectory(null, zip, source.FullName);
    string extra = Path.Combine(m_folder, "Cruise Report.txt");
    File.WriteAllText(extra, "report");
    Module1.CompressAddFile(null, null, zip, extra, CCompress.BackupType.BackupFull);
    // The result opens as a System.IO.Packaging package, each entry a part named by its path: the
    // subfolder file is /sub/D0002.RDF, and the space in "Cruise Report.txt" became an underscore.
    using (var package = System.IO.Packaging.Package.Open(zip, FileMode.Open, FileAccess.Read))
    {
      var parts = package.GetParts().ToDictionary(p => p.Uri.ToString(), p => new StreamReader(p.GetStream()).ReadToEnd());
      Assert.Equal("profile one", parts["/D0001.RDF"]);
      Assert.Equal("profile two", parts["/sub/D0002.RDF"]);
      Assert.Equal("report", parts["/Cruise_Report.txt"]);
    }
  }

  [Fact]
  public void SioInterfaceBoxDrivesItsBoard()
  {
    var box = (CXbtSioInterfaceBox*) New(36);
    Assert.Equal(0, Module1.InterfaceBoxInitialize(box, 7));
    Assert.Equal(new[] { 0, 1 }, new[] { box->BoardNum, box->BoardFound });
    Assert.Equal(0, Module1.InterfaceBoxWriteData(box, 0x5A));
    Assert.Equal(0, Module1.InterfaceBoxWriteControl(box, 3));
    // The data byte lands in output 12 and the control value in output 11 of the first digital
    // board, and both have direction 1.
    var board = Module1.s_digitalBoards[0];
    Assert.Equal(new[] { 1, 1, 0x5A, 3 }, new[] { board.Directions[11], board.Directions[12], board.Outputs[12], board.Outputs[11] });
    // A board that isn't installed gives BADBOARD, and the box stays not found.
    var absent = (CXbtSioInterfaceBox*) New(36);
    Assert.Equal(1, Module1.InterfaceBoxInitialize(absent, 3));
    Assert.Equal(new[] { 0, 0 }, new[] { absent->BoardFound, Module1.InterfaceBoxWriteData(absent, 1) });
  }

  /// <summary>A control of the given size with a window of its own at +32 (and its map in its vtable).</summary>
  private static byte* Control(int size, void* getMessageMap = null)
  {
    // The vtable carries the message-map hook passed in (null for none), and the new window with
    // id 1000 has its handle stored at +32.
    byte* control = New(size);
    *(void***) control = Module1.NewVtable(null, null, getMessageMap);
    Module1.AttachNewWindow(control, 0, 1000, "");
    return control;
  }

  [Fact]
  public void ControlsActAsTheirCallersUseThem()
  {
    // The MAC edit's own message map goes into its vtable, so the dispatched keys reach its
    // handlers.
    var mac = (CMACAddrEdit*) Control(112, (delegate*<CMACAddrEdit*, part008::AFX_MSGMAP*>) &Module1.MacAddrEdit_GetMessageMap);
    int hWnd = *(int*) ((byte*) mac + 32);
    Module1.GetWindowRecord(hWnd).Text = "00:1A:2B:3C:4D:5E";
    // The keys arrive through the message map: Ctrl+X and Delete send WM_CUT, which clears the address.
    Module1.DispatchWindowMessage(hWnd, 256u, 17u, 1);
    Module1.DispatchWindowMessage(hWnd, 256u, 88u, 1);
    Assert.Equal("", Module1.GetWindowRecord(hWnd).Text);
    // WM_KEYUP (257) for Ctrl clears the held-Ctrl flag at +108, so the Delete (46) below is
    // pressed on its own.
    Module1.DispatchWindowMessage(hWnd, 257u, 17u, 1);
    Assert.Equal(0, *(int*) ((byte*) mac + 108));
    Module1.GetWindowRecord(hWnd).Text = "00:1A:2B:3C:4D:5E";
    Module1.DispatchWindowMessage(hWnd, 256u, 46u, 1);
    Assert.Equal("", Module1.GetWindowRecord(hWnd).Text);

    var combo = (CMyComboBox*) Control(84);
    // The combo's edit is a child window with id 1001; disabling the combo leaves that edit
    // enabled but read-only, and enabling it removes the read-only state.
    var edit = Module1.GetWindowRecord(Module1.CreateWindowRecord(*(int*) ((byte*) combo + 32), 1001));
    Module1.MyComboBox_EnableWindow(combo, 0);
    Assert.True(edit.ReadOnly && edit.Enabled);
    Module1.MyComboBox_EnableWindow(combo, 1);
    Assert.False(edit.ReadOnly);

    var date = (CMyDateTimeCtrl*) Control(104);
    // Disabling the date control disables its window and stores system colour 30 at +100.
    Module1.MyDateTimeCtrl_EnableWindow(date, 0);
    Assert.False(Module1.GetWindowRecord(*(int*) ((byte*) date + 32)).Enabled);
    Assert.Equal(Module1.GetSysColor(30), *(uint*) ((byte*) date + 100));
    // SetFormat takes a NUL-terminated char pointer, hence the \0 in the bytes; the format is kept
    // as a string at +96.
    fixed (byte* format = System.Text.Encoding.ASCII.GetBytes("dd/MM/yyyy\0"))
      Module1.MyDateTimeCtrl_SetFormat(date, (sbyte*) format);
    Assert.Equal("dd/MM/yyyy", Module1.GetStringText((byte*) date + 96));

    var bar = Module1.StatusBar_CSeasStatusBar((part008::CSeasStatusBar*) New(168));
    // The constructed status bar gets a window with id 59393, the id the frame's status bar is
    // looked up by.
    Module1.AttachNewWindow(bar, 0, 59393, "");
    // 1797120000 seconds show as midnight UTC, day first, in the same pattern the frame's timer
    // writes into its pane.
    var time = new part008::ATL.CTime { m_time = 1797120000 };
    Module1.StatusBar_SetTime(bar, &time);
    Assert.Equal("13/12/2026 00:00:00 UTC", Module1.GetWindowRecord(*(int*) ((byte*) bar + 32)).Text);
  }
}
