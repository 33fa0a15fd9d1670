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
	}
}
