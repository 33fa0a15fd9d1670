// Stand-in for ODP.NET (Oracle.DataAccess), which is not to be had here. It is an assembly of
// its own, placed beside the library, so that BulkOracleProject can load it by name through
// DynInvoker. Each class hands its work on to the library's Oracle stand-in
// (System.Data.OracleClient in stubs/OracleClient), so both reach the same SQLite schema files.
// Only the members BulkOracleProject calls are here, with ODP.NET's array binding: an
// ExecuteNonQuery with ArrayBindCount n writes n rows, row k taking element k of each
// parameter's object[] Value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Lib = System.Data.OracleClient;

namespace Oracle.DataAccess.Client
{
	/// <summary>
	/// These members are numbered 0 to 11 in this order, so only their names, not their numbers,
	/// match ODP.NET's OracleDbType.
	/// </summary>
	public enum OracleDbType
	{
		Blob, Byte, Char, Date, Decimal, Double, Int16, Int32, Int64, Raw, Single, Varchar2
	}

	public class OracleConnection : DbConnection
	{
		internal Lib.OracleConnection Inner = new Lib.OracleConnection();

		public override string ConnectionString
		{
			get { return Inner.ConnectionString; }
			set { Inner.ConnectionString = value; }
		}
		public override string Database { get { return Inner.Database; } }
		public override string DataSource { get { return Inner.DataSource; } }
		public override string ServerVersion { get { return Inner.ServerVersion; } }
		public override ConnectionState State { get { return Inner.State; } }
		public override void Open() { Inner.Open(); }
		public override void Close() { Inner.Close(); }
		public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(isolationLevel); }
		protected override DbCommand CreateDbCommand() { return new OracleCommand("", this); }
	}

	public class OracleParameter : DbParameter
	{
		private OracleDbType oracleDbType = OracleDbType.Varchar2;
		private DbType dbType = DbType.String;
		private static readonly OracleDbType[] ByDbType = { OracleDbType.Varchar2, OracleDbType.Raw, OracleDbType.Byte,
			OracleDbType.Byte, OracleDbType.Decimal, OracleDbType.Date, OracleDbType.Date, OracleDbType.Decimal,
			OracleDbType.Double, OracleDbType.Raw, OracleDbType.Int16, OracleDbType.Int32, OracleDbType.Int64 };

		public OracleDbType OracleDbType
		{
			get { return oracleDbType; }
			set
			{
				oracleDbType = value;
				switch (value)
				{
					case OracleDbType.Blob: case OracleDbType.Raw: dbType = DbType.Binary; break;
					case OracleDbType.Decimal: dbType = DbType.Decimal; break;
					case OracleDbType.Double: dbType = DbType.Double; break;
					case OracleDbType.Date: dbType = DbType.DateTime; break;
					case OracleDbType.Int32: dbType = DbType.Int32; break;
					// Byte, Char, Int16, Int64 and Single give DbType.String here, as Varchar2
					// does. ODP.NET gives Int16, Int64, Single and Byte their matching DbType.
					default: dbType = DbType.String; break;
				}
			}
		}
		public override DbType DbType
		{
			get { return dbType; }
			set
			{
				dbType = value;
				// The table is indexed by the DbType's number, from AnsiString (0) to Int64 (12).
				// DbType.Int32 (11) gives Int32. DbType.Single (15) and String (16) are past the
				// end and give Varchar2, where ODP.NET gives Single for Single.
				oracleDbType = (int)value < ByDbType.Length ? ByDbType[(int)value] : OracleDbType.Varchar2;
			}
		}
		/// <summary>
		/// Direction starts at 0, which is not a ParameterDirection member, where ODP.NET's
		/// parameters start at Input.
		/// </summary>
		public override ParameterDirection Direction { get; set; }
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override int Size { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override object Value { get; set; }
		public override void ResetDbType() { DbType = DbType.String; }
	}

	public class OracleParameterCollection : SqliteHost.HostParameterCollection
	{
	}

	public class OracleCommand : DbCommand
	{
		private OracleParameterCollection parameters = new OracleParameterCollection();
		private OracleConnection connection;

		public OracleCommand() { }
		public OracleCommand(string commandText, OracleConnection connection)
		{
			CommandText = commandText;
			this.connection = connection;
		}

		public int ArrayBindCount { get; set; }
		// Parameters are always bound by name here, as the library's Oracle stand-in binds them.
		public bool BindByName { get; set; }
		public override string CommandText { get; set; }
		public override int CommandTimeout { get; set; }
		public override CommandType CommandType { get; set; }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		public new OracleParameterCollection Parameters { get { return parameters; } }
		protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (OracleConnection)value; }
		}
		protected override DbTransaction DbTransaction { get; set; }
		public override void Cancel() { }
		public override void Prepare() { }
		protected override DbParameter CreateDbParameter() { return new OracleParameter(); }
		public override object ExecuteScalar() { return Bound(-1).ExecuteScalar(); }

		// The library's command with this command's text and the parameters' values (element k
		// of each array when k is not -1).
		private Lib.OracleCommand Bound(int k)
		{
			Lib.OracleCommand cmd = new Lib.OracleCommand(CommandText, connection.Inner);
			foreach (OracleParameter p in parameters)
			{
				Lib.OracleParameter bound = new Lib.OracleParameter(p.ParameterName, k < 0 ? p.Value : ((object[])p.Value)[k]);
				bound.DbType = p.DbType;
				cmd.Parameters.Add(bound);
			}
			return cmd;
		}

		public override int ExecuteNonQuery()
		{
			if (ArrayBindCount <= 0)
				return Bound(-1).ExecuteNonQuery();
			int rows = 0;
			for (int k = 0; k < ArrayBindCount; k++)
				rows += Bound(k).ExecuteNonQuery();
			return rows;
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return new OracleDataReader(Bound(-1).ExecuteReader(behavior));
		}
	}

	public struct OracleDecimal
	{
		private Lib.OracleNumber number;

		internal OracleDecimal(Lib.OracleNumber number) { this.number = number; }

		public bool IsNull { get { return number.IsNull; } }
		public override string ToString() { return number.ToString(); }
	}

	public class OracleDataReader : DbDataReader
	{
		private Lib.OracleDataReader inner;

		internal OracleDataReader(Lib.OracleDataReader inner) { this.inner = inner; }

		public OracleDecimal GetOracleDecimal(int i) { return new OracleDecimal(inner.GetOracleNumber(i)); }

		public override int Depth { get { return inner.Depth; } }
		public override int FieldCount { get { return inner.FieldCount; } }
		public override bool HasRows { get { return inner.HasRows; } }
		public override bool IsClosed { get { return inner.IsClosed; } }
		public override int RecordsAffected { get { return inner.RecordsAffected; } }
		public override object this[int ordinal] { get { return inner[ordinal]; } }
		public override object this[string name] { get { return inner[name]; } }
		public override void Close() { inner.Close(); }
		public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
		public override bool Read() { return inner.Read(); }
		public override bool NextResult() { return inner.NextResult(); }
		public override string GetName(int i) { return inner.GetName(i); }
		public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
		public override string GetDataTypeName(int i) { return inner.GetDataTypeName(i); }
		public override Type GetFieldType(int i) { return inner.GetFieldType(i); }
		public override object GetValue(int i) { return inner.GetValue(i); }
		public override int GetValues(object[] values) { return inner.GetValues(values); }
		public override bool IsDBNull(int i) { return inner.IsDBNull(i); }
		public override bool GetBoolean(int i) { return inner.GetBoolean(i); }
		public override byte GetByte(int i) { return inner.GetByte(i); }
		public override long GetBytes(int i, long offset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(i, offset, buffer, bufferOffset, length); }
		public override char GetChar(int i) { return inner.GetChar(i); }
		public override long GetChars(int i, long offset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(i, offset, buffer, bufferOffset, length); }
		public override DateTime GetDateTime(int i) { return inner.GetDateTime(i); }
		public override decimal GetDecimal(int i) { return inner.GetDecimal(i); }
		public override double GetDouble(int i) { return inner.GetDouble(i); }
		public override float GetFloat(int i) { return inner.GetFloat(i); }
		public override Guid GetGuid(int i) { return inner.GetGuid(i); }
		public override short GetInt16(int i) { return inner.GetInt16(i); }
		public override int GetInt32(int i) { return inner.GetInt32(i); }
		public override long GetInt64(int i) { return inner.GetInt64(i); }
		public override string GetString(int i) { return inner.GetString(i); }
		public override IEnumerator GetEnumerator() { return inner.GetEnumerator(); }
	}

	public class OracleDataAdapter : DbDataAdapter
	{
		public OracleDataAdapter(OracleCommand selectCommand) { SelectCommand = selectCommand; }
	}

	public class OracleCommandBuilder
	{
		private OracleDataAdapter adapter;

		public OracleCommandBuilder(OracleDataAdapter adapter) { this.adapter = adapter; }

		// The library's INSERT for every column of the adapter's SELECT *, with ODP parameters.
		public OracleCommand GetInsertCommand()
		{
			OracleCommand select = (OracleCommand)adapter.SelectCommand;
			OracleConnection connection = (OracleConnection)select.Connection;
			Lib.OracleCommand insert = new Lib.OracleCommandBuilder(new Lib.OracleDataAdapter(
				new Lib.OracleCommand(select.CommandText, connection.Inner))).GetInsertCommand();
			OracleCommand result = new OracleCommand(insert.CommandText, connection);
			foreach (Lib.OracleParameter p in insert.Parameters)
				result.Parameters.Add(new OracleParameter { ParameterName = p.ParameterName, DbType = p.DbType, SourceColumn = p.SourceColumn });
			return result;
		}
	}
}
