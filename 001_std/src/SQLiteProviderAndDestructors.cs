using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Runtime.InteropServices;

internal partial class Module1
{
  /// <summary>
  /// Builds a provider: one GCHandle each for the last error text at 0, the path at 4 and the
  /// connection string at 8, all empty.
  /// </summary>
  internal static unsafe CSQLiteDataProvider* CSQLiteDataProvider_CSQLiteDataProvider(CSQLiteDataProvider* e)
  {
    for (int offset = 0; offset <= 8; offset += 4)
      *(int*) ((IntPtr) e + offset) = (int) (IntPtr) GCHandle.Alloc("");
    return e;
  }

  internal static unsafe void CSQLiteDataProvider_Destroy(CSQLiteDataProvider* e)
  {
    for (int offset = 0; offset <= 8; offset += 4)
      ((GCHandle) new IntPtr(*(int*) ((IntPtr) e + offset))).Free();
  }

  /// <summary>
  /// The string that a gcroot slot holds.
  /// </summary>
  internal static unsafe string GcRootString_ToString(GcRootString* e) => (string) ((GCHandle) new IntPtr(*(int*) e)).Target;

  /// <summary>
  /// Replaces the string that a gcroot slot holds.
  /// </summary>
  internal static unsafe void GcRootString_Assign(GcRootString* e, string s)
  {
    GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) e);
    gcHandle.Target = s;
  }

  /// <summary>
  /// The number of records in a table; on failure the message goes to the error text and 0 is
  /// returned.
  /// </summary>
  internal static unsafe int GetNumberOfRecords(CSQLiteDataProvider* e, string sTableName)
  {
    try
    {
      return Convert.ToInt32(Module1.ExecuteQueryTable(e, "select count(*) from " + sTableName + ";").Rows[0][0]);
    }
    catch (Exception ex)
    {
      Module1.GcRootString_Assign((GcRootString*) e, ex.Message);
      return 0;
    }
  }

  /// <summary>
  /// Inserts one record whose columns and values are the dictionary's keys and values; the values
  /// go in as parameters. On failure the message goes to the error text and false is returned.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool InsertRecord(CSQLiteDataProvider* e, string sTableName, Dictionary<string, string> data)
  {
    try
    {
      using (SQLiteConnection conn = new SQLiteConnection(Module1.GcRootString_ToString((GcRootString*) ((IntPtr) e + 8))))
      using (SQLiteCommand command = new SQLiteCommand(conn))
      {
        conn.Open();
        List<string> names = new List<string>();
        foreach (KeyValuePair<string, string> pair in data)
        {
          names.Add("@p" + names.Count);
          command.Parameters.AddWithValue(names[names.Count - 1], pair.Value);
        }
        command.CommandText = "insert into " + sTableName + " (" + string.Join(", ", data.Keys) + ") values (" + string.Join(", ", names) + ");";
        command.ExecuteNonQuery();
      }
      return true;
    }
    catch (Exception ex)
    {
      Module1.GcRootString_Assign((GcRootString*) e, ex.Message);
      return false;
    }
  }

  /// <summary>
  /// CIniFile::section's destructor: its three string vectors at 0, 24 and 48.
  /// </summary>
  internal static unsafe void DestroyIniSection(CIniFile.section* e)
  {
    for (int offset = 0; offset <= 48; offset += 24)
      Module1.DestroyStringVector((void*) ((IntPtr) e + offset));
  }

  /// <summary>
  /// ObjectHandle's destructor: the GCHandle of the object it holds, at 0, is freed and cleared.
  /// </summary>
  internal static unsafe void DestroyObjectHandle(ObjectHandle* e)
  {
    if (*(int*) e != 0)
      ((GCHandle) new IntPtr(*(int*) e)).Free();
    *(int*) e = 0;
  }

  /// <summary>
  /// ResourceGuard's destructor: the native object at 0 is deleted when the flag at 4 says the
  /// guard owns it.
  /// </summary>
  internal static unsafe void DestroyResourceGuard(ResourceGuard* e)
  {
    if (*(int*) ((IntPtr) e + 4) != 0)
      Module1.delete(*(void**) e);
    *(int*) e = 0;
    *(int*) ((IntPtr) e + 4) = 0;
  }

  /// <summary>
  /// ResourceLock's destructor: the lock taken on the object whose GCHandle is at 0 is released
  /// when the flag at 4 says it is held, then the handle is freed.
  /// </summary>
  internal static unsafe void DestroyResourceLock(ResourceLock* e)
  {
    if (*(int*) e == 0)
      return;
    GCHandle handle = (GCHandle) new IntPtr(*(int*) e);
    if (*(int*) ((IntPtr) e + 4) != 0)
      System.Threading.Monitor.Exit(handle.Target);
    handle.Free();
    *(int*) e = 0;
    *(int*) ((IntPtr) e + 4) = 0;
  }
}
