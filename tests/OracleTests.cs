/*
 * Covers CopyDB, SMTDB, EditDB and TargetExists with Oracle as target or source. Each test uses
 * fresh TNS names, so it starts from an empty SCOTT schema. Each copy into a shared Oracle schema
 * reports a new prepend, so the expected T00000n values depend on the order of copies within a
 * test. Numbers read back from Oracle compare as decimals, hence the m suffixes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using Xunit;

namespace CyraVan.DBCopy.Tests
{
	public class OracleTests
	{
		static object OraScalar(string tns, string sql)
		{
			return Fixture.Scalar(Fixture.Oracle(tns, "SCOTT"), sql);
		}

		/// <summary>
		/// Runs one CopyDB copy with a fresh worker and returns its
		/// "&lt;prepend&gt;,&lt;status&gt;" text.
		/// </summary>
		static string Copy(Project_Copy source, Project_Copy target)
		{
			return new CopyDB(source, target).Copy(Fixture.Worker(), new DoWorkEventArgs(null));
		}

		[Fact]
		public void CopyDBIntoOracleFromSqlServerAccessAndOracle()
		{
			string server = Fixture.NewName("srv"), tns = Fixture.NewName("ora");
			Fixture.CreateSqlDatabase(server, "Projects", Fixture.MsSqlProject);
			// The apostrophe in CreatedBy checks that the T_PROJECT row reaches Oracle with the
			// quote intact.
			Fixture.Run(Fixture.Sql(server, "Projects"), "UPDATE T_PROJECT SET CreatedBy = 'o''neil'");
			string folder = Fixture.CreateAccessProject("Alpha", Fixture.AccessProject);

			Assert.Equal("T000000,Copy Finished", Copy(Fixture.SqlProject(server, "Projects", "T000001", "guid-alpha"), Fixture.OracleProjectCopy(tns, "")));
			Assert.Equal(2500.25m, OraScalar(tns, "SELECT DEPTH FROM T000000_T_WELL WHERE ID = 2"));
			Assert.Equal("South", OraScalar(tns, "SELECT NAME FROM T000000_V_DEEP"));
			// DateCreated must keep its time of day, 03:04:05, through the copy into Oracle.
			Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), OraScalar(tns, "SELECT DateCreated FROM T_PROJECT WHERE Prepend = 'T000000'"));
			Assert.Equal("o'neil", OraScalar(tns, "SELECT CreatedBy FROM T_PROJECT WHERE Prepend = 'T000000'"));

			// Each later copy into this schema uses its own GUID, guid-2 and then guid-3, so it is
			// stored as another project next to guid-alpha.
			Assert.Equal("T000002,Copy Finished", Copy(Fixture.AccessProjectCopy(folder, "Alpha"), Fixture.OracleProjectCopy(tns, "", "guid-2")));
			Assert.Equal("S1", OraScalar(tns, "SELECT CODE FROM T000002_T_WELL WHERE ID = 2"));

			Assert.Equal("T000003,Copy Finished", Copy(Fixture.OracleProjectCopy(tns, "T000000"), Fixture.OracleProjectCopy(tns, "", "guid-3")));
			Assert.Equal("North", OraScalar(tns, "SELECT NAME FROM T000003_T_WELL WHERE ID = 1"));
			Assert.Equal("South", OraScalar(tns, "SELECT NAME FROM T000003_V_DEEP"));
			// Oracle returns the NUMBER ID as a decimal, so the fourth project row compares as 4m.
			Assert.Equal(4m, OraScalar(tns, "SELECT ID FROM T_PROJECT WHERE Prepend = 'T000003'"));
		}

		[Fact]
		public void CopyDBFromOracleToSqlServerAndAccess()
		{
			string tns = Fixture.NewName("ora"), server = Fixture.NewName("srv");
			Fixture.Run(Fixture.Oracle(tns, "SCOTT"), Fixture.OracleProject);
			// A unique index on CODE must reach SQL Server still unique, under the new T000000
			// prefix.
			Fixture.Run(Fixture.Oracle(tns, "SCOTT"), "CREATE UNIQUE INDEX T000001_UX_WELL ON T000001_T_WELL (CODE)");
			Fixture.Run(Fixture.Sql(server, "master"), "CREATE DATABASE [Projects]");
			Environment.SetEnvironmentVariable("DBCOPY_MSSQL_EDITION", "Enterprise Edition");
			string folder = Path.Combine(Fixture.Root, Fixture.NewName("mdb"));
			Directory.CreateDirectory(folder);

			Assert.Equal("T000000,Copy Finished", Copy(Fixture.OracleProjectCopy(tns, "T000001"), Fixture.SqlProject(server, "Projects", "", "guid-copy")));
			Assert.Equal(1500.5, Fixture.Scalar(Fixture.Sql(server, "Projects"), "SELECT DEPTH FROM T000000_T_WELL WHERE ID = 1"));
			Assert.Equal("South", Fixture.Scalar(Fixture.Sql(server, "Projects"), "SELECT NAME FROM T000000_V_DEEP"));
			Assert.Equal(1L, Fixture.Scalar(Fixture.Sql(server, "Projects"), "SELECT \"unique\" FROM pragma_index_list('T000000_T_WELL') WHERE name = 'T000000_UX_WELL'"));

			// For the Access target the result has nothing before the comma, so the returned
			// prepend is empty.
			Assert.Equal(",Copy Finished", Copy(Fixture.OracleProjectCopy(tns, "T000001"), Fixture.AccessProjectCopy(folder, "Beta")));
			Assert.Equal("N1", Fixture.Scalar(Fixture.Jet(folder + "\\Beta70.mdb"), "SELECT CODE FROM T_WELL WHERE ID = 1"));
		}
	
		[Fact]
		public void FailedCopyDBIntoOracleLeavesNoViewsOrTables()
		{
			string tns = Fixture.NewName("ora");
			string folder = Fixture.CreateAccessProject("Alpha", Fixture.AccessProject);
			// A T_SessionFile table with a text ID is added to the Access source. With it, the
			// copy into Oracle throws, and the check below requires that the schema is left with
			// no tables or views.
			Fixture.Run(Fixture.Jet(folder + "\\Alpha70.mdb"), "CREATE TABLE T_SessionFile (ID TEXT(10), SessionPath TEXT(255))",
				"INSERT INTO T_SessionFile VALUES ('one', 'c:\\old\\Alpha.ses')");

			// Assert.Throws<Exception> passes only for exactly System.Exception, not for a
			// subclass.
			Assert.Throws<Exception>(() => Copy(Fixture.AccessProjectCopy(folder, "Alpha"), Fixture.OracleProjectCopy(tns, "")));

			Assert.Equal(0L, Convert.ToInt64(OraScalar(tns, "SELECT COUNT(*) FROM sqlite_master")));
		}

		[Fact]
		public void DeleteAndTargetExistsOnOracle()
		{
			string tns = Fixture.NewName("ora");
			Fixture.Run(Fixture.Oracle(tns, "SCOTT"), Fixture.OracleProject);
			// OracleProjectCopy defaults to guid-alpha, the GUID in the schema's T_PROJECT row, so
			// the first lookup finds it.
			Assert.True(CopyDB.TargetExists(Fixture.OracleProjectCopy(tns, "")));
			Assert.False(CopyDB.TargetExists(Fixture.OracleProjectCopy(tns, "", "guid-other")));

			Assert.Equal("T000001,Delete Finished", new CopyDB(Fixture.OracleProjectCopy(tns, "T000001")).Delete(Fixture.Worker(), new DoWorkEventArgs(null)));

			// Deleting the only project leaves nothing in the schema, T_PROJECT included.
			Assert.Equal(0L, Convert.ToInt64(OraScalar(tns, "SELECT COUNT(*) FROM sqlite_master")));
		}

		[Fact]
		public void EditDBAndDatabaseSizeOnOracle()
		{
			string tns = Fixture.NewName("ora");
			Fixture.Run(Fixture.Oracle(tns, "SCOTT"), Fixture.OracleProject);
			Project_Copy project = Fixture.OracleProjectCopy(tns, "T000001");
			// Type is set to the string "ORACLE" for EditDB, replacing the LOCALORA value that
			// OracleProjectCopy gives.
			project.Type = "ORACLE";
			DataTable wells = new EditDB(project).GetDataTable("SELECT ID, NAME, DEPTH FROM T000001_T_WELL ORDER BY ID");
			wells.TableName = "T000001_T_WELL";
			wells.PrimaryKey = new[] { wells.Columns["ID"] };
			wells.Rows[0]["DEPTH"] = 12.25m;
			new EditDB(project).UpdateDataTable(wells);
			// The new row starts as row 2 read with all its columns, so any column not set below
			// keeps row 2's value when inserted as ID 3.
			DataTable added = new EditDB(project).GetDataTable("SELECT * FROM T000001_T_WELL WHERE ID = 2");
			added.TableName = "T000001_T_WELL";
			added.Rows[0]["ID"] = 3m;
			added.Rows[0]["NAME"] = "West";
			added.Rows[0]["DEPTH"] = 7m;
			Assert.Equal(1, new EditDB(project).InsertIntoDataTable(added));

			DataTable after = new EditDB(project).GetDataTable("SELECT ID, NAME, DEPTH FROM T000001_T_WELL ORDER BY ID");
			// ItemArray compares the whole row at once, with the numbers as the decimals Oracle
			// returns.
			Assert.Equal(new object[] { 1m, "North", 12.25m }, after.Rows[0].ItemArray);
			Assert.Equal(new object[] { 3m, "West", 7m }, after.Rows[2].ItemArray);
			Assert.True(EditDB.CreateDBProject(project).GetDatabaseSize() > 0);
			// A TNS name that was never created reports -1 instead of a size.
			Assert.Equal(-1, EditDB.CreateDBProject(Fixture.OracleProjectCopy(Fixture.NewName("ora"), "")).GetDatabaseSize());
		}

		[Fact]
		public void SmtdbCopiesIntoOracle()
		{
			string server = Fixture.NewName("srv"), tns = Fixture.NewName("ora");
			Fixture.CreateSqlDatabase(server, "Projects", Fixture.MsSqlProject);
			// The MONEY column in the source checks that the Oracle DDL uses NUMBER for it.
			Fixture.Run(Fixture.Sql(server, "Projects"), "CREATE TABLE T000001_T_COST (ID INT, AMOUNT MONEY)");
			string folder = Fixture.CreateAccessProject("Alpha", Fixture.AccessProject);

			Assert.Equal("T000000,Copy MS SQL to Oracle Finished", new SMTDB(Fixture.SqlProject(server, "Projects", "T000001", "guid-alpha"), Fixture.OracleProjectCopy(tns, ""))
				.Copy(Fixture.Worker(), new DoWorkEventArgs(null)));
			Assert.Equal("North", OraScalar(tns, "SELECT NAME FROM T000000_T_WELL WHERE ID = 1"));
			Assert.Contains("AMOUNT NUMBER", (string)OraScalar(tns, "SELECT sql FROM sqlite_master WHERE upper(name) = 'T000000_T_COST'"));
			// SMTDB's messages name the direction of the copy. This second copy into the schema
			// reports T000001, after the first copy's T000000.
			Assert.Equal("T000001,Copy Access to Oracle Finished", new SMTDB(Fixture.AccessProjectCopy(folder, "Alpha"), Fixture.OracleProjectCopy(tns, ""))
				.Copy(Fixture.Worker(), new DoWorkEventArgs(null)));
			Assert.Equal(20m, OraScalar(tns, "SELECT COST FROM T000001_T_WELL WHERE ID = 2"));
			string ddl = (string)OraScalar(tns, "SELECT sql FROM sqlite_master WHERE upper(name) = 'T000001_T_WELL'");
			Assert.Contains("COST NUMBER", ddl);
			Assert.Contains("ACTIVE NUMBER(1)", ddl);
			// Reads project T000000 from this schema and writes it back into the same schema as
			// T000002.
			Assert.Equal("T000002,Copy Oracle to Oracle Finished", new SMTDB(Fixture.OracleProjectCopy(tns, "T000000"), Fixture.OracleProjectCopy(tns, ""))
				.Copy(Fixture.Worker(), new DoWorkEventArgs(null)));
			Assert.Equal(2500.25m, OraScalar(tns, "SELECT DEPTH FROM T000002_T_WELL WHERE ID = 2"));
		}

		[Fact]
		public void SmtdbCopiesOutOfOracle()
		{
			string tns = Fixture.NewName("ora"), server = Fixture.NewName("srv");
			Fixture.Run(Fixture.Oracle(tns, "SCOTT"), Fixture.OracleProject);
			Fixture.Run(Fixture.Oracle(tns, "SCOTT"), "CREATE TABLE T000001_T_ZONE (ID NUMBER(10), ZNAME VARCHAR2(20) NOT NULL)",
				"CREATE UNIQUE INDEX T000001_UX_WELL ON T000001_T_WELL (CODE)");
			Fixture.Run(Fixture.Sql(server, "master"), "CREATE DATABASE [Projects]");
			string folder = Path.Combine(Fixture.Root, Fixture.NewName("mdb"));
			Directory.CreateDirectory(folder);

			Assert.Equal("T000000,Copy Oracle to MS SQL Finished", new SMTDB(Fixture.OracleProjectCopy(tns, "T000001"), Fixture.SqlProject(server, "Projects", "", "guid-alpha"))
				.Copy(Fixture.Worker(), new DoWorkEventArgs(null)));
			Assert.Equal(1500.5, Fixture.Scalar(Fixture.Sql(server, "Projects"), "SELECT DEPTH FROM T000000_T_WELL WHERE ID = 1"));
			// In the SQL Server DDL the column name comes back in brackets, and NOT NULL is kept.
			Assert.Contains("[ZNAME] VARCHAR(20) NOT NULL", (string)Fixture.Scalar(Fixture.Sql(server, "Projects"), "SELECT sql FROM sqlite_master WHERE name = 'T000000_T_ZONE'"));
			Assert.Equal(1L, Fixture.Scalar(Fixture.Sql(server, "Projects"), "SELECT \"unique\" FROM pragma_index_list('T000000_T_WELL') WHERE name = 'T000000_UX_WELL'"));
			string silent = Fixture.NewName("srv");
			Fixture.Run(Fixture.Sql(silent, "master"), "CREATE DATABASE [Projects]");
			// Copy() without a worker or event arguments still has to bring the unique index
			// across, as the next assertion checks.
			new SMTDB(Fixture.OracleProjectCopy(tns, "T000001"), Fixture.SqlProject(silent, "Projects", "", "guid-alpha")).Copy();
			Assert.Equal(1L, Fixture.Scalar(Fixture.Sql(silent, "Projects"), "SELECT \"unique\" FROM pragma_index_list('T000000_T_WELL') WHERE name = 'T000000_UX_WELL'"));
			// With SMTDB, the Access target reports T000001 before the comma, where CopyDB
			// returned an empty prepend for Access.
			Assert.Equal("T000001,Copy Oracle to Access Finished", new SMTDB(Fixture.OracleProjectCopy(tns, "T000001"), Fixture.AccessProjectCopy(folder, "Beta"))
				.Copy(Fixture.Worker(), new DoWorkEventArgs(null)));
			Assert.Equal("South", Fixture.Scalar(Fixture.Jet(folder + "\\Beta70.mdb"), "SELECT NAME FROM T_WELL WHERE ID = 2"));
		}
	
		[Fact]
		public void CopyDBWritesOracleInArrayBoundBatchesThroughOdp()
		{
			string server = Fixture.NewName("srv"), tns = Fixture.NewName("ora");
			Fixture.CreateSqlDatabase(server, "Projects", Fixture.MsSqlProject);
			var conn = Fixture.Sql(server, "Projects");
			// Adds 600 wells with IDs 10 to 609 and names W0 to W599 to the two fixture rows,
			// giving 602 in all. The last of them, W599, has DEPTH 599.5.
			string[] rows = new string[600];
			for (int i = 0; i < rows.Length; i++)
				rows[i] = "INSERT INTO T000001_T_WELL (ID, NAME, DEPTH) VALUES (" + (i + 10) + ", 'W" + i + "', " + i + ".5)";
			Fixture.Run(conn, rows);

			Assert.Equal("T000000,Copy Finished", Copy(Fixture.SqlProject(server, "Projects", "T000001", "guid-alpha"), Fixture.OracleProjectCopy(tns, "")));

			// This only shows that the Oracle.DataAccess assembly was loaded into the AppDomain by
			// the time the copy finished.
			Assert.Contains(AppDomain.CurrentDomain.GetAssemblies(), a => a.GetName().Name == "Oracle.DataAccess");
			Assert.Equal(602L, Convert.ToInt64(OraScalar(tns, "SELECT COUNT(*) FROM T000000_T_WELL")));
			Assert.Equal(599.5m, OraScalar(tns, "SELECT DEPTH FROM T000000_T_WELL WHERE NAME = 'W599'"));
		}
	}
}
