/*
 * Holds the shared core of the SQLite providers. Each object starts with three GCHandle slots:
 * error text at offset 0, database path at 4 and connection string at 8. The methods read and
 * write these slots through GcRootString_ToString and GcRootString_Assign. SetDataBasePath must
 * run before any method that connects, because it fills both the path and the connection string
 * derived from it. The connection methods catch failures, write the message to the error slot and
 * return false. QuoteSqlText builds the literals that the derived providers splice into WHERE
 * clauses.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;

    /// <summary>
    /// 
    /// class CSQLiteDataProvider
    /// 
    /// Purpose : Base class giving access to a SQLite data base.
    /// 
    /// </summary>

    unsafe partial class Module1
    {
        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: gcroot<String^>::operator=(String^ sValue)
        //
        //  Description: Set the string held by the given managed handle.
        //
        /////////////////////////////////////////////////////////////////////////////
        [DebuggerStepThrough]
        internal static unsafe GcRootString* GcRootString_Assign(GcRootString* _this, string sValue)
        {
            // The slot holds the handle as a 32-bit int. Only the handle's target is replaced, so
            // the slot value stays the same, and the slot must already hold an allocated handle.
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)_this));
            handle.Target = sValue;
            return _this;
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: QuoteSqlText(string sValue)
        //
        //  Description: Return the given value as a quoted SQL string literal.
        //
        /////////////////////////////////////////////////////////////////////////////
        private static string QuoteSqlText(string sValue)
        {
            // Doubling each single quote keeps the value inside one literal: it's becomes 'it''s'.
            // A null value gives ''.
            return "'" + (sValue ?? string.Empty).Replace("'", "''") + "'";
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CSQLiteDataProvider::IsDataBaseExists()
        //
        //  Description: Check if the data base file does exist.
        //
        /////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CSQLiteDataProvider_IsDataBaseExists(CSQLiteDataProvider* _this)
        {
            // Only tests whether the path names an existing file. The file is not opened.
            return File.Exists(GcRootString_ToString((GcRootString*)((byte*)_this + 4)));
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CSQLiteDataProvider::SetDataBasePath(string sDataBasePath)
        //
        //  Description: Set the data base path and the matching connection string.
        //
        /////////////////////////////////////////////////////////////////////////////
        internal static unsafe void CSQLiteDataProvider_SetDataBasePath(CSQLiteDataProvider* _this, string sDataBasePath)
        {
            // The path is stored first and read back, so the connection string matches it exactly:
            // cruise.db gives Data Source=cruise.db.
            GcRootString_Assign((GcRootString*)((byte*)_this + 4), sDataBasePath);
            string sConnectionString = string.Concat("Data Source=", GcRootString_ToString((GcRootString*)((byte*)_this + 4)));
            GcRootString_Assign((GcRootString*)((byte*)_this + 8), sConnectionString);
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CSQLiteDataProvider::TestConnection()
        //
        //  Description: Check that a connection to the data base can be opened.
        //
        /////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CSQLiteDataProvider_TestConnection(CSQLiteDataProvider* _this)
        {
            SQLiteConnection sqlConnection = null;
            bool bResult = true;
            try
            {
                // The method returns true only if Open succeeds. The connection is closed right
                // away.
                sqlConnection = new SQLiteConnection(GcRootString_ToString((GcRootString*)((byte*)_this + 8)));
                sqlConnection.Open();
                sqlConnection.Close();
                sqlConnection.Dispose();
            }
            catch (Exception ex)
            {
                bResult = false;
                GcRootString_Assign((GcRootString*)_this, ex.Message);
                // Cleanup here runs only when the failure came after Open succeeded.
                if (sqlConnection != null && sqlConnection.State == ConnectionState.Open)
                {
                    sqlConnection.Close();
                    sqlConnection.Dispose();
                }
            }
            return bResult;
        }

        // !Function ////////////////////////////////////////////////////////////////////
        //
        //  Name: CSQLiteDataProvider::IsTableExists(string sTableName)
        //
        //  Description: Check if the given table does exist within the current data base.
        //
        /////////////////////////////////////////////////////////////////////////////
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool CSQLiteDataProvider_IsTableExists(CSQLiteDataProvider* _this, string sTableName)
        {
            bool bExists = false;
            // An empty name is rejected before any connection is made, and gets its own error
            // text.
            if (sTableName.Length != 0)
            {
                SQLiteConnection sqlConnection = null;
                try
                {
                    sqlConnection = new SQLiteConnection(GcRootString_ToString((GcRootString*)((byte*)_this + 8)));
                    sqlConnection.Open();
                    // GetSchema("Tables") returns one row per table, and DataTable.Select filters
                    // those rows with an expression that puts the name between single quotes.
                    if (sqlConnection.GetSchema("Tables").Select("Table_Name = '" + sTableName + "'").Length > 0)
                    {
                        bExists = true;
                    }
                    else
                    {
                        // A missing table is not an exception. The method returns false and leaves
                        // a message naming the table and the path in the error slot.
                        GcRootString_Assign((GcRootString*)_this,
                            "Table '" + sTableName + "' in " + GcRootString_ToString((GcRootString*)((byte*)_this + 4)) + " doesn't exist.");
                    }
                    sqlConnection.Close();
                    sqlConnection.Dispose();
                }
                catch (Exception ex)
                {
                    // The exception message replaces any earlier error text.
                    GcRootString_Assign((GcRootString*)_this, ex.Message);
                    if (sqlConnection != null && sqlConnection.State == ConnectionState.Open)
                    {
                        sqlConnection.Close();
                        sqlConnection.Dispose();
                    }
                }
            }
            else
            {
                GcRootString_Assign((GcRootString*)_this, "CSQLiteDataProvider::IsTableExists - Table name empty.");
            }
            return bExists;
        }
    }
