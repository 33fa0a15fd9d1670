// Stand-in for System.Data.OracleClient: there is no Oracle server or client here, so these
// classes run the library's Oracle SQL on SQLite through the shared core in stubs/SqliteHost
// (OracleDialect says where each schema lives). Only the members the library calls are here.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;
using SqliteHost;

namespace System.Data.OracleClient
{
	/// <summary>
	/// These members are numbered 0 to 9 in this order, so they keep the names but not the numbers
	/// of the framework's OracleType, which has many more members.
	/// </summary>
	public enum OracleType
	{
		Byte, Char, DateTime, Double, Float, Int16, Int32, Number, Raw, VarChar
	}

	public sealed class OracleException : DbException
	{
		internal OracleException(string message, Exception inner) : base(message, inner) { }
	}

	public class OracleConnection : HostConnection
	{
		public OracleConnection() : base("") { }
		public OracleConnection(string connectionString) : base(connectionString) { }

		internal override Dialect Dialect { get { return OracleDialect.Instance; } }
		internal override Exception Fail(Exception inner)
		{
			return inner is OracleException ? inner : new OracleException(inner.Message, inner);
		}

		public new OracleCommand CreateCommand() { return new OracleCommand("", this); }
		protected override DbCommand CreateDbCommand() { return CreateCommand(); }
	}

	public class OracleParameter : HostParameter
	{
		private OracleType oracleType = OracleType.VarChar;

		public OracleParameter() { }
		public OracleParameter(string name, object value) : base(name, value) { }
		public OracleParameter(string name, OracleType type)
		{
			ParameterName = name;
			OracleType = type;
		}

		public OracleType OracleType
		{
			get { return oracleType; }
			set
			{
				oracleType = value;
				switch (value)
				{
					case OracleType.Double: base.DbType = DbType.Double; break;
					case OracleType.Float: base.DbType = DbType.Single; break;
					case OracleType.Number: base.DbType = DbType.Decimal; break;
					case OracleType.Int16: base.DbType = DbType.Int16; break;
					case OracleType.Int32: base.DbType = DbType.Int32; break;
					case OracleType.Byte: base.DbType = DbType.Byte; break;
					case OracleType.DateTime: base.DbType = DbType.DateTime; break;
					case OracleType.Raw: base.DbType = DbType.Binary; break;
					default: base.DbType = DbType.String; break;
				}
			}
		}

		/// <summary>
		/// Only these six DbType values reset OracleType here, and Int16, Byte, Single and the rest
		/// leave it unchanged. OracleParameter sets a matching OracleType for each of them.
		/// </summary>
		protected override void TypeChanged()
		{
			switch (DbType)
			{
				case DbType.Double: oracleType = OracleType.Double; break;
				case DbType.Binary: oracleType = OracleType.Raw; break;
				case DbType.Decimal: oracleType = OracleType.Number; break;
				case DbType.Int32: oracleType = OracleType.Int32; break;
				case DbType.DateTime: oracleType = OracleType.DateTime; break;
				case DbType.String: oracleType = OracleType.VarChar; break;
			}
		}
	}

	public struct OracleNumber
	{
		public static readonly OracleNumber Null = new OracleNumber();
		private decimal? value;

		public OracleNumber(decimal value) { this.value = value; }

		public bool IsNull { get { return !value.HasValue; } }
		/// <summary>
		/// On Null this throws the nullable's InvalidOperationException, where the framework's
		/// OracleNumber throws OracleNullValueException.
		/// </summary>
		public decimal Value { get { return value.Value; } }

		public override string ToString()
		{
			return value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : "Null";
		}
	}

	public class OracleDataReader : HostDataReader
	{
		internal OracleDataReader(SqliteDataReader inner, HostConnection connection, bool closeConnection)
			: base(inner, connection, closeConnection) { }

		public OracleNumber GetOracleNumber(int i)
		{
			object value = GetValue(i);
			return value is DBNull ? OracleNumber.Null : new OracleNumber(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
		}
	}

	public class OracleCommand : HostCommand
	{
		public OracleCommand() : base("", null) { }
		public OracleCommand(string commandText, OracleConnection connection) : base(commandText, connection) { }
		protected override DbParameter CreateDbParameter() { return new OracleParameter(); }

		protected override HostDataReader NewReader(SqliteDataReader inner, HostConnection connection, bool closeConnection)
		{
			return new OracleDataReader(inner, connection, closeConnection);
		}

		public new OracleDataReader ExecuteReader() { return (OracleDataReader)base.ExecuteReader(); }
		public new OracleDataReader ExecuteReader(CommandBehavior behavior) { return (OracleDataReader)base.ExecuteReader(behavior); }
	}

	public class OracleDataAdapter : DbDataAdapter
	{
		public OracleDataAdapter(OracleCommand selectCommand) { SelectCommand = selectCommand; }
		public OracleDataAdapter(string selectCommandText, OracleConnection connection)
			: this(new OracleCommand(selectCommandText, connection)) { }
	}

	public class OracleCommandBuilder
	{
		private OracleDataAdapter adapter;

		public OracleCommandBuilder(OracleDataAdapter adapter) { this.adapter = adapter; }

		// INSERT for every column of the adapter's SELECT *, in order, with :p1, :p2, ...
		public OracleCommand GetInsertCommand()
		{
			return HostTable.InsertCommand<OracleCommand>(adapter.SelectCommand, i => ":p" + i);
		}
	}
}
