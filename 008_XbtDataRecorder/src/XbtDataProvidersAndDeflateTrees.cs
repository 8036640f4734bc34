/*
 * Two independent groups of helpers share this partial class. The first is a set of SQLite data
 * providers reached through raw struct pointers: the admin and database providers build SQL text
 * and pass it to the CSQLiteDataProvider query, update, emptying and existence helpers, and each
 * call opens and closes its own connection. The second is a deflate compressor working on a TState
 * byte block at fixed offsets. deflate, or deflate_fast at levels 3 and below, walks the input
 * window, tallies literals and matches through ct_tally and calls flush_block whenever ct_tally
 * returns nonzero. init_block, build_tree with pqdownheap, and scan_tree reset and derive the
 * Huffman frequencies and code lengths for a block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Data;
using System.Data.SQLite;

internal unsafe partial class Module1
{
    /// <summary>
    /// Runs a query on a fresh connection built from the string at provider+8 and loads every row. No rows
    /// gives a table with columns but no rows.
    /// </summary>
    internal static DataTable CSQLiteDataProvider_ExecuteQuery(CSQLiteDataProvider* provider, string sql)
    {
        SQLiteConnection connection = null;
        SQLiteCommand command = null;
        SQLiteDataReader reader = null;
        DataTable result = new DataTable();
        // The provider's first 4 bytes hold a GCHandle value as an int, the same slot
        // CSQLiteDataProvider_EmptyTable writes error messages into; here its target is only read.
        GCHandle errorHandle = (GCHandle)new IntPtr(*(int*)provider);
        object lastError = errorHandle.Target;
        try
        {
            // The connection string is read from the GcRootString stored 8 bytes into the
            // provider, so a new connection is opened for every query and nothing is kept between
            // calls.
            connection = new SQLiteConnection(GcRootString_ToString((GcRootString*)((byte*)provider + 8)));
            connection.Open();
            command = new SQLiteCommand(connection);
            command.CommandText = sql;
            reader = command.ExecuteReader();
            // DataTable.Load pulls every row through the reader and builds the columns from its
            // schema, so the reader must stay open until Load returns.
            result.Load(reader);
            // The reader is closed before its connection, and the command is disposed last, after
            // the connection.
            reader.Close();
            connection.Close();
            connection.Dispose();
            command.Dispose();
        }
        catch (Exception ex)
        {
            // Only the message survives: the caller gets a plain Exception with this text, without
            // the original exception type or inner exception.
            string message = ex.Message;
            // Cleanup depends on how far the try got. A failure in Open leaves reader and command
            // null, and a failure in ExecuteReader leaves reader null, so each object is checked
            // before it is released.
            if (reader != null && reader.IsClosed == false) { reader.Close(); }
            if (connection != null && (connection.State == ConnectionState.Open))
            { connection.Close(); connection.Dispose(); }
            if (command != null) { command.Dispose(); }
            throw new Exception(message);
        }
        return result;
    }
    internal static int CSQLiteDataProvider_ExecuteNonQuery(CSQLiteDataProvider* provider, string sql)
    {
        SQLiteConnection connection = null;
        SQLiteCommand command = null;
        int result;
        GCHandle errorHandle = (GCHandle)new IntPtr(*(int*)provider);
        object lastError = errorHandle.Target;
        try
        {
            // Same per-call connection as in CSQLiteDataProvider_ExecuteQuery, built from the
            // GcRootString 8 bytes into the provider.
            connection = new SQLiteConnection(GcRootString_ToString((GcRootString*)((byte*)provider + 8)));
            connection.Open();
            command = new SQLiteCommand(connection);
            command.CommandText = sql;
            // The value returned is the row count ExecuteNonQuery reports for the statement.
            result = command.ExecuteNonQuery();
            connection.Close();
            connection.Dispose();
            command.Dispose();
        }
        catch (Exception ex)
        {
            string message = ex.Message;
            if (connection != null && (connection.State == ConnectionState.Open))
            { connection.Close(); connection.Dispose(); }
            if (command != null) { command.Dispose(); }
            // As in CSQLiteDataProvider_ExecuteQuery, failures are rethrown as a plain Exception
            // carrying only the message, after the open connection and the command are released.
            throw new Exception(message);
        }
        return result;
    }
    /// <summary>
    /// Deletes every row of the table. Never throws: on failure it returns false and stores the
    /// message as the target of the GCHandle in the provider's first 4 bytes.
    /// </summary>
    internal static bool CSQLiteDataProvider_EmptyTable(CSQLiteDataProvider* provider, string table)
    {
        var result = true;
        try
        {
            // The row count returned by the delete is dropped; only success or failure reaches the
            // caller.
            CSQLiteDataProvider_ExecuteNonQuery(provider, "delete from " + table + ";");
        }
        catch (Exception ex)
        {
            string message = ex.Message;
            GCHandle errorHandle = (GCHandle)new IntPtr(*(int*)provider);
            errorHandle.Target = message;
            result = false;
        }
        return result;
    }
    [DebuggerStepThrough]
    internal static GcRootString* GcRootString_GcRootString(GcRootString* slot)
    {
        // The handle starts with a null target, and its value goes into the slot's first 4 bytes.
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(int*)slot = handle.ToInt32();
        return slot;
    }

    /// <summary>
    /// Initializes the base through CSQLiteDataProvider_CSQLiteDataProvider and returns provider unchanged.
    /// CXbtAdminDataProvider_CXbtAdminDataProvider and CXbtDatabaseDataProvider_CXbtDatabaseDataProvider
    /// do the same.
    /// </summary>
    internal static CTextMessageProvider* CTextMessageProvider_CTextMessageProvider(CTextMessageProvider* provider)
    {
        CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*)provider);
        return provider;
    }

    /// <summary>
    /// Formats a value for a WHERE clause. Text that parses as a long is written back in invariant
    /// form, with no quotes. Any other text is wrapped in single quotes with each embedded quote
    /// doubled, and null becomes the empty literal ''.
    /// </summary>
    private static string QuoteSqlValue(string value)
    {
        long number;
        // NumberStyles.Integer allows surrounding whitespace and a leading sign, so " 007 "
        // becomes 7 and "-12" stays -12. "1.5", or a number too large for a long, fails to parse
        // and is quoted as text.
        if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
        {
            return number.ToString(CultureInfo.InvariantCulture);
        }
        // Example: a'b becomes 'a''b', which SQLite reads back as the three characters a'b.
        return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
    }

    internal static CXbtAdminDataProvider* CXbtAdminDataProvider_CXbtAdminDataProvider(CXbtAdminDataProvider* provider)
    {
        CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*)provider);
        return provider;
    }
    /// <summary>
    /// Writes an empty ProbeSerialNumber on every row matching the launcher and tube.
    /// CXbtAdminDataProvider_ClearProbeManufactureDate does the
    /// same for ProbeManufactureDate.
    /// </summary>
    internal static bool CXbtAdminDataProvider_ClearProbeSerialNumber(CXbtAdminDataProvider* provider, string sAutoLauncherNo, string sTubeNo)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("ProbeSerialNumber", "");
        // The dictionary maps column names to new values for CSQLiteDataProvider_Update. The row
        // filter is built from both keys through QuoteSqlValue.
        return CSQLiteDataProvider_Update((CSQLiteDataProvider*)provider, "AutolauncherSequence", dictionary, "AutoLauncherNo =" + QuoteSqlValue(sAutoLauncherNo) + " AND TubeNo=" + QuoteSqlValue(sTubeNo));
    }
    internal static bool CXbtAdminDataProvider_ClearProbeManufactureDate(CXbtAdminDataProvider* provider, string sAutoLauncherNo, string sTubeNo)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("ProbeManufactureDate", "");
        return CSQLiteDataProvider_Update((CSQLiteDataProvider*)provider, "AutolauncherSequence", dictionary, "AutoLauncherNo =" + QuoteSqlValue(sAutoLauncherNo) + " AND TubeNo=" + QuoteSqlValue(sTubeNo));
    }
    internal static bool CXbtAdminDataProvider_UpdateTubeState(CXbtAdminDataProvider* provider, string sAutoLauncherNo, string sTubeNo, int iState)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        // The state is written with the default int ToString, while the resistance in the
        // neighbouring methods is formatted with the invariant culture.
        dictionary.Add("State", iState.ToString());
        return CSQLiteDataProvider_Update((CSQLiteDataProvider*)provider, "AutolauncherSequence", dictionary, "AutoLauncherNo =" + QuoteSqlValue(sAutoLauncherNo) + " AND TubeNo=" + QuoteSqlValue(sTubeNo));
    }
    internal static bool CXbtAdminDataProvider_UpdateTubeResistance(CXbtAdminDataProvider* provider, string sAutoLauncherNo, string sTubeNo, double dResistance)
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        // Invariant formatting keeps '.' as the decimal separator whatever the machine culture is,
        // so 12.5 is always passed as "12.5".
        dictionary.Add("Resistance", dResistance.ToString(CultureInfo.InvariantCulture));
        return CSQLiteDataProvider_Update((CSQLiteDataProvider*)provider, "AutolauncherSequence", dictionary, "AutoLauncherNo =" + QuoteSqlValue(sAutoLauncherNo) + " AND TubeNo=" + QuoteSqlValue(sTubeNo));
    }
    internal static bool CXbtAdminDataProvider_UpdateTubeStateAndResistance(CXbtAdminDataProvider* provider, string sAutoLauncherNo, string sTubeNo, int iState, double dResistance)
    {
        // Both columns are set by the single update call, under the same launcher and tube filter.
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("State", iState.ToString());
        dictionary.Add("Resistance", dResistance.ToString(CultureInfo.InvariantCulture));
        return CSQLiteDataProvider_Update((CSQLiteDataProvider*)provider, "AutolauncherSequence", dictionary, "AutoLauncherNo =" + QuoteSqlValue(sAutoLauncherNo) + " AND TubeNo=" + QuoteSqlValue(sTubeNo));
    }
    /// <summary>
    /// False whenever IsDataBaseExists reports false; IsTableExists is consulted only after it. The
    /// CXbtDatabaseDataProvider checks follow the
    /// same gate.
    /// </summary>
    internal static bool CXbtAdminDataProvider_IsNotificationsTableExists(CXbtAdminDataProvider* provider)
    {
        bool result = false;
        if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)provider) == true)
        {
            result = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)provider, "Notifications");
        }
        return result;
    }
    /// <summary>
    /// The result is null, not an empty table, when the database or the ProfileConfiguration table
    /// is missing, so callers must check for null before reading rows.
    /// </summary>
    internal static DataTable CXbtAdminDataProvider_GetProfileConfiguration(CXbtAdminDataProvider* provider, string sId)
    {
        DataTable result = null;
        if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)provider) == true)
        {
            if (CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)provider, "ProfileConfiguration") == true)
            {
                // Each column is aliased to its own name, so the DataTable column names match the
                // table's columns, and the Id filter is formatted through QuoteSqlValue.
                result = CSQLiteDataProvider_ExecuteQuery((CSQLiteDataProvider*)provider, "SELECT Line \"Line\", MaxDisp \"MaxDisp\", MaxRmsDisp \"MaxRmsDisp\", MinDtDz \"MinDtDz\", MinDtDzDisp \"MinDtDzDisp\", MaxDelt \"MaxDelt\", Max700mDelt \"Max700mDelt\", MaxDepth \"MaxDepth\", Note \"Note\" FROM ProfileConfiguration WHERE Id = " + QuoteSqlValue(sId));
            }
        }
        return result;
    }
    internal static bool CXbtAdminDataProvider_IsBatchesContentTableExists(CXbtAdminDataProvider* provider)
    {
        bool result = false;
        if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)provider) == true)
        {
            result = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)provider, "BatchesContent");
        }
        return result;
    }
    /// <summary>
    /// Unlike CXbtAdminDataProvider_IsBatchesContentTableExists, there is no prior check: the delete
    /// is attempted directly and failure comes back
    /// as false.
    /// </summary>
    internal static bool CXbtAdminDataProvider_DeleteBatchesContent(CXbtAdminDataProvider* provider)
    {
        return CSQLiteDataProvider_EmptyTable((CSQLiteDataProvider*)provider, "BatchesContent");
    }

    internal static CXbtDatabaseDataProvider* CXbtDatabaseDataProvider_CXbtDatabaseDataProvider(CXbtDatabaseDataProvider* provider)
    {
        CSQLiteDataProvider_CSQLiteDataProvider((CSQLiteDataProvider*)provider);
        return provider;
    }
    internal static bool CXbtDatabaseDataProvider_IsMK21MessagesTableExists(CXbtDatabaseDataProvider* provider)
    {
        bool result = false;
        if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)provider) == true)
        {
            result = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)provider, "MK21Messages");
        }
        return result;
    }
    internal static bool CXbtDatabaseDataProvider_IsMK21ErrorMessagesTableExists(CXbtDatabaseDataProvider* provider)
    {
        bool result = false;
        if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)provider) == true)
        {
            result = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)provider, "MK21ErrorMessages");
        }
        return result;
    }
    internal static bool CXbtDatabaseDataProvider_IsMK21OperationStateTableExists(CXbtDatabaseDataProvider* provider)
    {
        bool result = false;
        if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)provider) == true)
        {
            result = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)provider, "MK21OperationState");
        }
        return result;
    }
    internal static bool CXbtDatabaseDataProvider_IsMK21LauncherStateTableExists(CXbtDatabaseDataProvider* provider)
    {
        bool result = false;
        if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)provider) == true)
        {
            result = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)provider, "MK21LauncherState");
        }
        return result;
    }
    internal static bool CXbtDatabaseDataProvider_IsXbtProbesTableExists(CXbtDatabaseDataProvider* provider)
    {
        bool result = false;
        if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)provider) == true)
        {
            result = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)provider, "XbtProbes");
        }
        return result;
    }
    internal static bool CXbtDatabaseDataProvider_IsIxvedorAutolauncherCommandTableExists(CXbtDatabaseDataProvider* provider)
    {
        bool result = false;
        if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)provider) == true)
        {
            result = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)provider, "IxvedorAutolauncherCommand");
        }
        return result;
    }
    internal static bool CXbtDatabaseDataProvider_IsSioErrorMessagesTableExists(CXbtDatabaseDataProvider* provider)
    {
        bool result = false;
        if (CSQLiteDataProvider_IsDataBaseExists((CSQLiteDataProvider*)provider) == true)
        {
            result = CSQLiteDataProvider_IsTableExists((CSQLiteDataProvider*)provider, "SioErrorMessages");
        }
        return result;
    }

    internal static void init_block(TState* state)
    {
        // Resets a state block before a new deflate block. It zeroes the frequency short of every
        // entry in three trees whose entries are 4 bytes apart: L_CODES entries from offset 20,
        // D_CODES from 2312 and BL_CODES from 3828. It then resets the counters and flags stored
        // from offset 110380.
        byte* st = (byte*)state;
        uint count;
        byte* ptr = st + 20;
        for (count = L_CODES; count > 0u; count -= 1u)
        {
            *(short*)ptr = 0;
            ptr += 4;
        }
        count = D_CODES;
        ptr = st + 2312;
        while (count > 0u)
        {
            *(short*)ptr = 0;
            ptr += 4;
            count -= 1u;
        }
        // After the three trees are cleared, the short at offset 1044 is set to 1. Since 20 +
        // 256*4 = 1044, this is the frequency of symbol 256 in the first tree, the end-of-block
        // code that the deflate format writes once at the end of every block.
        byte* blTree = st + 3828;
        for (count = BL_CODES; count > 0u; count -= 1u)
        {
            *(short*)blTree = 0;
            blTree += 4;
        }
        *(short*)(st + 1044) = 1;
        *(int*)(st + 110400) = 0;
        *(int*)(st + 110396) = 0;
        *(int*)(st + 110388) = 0;
        *(int*)(st + 110384) = 0;
        *(int*)(st + 110380) = 0;
        *(sbyte*)(st + 110392) = 0;
        *(sbyte*)(st + 110393) = 1;
    }
    /// <summary>
    /// Restores heap order by sifting the node at heap position k down. The heap is a 1-based int
    /// array at offset 4100, its length is at 6392, and the node depths are bytes at 6400. Nodes
    /// are ordered by the frequency short in tree, and ties go to the shallower node.
    /// </summary>
    internal static void pqdownheap(TState* state, ct_data* tree, int k)
    {
        byte* st = (byte*)state;
        byte* tr = (byte*)tree;
        // The node being moved is held aside while smaller children are shifted up into the hole.
        // It is written back once its slot is found.
        int node = *(int*)(st + k * 4 + 4100);
        int child;
        int right, left, other;
        ushort nodeFreq, otherFreq;
        // Children of heap position k are at 2k and 2k+1. The loop stops when 2k passes the heap
        // length.
        for (child = k << 1; child <= *(int*)(st + 6392); child <<= 1)
        {
            if (child < *(int*)(st + 6392))
            {
                right = *(int*)(st + child * 4 + 4104);
                left = *(int*)(st + child * 4 + 4100);
                // The right child, at heap position child+1 (offset child*4+4104), is chosen when
                // its frequency is lower, or equal with a depth no greater. This keeps the tree
                // shallow when frequencies are tied.
                if (*(ushort*)(tr + right * 4) < *(ushort*)(tr + left * 4) || (*(ushort*)(tr + right * 4) == *(ushort*)(tr + left * 4) && *(st + right + 6400) <= *(st + left + 6400)))
                {
                    child++;
                }
            }
            other = *(int*)(st + child * 4 + 4100);
            nodeFreq = *(ushort*)(tr + node * 4);
            otherFreq = *(ushort*)(tr + other * 4);
            // The node settles once it is no larger than the smaller child under the same
            // frequency-then-depth order.
            if (nodeFreq < otherFreq || (nodeFreq == otherFreq && *(st + node + 6400) <= *(st + other + 6400)))
            {
                break;
            }
            *(int*)(st + k * 4 + 4100) = other;
            k = child;
        }
        *(int*)(st + k * 4 + 4100) = node;
    }
    /// <summary>
    /// Builds a Huffman tree for one descriptor. Every symbol with a nonzero frequency goes into
    /// the min-heap. The two lightest entries are merged again and again into new internal nodes
    /// numbered from elements upward, until one root remains. The removed nodes are stacked at the
    /// top of the heap array, counting down from HEAP_SIZE, and gen_bitlen and gen_codes then run
    /// on the finished tree.
    /// </summary>
    internal static void build_tree(TState* state, tree_desc* desc)
    {
        byte* st = (byte*)state;
        // The descriptor holds the tree pointer at offset 0, a static tree pointer at 4 (possibly
        // null), the symbol count at 16, and receives the largest used code at 24.
        ct_data* tree = (ct_data*)*(int*)desc;
        byte* tr = (byte*)tree;
        byte* staticTree = (byte*)*(int*)((byte*)desc + 4);
        int elements = *(int*)((byte*)desc + 16);
        int maxCode = -1;
        int node = elements;
        int n;
        *(int*)(st + 6392) = 0;
        *(int*)(st + 6396) = HEAP_SIZE;
        // Each entry has a frequency short at offset 0 and a second short at offset 2. Symbols
        // with zero frequency get 0 written there and stay out of the heap.
        for (n = 0; n < elements; n++)
        {
            if (*(ushort*)(tr + n * 4) != 0)
            {
                maxCode = n;
                *(int*)(st + 6392) = *(int*)(st + 6392) + 1;
                *(int*)(st + *(int*)(st + 6392) * 4 + 4100) = n;
                *(st + n + 6400) = 0;
            }
            else
            {
                *(short*)(tr + n * 4 + 2) = 0;
            }
        }
        // A code needs at least two leaves, so while the heap holds fewer than two, a symbol is
        // added with a forced frequency of 1. With no used symbols, maxCode goes from -1 to 0 and
        // then 1, adding symbols 0 and 1. With only symbol 5 used, maxCode is already 5, so symbol
        // 0 is added.
        while (*(int*)(st + 6392) < 2)
        {
            int newNode;
            if (maxCode < 2)
            {
                maxCode = maxCode + 1;
                newNode = maxCode;
            }
            else
            {
                newNode = 0;
            }
            *(int*)(st + 6392) = *(int*)(st + 6392) + 1;
            *(int*)(st + *(int*)(st + 6392) * 4 + 4100) = newNode;
            *(short*)(tr + newNode * 4) = 1;
            *(st + newNode + 6400) = 0;
            *(int*)(st + 110396) = *(int*)(st + 110396) - 1;
            // Each forced symbol lowers the counter at 110396 by one. When a static tree exists,
            // it also lowers the counter at 110400 by the static tree's short for that symbol.
            if (staticTree != null)
            {
                *(int*)(st + 110400) = *(int*)(st + 110400) - *(ushort*)(staticTree + newNode * 4 + 2);
            }
        }
        *(int*)((byte*)desc + 24) = maxCode;
        // Heapify: sifting down from position length/2 to 1 turns the unordered array into a
        // min-heap.
        for (n = *(int*)(st + 6392) / 2; n >= 1; n--)
        {
            pqdownheap(state, tree, n);
        }
        do
        {
            // The smallest node n is taken from position 1 (offset 4104). The last heap entry
            // moves to the top and is sifted down, so position 1 then holds the next smallest
            // node, m.
            n = *(int*)(st + 4104);
            int heapLength = *(int*)(st + 6392);
            *(int*)(st + 4104) = *(int*)(st + heapLength * 4 + 4100);
            *(int*)(st + 6392) = heapLength - 1;
            pqdownheap(state, tree, 1);
            // n and m are stacked downward from the heap top, in removal order, before their
            // parent is built from the sum of their frequencies.
            int m = *(int*)(st + 4104);
            *(int*)(st + 6396) = *(int*)(st + 6396) - 1;
            *(int*)(st + *(int*)(st + 6396) * 4 + 4100) = n;
            *(int*)(st + 6396) = *(int*)(st + 6396) - 1;
            *(int*)(st + *(int*)(st + 6396) * 4 + 4100) = m;
            *(short*)(tr + node * 4) = (short)(*(ushort*)(tr + m * 4) + *(ushort*)(tr + n * 4));
            // The parent's depth is one more than the deeper child's depth. The parent index is
            // written into the second short of both children, which then holds the parent link
            // rather than a length.
            byte depthM = *(st + 6400 + m);
            byte depthN = *(st + 6400 + n);
            byte depth;
            if (depthN >= depthM)
            {
                depth = depthN;
            }
            else
            {
                depth = depthM;
            }
            *(sbyte*)(st + 6400 + node) = (sbyte)(depth + 1);
            *(ushort*)(tr + m * 4 + 2) = (ushort)node;
            *(ushort*)(tr + n * 4 + 2) = (ushort)node;
            *(int*)(st + 4104) = node;
            // The parent replaces the top of the heap and is sifted down. The next internal node
            // gets the next free index.
            node++;
            pqdownheap(state, tree, 1);
        }
        while (*(int*)(st + 6392) >= 2);
        *(int*)(st + 6396) = *(int*)(st + 6396) - 1;
        *(int*)(st + *(int*)(st + 6396) * 4 + 4100) = *(int*)(st + 4104);
        // The last heap entry is the root. It is stacked below all other removed nodes, then
        // gen_bitlen and gen_codes are run with state and the tree.
        gen_bitlen(state, desc);
        gen_codes(state, tree, maxCode);
    }
    /// <summary>
    /// Counts, in the code-length tree at offset 3828, how often each code length and each deflate
    /// repeat code would be used to send the lengths of tree[0..max_code]. Runs of equal lengths
    /// are grouped using the repeat codes 16, 17 and 18 of the deflate format.
    /// </summary>
    internal static void scan_tree(TState* state, ct_data* tree, int max_code)
    {
        byte* st = (byte*)state;
        int prevLength = -1;
        // The second short of each entry is taken here as its code length. nextLength looks one
        // entry ahead of the length being counted.
        int nextLength = *(ushort*)((byte*)tree + 2);
        int count = 0;
        int maxCount = 7;
        int minCount = 4;
        // A run of zeros may be up to 138 long and needs only 3 entries to be worth a repeat code.
        // Other lengths allow runs of 7 and need 4.
        if (nextLength == 0)
        {
            maxCount = 138;
            minCount = 3;
        }
        *(short*)((byte*)tree + max_code * 4 + 6) = -1;
        // Entry max_code+1 gets -1 as its length, a value no real length matches, so the last run
        // is always closed inside the loop.
        if (0 <= max_code)
        {
            byte* ptr = (byte*)tree + 6;
            int remaining = max_code + 1;
            do
            {
                int currentLength = nextLength;
                nextLength = *(ushort*)ptr;
                count++;
                // A run is closed when the next length differs or the run reaches its maximum
                // size.
                if (count >= maxCount || currentLength != nextLength)
                {
                    // Runs too short for a repeat code add count to that length's own frequency.
                    if (count < minCount)
                    {
                        *(short*)(st + currentLength * 4 + 3828) = (short)(*(ushort*)(st + currentLength * 4 + 3828) + count);
                    }
                    else if (currentLength != 0)
                    {
                        // A nonzero run sends its length once, unless it continues the previous
                        // run, and then one repeat code 16. Offset 3892 = 3828 + 16*4. Example:
                        // five 8s after a different length add 1 to length 8 and 1 to code 16.
                        if (currentLength != prevLength)
                        {
                            *(short*)(st + currentLength * 4 + 3828) = (short)(*(ushort*)(st + currentLength * 4 + 3828) + 1);
                        }
                        *(short*)(st + 3892) = (short)(*(ushort*)(st + 3892) + 1);
                    }
                    else if (count <= 10)
                    {
                        *(short*)(st + 3896) = (short)(*(ushort*)(st + 3896) + 1);
                    }
                    else
                    {
                        *(short*)(st + 3900) = (short)(*(ushort*)(st + 3900) + 1);
                    }
                    count = 0;
                    prevLength = currentLength;
                    // The limits for the next run depend on what follows. Zeros get 138 and 3. A
                    // run that stopped only because it hit its maximum continues the same length,
                    // so it gets 6 and 3, since no new explicit length is sent. Anything else gets
                    // 7 and 4.
                    if (nextLength == 0)
                    {
                        maxCount = 138;
                        minCount = 3;
                    }
                    else if (currentLength == nextLength)
                    {
                        maxCount = 6;
                        minCount = 3;
                    }
                    else
                    {
                        maxCount = 7;
                        minCount = 4;
                    }
                }
                ptr += 4;
                remaining--;
            }
            while ((uint)remaining > 0U);
        }
    }
    /// <summary>
    /// Compresses the whole input with greedy matching. At each position it inserts the next three
    /// bytes into the hash chains, asks longest_match for a match, and emits either a match or a
    /// literal through ct_tally. It returns the result of the final flush_block, whose last flag is
    /// 1.
    /// </summary>
    internal static uint deflate_fast(TState* state)
    {
        byte* st = (byte*)state;
        int blockStart;
        sbyte* blockData;
        uint matchLength = 0U;
        uint hashHead = 0U;
        *(int*)(st + 438144) = 2;
        // Offset 438160 holds the count of bytes still to process. It drops as the position at
        // 438148 advances and is refilled by fill_window.
        if (*(int*)(st + 438160) != 0)
        {
            do
            {
                int flush;
                // With at least three bytes ahead, the rolling hash at 438140 is updated. It is
                // shifted left by 5, XORed with the byte two places ahead (window at 110448, so
                // +110450 is position+2) and masked to 15 bits. The old chain head for that hash
                // goes into the previous-link array at 175984, indexed by position & 32767, and
                // the position becomes the new head at 307056.
                if ((uint)(*(int*)(st + 438160)) >= 3U)
                {
                    int start = *(int*)(st + 438148);
                    uint hash = (uint)((*(st + start + 110450) ^ *(int*)(st + 438140) << 5) & 32767);
                    *(int*)(st + 438140) = (int)hash;
                    hashHead = (uint)(*(int*)(st + (int)hash * 4 + 307056));
                    *(int*)(st + (start & 32767) * 4 + 175984) = (int)hashHead;
                    *(int*)(st + *(int*)(st + 438140) * 4 + 307056) = *(int*)(st + 438148);
                }
                // A match is searched for only when the chain has an earlier position and the
                // distance is at most 32506, which equals 32768 - 262 so that lookahead bytes are
                // never read past the window.
                if (hashHead != 0U && (uint)(*(int*)(st + 438148) - (int)hashHead) <= 32506U)
                {
                    uint lookahead = (uint)(*(int*)(st + 438160));
                    // The value at 438176 is capped to the bytes left, and the match length is
                    // clipped again after the search, so a match never reaches past the input.
                    if ((uint)(*(int*)(st + 438176)) > lookahead)
                    {
                        *(int*)(st + 438176) = (int)lookahead;
                    }
                    matchLength = (uint)longest_match(state, hashHead);
                    lookahead = (uint)(*(int*)(st + 438160));
                    if (matchLength > lookahead)
                    {
                        matchLength = lookahead;
                    }
                }
                // Matches are tallied as distance and length-3. The distance uses the match start
                // at 438152.
                if (matchLength >= 3U)
                {
                    flush = ct_tally(state, *(int*)(st + 438148) - *(int*)(st + 438152), (int)matchLength - 3);
                    *(int*)(st + 438160) = *(int*)(st + 438160) - (int)matchLength;
                    uint remaining = (uint)(*(int*)(st + 438160));
                    // Short matches, up to the limit at 438168, have every covered position after
                    // the first inserted into the hash chains. Longer ones are skipped over, and
                    // the hash is rebuilt from the two bytes at the new position.
                    if (matchLength <= (uint)(*(int*)(st + 438168)) && remaining >= 3U)
                    {
                        // The first byte of the match was already inserted above, so length-1
                        // positions remain. For a 5-byte match at p, positions p+1 to p+4 are
                        // inserted and the final increment leaves the position at p+5.
                        matchLength -= 1U;
                        byte* window = st + 110450;
                        do
                        {
                            *(int*)(st + 438148) = *(int*)(st + 438148) + 1;
                            uint position = (uint)(*(int*)(st + 438148));
                            uint hash = (uint)((*(window + (int)position) ^ *(int*)(st + 438140) << 5) & 32767);
                            *(int*)(st + 438140) = (int)hash;
                            hashHead = (uint)(*(int*)(st + (int)hash * 4 + 307056));
                            *(int*)(st + (int)(position & 32767U) * 4 + 175984) = (int)hashHead;
                            *(int*)(st + *(int*)(st + 438140) * 4 + 307056) = *(int*)(st + 438148);
                            matchLength -= 1U;
                        }
                        while (matchLength != 0U);
                        *(int*)(st + 438148) = *(int*)(st + 438148) + 1;
                    }
                    else
                    {
                        *(int*)(st + 438148) = *(int*)(st + 438148) + (int)matchLength;
                        matchLength = 0U;
                        byte* current = st + *(int*)(st + 438148);
                        uint first = *(current + 110448);
                        *(int*)(st + 438140) = (int)first;
                        *(int*)(st + 438140) = (*(current + 110449) ^ (int)first << 5) & 32767;
                    }
                }
                else
                {
                    // With no usable match, one byte is sent as a literal and the position moves
                    // one step.
                    flush = ct_tally(state, 0, *(st + *(int*)(st + 438148) + 110448));
                    *(int*)(st + 438160) = *(int*)(st + 438160) - 1;
                    *(int*)(st + 438148) = *(int*)(st + 438148) + 1;
                }
                // A nonzero ct_tally result ends the current block. The block runs from the start
                // at 438132 to the current position, with a null data pointer when that start is
                // negative, and the next block starts where this one ended.
                if (flush != 0)
                {
                    blockStart = *(int*)(st + 438132);
                    if (blockStart >= 0)
                    {
                        blockData = (sbyte*)(st + blockStart + 110448);
                    }
                    else
                    {
                        blockData = null;
                    }
                    flush_block(state, blockData, (uint)(*(int*)(st + 438148) - blockStart), 0);
                    *(int*)(st + 438132) = *(int*)(st + 438148);
                }
                // Below 262 bytes of lookahead, fill_window is called before the next step, so a
                // maximal match and the three hashed bytes are available.
                if ((uint)(*(int*)(st + 438160)) < 262U)
                {
                    fill_window(state);
                }
            }
            while (*(int*)(st + 438160) != 0);
        }
        blockStart = *(int*)(st + 438132);
        if (blockStart >= 0)
        {
            blockData = (sbyte*)(st + blockStart + 110448);
        }
        else
        {
            blockData = null;
        }
        // Whatever remains since the last block start is flushed with the last-block flag set to
        // 1, and that call's result is returned.
        return flush_block(state, blockData, (uint)(*(int*)(st + 438148) - blockStart), 1);
    }
    /// <summary>
    /// Compresses with lazy matching. A match found at one position is held back for one step, and
    /// it is emitted only if the next position does not yield a longer match. Otherwise the held
    /// byte is sent as a literal. Offset 438144 carries the previous match length between steps.
    /// </summary>
    internal static uint deflate(TState* state)
    {
        byte* st = (byte*)state;
        int blockStart;
        sbyte* blockData;
        uint hashHead = 0u;
        uint matchLength = 2u;
        uint prevLength;
        int matchAvailable = 0;
        // At levels 3 and below (the int at offset 4), the greedy deflate_fast is used instead.
        if (*(int*)(st + 4) <= 3) { return deflate_fast(state); }
        if (*(int*)(st + 438160) != 0)
        {
            do
            {
                if ((uint)(*(int*)(st + 438160)) >= 3u)
                {
                    int start = *(int*)(st + 438148);
                    uint hash = (uint)((*(st + start + 110450) ^ *(int*)(st + 438140) << 5) & 32767);
                    *(int*)(st + 438140) = (int)hash;
                    hashHead = (uint)(*(int*)(st + (int)hash * 4 + 307056));
                    *(int*)(st + (start & 32767) * 4 + 175984) = (int)hashHead;
                    *(int*)(st + *(int*)(st + 438140) * 4 + 307056) = *(int*)(st + 438148);
                }
                *(int*)(st + 438144) = (int)matchLength;
                // The previous match's start is saved before longest_match overwrites 438152,
                // because an emitted match uses the earlier start.
                uint prevMatch = (uint)(*(int*)(st + 438152));
                matchLength = 2u;
                // Searching is skipped when the previous match is already at least the limit at
                // 438168. In that case matchLength stays 2, so the previous match is emitted right
                // away.
                if (hashHead != 0U && (uint)(*(int*)(st + 438144)) < (uint)(*(int*)(st + 438168)) && (uint)(*(int*)(st + 438148) - (int)hashHead) <= 32506U)
                {
                    uint lookahead = (uint)(*(int*)(st + 438160));
                    if ((uint)(*(int*)(st + 438176)) > lookahead)
                    {
                        *(int*)(st + 438176) = (int)lookahead;
                    }
                    matchLength = (uint)longest_match(state, hashHead);
                    lookahead = (uint)(*(int*)(st + 438160));
                    if (matchLength > lookahead)
                    {
                        matchLength = lookahead;
                    }
                    // A 3-byte match farther than 4096 bytes back is dropped to 2, so it counts as
                    // no match.
                    if (matchLength == 3U && (uint)(*(int*)(st + 438148) - *(int*)(st + 438152)) > 4096U)
                    {
                        matchLength = 2U;
                    }
                }
                prevLength = (uint)(*(int*)(st + 438144));
                // If the current match is no longer than the previous one, the previous match is
                // emitted. It began one byte earlier, hence the distance start-prevMatch-1.
                if (prevLength >= 3U && matchLength <= prevLength)
                {
                    int start = *(int*)(st + 438148);
                    // maxInsert is the last position with three bytes still ahead. Later positions
                    // in the match are passed over without hashing.
                    uint maxInsert = (uint)(*(int*)(st + 438160) + start - 3);
                    int flush = ct_tally(state, start - (int)prevMatch - 1, (int)prevLength - 3);
                    // prevLength bytes are consumed, but one was already counted when this
                    // position was reached, so lookahead drops by prevLength-1. Example: with
                    // prevLength 5 at position s, the loop runs 3 times and the final increment
                    // leaves the position at s+4, just past the match that started at s-1.
                    prevLength = (uint)(*(int*)(st + 438144));
                    *(int*)(st + 438160) = *(int*)(st + 438160) + (1 - (int)prevLength);
                    *(int*)(st + 438144) = (int)prevLength - 2;
                    do
                    {
                        *(int*)(st + 438148) = *(int*)(st + 438148) + 1;
                        uint position = (uint)(*(int*)(st + 438148));
                        if (position <= maxInsert)
                        {
                            uint hash = (uint)((*(st + (int)position + 110450) ^ *(int*)(st + 438140) << 5) & 32767);
                            *(int*)(st + 438140) = (int)hash;
                            hashHead = (uint)(*(int*)(st + (int)hash * 4 + 307056));
                            *(int*)(st + (int)(position & 32767U) * 4 + 175984) = (int)hashHead;
                            *(int*)(st + *(int*)(st + 438140) * 4 + 307056) = *(int*)(st + 438148);
                        }
                        *(int*)(st + 438144) = *(int*)(st + 438144) - 1;
                    }
                    while (*(int*)(st + 438144) != 0);
                    *(int*)(st + 438148) = *(int*)(st + 438148) + 1;
                    uint end = (uint)(*(int*)(st + 438148));
                    // After a match is emitted no literal is pending, and matchLength 2 keeps the
                    // next step from seeing a held match.
                    matchAvailable = 0;
                    matchLength = 2U;
                    if (flush != 0)
                    {
                        blockStart = *(int*)(st + 438132);
                        if (blockStart >= 0)
                        {
                            blockData = (sbyte*)(st + blockStart + 110448);
                        }
                        else
                        {
                            blockData = null;
                        }
                        flush_block(state, blockData, end - (uint)blockStart, 0);
                        *(int*)(st + 438132) = *(int*)(st + 438148);
                    }
                }
                else if (matchAvailable != 0)
                {
                    // The byte before the current position (offset 110447 = 110448 - 1) is the one
                    // held back last step. It now goes out as a literal, and the current match
                    // waits in turn.
                    if (ct_tally(state, 0, *(st + *(int*)(st + 438148) + 110447)) != 0)
                    {
                        blockStart = *(int*)(st + 438132);
                        if (blockStart >= 0)
                        {
                            blockData = (sbyte*)(st + blockStart + 110448);
                        }
                        else
                        {
                            blockData = null;
                        }
                        flush_block(state, blockData, (uint)(*(int*)(st + 438148) - blockStart), 0);
                        *(int*)(st + 438132) = *(int*)(st + 438148);
                    }
                    *(int*)(st + 438148) = *(int*)(st + 438148) + 1;
                    *(int*)(st + 438160) = *(int*)(st + 438160) - 1;
                }
                else
                {
                    // The first match at a new place is only remembered. The byte is sent later,
                    // either as a literal or as part of this match.
                    matchAvailable = 1;
                    *(int*)(st + 438148) = *(int*)(st + 438148) + 1;
                    *(int*)(st + 438160) = *(int*)(st + 438160) - 1;
                }
                if ((uint)(*(int*)(st + 438160)) < 262U)
                {
                    fill_window(state);
                }
            }
            while (*(int*)(st + 438160) != 0);
            // A byte still held when input runs out is sent as a literal. Its ct_tally result is
            // not checked because the final flush follows.
            if (matchAvailable != 0)
            {
                ct_tally(state, 0, *(st + *(int*)(st + 438148) + 110447));
            }
        }
        blockStart = *(int*)(st + 438132);
        if (blockStart >= 0)
        {
            blockData = (sbyte*)(st + blockStart + 110448);
        }
        else
        {
            blockData = null;
        }
        // The last block, from the block start at 438132 to the current position, is flushed with
        // the last-block flag 1, and that result is returned.
        return flush_block(state, blockData, (uint)(*(int*)(st + 438148) - blockStart), 1);
    }
}
