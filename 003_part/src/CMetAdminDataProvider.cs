/*
 * Reads and updates the instrument and code-value tables of a SQLite metadata database whose file
 * path sits in a GCHandle at offset 4 of the provider. Each table check first confirms that the
 * file exists on disk and only then calls TableExists, so a missing file gives false without a
 * connection being opened. The setters act only when that check passes, and they hand Update a
 * one-column dictionary plus a WHERE clause whose key is single-quoted after EscapeSqlQuotes. The
 * provider pointer is cast to CSQLiteDataProvider for the shared helpers, so the path read here at
 * offset 4 is the one SetDataSourcePath stores.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

internal partial class Module1
{
	/// <summary>
	/// Doubles the single quotes so a value can sit inside a single-quoted SQL literal. For
	/// example, a'b becomes a''b. A null value stays null.
	/// </summary>
	private static string EscapeSqlQuotes(string value)
	{
		return value == null ? null : value.Replace("'", "''");
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool MetaDataTableExists(CMetAdminDataProvider* e)
	{
		bool exists = false;
		// Offset 4 holds a GCHandle to the database path, so the int stored there is turned back
		// into the handle to read the path.
		GCHandle pathHandle = (GCHandle)new IntPtr(*(int*)((byte*)e + 4));
		if (File.Exists((string)pathHandle.Target))
		{
			// When the table is missing, TableExists returns false and also records a not-found
			// message in the provider's error slot.
			exists = Module1.TableExists((CSQLiteDataProvider*)e, "MetaData");
		}
		return exists;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool LastTransmissionTableExists(CMetAdminDataProvider* e)
	{
		bool exists = false;
		GCHandle pathHandle = (GCHandle)new IntPtr(*(int*)((byte*)e + 4));
		if (File.Exists((string)pathHandle.Target))
		{
			exists = Module1.TableExists((CSQLiteDataProvider*)e, "LastTransmission");
		}
		return exists;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AutoImetInstrumentsTableExists(CMetAdminDataProvider* e)
	{
		bool exists = false;
		GCHandle pathHandle = (GCHandle)new IntPtr(*(int*)((byte*)e + 4));
		if (File.Exists((string)pathHandle.Target))
		{
			exists = Module1.TableExists((CSQLiteDataProvider*)e, "AutoImetInstruments");
		}
		return exists;
	}

	internal unsafe static void SetInstrumentActive(CMetAdminDataProvider* e, string sInstrument, [MarshalAs(UnmanagedType.U1)] bool bActive)
	{
		if (Module1.AutoImetInstrumentsTableExists(e))
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// Quoting example: an instrument named A'1 becomes 'A''1', so the filter reads
			// Instrument = 'A''1'.
			string quotedInstrument = string.Concat(new object[]
			{
				"'",
				Module1.EscapeSqlQuotes(sInstrument),
				"'"
			});
			// The flag is stored as the text 1 or 0, because the dictionary carries only strings.
			dictionary.Add("Active", bActive ? "1" : "0");
			// Only rows whose Instrument matches are changed, and a name with no matching row
			// changes nothing.
			Module1.Update((CSQLiteDataProvider*)e, "AutoImetInstruments", dictionary, string.Format("Instrument = {0}", quotedInstrument));
			IDisposable disposable = dictionary as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}

	internal unsafe static void SetInstrumentSequence(CMetAdminDataProvider* e, string sInstrument, int iSequence)
	{
		if (Module1.AutoImetInstrumentsTableExists(e))
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			string quotedInstrument = string.Concat(new object[]
			{
				"'",
				Module1.EscapeSqlQuotes(sInstrument),
				"'"
			});
			// The sequence is written as its decimal text, so 3 becomes "3" and -2 becomes "-2".
			dictionary.Add("Sequence", iSequence.ToString());
			Module1.Update((CSQLiteDataProvider*)e, "AutoImetInstruments", dictionary, string.Format("Instrument = {0}", quotedInstrument));
			IDisposable disposable = dictionary as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}

	internal unsafe static DataTable GetInstrumentRecord(CMetAdminDataProvider* e, string sInstrument)
	{
		// Stays null when the file or the table is missing. Otherwise the result is a table that
		// may have zero rows, and query errors surface as the Exception that ExecuteQuery throws.
		DataTable dataTable = null;
		GCHandle pathHandle = (GCHandle)new IntPtr(*(int*)((byte*)e + 4));
		if (File.Exists((string)pathHandle.Target))
		{
			bool tableExists = Module1.TableExists((CSQLiteDataProvider*)e, "AutoImetInstruments");
			if (tableExists)
			{
				// The columns are aliased to Instrument and Sequence, so callers read them by
				// those names.
				dataTable = Module1.ExecuteQuery((CSQLiteDataProvider*)e, "SELECT Instrument \"Instrument\", Sequence \"Sequence\" FROM AutoImetInstruments WHERE Instrument = '" + Module1.EscapeSqlQuotes(sInstrument) + "'");
			}
		}
		return dataTable;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AutoImetBBXXTableExists(CMetAdminDataProvider* e)
	{
		bool exists = false;
		GCHandle pathHandle = (GCHandle)new IntPtr(*(int*)((byte*)e + 4));
		if (File.Exists((string)pathHandle.Target))
		{
			exists = Module1.TableExists((CSQLiteDataProvider*)e, "AutoImetBBXX");
		}
		return exists;
	}

	/// <summary>
	/// The code value is escaped, but the new value is passed as it is to Update. A code with no
	/// matching row updates nothing.
	/// </summary>
	internal unsafe static void SetAutoImetBBXXValue(CMetAdminDataProvider* e, string sCode, string sValue)
	{
		if (Module1.AutoImetBBXXTableExists(e))
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("Value", sValue);
			string quotedCode = string.Concat(new object[]
			{
				"'",
				Module1.EscapeSqlQuotes(sCode),
				"'"
			});
			Module1.Update((CSQLiteDataProvider*)e, "AutoImetBBXX", dictionary, string.Format("Code = {0}", quotedCode));
			IDisposable disposable = dictionary as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool MetBBXXTableExists(CMetAdminDataProvider* e)
	{
		bool exists = false;
		GCHandle pathHandle = (GCHandle)new IntPtr(*(int*)((byte*)e + 4));
		if (File.Exists((string)pathHandle.Target))
		{
			exists = Module1.TableExists((CSQLiteDataProvider*)e, "MetBBXX");
		}
		return exists;
	}

	/// <summary>
	/// Mirrors SetAutoImetBBXXValue but targets the separate MetBBXX table, which is also filtered
	/// on Code.
	/// </summary>
	internal unsafe static void SetMetBBXXValue(CMetAdminDataProvider* e, string sCode, string sValue)
	{
		if (Module1.MetBBXXTableExists(e))
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("Value", sValue);
			string quotedCode = string.Concat(new object[]
			{
				"'",
				Module1.EscapeSqlQuotes(sCode),
				"'"
			});
			Module1.Update((CSQLiteDataProvider*)e, "MetBBXX", dictionary, string.Format("Code = {0}", quotedCode));
			IDisposable disposable = dictionary as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}
}
/// <summary>
/// An 8-byte native layout whose only managed hook releases it through ReleaseSharedPointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass, DebugInfoInPDB, MiscellaneousBits(64)]
internal struct SharedPointer
{
	[SpecialName]
	public unsafe static void ReleaseShared(SharedPointer* e)
	{
		Module1.ReleaseSharedPointer(e);
	}
}
