using System;
using System.Collections;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace CyraVan.DBCopy
{
	/// <summary>
	/// RequestType - describes an action request like a copy or a delete...
	/// </summary>
	public enum RequestType
	{
		/// <summary>
		/// Names follow the pattern source2target. The values are implicit, starting at 0, so
		/// reordering them changes any stored number.
		/// </summary>
		Access2MSSql,
		Access2Oracle,
		Access2Access,
		MSSql2Access,
		MSSql2Oracle,
		MSSql2MSSql,
		Oracle2Access,
		Oracle2MSSql,
		Oracle2Oracle,
	}

	#region Access DBProject
	/// <summary>
	/// this enum is used by IAccessOleDB
	/// it determines what type of Access database does DBProject wants to use
	/// and behaves accordingly
	/// </summary>
	public enum AccessDBType
	{ 
		/// <summary>
		/// Every version from 2000 onward shares the value 5, so ToString cannot tell them apart.
		/// Only the numbers 4 and 5 matter.
		/// </summary>
		MSAccess97 = 4,
		MSAccess2000 = 5,
		MSAccessXP = 5,
		MSAccess2003 = 5,
		MSAccess = 5
	}
	// Interface containing function/(-s) pertaining to Access based database connections 
	public interface IAccessOleDB
	{
		// simple wrapper method that builds and returns the Access database connection
		// it takes key parameters of the requested connection like the Access db file name and the Access db type
		OleDbConnection GetOleDbAccessConnection( string DBFileName, AccessDBType accessDBType );
	}
	#endregion

	#region MSSQL DBProject
	/// <summary>
	/// Interface of an MSSqlConnection using OLEDB
	/// </summary>
	public interface IMSSqlOleDB
	{
		// simple wrapper method that builds and returns the MSSql database connection
		// it takes key parameters of the requested connection like the Server name, Catalog (db) name, User name and Password
		OleDbConnection GetOleDbMSSqlConnection( string ServerName, string DBName, string UserID, string Password );
	}

	/// <summary>
	/// Interface of an MSSqlConnection using OLEDB
	/// </summary>
	public interface IMSSqlDB
	{
		// simple wrapper method that builds and returns the MSSql database connection
		// it takes key parameters of the requested connection like the Server name, Catalog (db) name, User name and Password
		SqlConnection GetSqlMSSqlConnection( string ServerName, string DBName, string UserID, string Password );
	}
	#endregion

	#region Oracle DBProject
	/// <summary>
	/// Interface of an OracleConnection using OLEDB
	/// </summary>
	public interface IOracleOleDB
	{
		// simple wrapper method that builds and returns the Oracle database connection
		// it takes key parameters of the requested connection like the Catalog (db) name, Schema name, User name and Password
		OleDbConnection GetOleDbOracleConnection( string DBName, string UserID, string Password );
	}

	/// <summary>
	/// Interface of an OracleConnection using .NET data provider 
	/// </summary>
	public interface IOracleClientDB
	{
		// simple wrapper method that builds and returns the Oracle database connection
		// it takes key parameters of the requested connection like the Catalog (db) name, Schema name, User name and Password
		OracleConnection GetOracleClientDBConnection( string DBName, string UserID, string Password );
	}
	#endregion

	/// <summary>
	/// ColumnTypesAccess lists Access database data types,  used by MSAccessColumn.getTypesAccess
	/// </summary>
	public enum ColumnTypesAccess
	{
		/// <summary>
		/// The values are explicit, so inserting a new member does not shift existing codes.
		/// </summary>
		Integer = 0,  
		Str = 1,
		Strs = 2,
		Memo = 3,
		DateTime = 4,
		BLOB = 5,
		Bit = 6,
		Currency = 7,
		Autonumber = 8,
		Float = 9,
	}

	/// <summary>
	/// ColumnTypesOracle lists Oracle database data types,  used by MSColumn.getTypesOracle
	/// </summary>
	public enum ColumnTypesOracle {
		Float = 0,  
		LongRaw = 1,
		Raw = 2,
		Char = 3,
		Long = 4,
		Varchar2 = 5,
		Integer = 6,  
		number = 7,
		Date = 8
	}

	/// <summary>
	/// ColumnTypesSQL lists MS SQL database data types,  used by MSAccessColumn.getTypesSQL
	/// </summary>
	public enum ColumnTypesSQL {
		/// <summary>
		/// The numbers form a continuous sequence from 0 to 24 and should not be reordered.
		/// </summary>
		SmallInt = 0,
		Int = 1,
		Real = 2,
		Float = 3,
		SmallMoney = 4,
		Money = 5,
		Bit = 6,
		Sql_Variant = 7,
		TynyInt = 8,
		BigInt = 9,
		UniqueIdentifier = 10,
		VarBinary = 11,
		TimeStamp = 12,
		Binary = 13,
		
		Image = 14,
		Text = 15,
		Char = 16,
		VarChar = 17,
		NChar = 18,
		NText = 19,
		NVarChar = 20,
		Decimal = 21,
		Numeric = 22,
		DateTime = 23,
		SmallDateTime = 24,
	};

	/// <summary>
	/// Holds one table's CREATE statement together with the statements for its indexes.
	/// </summary>
	public struct CreateTableContext
	{
		public string tableName;
		public string createTable;
		public ArrayList createIndex;
	}

	/// <summary>
	/// DBOrigin - a source or a target of a Copy or other kind of operation
	/// </summary>
	public enum DBOrigin
	{
		Source,
		Target
	}

	public enum DBConnectionType
	{
		/// <summary>
		/// The values are implicit, so the "2" variants take values 5 to 8 and new members must go
		/// at the end.
		/// </summary>
		AccessOleDB,
		MSSqlOleDB,
		OracleOleDB,
		MSSqlDB,
		OracleClient,
		MSSqlOleDB2,
		OracleOleDB2,
		MSSqlDB2,
		OracleClient2
	}
}
