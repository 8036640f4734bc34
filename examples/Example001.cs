/*
 * Exercises three groups of routines against a new temporary folder. First the GPS value setters
 * and copy routines run on zeroed native blocks. Then one SQLite provider goes through connection
 * tests, schema creation, queries and failing statements. Last, the same provider object is read
 * as a cruise-report store. Strings live in 4-byte slots written by SetStringText and read by
 * GetStringText, so each value block is a run of such slots at fixed offsets. The provider's path
 * is switched with SetDataSourcePath between steps, and the provider is destroyed before the
 * folder is deleted.
 */
extern alias part001;
using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using Module1 = part001::Module1;
using CGpsLatitude = part001::CGpsLatitude;
using CGpsLongitude = part001::CGpsLongitude;
using CGpsTime = part001::CGpsTime;
using CSpeed = part001::CSpeed;
using CSQLiteDataProvider = part001::CSQLiteDataProvider;
using CCruiseReportProvider = part001::CCruiseReportProvider;

/// <summary>
/// 001: GPS fix values, the cruise-report store and the SQLite provider, on a database made from
/// the shipped schema in a new folder.
/// </summary>
static unsafe class Example001
{
  /// <summary>
  /// Native memory from the module's operator new, zeroed by hand so that string slots and flags
  /// start empty and 0 before any setter sees them.
  /// </summary>
  static void* New(int size)
  {
    void* p = Module1.@new((uint) size);
    for (int i = 0; i < size; i++)
      ((byte*) p)[i] = 0;
    return p;
  }

  /// <summary>
  /// A standalone string slot, passed to the setters as the CStringT they take.
  /// </summary>
  static void* Text(string s)
  {
    void* slot = New(4);
    Module1.SetStringText(slot, s);
    return slot;
  }

  /// <summary>
  /// Each offset's text in brackets, e.g. offsets 12, 16 and 20 of the longitude give
  /// "[045][30.25][W]", so an empty field still shows as "[]".
  /// </summary>
  static string Texts(void* o, params int[] offsets)
  {
    string s = "";
    foreach (int offset in offsets)
      s += "[" + Module1.GetStringText((byte*) o + offset) + "]";
    return s;
  }

  public static int Run(string[] args)
  {
    // A GUID in the name gives each run its own folder, so the schema runs on a database file that
    // did not exist before.
    string folder = Path.Combine(Path.GetTempPath(), "example001-" + Guid.NewGuid().ToString("N"));
    Directory.CreateDirectory(folder);

    Console.WriteLine("== GPS fix values");
    var lon = (CGpsLongitude*) New(28);
    Module1.SetGpsLongitudeDegrees(lon, (part001::ATL.CStringT*) Text("045"));
    Module1.SetGpsLongitudeMinutes(lon, (part001::ATL.CStringT*) Text("30.25"));
    Module1.SetGpsLongitudeCardinalPoint(lon, (part001::ATL.CStringT*) Text("W"));
    int valid = 1;
    Module1.SetGpsLongitudeValid(lon, &valid);
    var time = (CGpsTime*) New(28);
    Module1.SetGpsTimeHours(time, (part001::ATL.CStringT*) Text("12"));
    Module1.SetGpsTimeMinutes(time, (part001::ATL.CStringT*) Text("05"));
    Module1.SetGpsTimeSeconds(time, (part001::ATL.CStringT*) Text("59"));
    Module1.SetGpsTimeValid(time, &valid);
    var speed = (CSpeed*) New(24);
    Module1.SetSpeedValue(speed, (part001::ATL.CStringT*) Text("12.5"));
    Module1.SetSpeedUnitOfMeasurement(speed, (part001::ATL.CStringT*) Text("kn"));
    Module1.SetSpeedValid(speed, &valid);
    // The latitude is filled by writing its slots directly: degrees at 12, minutes at 16, cardinal
    // point at 20 and the valid flag at 24, the same offsets its copy is printed from.
    var lat = (CGpsLatitude*) New(28);
    Module1.SetStringText((byte*) lat + 12, "38");
    Module1.SetStringText((byte*) lat + 16, "15.50");
    Module1.SetStringText((byte*) lat + 20, "N");
    *(int*) ((byte*) lat + 24) = 1;
    // Each copy goes into a new zeroed block and is printed from that block, not from the source.
    var lat2 = Module1.CopyGpsLatitude((CGpsLatitude*) New(28), lat);
    var lon2 = Module1.CopyGpsLongitude((CGpsLongitude*) New(28), lon);
    var time2 = Module1.CopyGpsTime((CGpsTime*) New(28), time);
    Console.WriteLine("latitude copy:  " + Texts(lat2, 12, 16, 20) + " valid " + *(int*) ((byte*) lat2 + 24));
    Console.WriteLine("longitude copy: " + Texts(lon2, 12, 16, 20) + " valid " + Module1.GetGpsLongitudeValid(lon2));
    Console.WriteLine("time copy:      " + Texts(time2, 12, 16, 20) + " valid " + Module1.GetGpsTimeValid(time2));
    Console.WriteLine("speed:          " + Texts(speed, 12, 16) + " valid " + Module1.GetSpeedValid(speed));

    Console.WriteLine("== SQLite provider");
    var provider = Module1.CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*) New(12));
    // A file inside a folder that was never made, so the connection test can't open it and
    // LastError shows the provider's message.
    Module1.SetDataSourcePath(provider, Path.Combine(folder, "no-such-dir", "x.db"));
    Console.WriteLine("TestConnection on a path that can't be opened: " + Module1.TestConnection(provider) + " (" + LastError(provider) + ")");
    string db = Path.Combine(folder, "CruiseReport.db");
    Module1.SetDataSourcePath(provider, db);
    Console.WriteLine("TestConnection: " + Module1.TestConnection(provider));
    // The schema file is read from the program's own folder.
    string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CruiseReport.sql"));
    Console.WriteLine("ExecuteNonQuery(schema): " + Module1.ExecuteNonQuery(provider, schema));
    Console.WriteLine("ExecuteNonQuery(insert XBT launch): " + Module1.ExecuteNonQuery(provider, "insert into XBT (Id, LaunchNo, ProbeType) values (1, 1, 'T-7');"));
    DataTable table = Module1.ExecuteQueryTable(provider, "select LaunchNo, ProbeType from XBT;");
    Console.WriteLine("ExecuteQueryTable: " + table.Rows.Count + " row, LaunchNo " + table.Rows[0][0] + ", ProbeType " + table.Rows[0][1]);
    Console.WriteLine("TableExists(XBT): " + Module1.TableExists(provider, "XBT"));
    // Drops is not in the schema; this call and the empty name show what TableExists returns and
    // the error text it leaves.
    Console.WriteLine("TableExists(Drops): " + Module1.TableExists(provider, "Drops") + " (" + LastError(provider) + ")");
    Console.WriteLine("TableExists(\"\"): " + Module1.TableExists(provider, "") + " (" + LastError(provider) + ")");
    // A statement on a missing table is expected to throw; the catch prints the exception's type
    // and message so the run goes on.
    try
    {
      Module1.ExecuteNonQuery(provider, "insert into Nowhere values (1);");
    }
    catch (Exception ex)
    {
      Console.WriteLine("ExecuteNonQuery(bad SQL) threw " + ex.GetType().Name + ": " + ex.Message);
    }

    Console.WriteLine("== Cruise-report store");
    var store = (CCruiseReportProvider*) provider;
    Console.WriteLine("HasXbtTable: " + Module1.HasXbtTable(store) + ", HasBuoyTable: " + Module1.HasBuoyTable(store));
    Console.WriteLine("InsertBuoyRecord: " + Module1.InsertBuoyRecord(store, "B-100", "Drifter", "2026-12-13", "10:00", "38 15.50 N", "045 30.25 W", "Ship", "Maker", "1234", "4401234", "Rider"));
    Console.WriteLine("InsertBuoyRecord: " + Module1.InsertBuoyRecord(store, "A-200", "Argo", "2026-12-13", "11:00", "38 20.00 N", "045 40.00 W", "Ship", "Maker", "1235", "4901235", "Rider"));
    foreach (DataRow row in Module1.ExecuteQueryTable(provider, "select Id, BuoyId, BuoyType from Buoy order by Id;").Rows)
      Console.WriteLine("  Buoy Id " + row[0] + ": " + row[1] + " " + row[2]);
    Console.WriteLine("GetBuoyCount: " + Module1.GetBuoyCount(store));
    // A path with no file behind it, to show what the table checks report when the database is
    // missing.
    Module1.SetDataSourcePath(provider, Path.Combine(folder, "missing.db"));
    Console.WriteLine("missing file: HasXbtTable " + Module1.HasXbtTable(store) + ", HasBuoyTable " + Module1.HasBuoyTable(store));
    Module1.CSQLiteDataProvider_Destroy(provider);
    Directory.Delete(folder, true);
    return 0;
  }

  /// <summary>
  /// The provider's first 4 bytes hold a GCHandle whose target is its last error message as a
  /// string.
  /// </summary>
  static string LastError(CSQLiteDataProvider* provider) => (string) ((GCHandle) new IntPtr(*(int*) provider)).Target;
}
