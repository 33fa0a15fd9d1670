/*
 * Database type names; CopyDB.CreateDBProject accepts only the ACCESS, SQLSERVER and LOCALORA
 * spellings, compared upper-cased.
 */
namespace CyraVan.DBCopy
{
	/// <summary>
	/// Summary description for SMTDBType.
	/// </summary>
	public class SMTDBType
	{
		public const string ACCESS = "ACCESS";
		public const string SQLSERVER = "SQLSERVER";
		public const string LOCALORA = "LOCALORA";
		public const string MSSQLSERVER = "MS SQL SERVER";
		public const string ORACLE = "ORACLE";
	}
}
