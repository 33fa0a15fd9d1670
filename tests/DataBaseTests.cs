/*
 * Calls the copy methods of AccessDB, MSSqlDB and OracleDB directly, each between freshly named
 * servers, schemas or Access folders from Fixture. Every copy reports through FinishNotify. The
 * tests capture the last message and compare it with the engine's fixed finish text. They then
 * read the target back to confirm the data, the new prepends, and the indexes or column
 * definitions that were carried over.
 */
using System;
using Xunit;

namespace CyraVan.DBCopy.Tests
{
	// The DataBase engines: AccessDB, MSSqlDB and OracleDB.
	public class DataBaseTests
	{
		[Fact]
		public void MSSqlDBCopiesSqlServerToSqlServer()
		{
			string source = Fixture.NewName("srv"), target = Fixture.NewName("srv");
			Fixture.CreateSqlDatabase(source, "Projects", Fixture.MsSqlProject);
			Fixture.Run(Fixture.Sql(target, "master"), "CREATE DATABASE [Projects]");
			// Positional arguments: source server, database and login with prepend T000001, then
			// target server, database and login, then a project path. The empty target receives
			// the project under prepend T000000.
			MSSqlDB engine = new MSSqlDB(source, "Projects", "sa", "pw", "T000001", target, "Projects", "sa", "pw", @"c:\p\Alpha");
			string finished = null;
			engine.FinishNotify += (sender, s) => finished = s;

			engine.CopySqlDB2SqlDB();

			Assert.Equal("Copy SQL 2 SQL Finised", finished);
			var conn = Fixture.Sql(target, "Projects");
			Assert.Equal(2L, Convert.ToInt64(Fixture.Scalar(conn, "SELECT COUNT(*) FROM T000000_T_WELL")));
			Assert.Equal("Alpha", Fixture.Scalar(conn, "SELECT Name FROM T_PROJECT WHERE Prepend = 'T000000'"));
		}
	
		[Fact]
		public void MSSqlDBCopiesAccessAndAccessDBCopiesSqlServer()
		{
			string folder = Fixture.CreateAccessProject("Alpha", Fixture.AccessProject);
			string server = Fixture.NewName("srv");
			Fixture.Run(Fixture.Sql(server, "master"), "CREATE DATABASE [Projects]");
			// The Access source file follows the <project>70.mdb naming that CreateAccessProject
			// uses. Its unprefixed tables arrive in SQL Server under T000000.
			MSSqlDB toSql = new MSSqlDB(folder + "\\Alpha70.mdb", server, "Projects", "sa", "pw", @"c:\p\Alpha");
			string finished = null;
			toSql.FinishNotify += (sender, s) => finished = s;
			toSql.CopyAccessDB2SqlDB();
			Assert.Equal("Copy Access 2 SQL Finised", finished);
			Assert.Equal("North", Fixture.Scalar(Fixture.Sql(server, "Projects"), "SELECT NAME FROM T000000_T_WELL WHERE ID = 1"));

			// An index is added to T_PROJECT on the SQL side, so the copy back to Access must
			// carry it. The second check below reads it from the new file's sqlite_master.
			Fixture.Run(Fixture.Sql(server, "Projects"), "CREATE INDEX IX_PROJECT_GUID ON T_PROJECT (ProjectGUID)");
			// AccessProjectCopy names a new project Beta in the same folder, so the target file is
			// Beta70.mdb, next to Alpha70.mdb.
			AccessDB toAccess = new AccessDB(Fixture.SqlProject(server, "Projects", "T000000", "guid-alpha"), Fixture.AccessProjectCopy(folder, "Beta"));
			toAccess.FinishNotify += (sender, s) => finished = s;
			toAccess.CopyMSSqlDB2AccessDB();
			Assert.Equal("Copy SQL 2 access Finished", finished);
			Assert.Equal(1500.5, Fixture.Scalar(Fixture.Jet(folder + "\\Beta70.mdb"), "SELECT DEPTH FROM T_WELL WHERE ID = 1"));
			Assert.Equal("T_PROJECT", Fixture.Scalar(Fixture.Jet(folder + "\\Beta70.mdb"), "SELECT tbl_name FROM sqlite_master WHERE name = 'IX_PROJECT_GUID'"));
		}
	
		/// <summary>
		/// Subscribes before calling copy, then returns whatever the last FinishNotify set while
		/// copy ran, or null if none fired.
		/// </summary>
		static string Run(DataBase engine, Action copy)
		{
			string finished = null;
			engine.FinishNotify += (sender, s) => finished = s;
			copy();
			return finished;
		}

		[Fact]
		public void OracleDBCopiesAccessSqlServerAndOracle()
		{
			string folder = Fixture.CreateAccessProject("Alpha", Fixture.AccessProject);
			string server = Fixture.NewName("srv"), tns = Fixture.NewName("ora"), tns2 = Fixture.NewName("ora");
			Fixture.CreateSqlDatabase(server, "Projects", Fixture.MsSqlProject);
			// A MONEY column is added to the source project, so the SQL-to-Oracle type mapping for
			// it shows up in the target DDL.
			Fixture.Run(Fixture.Sql(server, "Projects"), "CREATE TABLE T000001_T_COST (ID INT, AMOUNT MONEY)", "INSERT INTO T000001_T_COST VALUES (1, 12345.5)");

			OracleDB fromAccess = new OracleDB(folder + "\\Alpha70.mdb", tns, "SCOTT", "pw", @"c:\p\Alpha");
			Assert.Equal("Copy Access 2 Oracle Finished", Run(fromAccess, fromAccess.CopyAccessDB2OracleDB));
			Assert.Equal(12.5m, Fixture.Scalar(Fixture.Oracle(tns, "SCOTT"), "SELECT COST FROM T000000_T_WELL WHERE ID = 1"));
			// The created table's DDL is read from sqlite_master and matched by upper-cased name,
			// so the check does not depend on the case the writer used.
			string ddl = (string)Fixture.Scalar(Fixture.Oracle(tns, "SCOTT"), "SELECT sql FROM sqlite_master WHERE upper(name) = 'T000000_T_WELL'");
			Assert.Contains("COST NUMBER", ddl);
			Assert.Contains("ACTIVE NUMBER(1)", ddl);

			OracleDB fromSql = new OracleDB(server, "Projects", "sa", "pw", "T000001", tns2, "SCOTT", "pw", @"c:\p\Alpha");
			Assert.Equal("Copy MS SQL 2 Oracle Finished", Run(fromSql, fromSql.CopyMSSqlDB2OracleDB));
			Assert.Equal("South", Fixture.Scalar(Fixture.Oracle(tns2, "SCOTT"), "SELECT NAME FROM T000000_T_WELL WHERE ID = 2"));
			Assert.Contains("AMOUNT NUMBER", (string)Fixture.Scalar(Fixture.Oracle(tns2, "SCOTT"), "SELECT sql FROM sqlite_master WHERE upper(name) = 'T000000_T_COST'"));

			// A unique index is added on the Oracle source before the Oracle-to-Oracle copy. The
			// target must keep it unique under the new T000001 prefix.
			Fixture.Run(Fixture.Oracle(tns2, "SCOTT"), "CREATE UNIQUE INDEX T000000_UX_WELL ON T000000_T_WELL (NAME)");
			// Copies from tns2 back into tns, which already holds T000000 from the first copy, so
			// this project lands under T000001.
			OracleDB fromOracle = new OracleDB(tns2, "SCOTT", "pw", "T000000", tns, "SCOTT", "pw", @"c:\p\Alpha");
			Assert.Equal("Copy Oracle 2 Oracle Finished", Run(fromOracle, fromOracle.CopyOracleDB2OracleDB));
			Assert.Equal(2500.25m, Fixture.Scalar(Fixture.Oracle(tns, "SCOTT"), "SELECT DEPTH FROM T000001_T_WELL WHERE ID = 2"));
			Assert.Equal(1L, Fixture.Scalar(Fixture.Oracle(tns, "SCOTT"), "SELECT \"unique\" FROM pragma_index_list('T000001_T_WELL') WHERE name = 'T000001_UX_WELL'"));

			// Into a target that holds projects, T_PROJECT is not created, so there are fewer statements than tables.
			OracleDB again = new OracleDB(folder + "\\Alpha70.mdb", tns, "SCOTT", "pw", @"c:\p\Alpha");
			// This third copy into tns takes T000002, after T000000 and T000001 from the earlier
			// copies.
			Assert.Equal("Copy Access 2 Oracle Finished", Run(again, again.CopyAccessDB2OracleDB));
			Assert.Equal("seven", Fixture.Scalar(Fixture.Oracle(tns, "SCOTT"), "SELECT LABEL FROM T000002_T_EntityTable"));
		}

		[Fact]
		public void AccessDBAndMSSqlDBCopyOracle()
		{
			string tns = Fixture.NewName("ora"), server = Fixture.NewName("srv");
			Fixture.Run(Fixture.Oracle(tns, "SCOTT"), Fixture.OracleProject);
			// A NOT NULL VARCHAR2 column, checked later to arrive in SQL Server as VARCHAR(20) NOT
			// NULL.
			Fixture.Run(Fixture.Oracle(tns, "SCOTT"), "CREATE TABLE T000001_T_ZONE (ID NUMBER(10), ZNAME VARCHAR2(20) NOT NULL)");
			Fixture.Run(Fixture.Sql(server, "master"), "CREATE DATABASE [Projects]");
			// The Access target folder starts empty. The Oracle-to-Access copy creates Beta70.mdb
			// in it with the AccessDBType given.
			string folder = System.IO.Path.Combine(Fixture.Root, Fixture.NewName("mdb"));
			System.IO.Directory.CreateDirectory(folder);

			AccessDB toAccess = new AccessDB(tns, "SCOTT", "pw", "T000001", folder, "Beta70.mdb", AccessDBType.MSAccess2000);
			Assert.Equal("Copy Oracle to Access Finished", Run(toAccess, toAccess.CopyOracleDB2AccessDB));
			Assert.Equal("North", Fixture.Scalar(Fixture.Jet(folder + "\\Beta70.mdb"), "SELECT NAME FROM T_WELL WHERE ID = 1"));

			MSSqlDB toSql = new MSSqlDB(tns, "SCOTT", "pw", "T000001", server, "Projects", "sa", "pw", @"c:\p\Alpha");
			Assert.Equal("Copy Oracle 2 SQL Finised", Run(toSql, toSql.CopyOracleDB2SqlDB));
			Assert.Equal(1500.5, Fixture.Scalar(Fixture.Sql(server, "Projects"), "SELECT DEPTH FROM T000000_T_WELL WHERE ID = 1"));
			Assert.Contains("ZNAME VARCHAR(20) NOT NULL", (string)Fixture.Scalar(Fixture.Sql(server, "Projects"), "SELECT sql FROM sqlite_master WHERE name = 'T000000_T_ZONE'"));
		}
	
		[Fact]
		public void MSSqlDBFromTwoProjectsCopiesAccessAndOracle()
		{
			string folder = Fixture.CreateAccessProject("Alpha", Fixture.AccessProject);
			string tns = Fixture.NewName("ora"), server = Fixture.NewName("srv"), server2 = Fixture.NewName("srv");
			Fixture.Run(Fixture.Oracle(tns, "SCOTT"), Fixture.OracleProject);
			Fixture.Run(Fixture.Sql(server, "master"), "CREATE DATABASE [Projects]");
			Fixture.Run(Fixture.Sql(server2, "master"), "CREATE DATABASE [Projects]");

			// These constructors take Project_Copy descriptions instead of positional settings. An
			// empty target prepend leaves the choice to the engine, and in a new database that is
			// T000000.
			MSSqlDB fromAccess = new MSSqlDB(Fixture.AccessProjectCopy(folder, "Alpha"), Fixture.SqlProject(server, "Projects", "", "guid-alpha"));
			Assert.Equal("Copy Access 2 SQL Finised", Run(fromAccess, fromAccess.CopyAccess2Sql));
			Assert.Equal("S1", Fixture.Scalar(Fixture.Sql(server, "Projects"), "SELECT CODE FROM T000000_T_WELL WHERE ID = 2"));

			// The Oracle source is project T000001 from OracleProject. It goes into a second empty
			// SQL Server, so it also gets T000000.
			MSSqlDB fromOracle = new MSSqlDB(Fixture.OracleProjectCopy(tns, "T000001"), Fixture.SqlProject(server2, "Projects", "", "guid-alpha"));
			Assert.Equal("Copy Oracle 2 SQL Finised", Run(fromOracle, fromOracle.CopyOracle2Sql));
			Assert.Equal(2500.25, Fixture.Scalar(Fixture.Sql(server2, "Projects"), "SELECT DEPTH FROM T000000_T_WELL WHERE ID = 2"));
		}
	}
}
