// Shared core of the database stand-ins (stubs/SqlClient, stubs/OleDb, stubs/OracleClient).
// There is no Access, SQL Server or Oracle here, so each provider class derives from these
// classes, which run the statements on SQLite through Mono.Data.Sqlite. A Dialect (Dialect.cs)
// says where a connection string's database lives, how the vendor's SQL reads in SQLite, and
// what types and schema rowsets the vendor reports.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;

namespace SqliteHost
{
	public abstract class HostConnection : DbConnection
	{
		private string connectionString = "";
		private SqliteConnection inner;

		protected HostConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		internal abstract Dialect Dialect { get; }
		// OLE DB binds parameters by position, the managed providers by name.
		internal virtual bool BindsByPosition { get { return false; } }
		internal abstract Exception Fail(Exception inner);
		internal SqliteConnection Inner { get { return inner; } }
		internal DbConnectionStringBuilder Settings
		{
			get { return new DbConnectionStringBuilder { ConnectionString = connectionString }; }
		}
		internal string Setting(string key)
		{
			object value;
			return Settings.TryGetValue(key, out value) ? value.ToString().Trim() : null;
		}

		public override string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value ?? ""; }
		}
		public override string Database { get { return Dialect.DatabaseName(this); } }
		public override string DataSource { get { return Setting("Data Source"); } }
		/// <summary>
		/// Always this fixed string, where the providers report the version of the server they are
		/// connected to.
		/// </summary>
		public override string ServerVersion { get { return "09.00.0000"; } }
		public override ConnectionState State
		{
			get { return inner != null && inner.State == ConnectionState.Open ? ConnectionState.Open : ConnectionState.Closed; }
		}

		public override void Open()
		{
			if (State == ConnectionState.Open)
				throw new InvalidOperationException("The connection is already open.");
			try
			{
				string file = Dialect.DatabaseFile(this);
				if (!System.IO.File.Exists(file))
					throw new System.IO.FileNotFoundException("Cannot open database " + Database + ": " + file + " does not exist.");
				inner = new SqliteConnection("Data Source=" + file + ";Version=3;Pooling=False;Journal Mode=Wal;Default Timeout=10");
				inner.Open();
			}
			catch (Exception ex)
			{
				inner = null;
				throw Fail(ex);
			}
		}

		public override void Close()
		{
			if (inner != null)
			{
				inner.Dispose();
				inner = null;
			}
		}

		/// <summary>
		/// Always throws here, where SqlConnection switches the open connection to the named
		/// database.
		/// </summary>
		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException();
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return inner.BeginTransaction(isolationLevel);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Close();
			base.Dispose(disposing);
		}

		internal void Run(string sql)
		{
			using (SqliteCommand cmd = new SqliteCommand(sql, inner))
				cmd.ExecuteNonQuery();
		}

		internal List<object[]> Query(string sql, params object[] args)
		{
			List<object[]> rows = new List<object[]>();
			using (SqliteCommand cmd = new SqliteCommand(sql, inner))
			{
				for (int i = 0; i < args.Length; i++)
					cmd.Parameters.Add(new SqliteParameter("@a" + i, args[i]));
				using (SqliteDataReader rd = cmd.ExecuteReader())
				{
					while (rd.Read())
					{
						object[] row = new object[rd.FieldCount];
						for (int i = 0; i < row.Length; i++)
							row[i] = rd.GetValue(i);
						rows.Add(row);
					}
				}
			}
			return rows;
		}

		// The OLE DB schema rowsets Tables, Columns and Indexes, as the vendor's provider gives them.
		internal DataTable SchemaRowset(Guid schema, object[] restrictions)
		{
			// A closed connection is opened for the call and closed again, where
			// OleDbConnection.GetOleDbSchemaTable throws on a closed connection.
			bool opened = State == ConnectionState.Closed;
			if (opened)
				Open();
			try
			{
				return Schema.Rowset(this, schema, restrictions ?? new object[0]);
			}
			finally
			{
				if (opened)
					Close();
			}
		}
	}

	public class HostParameter : DbParameter
	{
		private DbType dbType = DbType.String;
		private object value;

		public HostParameter() { }

		public HostParameter(string name, object value)
		{
			ParameterName = name;
			Value = value;
		}

		public override DbType DbType
		{
			get { return dbType; }
			set { dbType = value; TypeChanged(); }
		}
		// The provider keeps its own type enumeration in step with DbType.
		protected virtual void TypeChanged() { }
		/// <summary>
		/// Direction starts at 0, which is not a ParameterDirection member, where the providers'
		/// parameters start at Input.
		/// </summary>
		public override ParameterDirection Direction { get; set; }
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override int Size { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; }
		public override object Value
		{
			get { return value; }
			set { this.value = value; }
		}
		public override void ResetDbType()
		{
			DbType = DbType.String;
		}

		internal string BareName
		{
			get { return (ParameterName ?? "").TrimStart('@', ':', '?'); }
		}

		// The value as SQLite stores it.
		internal object Stored
		{
			get
			{
				object v = value;
				if (v == null || v is DBNull || v is Type)
					return DBNull.Value;
				// Decimals are stored as doubles, so a value keeps only about 15 to 17 significant
				// digits, where the providers send the full decimal.
				if (v is decimal)
					return (double)(decimal)v;
				if (v is bool)
					return (bool)v ? 1 : 0;
				if (v is Guid)
					return v.ToString();
				if (v is DateTime)
					return ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
				return v;
			}
		}
	}

	public class HostParameterCollection : DbParameterCollection
	{
		private List<DbParameter> items = new List<DbParameter>();

		public DbParameter Add(DbParameter value)
		{
			items.Add(value);
			return value;
		}
		public override int Add(object value) { items.Add((DbParameter)value); return items.Count - 1; }
		public override void AddRange(Array values) { foreach (object v in values) Add(v); }
		public override void Clear() { items.Clear(); }
		public override bool Contains(object value) { return items.Contains((DbParameter)value); }
		public override bool Contains(string value) { return IndexOf(value) >= 0; }
		public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
		public override int Count { get { return items.Count; } }
		public override object SyncRoot { get { return items; } }
		public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
		public override int IndexOf(object value) { return items.IndexOf((DbParameter)value); }
		public override int IndexOf(string parameterName) { return items.FindIndex(p => p.ParameterName == parameterName); }
		public override void Insert(int index, object value) { items.Insert(index, (DbParameter)value); }
		public override void Remove(object value) { items.Remove((DbParameter)value); }
		public override void RemoveAt(int index) { items.RemoveAt(index); }
		public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
		protected override DbParameter GetParameter(int index) { return items[index]; }
		protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
		protected override void SetParameter(int index, DbParameter value) { items[index] = value; }
		protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = value; }
	}

	public abstract class HostCommand : DbCommand
	{
		private HostParameterCollection parameters = new HostParameterCollection();
		private HostConnection connection;

		protected HostCommand(string commandText, HostConnection connection)
		{
			CommandText = commandText;
			this.connection = connection;
			CommandType = CommandType.Text;
		}

		public override string CommandText { get; set; }
		/// <summary>
		/// CommandTimeout starts at 0 and is never read, so no statement is cut off. SqlCommand and
		/// OleDbCommand start at 30 seconds and stop a statement that runs longer.
		/// </summary>
		public override int CommandTimeout { get; set; }
		public override CommandType CommandType { get; set; }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		public new HostParameterCollection Parameters { get { return parameters; } }
		protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (HostConnection)value; }
		}
		/// <summary>
		/// The command's Transaction is stored but never checked. SqlCommand throws if its
		/// connection has a pending local transaction that the command is not enlisted in.
		/// </summary>
		protected override DbTransaction DbTransaction { get; set; }
		/// <summary>
		/// Cancel and Prepare do nothing here, where the providers' commands try to stop a running
		/// command and to prepare one on the server.
		/// </summary>
		public override void Cancel() { }
		public override void Prepare() { }
		protected override DbParameter CreateDbParameter() { return new HostParameter(); }

		public override int ExecuteNonQuery()
		{
			int count = 0;
			foreach (string statement in Statements())
			{
				using (SqliteCommand cmd = Bind(statement))
				{
					try
					{
						count = cmd.ExecuteNonQuery();
					}
					catch (SqliteException ex)
					{
						throw connection.Fail(ex);
					}
				}
			}
			return count;
		}

		public override object ExecuteScalar()
		{
			using (DbDataReader rd = ExecuteDbDataReader(CommandBehavior.Default))
				return rd.Read() ? rd.GetValue(0) : null;
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			List<string> statements = Statements();
			try
			{
				for (int i = 0; i < statements.Count - 1; i++)
				{
					using (SqliteCommand cmd = Bind(statements[i]))
						cmd.ExecuteNonQuery();
				}
				SqliteCommand last = Bind(statements.Count > 0 ? statements[statements.Count - 1] : "SELECT NULL WHERE 0");
				return NewReader(last.ExecuteReader(behavior & ~CommandBehavior.CloseConnection), connection,
					(behavior & CommandBehavior.CloseConnection) != 0);
			}
			catch (SqliteException ex)
			{
				throw connection.Fail(ex);
			}
		}

		protected virtual HostDataReader NewReader(SqliteDataReader inner, HostConnection connection, bool closeConnection)
		{
			return new HostDataReader(inner, connection, closeConnection);
		}

		// The batch split into statements, each in SQLite's words; statements the dialect carries
		// out itself (such as CREATE DATABASE) are left out.
		private List<string> Statements()
		{
			if (connection == null || connection.State != ConnectionState.Open)
				throw new InvalidOperationException("The connection is not open.");
			try
			{
				List<string> result = new List<string>();
				foreach (string statement in SqlText.Split(CommandText))
				{
					string sqlite = connection.Dialect.Translate(connection, statement);
					if (!string.IsNullOrEmpty(sqlite))
						result.Add(sqlite);
				}
				return result;
			}
			catch (Exception ex)
			{
				throw connection.Fail(ex);
			}
		}

		// Each parameter marker (@name, :name or ?) becomes @pN; a named provider binds a marker
		// to the parameter of that name, OLE DB binds the distinct markers in order of first
		// appearance to the parameters by position.
		private SqliteCommand Bind(string statement)
		{
			SqliteCommand cmd = new SqliteCommand(connection.Inner);
			List<string> seen = new List<string>();
			cmd.CommandText = SqlText.ReplaceMarkers(statement, delegate (string marker)
			{
				string bare = marker.TrimStart('@', ':', '?');
				int k = marker == "?" ? -1 : seen.IndexOf(bare.ToUpperInvariant());
				if (k < 0)
				{
					seen.Add(marker == "?" ? null : bare.ToUpperInvariant());
					k = seen.Count - 1;
					HostParameter p = connection.BindsByPosition
						? (k < parameters.Count ? (HostParameter)parameters[k] : null)
						: Find(bare);
					if (p == null)
						throw connection.Fail(new ArgumentException("No value given for parameter " + marker + "."));
					cmd.Parameters.Add(new SqliteParameter("@p" + k, p.Stored));
				}
				return "@p" + k;
			});
			return cmd;
		}

		private HostParameter Find(string bare)
		{
			foreach (HostParameter p in parameters)
			{
				if (string.Equals(p.BareName, bare, StringComparison.OrdinalIgnoreCase))
					return p;
			}
			return null;
		}
	}

	// Wraps SQLite's reader: values come back as the CLR types the vendor's provider gives for
	// each declared column type, and CloseConnection closes the stand-in's connection.
	public class HostDataReader : DbDataReader
	{
		private SqliteDataReader inner;
		private HostConnection connection;
		private bool closeConnection;
		private Type[] types;

		protected internal HostDataReader(SqliteDataReader inner, HostConnection connection, bool closeConnection)
		{
			this.inner = inner;
			this.connection = connection;
			this.closeConnection = closeConnection;
			types = new Type[inner.FieldCount];
			for (int i = 0; i < types.Length; i++)
				types[i] = connection.Dialect.ClrType(inner.GetDataTypeName(i));
		}

		public override int Depth { get { return 0; } }
		public override int FieldCount { get { return inner.FieldCount; } }
		public override bool HasRows { get { return inner.HasRows; } }
		public override bool IsClosed { get { return inner.IsClosed; } }
		public override int RecordsAffected { get { return inner.RecordsAffected; } }
		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

		public override void Close()
		{
			if (!inner.IsClosed)
				inner.Close();
			if (closeConnection)
				connection.Close();
		}

		public override DataTable GetSchemaTable()
		{
			DataTable schema = inner.GetSchemaTable();
			foreach (DataRow row in schema.Rows)
				row["DataType"] = GetFieldType((int)row["ColumnOrdinal"]);
			return schema;
		}

		public override bool Read()
		{
			try
			{
				return inner.Read();
			}
			catch (SqliteException ex)
			{
				throw connection.Fail(ex);
			}
		}
		public override bool NextResult() { return inner.NextResult(); }
		public override string GetName(int ordinal) { return connection.Dialect.ColumnName(inner.GetName(ordinal)); }
		public override int GetOrdinal(string name)
		{
			for (int i = 0; i < FieldCount; i++)
			{
				if (string.Equals(GetName(i), name, StringComparison.OrdinalIgnoreCase))
					return i;
			}
			throw new IndexOutOfRangeException(name);
		}
		public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
		public override Type GetFieldType(int ordinal) { return types[ordinal] ?? typeof(object); }
		public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }

		public override object GetValue(int ordinal)
		{
			if (inner.IsDBNull(ordinal))
				return DBNull.Value;
			object raw;
			try
			{
				raw = inner.GetValue(ordinal);
			}
			catch (FormatException)
			{
				raw = inner.GetString(ordinal);
			}
			Type type = types[ordinal];
			if (type == null || raw.GetType() == type)
				return raw;
			return connection.Dialect.Convert(raw, type);
		}

		public override int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < n; i++)
				values[i] = GetValue(i);
			return n;
		}

		public override bool GetBoolean(int ordinal) { return (bool)Dialect.ChangeType(GetValue(ordinal), typeof(bool)); }
		public override byte GetByte(int ordinal) { return (byte)Dialect.ChangeType(GetValue(ordinal), typeof(byte)); }
		public override char GetChar(int ordinal) { return GetString(ordinal)[0]; }
		public override DateTime GetDateTime(int ordinal) { return (DateTime)Dialect.ChangeType(GetValue(ordinal), typeof(DateTime)); }
		public override decimal GetDecimal(int ordinal) { return (decimal)Dialect.ChangeType(GetValue(ordinal), typeof(decimal)); }
		public override double GetDouble(int ordinal) { return (double)Dialect.ChangeType(GetValue(ordinal), typeof(double)); }
		public override float GetFloat(int ordinal) { return (float)Dialect.ChangeType(GetValue(ordinal), typeof(float)); }
		public override Guid GetGuid(int ordinal) { return (Guid)Dialect.ChangeType(GetValue(ordinal), typeof(Guid)); }
		public override short GetInt16(int ordinal) { return (short)Dialect.ChangeType(GetValue(ordinal), typeof(short)); }
		public override int GetInt32(int ordinal) { return (int)Dialect.ChangeType(GetValue(ordinal), typeof(int)); }
		public override long GetInt64(int ordinal) { return (long)Dialect.ChangeType(GetValue(ordinal), typeof(long)); }
		public override string GetString(int ordinal) { return (string)Dialect.ChangeType(GetValue(ordinal), typeof(string)); }

		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
		{
			byte[] data = (byte[])GetValue(ordinal);
			if (buffer == null)
				return data.Length;
			int n = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
			Array.Copy(data, dataOffset, buffer, bufferOffset, n);
			return n;
		}

		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
		{
			string data = GetString(ordinal);
			if (buffer == null)
				return data.Length;
			int n = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
			data.CopyTo((int)dataOffset, buffer, bufferOffset, n);
			return n;
		}

		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
	}

	// What the command builders and the bulk copy share: the columns of a table, in order.
	public static class HostTable
	{
		// The columns of SELECT * on the command's text, with their CLR types.
		public static List<KeyValuePair<string, Type>> Columns(DbCommand select)
		{
			List<KeyValuePair<string, Type>> columns = new List<KeyValuePair<string, Type>>();
			bool opened = select.Connection.State == ConnectionState.Closed;
			if (opened)
				select.Connection.Open();
			try
			{
				using (DbDataReader rd = select.ExecuteReader(CommandBehavior.SchemaOnly))
				{
					for (int i = 0; i < rd.FieldCount; i++)
						columns.Add(new KeyValuePair<string, Type>(rd.GetName(i), rd.GetFieldType(i)));
				}
			}
			finally
			{
				if (opened)
					select.Connection.Close();
			}
			return columns;
		}

		// INSERT INTO table (every column of SELECT *, in order) VALUES (one marker each).
		public static T InsertCommand<T>(DbCommand select, Func<int, string> marker) where T : DbCommand, new()
		{
			string table = SqlText.TableOf(select.CommandText);
			List<KeyValuePair<string, Type>> columns = Columns(select);
			StringBuilder names = new StringBuilder();
			StringBuilder values = new StringBuilder();
			T insert = new T();
			// Every column goes into the INSERT, auto-increment columns included, which
			// DbCommandBuilder leaves out. The names are always in square brackets, even for
			// Oracle, whose command builder quotes names with double quotes.
			for (int i = 0; i < columns.Count; i++)
			{
				names.Append((i > 0 ? ", " : "") + "[" + columns[i].Key + "]");
				values.Append((i > 0 ? ", " : "") + marker(i + 1));
				DbParameter p = insert.CreateParameter();
				p.ParameterName = marker(i + 1);
				p.DbType = Dialect.DbTypeOf(columns[i].Value);
				p.SourceColumn = columns[i].Key;
				insert.Parameters.Add(p);
			}
			insert.CommandText = "INSERT INTO " + table + " (" + names + ") VALUES (" + values + ")";
			insert.Connection = select.Connection;
			return insert;
		}
	}
}
