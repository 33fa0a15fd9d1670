/*
 * Runs SMTDB copies end to end. Each test builds fresh source and target databases through
 * Fixture, constructs an SMTDB from a source and a target project description, runs Copy, and then
 * queries the target to confirm that rows arrived. Outcomes are checked through the string Copy
 * returns, through FinishNotify and ErrorMsgNotify handlers, or through an exception message. Each
 * test generates its own server or folder names with Fixture.NewName, so tests do not share
 * databases.
 */
using System;
using System.ComponentModel;
using Xunit;

namespace CyraVan.DBCopy.Tests
{
	public class SmtdbTests
	{
		[Fact]
		public void CopySqlServerToSqlServer()
		{
			string source = Fixture.NewName("srv"), target = Fixture.NewName("srv");
			Fixture.CreateSqlDatabase(source, "Projects", Fixture.MsSqlProject);
			Fixture.Run(Fixture.Sql(target, "master"), "CREATE DATABASE [Projects]");

			// The source project carries prepend T000001 and the target an empty one, yet the
			// expected result names T000000 and the queried table is T000000_T_WELL, so the copy
			// is reported and stored under T000000.
			string result = new SMTDB(Fixture.SqlProject(source, "Projects", "T000001", "guid-alpha"), Fixture.SqlProject(target, "Projects", "", "guid-alpha"))
				.Copy(Fixture.Worker(), new DoWorkEventArgs(null));

			Assert.Equal("T000000,Copy MS SQL to MS SQL Finished", result);
			// Counting rows in the target shows that data, not only the schema, was copied.
			Assert.Equal(2L, Convert.ToInt64(Fixture.Scalar(Fixture.Sql(target, "Projects"), "SELECT COUNT(*) FROM T000000_T_WELL")));
		}
	
		[Fact]
		public void SilentCopyNotifiesAndCleanUpRemovesTheProject()
		{
			string source = Fixture.NewName("srv"), target = Fixture.NewName("srv");
			Fixture.CreateSqlDatabase(source, "Projects", Fixture.MsSqlProject);
			Fixture.Run(Fixture.Sql(target, "master"), "CREATE DATABASE [Projects]");
			SMTDB smtdb = new SMTDB(Fixture.SqlProject(source, "Projects", "T000001", "guid-alpha"), Fixture.SqlProject(target, "Projects", "", "guid-alpha"));
			string finished = null;
			// This overload of Copy is called without a worker, and its completion text is
			// observed only through FinishNotify.
			smtdb.FinishNotify += (sender, s) => finished = s;

			smtdb.Copy();

			Assert.Equal("T000000,Copy SQL to SQL Finished", finished);
			Assert.Equal(2L, Convert.ToInt64(Fixture.Scalar(Fixture.Sql(target, "Projects"), "SELECT COUNT(*) FROM T000000_T_WELL")));
			// This name begins with the text T000000 but not with T000000 followed by an
			// underscore; the final assertion expects this table to survive the clean-up.
			Fixture.Run(Fixture.Sql(target, "Projects"), "CREATE TABLE T0000001_T_WELL (ID INT)");
			Assert.Equal("Alpha was deleted.", SMTDB.CleanUpTKSProject(Fixture.SqlProject(target, "Projects", "T000000", "guid-alpha")));
			Assert.Equal("T0000001_T_WELL", Fixture.Scalar(Fixture.Sql(target, "Projects"), "SELECT group_concat(name) FROM sqlite_master WHERE type = 'table'"));
		}
	
		[Fact]
		public void MissingAccessFileIsReportedByItsConnectionMethod()
		{
			string server = Fixture.NewName("srv");
			SMTDB smtdb = new SMTDB(Fixture.AccessProjectCopy(System.IO.Path.Combine(Fixture.Root, Fixture.NewName("none")), "Alpha"), Fixture.SqlProject(server, "master", "", "guid-alpha"));
			ErrorMsgArgs error = null;
			// Only the first error is kept, so later notifications cannot overwrite the method
			// name asserted below.
			smtdb.ErrorMsgNotify += (sender, e) => error = error ?? e;

			// The folder name from NewName is never created, so Copy throws a generic message
			// while the failing step is named through the event.
			Assert.Equal("Init Copy Access to Sql failed", Assert.Throws<Exception>(() => smtdb.Copy(Fixture.Worker(), new DoWorkEventArgs(null))).Message);
			Assert.Equal("GetOleDbAccessConnection", error.MethodName);
		}

		[Fact]
		public void CopyAccessToSqlServerAndBack()
		{
			string folder = Fixture.CreateAccessProject("Alpha", Fixture.AccessProject);
			string server = Fixture.NewName("srv");
			Fixture.Run(Fixture.Sql(server, "master"), "CREATE DATABASE [Projects]");

			Assert.Equal("T000000,Copy Access to MS SQL Finished", new SMTDB(Fixture.AccessProjectCopy(folder, "Alpha"), Fixture.SqlProject(server, "Projects", "", "guid-alpha"))
				.Copy(Fixture.Worker(), new DoWorkEventArgs(null)));
			// COST is compared as the decimal 20m.
			Assert.Equal(20m, Fixture.Scalar(Fixture.Sql(server, "Projects"), "SELECT COST FROM T000000_T_WELL WHERE ID = 2"));

			// This is the return trip: the T000000 prepend assigned by the first copy now selects
			// the source, and a second Access project named Beta is the target.
			Assert.Equal("T000000,Copy MS SQL to Access Finished", new SMTDB(Fixture.SqlProject(server, "Projects", "T000000", "guid-alpha"), Fixture.AccessProjectCopy(folder, "Beta"))
				.Copy(Fixture.Worker(), new DoWorkEventArgs(null)));
			// The Access target is read from Beta70.mdb in the same folder, and its table carries
			// no prepend.
			Assert.Equal("South", Fixture.Scalar(Fixture.Jet(folder + "\\Beta70.mdb"), "SELECT NAME FROM T_WELL WHERE ID = 2"));
		}
	}
}
