// Part of the database stand-ins (see Host.cs): SQL Server, as SqlClient and SQLOLEDB see it.
// A server is a folder under the root, each of its databases a SQLite file "<catalog>.db" in
// it; master always exists. The T-SQL catalog the library asks for (dbo.sysobjects, object_id,
// sys.databases, sys.objects, sys.sql_dependencies, Information_Schema.VIEWS, SERVERPROPERTY,
// sp_helpdb, master.sys.master_files) is answered from SQLite's catalog and the server folder.
// The edition comes from the DBCOPY_MSSQL_EDITION setting.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqliteHost
{
	/// <summary>
	/// Stands in for SQL Server by keeping each server as a folder of SQLite files and rewriting
	/// the T-SQL catalog queries the library sends into SQLite queries over that folder and
	/// sqlite_master.
	/// </summary>
	public class MsSqlDialect : Dialect
	{
		public static readonly MsSqlDialect Instance = new MsSqlDialect();

		public static string Edition
		{
			get
			{
				string edition = Environment.GetEnvironmentVariable("DBCOPY_MSSQL_EDITION");
				return string.IsNullOrEmpty(edition) ? "Developer Edition (64-bit)" : edition;
			}
		}

		private static string ServerFolder(HostConnection c)
		{
			string folder = System.IO.Path.Combine(System.IO.Path.Combine(Root, "mssql"), (c.DataSource ?? "(local)").ToLowerInvariant());
			Directory.CreateDirectory(folder);
			string master = System.IO.Path.Combine(folder, "master.db");
			if (!File.Exists(master))
				SqliteConnection.CreateFile(master);
			return folder;
		}

		private static string FileOf(HostConnection c, string database)
		{
			return System.IO.Path.Combine(ServerFolder(c), database + ".db");
		}

		internal override string DatabaseName(HostConnection c)
		{
			string catalog = c.Setting("Initial Catalog") ?? c.Setting("Database");
			return string.IsNullOrEmpty(catalog) ? "master" : catalog;
		}

		internal override string DatabaseFile(HostConnection c)
		{
			return FileOf(c, DatabaseName(c));
		}

		internal override string Owner(HostConnection c) { return "dbo"; }

		internal override string Translate(HostConnection c, string sql)
		{
			Match m;
			// USE and ALTER DATABASE are dropped here, so unlike SQL Server neither one switches
			// the current database nor changes any database setting.
			if (Regex.IsMatch(sql, @"^(USE|ALTER\s+DATABASE)\b", RegexOptions.IgnoreCase))
				return null;
			if ((m = Regex.Match(sql, @"^DROP\s+DATABASE\s+\[?([^\]\s;]+)\]?", RegexOptions.IgnoreCase)).Success)
			{
				string file = FileOf(c, m.Groups[1].Value);
				if (!File.Exists(file))
					throw new InvalidOperationException("Cannot drop the database '" + m.Groups[1].Value + "', because it does not exist.");
				foreach (string suffix in new string[] { "", "-wal", "-shm" })
					File.Delete(file + suffix);
				return null;
			}
			if ((m = Regex.Match(sql, @"^CREATE\s+DATABASE\s+\[?([^\]\s;]+)\]?", RegexOptions.IgnoreCase)).Success)
			{
				string file = FileOf(c, m.Groups[1].Value);
				if (File.Exists(file))
					throw new InvalidOperationException("Database '" + m.Groups[1].Value + "' already exists.");
				SqliteConnection.CreateFile(file);
				return null;
			}
			if ((m = Regex.Match(sql, @"^EXEC(?:UTE)?\s+(?:sys\.)?sp_helpdb\s+'((?:[^']|'')*)'", RegexOptions.IgnoreCase)).Success)
			{
				string name = m.Groups[1].Value.Replace("''", "'");
				if (!File.Exists(FileOf(c, name)))
					throw new InvalidOperationException("The database '" + name + "' does not exist.");
				// sp_helpdb here gives one row with only name and db_size, where SQL Server
				// returns further columns and a second result set listing the files.
				return "SELECT " + SqlText.Literal(name) + " AS name, " + SqlText.Literal(string.Format(CultureInfo.InvariantCulture, "{0,10:F2} MB", FileBytes(FileOf(c, name)) / 1048576.0)) + " AS db_size";
			}
			// T-SQL's DELETE needs no FROM.
			sql = Regex.Replace(sql, @"^DELETE\s+(?!FROM\b)", "DELETE FROM ", RegexOptions.IgnoreCase);
			sql = Regex.Replace(sql, @"\bobject_id\s*\(\s*N?'\[?((?:[^'\]]|'')*)\]?'\s*\)", delegate (Match o)
			{
				return "(SELECT rowid FROM sqlite_master WHERE type IN ('table','view') AND name = " + SqlText.Literal(o.Groups[1].Value.Replace("''", "'")) + " COLLATE NOCASE)";
			}, RegexOptions.IgnoreCase);
			sql = Regex.Replace(sql, @"\bSERVERPROPERTY\s*\(\s*N?'edition'\s*\)", SqlText.Literal(Edition), RegexOptions.IgnoreCase);
			sql = Regex.Replace(sql, @"\bCHARINDEX\s*\(\s*N?('[^']*')\s*,\s*([^,()]*(?:\([^()]*\))?)\s*\)", "instr($2, $1)", RegexOptions.IgnoreCase);
			sql = SqlText.Replace(sql, @"\bSUBSTRING\s*\(", "substr(");
			sql = SqlText.Replace(sql, @"\bmaster\.sys\.master_files\b", delegate (Match x)
			{
				string dir = ServerFolder(c).Replace('/', '\\') + "\\";
				// master_files here lists only master's data file, where SQL Server lists every
				// file of every database.
				return "(SELECT 1 AS database_id, 1 AS file_id, " + SqlText.Literal(dir + "master.mdf") + " AS physical_name)";
			});
			sql = SqlText.Replace(sql, @"\b(?:dbo\.)?sysobjects\b", "(SELECT rowid AS id, name, CASE type WHEN 'table' THEN 3 ELSE 2 END AS sysstat, "
				+ "CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS xtype FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite%')");
			sql = SqlText.Replace(sql, @"\bsys\.objects\b", "(SELECT rowid AS object_id, name, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS type "
				+ "FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite%')");
			sql = SqlText.Replace(sql, @"\bsys\.sql_dependencies\b", delegate (Match x) { return Dependencies(c); });
			sql = SqlText.Replace(sql, @"\bInformation_Schema\.VIEWS\b", "(SELECT 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, sql AS VIEW_DEFINITION FROM sqlite_master WHERE type = 'view')");
			sql = SqlText.Replace(sql, @"\bsys\.databases\b", delegate (Match x)
			{
				// sys.databases here has only a name column.
				StringBuilder names = new StringBuilder("(SELECT 'master' AS name");
				foreach (string file in Directory.GetFiles(ServerFolder(c), "*.db"))
				{
					string name = System.IO.Path.GetFileNameWithoutExtension(file);
					if (name != "master")
						names.Append(" UNION ALL SELECT " + SqlText.Literal(name));
				}
				return names + ")";
			});
			return sql;
		}

		// object_id of each view and of each table it reads.
		private static string Dependencies(HostConnection c)
		{
			// sys.sql_dependencies here has only the object_id and referenced_major_id columns.
			StringBuilder rows = new StringBuilder("(SELECT 0 AS object_id, 0 AS referenced_major_id WHERE 0");
			foreach (object[][] pair in ViewTables(c))
				rows.Append(" UNION ALL SELECT " + pair[0][0] + ", " + pair[1][0]);
			return rows + ")";
		}

		internal override void Describe(string declaredType, bool nullable, DataRow row)
		{
			int size;
			string type = BaseType(declaredType, out size);
			int nulls = nullable ? Nullable : 0;
			int fixedFlags = Write | FixedLength | nulls, varFlags = Write | nulls, longFlags = MayDefer | Write | Long | nulls;
			switch (type)
			{
				case "smallint": case "short": Set(row, 2, fixedFlags, -1, 5); break;
				case "int": case "integer": case "long": case "counter": Set(row, 3, fixedFlags, -1, 10); break;
				case "real": case "single": Set(row, 4, fixedFlags, -1, 7); break;
				case "float": case "double": Set(row, 5, fixedFlags, -1, 15); break;
				case "money": case "currency": Set(row, 6, fixedFlags, -1, 19); break;
				case "smallmoney": Set(row, 6, fixedFlags, -1, 10); break;
				case "bit": case "yesno": Set(row, 11, fixedFlags, -1, -1); break;
				case "sql_variant": Set(row, 12, varFlags, -1, -1); break;
				case "tinyint": case "byte": Set(row, 17, fixedFlags, -1, 3); break;
				case "bigint": Set(row, 20, fixedFlags, -1, 19); break;
				case "uniqueidentifier": case "guid": Set(row, 72, fixedFlags, -1, -1); break;
				case "binary": Set(row, 128, fixedFlags, size, -1); break;
				case "varbinary": Set(row, 128, varFlags, size, -1); break;
				case "image": case "oleobject": case "blob": Set(row, 128, longFlags, int.MaxValue, -1); break;
				case "timestamp": Set(row, 128, RowVersion | FixedLength | Nullable, 8, -1); break;
				case "char": Set(row, 129, fixedFlags, size, -1); break;
				case "text": case "memo": Set(row, 129, longFlags, int.MaxValue, -1); break;
				case "nchar": Set(row, 130, fixedFlags, size, -1); break;
				case "nvarchar": Set(row, 130, varFlags, size, -1); break;
				case "ntext": Set(row, 130, longFlags, int.MaxValue / 2, -1); break;
				case "decimal": case "numeric": Set(row, 131, fixedFlags, -1, size < 0 ? 18 : size); break;
				case "datetime": case "date":
					Set(row, 135, fixedFlags, -1, -1);
					row["DATETIME_PRECISION"] = 3L;
					break;
				case "smalldatetime":
					Set(row, 135, fixedFlags, -1, -1);
					row["DATETIME_PRECISION"] = 0L;
					break;
				default: Set(row, 129, varFlags, size < 0 ? 8000 : size, -1); break;
			}
		}
	}
}
