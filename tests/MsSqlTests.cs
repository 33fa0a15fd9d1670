using System;
using System.ComponentModel;
using System.Data;
using Xunit;

namespace CyraVan.DBCopy.Tests
{
	public class MsSqlTests
	{
		[Fact]
		public void CopyDBIntoTheSameDatabaseTakesTheNextPrepend()
		{
			string server = Fixture.NewName("srv"), db = "Projects";
			Fixture.CreateSqlDatabase(server, db, Fixture.MsSqlProject);
			Environment.SetEnvironmentVariable("DBCOPY_MSSQL_EDITION", "Enterprise Edition");
			Project_Copy target = Fixture.SqlProject(server, db, "", "guid-copy");
			CopyDB copy = new CopyDB(Fixture.SqlProject(server, db, "T000001", "guid-alpha"), target);

			string result = copy.Copy(Fixture.Worker(), new DoWorkEventArgs(null));

			Assert.Equal("T000002,Copy Finished", result);
			Assert.Equal("T000002", target.Prepend);
			var conn = Fixture.Sql(server, db);
			Assert.Equal(2L, Convert.ToInt64(Fixture.Scalar(conn, "SELECT COUNT(*) FROM T000002_T_WELL")));
			Assert.Equal("South", Fixture.Scalar(conn, "SELECT NAME FROM T000002_V_DEEP"));
			Assert.Equal("T000002", Fixture.Scalar(conn, "SELECT Prepend FROM T_PROJECT WHERE ProjectGUID = 'guid-copy'"));
			Assert.Equal(2L, Convert.ToInt64(Fixture.Scalar(conn, "SELECT COUNT(*) FROM T000001_T_WELL")));
		}
	}
}
