using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Runtime.InteropServices;

/// <summary>
/// The SQLite provider base's members that the part calls and no file holds, in the shape of 001's
/// copy: three gcroot strings at 0 (last error), 4 (database path) and 8 (connection string).
/// </summary>
internal unsafe partial class Module1
{
    internal static CSQLiteDataProvider* CSQLiteDataProvider_CSQLiteDataProvider(CSQLiteDataProvider* _this)
    {
        for (int offset = 0; offset <= 8; offset += 4)
            GcRootString_GcRootString((GcRootString*)((byte*)_this + offset));
        return _this;
    }

    internal static void CSQLiteDataProvider_Destroy(CSQLiteDataProvider* _this)
    {
        for (int offset = 0; offset <= 8; offset += 4)
            GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)_this + offset))).Free();
    }

    /// <summary>gcroot&lt;String^&gt;: the string its handle holds.</summary>
    internal static string GcRootString_ToString(GcRootString* _this)
    {
        return (string)GCHandle.FromIntPtr(new IntPtr(*(int*)_this)).Target;
    }

    /// <summary>
    /// Runs one statement whose values go in as parameters; on failure the message goes to the
    /// error text and false is returned.
    /// </summary>
    private static bool ExecuteWithParameters(CSQLiteDataProvider* _this, string sql, Dictionary<string, string> data)
    {
        try
        {
            using (SQLiteConnection connection = new SQLiteConnection(GcRootString_ToString((GcRootString*)((byte*)_this + 8))))
            using (SQLiteCommand command = new SQLiteCommand(connection))
            {
                connection.Open();
                foreach (KeyValuePair<string, string> pair in data)
                    command.Parameters.AddWithValue("@p" + command.Parameters.Count, pair.Value);
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
            return true;
        }
        catch (Exception ex)
        {
            GcRootString_Assign((GcRootString*)_this, ex.Message);
            return false;
        }
    }

    /// <summary>Sets the dictionary's columns to its values on the rows that sWhere selects.</summary>
    internal static bool CSQLiteDataProvider_Update(CSQLiteDataProvider* _this, string sTableName, Dictionary<string, string> data, string sWhere)
    {
        List<string> sets = new List<string>();
        foreach (string column in data.Keys)
            sets.Add(column + " = @p" + sets.Count);
        return ExecuteWithParameters(_this, "UPDATE " + sTableName + " SET " + string.Join(", ", sets) + " WHERE " + sWhere + ";", data);
    }

    /// <summary>Inserts one record whose columns and values are the dictionary's keys and values.</summary>
    internal static bool CSQLiteDataProvider_Insert(CSQLiteDataProvider* _this, string sTableName, Dictionary<string, string> data)
    {
        List<string> names = new List<string>();
        foreach (string column in data.Keys)
            names.Add("@p" + names.Count);
        return ExecuteWithParameters(_this, "INSERT INTO " + sTableName + " (" + string.Join(", ", data.Keys) + ") VALUES (" + string.Join(", ", names) + ");", data);
    }

    /// <summary>The number of records in a table; on failure the message goes to the error text and 0 is returned.</summary>
    internal static int CSQLiteDataProvider_GetNumberOfRecords(CSQLiteDataProvider* _this, string sTableName)
    {
        try
        {
            return Convert.ToInt32(CSQLiteDataProvider_ExecuteQuery(_this, "SELECT COUNT(*) FROM " + sTableName + ";").Rows[0][0]);
        }
        catch (Exception ex)
        {
            GcRootString_Assign((GcRootString*)_this, ex.Message);
            return 0;
        }
    }

    /// <summary>
    /// Whether the table is in the database; a missing database file is reported, not created.
    /// </summary>
    internal static bool CSQLiteDataProvider_CheckTable(CSQLiteDataProvider* _this, string sTableName)
    {
        try
        {
            using (SQLiteConnection connection = new SQLiteConnection(GcRootString_ToString((GcRootString*)((byte*)_this + 8)) + ";FailIfMissing=True"))
            using (SQLiteCommand command = new SQLiteCommand("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @name;", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@name", sTableName);
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }
        catch (Exception ex)
        {
            GcRootString_Assign((GcRootString*)_this, ex.Message);
            return false;
        }
    }
}
