// Stand-in for System.Data.OleDb (Mono's throws "OleDb is not implemented"): these classes run
// the library's SQL on SQLite through the shared core in stubs/SqliteHost. The connection
// string's Provider picks the dialect: SQLOLEDB is SQL Server (MsSqlDialect),
// Microsoft.Jet.OLEDB.4.0 is Access (JetDialect) and MSDAORA is Oracle (OracleDialect).
// Parameters bind by position, as OLE DB binds them. Only the members the library calls are
// here; OleDbType is the framework's own.
using System;
using System.Data;
using System.Data.Common;
using SqliteHost;

namespace System.Data.OleDb
{
	// The schema rowsets' GUIDs (Mono's are all empty).
	public static class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Indexes = new Guid("c8b5221e-5cf3-11ce-ade5-00aa0044773d");
		public static readonly Guid Provider_Types = new Guid("c8b5222c-5cf3-11ce-ade5-00aa0044773d");
	}

	public sealed class OleDbException : DbException
	{
		internal OleDbException(string message, Exception inner) : base(message, inner) { }
	}

	public class OleDbConnection : HostConnection
	{
		public OleDbConnection() : base("") { }
		public OleDbConnection(string connectionString) : base(connectionString) { }

		internal override Dialect Dialect
		{
			get
			{
				string provider = (Setting("Provider") ?? "").ToUpperInvariant();
				if (provider.StartsWith("SQLOLEDB"))
					return MsSqlDialect.Instance;
				if (provider.StartsWith("MICROSOFT.JET.OLEDB"))
					return JetDialect.Instance;
				if (provider.StartsWith("MSDAORA"))
					return OracleDialect.Instance;
				// An unknown or missing Provider throws an OleDbException here, whenever the
				// dialect is needed. OleDbConnection instead throws an InvalidOperationException
				// with this message when it opens.
				throw new OleDbException("The '" + Setting("Provider") + "' provider is not registered on the local machine.", null);
			}
		}
		internal override bool BindsByPosition { get { return true; } }
		internal override Exception Fail(Exception inner)
		{
			return inner is OleDbException ? inner : new OleDbException(inner.Message, inner);
		}

		public new OleDbCommand CreateCommand() { return new OleDbCommand("", this); }
		protected override DbCommand CreateDbCommand() { return CreateCommand(); }

		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			return SchemaRowset(schema, restrictions);
		}
	}

	public class OleDbParameter : HostParameter
	{
		private OleDbType oleDbType = OleDbType.VarWChar;

		public OleDbParameter() { }
		public OleDbParameter(string name, object value) : base(name, value) { }
		public OleDbParameter(string name, OleDbType type)
		{
			ParameterName = name;
			OleDbType = type;
		}

		public OleDbType OleDbType
		{
			get { return oleDbType; }
			set
			{
				oleDbType = value;
				switch (value)
				{
					case OleDbType.Double: base.DbType = DbType.Double; break;
					case OleDbType.Single: base.DbType = DbType.Single; break;
					case OleDbType.Integer: base.DbType = DbType.Int32; break;
					case OleDbType.SmallInt: base.DbType = DbType.Int16; break;
					case OleDbType.BigInt: base.DbType = DbType.Int64; break;
					case OleDbType.Boolean: base.DbType = DbType.Boolean; break;
					case OleDbType.Decimal: case OleDbType.Currency: base.DbType = DbType.Decimal; break;
					case OleDbType.Date: case OleDbType.DBTimeStamp: base.DbType = DbType.DateTime; break;
					case OleDbType.Binary: case OleDbType.VarBinary: case OleDbType.LongVarBinary: base.DbType = DbType.Binary; break;
					case OleDbType.Guid: base.DbType = DbType.Guid; break;
					default: base.DbType = DbType.String; break;
				}
			}
		}

		/// <summary>
		/// Only these five DbType values reset OleDbType here, and any other value leaves it as it
		/// was. OleDbParameter maps every DbType, for example String to VarWChar and Int64 to
		/// BigInt.
		/// </summary>
		protected override void TypeChanged()
		{
			switch (DbType)
			{
				case DbType.Double: oleDbType = OleDbType.Double; break;
				case DbType.Binary: oleDbType = OleDbType.VarBinary; break;
				case DbType.Int32: oleDbType = OleDbType.Integer; break;
				case DbType.DateTime: oleDbType = OleDbType.DBTimeStamp; break;
				case DbType.Decimal: oleDbType = OleDbType.Decimal; break;
			}
		}
	}

	public class OleDbCommand : HostCommand
	{
		public OleDbCommand() : base("", null) { }
		public OleDbCommand(string commandText, OleDbConnection connection) : base(commandText, connection) { }
		protected override DbParameter CreateDbParameter() { return new OleDbParameter(); }
	}

	public class OleDbDataAdapter : DbDataAdapter
	{
		public OleDbDataAdapter(OleDbCommand selectCommand) { SelectCommand = selectCommand; }
		public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
			: this(new OleDbCommand(selectCommandText, connection)) { }
	}

	public class OleDbCommandBuilder
	{
		private OleDbDataAdapter adapter;

		public OleDbCommandBuilder(OleDbDataAdapter adapter) { this.adapter = adapter; }

		// INSERT for every column of the adapter's SELECT *, in order, with ? markers.
		public OleDbCommand GetInsertCommand()
		{
			return HostTable.InsertCommand<OleDbCommand>(adapter.SelectCommand, i => "?");
		}
	}
}
