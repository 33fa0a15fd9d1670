/*
 * Column type and constraint keywords for SQL table definitions, each starting with a space so
 * pieces can be concatenated after a column name or after one another, for example a column name
 * followed by INTEGER and then NOTNULL.
 */
namespace CyraVan.DBCopy
{
	/// <summary>
	/// Summary description for SQLDataTypes.
	/// </summary>
	public class SQLDataTypes
	{
		/// <summary>
		/// Several constants here name one kind of type under different spellings, for example BIT,
		/// BOOLEAN, LOGICAL, LOGICAL1 and YESNO.
		/// </summary>
		public const string BIT					= " BIT";
		public const string BOOLEAN				= " BOOLEAN";
		public const string LOGICAL				= " LOGICAL";
		public const string LOGICAL1			= " LOGICAL1";
		public const string YESNO				= " YESNO";
		public const string BYTE				= " BYTE";
		public const string INTEGER1			= " INTEGER1";
		public const string COUNTER				= " COUNTER";
		/// <summary>
		/// COUNTER and AUTOINCREMENT both name an auto-numbering column type.
		/// </summary>
		public const string AUTOINCREMENT	 	= " AUTOINCREMENT";
		public const string CURRENCY			= " CURRENCY";
		public const string MONEY				= " MONEY";
		public const string DATETIME			= " DATETIME";
		public const string DATE				= " DATE";
		public const string TIME				= " TIME";
		public const string SHORT				= " SHORT";
		public const string INTEGER2			= " INTEGER2";
        public const string SMALLINT = " SMALLINT";
		public const string LONG				= " LONG";
		public const string INT     			= " INT";
		public const string INTEGER				= " INTEGER";
		public const string INTEGER4			= " INTEGER4";
		public const string SINGLE				= " SINGLE";
		public const string FLOAT4 				= " FLOAT4";
		public const string IEEESINGLE			= " IEEESINGLE";
		public const string REAL				= " REAL";
		public const string DOUBLE				= " DOUBLE";
		public const string FLOAT				= " FLOAT";
		public const string FLOAT8 				= " FLOAT8";
		public const string IEEEDOUBLE			= " IEEEDOUBLE";
		public const string NUMBER				= " NUMBER";
		public const string NUMERIC 			= " NUMERIC";
		public const string TEXT				= " TEXT";
		public const string ALPHANUMERIC		= " ALPHANUMERIC";
		public const string CHAR				= " CHAR";
		public const string CHARACTER			= " CHARACTER";
		public const string STRING				= " STRING";
		public const string VARCHAR				= " VARCHAR";
		public const string LONGTEXT			= " LONGTEXT";
		public const string LONGCHAR			= " LONGCHAR";
		public const string MEMO				= " MEMO";
		public const string NOTE				= " NOTE";
		public const string LONGBINARY			= " LONGBINARY";
		public const string GENERAL				= " GENERAL";
		public const string OLEOBJECT			= " OLEOBJECT";
		/// <summary>
		/// Unlike the others this value is lower-case, so a case-sensitive comparison against it
		/// will not match an upper-case spelling.
		/// </summary>
		public const string image				= " image";
		public const string GUID				= " GUID";
		/// <summary>
		/// UNIQUE, NOT NULL and DEFAULT are constraint keywords, not types; DEFAULT still needs a
		/// value appended after it.
		/// </summary>
		public const string UNIQUE				= " UNIQUE";
		public const string NOTNULL				= " NOT NULL";
		public const string DEFAULT				= " DEFAULT";
	}
}
