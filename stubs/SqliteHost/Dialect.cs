// Part of the database stand-ins' shared core (see Host.cs). A Dialect is what tells one
// vendor from another: where its databases live under the stand-ins' root folder, how its SQL
// reads in SQLite, and which CLR types, DBTYPE codes and column flags its providers report.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace SqliteHost
{
	public abstract class Dialect
	{
		// The folder that holds every stand-in database that is not a file of its own (Access).
		public static string Root
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("DBCOPY_STANDIN_ROOT");
				return string.IsNullOrEmpty(root) ? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cyravan-dbcopy-standin") : root;
			}
		}

		// The size of a database file with its write-ahead log.
		internal static long FileBytes(string file)
		{
			return new FileInfo(file).Length + (File.Exists(file + "-wal") ? new FileInfo(file + "-wal").Length : 0);
		}

		// A Windows path as System.IO resolves it here (MONO_IOMAP=all).
		public static string LocalPath(string path)
		{
			return System.IO.Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
		}

		internal abstract string DatabaseFile(HostConnection c);
		internal abstract string DatabaseName(HostConnection c);
		// One statement in SQLite's words, or null when the dialect has carried it out itself.
		internal virtual string Translate(HostConnection c, string statement) { return statement; }
		// The CLR type the vendor's provider gives a column of that declared type; null leaves the
		// value as SQLite stores it.
		internal virtual Type ClrType(string declaredType)
		{
			int size;
			return CommonClrType(BaseType(declaredType, out size));
		}
		internal virtual string ColumnName(string name) { return name; }
		internal virtual string ObjectName(string name) { return name; }
		internal virtual string Owner(HostConnection c) { return null; }
		internal virtual bool CaseSensitiveNames { get { return false; } }
		internal virtual string PrimaryKeyName(string table) { return "PK_" + table; }
		// Fills DATA_TYPE, COLUMN_FLAGS, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION and
		// DATETIME_PRECISION of a Columns schema row.
		internal abstract void Describe(string declaredType, bool nullable, DataRow row);

		internal virtual object Convert(object raw, Type type) { return ChangeType(raw, type); }

		// Each view with each table whose name stands in the view's query, as rows of sqlite_master
		// (rowid, name, type, sql): the tables the view reads.
		internal static List<object[][]> ViewTables(HostConnection c)
		{
			List<object[][]> pairs = new List<object[][]>();
			List<object[]> objects = c.Query("SELECT rowid, name, type, sql FROM sqlite_master WHERE type IN ('table','view')");
			foreach (object[] view in objects)
			{
				if ((string)view[2] != "view")
					continue;
				string body = Regex.Replace(view[3].ToString(), @"^.*?\bAS\b", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				foreach (object[] table in objects)
				{
					if ((string)table[2] == "table" && Regex.IsMatch(body, @"(?<![\w])[\[""]?" + Regex.Escape((string)table[1]) + @"[\]""]?(?![\w])", RegexOptions.IgnoreCase))
						pairs.Add(new object[][] { view, table });
				}
			}
			return pairs;
		}

		// The base name of a declared type in lower case ("varchar(20)" gives "varchar"), and its
		// first size argument, or -1.
		internal static string BaseType(string declaredType, out int size)
		{
			Match m = Regex.Match(declaredType ?? "", @"^\s*([A-Za-z_][A-Za-z0-9_ ]*?)\s*(?:\(\s*(\d+)[^)]*\))?\s*$");
			size = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : -1;
			return m.Success ? m.Groups[1].Value.ToLowerInvariant() : (declaredType ?? "").ToLowerInvariant();
		}

		// Type names shared by SQL Server and Access (Jet), which the library's DDL mixes.
		internal static Type CommonClrType(string baseType)
		{
			switch (baseType)
			{
				case "int": case "integer": case "long": case "counter": case "autoincrement": return typeof(int);
				case "smallint": case "short": return typeof(short);
				case "tinyint": case "byte": return typeof(byte);
				case "bigint": return typeof(long);
				case "bit": case "yesno": case "logical": case "boolean": return typeof(bool);
				case "float": case "double": return typeof(double);
				case "real": case "single": return typeof(float);
				case "money": case "smallmoney": case "currency": case "decimal": case "numeric": return typeof(decimal);
				case "datetime": case "smalldatetime": case "date": case "time": return typeof(DateTime);
				case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": case "memo":
				case "longtext": case "string": case "character": return typeof(string);
				case "image": case "binary": case "varbinary": case "oleobject": case "timestamp": case "blob":
				case "longbinary": return typeof(byte[]);
				case "uniqueidentifier": case "guid": return typeof(Guid);
				default: return null;
			}
		}

		public static object ChangeType(object value, Type type)
		{
			if (value == null || value is DBNull || type.IsInstanceOfType(value))
				return value;
			try
			{
				if (type == typeof(Guid))
					return value is byte[] ? new Guid((byte[])value) : new Guid(value.ToString());
				if (type == typeof(byte[]))
					return value is string ? System.Text.Encoding.UTF8.GetBytes((string)value) : value;
				if (type == typeof(DateTime) && value is string)
					return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
				if (type == typeof(bool) && value is string)
					return ((string)value).Trim() != "0" && !((string)value).Trim().Equals("false", StringComparison.OrdinalIgnoreCase);
				if (type == typeof(string) && value is DateTime)
					return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
				return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return value;
			}
		}

		public static DbType DbTypeOf(Type type)
		{
			if (type == typeof(double)) return DbType.Double;
			if (type == typeof(float)) return DbType.Single;
			if (type == typeof(decimal)) return DbType.Decimal;
			if (type == typeof(int)) return DbType.Int32;
			if (type == typeof(short)) return DbType.Int16;
			if (type == typeof(long)) return DbType.Int64;
			if (type == typeof(byte)) return DbType.Byte;
			if (type == typeof(bool)) return DbType.Boolean;
			if (type == typeof(DateTime)) return DbType.DateTime;
			if (type == typeof(byte[])) return DbType.Binary;
			if (type == typeof(Guid)) return DbType.Guid;
			return DbType.String;
		}

		// OLE DB column flags: fixed length, long, nullable.
		internal const int Write = 0x4, FixedLength = 0x10, Nullable = 0x60, Long = 0x80, MayDefer = 0x2, RowVersion = 0x200;

		internal static void Set(DataRow row, int dataType, int flags, long length, int precision)
		{
			row["DATA_TYPE"] = dataType;
			row["COLUMN_FLAGS"] = (long)flags;
			if (length >= 0)
				row["CHARACTER_MAXIMUM_LENGTH"] = length;
			if (precision >= 0)
				row["NUMERIC_PRECISION"] = precision;
		}
	}
}
