namespace CyraVan.DBCopy
{

	/// <summary>
	/// Summary description for DBType.
	/// </summary>
	public enum DBType
	{ 
		/// <summary>
		/// The values are ACCESS = 0, MSSQL = 1 and ORACLE = 2. New members added in the middle
		/// would shift them.
		/// </summary>
		ACCESS = 0,
		MSSQL,
		ORACLE,
	}

    
}
