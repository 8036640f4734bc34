/*
 * Builds a cruise-report database in a fresh temporary folder from CruiseReport.sql, fills its XBT
 * and Buoy tables with three rows each, and prints what the Module1 queries return before and
 * after a note update. The launch and buoy tables it keeps are then passed to
 * CRtfCruiseReport.SaveReport. The RTF file is read back, and Bold and IndexOf check its sections'
 * order and bolding. Two strings go through the phone-number check, the Buoy rows are deleted and
 * the folder is removed. One provider pointer serves as both CCruiseReportProvider* and
 * CSQLiteDataProvider*, so every call shares the same connection string.
 */
extern alias part005;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Module1 = part005::Module1;
using CSQLiteDataProvider = part005::CSQLiteDataProvider;
using CCruiseReportProvider = part005::CCruiseReportProvider;
using CRtfCruiseReport = part005::CRtfCruiseReport;

/// <summary>
/// 005: cruise-report queries on a database made from the shipped schema, the RTF cruise report
/// built from their results, and the phone-number check.
/// </summary>
static unsafe class Example005
{
  /// <summary>A provider as its constructor leaves it: GCHandles to the status, path and
  /// connection string at 0, 4 and 8.</summary>
  static CCruiseReportProvider* NewProvider(string path)
  {
    // Twelve raw bytes hold three int-wide slots; each gets a GCHandle to an empty string, so no
    // slot is left as zero before the connection string is set.
    var provider = (CCruiseReportProvider*) Module1.@new(12);
    // Offsets 0, 4 and 8, three iterations, one for each slot.
    for (int offset = 0; offset <= 8; offset += 4)
      *(int*) ((byte*) provider + offset) = (int) GCHandle.ToIntPtr(GCHandle.Alloc(""));
    // Called only after all three slots hold handles.
    Module1.SetConnectionString((CSQLiteDataProvider*) provider, path);
    return provider;
  }

  /// <summary>
  /// Reads the int at offset 0 as a GCHandle and returns its target as a string.
  /// </summary>
  static string Status(CCruiseReportProvider* provider) => (string) GCHandle.FromIntPtr((IntPtr) (*(int*) provider)).Target;

  /// <summary>
  /// One string per row, the named columns' values joined by two spaces; columns LaunchNo and Note
  /// on launch 102 give "102  Wire broke at 300 m".
  /// </summary>
  static string[] Lines(DataTable table, params string[] columns) =>
    table.Rows.Cast<DataRow>().Select(r => string.Join("  ", columns.Select(c => r[c].ToString()))).ToArray();

  public static int Run(string[] args)
  {
    // A GUID in "N" form (32 hex digits, no hyphens) gives each run its own folder.
    string folder = Path.Combine(Path.GetTempPath(), "example005-" + Guid.NewGuid().ToString("N"));
    Directory.CreateDirectory(folder);
    string db = Path.Combine(folder, "CruiseReport.db");
    var store = NewProvider(db);
    var sql = (CSQLiteDataProvider*) store;
    Console.WriteLine("== Cruise-report queries");
    // Runs before the schema script, while no database file has been written at this path.
    Console.WriteLine("HasNotesTable before the file exists: " + Module1.HasNotesTable(store));
    // The schema is read from the application's base directory, not the current directory.
    Module1.ExecuteNonQuery(sql, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CruiseReport.sql")));
    // Only launch 102 starts with a nonempty note; 103 gets one later through UpdateLaunchNote.
    Module1.ExecuteNonQuery(sql,
      "insert into XBT (Id, LaunchNo, ProbeType, Date, Time, Latitude, Longitude, Note) values " +
      "(1, 101, 'T-7', '2026-12-01', '06:00', '38 15.50 N', '045 30.25 W', '')," +
      "(2, 102, 'T-7', '2026-12-01', '12:00', '38 40.00 N', '046 10.00 W', 'Wire broke at 300 m')," +
      "(3, 103, 'Deep Blue', '2026-12-02', '06:00', '39 05.00 N', '047 00.00 W', '');" +
      "insert into Buoy (Id, BuoyId, BuoyType, Date, Time, Latitude, Longitude) values " +
      "(1, 'D-501', 'Drifter', '2026-12-01', '08:00', '38 20.00 N', '045 45.00 W')," +
      "(2, 'A-901', 'Argo', '2026-12-02', '09:30', '39 00.00 N', '046 50.00 W')," +
      "(3, 'D-502', 'Drifter', '2026-12-03', '07:15', '39 30.00 N', '047 40.00 W');");
    DataTable launches = Module1.GetLaunchesInRange(store, "1", "2");
    Console.WriteLine("launches with Id 1..2: " + string.Join(", ", Lines(launches, "LaunchNo")));
    Console.WriteLine("launches with notes: " + string.Join(", ", Lines(Module1.GetNotedLaunches(store), "LaunchNo", "Note")));
    Console.WriteLine("latest launch number: " + Module1.GetLatestLaunchNo(store));
    // The note holds an apostrophe, so the second noted-launch list shows how UpdateLaunchNote
    // treats a quote inside its text.
    Console.WriteLine("UpdateLaunchNote(103): " + Module1.UpdateLaunchNote(store, "103", "Launched in a squall, O'Neil's call"));
    // Kept for the report's note section.
    DataTable noted = Module1.GetNotedLaunches(store);
    Console.WriteLine("launches with notes: " + string.Join(", ", Lines(noted, "LaunchNo", "Note")));
    Console.WriteLine("tables: Notes " + Module1.HasNotesTable(store) + ", Setup " + Module1.HasSetupTable(store) +
      ", Buoy " + Module1.HasBuoyTable(store) + ", AdditionalInfo " + Module1.HasAdditionalInfoTable(store));
    // Ids 1..3 cover all buoys: Drifter matches ids 1 and 3 (D-501, D-502), Argo only id 2
    // (A-901).
    DataTable drifters = Module1.GetBuoysByType(store, "1", "3", "Drifter");
    DataTable argos = Module1.GetBuoysByType(store, "1", "3", "Argo");
    Console.WriteLine("drifters with Id 1..3: " + string.Join(", ", Lines(drifters, "BuoyId")));
    Console.WriteLine("buoy count: " + Module1.GetBuoyCount(store));

    Console.WriteLine("== RTF cruise report");
    string report = Path.Combine(folder, "CruiseReport.rtf");
    // All three launches, giving "XBTs Deployed: 3" and the full deployment log.
    DataTable all = Module1.GetLaunchesInRange(store, "1", "3");
    string[] header = { "Ship of Opportunity Program", "XBT Cruise Report", "AX07 - Example Ship" };
    string[] intro = { "Version: 1.0", "Cruise Line: AX07", "Transect: 2026-12", "Start Date: 2026-12-01", "End Date: 2026-12-03",
      "Company Name: Example Lines", "Ship Name: Example Ship", "Call Sign: EXMP", "IMO: 9999999", "Rider: A. Rider" };
    // Header and intro lines, four one-line summaries, then sections whose first element is a
    // title followed by the Lines rows, an empty last section and the output path.
    new CRtfCruiseReport().SaveReport(header, intro,
      new[] { "XBTs Deployed: " + all.Rows.Count },
      new[] { "Drifters Deployed: " + drifters.Rows.Count },
      new[] { "Argos Deployed: " + argos.Rows.Count },
      new[] { "Transmission: Iridium" },
      new[] { "XBT Deployment Log" }.Concat(Lines(all, "LaunchNo", "ProbeType", "Date", "Time", "Latitude", "Longitude")).ToArray(),
      new[] { "XBT Deployment Note" }.Concat(Lines(noted, "LaunchNo", "Note")).ToArray(),
      new[] { "Buoy Deployment Log", "Drifters" }.Concat(Lines(drifters, "BuoyId", "Date", "Time", "Latitude", "Longitude")).ToArray(),
      new[] { "Argo floats" }.Concat(Lines(argos, "BuoyId", "Date", "Time", "Latitude", "Longitude")).ToArray(),
      new string[0], report);
    string rtf = File.ReadAllText(report);
    // Substring(0, 6) throws if the file is shorter than six characters.
    Console.WriteLine("report starts with: " + rtf.Substring(0, 6));
    string[] titles = { "XBT Deployment Log", "XBT Deployment Note", "Buoy Deployment Log", "Argo floats" };
    // IndexOf gives -1 for a missing title; rising positions mean the sections appear in this
    // order.
    Console.WriteLine("sections in order: " + string.Join(" < ", titles.Select(t => t + " @" + rtf.IndexOf(t))));
    // Take(3) leaves "Argo floats" out, so it is never checked for bold.
    Console.WriteLine("bold: " + string.Join(", ", titles.Take(3).Concat(new[] { "Version:", "Rider:", "XBTs Deployed:", "Transmission:" }).Select(t => t + " " + Bold(rtf, t))));

    Console.WriteLine("== Phone number check");
    foreach (string phone in new[] { "+1 (555) 123-4567", "555-12" })
    {
      // The slot is zeroed first because SetStringText frees any nonzero old pointer it finds
      // there.
      void* slot = Module1.@new(4);
      *(int*) slot = 0;
      Module1.SetStringText(slot, phone);
      Console.WriteLine("IsPhoneNumberValid(\"" + phone + "\"): " + Module1.IsPhoneNumberValid((part005::ATL.CStringT*) slot));
    }

    // The concatenation runs left to right, so the count is taken after the delete.
    Console.WriteLine("DeleteAllRows(Buoy): " + Module1.DeleteAllRows(sql, "Buoy") + ", buoy count " + Module1.GetBuoyCount(store));
    Directory.Delete(folder, true);
    return 0;
  }

  /// <summary>Whether the RTF bolds text: a \b control word (not \b0) is in force where it starts.</summary>
  static bool Bold(string rtf, string text)
  {
    // When text is missing, at is -1 and Math.Max makes the prefix empty, so the result is false.
    int at = rtf.IndexOf(text);
    // Matches \b or \b0 not followed by a lowercase letter, which rules out words such as \box;
    // group 1 is "" for \b and "0" for \b0.
    MatchCollection marks = Regex.Matches(rtf.Substring(0, Math.Max(at, 0)), @"\\b(0?)(?![a-z])");
    // The last mark before the text decides: in "\b Log\b0 \b Buoy" the mark just before "Buoy" is
    // \b, so Buoy counts as bold.
    return at >= 0 && marks.Count > 0 && marks[marks.Count - 1].Groups[1].Value == "";
  }
}
