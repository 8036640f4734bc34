/*
 * Provides SQLite-backed queries for a cruise report store, along with low-level helpers that
 * manage native ATL regular-expression objects and growable arrays through raw pointer offsets.
 * The report methods build SQL text, quote values through QuoteSqlValue, and pass the text to
 * ExecuteQuery or UpdateRows on the same provider. Each database call opens its own connection
 * from the connection-string handle that SetConnectionString fills, so that method must run before
 * any query. Provider state lives in GCHandle-wrapped strings held in 32-bit slots: slot 0 holds
 * the last error message, slot 1 the database path and slot 2 the connection string. The array
 * helpers keep a data pointer, size, capacity and grow-by value in four consecutive 32-bit slots,
 * and SetSize relies on Grow to enlarge the capacity.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text.RegularExpressions;

internal unsafe partial class Module1
{
    internal static unsafe DataTable GetLaunchesInRange(CCruiseReportProvider* clsProvider, String sBegin, String sEnd)
    {
        // Each column is aliased to its own name, so the DataTable columns carry exactly these
        // names whatever casing the schema uses.
        String sFields = "Id \"Id\", LaunchNo \"LaunchNo\", ProbeType \"ProbeType\", TotalWaterDepth \"TotalWaterDepth\", Date \"Date\", Time \"Time\", ";
        sFields += "Latitude \"Latitude\", Longitude \"Longitude\", LaunchMethod \"LaunchMethod\", ";
        sFields += "ALNo \"ALNo\", TubeNo \"TubeNo\", FileName \"FileName\", SEASId \"SEASId\", Note \"Note\", TimeStamp \"TimeStamp\"";

        String sQuery = "SELECT " + sFields;
        sQuery += " FROM XBT WHERE Id BETWEEN ";
        // Both bounds are inclusive and quoted as text, so a value such as O'Brien becomes
        // 'O''Brien' and cannot close the literal early.
        sQuery += String.Format("{0} AND {1}", QuoteSqlValue(sBegin), QuoteSqlValue(sEnd));
        sQuery += ";";
        // Errors are not caught here; ExecuteQuery rethrows them to the caller.
        return ExecuteQuery((CSQLiteDataProvider*)clsProvider, sQuery);
    }

    internal static unsafe DataTable GetNotedLaunches(CCruiseReportProvider* clsProvider)
    {
        String sFields = "LaunchNo \"LaunchNo\", Date \"Date\", Time \"Time\", ";
        sFields += "Latitude \"Latitude\", Longitude \"Longitude\", ";
        sFields += "Note \"Note\"";

        String sQuery = "SELECT " + sFields;
        // Only launches whose Note differs from the empty value are returned, with the columns
        // needed for a notes listing.
        sQuery += " FROM XBT WHERE Note != \"\"";

        return ExecuteQuery((CSQLiteDataProvider*)clsProvider, sQuery);
    }

    internal static unsafe int GetLatestLaunchNo(CCruiseReportProvider* clsProvider)
    {
        bool blIsFound = true;
        int nLaunchNo = 0;

        // The record count is used as the Id of the last launch, so this lookup assumes Ids run
        // from 1 upward with no gaps.
        int nLastRecord = GetRecordCount((CSQLiteDataProvider*)clsProvider, "XBT");
        if (HasXbtTable(clsProvider) == blIsFound)
        {
            String sQuery = "SELECT LaunchNo \"LaunchNo\" FROM XBT WHERE Id = " + nLastRecord.ToString();

            DataTable dt = ExecuteQuery((CSQLiteDataProvider*)clsProvider, sQuery);
            // At most one row is expected; if several came back, the last row's LaunchNo would
            // win. An empty result leaves the result at 0.
            foreach (DataRow dr in dt.Rows)
                nLaunchNo = Convert.ToInt32(dr["LaunchNo"].ToString());
        }
        // Returns 0 when the XBT table is absent or no row has the computed Id.
        return nLaunchNo;
    }

    internal static unsafe bool UpdateLaunchNote(CCruiseReportProvider* clsProvider, String sLaunchNo, String sNote)
    {
        bool blIsFound = true;
        bool bStatus = false;

        // When the XBT table is missing no update is attempted, and false is returned.
        if (HasXbtTable(clsProvider) == blIsFound)
        {
            // sql update statement
            Dictionary<String, String> dctWhat = new Dictionary<String, String>();
            // The dictionary maps a column name to its new value; only Note is changed.
            dctWhat.Add("Note", sNote);
            // Every row with a matching LaunchNo is updated, not just the first one.
            String sWhere = String.Format("LaunchNo = {0}", QuoteSqlValue(sLaunchNo));

            // call update
            bStatus = UpdateRows((CSQLiteDataProvider*)clsProvider, "XBT", dctWhat, sWhere);
        }

        return bStatus;
    }

    internal static unsafe bool HasNotesTable(CCruiseReportProvider* clsProvider)
    {
        bool blIsFound = true;
        bool bStatus = false;
        // Slot 1 of the provider holds a GCHandle to the database path string; the handle value is
        // read as a 32-bit int.
        IntPtr pTemp = new IntPtr(*((int*)clsProvider + 1));
        System.Runtime.InteropServices.GCHandle ghDataProviderPath = new System.Runtime.InteropServices.GCHandle();
        ghDataProviderPath = (System.Runtime.InteropServices.GCHandle)pTemp;

        // The file is checked first, so schema lookup runs only against an existing database file;
        // a missing file yields false without setting an error.
        if (File.Exists((String)ghDataProviderPath.Target) == blIsFound)
            bStatus = TableExists((CSQLiteDataProvider*)clsProvider, "Notes");

        return bStatus;
    }

    internal static unsafe bool HasSetupTable(CCruiseReportProvider* clsProvider)
    {
        bool blIsFound = true;
        bool bStatus = false;
        // Same path-then-table check as HasNotesTable, applied to the Setup table.
        IntPtr pTemp = new IntPtr(*((int*)clsProvider + 1));
        System.Runtime.InteropServices.GCHandle ghDataProviderPath = new System.Runtime.InteropServices.GCHandle();
        ghDataProviderPath = (System.Runtime.InteropServices.GCHandle)pTemp;

        if (File.Exists((String)ghDataProviderPath.Target) == blIsFound)
            bStatus = TableExists((CSQLiteDataProvider*)clsProvider, "Setup");

        return bStatus;
    }

    internal static unsafe bool HasBuoyTable(CCruiseReportProvider* clsProvider)
    {
        bool blIsFound = true;
        bool bStatus = false;
        // Same path-then-table check, applied to the Buoy table.
        IntPtr pTemp = new IntPtr(*((int*)clsProvider + 1));
        System.Runtime.InteropServices.GCHandle ghDataProviderPath = new System.Runtime.InteropServices.GCHandle();
        ghDataProviderPath = (System.Runtime.InteropServices.GCHandle)pTemp;

        if (File.Exists((String)ghDataProviderPath.Target) == blIsFound)
            bStatus = TableExists((CSQLiteDataProvider*)clsProvider, "Buoy");

        return bStatus;
    }

    internal static unsafe DataTable GetBuoysByType(CCruiseReportProvider* clsProvider, String sBegin, String sEnd, String sBuoyType)
    {
        String sFields = "BuoyId \"BuoyId\", BuoyType \"BuoyType\", Date \"Date\", Time \"Time\", Latitude \"Latitude\", Longitude \"Longitude\"";

        String sQuery = "SELECT " + sFields;
        // The type filter and the inclusive Id range are combined with AND, so rows must match the
        // type and fall within the range.
        sQuery += " FROM Buoy WHERE BuoyType = " + QuoteSqlValue(sBuoyType) + " AND Id BETWEEN ";
        sQuery += String.Format("{0} AND {1}", QuoteSqlValue(sBegin), QuoteSqlValue(sEnd));
        sQuery += ";";

        return ExecuteQuery((CSQLiteDataProvider*)clsProvider, sQuery);
    }

    internal static unsafe int GetBuoyCount(CCruiseReportProvider* clsProvider)
    {
        // Counts every Buoy row regardless of type.
        return GetRecordCount((CSQLiteDataProvider*)clsProvider, "Buoy");
    }

    internal static unsafe bool HasAdditionalInfoTable(CCruiseReportProvider* clsProvider)
    {
        bool blIsFound = true;
        bool bStatus = false;
        // Same path-then-table check, applied to the AdditionalInfo table.
        IntPtr pTemp = new IntPtr(*((int*)clsProvider + 1));
        System.Runtime.InteropServices.GCHandle ghDataProviderPath = new System.Runtime.InteropServices.GCHandle();
        ghDataProviderPath = (System.Runtime.InteropServices.GCHandle)pTemp;

        if (File.Exists((String)ghDataProviderPath.Target) == blIsFound)
            bStatus = TableExists((CSQLiteDataProvider*)clsProvider, "AdditionalInfo");

        return bStatus;
    }

    // standard tasks

    internal static unsafe void SetConnectionString(CSQLiteDataProvider* clsProvider, String sDataBasePath)
    {
        // The path is stored in slot 1 first, so HasNotesTable and the other table checks see the
        // new path.
        IntPtr pTemp = (IntPtr)(*((Int32*)clsProvider + 1));
        System.Runtime.InteropServices.GCHandle ghDataBasePath = new System.Runtime.InteropServices.GCHandle();
        ghDataBasePath = (System.Runtime.InteropServices.GCHandle)pTemp;
        ghDataBasePath.Target = sDataBasePath;

        // The path is read back from the same handle, so sData is the value just stored.
        pTemp = (IntPtr)(*((Int32*)clsProvider + 1));
        System.Runtime.InteropServices.GCHandle ghDataPath = new System.Runtime.InteropServices.GCHandle();
        ghDataPath = (System.Runtime.InteropServices.GCHandle)pTemp;
        String sData = (String)ghDataPath.Target;

        // Only the data source is set; every other connection option takes the provider's
        // defaults.
        string sConnectionString = "Data Source=" + sData;

        // The result goes into slot 2 (byte offset 8), which every method that opens a connection
        // reads.
        pTemp = (IntPtr)(*((Int32*)clsProvider + 2));
        System.Runtime.InteropServices.GCHandle ghConnectionString = new System.Runtime.InteropServices.GCHandle();
        ghConnectionString = (System.Runtime.InteropServices.GCHandle)pTemp;
        ghConnectionString.Target = sConnectionString;
    }

    internal static unsafe bool TestConnection(CSQLiteDataProvider* clsProvider)
    {
        bool blStatus = true;

        System.Data.SQLite.SQLiteConnection connection = null;
        try
        {
            // Opening and then closing the connection at once checks that the connection string is
            // usable.
            connection = new SQLiteConnection(GetGcRootString((GcRootString*)((byte*)clsProvider + 8)));
            connection.Open();
            connection.Close();
            connection.Dispose();
        } // try
        catch (Exception err)
        {
            blStatus = false;
            String sError = err.Message;
            // Slot 0 holds the error handle; the exception message replaces any earlier error
            // text.
            IntPtr pError = (IntPtr)(*((Int32*)(clsProvider)));
            System.Runtime.InteropServices.GCHandle ghError = new System.Runtime.InteropServices.GCHandle();
            ghError = (System.Runtime.InteropServices.GCHandle)pError;
            ghError.Target = sError;

            // The close runs only if the failure happened after the open, such as during Close.
            if (connection != null && connection.State == ConnectionState.Open)
            {
                connection.Close();
                connection.Dispose();
            } // if (connection != NULL)
        } // catch (...)

        return blStatus;
    }

    internal static unsafe bool TableExists(CSQLiteDataProvider* clsProvider, String sTableName)
    {
        bool blStatus = false;

        // An empty name skips the database entirely and records an error instead.
        if (sTableName.Length > 0)
        {
            System.Data.SQLite.SQLiteConnection connection = null;
            try
            {
                connection = new SQLiteConnection(GetGcRootString((GcRootString*)((byte*)clsProvider + 8)));
                connection.Open();

                String sWhere = "Table_Name = " + "'" + sTableName + "'";
                // The schema table lists one row per table; Select filters it with a DataTable
                // expression on the Table_Name column.
                System.Data.DataTable dataBaseTable = connection.GetSchema("Tables");

                if (dataBaseTable.Select(sWhere).Length > 0)
                    blStatus = true;
                else
                {
                    // A missing table is not an exception, but its message still goes to the error
                    // slot (offset 0). The path is taken from offset 4.
                    SetGcRootString((GcRootString*)clsProvider, "Table " + "'" + sTableName + "'" + " in " +
                        GetGcRootString((GcRootString*)((byte*)clsProvider + 4)) + " doesn't exist.");
                }
                connection.Close();
                connection.Dispose();
            } // try
            catch (Exception err)
            {
                String sError = err.Message;
                // Connection or schema failures are recorded in the error slot, and false is
                // returned.
                IntPtr pError = (IntPtr)(*((Int32*)(clsProvider)));
                System.Runtime.InteropServices.GCHandle ghError = new System.Runtime.InteropServices.GCHandle();
                ghError = (System.Runtime.InteropServices.GCHandle)pError;
                ghError.Target = sError;

                if (connection != null && connection.State == ConnectionState.Open)
                {
                    connection.Close();
                    connection.Dispose();
                } // if (connection != NULL)
            } // catch (...)
        } // if (!sTableName.empty())
        else
        {
            // This message is written to the same error slot that callers read after a false
            // result.
            String sError = "CSQLiteDataProvider::IsTableExists - Table name empty.";
            IntPtr pError = (IntPtr)(*((Int32*)(clsProvider)));
            System.Runtime.InteropServices.GCHandle ghError = new System.Runtime.InteropServices.GCHandle();
            ghError = (System.Runtime.InteropServices.GCHandle)pError;
            ghError.Target = sError;
        } // else

        return blStatus;
    }

    internal static unsafe System.Data.DataTable ExecuteQuery(CSQLiteDataProvider* clsProvider, String sql)
    {
        System.Data.DataTable dataBaseTable = new System.Data.DataTable();
        System.Data.SQLite.SQLiteConnection connection = null;
        System.Data.SQLite.SQLiteCommand command = null;
        System.Data.SQLite.SQLiteDataReader reader = null;

        try
        {
            // A new connection is opened for every query and closed before returning, so no
            // connection outlives a call.
            connection = new SQLiteConnection(GetGcRootString((GcRootString*)((byte*)clsProvider + 8)));
            connection.Open();
            command = new SQLiteCommand(connection);
            command.CommandText = sql;
            reader = command.ExecuteReader();
            // Load reads all rows into memory before the reader closes, so the returned table
            // stays usable without a connection.
            dataBaseTable.Load(reader);
            reader.Close();
            connection.Close();
            connection.Dispose();

            if (command != null)
                command.Dispose();
        } // try
        catch (Exception err)
        {
            String sError = err.Message;

            // Cleanup follows the reverse order of creation: reader, then connection, then
            // command.
            if (reader != null)
            {
                if (!reader.IsClosed)
                    reader.Close();
            } // if (reader)

            if (connection != null)
            {
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                    connection.Dispose();
                } // if (connection.State == ConnectionState.Open)
            } // if (connection)

            if (command != null)
                command.Dispose();
            // Only the message is kept; the original exception type and stack trace are replaced.
            throw new Exception(sError);
        } // catch (...)
        return dataBaseTable;
    }

    internal static unsafe int ExecuteNonQuery(CSQLiteDataProvider* clsProvider, String sql)
    {
        System.Data.SQLite.SQLiteConnection connection = null;
        System.Data.SQLite.SQLiteCommand command = null;
        int nStatus = 0;
        try
        {
            connection = new SQLiteConnection(GetGcRootString((GcRootString*)((byte*)clsProvider + 8)));
            connection.Open();
            command = new SQLiteCommand(connection);
            command.CommandText = sql;
            // The return value is the count of rows the statement affected, for example 3 after
            // deleting three rows.
            nStatus = command.ExecuteNonQuery();
            connection.Close();
            connection.Dispose();

            if (command != null)
                command.Dispose();
        } // try
        catch (Exception err)
        {
            String sError = err.Message;

            if (connection != null)
            {
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                    connection.Dispose();
                } // if (connection.State == ConnectionState.Open)
            } // if (connection)

            if (command != null)
                command.Dispose();
            // As in ExecuteQuery, failures are rethrown as a plain Exception carrying only the
            // message.
            throw new Exception(sError);
        }
        return nStatus;
    }

    internal static unsafe bool DeleteAllRows(CSQLiteDataProvider* clsProvider, String table)
    {
        bool bStatus = true;
        try
        {
            // The table name is quoted as an identifier, and the statement has no WHERE clause, so
            // every row is removed.
            String sQuery = String.Format("delete from {0};", QuoteSqlName(table));
            ExecuteNonQuery(clsProvider, sQuery);
        } // try
        catch (Exception err)
        {
            // Unlike the query helpers, this method catches the failure, stores its message in the
            // error slot, and returns false.
            String sError = err.Message;
            IntPtr pError = (IntPtr)(*((Int32*)(clsProvider)));
            System.Runtime.InteropServices.GCHandle ghError = new System.Runtime.InteropServices.GCHandle();
            ghError = (System.Runtime.InteropServices.GCHandle)pError;
            ghError.Target = sError;

            bStatus = false;
        } // catch (...)
        return bStatus;
    }

    private static String QuoteSqlValue(String sValue)
    {
        // Builds a single-quoted literal by doubling each embedded quote; null becomes an empty
        // literal.
        return "'" + (sValue ?? String.Empty).Replace("'", "''") + "'";
    }

    private static String QuoteSqlName(String sName)
    {
        // Builds a double-quoted identifier by doubling each embedded double quote; for example
        // my"t becomes "my""t".
        return "\"" + (sName ?? String.Empty).Replace("\"", "\"\"") + "\"";
    }

    internal static unsafe CRuntimeClass* GetRuntimeClass()
    {
        return GetThisClass();
    }

    internal static unsafe void DestroyApplicationException(CApplicationException* pException)
    {
        // The string handle at byte offset 8 is released; the exception object's other fields are
        // left as they are.
        DestroyStringHandle((ATL.CStringT*)((byte*)pException + 8));
    }

    internal static unsafe void Checked_memcpy_s(void* _S1, uint _S1max, void* _S2, uint _N)
    {
        // Result 0 or 80 counts as success, 12 raises a memory exception, and any other result
        // raises an invalid-argument exception.
        switch (memcpy_s(_S1, _S1max, _S2, _N))
        {
            case 0:
            case 80:
                break;
            case 12:
                AfxThrowMemoryException();
                break;
            default:
                AfxThrowInvalidArgException();
                break;
        }
    }

    internal static unsafe void RegisterExitHandler()
    {
        // ModuleExitFunction is registered to run when the module shuts down.
        _atexit_m(&ModuleExitFunction);
    }

    internal static unsafe int Strncmp(sbyte* szLeft, sbyte* szRight, uint nCount)
    {
        // Compares at most nCount bytes; the sign of the result gives the order.
        return strncmp(szLeft, szRight, nCount);
    }

    internal static unsafe int Strnicmp(sbyte* szLeft, sbyte* szRight, uint nCount)
    {
        // Same bounded comparison as Strncmp, but ignoring case.
        return _strnicmp(szLeft, szRight, nCount);
    }

    internal static unsafe sbyte* Strlwr(sbyte* sz, int nSize)
    {
        sbyte* p = null;
        // The string is lowercased in place within nSize bytes. On the accepted results sz itself
        // is returned; otherwise p stays null if the throw helpers return.
        switch (_strlwr_s(sz, (uint)nSize))
        {
            case 0:
            case 80:
                p = sz;
                break;
            case 12:
                AfxThrowMemoryException();
                break;
            default:
                AfxThrowInvalidArgException();
                break;
        }
        return p;
    }

    internal static unsafe void DestroyRegExp(ATL.CAtlRegExp* pRegExp)
    {
        // The instruction buffer is freed but not cleared, so the object must not be used or
        // freed again afterwards.
        uint uiPtr = (uint)*((int*)pRegExp + 1);
        // Slot 1 of the regular-expression object holds the instruction buffer pointer; a zero
        // pointer means nothing was allocated.
        if (uiPtr != 0)
        {
            free((void*)uiPtr);
        }
    }

    internal static unsafe bool IsPhoneNumberValid(ATL.CStringT* sString)
    {
        // The native string is copied into a managed string before matching, so the regex never
        // touches native memory.
        string sStringValue = new string(GetString((ATL.CSimpleStringT*)sString));

        bool blIsOk = false;
        // Matches an optional country code of one or two digits with an optional plus, then one to
        // three digits that may sit in parentheses, then a separator and one to three digits, then
        // exactly four digits. For example, +1 (555) 123-4567 matches, but 5551234567 fails
        // because the third group needs a space, dash or dot in front of it.
        String pattern = "^(([+]?)[0-9]{1,2})?(( |-|\\.)?\\(?[0-9]{1,3})\\)?(( |-|\\.)[0-9]{1,3})(( |-|\\.)?[0-9]{4})$";

        // A new Regex is built on every call; the pattern never changes.
        Regex rgxPhoneNumber = new Regex(pattern);
        if (rgxPhoneNumber.IsMatch(sStringValue))
            blIsOk = true;

        return blIsOk;
    }

    internal static unsafe void FreeAutoVectorPtr(ATL.CAutoVectorPtrOfPointers* pAutoPtr)
    {
        // The array is deleted and the pointer then zeroed so a repeated Free does not delete the
        // same array.
        DeleteArray(*((int*)pAutoPtr));
        *((int*)pAutoPtr) = 0;
    }

    internal static unsafe void FreeAutoVectorPtr(ATL.CAutoVectorPtrOfMatchGroups* pAutoPtr)
    {
        // The match-group vector is released the same way as the pointer vector: delete first,
        // then zero the stored pointer.
        DeleteArray(*((int*)pAutoPtr));
        *((int*)pAutoPtr) = 0;
    }

    internal static unsafe void ResetRegExp(ATL.CAtlRegExp* pRegExp)
    {
        // Zeroing the buffer pointer after free lets a later Reset or Destroy skip the free.
        uint uiPtr = (uint)*((int*)pRegExp + 1);
        if (uiPtr != 0)
        {
            free((void*)uiPtr);
            *((int*)pRegExp + 1) = 0;
        }

        *((int*)pRegExp + 2) = 0;
        *((int*)pRegExp + 3) = 0;
        *((int*)pRegExp + 6) = 0;
        *((int*)pRegExp + 7) = 1;
        *((int*)pRegExp + 5) = 0;
        *((int*)pRegExp) = 0;
    }

    internal static unsafe ATL.CAtlRegExp.INSTRUCTION* GetInstructionAt(ATL.CAtlRegExp* pRegExp, uint nIndex)
    {
        // The index is checked against the count in slot 2, not the allocated capacity. With a
        // count of 3, index 3 throws.
        if (nIndex >= (uint)*((int*)pRegExp + 2))
        {
            AtlThrow(-2147024809); // E_INVALIDARG
        }
        // Each instruction takes 8 bytes, so index 2 is at byte 16 past the buffer start.
        return (ATL.CAtlRegExp.INSTRUCTION*)(*((int*)pRegExp + 1) + (int)(nIndex * 8u));
    }

    internal static unsafe ATL.CAtlREMatchContext.MatchGroup* GetMatchGroups(ATL.CAutoVectorPtrOfMatchGroups* pAutoPtr)
    {
        // Returns the raw pointer held by the auto pointer; ownership stays with the auto pointer,
        // which may still free it.
        return (ATL.CAtlREMatchContext.MatchGroup*)*((int*)pAutoPtr);
    }

    internal static unsafe bool SetPointerArraySize(ATL.CAtlArrayOfPointers* pArray, uint nNewSize, int nGrowBy)
    {
        // A grow-by of -1 keeps the current value in slot 3.
        if (nGrowBy != -1)
            *((int*)pArray + 3) = nGrowBy;    // set new grow-by
        uint nCurrentSize;

        if (nNewSize == 0)
        {
            // shrink to nothing
            uint uiPtr = *((uint*)pArray);
            // A zero size frees the buffer and resets the size and capacity, so the next growth
            // allocates a new buffer.
            if (uiPtr != 0)
            {
                free((void*)uiPtr);
                *((uint*)pArray) = 0;
            } // if (pArray)
            *((uint*)pArray + 1) = 0;
            *((uint*)pArray + 2) = 0;
        }
        else if (nNewSize <= *((uint*)pArray + 2))
        {
            // it fits
            nCurrentSize = *((uint*)pArray + 1);
            // Only slots between the old and the new size are initialized. For example, from size
            // 3 to 5 with capacity 8, elements 3 and 4 are initialized starting at byte 12.
            // Shrinking just lowers the size.
            if (nNewSize > nCurrentSize)
            {
                // initialize the new elements
                CallConstructors((void**)(*((int*)pArray) + (int)(nCurrentSize * 4u)),
                    nNewSize - nCurrentSize);
            } // if (nNewSize > nCurrentSize)
            *((uint*)pArray + 1) = nNewSize;
        } // else if (nNewSize <= m_nMaxSize)
        else
        {
            // otherwise, grow array
            if (!GrowPointerArray(pArray, nNewSize))
                return false;
            // initialize the new elements
            nCurrentSize = *((uint*)pArray + 1);
            // The size is read only after the grow, and Grow copies the old elements but does not
            // change the size, so only the added tail is initialized.
            CallConstructors((void**)(*((int*)pArray) + (int)(nCurrentSize * 4u)),
                nNewSize - nCurrentSize);
            *((uint*)pArray + 1) = nNewSize;
        } // else (nNewSize > m_nMaxSize)
        return true;
    }

    internal static unsafe void FreePointerArray(ATL.CAtlArrayOfPointers* pArray)
    {
        // Only the buffer is freed; the size and capacity slots keep their values.
        uint nPtr = *((uint*)pArray);
        if (nPtr != 0)
        {
            free((void*)nPtr);
        }
    }

    internal static unsafe bool SetInstructionArraySize(ATL.CAtlArrayOfInstructions* pArray, uint nNewSize, int nGrowBy)
    {
        // Same layout as the pointer array, but each element is an 8-byte instruction instead of a
        // 4-byte pointer.
        if (nGrowBy != -1)
            *((int*)pArray + 3) = nGrowBy;    // set new grow-by
        uint nCurrentSize;

        if (nNewSize == 0)
        {
            // shrink to nothing
            uint uiPtr = *((uint*)pArray);
            if (uiPtr != 0)
            {
                free((void*)uiPtr);
                *((uint*)pArray) = 0;
            } // if (pArray)
            *((uint*)pArray + 1) = 0;
            *((uint*)pArray + 2) = 0;
        }
        else if (nNewSize <= *((uint*)pArray + 2))
        {
            // it fits
            nCurrentSize = *((uint*)pArray + 1);
            // Growing within capacity initializes only the added instructions; shrinking leaves
            // the dropped ones as they are.
            if (nNewSize > nCurrentSize)
            {
                // initialize the new elements
                CallConstructors((ATL.CAtlRegExp.INSTRUCTION*)(*((int*)pArray) + (int)(nCurrentSize * 8u)),
                    nNewSize - nCurrentSize);
            } // if (nNewSize > nCurrentSize)
            *((uint*)pArray + 1) = nNewSize;
        } // else if (nNewSize <= m_nMaxSize)
        else
        {
            // otherwise, grow array
            if (!GrowInstructionArray(pArray, nNewSize))
                return false;
            // initialize the new elements
            nCurrentSize = *((uint*)pArray + 1);
            // If GrowInstructionArray returns false, SetSize returns false before this point and
            // the size is unchanged.
            CallConstructors((ATL.CAtlRegExp.INSTRUCTION*)(*((int*)pArray) + (int)(nCurrentSize * 8u)),
                nNewSize - nCurrentSize);
            *((uint*)pArray + 1) = nNewSize;
        } // else (nNewSize > m_nMaxSize)
        return true;
    }

    internal static unsafe ATL.CAtlRegExp.INSTRUCTION* GetInstructionElementAt(ATL.CAtlArrayOfInstructions* pArray, uint iElement)
    {
        // Bounds are checked against the current size (slot 1), not the capacity, so slots that
        // exist but are unused are refused.
        if (iElement >= *((uint*)pArray + 1))
        {
            AtlThrow(-2147024809); // E_INVALIDARG
        }
        return (ATL.CAtlRegExp.INSTRUCTION*)(*((int*)pArray) + (int)(iElement * 8u));
    }

    internal static unsafe void FreeInstructionArray(ATL.CAtlArrayOfInstructions* pArray)
    {
        // Frees only the buffer; the other fields are left as they are.
        uint nPtr = *((uint*)pArray);
        if (nPtr != 0)
        {
            free((void*)nPtr);
        }
    }

    internal static unsafe bool GrowPointerArray(ATL.CAtlArrayOfPointers* pArray, uint nNewSize)
    {
        uint nOldMaxSize = *((uint*)pArray + 2);
        // A request within capacity changes nothing and returns true.
        if (nNewSize > nOldMaxSize)
        {
            if (*((uint*)pArray) == 0)
            {
                // create new buffer
                uint nAllocSize = *((uint*)pArray + 3);
                uint uiSize;
                // The first allocation takes the larger of the grow-by value and the request. For
                // example, grow-by 16 and a request of 5 give 16 zeroed slots.
                if (nAllocSize > nNewSize)
                    uiSize = nAllocSize;
                else
                    uiSize = nNewSize;
                void* pBuffer = calloc(uiSize, 4u);
                *((int*)pArray) = (int)pBuffer;
                // On failure the data pointer is left null and the capacity is unchanged, so a
                // later call tries the first allocation again.
                if (pBuffer == null)
                    return false;
                *((uint*)pArray + 2) = uiSize;
            } // if (m_pArray == NULL)
            else
            {
                // grow it
                uint nAllocSize = *((uint*)pArray + 3);
                if (nAllocSize == 0)
                {
                    // heuristically determine growth when nGrowBy == 0
                    //  (this avoids heap fragmentation in many situations)
                    uint nOldSize = *((uint*)pArray + 1) / 8;
                    if (nOldSize < 4)
                        nAllocSize = 4;
                    else if (nOldSize > 1024)
                        nAllocSize = 1024;
                    else
                        nAllocSize = nOldSize;
                }
                uint nNewMaxSize;
                // The new capacity is the larger of the request and the old capacity plus the
                // step. For example, old capacity 8, step 4 and a request of 9 give 12.
                if (nNewSize < nOldMaxSize + nAllocSize)
                    nNewMaxSize = nOldMaxSize + nAllocSize;
                else
                    nNewMaxSize = nNewSize;
                void** pNewArray = (void**)calloc(nNewMaxSize, 4u);
                // If the allocation fails, the old buffer and its fields are kept and false is
                // returned.
                if (pNewArray == null)
                    return false;
                // copy new data from old
                CopyPointerElements(pNewArray, (void**)*((int*)pArray), *((uint*)pArray + 1));
                free((void*)*((int*)pArray));
                *((int*)pArray) = (int)pNewArray;
                *((uint*)pArray + 2) = nNewMaxSize;
            } // else (if m_pArray==0)
        } // if (nNewSize > m_nMaxSize)
        return true;
    }

    internal static unsafe bool GrowInstructionArray(ATL.CAtlArrayOfInstructions* pArray, uint nNewSize)
    {
        uint nOldMaxSize = *((uint*)pArray + 2);
        if (nNewSize > nOldMaxSize)
        {
            if (*((uint*)pArray) == 0)
            {
                // create new buffer
                uint nAllocSize = *((uint*)pArray + 3);
                uint uiSize = 0;
                // The first allocation takes the larger of the grow-by value and the request,
                // counting 8-byte instructions.
                if (nAllocSize > nNewSize)
                    uiSize = nAllocSize;
                else
                    uiSize = nNewSize;
                void* pBuffer = calloc(uiSize, 8u);
                *((int*)pArray) = (int)pBuffer;
                if (pBuffer == null)
                    return false;
                *((uint*)pArray + 2) = uiSize;
            } // if (m_pArray == NULL)
            else
            {
                // grow it
                uint nAllocSize = *((uint*)pArray + 3);
                if (nAllocSize == 0)
                {
                    // heuristically determine growth when nGrowBy == 0
                    //  (this avoids heap fragmentation in many situations)
                    uint nOldSize = *((uint*)pArray + 1) / 8;
                    if (nOldSize < 4)
                        nAllocSize = 4;
                    else if (nOldSize > 1024)
                        nAllocSize = 1024;
                    else
                        nAllocSize = nOldSize;
                } // if (nAllocSize == 0)
                uint nNewMaxSize;
                // For example, capacity 12, step 4 and a request of 20 give 20, because the
                // request is larger than 16.
                if (nNewSize < nOldMaxSize + nAllocSize)
                    nNewMaxSize = nOldMaxSize + nAllocSize;
                else
                    nNewMaxSize = nNewSize;
                ATL.CAtlRegExp.INSTRUCTION* pNewArray = (ATL.CAtlRegExp.INSTRUCTION*)calloc(nNewMaxSize, 8u);
                if (pNewArray == null)
                    return false;
                // copy new data from old
                CopyInstructions(pNewArray, (ATL.CAtlRegExp.INSTRUCTION*)*((int*)pArray), *((uint*)pArray + 1));
                // get rid of old stuff (note: no destructors called)
                free((void*)*((int*)pArray));
                *((int*)pArray) = (int)pNewArray;
                *((uint*)pArray + 2) = nNewMaxSize;
            } // else (if m_pArray==0)
        } // if (nNewSize > m_nMaxSize)
        return true;
    }

    internal static unsafe void CopyPointerElements(void** pDest, void** pSrc, uint nElements)
    {
        // The byte count is elements times 4, and the same count is given as the destination size,
        // so memmove_s is told exactly the span being moved.
        uint uiSize = nElements * 4u;
        // Result 0 or 80 counts as success, 12 raises a memory exception, and any other result
        // raises an invalid-argument exception, the same as in Checked_memcpy_s.
        switch (memmove_s(pDest, uiSize, pSrc, uiSize))
        {
            case 0:
            case 80:
                break;
            case 12:
                AfxThrowMemoryException();
                break;
            default:
                AfxThrowInvalidArgException();
                break;
        }
    }
}
