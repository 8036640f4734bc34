/*
 * Wraps SQLite access behind a native provider that keeps three GCHandle slots: the last error
 * message at offset 0, the database path at 4 and the connection string at 8. SetDataSourcePath
 * fills the path and connection-string slots, and every other method opens a fresh connection from
 * the string at offset 8 and closes it before returning. TestConnection and TableExists report
 * failure by returning false and storing the exception message in the error slot. ExecuteQuery and
 * ExecuteNonQuery close whatever they opened and then throw a new Exception that carries only the
 * message.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

internal partial class Module1
{
	internal unsafe static void SetDataSourcePath(CSQLiteDataProvider* e, string sDataBasePath)
	{
		GCHandle pathHandle = (GCHandle)new IntPtr(*(int*)((byte*)e + 4));
		pathHandle.Target = sDataBasePath;
		GCHandle connectionHandle = (GCHandle)new IntPtr(*(int*)((byte*)e + 8));
		// The connection string is rebuilt from the path just stored. For example, C:\met\data.db
		// gives Data Source=C:\met\data.db.
		connectionHandle.Target = "Data Source=" + (string)((GCHandle)new IntPtr(*(int*)((byte*)e + 4))).Target;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TestConnection(CSQLiteDataProvider* e)
	{
		SQLiteConnection connection = null;
		bool result = true;
		GCHandle errorHandle = (GCHandle)new IntPtr(*(int*)e);
		object lastError = errorHandle.Target;
		bool result2;
		try
		{
			// Success means only that Open worked: the connection is closed again at once and true
			// is returned.
			connection = new SQLiteConnection(Module1.GetHandleMessage((GcRootString*)((byte*)e + 8)));
			connection.Open();
			connection.Close();
			if (connection != null)
			{
				connection.Dispose();
			}
			result2 = result;
		}
		catch (Exception ex)
		{
			// The failure text replaces whatever the error slot held before.
			result = false;
			string message = ex.Message;
			GCHandle messageHandle = (GCHandle)new IntPtr(*(int*)e);
			messageHandle.Target = message;
			IDisposable disposable = ex as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			if (connection != null && connection.State == ConnectionState.Open)
			{
				connection.Close();
				connection.Dispose();
			}
			result2 = result;
		}
		return result2;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TableExists(CSQLiteDataProvider* e, string sTableName)
	{
		SQLiteConnection connection = null;
		bool result = false;
		GCHandle errorHandle = (GCHandle)new IntPtr(*(int*)e);
		object lastError = errorHandle.Target;
		// An empty name skips the database entirely and stores a fixed message instead of running
		// a query.
		if (sTableName.Length > 0)
		{
			try
			{
				connection = new SQLiteConnection(Module1.GetHandleMessage((GcRootString*)((byte*)e + 8)));
				connection.Open();
				// The schema table lists the database's tables. The filter doubles quotes so that
				// a name like a'b still forms a valid expression.
				if (connection.GetSchema("Tables").Select("Table_Name = '" + sTableName.Replace("'", "''") + "'").Length > 0)
				{
					result = true;
				}
				else
				{
					// A missing table is not an exception: the result stays false and the message
					// names the table and the path from offset 4.
					Module1.SetHandleMessage((GcRootString*)e, string.Concat(new string[]
					{
						"Table '",
						sTableName,
						"' in ",
						Module1.GetHandleMessage((GcRootString*)((byte*)e + 4)),
						" doesn't exist."
					}));
				}
				connection.Close();
				if (connection != null)
				{
					connection.Dispose();
				}
			}
			catch (Exception ex)
			{
				// A failure to open the connection or to read the schema also yields false, with
				// the exception text placed in the error slot.
				string message = ex.Message;
				GCHandle messageHandle = (GCHandle)new IntPtr(*(int*)e);
				messageHandle.Target = message;
				IDisposable disposable = ex as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
				if (connection != null && connection.State == ConnectionState.Open)
				{
					connection.Close();
					connection.Dispose();
				}
			}
		}
		else
		{
			string text = "CSQLiteDataProvider::IsTableExists - Table name empty.";
			GCHandle messageHandle = (GCHandle)new IntPtr(*(int*)e);
			messageHandle.Target = text;
		}
		return result;
	}

	internal unsafe static DataTable ExecuteQuery(CSQLiteDataProvider* e, string sql)
	{
		SQLiteConnection connection = null;
		SQLiteCommand command = null;
		SQLiteDataReader reader = null;
		// Created before the try, so a successful query that returns no rows still gives an empty
		// table rather than null.
		DataTable dataTable = new DataTable();
		GCHandle errorHandle = (GCHandle)new IntPtr(*(int*)e);
		object lastError = errorHandle.Target;
		DataTable result;
		try
		{
			connection = new SQLiteConnection(Module1.GetHandleMessage((GcRootString*)((byte*)e + 8)));
			connection.Open();
			command = new SQLiteCommand(connection);
			command.CommandText = sql;
			reader = command.ExecuteReader();
			// Load reads every row into memory, so the reader and the connection can be closed
			// right after it.
			dataTable.Load(reader);
			reader.Close();
			connection.Close();
			if (connection != null)
			{
				connection.Dispose();
			}
			if (command != null)
			{
				command.Dispose();
			}
			result = dataTable;
		}
		catch (Exception ex)
		{
			string message = ex.Message;
			IDisposable disposable = ex as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			if (reader != null && !reader.IsClosed)
			{
				reader.Close();
			}
			if (connection != null && connection.State == ConnectionState.Open)
			{
				connection.Close();
				connection.Dispose();
			}
			if (command != null)
			{
				command.Dispose();
			}
			// Only the message survives. The original exception type and stack trace are not
			// carried over, and the error slot is not updated here.
			throw new Exception(message);
		}
		return result;
	}

	internal unsafe static int ExecuteNonQuery(CSQLiteDataProvider* e, string sql)
	{
		SQLiteConnection connection = null;
		SQLiteCommand command = null;
		GCHandle errorHandle = (GCHandle)new IntPtr(*(int*)e);
		object lastError = errorHandle.Target;
		int result;
		try
		{
			connection = new SQLiteConnection(Module1.GetHandleMessage((GcRootString*)((byte*)e + 8)));
			connection.Open();
			command = new SQLiteCommand(connection);
			command.CommandText = sql;
			// The driver's count of affected rows is returned unchanged.
			int rowsAffected = command.ExecuteNonQuery();
			connection.Close();
			if (connection != null)
			{
				connection.Dispose();
			}
			if (command != null)
			{
				command.Dispose();
			}
			result = rowsAffected;
		}
		catch (Exception ex)
		{
			string message = ex.Message;
			IDisposable disposable = ex as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			if (connection != null && connection.State == ConnectionState.Open)
			{
				connection.Close();
				connection.Dispose();
			}
			if (command != null)
			{
				command.Dispose();
			}
			// This follows the same rethrow rule as ExecuteQuery, so callers must catch Exception.
			throw new Exception(message);
		}
		return result;
	}
}
namespace std
{
	[MiscellaneousBits(64), DebugInfoInPDB, NativeCppClass]
	internal struct CStringVectorAllocator
	{
		[SpecialName]
		public unsafe static void CopyFrom(CStringVectorAllocator* e, CStringVectorAllocator* f)
		{
		}
	}
}
/// <summary>
/// Release goes through ReleaseOwnedPointer, and this type has no copy hook.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), DebugInfoInPDB, NativeCppClass, MiscellaneousBits(64)]
internal struct OwnedPointer
{
	[SpecialName]
	public unsafe static void ReleaseOwned(OwnedPointer* e)
	{
		Module1.ReleaseOwnedPointer(e);
	}
}
[DebugInfoInPDB, MiscellaneousBits(64), NativeCppClass]
internal struct RowAllocator
{
	[SpecialName]
	public unsafe static void CopyFrom(RowAllocator* e, RowAllocator* f)
	{
	}
}
[NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct DoubleAllocator
{
	[SpecialName]
	public unsafe static void CopyFrom(DoubleAllocator* e, DoubleAllocator* f)
	{
	}
}
namespace std
{
	[NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
	internal struct CStringAllocator
	{
		[SpecialName]
		public unsafe static void CopyFrom(CStringAllocator* e, CStringAllocator* f)
		{
		}
	}
}
