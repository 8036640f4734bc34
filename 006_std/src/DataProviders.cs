using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module1
{
    /// <summary>
    /// Sets the Value column of the Admin row whose Key matches sKey, and does nothing when the
    /// Admin table or the database file is missing.
    /// </summary>
    internal static void UpdateAdminValue(CAdminDataProvider* e, string sKey, string sValue)
    {
        var fResult = true;
        if (AdminDatabaseExists(e) == fResult)
        {
            Dictionary<string, string> dictionary = new();
            dictionary.Add("Value", sValue);
            var sCondition = "'";
            // Single quotes make a string literal, never a column, and quoting doubles any embedded
            // quote, so sKey a'b becomes 'a''b'. A null sKey yields '' and matches Key = ''.
            UpdateRecords((CSQLiteDataProvider*)e, "Admin", dictionary, $"Key = {sCondition + sKey?.Replace("'", "''") + sCondition}");
            (dictionary as IDisposable)?.Dispose();
        }
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasXbtTable(CCruiseReportProvider* e)
    {
        var fResult = true;
        var fResult2 = false;
        // The slot at offset 4 holds a GCHandle to the database path string, and offset 8 holds
        // the connection string.
        var handle = new IntPtr(*(int*)((nint)e + 4));
        var gCHandle = (GCHandle)handle;
        // A missing file returns false without opening a connection, because opening one could
        // create an empty database at that path.
        if (File.Exists((string)gCHandle.Target) == fResult)
        {
            fResult2 = TableExists((CSQLiteDataProvider*)e, "XBT");
        }
        return fResult2;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasSetupTable(CCruiseReportProvider* e)
    {
        var fResult = true;
        var fResult2 = false;
        var handle = new IntPtr(*(int*)((nint)e + 4));
        var gCHandle = (GCHandle)handle;
        if (File.Exists((string)gCHandle.Target) == fResult)
        {
            fResult2 = TableExists((CSQLiteDataProvider*)e, "Setup");
        }
        return fResult2;
    }
    /// <summary>
    /// Returns null when the file or the Setup table is missing. Otherwise it returns every Setup
    /// row, not only Id 1.
    /// </summary>
    internal static DataTable GetRiderInfo(CCruiseReportProvider* e)
    {
        var fResult = true;
        DataTable dataTable = null;
        var handle = new IntPtr(*(int*)((nint)e + 4));
        var gCHandle = (GCHandle)handle;
        if (File.Exists((string)gCHandle.Target) == fResult && (TableExists((CSQLiteDataProvider*)e, "Setup")) == fResult)
        {
            // Each column gets an alias so the DataTable column names stay fixed whatever the
            // stored case.
            dataTable = ExecuteQuery((CSQLiteDataProvider*)e, "SELECT RiderName \"RiderName\", RiderPhone \"RiderPhone\", RiderEmail \"RiderEmail\", DeployedXbts \"DeployedXbts\", NumberOfLaunches \"NumberOfLaunches\" FROM Setup;");
        }
        return dataTable;
    }
    /// <summary>
    /// Writes the observer details and both counts into the row with Id 1. It only updates, so the
    /// row must already exist.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SaveRiderInfo(CCruiseReportProvider* e, string sRiderName, string sRiderPhone, string sRiderEmail, int iDeployedXbts, int iNumberOfLaunches)
    {
        var fResult = true;
        var fResult2 = false;
        if (HasSetupTable(e) == fResult)
        {
            Dictionary<string, string> dictionary = new();
            // Setting Id to 1 inside the row selected by Id = 1 leaves the key unchanged.
            dictionary.Add("Id", "1");
            dictionary.Add("RiderName", sRiderName);
            dictionary.Add("RiderPhone", sRiderPhone);
            dictionary.Add("RiderEmail", sRiderEmail);
            var num = iDeployedXbts;
            dictionary.Add("DeployedXbts", num.ToString());
            var num2 = iNumberOfLaunches;
            dictionary.Add("NumberOfLaunches", num2.ToString());
            fResult2 = UpdateRecords((CSQLiteDataProvider*)e, "Setup", dictionary, "Id = 1");
            (dictionary as IDisposable)?.Dispose();
        }
        return fResult2;
    }
    /// <summary>
    /// Updates only the two counters and leaves the observer's contact details as they are.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SaveLaunchStats(CCruiseReportProvider* e, int iDeployedXbts, int iNumberOfLaunches)
    {
        var fResult = true;
        var fResult2 = false;
        if (HasSetupTable(e) == fResult)
        {
            Dictionary<string, string> dictionary = new();
            var num = iDeployedXbts;
            dictionary.Add("DeployedXbts", num.ToString());
            var num2 = iNumberOfLaunches;
            dictionary.Add("NumberOfLaunches", num2.ToString());
            fResult2 = UpdateRecords((CSQLiteDataProvider*)e, "Setup", dictionary, "Id = 1");
            (dictionary as IDisposable)?.Dispose();
        }
        return fResult2;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasCmsCommandErrorTable(CIridiumSmsServiceDataProvider* e)
    {
        var fResult = true;
        var fResult2 = false;
        var handle = new IntPtr(*(int*)((nint)e + 4));
        var gCHandle = (GCHandle)handle;
        if (File.Exists((string)gCHandle.Target) == fResult)
        {
            fResult2 = TableExists((CSQLiteDataProvider*)e, "CmsCommandErrorMessages");
        }
        return fResult2;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasIridiumSmsHandlerTable(CIridiumSmsServiceDataProvider* e)
    {
        var fResult = true;
        var fResult2 = false;
        var handle = new IntPtr(*(int*)((nint)e + 4));
        var gCHandle = (GCHandle)handle;
        if (File.Exists((string)gCHandle.Target) == fResult)
        {
            fResult2 = TableExists((CSQLiteDataProvider*)e, "IridiumSmsHandler");
        }
        return fResult2;
    }
    /// <summary>
    /// The path must be set before any connection is opened, because the connection string at
    /// offset 8 is derived from it. For example, C:\x.db gives Data Source=C:\x.db.
    /// </summary>
    internal static void SetDatabasePath(CSQLiteDataProvider* e, string sDataBasePath)
    {
        var handle = new IntPtr(*(int*)((nint)e + 4));
        var gCHandle = (GCHandle)handle;
        gCHandle.Target = sDataBasePath;
        // The path is read back through the handle rather than from sDataBasePath, so the stored
        // copy is the one used.
        var handle2 = new IntPtr(*(int*)((nint)e + 4));
        var gCHandle2 = (GCHandle)handle2;
        var text = (string)gCHandle2.Target;
        var text2 = "Data Source=" + text;
        var handle3 = new IntPtr(*(int*)((nint)e + 8));
        var gCHandle3 = (GCHandle)handle3;
        gCHandle3.Target = text2;
    }
    /// <summary>
    /// Opens and closes a connection only to prove the connection string works. On failure the
    /// exception message is stored in the slot at offset 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TestConnection(CSQLiteDataProvider* e)
    {
        SQLiteConnection sQLiteConnection = null;
        var fResult = true;
        var handle = new IntPtr(*(int*)e);
        var gCHandle = (GCHandle)handle;
        _ = gCHandle.Target;
        try
        {
            sQLiteConnection = new(GetBufferText((ConnectionStringBuffer*)((nint)e + 8)));
            sQLiteConnection.Open();
            sQLiteConnection.Close();
            ((IDisposable)(object)sQLiteConnection)?.Dispose();
        }
        catch (Exception ex)
        {
            // Any failure, including a bad path or a locked file, is reported as false, and the
            // message goes to the error slot.
            fResult = false;
            var text = ex.Message;
            var handle2 = new IntPtr(*(int*)e);
            var gCHandle2 = (GCHandle)handle2;
            gCHandle2.Target = text;
            (ex as IDisposable)?.Dispose();
            // Opening can fail after the connection object is built, so it is closed and disposed
            // here whether or not it reached the Open state.
            if (sQLiteConnection != null)
            {
                sQLiteConnection.Close();
                ((IDisposable)(object)sQLiteConnection).Dispose();
            }
        }
        return fResult;
    }
    /// <summary>
    /// Returns false for an empty name, a missing table or any error. Each case leaves a message in
    /// the slot at offset 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TableExists(CSQLiteDataProvider* e, string sTableName)
    {
        SQLiteConnection sQLiteConnection = null;
        var fResult = false;
        var handle = new IntPtr(*(int*)e);
        var gCHandle = (GCHandle)handle;
        _ = gCHandle.Target;
        if (sTableName.Length != 0)
        {
            try
            {
                sQLiteConnection = new(GetBufferText((ConnectionStringBuffer*)((nint)e + 8)));
                sQLiteConnection.Open();
                // Table_Name is matched through DataTable.Select, so a quote in sTableName changes
                // the filter expression.
                if (sQLiteConnection.GetSchema("Tables").Select("Table_Name = '" + sTableName + "'").Length != 0)
                {
                    fResult = true;
                }
                else
                {
                    // A missing table is not an exception. The message includes the path from
                    // offset 4 to show which file was checked.
                    SetBufferText((ConnectionStringBuffer*)e, "Table '" + sTableName + "' in " + GetBufferText((ConnectionStringBuffer*)((nint)e + 4)) + " doesn't exist.");
                }
                sQLiteConnection.Close();
                ((IDisposable)(object)sQLiteConnection)?.Dispose();
            }
            catch (Exception ex)
            {
                var text = ex.Message;
                var handle2 = new IntPtr(*(int*)e);
                var gCHandle2 = (GCHandle)handle2;
                gCHandle2.Target = text;
                (ex as IDisposable)?.Dispose();
                if (sQLiteConnection != null)
                {
                    sQLiteConnection.Close();
                    ((IDisposable)(object)sQLiteConnection).Dispose();
                }
            }
        }
        else
        {
            var text2 = "CSQLiteDataProvider::IsTableExists - Table name empty.";
            var handle3 = new IntPtr(*(int*)e);
            var gCHandle3 = (GCHandle)handle3;
            gCHandle3.Target = text2;
        }
        return fResult;
    }
    /// <summary>
    /// Builds one UPDATE from the column to value pairs. Values are quoted with single quotes,
    /// while the table name and condition are inserted as given.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool UpdateRecords(CSQLiteDataProvider* e, string tableName, Dictionary<string, string> data, string condition)
    {
        string text = null;
        var fResult = true;
        // With an empty dictionary, text stays null and the statement becomes "set  where", which
        // fails and returns false.
        if (data.Count >= 1)
        {
            var enumerator = data.GetEnumerator();
            if (enumerator.MoveNext())
            {
                do
                {
                    var current = enumerator.Current;
                    // Doubling single quotes keeps a value like O'Neil as one literal. The
                    // trailing comma on each pair is removed after the loop.
                    text += $" {current.Key}" + " = " + "'" + current.Value.Replace("'", "''") + "',";
                }
                while (enumerator.MoveNext());
            }
            // Removes the final comma: " a = '1', b = '2'," becomes " a = '1', b = '2'".
            text = text.Substring(0, text.Length - 1);
        }
        try
        {
            ExecuteNonQuery(e, $"update {tableName} set {text} where {condition};");
        }
        catch (Exception ex)
        {
            var text2 = ex.Message;
            var handle = new IntPtr(*(int*)e);
            var gCHandle = (GCHandle)handle;
            gCHandle.Target = text2;
            (ex as IDisposable)?.Dispose();
            fResult = false;
        }
        return fResult;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ClearTable(CSQLiteDataProvider* e, string table)
    {
        var fResult = true;
        try
        {
            // Deletes every row but keeps the table and its schema.
            ExecuteNonQuery(e, $"delete from {table};");
        }
        catch (Exception ex)
        {
            var text = ex.Message;
            var handle = new IntPtr(*(int*)e);
            var gCHandle = (GCHandle)handle;
            gCHandle.Target = text;
            (ex as IDisposable)?.Dispose();
            fResult = false;
        }
        return fResult;
    }
}
