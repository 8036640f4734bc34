/*
 * Reads and writes the provider's three GCHandle slots: status text at 0, database path at 4,
 * connection string at 8. Queries open the database through the connection-string slot. A failure
 * puts its message in the status slot and returns 0 or false. The destructors at the end only zero
 * the handle field at byte 4.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

internal unsafe partial class Module1
{
    // gcroot<String^> slots of the provider

    internal static unsafe String GetGcRootString(GcRootString* pSlot)
    {
        // The slot's first four bytes are a GCHandle's IntPtr value, so converting them back gives
        // the handle whose Target is the string.
        IntPtr pTemp = (IntPtr)(*((Int32*)pSlot));
        System.Runtime.InteropServices.GCHandle ghSlot = (System.Runtime.InteropServices.GCHandle)pTemp;
        return (String)ghSlot.Target;
    }

    internal static unsafe void SetGcRootString(GcRootString* pSlot, String sValue)
    {
        IntPtr pTemp = (IntPtr)(*((Int32*)pSlot));
        System.Runtime.InteropServices.GCHandle ghSlot = (System.Runtime.InteropServices.GCHandle)pTemp;
        // Only the handle's Target changes, so the slot keeps the same handle value and every
        // reader of it sees the new string.
        ghSlot.Target = sValue;
    }

    internal static unsafe bool HasXbtTable(CCruiseReportProvider* clsProvider)
    {
        bool blIsFound = true;
        bool bStatus = false;
        // Int index 1 is byte offset 4, the database-path slot.
        IntPtr pTemp = new IntPtr(*((int*)clsProvider + 1));
        System.Runtime.InteropServices.GCHandle ghDataProviderPath = new System.Runtime.InteropServices.GCHandle();
        ghDataProviderPath = (System.Runtime.InteropServices.GCHandle)pTemp;

        // With no database file, TableExists is never called and the result stays false.
        if (File.Exists((String)ghDataProviderPath.Target) == blIsFound)
            bStatus = TableExists((CSQLiteDataProvider*)clsProvider, "XBT");

        return bStatus;
    }

    internal static unsafe int GetRecordCount(CSQLiteDataProvider* clsProvider, String table)
    {
        int nCount = 0;
        try
        {
            // Rows[0][0] is the single count(*) value; a table of 3 rows gives 3.
            String sQuery = String.Format("select count(*) from {0};", QuoteSqlName(table));
            DataTable dt = ExecuteQuery(clsProvider, sQuery);
            nCount = Convert.ToInt32(dt.Rows[0][0]);
        } // try
        catch (Exception err)
        {
            // A failed count (no such table) leaves the message in the status and counts 0 rows.
            SetGcRootString((GcRootString*)clsProvider, err.Message);
        } // catch (...)
        return nCount;
    }

    internal static unsafe bool UpdateRows(CSQLiteDataProvider* clsProvider, String table, Dictionary<String, String> dctWhat, String sWhere)
    {
        bool bStatus = true;
        System.Data.SQLite.SQLiteConnection connection = null;
        System.Data.SQLite.SQLiteCommand command = null;
        try
        {
            // Byte offset 8 is the connection-string slot.
            connection = new SQLiteConnection(GetGcRootString((GcRootString*)((byte*)clsProvider + 8)));
            connection.Open();
            command = new SQLiteCommand(connection);

            // Each column takes its value as a parameter; the condition is used as given.
            List<String> lstSet = new List<String>();
            foreach (KeyValuePair<String, String> kvp in dctWhat)
            {
                // Parameters are numbered in dictionary order, so two columns A and B give
                // "QuoteSqlName(A) = @p0, QuoteSqlName(B) = @p1".
                String sParameter = "@p" + lstSet.Count.ToString();
                lstSet.Add(QuoteSqlName(kvp.Key) + " = " + sParameter);
                command.Parameters.AddWithValue(sParameter, kvp.Value);
            }
            command.CommandText = String.Format("update {0} set {1} where {2};", QuoteSqlName(table), String.Join(", ", lstSet), sWhere);
            command.ExecuteNonQuery();
            connection.Close();
            connection.Dispose();
            command.Dispose();
        } // try
        catch (Exception err)
        {
            bStatus = false;
            // Slot 0 is at byte offset 0, so the provider pointer itself addresses the status
            // slot.
            SetGcRootString((GcRootString*)clsProvider, err.Message);

            // If the connection was never built or never opened, there is nothing to close here.
            if (connection != null && connection.State == ConnectionState.Open)
            {
                connection.Close();
                connection.Dispose();
            } // if (connection)
            if (command != null)
                command.Dispose();
        } // catch (...)
        return bStatus;
    }

    internal static unsafe void DeleteArray(int pArray)
    {
        // CAutoVectorPtr::Free: the array goes back to the heap.
        delete((void*)pArray);
    }

    /// <summary>
    /// Allocated on first request, then the same pointer is returned on every later call.
    /// </summary>
    private static CRuntimeClass* s_pApplicationExceptionClass;

    internal static unsafe CRuntimeClass* GetThisClass()
    {
        // CApplicationException's one runtime class record.
        if (s_pApplicationExceptionClass == null)
            s_pApplicationExceptionClass = (CRuntimeClass*)@new(1);
        return s_pApplicationExceptionClass;
    }

    internal static unsafe void ModuleExitFunction()
    {
        // The module's exit function: this part keeps no native static object to destroy.
    }

    /// <summary>
    /// Int index 1 is byte offset 4, the field the comment below calls the handle.
    /// </summary>
    internal static unsafe void DestroySyncObject(CSyncObject* pObject)
    {
        // ~CSyncObject: the handle at 4 is let go; this part opens no Win32 handle to close.
        *((int*)pObject + 1) = 0;
    }

    /// <summary>
    /// Clears the same int at byte offset 4 as DestroySyncObject does.
    /// </summary>
    internal static unsafe void DestroyResourceHandle(ResourceHandle* pObject)
    {
        *((int*)pObject + 1) = 0;
    }
}
