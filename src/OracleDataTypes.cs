/*
 * Oracle column type fragments, each with a leading space so it can be appended directly after a
 * column name.
 */
namespace CyraVan.DBCopy
{

	/// <summary>
	/// Summary description for OracleDataTypes.
	/// </summary>
	public class OracleDataTypes
	{

		public const string INTEGER =	" NUMBER(10)";
		public const string FLOAT =		" NUMBER";
		public const string CHAR =		" CHAR";
		public const string VARCHAR2 =	" VARCHAR2";
		public const string DATE =		" DATE";
		public const string BLOB =		" BLOB";
	}
}
