/*
 * Main creates a fresh temporary folder, sets DBCOPY_STANDIN_ROOT to it before any connection is
 * made, and creates the Access file inside it. Run then fills that file and creates the empty
 * Projects database. Each Project_Copy describes one end of a copy. The SQL Server one is CopyDB's
 * target first and then SMTDB's source, and one BackgroundWorker serves both copies. Each row
 * count is read back through Run on a new connection.
 */
extern alias lib;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.IO;
using CyraVan.DBCopy;
using OleDbConnection = lib::System.Data.OleDb.OleDbConnection;
using SqlConnection = lib::System.Data.SqlClient.SqlConnection;
using OracleConnection = lib::System.Data.OracleClient.OracleConnection;

// Makes a small Access project through the stand-ins, copies it to SQL Server with CopyDB, then
// from SQL Server to Oracle with SMTDB, and prints each result and the rows it finds.
class Program
{
	/// <summary>
	/// Runs each statement as its own command on one connection and returns the last statement's
	/// ExecuteScalar result: the first column of the first row, or null when it gives no rows. The
	/// connection must be closed on entry, since Run opens it itself.
	/// </summary>
	static object Run(DbConnection connection, params string[] statements)
	{
		object last = null;
		connection.Open();
		foreach (string sql in statements)
		{
			DbCommand cmd = connection.CreateCommand();
			cmd.CommandText = sql;
			last = cmd.ExecuteScalar();
		}
		connection.Close();
		return last;
	}

	static void Main()
	{
		// Eight hex digits of a new GUID make the folder name differ on each run, for example
		// dbcopy-example-3f9c0a1b.
		string folder = Path.Combine(Path.GetTempPath(), "dbcopy-example-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		Directory.CreateDirectory(folder);
		Environment.SetEnvironmentVariable("DBCOPY_STANDIN_ROOT", folder);

		string mdb = folder + "\\Demo70.mdb";
		// Creates the empty .mdb before the OleDbConnection below opens it, so that there is a
		// file to open.
		new ADOX.Catalog().Create("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdb);
		Run(new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;data source=" + mdb),
			"CREATE TABLE T_PROJECT (CreatedBy TEXT(50), DateCreated DATETIME, DateLastAccessed DATETIME, DateLastModified DATETIME, " +
				"ID INTEGER, LastOpenedInPath TEXT(255), Locked TEXT(10), Name TEXT(100), Prepend TEXT(20), ProjectGUID TEXT(50))",
			"INSERT INTO T_PROJECT VALUES ('demo', '2024-01-01 10:00:00', '2024-01-01 10:00:00', '2024-01-01 10:00:00', 1, 'c:\\demo', 'False', 'Demo', '', 'demo-guid')",
			"CREATE TABLE T_WELL (ID INTEGER NOT NULL, NAME TEXT(40), DEPTH DOUBLE, CONSTRAINT PK_WELL PRIMARY KEY (ID))",
			"INSERT INTO T_WELL VALUES (1, 'North', 1500.5)",
			"INSERT INTO T_WELL VALUES (2, 'South', 2500.25)");
		Run(new SqlConnection("data source=demo;initial catalog=master"), "CREATE DATABASE [Projects]");

		Project_Copy access = new Project_Copy { Type = "ACCESS", Path = folder, Project = "Demo", Prepend = "", ProjectGuid = "demo-guid" };
		Project_Copy sql = new Project_Copy { Type = "SQLSERVER", Server = "demo", DB = "Projects", User = "sa", Password = "", Project = "Demo", Prepend = "", ProjectGuid = "demo-guid", Path = "c:\\demo" };
		BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true };
		Console.WriteLine("CopyDB Access to SQL Server: " + new CopyDB(access, sql).Copy(worker, new DoWorkEventArgs(null)));
		Console.WriteLine("SQL Server T000000_T_WELL rows: " + Run(new SqlConnection("data source=demo;initial catalog=Projects"), "SELECT COUNT(*) FROM T000000_T_WELL"));

		Project_Copy oracle = new Project_Copy { Type = "LOCALORA", Server = "demo", DB = "demo", User = "DEMO", Password = "", Project = "Demo", Prepend = "", ProjectGuid = "demo-guid", Path = "c:\\demo" };
		Console.WriteLine("SMTDB SQL Server to Oracle: " + new SMTDB(sql, oracle).Copy(worker, new DoWorkEventArgs(null)));
		Console.WriteLine("Oracle T000000_T_WELL rows: " + Run(new OracleConnection("Data Source=demo;User ID=DEMO"), "SELECT COUNT(*) FROM T000000_T_WELL"));
	}
}
