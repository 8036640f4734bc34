/*
 * Drives the part's data layer through Module1's flat functions, working on raw structures in
 * zeroed blocks on the native heap. GPS and speed values are built field by field and copied. A
 * SQLite provider is pointed at files in a temporary folder. xUnit makes a new instance for each
 * test, so each test gets its own folder and provider, created in the constructor and destroyed in
 * Dispose. Store loads the schema script and reuses the same provider as a cruise-report store,
 * and LastError reads the provider's last error text.
 */
extern alias part001;
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using Module1 = part001::Module1;
using CStringT = part001::ATL.CStringT;
using CGpsLatitude = part001::CGpsLatitude;
using CGpsLongitude = part001::CGpsLongitude;
using CGpsTime = part001::CGpsTime;
using CSpeed = part001::CSpeed;
using CSQLiteDataProvider = part001::CSQLiteDataProvider;
using CCruiseReportProvider = part001::CCruiseReportProvider;

public unsafe class Part001Tests : IDisposable
{
  private readonly string m_folder = Path.Combine(Path.GetTempPath(), "part001-" + Guid.NewGuid().ToString("N"));
  private readonly CSQLiteDataProvider* m_provider;

  public Part001Tests()
  {
    Directory.CreateDirectory(m_folder);
    // The provider is constructed in a 12-byte zeroed block and destroyed in Dispose.
    m_provider = Module1.CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*) New(12));
  }

  public void Dispose()
  {
    Module1.CSQLiteDataProvider_Destroy(m_provider);
    Directory.Delete(m_folder, true);
  }

  private static byte* New(int size)
  {
    byte* p = (byte*) Module1.@new((uint) size);
    for (int i = 0; i < size; i++)
      p[i] = 0;
    return p;
  }

  /// <summary>
  /// A 4-byte slot holding one string, the form the Set functions take.
  /// </summary>
  private static CStringT* Text(string s)
  {
    var slot = (CStringT*) New(4);
    Module1.SetStringText(slot, s);
    return slot;
  }

  /// <summary>
  /// Reads the string in the 4-byte slot that sits offset bytes into an object.
  /// </summary>
  private static string At(void* o, int offset) => Module1.GetStringText((byte*) o + offset);

  /// <summary>
  /// The provider's first int is taken as a GCHandle to its last error text, which fits only where
  /// a handle is 4 bytes.
  /// </summary>
  private string LastError => (string) ((GCHandle) new IntPtr(*(int*) m_provider)).Target;

  private CCruiseReportProvider* Store()
  {
    Module1.SetDataSourcePath(m_provider, Path.Combine(m_folder, "CruiseReport.db"));
    // The whole schema script runs as one non-query, so the database file exists with its tables
    // afterwards.
    Module1.ExecuteNonQuery(m_provider, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CruiseReport.sql")));
    return (CCruiseReportProvider*) m_provider;
  }

  [Fact]
  public void GpsValuesAreSetAndCopied()
  {
    int valid = 1;
    var lon = (CGpsLongitude*) New(28);
    Module1.SetGpsLongitudeDegrees(lon, Text("045"));
    Module1.SetGpsLongitudeMinutes(lon, Text("30.25"));
    Module1.SetGpsLongitudeCardinalPoint(lon, Text("W"));
    Module1.SetGpsLongitudeValid(lon, &valid);
    var time = (CGpsTime*) New(28);
    Module1.SetGpsTimeHours(time, Text("12"));
    Module1.SetGpsTimeMinutes(time, Text("05"));
    Module1.SetGpsTimeSeconds(time, Text("59"));
    Module1.SetGpsTimeValid(time, &valid);
    var speed = (CSpeed*) New(24);
    Module1.SetSpeedValue(speed, Text("12.5"));
    Module1.SetSpeedUnitOfMeasurement(speed, Text("kn"));
    Module1.SetSpeedValid(speed, &valid);
    var lat = (CGpsLatitude*) New(28);
    // Latitude's slots are written by offset, the string at 12 and the flag int at 24, and the
    // copy is checked at the same places.
    Module1.SetStringText((byte*) lat + 12, "38");
    *(int*) ((byte*) lat + 24) = 1;

    // Each copy fills a fresh zeroed block and returns it.
    var lon2 = Module1.CopyGpsLongitude((CGpsLongitude*) New(28), lon);
    var time2 = Module1.CopyGpsTime((CGpsTime*) New(28), time);
    var lat2 = Module1.CopyGpsLatitude((CGpsLatitude*) New(28), lat);

    Assert.Equal(new[] { "045", "30.25", "W" }, new[] { At(lon2, 12), At(lon2, 16), At(lon2, 20) });
    Assert.Equal(1, Module1.GetGpsLongitudeValid(lon2));
    Assert.Equal(new[] { "12", "05", "59" }, new[] { At(time2, 12), At(time2, 16), At(time2, 20) });
    Assert.Equal(1, Module1.GetGpsTimeValid(time2));
    Assert.Equal("38", At(lat2, 12));
    Assert.Equal(1, *(int*) ((byte*) lat2 + 24));
    Assert.Equal(new[] { "12.5", "kn" }, new[] { At(speed, 12), At(speed, 16) });
    Assert.Equal(1, Module1.GetSpeedValid(speed));
    // Copying onto itself keeps the text.
    Module1.CopyGpsTime(time2, time2);
    Assert.Equal("59", At(time2, 20));
  }

  [Fact]
  public void BuoyRecordsGetConsecutiveIds()
  {
    var store = Store();
    Assert.True(Module1.HasXbtTable(store));
    Assert.True(Module1.HasBuoyTable(store));
    Assert.True(Module1.InsertBuoyRecord(store, "B-1", "Drifter", "d", "t", "la", "lo", "s", "m", "a", "w", "r"));
    // A name with an apostrophe must be stored unchanged and read back at Id 2.
    Assert.True(Module1.InsertBuoyRecord(store, "O'Hara", "Argo", "d", "t", "la", "lo", "s", "m", "a", "w", "r"));
    Assert.Equal(2, Module1.GetBuoyCount(store));
    var rows = Module1.ExecuteQueryTable(m_provider, "select Id, BuoyId from Buoy order by Id;").Rows;
    // Ids start at 1 and rise by one; SQLite integers come back as long.
    Assert.Equal(1L, rows[0][0]);
    Assert.Equal(2L, rows[1][0]);
    Assert.Equal("O'Hara", rows[1][1]);
  }

  [Fact]
  public void StoreOnMissingFileHasNoTables()
  {
    Module1.SetDataSourcePath(m_provider, Path.Combine(m_folder, "missing.db"));
    var store = (CCruiseReportProvider*) m_provider;
    Assert.False(Module1.HasXbtTable(store));
    Assert.False(Module1.HasBuoyTable(store));
    // Checking for tables on a missing path must not create the file.
    Assert.False(File.Exists(Path.Combine(m_folder, "missing.db")));
  }

  [Fact]
  public void InsertIntoMissingTableKeepsError()
  {
    Module1.SetDataSourcePath(m_provider, Path.Combine(m_folder, "empty.db"));
    // empty.db never got the schema, so the insert fails and SQLite's message stays in the error
    // slot.
    Assert.False(Module1.InsertBuoyRecord((CCruiseReportProvider*) m_provider, "B", "T", "", "", "", "", "", "", "", "", ""));
    Assert.Contains("no such table: Buoy", LastError);
  }

  [Fact]
  public void ProviderQueriesAndChanges()
  {
    Store();
    Assert.True(Module1.TestConnection(m_provider));
    // One row is inserted, so the count of changed rows is 1.
    Assert.Equal(1, Module1.ExecuteNonQuery(m_provider, "insert into XBT (Id, LaunchNo, ProbeType) values (1, 7, 'T-7');"));
    var table = Module1.ExecuteQueryTable(m_provider, "select LaunchNo, ProbeType from XBT;");
    Assert.Equal(7L, table.Rows[0][0]);
    Assert.Equal("T-7", table.Rows[0][1]);
    Assert.True(Module1.TableExists(m_provider, "XBT"));
  }

  [Fact]
  public void ProviderErrorsAreReported()
  {
    // A file under a folder that doesn't exist can't be opened, so TestConnection returns false
    // and keeps SQLite's message.
    Module1.SetDataSourcePath(m_provider, Path.Combine(m_folder, "no-dir", "x.db"));
    Assert.False(Module1.TestConnection(m_provider));
    Assert.Equal("unable to open database file", LastError);

    Store();
    // TableExists reports a missing table or an empty name by returning false with its own
    // message, while the two Execute calls throw instead.
    Assert.False(Module1.TableExists(m_provider, "Drops"));
    Assert.Equal($"Table 'Drops' in {Path.Combine(m_folder, "CruiseReport.db")} doesn't exist.", LastError);
    Assert.False(Module1.TableExists(m_provider, ""));
    Assert.Equal("CSQLiteDataProvider::IsTableExists - Table name empty.", LastError);
    var ex = Assert.Throws<Exception>(() => Module1.ExecuteNonQuery(m_provider, "insert into Nowhere values (1);"));
    Assert.Contains("no such table: Nowhere", ex.Message);
    Assert.Throws<Exception>(() => Module1.ExecuteQueryTable(m_provider, "select * from Nowhere;"));
  }
}
