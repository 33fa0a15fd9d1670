/*
 * Exercises CopyDB, EditDB and TargetExists against SQL Server projects. DBCOPY_MSSQL_EDITION is
 * set before a copy or delete to choose the edition. With an Enterprise edition, projects share
 * one database under distinct prepends; with an Express edition, each project gets a database of
 * its own. Copy and Delete return "<prepend>,<status>", which the tests compare whole.
 */
using System;
using System.ComponentModel;
using System.Data;
using Xunit;

namespace CyraVan.DBCopy.Tests
{
	public class MsSqlTests
	{
		/// <summary>
		/// Converts the scalar with Convert.ToInt64, so it compares as a long whatever integer type
		/// the provider returned.
		/// </summary>
		static long Count(string server, string db, string sql)
		{
			return Convert.ToInt64(Fixture.Scalar(Fixture.Sql(server, db), sql));
		}

		[Fact]
		public void CopyDBIntoTheSameDatabaseTakesTheNextPrepend()
		{
			string server = Fixture.NewName("srv"), db = "Projects";
			Fixture.CreateSqlDatabase(server, db, Fixture.MsSqlProject);
			// The apostrophe in CreatedBy checks that the copied T_PROJECT row keeps the quote.
			// The extra view over the well table checks that views not in the fixture are copied
			// too.
			Fixture.Run(Fixture.Sql(server, db), "UPDATE T_PROJECT SET CreatedBy = 'o''neil'",
				"create view T000001_V_LOW as select ID, NAME from T000001_T_WELL where ID = 1");
			Environment.SetEnvironmentVariable("DBCOPY_MSSQL_EDITION", "Enterprise Edition");
			Project_Copy target = Fixture.SqlProject(server, db, "", "guid-copy");
			// Source and target are the same database, so the copy cannot reuse T000001 and takes
			// T000002. The original tables must stay intact, as the last assertion checks.
			CopyDB copy = new CopyDB(Fixture.SqlProject(server, db, "T000001", "guid-alpha"), target);

			Assert.Equal("T000002,Copy Finished", copy.Copy(Fixture.Worker(), new DoWorkEventArgs(null)));

			Assert.Equal("T000002", target.Prepend);
			Assert.Equal(2L, Count(server, db, "SELECT COUNT(*) FROM T000002_T_WELL"));
			Assert.Equal(2500.25, Fixture.Scalar(Fixture.Sql(server, db), "SELECT DEPTH FROM T000002_T_WELL WHERE ID = 2"));
			Assert.Equal("South", Fixture.Scalar(Fixture.Sql(server, db), "SELECT NAME FROM T000002_V_DEEP"));
			// Here Count reads the new T_PROJECT row's ID, 3, one past the source row's ID of 2.
			Assert.Equal(3L, Count(server, db, "SELECT ID FROM T_PROJECT WHERE ProjectGUID = 'guid-copy' AND Prepend = 'T000002'"));
			Assert.Equal("o'neil", Fixture.Scalar(Fixture.Sql(server, db), "SELECT CreatedBy FROM T_PROJECT WHERE Prepend = 'T000002'"));
			Assert.Equal("North", Fixture.Scalar(Fixture.Sql(server, db), "SELECT NAME FROM T000002_V_LOW"));
			Assert.Equal(2L, Count(server, db, "SELECT COUNT(*) FROM T000001_T_WELL"));
		}

		[Fact]
		public void CopyDBToAnExpressServerMakesADatabasePerProject()
		{
			string source = Fixture.NewName("srv"), express = Fixture.NewName("sse");
			Fixture.CreateSqlDatabase(source, "Projects", Fixture.MsSqlProject);
			// With an Express edition, the copy makes a database named Alpha_1 for the project
			// instead of writing into master, and it clears UseDefaultDb on the target.
			Environment.SetEnvironmentVariable("DBCOPY_MSSQL_EDITION", "Express Edition (64-bit)");
			Project_Copy target = Fixture.SqlProject(express, "master", "", "guid-copy");

			string result = new CopyDB(Fixture.SqlProject(source, "Projects", "T000001", "guid-alpha"), target)
				.Copy(Fixture.Worker(), new DoWorkEventArgs(null));

			Assert.Equal("T000000,Copy Finished", result);
			Assert.Equal("Alpha_1", target.DB);
			Assert.False(target.UseDefaultDb);
			Assert.Equal(2L, Count(express, "Alpha_1", "SELECT COUNT(*) FROM T000000_T_WELL"));
			Assert.Equal("South", Fixture.Scalar(Fixture.Sql(express, "Alpha_1"), "SELECT NAME FROM T000000_V_DEEP"));
			Assert.Equal("T000000", Fixture.Scalar(Fixture.Sql(express, "Alpha_1"), "SELECT Prepend FROM T_PROJECT"));

			// Deleting the only project drops its Express database.
			new CopyDB(Fixture.SqlProject(express, "Alpha_1", "T000000", "guid-copy")).Delete(Fixture.Worker(), new DoWorkEventArgs(null));
			Assert.Null(Fixture.Scalar(Fixture.Sql(express, "master"), "SELECT name FROM sys.databases WHERE name = 'Alpha_1'"));
		}

		[Fact]
		public void DeleteRemovesTheProjectAndAnEmptyTProject()
		{
			string server = Fixture.NewName("srv");
			Fixture.CreateSqlDatabase(server, "Projects", Fixture.MsSqlProject);
			Environment.SetEnvironmentVariable("DBCOPY_MSSQL_EDITION", "Enterprise Edition");

			string result = new CopyDB(Fixture.SqlProject(server, "Projects", "T000001", "guid-alpha"))
				.Delete(Fixture.Worker(), new DoWorkEventArgs(null));

			Assert.Equal("T000001,Delete Finished", result);
			// With its only project gone, T_PROJECT is dropped as well, so no object whose name
			// starts with T remains.
			Assert.Equal(0L, Count(server, "Projects", "SELECT COUNT(*) FROM sqlite_master WHERE name LIKE 'T%'"));
		}

		[Fact]
		public void TargetExistsFindsTheProjectGuid()
		{
			string server = Fixture.NewName("srv");
			Fixture.CreateSqlDatabase(server, "Projects", Fixture.MsSqlProject);

			Assert.True(CopyDB.TargetExists(Fixture.SqlProject(server, "Projects", "", "guid-alpha")));
			Assert.False(CopyDB.TargetExists(Fixture.SqlProject(server, "Projects", "", "guid-other")));
			// A database that does not exist yields false rather than an exception.
			Assert.False(CopyDB.TargetExists(Fixture.SqlProject(server, "Missing", "", "guid-alpha")));
		}

		[Fact]
		public void EditDBReadsUpdatesAndInsertsRows()
		{
			string server = Fixture.NewName("srv");
			Fixture.CreateSqlDatabase(server, "Projects", Fixture.MsSqlProject);
			Project_Copy project = Fixture.SqlProject(server, "Projects", "T000001", "guid-alpha");
			DataTable wells = new EditDB(project).GetDataTable("SELECT * FROM T000001_T_WELL ORDER BY ID");
			Assert.Equal(2, wells.Rows.Count);
			// The table name and primary key are set before saving, so the update can address
			// T000001_T_WELL and match rows by ID.
			wells.TableName = "T000001_T_WELL";
			wells.PrimaryKey = new[] { wells.Columns["ID"] };
			wells.Rows[0]["NAME"] = "East";
			new EditDB(project).UpdateDataTable(wells);
			wells.Rows[1]["DEPTH"] = 99.5;
			// The second change is saved through UpdateDataSet with the table's DataSet instead of
			// UpdateDataTable.
			new EditDB(project).UpdateDataSet(wells.DataSet);
			// Clone copies the schema, name and key but no rows, so the added row is the only one
			// InsertIntoDataTable writes; hence the count of 1.
			DataTable added = wells.Clone();
			added.Rows.Add(3, "West", 10.0, new DateTime(2003, 1, 2));
			Assert.Equal(1, new EditDB(project).InsertIntoDataTable(added));

			DataTable after = new EditDB(project).GetDataTable("SELECT * FROM T000001_T_WELL ORDER BY ID");
			Assert.Equal("East", after.Rows[0]["NAME"]);
			Assert.Equal(99.5, after.Rows[1]["DEPTH"]);
			Assert.Equal(new DateTime(2003, 1, 2), after.Rows[2]["SPUD"]);
			// The expected size is the database file plus its -wal file when one exists, in
			// megabytes of 1048576 bytes; for example, 1572864 bytes gives 1.5. GetDatabaseSize
			// must match within 0.01.
			string file = System.IO.Path.Combine(Fixture.Root, "mssql", server, "Projects.db");
			double megabytes = (new System.IO.FileInfo(file).Length + (System.IO.File.Exists(file + "-wal") ? new System.IO.FileInfo(file + "-wal").Length : 0)) / 1048576.0;
			Assert.InRange(EditDB.CreateDBProject(Fixture.SqlProject(server, "Projects", "", "")).GetDatabaseSize(), megabytes - 0.01, megabytes + 0.01);
		}
	}
}
