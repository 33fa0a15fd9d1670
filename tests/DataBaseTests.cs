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
			MSSqlDB toSql = new MSSqlDB(folder + "\\Alpha70.mdb", server, "Projects", "sa", "pw", @"c:\p\Alpha");
			string finished = null;
			toSql.FinishNotify += (sender, s) => finished = s;
			toSql.CopyAccessDB2SqlDB();
			Assert.Equal("Copy Access 2 SQL Finised", finished);
			Assert.Equal("North", Fixture.Scalar(Fixture.Sql(server, "Projects"), "SELECT NAME FROM T000000_T_WELL WHERE ID = 1"));

			AccessDB toAccess = new AccessDB(Fixture.SqlProject(server, "Projects", "T000000", "guid-alpha"), Fixture.AccessProjectCopy(folder, "Beta"));
			toAccess.FinishNotify += (sender, s) => finished = s;
			toAccess.CopyMSSqlDB2AccessDB();
			Assert.Equal("Copy SQL 2 access Finished", finished);
			Assert.Equal(1500.5, Fixture.Scalar(Fixture.Jet(folder + "\\Beta70.mdb"), "SELECT DEPTH FROM T_WELL WHERE ID = 1"));
		}
	}
}
