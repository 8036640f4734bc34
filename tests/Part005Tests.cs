/*
 * Tests the part005 cruise-report provider against a real SQLite file in a temporary folder that
 * each test instance creates, and also tests the RTF report writer and a phone-number check. The
 * constructor builds the provider's memory by hand. It is a 12-byte block with three int slots,
 * each holding a GCHandle to a string, and Status reads the first slot back as the provider's last
 * message. Store runs the schema file copied beside the test binaries, then inserts three XBT rows
 * and three Buoy rows for the query tests. Dispose deletes the folder, so no database outlives a
 * test.
 */
extern alias part005;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Xunit;
using Module1 = part005::Module1;
using CSQLiteDataProvider = part005::CSQLiteDataProvider;
using CCruiseReportProvider = part005::CCruiseReportProvider;
using CRtfCruiseReport = part005::CRtfCruiseReport;
using CStringT = part005::ATL.CStringT;

public unsafe class Part005Tests : IDisposable
{
  /// <summary>
  /// The "N" format gives 32 hex digits with no dashes, so every test instance gets its own folder
  /// and database.
  /// </summary>
  private readonly string m_folder = Path.Combine(Path.GetTempPath(), "part005-" + Guid.NewGuid().ToString("N"));
  private readonly CCruiseReportProvider* m_store;

  public Part005Tests()
  {
    Directory.CreateDirectory(m_folder);
    // The provider as its constructor leaves it: GCHandles to the status, path and connection string.
    m_store = (CCruiseReportProvider*) Module1.@new(12);
    // Each slot is 4 bytes wide, so the handle is stored as an int at offsets 0, 4 and 8.
    for (int offset = 0; offset <= 8; offset += 4)
      *(int*) ((byte*) m_store + offset) = (int) GCHandle.ToIntPtr(GCHandle.Alloc(""));
    // Only the path is set here, and nothing runs against it yet, so MissingFileFindsNoTables
    // queries a database that no statement has touched.
    Module1.SetConnectionString(Sql, Path.Combine(m_folder, "CruiseReport.db"));
  }

  public void Dispose() => Directory.Delete(m_folder, true);

  /// <summary>
  /// The same pointer is read as the SQLite base, so ExecuteNonQuery and DeleteAllRows work on the
  /// connection string set in the constructor.
  /// </summary>
  private CSQLiteDataProvider* Sql => (CSQLiteDataProvider*) m_store;

  /// <summary>
  /// Follows the handle stored at offset 0 back to its string target.
  /// </summary>
  private string Status => (string) GCHandle.FromIntPtr((IntPtr) (*(int*) m_store)).Target;

  private void Schema(string file) => Module1.ExecuteNonQuery(Sql, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)));

  private void Store()
  {
    Schema("CruiseReport.sql");
    Module1.ExecuteNonQuery(Sql,
      "insert into XBT (Id, LaunchNo, ProbeType, Note) values (1, 11, 'T-7', ''), (2, 12, 'T-7', 'Wire broke'), (3, 13, 'T-5', '');" +
      "insert into Buoy (Id, BuoyId, BuoyType) values (1, 'D-1', 'Drifter'), (2, 'A-1', 'Argo'), (3, 'D-2', 'Drifter');");
  }

  /// <summary>
  /// Converts each row's value in the named column to a string, in row order, so results compare as
  /// string arrays.
  /// </summary>
  private static string[] Column(DataTable table, string column) => table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();

  [Fact]
  public void CruiseReportQueries()
  {
    Store();
    // Ids 2 to 3 inclusive select launches 12 and 13.
    Assert.Equal(new[] { "12", "13" }, Column(Module1.GetLaunchesInRange(m_store, "2", "3"), "LaunchNo"));
    // Only row 2 has a non-empty note, so the list holds a single entry.
    Assert.Equal(new[] { "Wire broke" }, Column(Module1.GetNotedLaunches(m_store), "Note"));
    Assert.Equal(13, Module1.GetLatestLaunchNo(m_store));
    // The note contains apostrophes, so the update has to keep the single quotes intact. After it,
    // launch 13 joins the noted list as its second row.
    Assert.True(Module1.UpdateLaunchNote(m_store, "13", "O'Neil's squall"));
    Assert.Equal(new[] { "12", "13" }, Column(Module1.GetNotedLaunches(m_store), "LaunchNo"));
    Assert.Equal("O'Neil's squall", Column(Module1.GetNotedLaunches(m_store), "Note")[1]);
    Assert.True(Module1.HasNotesTable(m_store) && Module1.HasSetupTable(m_store) && Module1.HasBuoyTable(m_store) && Module1.HasAdditionalInfoTable(m_store));
    // Of ids 1 to 3, only D-1 and D-2 are Drifters, so A-1 is filtered out.
    Assert.Equal(new[] { "D-1", "D-2" }, Column(Module1.GetBuoysByType(m_store, "1", "3", "Drifter"), "BuoyId"));
    Assert.Equal(3, Module1.GetBuoyCount(m_store));
    // DeleteAllRows empties the table but keeps it, so the count afterwards is 0 and does not
    // fail.
    Assert.True(Module1.DeleteAllRows(Sql, "Buoy"));
    Assert.Equal(0, Module1.GetBuoyCount(m_store));
  }

  [Fact]
  public void RtfCruiseReport()
  {
    Store();
    string path = Path.Combine(m_folder, "CruiseReport.rtf");
    string[] launches = Column(Module1.GetLaunchesInRange(m_store, "1", "3"), "LaunchNo");
    string[] notes = Column(Module1.GetNotedLaunches(m_store), "Note");
    string[] drifters = Column(Module1.GetBuoysByType(m_store, "1", "3", "Drifter"), "BuoyId");
    string[] argos = Column(Module1.GetBuoysByType(m_store, "1", "3", "Argo"), "BuoyId");
    // SaveReport takes eleven string arrays and then the output path. The log lists carry their
    // heading as the first element.
    new CRtfCruiseReport().SaveReport(new[] { "SOOP", "XBT Cruise Report", "AX07" }, new[] { "Version: 1", "Rider: A. Rider" },
      new[] { "XBTs Deployed: 3" }, new[] { "Drifters Deployed: 2" }, new[] { "Argos Deployed: 1" }, new[] { "Transmission: Iridium" },
      new[] { "XBT Deployment Log" }.Concat(launches).ToArray(), new[] { "XBT Deployment Note" }.Concat(notes).ToArray(),
      new[] { "Buoy Deployment Log" }.Concat(drifters).ToArray(), argos, new string[0], path);

    string rtf = File.ReadAllText(path);
    Assert.StartsWith("{\\rtf1", rtf);
    // Finds each heading and the last item of its list; the next line requires every position to
    // come after the previous one.
    int[] at = new[] { "XBT Deployment Log", "13", "XBT Deployment Note", "Wire broke", "Buoy Deployment Log", "D-2", "A-1" }.Select(s => rtf.IndexOf(s)).ToArray();
    // A heading at index 0 or a missing one (-1) fails the first check. The failure message lists
    // all the positions.
    Assert.True(at[0] > 0 && at.Zip(at.Skip(1), (a, b) => a < b).All(x => x), string.Join(",", at));
    foreach (string bold in new[] { "XBT Deployment Log", "XBT Deployment Note", "Buoy Deployment Log", "Version:", "Rider:", "Transmission:" })
      Assert.Matches(@"\\b (\\[a-z]+[0-9]* ?)*" + Regex.Escape(bold) + @"(\\b0|\r?\n\\par)", rtf);
  }

  [Fact]
  public void PhoneNumberCheck()
  {
    // Zeroing the 4-byte slot makes it an empty CStringT before SetStringText fills it.
    void* slot = Module1.@new(4);
    *(int*) slot = 0;
    Module1.SetStringText(slot, "+1 (555) 123-4567");
    Assert.True(Module1.IsPhoneNumberValid((CStringT*) slot));
    Module1.SetStringText(slot, "555-12");
    Assert.False(Module1.IsPhoneNumberValid((CStringT*) slot));
  }

  [Fact]
  public void MissingFileFindsNoTables()
  {
    // No Store has run, so there is no table to find, and the latest launch number falls back to
    // 0.
    Assert.False(Module1.HasNotesTable(m_store));
    Assert.False(Module1.HasBuoyTable(m_store));
    Assert.Equal(0, Module1.GetLatestLaunchNo(m_store));
  }

  [Fact]
  public void MissingTableIsReported()
  {
    // Only XBT is created, so the file exists but has no Setup table.
    Module1.ExecuteNonQuery(Sql, "create table XBT (Id INTEGER);");
    Assert.False(Module1.HasSetupTable(m_store));
    Assert.Equal($"Table 'Setup' in {Path.Combine(m_folder, "CruiseReport.db")} doesn't exist.", Status);
    Assert.True(Module1.DeleteAllRows(Sql, "XBT"));
    // Deleting from a missing table returns false, and the SQLite error text replaces the status.
    Assert.False(Module1.DeleteAllRows(Sql, "Notes"));
    Assert.Contains("no such table: Notes", Status);
  }
}
