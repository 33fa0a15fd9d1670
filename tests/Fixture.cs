/*
 * Shared helpers that create the test databases and open connections to them. Every server, schema
 * and Access folder gets a random name under one temporary Root, so tests never share state. Run
 * and Scalar each open a connection, execute, and close it in finally. The Project_Copy builders
 * return the descriptions that CopyDB, SMTDB, EditDB and the engines consume. The extern alias lib
 * selects the connection types from the assembly referenced under that alias. Disabling
 * parallelization keeps tests that set process-wide environment variables, such as
 * DBCOPY_MSSQL_EDITION, from running at the same time.
 */
extern alias lib;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using SqlConnection = lib::System.Data.SqlClient.SqlConnection;
using OleDbConnection = lib::System.Data.OleDb.OleDbConnection;
using OracleConnection = lib::System.Data.OracleClient.OracleConnection;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyraVan.DBCopy.Tests
{
	// Databases made through the stand-ins, each test under servers and folders of its own.
	public static class Fixture
	{
		/// <summary>
		/// A new GUID per test run, in its 32-digit "N" form, keeps each run's files apart under
		/// the temp folder.
		/// </summary>
		public static readonly string Root = Path.Combine(Path.GetTempPath(), "dbcopy-tests-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// An explicit static constructor runs before the first use of any Fixture member, so
		/// DBCOPY_STANDIN_ROOT already names Root before any connection is opened.
		/// </summary>
		static Fixture()
		{
			Environment.SetEnvironmentVariable("DBCOPY_STANDIN_ROOT", Root);
		}

		/// <summary>
		/// Eight hex digits of a new GUID follow the prefix; for example "srv" plus "3f9a0c1d"
		/// gives "srv3f9a0c1d".
		/// </summary>
		public static string NewName(string prefix)
		{
			return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
		}

		/// <summary>
		/// With both options enabled, a ReportProgress or CancelAsync call on this worker does not
		/// throw InvalidOperationException, as it would on a default BackgroundWorker.
		/// </summary>
		public static BackgroundWorker Worker()
		{
			return new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
		}

		/// <summary>
		/// Runs each statement in order as a non-query on one open connection. The first failure
		/// stops the rest, and the connection is closed either way. There is no transaction, so
		/// statements that ran before a failure stay applied.
		/// </summary>
		public static void Run(DbConnection connection, params string[] statements)
		{
			connection.Open();
			try
			{
				foreach (string sql in statements)
				{
					DbCommand cmd = connection.CreateCommand();
					cmd.CommandText = sql;
					cmd.ExecuteNonQuery();
				}
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Returns the first column of the first row, or null when the query returns no rows. The
		/// connection is closed after the value is read.
		/// </summary>
		public static object Scalar(DbConnection connection, string sql)
		{
			connection.Open();
			try
			{
				DbCommand cmd = connection.CreateCommand();
				cmd.CommandText = sql;
				return cmd.ExecuteScalar();
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Every server is opened with the sa login and password pw, matching the sa/pw the tests
		/// pass to the engines.
		/// </summary>
		public static SqlConnection Sql(string server, string db)
		{
			return new SqlConnection("data source=" + server + ";initial catalog=" + db + ";user id=sa;password=pw");
		}

		// The statements that make project T000001 (ID 2) with a table, a view and a T_PROJECT row.
		public static readonly string[] MsSqlProject =
		{
			"CREATE TABLE T_PROJECT (CreatedBy VARCHAR(50), DateCreated DATETIME, DateLastAccessed DATETIME, DateLastModified DATETIME, " +
				"ID INT, LastOpenedInPath VARCHAR(255), Locked VARCHAR(10), Name VARCHAR(100), Prepend VARCHAR(20), ProjectGUID VARCHAR(50))",
			"INSERT INTO T_PROJECT VALUES ('ann', '2020-01-02 03:04:05', '2020-01-02 03:04:05', '2020-01-02 03:04:05', 2, 'c:\\p', 'False', 'Alpha', 'T000001', 'guid-alpha')",
			"CREATE TABLE T000001_T_WELL (ID INT NOT NULL, NAME VARCHAR(40), DEPTH FLOAT, SPUD DATETIME, CONSTRAINT T000001_PK_WELL PRIMARY KEY (ID))",
			"CREATE INDEX T000001_IX_WELL ON T000001_T_WELL (NAME)",
			"INSERT INTO T000001_T_WELL VALUES (1, 'North', 1500.5, '2001-05-06 00:00:00')",
			"INSERT INTO T000001_T_WELL VALUES (2, 'South', 2500.25, '2002-07-08 00:00:00')",
			"CREATE VIEW T000001_V_DEEP AS SELECT ID, NAME FROM T000001_T_WELL WHERE DEPTH > 2000",
			"CREATE VIEW T000001_V_T_OBJECTID AS SELECT ID, NAME FROM T000001_T_WELL",
			"CREATE TABLE T000001_T_SessionFile (ID INT, SessionPath VARCHAR(255))",
			"INSERT INTO T000001_T_SessionFile VALUES (1, 'c:\\old\\Alpha.ses')",
		};

		// The same project in an Access file of its own, without a prepend.
		public static readonly string[] AccessProject =
		{
			"CREATE TABLE T_PROJECT (CreatedBy TEXT(50), DateCreated DATETIME, DateLastAccessed DATETIME, DateLastModified DATETIME, " +
				"ID INTEGER, LastOpenedInPath TEXT(255), Locked TEXT(10), Name TEXT(100), Prepend TEXT(20), ProjectGUID TEXT(50))",
			"INSERT INTO T_PROJECT VALUES ('ann', '2020-01-02 03:04:05', '2020-01-02 03:04:05', '2020-01-02 03:04:05', 2, 'c:\\p', 'False', 'Alpha', '', 'guid-alpha')",
			"CREATE TABLE T_WELL (ID INTEGER NOT NULL, NAME TEXT(40), CODE CHAR(4), DEPTH DOUBLE, SPUD DATETIME, ACTIVE YESNO, COST CURRENCY, CONSTRAINT PK_WELL PRIMARY KEY (ID))",
			"INSERT INTO T_WELL VALUES (1, 'North', 'N1', 1500.5, '2001-05-06 00:00:00', 1, 12.5)",
			"INSERT INTO T_WELL VALUES (2, 'South', 'S1', 2500.25, '2002-07-08 00:00:00', 0, 20)",
			"CREATE TABLE T_EntityTable (ID INTEGER, LABEL TEXT(20))",
			"INSERT INTO T_EntityTable VALUES (7, 'seven')",
			"CREATE VIEW V_T_OBJECTID AS SELECT ID, LABEL FROM T_EntityTable",
		};

		// The project in an Oracle schema.
		public static readonly string[] OracleProject =
		{
			"CREATE TABLE T_PROJECT (CreatedBy VARCHAR2(50), DateCreated DATE, DateLastAccessed DATE, DateLastModified DATE, " +
				"ID NUMBER(10), LastOpenedInPath VARCHAR2(255), Locked VARCHAR2(10), Name VARCHAR2(100), Prepend VARCHAR2(20), ProjectGUID VARCHAR2(50))",
			"INSERT INTO T_PROJECT VALUES ('ann', TO_DATE('01/02/2020 03:04:05 PM', 'MM/DD/YYYY HH:MI:SS PM'), TO_DATE('01/02/2020 03:04:05 PM', 'MM/DD/YYYY HH:MI:SS PM'), " +
				"TO_DATE('01/02/2020 03:04:05 PM', 'MM/DD/YYYY HH:MI:SS PM'), 2, 'c:\\p', 'False', 'Alpha', 'T000001', 'guid-alpha')",
			"CREATE TABLE T000001_T_WELL (ID NUMBER(10) NOT NULL, NAME VARCHAR2(40), CODE CHAR(4), DEPTH NUMBER, SPUD DATE, CONSTRAINT T000001_PK_WELL PRIMARY KEY (ID))",
			"INSERT INTO T000001_T_WELL VALUES (1, 'North', 'N1', 1500.5, TO_DATE('05/06/2001 00:00:00', 'MM/DD/YYYY HH24:MI:SS'))",
			"INSERT INTO T000001_T_WELL VALUES (2, 'South', 'S1', 2500.25, TO_DATE('07/08/2002 00:00:00', 'MM/DD/YYYY HH24:MI:SS'))",
			"CREATE VIEW T000001_V_DEEP AS SELECT ID, NAME FROM T000001_T_WELL WHERE DEPTH > 2000",
		};

		/// <summary>
		/// Oracle schemas are opened as the given user with password pw; the tests always pass
		/// SCOTT.
		/// </summary>
		public static OracleConnection Oracle(string tns, string user)
		{
			return new OracleConnection("Data Source=" + tns + ";User ID=" + user + ";Password=pw");
		}

		/// <summary>
		/// Server and DB both carry the TNS name. Path c:\p and project Alpha match what SqlProject
		/// gives.
		/// </summary>
		public static Project_Copy OracleProjectCopy(string tns, string prepend, string guid = "guid-alpha")
		{
			return new Project_Copy { Type = SMTDBType.LOCALORA, Server = tns, DB = tns, User = "SCOTT", Password = "pw",
				Project = "Alpha", Prepend = prepend, ProjectGuid = guid, Path = @"c:\p" };
		}

		/// <summary>
		/// Opens Access files through the Jet 4.0 OLE DB provider with the engine type setting
		/// shown.
		/// </summary>
		public static OleDbConnection Jet(string file)
		{
			return new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;data source=" + file + ";Jet OLEDB:Engine Type=5");
		}

		// A folder with the project's file, <folder>\<project>70.mdb, as the library names it.
		public static string CreateAccessProject(string project, params string[] statements)
		{
			// Each call makes a fresh folder under Root and names the file <project>70.mdb inside
			// it.
			string folder = Path.Combine(Root, NewName("mdb"));
			Directory.CreateDirectory(folder);
			string file = folder + "\\" + project + "70.mdb";
			// ADOX creates the empty database file first; the statements then build the project
			// inside it through a Jet connection.
			new ADOX.Catalog().Create("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file);
			Run(Jet(file), statements);
			return folder;
		}

		/// <summary>
		/// Only Path and Project locate the file, as &lt;folder&gt;\&lt;project&gt;70.mdb. The
		/// prepend is empty, matching the unprefixed tables of AccessProject.
		/// </summary>
		public static Project_Copy AccessProjectCopy(string folder, string project)
		{
			return new Project_Copy { Type = SMTDBType.ACCESS, Path = folder, Project = project, Prepend = "", ProjectGuid = "guid-alpha", AccessType = 5 };
		}

		/// <summary>
		/// The database is created through master first, because the statements run against it and
		/// need it to exist.
		/// </summary>
		public static void CreateSqlDatabase(string server, string db, params string[] statements)
		{
			Run(Sql(server, "master"), "CREATE DATABASE [" + db + "]");
			Run(Sql(server, db), statements);
		}

		/// <summary>
		/// Targets are passed an empty prepend. The tests then read the one chosen from the
		/// returned message or from target.Prepend.
		/// </summary>
		public static Project_Copy SqlProject(string server, string db, string prepend, string guid)
		{
			return new Project_Copy { Type = SMTDBType.SQLSERVER, Server = server, DB = db, User = "sa", Password = "pw",
				Project = "Alpha", Prepend = prepend, ProjectGuid = guid, Path = @"c:\p" };
		}
	}
}
