/*
 * Database helpers that work on raw provider structs, each wrapping a SQLite file. The derived
 * providers are cast to CSQLiteDataProvider* and read the same offsets. Offset 0 holds the error
 * text, offset 4 the database path and offset 8 the connection string, each held through a
 * GCHandle. SetDatabasePath must fill offsets 4 and 8 before any connection is opened. Failures
 * are not thrown to the caller: the exception message is stored at offset 0 and the method returns
 * false or null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Nothing is written unless AdminDatabaseExists reports the database. Otherwise it sets the
    /// Value column of each Admin row whose Key equals sKey.
    /// </summary>
    internal static void UpdateAdminValue(CAdminDataProvider* provider, string sKey, string sValue)
    {
        if (AdminDatabaseExists(provider))
        {
            Dictionary<string, string> dictionary = new();
            dictionary.Add("Value", sValue);
            // Single quotes make a string literal, never a column, and quoting doubles any embedded
            // quote, so sKey a'b becomes 'a''b'. A null sKey yields '' and matches Key = ''.
            UpdateRecords((CSQLiteDataProvider*)provider, "Admin", dictionary, $"Key = '{sKey?.Replace("'", "''")}'");
        }
    }
    /// <summary>
    /// File.Exists returns false for a null, empty or missing path, so the database is opened only
    /// when the file is there.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasXbtTable(CCruiseReportProvider* provider)
    {
        var exists = false;
        // The int at offset 4 is a GCHandle value whose target is the database path string.
        var pathHandle = (GCHandle)new IntPtr(*(int*)((nint)provider + 4));
        if (File.Exists((string)pathHandle.Target))
        {
            exists = TableExists((CSQLiteDataProvider*)provider, "XBT");
        }
        return exists;
    }
    /// <summary>
    /// SaveRiderInfo and SaveLaunchStats use this check as a guard before writing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasSetupTable(CCruiseReportProvider* provider)
    {
        var exists = false;
        var pathHandle = (GCHandle)new IntPtr(*(int*)((nint)provider + 4));
        if (File.Exists((string)pathHandle.Target))
        {
            exists = TableExists((CSQLiteDataProvider*)provider, "Setup");
        }
        return exists;
    }
    /// <summary>
    /// Returns null when the file or the Setup table is missing. Each column is aliased to its own
    /// name, so callers can rely on these exact column names.
    /// </summary>
    internal static DataTable GetRiderInfo(CCruiseReportProvider* provider)
    {
        DataTable dataTable = null;
        var pathHandle = (GCHandle)new IntPtr(*(int*)((nint)provider + 4));
        if (File.Exists((string)pathHandle.Target) && TableExists((CSQLiteDataProvider*)provider, "Setup"))
        {
            dataTable = ExecuteQuery((CSQLiteDataProvider*)provider, "SELECT RiderName \"RiderName\", RiderPhone \"RiderPhone\", RiderEmail \"RiderEmail\", DeployedXbts \"DeployedXbts\", NumberOfLaunches \"NumberOfLaunches\" FROM Setup;");
        }
        return dataTable;
    }
    /// <summary>
    /// Returns false without writing when Setup is absent. It only updates the row with Id 1. The
    /// counts are turned into text and quoted like every other value, so 12 becomes '12'.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SaveRiderInfo(CCruiseReportProvider* provider, string sRiderName, string sRiderPhone, string sRiderEmail, int iDeployedXbts, int iNumberOfLaunches)
    {
        var saved = false;
        if (HasSetupTable(provider))
        {
            Dictionary<string, string> dictionary = new();
            // Id is set to 1, the same value as the condition, so the matched row keeps its key.
            dictionary.Add("Id", "1");
            dictionary.Add("RiderName", sRiderName);
            dictionary.Add("RiderPhone", sRiderPhone);
            dictionary.Add("RiderEmail", sRiderEmail);
            dictionary.Add("DeployedXbts", iDeployedXbts.ToString());
            dictionary.Add("NumberOfLaunches", iNumberOfLaunches.ToString());
            saved = UpdateRecords((CSQLiteDataProvider*)provider, "Setup", dictionary, "Id = 1");
        }
        return saved;
    }
    /// <summary>
    /// Only the two counters are changed, so the rider's name, phone and email stay as they are.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SaveLaunchStats(CCruiseReportProvider* provider, int iDeployedXbts, int iNumberOfLaunches)
    {
        var saved = false;
        if (HasSetupTable(provider))
        {
            Dictionary<string, string> dictionary = new();
            dictionary.Add("DeployedXbts", iDeployedXbts.ToString());
            dictionary.Add("NumberOfLaunches", iNumberOfLaunches.ToString());
            saved = UpdateRecords((CSQLiteDataProvider*)provider, "Setup", dictionary, "Id = 1");
        }
        return saved;
    }
    /// <summary>
    /// Same check as the Setup one, but for the Iridium SMS provider's command error table.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasCmsCommandErrorTable(CIridiumSmsServiceDataProvider* provider)
    {
        var exists = false;
        var pathHandle = (GCHandle)new IntPtr(*(int*)((nint)provider + 4));
        if (File.Exists((string)pathHandle.Target))
        {
            exists = TableExists((CSQLiteDataProvider*)provider, "CmsCommandErrorMessages");
        }
        return exists;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasIridiumSmsHandlerTable(CIridiumSmsServiceDataProvider* provider)
    {
        var exists = false;
        var pathHandle = (GCHandle)new IntPtr(*(int*)((nint)provider + 4));
        if (File.Exists((string)pathHandle.Target))
        {
            exists = TableExists((CSQLiteDataProvider*)provider, "IridiumSmsHandler");
        }
        return exists;
    }
    /// <summary>
    /// This writes through the handles already stored at offsets 4 and 8, so both must have been
    /// allocated. It does not create them. A path of cruise.db yields the connection string Data
    /// Source=cruise.db.
    /// </summary>
    internal static void SetDatabasePath(CSQLiteDataProvider* provider, string sDataBasePath)
    {
        var pathHandle = (GCHandle)new IntPtr(*(int*)((nint)provider + 4));
        pathHandle.Target = sDataBasePath;
        var connectionStringHandle = (GCHandle)new IntPtr(*(int*)((nint)provider + 8));
        connectionStringHandle.Target = "Data Source=" + (string)pathHandle.Target;
    }
    /// <summary>
    /// Opens and closes a connection built from the string at offset 8. It returns true only if
    /// Open succeeds, and on failure the exception message is stored at offset 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TestConnection(CSQLiteDataProvider* provider)
    {
        SQLiteConnection connection = null;
        var connected = true;
        var errorHandle = (GCHandle)new IntPtr(*(int*)provider);
        _ = errorHandle.Target;
        try
        {
            connection = new(GetBufferText((GcRootString*)((nint)provider + 8)));
            connection.Open();
            connection.Close();
            connection.Dispose();
        }
        catch (Exception ex)
        {
            connected = false;
            SetBufferText((GcRootString*)provider, ex.Message);
            // Opening can fail after the connection object is built, so it is closed and disposed
            // here whether or not it reached the Open state.
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
            }
        }
        return connected;
    }
    /// <summary>
    /// An empty name returns false at once with a fixed message. A missing table also returns
    /// false, with a message that names the table and the path from offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TableExists(CSQLiteDataProvider* provider, string sTableName)
    {
        SQLiteConnection connection = null;
        var exists = false;
        var errorHandle = (GCHandle)new IntPtr(*(int*)provider);
        _ = errorHandle.Target;
        if (sTableName.Length != 0)
        {
            try
            {
                connection = new(GetBufferText((GcRootString*)((nint)provider + 8)));
                connection.Open();
                // GetSchema("Tables") returns one row per table, and Select filters those rows by
                // name. Any match counts as found.
                if (connection.GetSchema("Tables").Select("Table_Name = '" + sTableName + "'").Length != 0)
                {
                    exists = true;
                }
                else
                {
                    SetBufferText((GcRootString*)provider, "Table '" + sTableName + "' in " + GetBufferText((GcRootString*)((nint)provider + 4)) + " doesn't exist.");
                }
                connection.Close();
                connection.Dispose();
            }
            catch (Exception ex)
            {
                SetBufferText((GcRootString*)provider, ex.Message);
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                }
            }
        }
        else
        {
            SetBufferText((GcRootString*)provider, "CSQLiteDataProvider::IsTableExists - Table name empty.");
        }
        return exists;
    }
    /// <summary>
    /// Each pair becomes " Key = 'Value',", with quotes in the value doubled. The table name, keys
    /// and condition are inserted as given. For example, {Value: x} with condition Key = 'k'
    /// yields: update Admin set  Value = 'x' where Key = 'k';
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool UpdateRecords(CSQLiteDataProvider* provider, string tableName, Dictionary<string, string> data, string condition)
    {
        string text = null;
        var updated = true;
        if (data.Count >= 1)
        {
            var enumerator = data.GetEnumerator();
            if (enumerator.MoveNext())
            {
                do
                {
                    var current = enumerator.Current;
                    text += $" {current.Key}" + " = " + "'" + current.Value.Replace("'", "''") + "',";
                }
                while (enumerator.MoveNext());
            }
            // Removes the trailing comma left by the last pair.
            text = text.Substring(0, text.Length - 1);
        }
        try
        {
            // An exception from the statement is caught here, its message is stored at offset 0,
            // and the method returns false.
            ExecuteNonQuery(provider, $"update {tableName} set {text} where {condition};");
        }
        catch (Exception ex)
        {
            SetBufferText((GcRootString*)provider, ex.Message);
            updated = false;
        }
        return updated;
    }
    /// <summary>
    /// Deletes every row but keeps the table. On failure it stores the exception message at offset
    /// 0 and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ClearTable(CSQLiteDataProvider* provider, string table)
    {
        var cleared = true;
        try
        {
            ExecuteNonQuery(provider, $"delete from {table};");
        }
        catch (Exception ex)
        {
            SetBufferText((GcRootString*)provider, ex.Message);
            cleared = false;
        }
        return cleared;
    }
}
