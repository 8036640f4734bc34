// The SQLite provider's construction, release and update, which the met admin provider calls:
// three gcroot strings (message 0, path 4, connection string 8), and an UPDATE whose values are
// parameters; the met admin database made from its schema.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Runtime.InteropServices;

internal partial class Module1
{
	internal unsafe static void InitializeSqliteProvider(CSQLiteDataProvider* e)
	{
		for (int offset = 0; offset <= 8; offset += 4)
			Module1.AllocHandleSlot((GcRootString*)((byte*)e + offset));
		Module1.SetHandleMessage((GcRootString*)e, "");
	}

	/// <summary>A met admin provider on the database at path.</summary>
	internal unsafe static CMetAdminDataProvider* NewMetAdminDataProvider(string path)
	{
		CMetAdminDataProvider* provider = (CMetAdminDataProvider*)Module1.@new(12u);
		Module1.InitializeSqliteProvider((CSQLiteDataProvider*)provider);
		Module1.SetDataSourcePath((CSQLiteDataProvider*)provider, path);
		return provider;
	}

	internal unsafe static void ReleaseDataProvider(CMetAdminDataProvider* e)
	{
		if (e == null)
			return;
		for (int offset = 0; offset <= 8; offset += 4)
			Module1.FreeHandleSlot((GcRootString*)((byte*)e + offset));
		Module1.delete(e);
	}

	/// <summary>UPDATE table SET column = value, ... WHERE condition, each value a parameter;
	/// the rows changed. Errors are thrown on as ExecuteNonQuery does.</summary>
	internal unsafe static int Update(CSQLiteDataProvider* e, string table, Dictionary<string, string> values, string condition)
	{
		var set = new List<string>();
		using (var connection = new SQLiteConnection(Module1.GetHandleMessage((GcRootString*)((byte*)e + 8))))
		using (var command = new SQLiteCommand(connection))
		{
			foreach (KeyValuePair<string, string> value in values)
			{
				set.Add(value.Key + " = @p" + set.Count);
				command.Parameters.AddWithValue("@p" + (set.Count - 1), value.Value);
			}
			command.CommandText = "UPDATE " + table + " SET " + string.Join(", ", set) + " WHERE " + condition;
			try
			{
				connection.Open();
				return command.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
	}

	/// <summary>Makes the met admin database from the schema beside the program when the file is
	/// missing; when it can't be made, the provider keeps the failure's message for its table checks
	/// to report.</summary>
	internal unsafe static void CreateMetAdminDatabase(CMetAdminDataProvider* e)
	{
		string path = Module1.GetHandleMessage((GcRootString*)((byte*)e + 4));
		try
		{
			if (!File.Exists(path))
				Module1.ExecuteNonQuery((CSQLiteDataProvider*)e, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MetAdmin.sql")));
		}
		catch (Exception ex)
		{
			Module1.SetHandleMessage((GcRootString*)e, ex.Message);
		}
	}
}
