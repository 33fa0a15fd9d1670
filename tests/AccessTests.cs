using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using Xunit;

namespace CyraVan.DBCopy.Tests
{
	public class AccessTests
	{
		/// <summary>
		/// Runs one query on the named server and database and returns its single value.
		/// </summary>
		static object SqlScalar(string server, string db, string sql)
		{
			return Fixture.Scalar(Fixture.Sql(server, db), sql);
		}

		[Fact]
		public void CopyDBAccessToSqlServer()
		{
			string folder = Fixture.CreateAccessProject("Alpha", Fixture.AccessProject);
			string server = Fixture.NewName("srv");
			Fixture.Run(Fixture.Sql(server, "master"), "CREATE DATABASE [Projects]");
			// This sets the edition that SERVERPROPERTY('edition') reports; the setting is
			// process-wide, so it stays set for the tests that run after this one.
			Environment.SetEnvironmentVariable("DBCOPY_MSSQL_EDITION", "Enterprise Edition");
			Project_Copy target = Fixture.SqlProject(server, "Projects", "", "guid-copy");

			string result = new CopyDB(Fixture.AccessProjectCopy(folder, "Alpha"), target).Copy(Fixture.Worker(), new DoWorkEventArgs(null));

			// The text before the comma is the table prefix, and the copied tables carry it as
			// well, as in T000000_T_WELL.
			Assert.Equal("T000000,Copy Finished", result);
			Assert.Equal("S1", SqlScalar(server, "Projects", "SELECT CODE FROM T000000_T_WELL WHERE ID = 2"));
			Assert.Equal(12.5m, SqlScalar(server, "Projects", "SELECT COST FROM T000000_T_WELL WHERE ID = 1"));
			Assert.Equal("seven", SqlScalar(server, "Projects", "SELECT LABEL FROM T000000_V_T_OBJECTID"));
			Assert.Equal("T000000", SqlScalar(server, "Projects", "SELECT Prepend FROM T_PROJECT WHERE ProjectGUID = 'guid-copy'"));
		}

		[Fact]
		public void CopyDBSqlServerToAccess()
		{
			string server = Fixture.NewName("srv");
			Fixture.CreateSqlDatabase(server, "Projects", Fixture.MsSqlProject);
			string folder = Path.Combine(Fixture.Root, Fixture.NewName("mdb"));
			Directory.CreateDirectory(folder);
			Project_Copy target = Fixture.AccessProjectCopy(folder, "Beta");

			string result = new CopyDB(Fixture.SqlProject(server, "Projects", "T000001", "guid-alpha"), target).Copy(Fixture.Worker(), new DoWorkEventArgs(null));

			// A copy into Access reports an empty prefix, and the Access tables keep their bare
			// names, such as T_WELL.
			Assert.Equal(",Copy Finished", result);
			var jet = Fixture.Jet(folder + "\\Beta70.mdb");
			Assert.Equal(2L, Convert.ToInt64(Fixture.Scalar(jet, "SELECT COUNT(*) FROM T_WELL")));
			Assert.Equal("South", Fixture.Scalar(jet, "SELECT NAME FROM V_T_OBJECTID WHERE ID = 2"));
			Assert.Equal("Beta", Fixture.Scalar(jet, "SELECT Name FROM T_PROJECT"));
			Assert.Equal(folder + "\\Beta.ses", Fixture.Scalar(jet, "SELECT SessionPath FROM T_SessionFile"));
		}

		[Fact]
		public void DeleteRemovesTheFileAndTargetExistsLooksForIt()
		{
			string folder = Fixture.CreateAccessProject("Alpha", Fixture.AccessProject);
			Assert.True(CopyDB.TargetExists(Fixture.AccessProjectCopy(folder, "Alpha")));
			Assert.False(CopyDB.TargetExists(Fixture.AccessProjectCopy(folder, "Other")));

			// Delete reports in the same prefix,status form, here with an empty prefix.
			Assert.Equal(",Delete Finished", new CopyDB(Fixture.AccessProjectCopy(folder, "Alpha")).Delete(Fixture.Worker(), new DoWorkEventArgs(null)));

			Assert.False(File.Exists(Path.Combine(folder, "Alpha70.mdb")));
		}

		[Fact]
		public void EditDBReadsUpdatesAndInsertsRows()
		{
			string folder = Fixture.CreateAccessProject("Alpha", Fixture.AccessProject);
			Project_Copy project = Fixture.AccessProjectCopy(folder, "Alpha");
			DataTable wells = new EditDB(project).GetDataTable("SELECT ID, NAME, DEPTH FROM T_WELL ORDER BY ID");
			wells.TableName = "T_WELL";
			wells.PrimaryKey = new[] { wells.Columns["ID"] };
			// After ORDER BY ID, row 1 is ID 2; its NAME becomes East, which is checked later.
			wells.Rows[1]["NAME"] = "East";
			new EditDB(project).UpdateDataTable(wells);
			DataTable added = new EditDB(project).GetDataTable("SELECT * FROM T_WELL WHERE ID = 1");
			added.TableName = "T_WELL";
			// The copy of row ID 1 is given ID 3, so the insert adds a row carrying ID 1's NAME
			// and DEPTH, which is why North and 1500.5 are expected.
			added.Rows[0]["ID"] = 3;
			Assert.Equal(1, new EditDB(project).InsertIntoDataTable(added));

			DataTable after = new EditDB(project).GetDataTable("SELECT ID, NAME, DEPTH FROM T_WELL ORDER BY ID");
			Assert.Equal(new object[] { 2, "East", 2500.25 }, after.Rows[1].ItemArray);
			Assert.Equal(new object[] { 3, "North", 1500.5 }, after.Rows[2].ItemArray);
		}
	}
}
