// Stand-in for ADOX (Microsoft ADO Ext. for DDL and Security, a COM library that Mono cannot
// load). Catalog.Create makes the empty database file that the Jet OLE DB stand-in
// (stubs/OleDb) then opens. Only the members the library calls are here.
using System;
using System.Data.OleDb;
using System.IO;

namespace ADOX
{
	public enum DataTypeEnum
	{
		adSmallInt = 2, adInteger = 3, adSingle = 4, adDouble = 5, adCurrency = 6, adDate = 7,
		adBSTR = 8, adIDispatch = 9, adError = 10, adBoolean = 11, adBinary = 128, adChar = 129,
		adWChar = 130
	}

	public class Catalog
	{
		private object activeConnection;

		public object ActiveConnection
		{
			get { return activeConnection; }
		}

		/// <summary>
		/// Creates the empty database named by the connection string's Data Source; fails, as
		/// ADOX does, when the file already exists.
		/// </summary>
		public object Create(string connectionString)
		{
			activeConnection = new OleDbConnection(connectionString);
			string file = SqliteHost.Dialect.LocalPath(((OleDbConnection)activeConnection).DataSource ?? "");
			if (File.Exists(file))
				throw new IOException("Database already exists: " + file);
			Mono.Data.Sqlite.SqliteConnection.CreateFile(file);
			return activeConnection;
		}
	}

	public class CatalogClass : Catalog
	{
	}
}
