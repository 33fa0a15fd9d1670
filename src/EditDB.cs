using System;
using System.Data;

namespace CyraVan.DBCopy
{
	/// <summary>
	///  Supports the UpdateDataSet method and other logic for interacting with the project
	/// DB, whether MS Access, SQL Server or Oracle
	/// </summary>
	public class EditDB
	{
		private DBProject mSourceProject;

		/// <summary>
		///  Instantiates the source project and calls InitSource
		/// </summary>
		public EditDB(Project_Copy SourceProject)
		{
			mSourceProject = CreateDBProject(SourceProject);
			mSourceProject.InitSource();
		
		}
		public static DBProject CreateDBProject(Project_Copy projCopy)
		{
			DBProject dbProject = null;

			// The match ignores case, so "Oracle" and "oracle" both select OracleProject. A null
			// Type throws before any database is chosen.
			switch (projCopy.Type.ToUpper())
			{
				case "ACCESS":
					dbProject = new AccessProject();
					break;
				case "SQLSERVER":
				case "MS SQL SERVER":
					dbProject = new MsSqlProject();
					break;
				case "LOCALORA":
				case "ORACLE":
					dbProject = new OracleProject();
					break;
				default:
					// Any other type stops construction here, before any connection settings are
					// copied.
					throw(new Exception("Unknown database."));
			}

			dbProject.Path = projCopy.Path;
			dbProject.Project = projCopy.Project;
			dbProject.Prepend = projCopy.Prepend;
			dbProject.ProjectGuid = projCopy.ProjectGuid;
			dbProject.Server = projCopy.Server;
			dbProject.User = projCopy.User;
			dbProject.DB = projCopy.DB;
			dbProject.Password = projCopy.Password;
			dbProject.TKSDataBase = projCopy.TKSDataBase;

			return dbProject;
		}

		/// <summary>
		///  Assumes that the proper table, column, and row mappings are contained in the
		/// passed DataSet.  Applies the updates per that mapping
		/// </summary>
		public void UpdateDataSet(System.Data.DataSet ds)
		{
			try
			{
				mSourceProject.UpdateDataSet(ds);
			}
			catch(Exception e)
			{
				// Only the message is kept, so the original exception type and stack trace are
				// lost to callers; Close still runs afterwards.
				throw(new Exception(e.Message));
			}
			finally
			{
				// Runs whether or not the update threw, so each save leaves the connection closed.
				mSourceProject.Close();
			}
		}

		public void UpdateDataTable(System.Data.DataTable dt)
		{
			try
			{
				mSourceProject.UpdateTable(dt);
			}
			catch(Exception e)
			{
				throw(new Exception(e.Message));
			}
			finally
			{
				mSourceProject.Close();
			}
		}

		/// <summary>
		/// Unlike the update methods, this does not close the connection afterwards.
		/// </summary>
		public DataTable GetDataTable(string sql)
		{
			return mSourceProject.GetData(sql);
		}

		public int InsertIntoDataTable(System.Data.DataTable dt)
		{
			return mSourceProject.InsertIntoTable(dt);
		}
	}
}
