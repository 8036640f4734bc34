/*
 * Implements native member functions as static helpers that work on raw pointers at fixed byte
 * offsets. GPS latitude, longitude, time and speed records keep CString handles from offset 12,
 * followed by an int valid flag. String vectors and INI section vectors are copied element by
 * element through assignment, destruction and allocation helpers. The SQLite provider object holds
 * three GC handles: an error message at 0, the database path at 4 and the connection string at 8.
 * SetDataSourcePath fills the last two, and TestConnection, TableExists and the Execute methods
 * each open and close their own connection from them.
 */
using Microsoft.VisualC;
using std;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
  /// <summary>
  /// Assigns the text fields and valid flag of other into e and returns e for chaining. When both
  /// point to the same object nothing is copied, so a string handle is never copied onto itself.
  /// </summary>
  internal static unsafe CGpsLatitude* CopyGpsLatitude(CGpsLatitude* e, CGpsLatitude* other)
  {
    if ((IntPtr) e != (IntPtr) other)
    {
      // The three CStrings at offsets 12, 16 and 20 are copied before the valid flag at 24,
      // so the flag arrives together with its text.
      Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 12), (ATL.CStringT*) ((IntPtr) other + 12));
      Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 16), (ATL.CStringT*) ((IntPtr) other + 16));
      Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 20), (ATL.CStringT*) ((IntPtr) other + 20));
      *(int*) ((IntPtr) e + 24) = *(int*) ((IntPtr) other + 24);
    }
    return e;
  }

  /// <summary>
  /// Longitude uses the same layout as latitude: degrees at 12, minutes at 16, cardinal point at 20
  /// and the valid flag at 24.
  /// </summary>
  internal static unsafe void SetGpsLongitudeDegrees(CGpsLongitude* e, ATL.CStringT* sDDD) => Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 12), sDDD);

  internal static unsafe void SetGpsLongitudeMinutes(CGpsLongitude* e, ATL.CStringT* sMM) => Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 16), sMM);

  internal static unsafe void SetGpsLongitudeCardinalPoint(CGpsLongitude* e, ATL.CStringT* sCardinalPoint) => Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 20), sCardinalPoint);

  internal static unsafe int GetGpsLongitudeValid(CGpsLongitude* e) => *(int*) ((IntPtr) e + 24);

  internal static unsafe void SetGpsLongitudeValid(CGpsLongitude* e, int* bValid) => *(int*) ((IntPtr) e + 24) = *bValid;

  /// <summary>
  /// Uses the same self-guarded, field-by-field copy as CopyGpsLatitude over the same offsets.
  /// </summary>
  internal static unsafe CGpsLongitude* CopyGpsLongitude(CGpsLongitude* e, CGpsLongitude* other)
  {
    if ((IntPtr) e != (IntPtr) other)
    {
      Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 12), (ATL.CStringT*) ((IntPtr) other + 12));
      Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 16), (ATL.CStringT*) ((IntPtr) other + 16));
      Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 20), (ATL.CStringT*) ((IntPtr) other + 20));
      *(int*) ((IntPtr) e + 24) = *(int*) ((IntPtr) other + 24);
    }
    return e;
  }

  /// <summary>
  /// A position keeps its valid flag at offset 68 rather than 24.
  /// </summary>
  internal static unsafe int GetGpsPositionValid(CGpsPosition* e) => *(int*) ((IntPtr) e + 68);

  internal static unsafe void SetGpsPositionValid(CGpsPosition* e, int* bValid) => *(int*) ((IntPtr) e + 68) = *bValid;

  /// <summary>
  /// Time reuses the 12, 16 and 20 string slots for hours, minutes and seconds, with the valid flag
  /// at 24.
  /// </summary>
  internal static unsafe void SetGpsTimeHours(CGpsTime* e, ATL.CStringT* sHH) => Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 12), sHH);

  internal static unsafe void SetGpsTimeMinutes(CGpsTime* e, ATL.CStringT* sMM) => Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 16), sMM);

  internal static unsafe void SetGpsTimeSeconds(CGpsTime* e, ATL.CStringT* sSS) => Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 20), sSS);

  internal static unsafe int GetGpsTimeValid(CGpsTime* e) => *(int*) ((IntPtr) e + 24);

  internal static unsafe void SetGpsTimeValid(CGpsTime* e, int* bValid) => *(int*) ((IntPtr) e + 24) = *bValid;

  internal static unsafe CGpsTime* CopyGpsTime(CGpsTime* e, CGpsTime* other)
  {
    if ((IntPtr) e != (IntPtr) other)
    {
      Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 12), (ATL.CStringT*) ((IntPtr) other + 12));
      Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 16), (ATL.CStringT*) ((IntPtr) other + 16));
      Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 20), (ATL.CStringT*) ((IntPtr) other + 20));
      *(int*) ((IntPtr) e + 24) = *(int*) ((IntPtr) other + 24);
    }
    return e;
  }

  /// <summary>
  /// Speed has only two strings, value at 12 and unit at 16, so its valid flag sits at 20.
  /// </summary>
  internal static unsafe void SetSpeedValue(CSpeed* e, ATL.CStringT* sValue) => Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 12), sValue);

  internal static unsafe void SetSpeedUnitOfMeasurement(CSpeed* e, ATL.CStringT* sUnitOfMeasurement) => Module1.CopyStringHandle((ATL.CStringT*) ((IntPtr) e + 16), sUnitOfMeasurement);

  internal static unsafe int GetSpeedValid(CSpeed* e) => *(int*) ((IntPtr) e + 20);

  internal static unsafe void SetSpeedValid(CSpeed* e, int* bValid) => *(int*) ((IntPtr) e + 20) = *bValid;

  /// <summary>
  /// Returns the section at _Pos in the vector whose first and last pointers sit at offsets 12 and
  /// 16. The size is their byte distance divided by 72, so with three sections (216 bytes)
  /// positions 0 to 2 pass, while 3 reaches _invalid_parameter_noinfo.
  /// </summary>
  internal static unsafe CIniFile.section* GetSectionAt(SectionVector* e, uint _Pos)
  {
    if (_Pos >= (uint) ((*(int*) ((IntPtr) e + 16) - *(int*) ((IntPtr) e + 12)) / 72))
      Module1._invalid_parameter_noinfo();
    return (CIniFile.section*) ((int) (_Pos * 72U) + *(int*) ((IntPtr) e + 12));
  }

  /// <summary>
  /// Assigns each 28-byte string of [_First, _Last) into successive slots at _Dest, front to back.
  /// It returns the slot past the last one written, computed before the loop: two elements span 56
  /// bytes, so the result is _Dest + 56.
  /// </summary>
  internal static unsafe basic_string* CopyElementsForward(basic_string* _First, basic_string* _Last, basic_string* _Dest)
  {
    basic_string* destEnd = (basic_string*) ((IntPtr) _Dest + (int) ((byte*) _Last - (byte*) _First) / 28 * 28);
    for (; (IntPtr) _First != (IntPtr) _Last; _First = (basic_string*) ((IntPtr) _First + 28))
    {
      Module1.CopyElement(_Dest, _First);
      _Dest = (basic_string*) ((IntPtr) _Dest + 28);
    }
    return destEnd;
  }

  /// <summary>
  /// Walks both ranges from their ends toward the front, handing each element to MoveElement for
  /// the slot before _Dest. Here _Dest marks the end of the destination and the result is the start
  /// of the filled range, so three elements give _Dest - 84.
  /// </summary>
  internal static unsafe basic_string* CopyElementsBackward(basic_string* _First, basic_string* _Last, basic_string* _Dest)
  {
    basic_string* destFirst = (basic_string*) ((IntPtr) _Dest - (int) ((byte*) _Last - (byte*) _First) / 28 * 28);
    while ((IntPtr) _Last != (IntPtr) _First)
    {
      _Last = (basic_string*) ((IntPtr) _Last - 28);
      _Dest = (basic_string*) ((IntPtr) _Dest - 28);
      Module1.MoveElement(_Dest, _Last);
    }
    return destFirst;
  }

  /// <summary>
  /// Replaces e's strings with copies of _Right's and returns e. It uses the first, last and
  /// capacity-end pointers at offsets 12, 16 and 20; assigning a vector to itself changes nothing.
  /// </summary>
  internal static unsafe StringVector* AssignStringVector(StringVector* e, StringVector* _Right)
  {
    if ((IntPtr) e != (IntPtr) _Right)
    {
      basic_string* rightFirst = *(basic_string**) ((IntPtr) _Right + 12);
      basic_string* rightLast = *(basic_string**) ((IntPtr) _Right + 16);
      int count = (int) ((byte*) rightLast - (byte*) rightFirst) / 28;
      if (count == 0)
      {
        Module1.ClearStringVector(e);
      }
      else
      {
        basic_string* first = *(basic_string**) ((IntPtr) e + 12);
        basic_string* last = *(basic_string**) ((IntPtr) e + 16);
        int size = (int) ((byte*) last - (byte*) first) / 28;
        // When e already holds at least as many strings, they are assigned over in place and the
        // surplus tail is destroyed. For example, size 5 and count 3 keep slots 0 to 2, destroy 3
        // and 4, and set last to first + 84.
        if ((uint) count <= (uint) size)
        {
          basic_string* newLast = Module1.CopyElementsForward(rightFirst, rightLast, first);
          for (basic_string* record = newLast; (IntPtr) record != (IntPtr) last; record = (basic_string*) ((IntPtr) record + 28))
            Module1.DestroyElement(record);
          *(basic_string**) ((IntPtr) e + 16) = (basic_string*) ((IntPtr) first + count * 28);
        }
        else
        {
          // A null first pointer means no storage yet, so capacity counts as zero and the code
          // goes on to a fresh allocation.
          int capacity = (IntPtr) first == IntPtr.Zero ? 0 : (int) ((byte*) *(basic_string**) ((IntPtr) e + 20) - (byte*) first) / 28;
          // If the larger source still fits in capacity, the first size slots are assigned over
          // and the rest is constructed into raw space starting at the old last. With size 2,
          // capacity 4 and count 3, two strings are assigned and one is constructed.
          if ((uint) count <= (uint) capacity)
          {
            basic_string* middle = (basic_string*) ((IntPtr) rightFirst + size * 28);
            Module1.CopyElementsForward(rightFirst, middle, first);
            *(basic_string**) ((IntPtr) e + 16) = (basic_string*) Module1.CopyConstructStrings(e, middle, rightLast, last);
          }
          else
          {
            // Otherwise every existing string is destroyed and the old block is freed before room
            // for exactly count strings is allocated. If AllocateStringVector returns false, last
            // is left unchanged.
            if ((IntPtr) first != IntPtr.Zero)
            {
              for (basic_string* record = first; (IntPtr) record != (IntPtr) last; record = (basic_string*) ((IntPtr) record + 28))
                Module1.DestroyElement(record);
              Module1.delete(first);
            }
            if (Module1.AllocateStringVector(e, (uint) count))
              *(basic_string**) ((IntPtr) e + 16) = (basic_string*) Module1.CopyConstructStrings(e, rightFirst, rightLast, *(basic_string**) ((IntPtr) e + 12));
          }
        }
      }
    }
    return e;
  }

  /// <summary>
  /// Each section is 72 bytes made of three 24-byte string vectors at 0, 24 and 48, assigned one by
  /// one.
  /// </summary>
  internal static unsafe CIniFile.section* CopySectionsForward(
    CIniFile.section* _First,
    CIniFile.section* _Last,
    CIniFile.section* _Dest,
    forward_iterator_tag iteratorCategory,
    _Nonscalar_ptr_iterator_tag pointerCategory,
    _Range_checked_iterator_tag rangeCheck)
  {
    if ((IntPtr) _First != (IntPtr) _Last)
    {
      do
      {
        // Sections are filled by assignment, not construction, so every destination section must
        // already be constructed.
        Module1.AssignStringVector((StringVector*) _Dest, (StringVector*) _First);
        Module1.AssignStringVector((StringVector*) ((IntPtr) _Dest + 24), (StringVector*) ((IntPtr) _First + 24));
        Module1.AssignStringVector((StringVector*) ((IntPtr) _Dest + 48), (StringVector*) ((IntPtr) _First + 48));
        _Dest = (CIniFile.section*) ((IntPtr) _Dest + 72);
        _First = (CIniFile.section*) ((IntPtr) _First + 72);
      }
      while ((IntPtr) _First != (IntPtr) _Last);
    }
    // Returns the slot just past the last section written, or _Dest itself when the range is
    // empty.
    return _Dest;
  }

  /// <summary>
  /// Assigns sections from the back of [_First, _Last) into the slots that end at _Dest, last one
  /// first. It returns the start of the written range, so two sections move _Dest back by 144
  /// bytes.
  /// </summary>
  internal static unsafe CIniFile.section* CopySectionsBackward(
    CIniFile.section* _First,
    CIniFile.section* _Last,
    CIniFile.section* _Dest,
    forward_iterator_tag iteratorCategory,
    _Nonscalar_ptr_iterator_tag pointerCategory,
    _Range_checked_iterator_tag rangeCheck)
  {
    if ((IntPtr) _First != (IntPtr) _Last)
    {
      do
      {
        _Last = (CIniFile.section*) ((IntPtr) _Last - 72);
        _Dest = (CIniFile.section*) ((IntPtr) _Dest - 72);
        Module1.AssignStringVector((StringVector*) _Dest, (StringVector*) _Last);
        Module1.AssignStringVector((StringVector*) ((IntPtr) _Dest + 24), (StringVector*) ((IntPtr) _Last + 24));
        Module1.AssignStringVector((StringVector*) ((IntPtr) _Dest + 48), (StringVector*) ((IntPtr) _Last + 48));
      }
      while ((IntPtr) _Last != (IntPtr) _First);
    }
    return _Dest;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool HasXbtTable(CCruiseReportProvider* e)
  {
    // The file is checked first, so a missing database file yields false without any connection
    // being attempted.
    GCHandle pathHandle = (GCHandle) new IntPtr(*(int*) ((IntPtr) e + 4));
    if (System.IO.File.Exists((string) pathHandle.Target))
      return Module1.TableExists((CSQLiteDataProvider*) e, "XBT");
    return false;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool HasBuoyTable(CCruiseReportProvider* e)
  {
    GCHandle pathHandle = (GCHandle) new IntPtr(*(int*) ((IntPtr) e + 4));
    if (System.IO.File.Exists((string) pathHandle.Target))
      return Module1.TableExists((CSQLiteDataProvider*) e, "Buoy");
    return false;
  }

  /// <summary>
  /// Builds a column-to-value map for the Buoy table, with every value as a string, and returns
  /// InsertRecord's result.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool InsertBuoyRecord(
    CCruiseReportProvider* e,
    string sBuoyId,
    string sBuoyType,
    string sDate,
    string sTime,
    string sLatitude,
    string sLongitude,
    string sShipName,
    string sManufacturerName,
    string sArgosProgramNumber,
    string sWmoNumber,
    string sSubmittedBy)
  {
    Dictionary<string, string> dictionary = new Dictionary<string, string>();
    // The new Id is the current row count plus one, so with five rows it is "6".
    int id = Module1.GetBuoyCount(e) + 1;
    dictionary.Add("Id", id.ToString());
    dictionary.Add("BuoyId", sBuoyId);
    dictionary.Add("BuoyType", sBuoyType);
    dictionary.Add("Date", sDate);
    dictionary.Add("Time", sTime);
    dictionary.Add("Latitude", sLatitude);
    dictionary.Add("Longitude", sLongitude);
    dictionary.Add("ShipName", sShipName);
    dictionary.Add("ManufacturerName", sManufacturerName);
    dictionary.Add("ArgosProgramNumber", sArgosProgramNumber);
    dictionary.Add("WmoNumber", sWmoNumber);
    dictionary.Add("SubmittedBy", sSubmittedBy);
    return Module1.InsertRecord((CSQLiteDataProvider*) e, "Buoy", dictionary);
  }

  internal static unsafe int GetBuoyCount(CCruiseReportProvider* e) => Module1.GetNumberOfRecords((CSQLiteDataProvider*) e, "Buoy");

  /// <summary>
  /// The path is read back through its handle to build the connection string, so a path of
  /// cruise.db gives "Data Source=cruise.db". This must run before the connection-based methods.
  /// </summary>
  internal static unsafe void SetDataSourcePath(CSQLiteDataProvider* e, string sDataBasePath)
  {
    GCHandle pathHandle = (GCHandle) new IntPtr(*(int*) ((IntPtr) e + 4));
    pathHandle.Target = sDataBasePath;
    GCHandle storedPathHandle = (GCHandle) new IntPtr(*(int*) ((IntPtr) e + 4));
    string path = (string) storedPathHandle.Target;
    string connectionString = "Data Source=" + path;
    GCHandle connectionHandle = (GCHandle) new IntPtr(*(int*) ((IntPtr) e + 8));
    connectionHandle.Target = connectionString;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool TestConnection(CSQLiteDataProvider* e)
  {
    SQLiteConnection conn = null;
    bool connected = true;
    try
    {
      conn = new SQLiteConnection(Module1.GcRootString_ToString((GcRootString*) ((IntPtr) e + 8)));
      conn.Open();
      conn.Close();
      conn.Dispose();
    }
    catch (Exception ex)
    {
      connected = false;
      string message = ex.Message;
      // On failure the exception message is stored through the error handle at offset 0, and the
      // connection is closed only if it was left open.
      IntPtr errorSlot = new IntPtr(*(int*) e);
      GCHandle errorHandle = (GCHandle) errorSlot;
      errorHandle.Target = message;
      IDisposable disposable = ex as IDisposable;
      disposable?.Dispose();
      if (conn != null && conn.State == ConnectionState.Open)
      {
        conn.Close();
        conn.Dispose();
      }
    }
    return connected;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool TableExists(CSQLiteDataProvider* e, string sTableName)
  {
    SQLiteConnection conn = null;
    bool exists = false;
    if (sTableName.Length != 0)
    {
      try
      {
        conn = new SQLiteConnection(Module1.GcRootString_ToString((GcRootString*) ((IntPtr) e + 8)));
        conn.Open();
        // Single quotes are doubled so the name stays one literal in the DataTable.Select filter;
        // Ship's becomes 'Ship''s'.
        DataRow[] rows = conn.GetSchema("Tables").Select(string.Concat("Table_Name = '", sTableName.Replace("'", "''"), "'"));
        // A table that is not listed is reported together with the database path read from offset
        // 4.
        if (rows != null && rows.Length != 0)
          exists = true;
        else
          Module1.GcRootString_Assign((GcRootString*) e, string.Concat("Table '", sTableName, "' in ", Module1.GcRootString_ToString((GcRootString*) ((IntPtr) e + 4)), " doesn't exist."));
        conn.Close();
        conn.Dispose();
      }
      catch (Exception ex)
      {
        string message = ex.Message;
        IntPtr errorSlot = new IntPtr(*(int*) e);
        GCHandle errorHandle = (GCHandle) errorSlot;
        errorHandle.Target = message;
        IDisposable disposable = ex as IDisposable;
        disposable?.Dispose();
        if (conn != null && conn.State == ConnectionState.Open)
        {
          conn.Close();
          conn.Dispose();
        }
      }
    }
    else
    {
      string message = "CSQLiteDataProvider::IsTableExists - Table name empty.";
      IntPtr errorSlot = new IntPtr(*(int*) e);
      GCHandle errorHandle = (GCHandle) errorSlot;
      errorHandle.Target = message;
    }
    return exists;
  }

  /// <summary>
  /// Runs sql on a fresh connection and loads every row into a DataTable before the reader and
  /// connection close, so the result stays usable afterwards.
  /// </summary>
  internal static unsafe DataTable ExecuteQueryTable(CSQLiteDataProvider* e, string sql)
  {
    SQLiteConnection conn = null;
    SQLiteCommand command = null;
    SQLiteDataReader reader = null;
    DataTable dataTable = new DataTable();
    try
    {
      conn = new SQLiteConnection(Module1.GcRootString_ToString((GcRootString*) ((IntPtr) e + 8)));
      conn.Open();
      command = new SQLiteCommand(conn);
      command.CommandText = sql;
      reader = command.ExecuteReader();
      dataTable.Load(reader);
      reader.Close();
      conn.Close();
      conn.Dispose();
      command.Dispose();
    }
    catch (Exception ex)
    {
      string message = ex.Message;
      IDisposable disposable = ex as IDisposable;
      disposable?.Dispose();
      if (reader != null && !reader.IsClosed)
        reader.Close();
      if (conn != null && conn.State == ConnectionState.Open)
      {
        conn.Close();
        conn.Dispose();
      }
      if (command != null)
        command.Dispose();
      // Unlike TestConnection and TableExists, this method writes nothing to the error slot. It
      // releases its resources and throws a new Exception carrying only the original message,
      // which drops the original type and stack.
      throw new Exception(message);
    }
    return dataTable;
  }

  /// <summary>
  /// Returns the affected-row count from SQLiteCommand.ExecuteNonQuery; errors are rethrown the
  /// same way as in ExecuteQueryTable.
  /// </summary>
  internal static unsafe int ExecuteNonQuery(CSQLiteDataProvider* e, string sql)
  {
    SQLiteConnection conn = null;
    SQLiteCommand command = null;
    int rowsChanged;
    try
    {
      conn = new SQLiteConnection(Module1.GcRootString_ToString((GcRootString*) ((IntPtr) e + 8)));
      conn.Open();
      command = new SQLiteCommand(conn);
      command.CommandText = sql;
      rowsChanged = command.ExecuteNonQuery();
      conn.Close();
      conn.Dispose();
      command.Dispose();
    }
    catch (Exception ex)
    {
      string message = ex.Message;
      IDisposable disposable = ex as IDisposable;
      disposable?.Dispose();
      if (conn != null && conn.State == ConnectionState.Open)
      {
        conn.Close();
        conn.Dispose();
      }
      if (command != null)
        command.Dispose();
      throw new Exception(message);
    }
    return rowsChanged;
  }
}
