using System;
using System.IO;
using System.Collections;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Windows.Forms;
using System.ComponentModel;

using CyraVan.Utils;

namespace CyraVan.DBCopy
{
	/// <summary>
	/// Drives a whole-project copy or delete between two database servers. The copy uses both
	/// projects; the delete uses only the source.
	/// </summary>
	public class CopyDB
	{
		// used for detecting user cancel in copy operation
		public const string UserCancelMessage = "Copy Cancelled.";

		// designed to keep the source and target as DBProject
		// we don't use Project_Copy because we should only pass it as parameter
		// and when the form used it, it create new one instead of getting record from it.
		private DBProject mSourceProjectCopy, mTargetProjectCopy;

		// this is to pass target database name back to the parent form.
		// can only be password when copy finished.
		private Project_Copy targetStub;
		// The source porject GUID given by KINGDOM.
		private string _SourceProjectGUID;

		/// <summary>
		/// Use this constructor for Copy. Copy writes the result back into TargetProjectCopy, so
		/// that object must stay alive until Copy returns.
		/// </summary>
		public CopyDB ( Project_Copy SourceProjectCopy, Project_Copy TargetProjectCopy )
		{
			mSourceProjectCopy = CreateDBProject( SourceProjectCopy );
			mTargetProjectCopy = CreateDBProject( TargetProjectCopy );
			targetStub = TargetProjectCopy;
		}
		/// <summary>
		/// Use this constructor for Delete only. The target project is left unset, so Copy cannot
		/// run on an instance built this way.
		/// </summary>
		public CopyDB ( Project_Copy SourceProjectCopy )
		{
			mSourceProjectCopy = CreateDBProject( SourceProjectCopy );
		}
		
		//COPY--------------------BEGIN

		/// <summary>
		/// Copy a CALLEMEX project from one DB server to another, source or target DB can be ACCESS, MS SQL SERVER or LOCALORA
		/// The method creates any necessary supporting tables in target database, such as T_KINGDOMCONTROL, etc
		/// </summary>
		/// <returns>Returns the prepend</returns>
		public string Copy( BackgroundWorker worker, DoWorkEventArgs e )
		{
			// The steps below depend on their order. Tables must exist before data is inserted,
			// views are created after the tables they read from, and project ids are rewritten
			// only after all data is in.
			try
			{
				// First, initialize source and target, generating the project connect string for source and target
				mSourceProjectCopy.InitSource();
				// InitTarget may pick a new prepend for the target, so any target table name is
				// only known after this call.
				mTargetProjectCopy.InitTarget();

				// Now parse the database to check out all the tables for create
				ArrayList CreateTableList = mSourceProjectCopy.ParseDB( true, worker, e ); // Find out all tables need to be create
				// The same ParseDB call with false returns views instead of tables. Both lists are
				// built before anything is written to the target.
				ArrayList CreateViewList = mSourceProjectCopy.ParseDB( false , worker, e ); // Find views for Access only
				
				// Get TProject Object from the source database. Project ID is set to target too. If Prepend exists in target, the
				// target should use a new prepend
				TProjectObj TObj = mSourceProjectCopy.GetTProject();

				// update copy-to-be object with project ID from source, where necessary
				// only if the table has a Project ID col, and the copy-to-be object has
				// been updated with a value for ProjectID
				this.SourceProjectGUID = TObj.ProjectGUID;
				// The target first takes the source project id. UpdateProjectIDInTargetTableList
				// replaces it at the end.
				mTargetProjectCopy.ProjectID = mSourceProjectCopy.ProjectID;

				// Create all target tables first, skipping those tables whose names(with prepend) already exist
				mTargetProjectCopy.DoCreateTables( CreateTableList, mSourceProjectCopy, worker, e );

				// Update TProject Object: T_PROJECT would be created accidently in table creation when InitTarget tries to create a new team prepend
				// If so, update it here or create it now
				mTargetProjectCopy.UpdateTProject( TObj );

				// Now copy all data from source in the same order as we copy tables
				mTargetProjectCopy.DoInsertDataIntoTables( mSourceProjectCopy, worker, e );

				// Create all target views
				mTargetProjectCopy.DoCreateViews( CreateViewList, mSourceProjectCopy, worker, e );

				// for tables copied that have PROJECTID columns, update their project ids to new
				// this has to be done last because each copy will have the same project id on copy,
				// and the same original id for multiple copies will be problematic
				mTargetProjectCopy.UpdateProjectIDInTargetTableList();

				// Update the session file for this prepend
				mTargetProjectCopy.UpdateSessionFileInTarget( mSourceProjectCopy );
			}
			catch ( Exception ex )
			{
				// If cancel or other exception, clean the target database, which means to drop all tables
				// and remove records from T_PROJECT and Session(if any) in CAT
				mTargetProjectCopy.Clean();

				// re-throw exception for ANY type of problems
				if ( ex.Message != UserCancelMessage )
				{
					// A cancel is recognised only by an exact match on UserCancelMessage. Any
					// other failure is rethrown with a prefixed message, after the target has
					// already been cleaned.
					throw new Exception( "Copy database failed: " + ex.Message );
				}
			}
			finally
			{
				// This runs on success, on cancel and on failure. The target connection is closed
				// before the source connection.
				mTargetProjectCopy.Close();
				mSourceProjectCopy.Close();
			}

			// copy was successful...
			targetStub.Prepend = mTargetProjectCopy.Prepend;
			// targetStub gets the final prepend and database name, which may differ from the
			// values passed in.
			targetStub.DB = mTargetProjectCopy.DB;
			targetStub.UseDefaultDb = mTargetProjectCopy.UseDefaultDb();

			// The result has the form "<prepend>,Copy Finished", for example "T000456,Copy
			// Finished".
			return ( mTargetProjectCopy.Prepend + ",Copy Finished" );
		}

		//COPY---------------------END

		//DELETE-------------------BEGIN		

		/// <summary>
		/// when user choose Delete menu item, DB objects that were created by this project is
		/// to be delete by the reverse order that objects were created.
		/// </summary>
		/// <returns>Returns the prepend</returns>
		public string Delete( BackgroundWorker worker, DoWorkEventArgs e )
		{
			// InitSource must run before the delete, because the prepend it sets decides which
			// tables are dropped.
			try
			{
				// need this for Prepend
				mSourceProjectCopy.InitSource();

				// Delete project tables and views.
				mSourceProjectCopy.DeleteSourceProject( worker, e );
			}
			catch ( Exception ex )
			{
				// re-throw exception for ANY type of problems
				if ( ex.Message != UserCancelMessage )
				{
					// As in Copy, a user cancel is swallowed and every other exception is wrapped.
					throw new Exception( "Copy database failed: " + ex.Message );
				}
			}
			finally
			{
				// The source connection is closed whether the delete succeeds, is cancelled or
				// fails.
				mSourceProjectCopy.Close();
			}

			// delete was successful...
			return( mSourceProjectCopy.Prepend + ",Delete Finished" );
		}

		//DELETE---------------------END

		public static bool TargetExists(Project_Copy target)
		{
			// Any exception, including an unknown database type, is reported as "does not exist".
			try 
			{
				DBProject dbProj = CreateDBProject( target );
				return dbProj.Exists();
			}
			catch 
			{
			}
			return false;
		}

		/// <summary>
		/// Builds the provider-specific project object and copies the connection and project
		/// settings onto it.
		/// </summary>
		protected static DBProject CreateDBProject( Project_Copy projCopy )
		{
			DBProject proj = null;
			// The type name is matched case-insensitively against ACCESS, SQLSERVER and LOCALORA.
			switch( projCopy.Type.ToUpper()  )
			{
				case "ACCESS":
					proj = new AccessProject();
					break;
				case "SQLSERVER":
					proj = new MsSqlProject();
					break;
				case "LOCALORA":
					// If the bulk Oracle project cannot be constructed, the plain Oracle project
					// is used instead.
					try 
					{
						proj = new BulkOracleProject();
					}
					catch(Exception ) 
					{
						proj = new OracleProject();
					}
				break;
				default:
					// Any other type name stops here, before any connection is opened.
					throw new Exception("Unknown database.");
			}
			
			proj.Path = projCopy.Path;
			proj.Project = projCopy.Project;
			proj.Prepend = projCopy.Prepend;
			proj.ProjectGuid = projCopy.ProjectGuid;

			proj.Server = projCopy.Server;
			proj.User = projCopy.User;
			proj.DB = projCopy.DB;
			proj.Password = projCopy.Password;
			proj.isSSESimple = projCopy.isSSESimple;

			return proj;
		}
		
		/// <summary>
		/// This property reads the target project, so it is only valid on an instance built with
		/// both projects.
		/// </summary>
		public string TargetDatabaseName { get { return mTargetProjectCopy.DB; } }
		/// <summary> Provide the Source Project's GUID. </summary>
		public string SourceProjectGUID { get { return _SourceProjectGUID; } set { _SourceProjectGUID = value; } }
	} 
} 
