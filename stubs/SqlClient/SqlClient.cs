// Stand-in for System.Data.SqlClient: there is no SQL Server here, so these classes run the
// library's T-SQL on SQLite through the shared core in stubs/SqliteHost (MsSqlDialect says
// where each server and database lives). Only the members the library calls are here.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using SqliteHost;

namespace System.Data.SqlClient
{
	public sealed class SqlException : DbException
	{
		internal SqlException(string message, Exception inner) : base(message, inner) { }
	}

	public class SqlConnection : HostConnection
	{
		public SqlConnection() : base("") { }
		public SqlConnection(string connectionString) : base(connectionString) { }

		internal override Dialect Dialect { get { return MsSqlDialect.Instance; } }
		internal override Exception Fail(Exception inner)
		{
			return inner is SqlException ? inner : new SqlException(inner.Message, inner);
		}

		// Nothing is pooled, so there is nothing to clear.
		public static void ClearAllPools() { }

		public new SqlCommand CreateCommand() { return new SqlCommand("", this); }
		protected override DbCommand CreateDbCommand() { return CreateCommand(); }
	}

	public class SqlParameter : HostParameter
	{
		private SqlDbType sqlDbType = SqlDbType.NVarChar;

		public SqlParameter() { }
		public SqlParameter(string name, object value) : base(name, value) { }
		public SqlParameter(string name, SqlDbType type)
		{
			ParameterName = name;
			SqlDbType = type;
		}

		public SqlDbType SqlDbType
		{
			get { return sqlDbType; }
			set
			{
				sqlDbType = value;
				switch (value)
				{
					case SqlDbType.Float: base.DbType = DbType.Double; break;
					case SqlDbType.Real: base.DbType = DbType.Single; break;
					case SqlDbType.Int: base.DbType = DbType.Int32; break;
					case SqlDbType.SmallInt: base.DbType = DbType.Int16; break;
					case SqlDbType.BigInt: base.DbType = DbType.Int64; break;
					case SqlDbType.Bit: base.DbType = DbType.Boolean; break;
					case SqlDbType.Decimal: case SqlDbType.Money: base.DbType = DbType.Decimal; break;
					case SqlDbType.DateTime: base.DbType = DbType.DateTime; break;
					case SqlDbType.VarBinary: case SqlDbType.Image: case SqlDbType.Binary: base.DbType = DbType.Binary; break;
					case SqlDbType.UniqueIdentifier: base.DbType = DbType.Guid; break;
					default: base.DbType = DbType.String; break;
				}
			}
		}

		/// <summary>
		/// Only these five DbType values reset SqlDbType here, and any other value leaves it as it
		/// was. SqlParameter maps every DbType, for example String to NVarChar and Int64 to BigInt.
		/// </summary>
		protected override void TypeChanged()
		{
			switch (DbType)
			{
				case DbType.Double: sqlDbType = SqlDbType.Float; break;
				case DbType.Binary: sqlDbType = SqlDbType.VarBinary; break;
				case DbType.Int32: sqlDbType = SqlDbType.Int; break;
				case DbType.DateTime: sqlDbType = SqlDbType.DateTime; break;
				case DbType.Decimal: sqlDbType = SqlDbType.Decimal; break;
			}
		}
	}

	public class SqlCommand : HostCommand
	{
		public SqlCommand() : base("", null) { }
		public SqlCommand(string commandText, SqlConnection connection) : base(commandText, connection) { }
		protected override DbParameter CreateDbParameter() { return new SqlParameter(); }
	}

	public class SqlDataAdapter : DbDataAdapter
	{
		public SqlDataAdapter(SqlCommand selectCommand) { SelectCommand = selectCommand; }
		public SqlDataAdapter(string selectCommandText, SqlConnection connection)
			: this(new SqlCommand(selectCommandText, connection)) { }
	}

	public class SqlCommandBuilder
	{
		private SqlDataAdapter adapter;

		public SqlCommandBuilder(SqlDataAdapter adapter) { this.adapter = adapter; }

		// INSERT for every column of the adapter's SELECT *, in order, with @p1, @p2, ...
		public SqlCommand GetInsertCommand()
		{
			return HostTable.InsertCommand<SqlCommand>(adapter.SelectCommand, i => "@p" + i);
		}
	}

	// Writes a DataTable's rows into the destination table, column by column position.
	public class SqlBulkCopy : IDisposable
	{
		private SqlConnection connection;

		public SqlBulkCopy(SqlConnection connection) { this.connection = connection; }

		/// <summary>
		/// BatchSize and BulkCopyTimeout are kept but never read, so every row goes in one
		/// transaction with no time limit. SqlBulkCopy stops after BulkCopyTimeout seconds, 30 by
		/// default.
		/// </summary>
		public int BatchSize { get; set; }
		public int BulkCopyTimeout { get; set; }
		public string DestinationTableName { get; set; }

		public void WriteToServer(DataTable table)
		{
			SqlCommand insert = new SqlCommandBuilder(new SqlDataAdapter("SELECT * FROM " + DestinationTableName, connection)).GetInsertCommand();
			if (connection.State == ConnectionState.Closed)
				connection.Open();
			using (DbTransaction tx = connection.BeginTransaction())
			{
				foreach (DataRow row in table.Rows)
				{
					for (int j = 0; j < insert.Parameters.Count; j++)
						insert.Parameters[j].Value = j < table.Columns.Count ? row[j] : DBNull.Value;
					insert.ExecuteNonQuery();
				}
				tx.Commit();
			}
		}

		public void Close() { }
		public void Dispose() { }
	}
}
