/*
 * Runs the recorder's data layer against SQLite databases, each built in a temporary folder from a
 * schema file plus inserted rows, then runs deflate, navigation, validators, zip, SIO box, probe,
 * plot, archive and MK21 calls. Native objects are calloc'd or new'd at fixed sizes, and some of
 * their fields are written or read at fixed offsets. Deflate output is checked by inflating it
 * with .NET's DeflateStream. The static s_folder is shared by every database path, so Run sets it
 * before any call to Provider. The folder is deleted at the end.
 */
extern alias part008;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Module1 = part008::Module1;
using CSQLiteDataProvider = part008::CSQLiteDataProvider;
using CCruiseReportProvider = part008::CCruiseReportProvider;
using CXbtAdminDataProvider = part008::CXbtAdminDataProvider;
using CAdminDataProvider = part008::CAdminDataProvider;
using CBathymetryProvider = part008::CBathymetryProvider;
using CClimatologyProvider = part008::CClimatologyProvider;
using TState = part008::TState;

/// <summary>
/// 008: the XBT recorder's data layer on databases made from the shipped schemas, and its deflate
/// code checked against .NET's inflater.
/// </summary>
static unsafe class Example008
{
  static string s_folder;

  /// <summary>
  /// The object is zeroed and then constructed; one ExecuteNonQuery runs the schema text followed
  /// by rows, so rows must be complete SQL statements.
  /// </summary>
  static CSQLiteDataProvider* Provider(string file, string schema, string rows)
  {
    var provider = Module1.CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*) Module1.calloc(1, 12));
    Module1.CSQLiteDataProvider_SetDataBasePath(provider, Path.Combine(s_folder, file));
    Module1.CSQLiteDataProvider_ExecuteNonQuery(provider, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, schema)) + rows);
    return provider;
  }

  public static int Run(string[] args)
  {
    s_folder = Path.Combine(Path.GetTempPath(), "example008-" + Guid.NewGuid().ToString("N"));
    Directory.CreateDirectory(s_folder);

    Console.WriteLine("== Cruise report");
    // Given a path but no script, so no database file is created for it here.
    var missing = Module1.CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*) Module1.calloc(1, 12));
    Module1.CSQLiteDataProvider_SetDataBasePath(missing, Path.Combine(s_folder, "missing.db"));
    Console.WriteLine("XBT table on a missing file: " + Module1.CCruiseReportProvider_IsXBTTableExist((CCruiseReportProvider*) missing));
    // Setup starts with NumberOfLaunches 0; it is set to 2 and read back below.
    var store = (CCruiseReportProvider*) Provider("CruiseReport.db", "CruiseReport.sql", "INSERT INTO Setup (Id, NumberOfLaunches) VALUES (1, 0);");
    Module1.CCruiseReportProvider_AddXBTRecord(store, "1", "T-7", "4100", "2026-12-13", "06:00", "38 15.50N", "045 30.25W", "Manual", "", "", "D0001.RDF", "S1", "", "t1");
    Module1.CCruiseReportProvider_AddXBTRecord(store, "2", "T-5", "4300", "2026-12-13", "12:00", "38 40.00N", "046 10.00W", "Auto", "1", "3", "D0002.RDF", "S1", "", "t2");
    Console.WriteLine("UpdateXBT_Note(2): " + Module1.CCruiseReportProvider_UpdateXBT_Note(store, "2", "Wire broke at 300 m", "t3"));
    // A range of "2" to "2" selects one record; Rows[0] throws if it is missing.
    var row = Module1.CCruiseReportProvider_GetXBTRecord(store, "2", "2").Rows[0];
    Console.WriteLine($"record 2: launch {row["LaunchNo"]} {row["ProbeType"]} {row["FileName"]} note '{row["Note"]}'");
    Console.WriteLine("launch of D0002.RDF: " + Module1.CCruiseReportProvider_GetLaunchNoWithFileName(store, "D0002.RDF"));
    Module1.CCruiseReportProvider_UpdateNumberOfLaunches(store, 2);
    Console.WriteLine("launches in Setup: " + Module1.CCruiseReportProvider_GetNumberOfLaunches(store).Rows[0][0]);

    Console.WriteLine("== XBT admin");
    // CruiseLine is seeded as AX07, so reading AX08 back shows that SetValue wrote it.
    var admin = Provider("XbtAdmin.db", "XbtAdmin.sql", "INSERT INTO Admin VALUES ('CruiseLine', 'AX07');"
      + "INSERT INTO AutolauncherSequence VALUES (1, 1, 'SN100', '2026-01', 0, 0);"
      + "INSERT INTO ProfileConfiguration (Id, Line, MaxDepth, Note) VALUES (1, 'AX07', 760, 'default');");
    Module1.CAdminDataProvider_SetValue((CAdminDataProvider*) admin, "CruiseLine", "AX08");
    Console.WriteLine("Admin CruiseLine: " + Module1.CSQLiteDataProvider_ExecuteQuery(admin, "SELECT Value FROM Admin WHERE Key = 'CruiseLine';").Rows[0][0]);
    // AutolauncherSequence has a single row, so the following query reads the row this call
    // touched.
    Module1.CXbtAdminDataProvider_UpdateTubeStateAndResistance((CXbtAdminDataProvider*) admin, "1", "1", 2, 1.25);
    row = Module1.CSQLiteDataProvider_ExecuteQuery(admin, "SELECT State, Resistance FROM AutolauncherSequence;").Rows[0];
    Console.WriteLine($"autolauncher 1 tube 1: state {row["State"]}, resistance {row["Resistance"]}");
    Console.WriteLine("profile configuration 1: line " + Module1.CXbtAdminDataProvider_GetProfileConfiguration((CXbtAdminDataProvider*) admin, "1").Rows[0]["Line"]);

    Console.WriteLine("== Bathymetry and climatology");
    // The rows sit at longitude 315 and 315.01, which is 45W written in 0..360 degrees east.
    var bathy = (CBathymetryProvider*) Provider("Bathy.db", "Bathymetry.sql", "INSERT INTO bathy VALUES (38.0, 315.0, -4200); INSERT INTO bathy VALUES (38.01, 315.01, -4000);");
    Console.WriteLine("water depth at 38N 45W: " + Module1.CBathymetryProvider_returnWaterDepth(bathy, 38f, -45f));
    Console.WriteLine("water depth at 10N 10E (no data): " + Module1.CBathymetryProvider_returnWaterDepth(bathy, 10f, 10f));
    // One position at 38.5, -45.5 with depths 0 and 100; the query point 38.2, -45.7 is not on it
    // exactly.
    var woa = (CClimatologyProvider*) Provider("Climatology.db", "Climatology.sql", "INSERT INTO Position VALUES (1, 38.5, -45.5);"
      + "INSERT INTO Depth VALUES (1, 0); INSERT INTO Depth VALUES (2, 100); INSERT INTO WOA13_Temperature VALUES (18.5, 0.9, 1, 1); INSERT INTO WOA13_Temperature VALUES (15.2, 0.7, 2, 1);");
    var profile = Module1.CClimatologyProvider_GetTemperatureProfileFromWOA13_Tabled(woa, 38.2f, -45.7f, 1000f);
    Console.WriteLine("WOA13 at 38.2N 45.7W: " + string.Join(", ", profile.Rows.Cast<System.Data.DataRow>().Select(r => $"{r["y"]} m {r["x"]} C")));

    Console.WriteLine("== Deflate");
    // Five hundred repeated phrases with small numbers make a repetitive, compressible ASCII
    // input.
    byte[] input = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 500).Select(i => $"drop {i % 37} depth {i * 7 % 760} m; ")));
    // Input length plus 64 leaves room in case the output is not smaller than the input.
    var output = new byte[input.Length + 64];
    uint length;
    // fixed pins both arrays so the pointers stay valid for the whole call; the state block is
    // zeroed by calloc.
    fixed (byte* source = input, target = output)
      length = Module1.DeflateBuffer((TState*) Module1.calloc(1, 438180), source, (uint) input.Length, target, (uint) output.Length, 9);
    // Only the first length bytes are inflated; DeflateStream reads raw deflate data with no zlib
    // header.
    var inflated = new MemoryStream();
    using (var inflater = new DeflateStream(new MemoryStream(output, 0, (int) length), CompressionMode.Decompress))
      inflater.CopyTo(inflated);
    Console.WriteLine($"deflated {input.Length} bytes to {length}; inflated back the same: {inflated.ToArray().SequenceEqual(input)}");

    Console.WriteLine("== Navigation and validators");
    // The two points are one degree apart in both latitude and longitude; the bearings take their
    // coordinates by address.
    double lat1 = 38.0, lon1 = -45.0, lat2 = 39.0, lon2 = -44.0;
    Console.WriteLine($"rhumb line {Module1.RhumbLineBearing(&lat1, &lon1, &lat2, &lon2):F1} deg, great circle {Module1.GreatCircleCourse(&lat1, &lon1, &lat2, &lon2):F1} deg, "
      + $"{Module1.CalculateDistance(lat1, lon1, lat2, lon2, (sbyte) 'N'):F1} nm");
    int speed = 12;
    float spacing = 25f;
    Console.WriteLine($"drop interval at 12 kn every 25 km: {Module1.CalculateDropInterval(&speed, &spacing):F2} h");
    Console.WriteLine($"cruise line AX07: {Module1.IsValidCruiseLine("AX07")}, AX7: {Module1.IsValidCruiseLine("AX7")}; "
      + $"IP 10.0.0.300: {Module1.IsValidIpAddress("10.0.0.300")}; MAC 00:1A:2B:3C:4D:5E: {Module1.IsValidMacAddress("00:1A:2B:3C:4D:5E")}");

    Console.WriteLine("== Zip and SIO box");
    var drops = Directory.CreateDirectory(Path.Combine(s_folder, "drops"));
    File.WriteAllText(Path.Combine(drops.FullName, "D0001.RDF"), "profile");
    File.WriteAllText(Path.Combine(drops.FullName, "D0002.RDF"), "profile");
    // The zip is opened with System.IO.Packaging, and its part URIs are sorted so the output order
    // is fixed.
    Module1.CompressDirectory(null, Path.Combine(s_folder, "drops.zip"), drops.FullName);
    using (var package = System.IO.Packaging.Package.Open(Path.Combine(s_folder, "drops.zip"), FileMode.Open, FileAccess.Read))
      Console.WriteLine("drops.zip holds " + string.Join(", ", package.GetParts().Select(p => p.Uri.ToString()).OrderBy(n => n)));
    var box = (part008::CXbtSioInterfaceBox*) Module1.calloc(1, 36);
    // Board 0 is initialized, 0x5A is written, and Outputs[12] of the static board array is read
    // back.
    Console.WriteLine($"SIO box on board 0: error {Module1.InterfaceBoxInitialize(box, 0)}, write {Module1.InterfaceBoxWriteData(box, 0x5A)}, port 12 holds {Module1.s_digitalBoards[0].Outputs[12]}");
    Console.WriteLine($"SIO box on board 3 (not installed): error {Module1.InterfaceBoxInitialize(box, 3)}");

    Console.WriteLine("== Probe, profile plot, archive and MK21");
    double ohms = 10000.0;
    Console.WriteLine($"probe at 10000 ohm: {Module1.ResistanceToTemperature(&ohms):F2} C");
    // The document pointer is written at offset 84 of the view, where the view's calls find it.
    var view = Module1.View_CXbtDataRecorderView((part008::CXbtDataRecorderView*) Module1.@new(6696u));
    var doc = (part008::CXbtDataRecorderDoc*) Module1.Doc_CreateObject();
    *(part008::CXbtDataRecorderDoc**) ((byte*) view + 84) = doc;
    foreach (string name in new[] { "D0001", "D0002" })
    {
      // Each CProfile is 12 zeroed bytes: the name slot at 0, a pointer to float pairs at 4 and
      // the point count at 8; both drops get points (0, 18.5) and (500, 7.25).
      var drop = (part008::CProfile*) Module1.calloc(1, 12);
      Module1.SetStringText(drop, name);
      float* points = (float*) Module1.@new(16u);
      points[0] = 0f; points[1] = 18.5f; points[2] = 500f; points[3] = 7.25f;
      *(float**) ((byte*) drop + 4) = points;
      *(int*) ((byte*) drop + 8) = 2;
      Module1.ProfileVectorPushBack(Module1.Doc_GetProfiles(doc), drop);
    }
    Module1.View_ShowProfiles(view);
    // ShowProfiles must run first; the plot pointer is read at view offset 260, and the axis
    // floats at plot offset 132 are X min and max, Y min and max, then the X and Y tick steps.
    var plot = *(part008::CLinePlot**) ((byte*) view + 260);
    float* axes = (float*) ((byte*) plot + 132);
    Console.WriteLine($"plot: {Module1.CLinePlot_GetNumberOfSeries(plot)} series, second '{Module1.GetStringText(Module1.CLinePlot_GetData(plot, 1))}', X axis {axes[0]}..{axes[1]} ticks every {axes[4]}, Y axis {axes[2]}..{axes[3]} ticks every {axes[5]}, {*(int*) ((byte*) view + 264)} divisions");
    var cards = (part008::XbtCardDataArray*) Module1.calloc(1, 20);
    Module1.XbtCardDataArray_SetSize(cards, 2, -1);
    var archive = new MemoryStream();
    // The stream's GCHandle goes at offset 0 and the mode at 24 starts at zero, bit 0 clear, so
    // the first Serialize stores.
    var ar = (part008::CArchive*) Module1.calloc(1, 32);
    *(IntPtr*) ar = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(archive));
    Module1.XbtCardDataArray_Serialize(cards, ar);
    // Rewinding before setting the loading bit matters, or reads start at the stream's end and
    // ArchiveReadCount throws endOfFile.
    archive.Position = 0;
    *(int*) ((byte*) ar + 24) = 1;
    var loaded = (part008::XbtCardDataArray*) Module1.calloc(1, 20);
    Module1.XbtCardDataArray_Serialize(loaded, ar);
    Console.WriteLine($"XBT cards: {archive.Length} bytes archived, {Module1.XbtCardDataArray_GetSize(loaded)} cards loaded back");
    var mk21 = (part008::CMk21DllInterface*) Module1.calloc(1, 68);
    var path = (part008::ATL.CStringT*) Module1.calloc(1, 4);
    Module1.SetStringText(path, "MK21Interface.dll");
    Module1.CMk21DllInterface_SetLibraryPath(mk21, path);
    // An 80-byte zeroed reply buffer; a string at offset 48 is printed as ANSI.
    byte* info = (byte*) Module1.calloc(1, 80);
    uint state;
    Console.WriteLine($"MK21 loaded: {Module1.CMk21DllInterface_Load(mk21)}, driver info reply {Module1.CMk21DllInterface_GetDriverInfo(mk21, (part008::MK21DriverInfoRec*) info)}: "
      + System.Runtime.InteropServices.Marshal.PtrToStringAnsi((IntPtr) (info + 48)));
    int launch = Module1.CMk21DllInterface_Launch(mk21);
    Module1.CMk21DllInterface_GetOperationState(mk21, &state);
    // Interpolation runs left to right, so the second Launch happens before Stop.
    Console.WriteLine($"launch reply {launch}, operation state {state}, second launch reply {Module1.CMk21DllInterface_Launch(mk21)} (busy), stop reply {Module1.CMk21DllInterface_Stop(mk21)}");
    Directory.Delete(s_folder, true);
    return 0;
  }
}
