// Part of the database stand-ins' shared core (see Host.cs): the OLE DB schema rowsets Tables,
// Columns and Indexes, read from SQLite's catalog and described in the vendor's terms.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;

namespace SqliteHost
{
	/// <summary>
	/// Builds the OLE DB Tables, Columns and Indexes rowsets from SQLite's catalog, with the names,
	/// owner and type codes supplied by the connection's dialect.
	/// </summary>
	internal static class Schema
	{
		private static object At(object[] restrictions, int i)
		{
			return i < restrictions.Length && restrictions[i] != null ? restrictions[i] : null;
		}

		private static HostConnection current;

		// A restriction compares as the vendor compares names: Oracle exactly, SQL Server and
		// Access without regard to case.
		private static bool Fits(object restriction, string value)
		{
			return restriction == null || string.Equals(restriction.ToString(), value,
				current.Dialect.CaseSensitiveNames ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
		}

		public static DataTable Rowset(HostConnection c, Guid schema, object[] r)
		{
			current = c;
			if (schema == OleDbSchemaGuid.Tables)
				return Tables(c, r);
			if (schema == OleDbSchemaGuid.Columns)
				return Columns(c, r);
			if (schema == OleDbSchemaGuid.Indexes)
				return Indexes(c, r);
			// Any other schema GUID throws here, where the OLE DB providers serve more rowsets.
			throw new NotSupportedException("Schema rowset " + schema + " is not supported.");
		}

		private static DataTable NewTable(string name, params object[] columns)
		{
			DataTable table = new DataTable(name);
			for (int i = 0; i < columns.Length; i += 2)
				table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
			return table;
		}

		// Name and type ("table" or "view") of each user table and view.
		private static List<object[]> Objects(HostConnection c)
		{
			return c.Query("SELECT name, type, sql FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite%' ORDER BY name");
		}

		private static DataTable Tables(HostConnection c, object[] r)
		{
			// The Tables rowset here has only these four columns, fewer than OLE DB defines.
			DataTable table = NewTable("Tables", "TABLE_CATALOG", typeof(string), "TABLE_SCHEMA", typeof(string),
				"TABLE_NAME", typeof(string), "TABLE_TYPE", typeof(string));
			object catalog = At(r, 0);
			if (catalog != null && !string.Equals(catalog.ToString(), c.Database, StringComparison.OrdinalIgnoreCase))
				return table;
			foreach (object[] o in Objects(c))
			{
				string name = c.Dialect.ObjectName((string)o[0]);
				string type = ((string)o[1]).ToUpperInvariant();
				if (Fits(At(r, 1), c.Dialect.Owner(c)) && Fits(At(r, 2), name) && Fits(At(r, 3), type))
					table.Rows.Add(c.Database, c.Dialect.Owner(c), name, type);
			}
			return table;
		}

		private static DataTable Columns(HostConnection c, object[] r)
		{
			DataTable table = NewTable("Columns", "TABLE_CATALOG", typeof(string), "TABLE_SCHEMA", typeof(string),
				"TABLE_NAME", typeof(string), "COLUMN_NAME", typeof(string), "ORDINAL_POSITION", typeof(long),
				"COLUMN_HASDEFAULT", typeof(bool), "COLUMN_DEFAULT", typeof(string), "COLUMN_FLAGS", typeof(long),
				"IS_NULLABLE", typeof(bool), "DATA_TYPE", typeof(int), "CHARACTER_MAXIMUM_LENGTH", typeof(long),
				"NUMERIC_PRECISION", typeof(int), "DATETIME_PRECISION", typeof(long));
			foreach (object[] o in Objects(c))
			{
				string name = c.Dialect.ObjectName((string)o[0]);
				// Columns ignores the catalog and column-name restrictions (0 and 3), which an OLE
				// DB provider applies.
				if (!Fits(At(r, 1), c.Dialect.Owner(c)) || !Fits(At(r, 2), name))
					continue;
				foreach (object[] col in c.Query("PRAGMA table_info(" + SqlText.Literal((string)o[0]) + ")"))
				{
					bool nullable = Convert.ToInt64(col[3]) == 0 && Convert.ToInt64(col[5]) == 0;
					DataRow row = table.NewRow();
					row["TABLE_CATALOG"] = c.Database;
					row["TABLE_SCHEMA"] = c.Dialect.Owner(c);
					row["TABLE_NAME"] = name;
					row["COLUMN_NAME"] = c.Dialect.ColumnName((string)col[1]);
					row["ORDINAL_POSITION"] = Convert.ToInt64(col[0]) + 1;
					row["COLUMN_HASDEFAULT"] = !(col[4] is DBNull);
					if (!(col[4] is DBNull))
						row["COLUMN_DEFAULT"] = col[4].ToString();
					row["IS_NULLABLE"] = nullable;
					c.Dialect.Describe(col[2].ToString(), nullable, row);
					table.Rows.Add(row);
				}
			}
			return table;
		}

		private static DataTable Indexes(HostConnection c, object[] r)
		{
			DataTable table = NewTable("Indexes", "TABLE_CATALOG", typeof(string), "TABLE_SCHEMA", typeof(string),
				"TABLE_NAME", typeof(string), "INDEX_NAME", typeof(string), "PRIMARY_KEY", typeof(bool),
				"UNIQUE", typeof(bool), "ORDINAL_POSITION", typeof(long), "COLUMN_NAME", typeof(string));
			foreach (object[] o in Objects(c))
			{
				string name = c.Dialect.ObjectName((string)o[0]);
				// Indexes applies only the schema and table-name restrictions (1 and 4); the
				// index-name and type restrictions (2 and 3) are ignored, unlike OLE DB.
				if ((string)o[1] != "table" || !Fits(At(r, 1), c.Dialect.Owner(c)) || !Fits(At(r, 4), name))
					continue;
				string sql = o[2].ToString();
				// The primary key, under the name its CONSTRAINT clause gave it.
				Match named = Regex.Match(sql, @"CONSTRAINT\s+[\[""]?(\w+)[\]""]?\s+PRIMARY\s+KEY", RegexOptions.IgnoreCase);
				string pkName = named.Success ? c.Dialect.ObjectName(named.Groups[1].Value) : c.Dialect.PrimaryKeyName(name);
				List<object[]> columns = c.Query("PRAGMA table_info(" + SqlText.Literal((string)o[0]) + ")");
				columns.Sort((a, b) => Convert.ToInt64(a[5]).CompareTo(Convert.ToInt64(b[5])));
				foreach (object[] col in columns)
				{
					if (Convert.ToInt64(col[5]) > 0)
						table.Rows.Add(c.Database, c.Dialect.Owner(c), name, pkName, true, true, Convert.ToInt64(col[5]),
							c.Dialect.ColumnName((string)col[1]));
				}
				foreach (object[] index in c.Query("PRAGMA index_list(" + SqlText.Literal((string)o[0]) + ")"))
				{
					string origin = index[3].ToString();
					if (origin == "pk")
						continue;
					bool unique = Convert.ToInt64(index[2]) != 0;
					long position = 0;
					foreach (object[] col in c.Query("PRAGMA index_info(" + SqlText.Literal((string)index[1]) + ")"))
					{
						string column = c.Dialect.ColumnName((string)col[2]);
						string indexName = origin == "c" ? c.Dialect.ObjectName((string)index[1]) : c.Dialect.ObjectName("UQ_" + o[0] + "_" + col[2]);
						table.Rows.Add(c.Database, c.Dialect.Owner(c), name, indexName, false, unique, ++position, column);
					}
				}
			}
			return table;
		}
	}
}
