// Part of the database stand-ins (see Host.cs): Oracle, as System.Data.OracleClient and the
// MSDAORA OLE DB provider see it. A schema (Data Source = TNS name, User ID = user) is one
// SQLite file "<USER>.db" in a folder per TNS name under the root; any user can log on, and
// its schema starts empty. Names come back in upper case, as Oracle keeps unquoted names. The
// Oracle catalog the library asks for (USER_TABLES, USER_VIEWS, SYS.USER_DEPENDENCIES,
// dbms_metadata.get_ddl, user_segments) is answered from SQLite's catalog and the file.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqliteHost
{
	public class OracleDialect : Dialect
	{
		public static readonly OracleDialect Instance = new OracleDialect();

		static OracleDialect()
		{
			SqliteFunction.RegisterFunction(typeof(ToDateFunction));
		}

		// TO_DATE of a bound value reads it by the mask, as the literal form in Translate does;
		// empty text is NULL, as in Oracle.
		[SqliteFunction(Name = "TO_DATE", Arguments = 2, FuncType = FunctionType.Scalar)]
		private class ToDateFunction : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				string text = args[0] as string;
				if (string.IsNullOrEmpty(text))
					return DBNull.Value;
				return ToDate(text, (string)args[1]).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			}
		}

		internal override string DatabaseName(HostConnection c)
		{
			return (c.Setting("User ID") ?? "").ToUpperInvariant();
		}

		internal override string DatabaseFile(HostConnection c)
		{
			string folder = System.IO.Path.Combine(System.IO.Path.Combine(Root, "oracle"), (c.DataSource ?? "").ToLowerInvariant());
			Directory.CreateDirectory(folder);
			string file = System.IO.Path.Combine(folder, DatabaseName(c) + ".db");
			if (!File.Exists(file))
				SqliteConnection.CreateFile(file);
			return file;
		}

		internal override string Owner(HostConnection c) { return DatabaseName(c); }
		internal override bool CaseSensitiveNames { get { return true; } }
		internal override string ObjectName(string name) { return name.ToUpperInvariant(); }
		internal override string ColumnName(string name) { return name.ToUpperInvariant(); }

		internal override string Translate(HostConnection c, string sql)
		{
			Match m = Regex.Match(sql, @"^\s*select\s+dbms_metadata\.get_ddl\s*\(\s*'VIEW'\s*,\s*'((?:[^']|'')*)'\s*\)\s+from\s+dual\s*$", RegexOptions.IgnoreCase);
			if (m.Success)
				return "SELECT " + SqlText.Literal(ViewDdl(c, m.Groups[1].Value.Replace("''", "'")));
			sql = Regex.Replace(sql, @"^DELETE\s+(?!FROM\b)", "DELETE FROM ", RegexOptions.IgnoreCase);
			sql = Regex.Replace(sql, @"\bTO_DATE\s*\(\s*'([^']*)'\s*,\s*'([^']*)'\s*\)", delegate (Match d)
			{
				return SqlText.Literal(ToDate(d.Groups[1].Value, d.Groups[2].Value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
			}, RegexOptions.IgnoreCase);
			sql = SqlText.Replace(sql, @"\s+from\s+dual\b", "");
			sql = SqlText.Replace(sql, @"\bUSER_TABLES\b", "(SELECT upper(name) AS TABLE_NAME FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%')");
			sql = SqlText.Replace(sql, @"\bUSER_VIEWS\b", "(SELECT upper(name) AS VIEW_NAME, sql AS TEXT FROM sqlite_master WHERE type = 'view')");
			sql = SqlText.Replace(sql, @"\bSYS\.USER_DEPENDENCIES\b", delegate (Match x) { return Dependencies(c); });
			// The schema's segments take the file's bytes; a schema with no tables has none.
			sql = SqlText.Replace(sql, @"\buser_segments\b", delegate (Match x)
			{
				return "(SELECT CAST(" + FileBytes(DatabaseFile(c)) + " AS REAL) AS bytes WHERE EXISTS (SELECT 1 FROM sqlite_master WHERE type = 'table'))";
			});
			return sql;
		}

		// A date in the text form the TO_DATE mask gives; text that does not fit the mask is read
		// as a date in the invariant culture.
		private static DateTime ToDate(string text, string mask)
		{
			string format = Regex.Replace(mask.ToUpperInvariant(), "HH(?!24)", "hh").Replace("HH24", "HH").Replace("YYYY", "yyyy")
				.Replace("DD", "dd").Replace("MI", "mm").Replace("SS", "ss").Replace("PM", "tt").Replace("AM", "tt");
			DateTime value;
			if (DateTime.TryParseExact(text, format, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out value))
				return value;
			return DateTime.Parse(text, CultureInfo.InvariantCulture);
		}

		// The DDL Oracle keeps for a view: owner and name quoted, the column list, then the query.
		private static string ViewDdl(HostConnection c, string view)
		{
			foreach (object[] row in c.Query("SELECT name, sql FROM sqlite_master WHERE type = 'view' AND upper(name) = @a0", view.ToUpperInvariant()))
			{
				List<string> columns = new List<string>();
				foreach (object[] col in c.Query("PRAGMA table_info(" + SqlText.Literal((string)row[0]) + ")"))
					columns.Add("\"" + ((string)col[1]).ToUpperInvariant() + "\"");
				string query = Regex.Replace(row[1].ToString(), @"^.*?\bAS\s+", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				return "\n  CREATE OR REPLACE FORCE VIEW \"" + c.Dialect.Owner(c) + "\".\"" + ((string)row[0]).ToUpperInvariant() + "\" ("
					+ string.Join(", ", columns.ToArray()) + ") AS \n  " + query;
			}
			throw new InvalidOperationException("ORA-31603: object \"" + view + "\" of type VIEW not found in schema \"" + c.Dialect.Owner(c) + "\"");
		}

		// NAME, TYPE, REFERENCED_NAME, REFERENCED_TYPE of each view and each table it reads.
		private static string Dependencies(HostConnection c)
		{
			StringBuilder rows = new StringBuilder("(SELECT '' AS NAME, '' AS TYPE, '' AS REFERENCED_NAME, '' AS REFERENCED_TYPE WHERE 0");
			foreach (object[][] pair in ViewTables(c))
				rows.Append(" UNION ALL SELECT " + SqlText.Literal(((string)pair[0][1]).ToUpperInvariant()) + ", 'VIEW', "
					+ SqlText.Literal(((string)pair[1][1]).ToUpperInvariant()) + ", 'TABLE'");
			return rows + ")";
		}

		internal override Type ClrType(string declaredType)
		{
			int size;
			string type = BaseType(declaredType, out size);
			switch (type)
			{
				case "date": case "datetime": case "timestamp": return typeof(DateTime);
				case "blob": case "raw": case "long raw": case "oleobject": case "image": return typeof(byte[]);
				case "char": case "varchar2": case "nvarchar2": case "varchar": case "nchar": case "clob": case "long":
				case "memo": case "text": return typeof(string);
				case "": return null;
				default: return typeof(decimal);
			}
		}

		// DATA_TYPE and COLUMN_FLAGS as MSDAORA reports them.
		internal override void Describe(string declaredType, bool nullable, DataRow row)
		{
			int size;
			string type = BaseType(declaredType, out size);
			const int WriteUnknown = 0x8;
			int nulls = nullable ? Nullable : 0;
			switch (type)
			{
				case "number": case "integer": case "int": case "smallint": case "decimal": case "numeric":
					Set(row, size < 0 && type == "number" ? 5 : 131, WriteUnknown | FixedLength | nulls, -1, size < 0 ? 38 : size); break;
				case "float": case "real": case "double precision": case "currency": case "yesno":
					Set(row, 5, WriteUnknown | FixedLength | nulls, -1, 38); break;
				case "date": case "datetime": case "timestamp": Set(row, 135, WriteUnknown | FixedLength | nulls, -1, -1); break;
				case "char": case "nchar": Set(row, 129, WriteUnknown | FixedLength | nulls, size < 0 ? 1 : size, -1); break;
				case "raw": Set(row, 128, WriteUnknown | nulls, size, -1); break;
				case "blob": case "long raw": case "oleobject": case "image": Set(row, 128, WriteUnknown | Long | nulls, 0, -1); break;
				case "clob": case "long": case "memo": case "text": Set(row, 129, WriteUnknown | Long | nulls, int.MaxValue, -1); break;
				default: Set(row, 129, WriteUnknown | nulls, size < 0 ? 4000 : size, -1); break;
			}
		}
	}
}
