/*
 * Copies database content between Access, SQL Server and Oracle. It opens connections, reads
 * table, column and index schemas through OLE DB into Table objects, reads rows, inserts them
 * under a derived target table name and writes the T_PROJECT record. There are two parallel call
 * families. One picks among the nine connection properties by DBConnectionType, with primary and
 * "2" variants. The other picks the source or target DBConnectionObj by DBOrigin and then a
 * connection on it by DBType. Each catch block copies the driver error into the shared eArgs,
 * raises ErrorMsgNotify and rethrows. The DBType overload of GetTProject is the only code here
 * that sets mPrepend and mPrepend_.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using ADOX;
namespace CyraVan.DBCopy
{
	/// <summary>
	/// Holds two kinds of connection state: nine individually settable connections addressed by
	/// DBConnectionType, and a source/target pair of DBConnectionObj addressed by DBOrigin. The
	/// DBOrigin overloads use whatever connections those objects hold, so the connections must be
	/// assigned there before any of those overloads run.
	/// </summary>
	public abstract class DataBase: IAccessOleDB, IMSSqlOleDB, IOracleOleDB, IMSSqlDB, IOracleClientDB
    {
        /// <summary>
        /// Created once here and never replaced by this class; only the connections inside them are
        /// read, chosen by DBOrigin.Source or DBOrigin.Target.
        /// </summary>
        protected DBConnectionObj mSourceDBConnectionObj = new DBConnectionObj();
        protected DBConnectionObj mTargetDBConnectionObj = new DBConnectionObj();
        protected Project_Copy mSourceProjectCopy;
        /// <summary>
        /// Read by the DBType overload of GetTProject for ProjectGUID, LastOpenedInPath and Name,
        /// so it must be assigned before that call.
        /// </summary>
        protected Project_Copy mTargetProjectCopy;

        /// <summary>
        /// One ProgressArgs and one ErrorMsgArgs serve every notification. Each report overwrites
        /// the same object's fields, so a handler that keeps the reference will later see newer
        /// values.
        /// </summary>
        protected ProgressArgs pArgs = new ProgressArgs();
        protected ErrorMsgArgs eArgs = new ErrorMsgArgs("DB");

        /// <summary>
        /// Primary connections for the DBConnectionType overloads. GetOleDbConnection maps the OLE
        /// DB kinds to these, and CloseAll closes whichever of them are open.
        /// </summary>
        private OleDbConnection mOleDbAccessConnection;
        private OleDbConnection mOleDbMSSqlConnection;
        private OleDbConnection mOleDbOracleConnection;
        private SqlConnection mSqlMSSqlConnection;
        private OracleConnection mOracleClientDBConnection;

        /// <summary>
        /// Second set, selected by the members of DBConnectionType ending in 2, so two SQL Server
        /// or two Oracle databases can be addressed side by side; there is no second Access
        /// connection.
        /// </summary>
        private OleDbConnection mOleDbOracleConnection2;
        private OleDbConnection mOleDbMSSqlConnection2;
        private SqlConnection mSqlMSSqlConnection2;
        private OracleConnection mOracleClientDBConnection2;

        protected string mOracleDB;
        protected string mOracleUser;
        protected string mOraclePassword;

        protected string mOracleDB2;
        protected string mOracleUser2;
        protected string mOraclePassword2;

        protected string mSQLServer;
        protected string mSQLDB;
        protected string mSQLUser;
        protected string mSQLPassword;

        protected string mSQLServer2;     
        protected string mSQLDB2;
        protected string mSQLUser2;
        protected string mSQLPassword2;

        protected string mProjectPath;
        protected string mAccessDB;
        protected AccessDBType mAccessDBType;
		/// <summary>
		/// Table list to work on, one row per table with a TABLE_NAME column. The SetSchemaTable
		/// methods replace it and set mTotalTable to its row count in the same step.
		/// </summary>
		protected DataTable mTable;
		protected int mTotalTable;
		protected ArrayList mTableList;

		/// <summary>
		/// Set only by the DBType GetTProject: the new project's prepend, and the same string with
		/// a trailing underscore.
		/// </summary>
		protected string mPrepend;
		protected string mPrepend_;
		protected TProjectObj mTProject;

			
			
		#region Properties
		public OracleConnection OracleClientDBConnection
		{
			get{return mOracleClientDBConnection;}
			set{mOracleClientDBConnection = value;}
		}

		public OracleConnection OracleClientDBConnection2
		{
			get{return mOracleClientDBConnection2;}
			set{mOracleClientDBConnection2 = value;}
		}

		public OleDbConnection OleDbAccessConnection
		{
			get{return mOleDbAccessConnection;}
			set{mOleDbAccessConnection = value;}
		}

		public OleDbConnection OleDbMSSqlConnection
		{
			get{return mOleDbMSSqlConnection;}
			set{mOleDbMSSqlConnection = value;}
		}

		public OleDbConnection OleDbOracleConnection
		{
			get{return mOleDbOracleConnection;}
			set{mOleDbOracleConnection = value;}
		}

		public SqlConnection SqlMSSqlConnection
		{
			get{return mSqlMSSqlConnection;}
			set{mSqlMSSqlConnection = value;}
		}

		public OleDbConnection OleDbOracleConnection2
		{
			get{return mOleDbOracleConnection2;}
			set{mOleDbOracleConnection2 = value;}
		}

		public OleDbConnection OleDbMSSqlConnection2
		{
			get{return mOleDbMSSqlConnection2;}
			set{mOleDbMSSqlConnection2 = value;}
		}

		public SqlConnection SqlMSSqlConnection2
		{
			get{return mSqlMSSqlConnection2;}
			set{mSqlMSSqlConnection2 = value;}
		}

		/// <summary>
		/// Settable apart from Table, so a caller that assigns Table directly must keep this count
		/// in step itself.
		/// </summary>
		public int TotalTable
		{
			get{return mTotalTable;}
			set{mTotalTable = value;}
		}

		public DataTable Table
		{
			get{return mTable;}
			set{mTable = value;}
		}

		public TProjectObj TProject
		{
			get{return mTProject;}
		}

		public string Prepend
		{
			get{return mPrepend;}
		}

		public string Prepend_
		{
			get{return mPrepend_;}
		}

		public ArrayList TableList
		{
			get{return mTableList;}
		}
		#endregion


		#region Public Methods
		/// <summary>
		/// Create the new MSAccess Database with Path	DBName Type;
		/// </summary>
		/// <param name="myPath">EnggDB Path</param>
		/// <param name="DBName">EnggDB Name</param>
		/// <param name="type">MS Access 97 or 2000</param>
		protected void CreateMSAccessDB(string myPath, string DBName, AccessDBType type)
		{

			Catalog cat = new Catalog();
			try
			{
   
				// The Jet engine type is the integer value of the AccessDBType member, so that
				// enum's values must be the numbers Jet expects. Example: myPath "proj" and DBName
				// "a.mdb" give Data Source=proj\a.mdb.
				string connectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+myPath+"\\"+DBName+";Jet OLEDB:Engine Type="+(int)type;
				cat.Create(connectionString);
			}
			catch(Exception e)
			{
				eArgs.MethodName = "CreateMSAccessDB";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				// The error goes out through ErrorMsgNotify first and is then rethrown, so callers
				// get both the event and the exception; every catch block in this class follows
				// this pattern.
				throw e;
			}
			finally
			{
				cat = null;
			}
		}

		/// <summary>
		/// Return the OLE DB to MS SQL Server Connection
		/// </summary>
		public OleDbConnection GetOleDbMSSqlConnection(string ServerName, string DBName, string UserID, string Password)
		{
			// Builds a SQLOLEDB string with SQL login credentials and returns the connection
			// already open. The caller owns it and must close it.
			string connectionString = "Provider=SQLOLEDB;Data Source="+ServerName+";Initial Catalog="+DBName+";User ID="+UserID+";Password="+Password;
			OleDbConnection conn = new OleDbConnection(connectionString);

			try 
			{
				// Only OleDbException is caught and reported; any other exception from Open
				// reaches the caller without the event.
				conn.Open();
			}
			catch(OleDbException e)
			{
				eArgs.MethodName = "GetOleDbMSSqlConnection";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			return conn;
		}

		public OleDbConnection GetOleDbAccessConnection(string DBFileName, AccessDBType Type)
		{
			// Unlike the Project_Copy overload, DBFileName is the full file path and Type is cast
			// to its integer here.
			string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;data source="+DBFileName+";Jet OLEDB:Engine Type=" + (int)Type;
			OleDbConnection conn = new OleDbConnection(connectionString);

			try 
			{
				conn.Open();
			}
			catch(OleDbException e)
			{
				eArgs.MethodName = "GetOleDbAccessConnection";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			return conn;
		}

		/// <summary>
		/// Return the ADO.NET MS SQL Server Connection
		/// </summary>
		public SqlConnection GetSqlMSSqlConnection(string ServerName, string DBName, string UserID, string Password)
		{ 
			// SqlConnection talks to SQL Server directly, so this string has the same server,
			// database and login as the OLE DB variant but no Provider entry.
			string connectionString = "data source="+ServerName+";initial catalog="+DBName+";user id="+UserID+";password="+Password; 
			SqlConnection conn = new SqlConnection(connectionString);

			try
			{
				conn.Open();
			}
			catch(SqlException e)
			{
				eArgs.MethodName = "GetSqlMSSqlConnection";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			return conn;
		}

		public OleDbConnection GetOleDbOracleConnection(string DBName, string UserID, string Password)
		{
			// MSDAORA is the OLE DB provider for Oracle. DBName is used as Data Source, which is
			// the Oracle net service name rather than a file.
			string connectionString = "Provider=MSDAORA.1;Data Source="+DBName+";User ID="+UserID+";Password="+Password;
			OleDbConnection conn = new OleDbConnection(connectionString);

			try 
			{
				conn.Open();
			}
			catch(OleDbException e)
			{
				eArgs.MethodName = "GetOleDbOracleConnection";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			return conn;
		}

		public OracleConnection GetOracleClientDBConnection(string DBName, string UserID, string Password)
		{
			// OracleClient takes the same Data Source, user and password, without a Provider
			// entry.
			string connectionString = "Data Source="+DBName+";User ID="+UserID+";Password="+Password;
			OracleConnection conn = new OracleConnection(connectionString);

			try 
			{
				conn.Open();
			}
			catch(OracleException e)
			{
				eArgs.MethodName = "GetOracleClientDBConnection";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			return conn;
		}

		/// <summary>
		/// Return the OLE DB to MS SQL Server Connection
		/// </summary>
		public OleDbConnection GetOleDbMSSqlConnection(Project_Copy ProjectCopy)
		{
			// Same as the four-string overload, with Server, DB, User and Password read from the
			// Project_Copy.
			string connectionString = "Provider=SQLOLEDB;Data Source="+ProjectCopy.Server+";Initial Catalog="+ProjectCopy.DB+";User ID="+ProjectCopy.User+";Password="+ProjectCopy.Password;
			OleDbConnection conn = new OleDbConnection(connectionString);

			try 
			{
				conn.Open();
			}
			catch(OleDbException e)
			{
				eArgs.MethodName = "GetOleDbMSSqlConnection";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			return conn;
		}

		public OleDbConnection GetOleDbAccessConnection(Project_Copy ProjectCopy)
		{
			// The file path is derived from the project: Path "proj" and Project "Plant" give
			// proj\Plant70.mdb. AccessType is concatenated as it is, so it must already render as
			// the numeric engine type.
			string projectPath = ProjectCopy.Path + "\\" + ProjectCopy.Project + "70.mdb";
			string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;data source="+projectPath+";Jet OLEDB:Engine Type=" + ProjectCopy.AccessType;
			OleDbConnection conn = new OleDbConnection(connectionString);

			try 
			{
				conn.Open();
			}
			catch(OleDbException e)
			{
				eArgs.MethodName = "GetOleDbAccessConnection";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			return conn;
		}

		/// <summary>
		/// Return the ADO.NET MS SQL Server Connection
		/// </summary>
		public SqlConnection GetSqlMSSqlConnection(Project_Copy ProjectCopy)
		{ 
			string connectionString = "data source="+ProjectCopy.Server+";initial catalog="+ProjectCopy.DB+";user id="+ProjectCopy.User+";password="+ProjectCopy.Password; 
			SqlConnection conn = new SqlConnection(connectionString);
			
			try
			{
				conn.Open();
			}
			catch(SqlException e)
			{
				eArgs.MethodName = "GetSqlMSSqlConnection";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			return conn;
		}

		public OleDbConnection GetOleDbOracleConnection(Project_Copy ProjectCopy)
		{
			// For Oracle the Server field becomes the Data Source; DB is not part of this string.
			string connectionString = "Provider=MSDAORA.1;Data Source="+ProjectCopy.Server+";User ID="+ProjectCopy.User+";Password="+ProjectCopy.Password;
			OleDbConnection conn = new OleDbConnection(connectionString);

			try 
			{
				conn.Open();
			}
			catch(OleDbException e)
			{
				eArgs.MethodName = "GetOleDbOracleConnection";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			return conn;
		}

		public OracleConnection GetOracleClientDBConnection(Project_Copy ProjectCopy)
		{
			// As in the OLE DB Oracle overload, Server becomes the Data Source and DB is not used.
			string connectionString = "Data Source="+ProjectCopy.Server+";User ID="+ProjectCopy.User+";Password="+ProjectCopy.Password;
			OracleConnection conn = new OracleConnection(connectionString);

			try 
			{
				conn.Open();
			}
			catch(OracleException e)
			{
				eArgs.MethodName = "GetOracleClientDBConnection";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			return conn;
		}
		#endregion


		#region From EnggDC DataBase Common Class

		protected void SetSchemaTableFromAccess()
		{
			// Reads through the OleDbAccessConnection property. GetTableNames closes that
			// connection afterwards, even if it was open before.
			mTable = GetTableNames(OleDbAccessConnection);
			mTotalTable = mTable.Rows.Count;
		}


		protected void SetSchemaTableFromAccess(OleDbConnection DBConnection)
		{
			// Same as above for any OLE DB connection passed in; mTable then holds the full schema
			// table, with all its columns.
			mTable = GetTableNames(DBConnection);
			mTotalTable = mTable.Rows.Count;
		}

		protected void SetSchemaTableWithPrepend(OleDbConnection MyOleDbConnection, string prepend)
		{
			// Narrows the connection's table list to names that start with prepend and appends
			// T_PROJECT as the last row. If there are no tables or no match, mTable and
			// mTotalTable keep their previous values.
			DataTable dt = GetTableNames(MyOleDbConnection);
			if(dt != null && dt.Rows.Count > 0)
				{
					// In DataTable.Select expressions % is a wildcard and _ is literal. So prepend
					// "T000002_" matches T000002_Pumps but not T000002XPumps.
					string s = "TABLE_NAME like '" + prepend + "%'";
					DataRow[] dr = dt.Select(s);

					if(dr != null && dr.Length > 0)
					{
						// A fresh one-column table is built, so in this case mTable holds only
						// TABLE_NAME, unlike the full schema table the other SetSchemaTable
						// methods store.
						DataTable dtTemp = new DataTable();
						DataColumn dc = new DataColumn();

						dc.DataType = System.Type.GetType("System.String");
						dc.ColumnName = "TABLE_NAME";
						dtTemp.Columns.Add(dc);

						foreach(DataRow d in dr)
						{
							DataRow dr_Temp = dtTemp.NewRow();
							dr_Temp["TABLE_NAME"] = d["TABLE_NAME"].ToString();
							dtTemp.Rows.Add(dr_Temp);
						}

						//Add T_Project at the end
						DataRow dr1 = dtTemp.NewRow();
						// T_PROJECT is added without checking that the source has such a table.
						// Because it is added after the filtered names, code walking mTable in
						// order meets it last.
						dr1["TABLE_NAME"] = "T_PROJECT";

						dtTemp.Rows.Add(dr1);

						//Table
						this.mTable = dtTemp;
						mTotalTable = mTable.Rows.Count;
					}
				}
		}

		/// <summary>
		/// Get all table names from MSAccess
		/// </summary>
		public System.Data.DataTable GetTableNames(OleDbConnection Conn)
		{
			// The connection is opened if needed and always closed in finally, even if the caller
			// had it open. Open runs before the try, so an Open failure is not reported through
			// ErrorMsgNotify.
			if(Conn.State == System.Data.ConnectionState.Closed)
			{
				Conn.Open();
			}
			// OLE DB Tables restrictions are catalog, schema, table name and table type. The
			// fourth entry limits the result to user tables, leaving out views and system tables.
			Object[] restrictions = {null,null,null,"TABLE"};
			DataTable TableList = null;

			try
			{
				TableList = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,restrictions);
			}
			catch(OleDbException e)
			{
				eArgs.MethodName = "GetTableNames";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			finally
			{
				Conn.Close();
			}
			return TableList;
		}


		public DataTable GetTableColumns(OleDbConnection Conn, string Table)
		{
			if(Conn.State == System.Data.ConnectionState.Closed)
			{
				Conn.Open();
			}
			// The third restriction is the table name, so only that table's columns come back, one
			// row per column.
			object[] restrictions = {null,null,Table,null};
			DataTable ColumnList = null;

			try
			{
				// Unlike the other schema readers, this catch takes any exception type, not only
				// OleDbException.
				ColumnList = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns,restrictions);
			}
			catch(Exception e)
			{
				eArgs.MethodName = "GetTableColumns";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			finally
			{
				Conn.Close();
			}
			return ColumnList;
		}

		public DataTable GetTableIndexes(OleDbConnection Conn, string Table)
		{
			if(Conn.State == System.Data.ConnectionState.Closed)
			{
				Conn.Open();
			}
			// Indexes restrictions are catalog, schema, index name, type and table name; only the
			// fifth is set. The rowset has one row per index column, so an index over two columns
			// yields two rows with the same INDEX_NAME.
			object[] restrictions = {null,null,null,null,Table};
			DataTable IndexList = null;

			try
			{
				IndexList = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Indexes,restrictions);
			}
			catch(OleDbException e)
			{
				eArgs.MethodName = "GetTableIndexes";
				eArgs.Msg = e.Message;
				OnErrorMsgNotify(this, eArgs);
				throw e;
			}
			finally
			{
				Conn.Close();
			}
			return IndexList;
		}

        public DataTable GetDBDataTypes(OleDbConnection Conn)
        {
            if (Conn.State == System.Data.ConnectionState.Closed)
            {
                Conn.Open();
            }
            DataTable dt = null;

            try
            {
                // Provider_Types lists the data types the provider supports. No restrictions are
                // given, so every type comes back.
                dt = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Provider_Types, null);
            }
            catch (OleDbException e)
            {
                eArgs.MethodName = "GetDBDataTypes";
                eArgs.Msg = e.Message;
                OnErrorMsgNotify(this, eArgs);
                throw e;
            }
            finally
            {
                Conn.Close();
            }
            return dt;   
        }

		/// <summary>
		/// Doubles each single quote so the value fits inside a quoted SQL or DataTable.Select
		/// literal: it's becomes it''s. Null stays null, and the string concatenation in callers
		/// then writes it as nothing, giving ''.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Builds the T_PROJECT record for a new copy: ID and Prepend come from the last row of the
		/// target's table, and the other attributes come from the source row. Example: a last
		/// target row with Prepend T000041 and ID 7 gives digits 000041, then 41+1 = 42, Prepend
		/// "T" plus Utils.GetPrependString(42), and ID 8.
		/// </summary>
		protected TProjectObj GetTProject(DBConnectionType SourceType, DBConnectionType TargetType, string tableName, string SourcePrepend)
		{
			//Get Prepend
			TProjectObj tProject = new TProjectObj();
			DataTable dt;
			if(IsTableExisted(TargetType, tableName))
			{
				dt = GetDataTable(TargetType, tableName);
				// If the table exists but is empty, this method sets none of Prepend, Prepend_ or
				// ID.
				if(dt.Rows.Count > 0)
				{
					string myPrepend = dt.Rows[dt.Rows.Count -1]["Prepend"].ToString();
					// Only a seven-character Prepend is advanced; with any other length, Prepend
					// stays unset while ID still increments. If characters two to seven aren't
					// digits, Convert.ToInt32 throws.
					if(myPrepend != null && myPrepend.Length == 7)
					{
						string digits = myPrepend.Substring(1,6);
						int number = System.Convert.ToInt32(digits) + 1;
						tProject.Prepend = "T" + Utils.GetPrependString(number);
						tProject.Prepend_ = tProject.Prepend + "_";
					}
					// The last row returned is treated as the latest project, so numbering follows
					// the order in which SELECT * returns rows.
					tProject.ID = System.Convert.ToInt32(dt.Rows[dt.Rows.Count -1]["ID"]) + 1;
				}

			}
			else
			{
				// A target without the table starts numbering at T000000 and ID 1.
				tProject.Prepend = "T000000";
				tProject.Prepend_ = "T000000_";
				tProject.ID = 1;
			}

			//Get other attributes of TProject

			if(SourceType == DBConnectionType.AccessOleDB)
			{
				// An Access source is read whole and its first row used. Other sources are
				// filtered to the row whose Prepend equals SourcePrepend.
				dt = GetDataTable(SourceType, tableName);
			}
			else
			{
				string s = "Select * from " + tableName + " where Prepend = '"+ EscapeSql(SourcePrepend) + "'";
				dt = GetDataTableFromSQL(SourceType, s);
			}

			// With no source row, the five attributes stay unset; the GUID below is assigned
			// either way.
			if(dt.Rows.Count > 0)
			{
				tProject.CreatedBy = dt.Rows[0]["CreatedBy"].ToString();
				tProject.DateCreated = dt.Rows[0]["DateCreated"].ToString();
				tProject.DateLastAccessed = dt.Rows[0]["DateLastAccessed"].ToString();
				tProject.DateLastModified = dt.Rows[0]["DateLastModified"].ToString();
				tProject.Locked = dt.Rows[0]["Locked"].ToString();
			}
            // A newly generated GUID in braces and upper case, not the source's, so every call
            // yields a different ProjectGUID.
            tProject.ProjectGUID = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";
			return tProject;
		}

		/// <summary>
		/// Same numbering as the DBConnectionType overload, but the connections come from the
		/// source and target DBConnectionObj. The GUID, path and name come from mTargetProjectCopy,
		/// and the prepends are also stored in mPrepend and mPrepend_.
		/// </summary>
		protected TProjectObj GetTProject(DBType SourceType, DBType TargetType, string tableName, string SourcePrepend)
		{
			//Get Prepend
			TProjectObj tProject = new TProjectObj();
			DataTable dt;
			// For an Oracle target, this existence check runs on the target's OleDbConnection,
			// while GetDataTable below reads through its OracleClientDBConnection, so both must be
			// set.
			if(IsTableExisted(DBOrigin.Target, TargetType, tableName))
			{
				dt = GetDataTable(DBOrigin.Target, TargetType, tableName);
				if(dt.Rows.Count > 0)
				{
					string myPrepend = dt.Rows[dt.Rows.Count -1]["Prepend"].ToString();
					if(myPrepend != null && myPrepend.Length == 7)
					{
						string digits = myPrepend.Substring(1,6);
						int number = System.Convert.ToInt32(digits) + 1;
						tProject.Prepend = "T" + Utils.GetPrependString(number);
						tProject.Prepend_ = tProject.Prepend + "_";
					}
					tProject.ID = System.Convert.ToInt32(dt.Rows[dt.Rows.Count -1]["ID"]) + 1;
				}

			}
			else
			{
				tProject.Prepend = "T000000";
				tProject.Prepend_ = "T000000_";
				tProject.ID = 1;
			}

			//Get other attributes of TProject

			if(SourceType == DBType.ACCESS)
			{	
				dt = GetDataTable(DBOrigin.Source, SourceType, tableName);
			}
			else
			{
				string s = "Select * from " + tableName + " where Prepend = '"+ EscapeSql(SourcePrepend) + "'";
				dt = GetDataTableFromSQL(DBOrigin.Source, SourceType, s);
			}

			if(dt.Rows.Count > 0)
			{
				tProject.CreatedBy = dt.Rows[0]["CreatedBy"].ToString();
				tProject.DateCreated = dt.Rows[0]["DateCreated"].ToString();
				tProject.DateLastAccessed = dt.Rows[0]["DateLastAccessed"].ToString();
				tProject.DateLastModified = dt.Rows[0]["DateLastModified"].ToString();
				tProject.Locked = dt.Rows[0]["Locked"].ToString();
			}

			// mTargetProjectCopy must be non-null here. Its ProjectGuid is upper-cased but not
			// wrapped in braces by this code.
			tProject.ProjectGUID = mTargetProjectCopy.ProjectGuid.ToUpper();
			tProject.LastOpenedInPath = mTargetProjectCopy.Path;
			tProject.Name = mTargetProjectCopy.Project;

			//Asigned the properties...
			mPrepend = tProject.Prepend;
			mPrepend_ = tProject.Prepend_;

			return tProject;
		}

		/// <summary>
		/// The Oracle connection types query USER_TABLES. Every other connection type gets the SQL
		/// Server sysobjects query, whatever the engine behind it.
		/// </summary>
		public bool IsTableExisted(DBConnectionType dbType, string table)
		{
			// The Oracle query compares TABLE_NAME exactly, and Oracle keeps unquoted names in
			// upper case, so the name must be passed in that case. The sysobjects query brackets
			// the name inside object_id, so names with spaces resolve; an unknown name gives NULL
			// and thus no rows.
			string sqlString="";

			//if the prepend database is Oracle
			if(dbType == DBConnectionType.OracleOleDB || dbType == DBConnectionType.OracleOleDB2 ||
				dbType == DBConnectionType.OracleClient || dbType == DBConnectionType.OracleClient2)
				sqlString = "SELECT * from USER_TABLES WHERE TABLE_NAME ='" + EscapeSql(table) + "'";
			//if the perpend database is MSSqlOLEDB
			else
				sqlString = "SELECT * from dbo.sysobjects where id = object_id('[" + EscapeSql(table) + "]')";

			// Both fill paths below put the result in this DataSet, and the answer is whether its
			// first table has any rows.
			DataSet dt = new DataSet();
			switch(dbType)
			{
				case DBConnectionType.MSSqlDB:
				case DBConnectionType.MSSqlDB2:

					// MSSqlDB uses the primary SqlConnection and MSSqlDB2 the second. The
					// connection is closed afterwards even if it was open before.
					SqlConnection myConn = (dbType == DBConnectionType.MSSqlDB) ? SqlMSSqlConnection : SqlMSSqlConnection2;

					try
					{
						if(myConn.State == ConnectionState.Closed)
						{
							myConn.Open();
						}

						SqlDataAdapter myAdapter = new SqlDataAdapter(sqlString, myConn);
						myAdapter.Fill(dt);
					}
					catch(SqlException e)
					{
						eArgs.MethodName = "IsTableExisted";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						myConn.Close();
					}
					break;

				case DBConnectionType.OracleClient:
				case DBConnectionType.OracleClient2:
					// OracleClient delegates to GetDataTableFromSQL, which does its own open,
					// close and error reporting.
					return GetDataTableFromSQL(dbType, sqlString).Rows.Count > 0;

				case DBConnectionType.AccessOleDB:
				case DBConnectionType.MSSqlOleDB:
				case DBConnectionType.OracleOleDB:

				case DBConnectionType.MSSqlOleDB2:
				case DBConnectionType.OracleOleDB2:

					OleDbConnection myConn1 = GetOleDbConnection(dbType);

					try
					{
						if(myConn1.State == ConnectionState.Closed)
						{
							myConn1.Open();
						}

						OleDbDataAdapter myAdapter = new OleDbDataAdapter(sqlString, myConn1);
						myAdapter.Fill(dt);
					}
					catch(OleDbException e1)
					{
						eArgs.MethodName = "IsTableExisted";
						eArgs.Msg = e1.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e1;
					}
					finally
					{
						myConn1.Close();
					}
					break;

			}
			return (dt.Tables[0].Rows.Count > 0);
		}

		/// <summary>
		/// MSSQL reads through the SQL client connection, ORACLE through the OLE DB connection of
		/// the chosen origin, and ACCESS through that connection's table schema.
		/// </summary>
		public bool IsTableExisted(DBOrigin myDBOrigin, DBType dbType, string table)
		{
			string sqlString="";
			DataSet dt = new DataSet();

			switch(dbType)
			{
				case DBType.MSSQL:

					//the perpend database is MSSQL
					sqlString = "SELECT * from dbo.sysobjects where id = object_id('[" + EscapeSql(table) + "]')";
					
					// The DBOrigin picks the source or target DBConnectionObj, and for MSSQL only
					// its SqlMSSqlConnection is used.
					SqlConnection myConn = (myDBOrigin == DBOrigin.Source) ? mSourceDBConnectionObj.SqlMSSqlConnection : mTargetDBConnectionObj.SqlMSSqlConnection;

					try
					{
						if(myConn.State == ConnectionState.Closed)
						{
							myConn.Open();
						}

						SqlDataAdapter myAdapter = new SqlDataAdapter(sqlString, myConn);
						myAdapter.Fill(dt);
					}
					catch(SqlException e)
					{
						eArgs.MethodName = "IsTableExisted";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						myConn.Close();
					}
					break;

				case DBType.ORACLE:

					//the perpend database is OracleOLEDB
					sqlString = "SELECT * from USER_TABLES WHERE TABLE_NAME ='" + EscapeSql(table) + "'";

					// ORACLE reads USER_TABLES through the origin's OleDbConnection here, not
					// through its OracleClientDBConnection.
					OleDbConnection myConn1 = (myDBOrigin == DBOrigin.Source) ? mSourceDBConnectionObj.OleDbConnection : mTargetDBConnectionObj.OleDbConnection;

					try
					{
						if(myConn1.State == ConnectionState.Closed)
						{
							myConn1.Open();
						}

						OleDbDataAdapter myAdapter = new OleDbDataAdapter(sqlString, myConn1);
						myAdapter.Fill(dt);
					}
					catch(OleDbException e1)
					{
						eArgs.MethodName = "IsTableExisted";
						eArgs.Msg = e1.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e1;
					}
					finally
					{
						myConn1.Close();
					}
					break;

				case DBType.ACCESS:

					OleDbConnection myConn2 = (myDBOrigin == DBOrigin.Source) ? mSourceDBConnectionObj.OleDbConnection : mTargetDBConnectionObj.OleDbConnection;
					// Access is checked against the schema table list instead of a query.
					// GetTableNames leaves the origin's connection closed afterwards.
					return GetTableNames(myConn2).Select("TABLE_NAME = '" + EscapeSql(table) + "'").Length > 0;
			}

			return (dt.Tables[0].Rows.Count > 0);
		}

		public DataTable GetDataTable(DBConnectionType dbType, string table)
		{
			// Reads the whole table. The name is inserted without quoting, so it must be a plain
			// identifier or already quoted for the target.
			string sqlString = "SELECT * FROM " + table;
			return GetDataTableFromSQL(dbType, sqlString);
		}

		public DataTable GetDataTable(DBOrigin myDBOrigin, DBType dbType, string table)
		{
			string sqlString = "SELECT * FROM " + table;
			return GetDataTableFromSQL(myDBOrigin, dbType, sqlString);
		}

		public DataTable GetDataTableFromSQL(DBConnectionType dbType, string SQL)
		{
			// Only the first result set is returned; if SQL produces several, the rest stay in the
			// discarded DataSet. A type outside the listed cases returns null.
			DataSet dt = new DataSet();
			DataTable t = null;

			switch(dbType)
			{
				case DBConnectionType.MSSqlDB:
				case DBConnectionType.MSSqlDB2:

					// Each branch closes its connection in finally, so an open connection left by
					// ExecuteNonQuery(..., false) is closed here too.
					SqlConnection myConn = (dbType == DBConnectionType.MSSqlDB) ? SqlMSSqlConnection : SqlMSSqlConnection2;

					try
					{
						if(myConn.State == ConnectionState.Closed)
						{
							myConn.Open();
						}
						SqlDataAdapter myAdapter = new SqlDataAdapter(SQL, myConn);		
						myAdapter.Fill(dt);
					}
					catch(SqlException e)
					{
						eArgs.MethodName = "GetDataTableFromSQL for MS SQL";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						myConn.Close();
					}
					t = dt.Tables[0];
					break;

				case DBConnectionType.OracleClient:
				case DBConnectionType.OracleClient2:
        
					OracleConnection conOleDb = (dbType == DBConnectionType.OracleClient) ? 
                                  OracleClientDBConnection : OracleClientDBConnection2;

					try
					{
						if(conOleDb.State == ConnectionState.Closed)
						{
							conOleDb.Open();
						}
						
						OracleDataAdapter myAdapter = new OracleDataAdapter(SQL, conOleDb);		
						myAdapter.Fill(dt);
					}
					catch(OracleException e1)
					{
						eArgs.MethodName = "GetDataTable";
						eArgs.Msg = e1.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e1;
					}
					finally
					{
						conOleDb.Close();
					}
					t = dt.Tables[0];
					break;

				case DBConnectionType.AccessOleDB:
				case DBConnectionType.MSSqlOleDB:
				case DBConnectionType.OracleOleDB:

				case DBConnectionType.MSSqlOleDB2:
				case DBConnectionType.OracleOleDB2:

					// GetOleDbConnection has a property for each of the five kinds routed here.
					OleDbConnection conOleDB = GetOleDbConnection(dbType);

					try
					{
						if(conOleDB.State == ConnectionState.Closed)
						{
							conOleDB.Open();
						}
						OleDbDataAdapter myAdapter = new OleDbDataAdapter(SQL, conOleDB);		
						myAdapter.Fill(dt);
					}
					catch(OleDbException e1)
					{
						eArgs.MethodName = "GetDataTableFromSQL for Ole DB";
						eArgs.Msg = e1.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e1;
					}
					finally
					{
						conOleDB.Close();
					}
					t = dt.Tables[0];
					break;
			}
			return t;
		}

		/// <summary>
		/// Each case returns directly; the trailing null is reached only for a DBType other than
		/// MSSQL, ORACLE or ACCESS.
		/// </summary>
		public DataTable GetDataTableFromSQL(DBOrigin myDBOrigin, DBType dbType, string SQL)
		{
			DataSet dt = new DataSet();

			switch(dbType)
			{
				case DBType.MSSQL:

					SqlConnection myConn = (myDBOrigin == DBOrigin.Source) ? mSourceDBConnectionObj.SqlMSSqlConnection : mTargetDBConnectionObj.SqlMSSqlConnection;

					try
					{
						if(myConn.State == ConnectionState.Closed)
						{
							myConn.Open();
						}
						SqlDataAdapter myAdapter = new SqlDataAdapter(SQL, myConn);		
						myAdapter.Fill(dt);
					}
					catch(SqlException e)
					{
						eArgs.MethodName = "GetDataTableFromSQL for MS SQL";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						myConn.Close();
					}
					return dt.Tables[0];

				case DBType.ORACLE:

					// ORACLE reads through the origin's OracleClientDBConnection, while
					// IsTableExisted uses its OleDbConnection.
					OracleConnection conOracle = (myDBOrigin == DBOrigin.Source) ? mSourceDBConnectionObj.OracleClientDBConnection : mTargetDBConnectionObj.OracleClientDBConnection;

					try
					{
						if(conOracle.State == ConnectionState.Closed)
						{
							conOracle.Open();
						}
						
						OracleDataAdapter myAdapter = new OracleDataAdapter(SQL, conOracle);		
						myAdapter.Fill(dt);
					}
					catch(OracleException e1)
					{
						eArgs.MethodName = "GetDataTable";
						eArgs.Msg = e1.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e1;
					}
					finally
					{
						conOracle.Close();
					}
					return dt.Tables[0];

				case DBType.ACCESS:

					OleDbConnection conOleDB = (myDBOrigin == DBOrigin.Source) ? mSourceDBConnectionObj.OleDbConnection : mTargetDBConnectionObj.OleDbConnection;

					try
					{
						if(conOleDB.State == ConnectionState.Closed)
						{
							conOleDB.Open();
						}
						OleDbDataAdapter myAdapter = new OleDbDataAdapter(SQL, conOleDB);		
						myAdapter.Fill(dt);
					}
					catch(OleDbException e1)
					{
						eArgs.MethodName = "GetDataTableFromSQL for Ole DB";
						eArgs.Msg = e1.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e1;
					}
					finally
					{
						conOleDB.Close();
					}
					return dt.Tables[0];
			}
			return null;
		}

		/// <summary>
		/// Maps each OLE DB DBConnectionType to its property. The SqlClient and OracleClient kinds
		/// fall through to null.
		/// </summary>
		private OleDbConnection GetOleDbConnection(DBConnectionType dbType)
		{
			OleDbConnection conOleDB = null;

			switch(dbType)
			{
				case DBConnectionType.AccessOleDB:
					conOleDB = OleDbAccessConnection;
					break;
				case DBConnectionType.MSSqlOleDB:
					conOleDB = OleDbMSSqlConnection;
					break;
				case DBConnectionType.OracleOleDB:
					conOleDB = OleDbOracleConnection;
					break;

				case DBConnectionType.MSSqlOleDB2:
					conOleDB = OleDbMSSqlConnection2;
					break;
				case DBConnectionType.OracleOleDB2:
					conOleDB = OleDbOracleConnection2;
					break;
			}

			return conOleDB;
		}

		/// <summary>
		/// Gernal call to execute Query for all DBConnectionTypes except for those varchar2(255) to clob cell... 
		/// Errors from ODBC Driver...
		/// "Datatype mismatch in criteria expression."
		/// </summary>
		protected void ExecuteNonQuery(DBConnectionType dbType, string myCommandString, bool CloseDB)
		{
			// With CloseDB false, the connection stays open after the statement so a series of
			// statements can share it; a later GetDataTableFromSQL or CloseAll closes it. On
			// failure, the connection is closed only if CloseDB is true.
			switch(dbType)
			{
				case DBConnectionType.MSSqlDB:
				case DBConnectionType.MSSqlDB2:

					SqlConnection myConn = (dbType == DBConnectionType.MSSqlDB) ? SqlMSSqlConnection : SqlMSSqlConnection2;
					try
					{
						if ( myConn.State == ConnectionState.Closed)
						{
							myConn.Open();
						}
					
						// No parameters are bound, so myCommandString must be complete SQL with
						// any literals already quoted, for example through EscapeSql.
						SqlCommand myCommand = myConn.CreateCommand();			
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myCommandString;
						myCommand.ExecuteNonQuery();	
					}
					catch(SqlException e)
					{
						eArgs.MethodName = "ExecuteNonQuery for MS SQL";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						if(CloseDB)
						{
							myConn.Close();
						}
					}
					break;

				case DBConnectionType.OracleClient:
				case DBConnectionType.OracleClient2:

					OracleConnection conOracle = (dbType == DBConnectionType.OracleClient) ? OracleClientDBConnection : OracleClientDBConnection2;
					try
					{
						if(conOracle.State == ConnectionState.Closed)
						{
							conOracle.Open();
						}
						
						OracleCommand comm = conOracle.CreateCommand();

						comm.CommandType = System.Data.CommandType.Text;
						comm.CommandText = myCommandString;
						comm.ExecuteNonQuery();	
					}
					catch(OracleException e)
					{
						eArgs.MethodName = "ExecuteNonQuery for Oracle Client";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						if(CloseDB)
						{
							conOracle.Close();
						}
					}
					break;

				case DBConnectionType.AccessOleDB:
				case DBConnectionType.MSSqlOleDB:
				case DBConnectionType.OracleOleDB:

				case DBConnectionType.MSSqlOleDB2:
				case DBConnectionType.OracleOleDB2:

					OleDbConnection conOleDb = GetOleDbConnection(dbType);  

					try
					{
						if ( conOleDb.State == ConnectionState.Closed)
						{
							conOleDb.Open();
						}
					
						OleDbCommand myCommand = conOleDb.CreateCommand();			
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myCommandString;
						myCommand.ExecuteNonQuery();	
					}
					catch(OleDbException e)
					{
						eArgs.MethodName = "ExecuteNonQuery for OLE DB";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						if(CloseDB)
						{
							conOleDb.Close();
						}
					}
					break;
			}
		}

		/// <summary>
		/// Same contract as the DBConnectionType overload. MSSQL runs on the origin's
		/// SqlMSSqlConnection, ORACLE on its OracleClientDBConnection and ACCESS on its
		/// OleDbConnection.
		/// </summary>
		protected void ExecuteNonQuery(DBOrigin myDBOrigin, DBType dbType, string myCommandString, bool CloseDB)
		{
			switch(dbType)
			{
				case DBType.MSSQL:

					SqlConnection myConn = (myDBOrigin == DBOrigin.Source) ? mSourceDBConnectionObj.SqlMSSqlConnection : mTargetDBConnectionObj.SqlMSSqlConnection;
					try
					{
						if ( myConn.State == ConnectionState.Closed)
						{
							myConn.Open();
						}
					
						SqlCommand myCommand = myConn.CreateCommand();			
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myCommandString;
						myCommand.ExecuteNonQuery();	
					}
					catch(SqlException e)
					{
						eArgs.MethodName = "ExecuteNonQuery for MS SQL";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						if(CloseDB)
						{
							myConn.Close();
						}
					}
					break;

				case DBType.ORACLE:

					OracleConnection conOracle = (myDBOrigin == DBOrigin.Source) ? mSourceDBConnectionObj.OracleClientDBConnection : mTargetDBConnectionObj.OracleClientDBConnection;
					try
					{
						if(conOracle.State == ConnectionState.Closed)
						{
							conOracle.Open();
						}
						
						OracleCommand comm = conOracle.CreateCommand();

						comm.CommandType = System.Data.CommandType.Text;
						comm.CommandText = myCommandString;
						comm.ExecuteNonQuery();	
					}
					catch(OracleException e)
					{
						eArgs.MethodName = "ExecuteNonQuery for Oracle Client";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						if(CloseDB)
						{
							conOracle.Close();
						}
					}
					break;

				case DBType.ACCESS:

					OleDbConnection conOleDb = (myDBOrigin == DBOrigin.Source) ? mSourceDBConnectionObj.OleDbConnection : mTargetDBConnectionObj.OleDbConnection;  

					try
					{
						if ( conOleDb.State == ConnectionState.Closed)
						{
							conOleDb.Open();
						}
					
						OleDbCommand myCommand = conOleDb.CreateCommand();			
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myCommandString;
						myCommand.ExecuteNonQuery();	
					}
					catch(OleDbException e)
					{
						eArgs.MethodName = "ExecuteNonQuery for OLE DB";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						if(CloseDB)
						{
							conOleDb.Close();
						}
					}
					break;
			}
		}

		/// <summary>
		/// Parse the structure of the source database to DBTableSchema Classes
		/// </summary>
		protected ArrayList ParseAccessDB(OleDbConnection myOleDbConnection, DataTable dt)
		{
			// Turns each row of dt, a TABLE_NAME list such as mTable, into a Table with its
			// columns, BLOB column names, primary key entries and indexes, in dt's order. Each
			// table costs two schema calls, and each call reopens and closes myOleDbConnection.
			ArrayList al = new ArrayList();
			int count = 0;
			
			pArgs.Title = "PARSING TABLE:";

			foreach(DataRow dr in dt.Rows)
			{
				string myTableName = (dr)["TABLE_NAME"].ToString();
				Table t = new Table(myTableName);

				//Column
				DataTable dc = GetTableColumns(myOleDbConnection, myTableName);
				foreach(DataRow d in dc.Rows)
				{					
					Column c = new Column();
					c.Name = d["COLUMN_NAME"].ToString();

					// DATA_TYPE from the Columns rowset is compared with ADOX DataTypeEnum values.
					// Types without a case, and the four grouped cases that only break, leave
					// ColumnType as the new Column holds it.
					switch((int)d["DATA_TYPE"])
					{
						case (int)ADOX.DataTypeEnum.adSmallInt:
						case (int)ADOX.DataTypeEnum.adInteger:
							c.ColumnType = Column.ColumnTypesEnum.Integer;
							break;

						case (int)ADOX.DataTypeEnum.adSingle:
						case (int)ADOX.DataTypeEnum.adDouble:
							c.ColumnType = Column.ColumnTypesEnum.Double;
							break;

						case (int)ADOX.DataTypeEnum.adCurrency:
							c.ColumnType = Column.ColumnTypesEnum.Money;
							break;

						case (int)ADOX.DataTypeEnum.adDate:
							c.ColumnType = Column.ColumnTypesEnum.Date;
							break;

						case (int)ADOX.DataTypeEnum.adBoolean:
							c.ColumnType = Column.ColumnTypesEnum.Binary;
							break;

						// Besides its type, a binary column is registered by name through
						// AddBLOBColumns.
						case (int)ADOX.DataTypeEnum.adBinary:
							c.ColumnType = Column.ColumnTypesEnum.Memo;
							t.AddBLOBColumns(c.Name);
							break;

						case (int)ADOX.DataTypeEnum.adWChar:
							//A column flag of 122 marks an AutoNumber.
							if(Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 122)
							{
								c.ColumnType = Column.ColumnTypesEnum.AutoNumber;
							}
							else
							{
								c.ColumnType = Column.ColumnTypesEnum.Text;
							}
							break;

						case (int)ADOX.DataTypeEnum.adBSTR:
						case (int)ADOX.DataTypeEnum.adIDispatch:
						case (int)ADOX.DataTypeEnum.adError:
						case (int)ADOX.DataTypeEnum.adChar:
							break;

						default:
							break;
					}

					// Length is taken only when the schema supplies one, so columns without a
					// character length keep the Column's own value.
					if(!d.IsNull("CHARACTER_MAXIMUM_LENGTH"))
					{
						c.Length = Int32.Parse(d["CHARACTER_MAXIMUM_LENGTH"].ToString());
					}

					// The boolean schema fields are compared as text. A bool's ToString is "True",
					// so false and DBNull both leave the flag unset.
					if(d["IS_NULLABLE"].ToString() == "True")
					{
						c.Nullable = true;
					}

					if(d["COLUMN_HASDEFAULT"].ToString() == "True")
					{
						c.DefaultValue = d["COLUMN_DEFAULT"].ToString();
					}

					c.Position = Int32.Parse(d["ORDINAL_POSITION"].ToString());
	
					//Add column to table.
					t.AddColumn(c);
				}
				
				//Indexes
				DataTable dtIndex = GetTableIndexes(myOleDbConnection, myTableName);
				// Each index row carries one column, so a two-column primary key adds two
				// PrimaryKey entries with the same Name, one per Key.
				foreach(DataRow d in dtIndex.Rows)
				{					
					Index myIndex = new Index();
					PrimaryKey idxKey= new PrimaryKey();

					if(d["PRIMARY_KEY"].ToString() == "True")
					{
						//Set the name.
						idxKey.Name = d["INDEX_NAME"].ToString();

						//And now put in the keys.
						idxKey.Key = d["COLUMN_NAME"].ToString();
						t.AddPrimaryKey(idxKey);
					}
					else
					{
						//Set the name.
						myIndex.Name = d["INDEX_NAME"].ToString();

						//Set the key.
						myIndex.Key = d["COLUMN_NAME"].ToString();

						//And set the unique.
						myIndex.Unique = (d["UNIQUE"].ToString() == "True") ? true : false;

						//Now add to the index list.
						t.AddIndex(myIndex);
					}
				}
				//Add the table			

				if(count%Utils.factor == 0)
				{
					// Progress fires before the table is added, for count 0 and every
					// Utils.factor-th table after it. If factor were 5, tables 0, 5 and 10 would
					// be reported, and Count equals the number of tables already parsed.
					pArgs.TableName = myTableName;
					pArgs.Count = count;
					OnProgessNotify(this, pArgs);
				}
				al.Add(t);
				count++;
			}

			return al;
		}

		protected ArrayList ParseMSSqlDB(OleDbConnection myOleDbConnection, DataTable dt)
		{
			// Same flow as ParseAccessDB, but DATA_TYPE is matched against raw numeric codes.
			// COLUMN_FLAGS, NUMERIC_PRECISION or DATETIME_PRECISION split codes that cover several
			// column types, and a code without a case leaves ColumnType unchanged.
			ArrayList al = new ArrayList();
			pArgs.Title = "PARSING TABLE:";
			int count = 0;

			foreach(DataRow dr in dt.Rows)
			{
				string myTableName = (dr)["TABLE_NAME"].ToString();
				Table t = new Table(myTableName);

				//Column
				DataTable dc = GetTableColumns(myOleDbConnection, myTableName);
				foreach(DataRow d in dc.Rows)
				{					
					Column c = new Column();
					
					c.Name = d["COLUMN_NAME"].ToString();

					switch((int)d["DATA_TYPE"])
					{
						case 2:		//small int
							c.ColumnType = Column.ColumnTypesEnum.Short;
							break;

						case 3:		//int
							c.ColumnType = Column.ColumnTypesEnum.Integer;
							break;

						case 4:		//real
							c.ColumnType = Column.ColumnTypesEnum.Double;
							break;

						case 5:		//float
							c.ColumnType = Column.ColumnTypesEnum.Float;
							break;

						case 6:		//money, bigInt			
							// Example: DATA_TYPE 6 with NUMERIC_PRECISION 19 becomes BigInt, while
							// any other precision, say 10, becomes Money. A DBNull precision turns
							// into an empty string, and Int32.Parse throws on it.
							if(Int32.Parse(d["NUMERIC_PRECISION"].ToString()) == 19)
							{
								c.ColumnType = Column.ColumnTypesEnum.BigInt;
							}
							else
							{
								c.ColumnType = Column.ColumnTypesEnum.Money;
							}							
							break;

						case 11:	//binary
							c.ColumnType = Column.ColumnTypesEnum.Binary;
							break;

						case 12:	//char
							c.ColumnType = Column.ColumnTypesEnum.Text;
							break;

						case 17:	//tinyint
							c.ColumnType = Column.ColumnTypesEnum.Byte;
							break;

						case 20:	//datetime
							c.ColumnType = Column.ColumnTypesEnum.Date;
							break;

						case 128:	//image, text, autonumber																
							// Every branch of this case, whichever type it picks, is also
							// registered through AddBLOBColumns.
							if(Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 116)
							{
								c.ColumnType = Column.ColumnTypesEnum.AutoNumber;
							}
							else if(Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 230)
							{
								c.ColumnType = Column.ColumnTypesEnum.Image;
							}
							else if(Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 624)
							{
								c.ColumnType = Column.ColumnTypesEnum.LongText;
							}
							else
							{
								c.ColumnType = Column.ColumnTypesEnum.Memo;
							}
							t.AddBLOBColumns(c.Name);
							break;

						case 129:	//nvarchar, ntext
							// Unlike code 128, the string codes 129 and 130 are not added to the
							// BLOB list, whatever their flags.
							if(Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 116)
							{
								c.ColumnType = Column.ColumnTypesEnum.NText;
							}
							else if(Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 230)
							{
								c.ColumnType = Column.ColumnTypesEnum.NVarChar;
							}
							else
							{
								c.ColumnType = Column.ColumnTypesEnum.Unicode;
							}
							break;

						case 130:	//ntext, char
							if(Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 116)
							{
								c.ColumnType = Column.ColumnTypesEnum.MultiValues;
							}
							else if(Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 230)
							{
								c.ColumnType = Column.ColumnTypesEnum.NChar;
							}                            
							else
							{
								c.ColumnType = Column.ColumnTypesEnum.Sequential;    
							}
							break;

						case 131:	//numeric(lookup), decimal
							if(Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 116)
							{
								c.ColumnType = Column.ColumnTypesEnum.Lookup;
							}
							else
							{
								c.ColumnType = Column.ColumnTypesEnum.Decimal;
							}
							break;

						case 135:	//time, smalldatetime
							// DATETIME_PRECISION 3 gives Time, and any other value, for example 0,
							// gives SmallDate.
							if(Int32.Parse(d["DATETIME_PRECISION"].ToString()) == 3)
							{
								c.ColumnType = Column.ColumnTypesEnum.Time;
							}
							else
							{
								c.ColumnType = Column.ColumnTypesEnum.SmallDate;
							}
							break;
					}

					if(!d.IsNull("CHARACTER_MAXIMUM_LENGTH"))
					{
						c.Length = Int32.Parse(d["CHARACTER_MAXIMUM_LENGTH"].ToString());
					}

					if(d["IS_NULLABLE"].ToString() == "True")
					{
						c.Nullable = true;
					}

					if(d["COLUMN_HASDEFAULT"].ToString() == "True")
					{
						c.DefaultValue = d["COLUMN_DEFAULT"].ToString();
					}

					c.Position = Int32.Parse(d["ORDINAL_POSITION"].ToString());
	
					//Add column to table.
					t.AddColumn(c);
				}
				
				//Indexes
				DataTable dtIndex = GetTableIndexes(myOleDbConnection, myTableName);
				foreach(DataRow d in dtIndex.Rows)
				{					
					Index myIndex = new Index();
					PrimaryKey idxKey= new PrimaryKey();

					if(d["PRIMARY_KEY"].ToString() == "True")
					{
						//Set the name.
						idxKey.Name = d["INDEX_NAME"].ToString();

						//And now put in the keys.
						idxKey.Key = d["COLUMN_NAME"].ToString();
						t.AddPrimaryKey(idxKey);
					}
					else
					{
						//Set the name.
						myIndex.Name = d["INDEX_NAME"].ToString();

						//Set the key.
						myIndex.Key = d["COLUMN_NAME"].ToString();

						//And set the unique.
						myIndex.Unique = (d["UNIQUE"].ToString() == "True") ? true : false;

						//Now add to the index list.
						t.AddIndex(myIndex);
					}
				}
				//Add the table

				if(count%Utils.factor == 0)
				{
					pArgs.TableName = myTableName;
					pArgs.Count = count;
					OnProgessNotify(this, pArgs);
				}

				al.Add(t);
				count++;
			}
			return al;
		}

		protected ArrayList ParseOracleDB(OleDbConnection myOleDbConnection, DataTable dt)
		{
			// Same flow again, with its own code table. Codes 5 and 139 both map to Number and 131
			// maps to NUMBER, which is a separate member; unlisted codes leave ColumnType
			// unchanged.
			ArrayList al = new ArrayList();
			pArgs.Title = "PARSING TABLE:";
			int count = 0;

			foreach(DataRow dr in dt.Rows)
			{
				string myTableName = (dr)["TABLE_NAME"].ToString();
				Table t = new Table(myTableName);

				//Column
				DataTable dc = GetTableColumns(myOleDbConnection, myTableName);
				foreach(DataRow d in dc.Rows)
				{					
					Column c = new Column();
					c.Name = d["COLUMN_NAME"].ToString();

					switch((int)d["DATA_TYPE"])
					{
						case 5:		//number
							c.ColumnType = Column.ColumnTypesEnum.Number;
							break;

						case 128:	//lob raw, long raw																
							// Both raw variants are registered as BLOB columns; the flag value
							// picks only which of the two types is set.
							if(Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 232)
							{
								c.ColumnType = Column.ColumnTypesEnum.LongRaw;
							}
							else
							{
								c.ColumnType = Column.ColumnTypesEnum.LOBRaw;
							}							
							t.AddBLOBColumns(c.Name);
							break;

						case 129:	//varchar2, clob, char																
							if(Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 120 || Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 24)
							{
								c.ColumnType = Column.ColumnTypesEnum.CLOB;								
							}
							else if(Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 104 || Int32.Parse(d["COLUMN_FLAGS"].ToString()) == 8)
							{
								c.ColumnType = Column.ColumnTypesEnum.CHAR;
							}
							else
							{
								c.ColumnType = Column.ColumnTypesEnum.VARCHAR;
							}
							break;

						case 131:	//decimal, numeric								
							c.ColumnType = Column.ColumnTypesEnum.NUMBER;							
							break;

						case 135:	//timestamp, date, time							
							c.ColumnType = Column.ColumnTypesEnum.DATE;														
							break;

						case 139:	//long																						
							c.ColumnType = Column.ColumnTypesEnum.Number;
							break;

						default:
							break;
					}

					// Code 128 columns never get a Length, even when the schema supplies one. All
					// other columns take it when present.
					if((int)d["DATA_TYPE"] != 128 && !d.IsNull("CHARACTER_MAXIMUM_LENGTH"))
					{
						c.Length = Int32.Parse(d["CHARACTER_MAXIMUM_LENGTH"].ToString());
					}

					if(d["IS_NULLABLE"].ToString() == "True")
					{
						c.Nullable = true;
					}

					if(d["COLUMN_HASDEFAULT"].ToString() == "True")
					{
						c.DefaultValue = d["COLUMN_DEFAULT"].ToString();
					}

					c.Position = Int32.Parse(d["ORDINAL_POSITION"].ToString());
	
					//Add column to table.
					t.AddColumn(c);
				}
				
				//Indexes
				DataTable dtIndex = GetTableIndexes(myOleDbConnection, myTableName);
				foreach(DataRow d in dtIndex.Rows)
				{					
					Index myIndex = new Index();
					PrimaryKey idxKey= new PrimaryKey();

					// The primary key's columns are stored as the primary key; every other
					// index, unique or not, goes to the index list.
					if(d["PRIMARY_KEY"].ToString() == "True")
					{
						//Set the name.
						idxKey.Name = d["INDEX_NAME"].ToString();

						//And now put in the keys.
						idxKey.Key = d["COLUMN_NAME"].ToString();
						t.AddPrimaryKey(idxKey);
					}
					else
					{
						//Set the name.
						myIndex.Name = d["INDEX_NAME"].ToString();

						//Set the key.
						myIndex.Key = d["COLUMN_NAME"].ToString();

						//And set the unique.
						myIndex.Unique = (d["UNIQUE"].ToString() == "True") ? true : false;

						//Now add to the index list.
						t.AddIndex(myIndex);
					}
				}
				//Add the table

				if(count%Utils.factor == 0)
				{
					pArgs.TableName = myTableName;
					pArgs.Count = count;
					OnProgessNotify(this, pArgs);
				}
				al.Add(t);
				count++;
			}
			return al;
		}

		protected void InsertDataRowIntoTable(DBConnectionType From, DBConnectionType To, Table table, DataTable dt, string Prepend)
		{
			// Copies every row of dt with one parameterised INSERT per row, and the text is built
			// once. For columns A and B, the field list "INSERT INTO T (A,B," and the value list
			// ") VALUES (@A,@B," each lose their trailing comma, the value list gains ")", and
			// joining them gives INSERT INTO T (A,B) VALUES (@A,@B).
			StringBuilder myFieldName = new StringBuilder();
			StringBuilder myFieldValue = new StringBuilder();

			//Note:	Get the Target Table Name
			string myTargetTableName = GetTargetTableName(From, To, table.Name, Prepend);

			switch(To)
			{
				case DBConnectionType.MSSqlDB:

					// dt needs at least one column; with none, the trailing-comma removal takes
					// off the opening parenthesis instead.
					myFieldName.Append("INSERT INTO " + myTargetTableName + " (");
					myFieldValue.Append(") VALUES (");

					for(int i = 0; i<dt.Columns.Count; i++)
					{
						myFieldName.Append(dt.Columns[i].ToString() + ",");
						myFieldValue.Append("@" + dt.Columns[i].ToString() + ",");
					}

					myFieldName.Remove(myFieldName.Length - 1,1);
					myFieldValue.Remove(myFieldValue.Length - 1,1);
					myFieldValue.Append(")");
					myFieldName.Append(myFieldValue);

					// The connection is opened if needed and left open after the loop; nothing in
					// this method closes it.
					SqlConnection conMSSQL = SqlMSSqlConnection;

					//Open connection
					if(conMSSQL.State == ConnectionState.Closed)
					{
						conMSSQL.Open();
					}

					//for each row create a data row into the table
					for(int j = 0; j<dt.Rows.Count; j++)
					{
						SqlCommand myCommand = conMSSQL.CreateCommand();
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myFieldName.ToString();

						for(int k = 0; k<dt.Columns.Count; k++)
						{							
							SqlParameter myParameter = new SqlParameter("@" + dt.Columns[k].ToString(), dt.Columns[k].DataType);
							myParameter.Value = dt.Rows[j][k];
							myCommand.Parameters.Add(myParameter);
						}

						// Rows go in one by one without a transaction. A failure on a row leaves
						// the earlier rows in the target and ends the copy with the exception.
						try
						{
							myCommand.ExecuteNonQuery();	
						}
						catch(SqlException e)
						{
							eArgs.MethodName = "InsertDataRowIntoTable For MS SQL";
							eArgs.Msg = e.Message;
							OnErrorMsgNotify(this, eArgs);
							throw e;
						}
					}
					break;

				case DBConnectionType.AccessOleDB:

					myFieldName.Append("INSERT INTO " + myTargetTableName + " (");
					myFieldValue.Append(") VALUES (");

					for(int i = 0; i<dt.Columns.Count; i++)
					{
						myFieldName.Append(dt.Columns[i].ToString() + ",");
						myFieldValue.Append("@" + dt.Columns[i].ToString() + ",");
					}

					myFieldName.Remove(myFieldName.Length - 1,1);
					myFieldValue.Remove(myFieldValue.Length - 1,1);
					myFieldValue.Append(")");
					myFieldName.Append(myFieldValue);

					OleDbConnection myAccessConnection = OleDbAccessConnection;

					//Open connection
					if(myAccessConnection.State == ConnectionState.Closed)
					{
						myAccessConnection.Open();
					}

					//for each row create a data row into the table
					for(int j = 0; j<dt.Rows.Count; j++)
					{
						OleDbCommand myCommand = myAccessConnection.CreateCommand();
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myFieldName.ToString();

						for(int k = 0; k<dt.Columns.Count; k++)
						{							
							// OleDbCommand binds parameters by position, not by name, so they are
							// added in the same column order as the field list.
							OleDbParameter myParameter = new OleDbParameter("@" + dt.Columns[k].ToString(), dt.Columns[k].DataType);
							myParameter.Value = dt.Rows[j][k];
							myParameter.SourceColumn = dt.Columns[k].ToString();
							myCommand.Parameters.Add(myParameter);
						}

						try
						{
							myCommand.ExecuteNonQuery();	
						}
						catch(OleDbException e)
						{
							eArgs.MethodName = "InsertDataRowIntoTable For Access";
							eArgs.Msg = e.Message;
							OnErrorMsgNotify(this, eArgs);
							throw e;
						}
					}
					break;

				case DBConnectionType.OracleClient:

                    myFieldName.Append("INSERT INTO " + myTargetTableName + " (");
					myFieldValue.Append(") VALUES (");

					for(int i = 0; i<dt.Columns.Count; i++)
					{
						myFieldName.Append(dt.Columns[i].ToString() + ",");
						// Oracle bind variables take a colon prefix instead of @, in both the text
						// and the parameter names.
						myFieldValue.Append(":" + dt.Columns[i].ToString() + ",");
					}

					myFieldName.Remove(myFieldName.Length - 1,1);
					myFieldValue.Remove(myFieldValue.Length - 1,1);
					myFieldValue.Append(")");
					myFieldName.Append(myFieldValue);

					OracleConnection myOracleConnection = OracleClientDBConnection;

					//Open connection
					if(myOracleConnection.State == ConnectionState.Closed)
					{
						myOracleConnection.Open();
					}

					//for each row create a data row into the table
					for(int j = 0; j<dt.Rows.Count; j++)
					{
						OracleCommand myCommand = myOracleConnection.CreateCommand();
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myFieldName.ToString();

						for(int k = 0; k<dt.Columns.Count; k++)
						{	
							// The OracleType comes from Utils.GetOracleType for the column's
							// CLR type, and the VarChar check below depends on that result.
							OracleParameter myParameter = new OracleParameter(":" + dt.Columns[k].ToString(), Utils.GetOracleType(dt.Columns[k].DataType));
							//An empty VarChar value is sent as DBNull.
                            if(myParameter.OracleType == System.Data.OracleClient.OracleType.VarChar)
							{
								// Example: "" becomes DBNull, while " " has length 1 and is sent
								// as it is.
								if( dt.Rows[j][k] != null && dt.Rows[j][k].ToString().Length == 0)
								{
									myParameter.Value = System.DBNull.Value;
								}
								else
								{
									myParameter.Value = dt.Rows[j][k];
								}
							}
							else
							{
								myParameter.Value = dt.Rows[j][k];
							}

							myParameter.SourceColumn = dt.Columns[k].ToString();
							myCommand.Parameters.Add(myParameter);
						}

						try
						{
							myCommand.ExecuteNonQuery();
						}
						catch(OracleException e)
						{
							eArgs.MethodName = "InsertDataRowIntoTable For Oracle";
							eArgs.Msg = e.Message;
							OnErrorMsgNotify(this, eArgs);
							throw e;
						}
					}
					break;

				// The OLE DB targets for SQL Server or Oracle, and any kind without a case such as
				// MSSqlDB2, insert nothing.
				case DBConnectionType.MSSqlOleDB:
				case DBConnectionType.OracleOleDB:
					break;
			}
		}

		protected void InsertDataRowIntoTable(DBType SourceDBType, DBType TargetDBType, Table table, DataTable dt, string Prepend)
		{
			StringBuilder myFieldName = new StringBuilder();
			StringBuilder myFieldValue = new StringBuilder();

			//Note:	Get the Target Table Name
			string myTargetTableName = GetTargetTableName(SourceDBType, TargetDBType, table.Name, Prepend);

			// Same statement building as the DBConnectionType overload. The target connection
			// comes from mTargetDBConnectionObj, and ORACLE inserts through its
			// OracleClientDBConnection.
			switch(TargetDBType)
			{
				case DBType.MSSQL:

					myFieldName.Append("INSERT INTO " + myTargetTableName + " (");
					myFieldValue.Append(") VALUES (");

					for(int i = 0; i<dt.Columns.Count; i++)
					{
						myFieldName.Append(dt.Columns[i].ToString() + ",");
						myFieldValue.Append("@" + dt.Columns[i].ToString() + ",");
					}

					myFieldName.Remove(myFieldName.Length - 1,1);
					myFieldValue.Remove(myFieldValue.Length - 1,1);
					myFieldValue.Append(")");
					myFieldName.Append(myFieldValue);

					SqlConnection conMSSQL = mTargetDBConnectionObj.SqlMSSqlConnection;

					//Open connection
					if(conMSSQL.State == ConnectionState.Closed)
					{
						conMSSQL.Open();
					}

					//for each row create a data row into the table
					for(int j = 0; j<dt.Rows.Count; j++)
					{
						SqlCommand myCommand = conMSSQL.CreateCommand();
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myFieldName.ToString();

						for(int k = 0; k<dt.Columns.Count; k++)
						{							
							SqlParameter myParameter = new SqlParameter("@" + dt.Columns[k].ToString(), dt.Columns[k].DataType);
							myParameter.Value = dt.Rows[j][k];
							myCommand.Parameters.Add(myParameter);
						}

						try
						{
							myCommand.ExecuteNonQuery();	
						}
						catch(SqlException e)
						{
							eArgs.MethodName = "InsertDataRowIntoTable For MS SQL";
							eArgs.Msg = e.Message;
							OnErrorMsgNotify(this, eArgs);
							throw e;
						}
					}
					break;

				case DBType.ACCESS:

					myFieldName.Append("INSERT INTO " + myTargetTableName + " (");
					myFieldValue.Append(") VALUES (");

					for(int i = 0; i<dt.Columns.Count; i++)
					{
						myFieldName.Append(dt.Columns[i].ToString() + ",");
						myFieldValue.Append("@" + dt.Columns[i].ToString() + ",");
					}

					myFieldName.Remove(myFieldName.Length - 1,1);
					myFieldValue.Remove(myFieldValue.Length - 1,1);
					myFieldValue.Append(")");
					myFieldName.Append(myFieldValue);

					OleDbConnection myAccessConnection = mTargetDBConnectionObj.OleDbConnection;

					//Open connection
					if(myAccessConnection.State == ConnectionState.Closed)
					{
						myAccessConnection.Open();
					}

					//for each row create a data row into the table
					for(int j = 0; j<dt.Rows.Count; j++)
					{
						OleDbCommand myCommand = myAccessConnection.CreateCommand();
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myFieldName.ToString();

						for(int k = 0; k<dt.Columns.Count; k++)
						{							
							OleDbParameter myParameter = new OleDbParameter("@" + dt.Columns[k].ToString(), dt.Columns[k].DataType);
							myParameter.Value = dt.Rows[j][k];
							myParameter.SourceColumn = dt.Columns[k].ToString();
							myCommand.Parameters.Add(myParameter);
						}

						try
						{
							myCommand.ExecuteNonQuery();	
						}
						catch(OleDbException e)
						{
							eArgs.MethodName = "InsertDataRowIntoTable For Access";
							eArgs.Msg = e.Message;
							OnErrorMsgNotify(this, eArgs);
							throw e;
						}
					}
					break;

				case DBType.ORACLE:

					myFieldName.Append("INSERT INTO " + myTargetTableName + " (");
					myFieldValue.Append(") VALUES (");

					for(int i = 0; i<dt.Columns.Count; i++)
					{
						myFieldName.Append(dt.Columns[i].ToString() + ",");
						myFieldValue.Append(":" + dt.Columns[i].ToString() + ",");
					}

					myFieldName.Remove(myFieldName.Length - 1,1);
					myFieldValue.Remove(myFieldValue.Length - 1,1);
					myFieldValue.Append(")");
					myFieldName.Append(myFieldValue);

					OracleConnection myOracleConnection = mTargetDBConnectionObj.OracleClientDBConnection;

					//Open connection
					if(myOracleConnection.State == ConnectionState.Closed)
					{
						myOracleConnection.Open();
					}

					//for each row create a data row into the table
					for(int j = 0; j<dt.Rows.Count; j++)
					{
						OracleCommand myCommand = myOracleConnection.CreateCommand();
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myFieldName.ToString();

						for(int k = 0; k<dt.Columns.Count; k++)
						{	
							OracleParameter myParameter = new OracleParameter(":" + dt.Columns[k].ToString(), Utils.GetOracleType(dt.Columns[k].DataType));
							//An empty VarChar value is sent as DBNull.
							if(myParameter.OracleType == System.Data.OracleClient.OracleType.VarChar)
							{
								// Same empty-to-DBNull rule as the other overload: "" becomes
								// DBNull, while any non-empty text is passed through.
								if( dt.Rows[j][k] != null && dt.Rows[j][k].ToString().Length == 0)
								{
									myParameter.Value = System.DBNull.Value;
								}
								else
								{
									myParameter.Value = dt.Rows[j][k];
								}
							}
							else
							{
								myParameter.Value = dt.Rows[j][k];
							}

							myParameter.SourceColumn = dt.Columns[k].ToString();
							myCommand.Parameters.Add(myParameter);
						}

						try
						{
							myCommand.ExecuteNonQuery();
						}
						catch(OracleException e)
						{
							eArgs.MethodName = "InsertDataRowIntoTable For Oracle";
							eArgs.Msg = e.Message;
							OnErrorMsgNotify(this, eArgs);
							throw e;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Update tProject Table in The Taget DataBase
		/// </summary>
		protected void UpdateTProjectTable(Table table, DBConnectionType dbtype, TProjectObj TProject)
		{
			// Writes one row into table.Name, used as given with no prepend, holding the ten
			// TProject fields as quoted literals; ID goes in unquoted as a number. Each case
			// closes its connection afterwards.
			StringBuilder myFieldName = new StringBuilder();			
			
			myFieldName.Append("INSERT INTO " + table.Name + " (");
			myFieldName.Append("CreatedBy,DateCreated,DateLastAccessed,DateLastModified,ID,LastOpenedInPath,Locked,Name,Prepend,ProjectGUID) VALUES (");

			OleDbCommand myCommand = null;
			OleDbConnection myConn = null;

			switch(dbtype)
			{
				case DBConnectionType.MSSqlDB:

					myFieldName.Append ("'" + EscapeSql(TProject.CreatedBy) + "','"
									               + EscapeSql(TProject.DateCreated) + "','"
									               + EscapeSql(TProject.DateLastAccessed) + "','"
									               + EscapeSql(TProject.DateLastModified) + "',"
									               + TProject.ID + ",'"
									               + EscapeSql(TProject.LastOpenedInPath) + "','"
									               + EscapeSql(TProject.Locked) + "','"
												   + EscapeSql(TProject.Name) + "','"
												   + EscapeSql(TProject.Prepend) + "','"
									               + EscapeSql(TProject.ProjectGUID) + "')");

					SqlConnection myMSSqlConnection = SqlMSSqlConnection;

					try
					{
						if(myMSSqlConnection.State == ConnectionState.Closed)
						{
							myMSSqlConnection.Open();
						}

						SqlCommand myCommand1 = myMSSqlConnection.CreateCommand();
						myCommand1.CommandType = System.Data.CommandType.Text;
						myCommand1.CommandText = myFieldName.ToString();

						myCommand1.ExecuteNonQuery();
					}
					catch(SqlException e)
					{
						eArgs.MethodName = "UpdateTProjectTable For MSSql";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						myMSSqlConnection.Close();
					}
					break;

				case DBConnectionType.AccessOleDB:
					// Access gets an empty string in the Prepend column instead of
					// TProject.Prepend.
					myFieldName.Append ("'" + EscapeSql(TProject.CreatedBy) + "','"
									               + EscapeSql(TProject.DateCreated) + "','"
									               + EscapeSql(TProject.DateLastAccessed) + "','"
									               + EscapeSql(TProject.DateLastModified) + "',"
									               + TProject.ID + ",'"
									               + EscapeSql(TProject.LastOpenedInPath) + "','"
									               + EscapeSql(TProject.Locked) + "','"
												   + EscapeSql(TProject.Name) + "','"
												   + ""			   + "','"
									               + EscapeSql(TProject.ProjectGUID) + "')");

					myConn = OleDbAccessConnection;

					try
					{
						if(myConn.State == ConnectionState.Closed)
						{
							myConn.Open();
						}

						myCommand = myConn.CreateCommand();
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myFieldName.ToString();
						myCommand.ExecuteNonQuery();
					}
					catch(OleDbException e)
					{
						eArgs.MethodName = "UpdateTProjectTable For Access";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						myConn.Close();
					}
					break;
                
				case DBConnectionType.OracleOleDB:
					myFieldName.Append ("'" + EscapeSql(TProject.CreatedBy) + "','"
									               + EscapeSql(TProject.DateCreated) + "','"
									               + EscapeSql(TProject.DateLastAccessed) + "','"
									               + EscapeSql(TProject.DateLastModified) + "',"
									               + TProject.ID + ",'"
									               + EscapeSql(TProject.LastOpenedInPath) + "','"
									               + EscapeSql(TProject.Locked) + "','"
												   + EscapeSql(TProject.Name) + "','"
												   + EscapeSql(TProject.Prepend) + "','"
									               + EscapeSql(TProject.ProjectGUID) + "')");

					myConn = OleDbOracleConnection;

					try
					{
						if(myConn.State == ConnectionState.Closed)
						{
							myConn.Open();
						}

						myCommand = myConn.CreateCommand();
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myFieldName.ToString();
						myCommand.ExecuteNonQuery();
					}
					catch(OleDbException e)
					{
						eArgs.MethodName = "UpdateTProjectTable For Oracle OLEDB";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						myConn.Close();
					}
					break;

				case DBConnectionType.OracleClient:
                    // Oracle receives the three date strings through TO_DATE with a 12-hour,
                    // month-first pattern, so they must be stored in exactly that shape or the
                    // INSERT fails.
                    myFieldName.Append ("'" + EscapeSql(TProject.CreatedBy) + "'," 
													+ "TO_DATE('" + EscapeSql(TProject.DateCreated) + "','MM/DD/YYYY HH:MI:SS PM'),"			
													+ "TO_DATE('" + EscapeSql(TProject.DateLastAccessed) + "','MM/DD/YYYY HH:MI:SS PM'),"			
													+ "TO_DATE('" + EscapeSql(TProject.DateLastModified) + "','MM/DD/YYYY HH:MI:SS PM'),"			
									                + TProject.ID + ",'"
									                + EscapeSql(TProject.LastOpenedInPath) + "','"
									                + EscapeSql(TProject.Locked) + "','"
												    + EscapeSql(TProject.Name) + "','"
												    + EscapeSql(TProject.Prepend) + "','"									                
													+ EscapeSql(TProject.ProjectGUID) + "')");
					OracleConnection myOracleConnection = OracleClientDBConnection;

					try
					{
						if(myOracleConnection.State == ConnectionState.Closed)
						{
							myOracleConnection.Open();
						}

						OracleCommand myCommand1 = myOracleConnection.CreateCommand();
						myCommand1.CommandType = System.Data.CommandType.Text;
						myCommand1.CommandText = myFieldName.ToString();
						myCommand1.ExecuteNonQuery();
					}
					catch(OracleException e)
					{
						eArgs.MethodName = "UpdateTProjectTable For Oracle Client";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						myOracleConnection.Close();
					}
					break;

				// The OLE DB SQL Server target writes nothing, as do kinds without a case such as
				// MSSqlDB2.
				case DBConnectionType.MSSqlOleDB:
					break;

			}

		}

		protected void UpdateTProjectTable(Table table, DBType TargetDBType, TProjectObj TProject)
		{
			// Same row as the DBConnectionType overload, taken from mTargetDBConnectionObj: MSSQL
			// through its SqlMSSqlConnection, ACCESS through its OleDbConnection, and ORACLE
			// through its OracleClientDBConnection with the same TO_DATE pattern.
			StringBuilder myFieldName = new StringBuilder();			
			
			myFieldName.Append("INSERT INTO " + table.Name + " (");
			myFieldName.Append("CreatedBy,DateCreated,DateLastAccessed,DateLastModified,ID,LastOpenedInPath,Locked,Name,Prepend,ProjectGUID) VALUES (");

			OleDbCommand myCommand = null;
			OleDbConnection myConn = null;

			switch(TargetDBType)
			{
				case DBType.MSSQL:

					myFieldName.Append ("'" + EscapeSql(TProject.CreatedBy) + "','"
									               + EscapeSql(TProject.DateCreated) + "','"
									               + EscapeSql(TProject.DateLastAccessed) + "','"
									               + EscapeSql(TProject.DateLastModified) + "',"
									               + TProject.ID + ",'"
									               + EscapeSql(TProject.LastOpenedInPath) + "','"
									               + EscapeSql(TProject.Locked) + "','"
												   + EscapeSql(TProject.Name) + "','"
												   + EscapeSql(TProject.Prepend) + "','"
									               + EscapeSql(TProject.ProjectGUID) + "')");

					SqlConnection myMSSqlConnection = mTargetDBConnectionObj.SqlMSSqlConnection;

					try
					{
						if(myMSSqlConnection.State == ConnectionState.Closed)
						{
							myMSSqlConnection.Open();
						}

						SqlCommand myCommand1 = myMSSqlConnection.CreateCommand();
						myCommand1.CommandType = System.Data.CommandType.Text;
						myCommand1.CommandText = myFieldName.ToString();

						myCommand1.ExecuteNonQuery();
					}
					catch(SqlException e)
					{
						eArgs.MethodName = "UpdateTProjectTable For MSSql";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						myMSSqlConnection.Close();
					}
					break;
                
				case DBType.ACCESS:
					myFieldName.Append ("'" + EscapeSql(TProject.CreatedBy) + "','"
						+ EscapeSql(TProject.DateCreated) + "','"
						+ EscapeSql(TProject.DateLastAccessed) + "','"
						+ EscapeSql(TProject.DateLastModified) + "',"
						+ TProject.ID + ",'"
						+ EscapeSql(TProject.LastOpenedInPath) + "','"
						+ EscapeSql(TProject.Locked) + "','"
						+ EscapeSql(TProject.Name) + "','"
						+ ""			   + "','"
						+ EscapeSql(TProject.ProjectGUID) + "')");

					myConn = mTargetDBConnectionObj.OleDbConnection;

					try
					{
						if(myConn.State == ConnectionState.Closed)
						{
							myConn.Open();
						}

						myCommand = myConn.CreateCommand();
						myCommand.CommandType = System.Data.CommandType.Text;
						myCommand.CommandText = myFieldName.ToString();
						myCommand.ExecuteNonQuery();
					}
					catch(OleDbException e)
					{
						eArgs.MethodName = "UpdateTProjectTable For Access";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						myConn.Close();
					}
					break;
                    
				case DBType.ORACLE:
					myFieldName.Append ("'" + EscapeSql(TProject.CreatedBy) + "'," 
						+ "TO_DATE('" + EscapeSql(TProject.DateCreated) + "','MM/DD/YYYY HH:MI:SS PM'),"			
						+ "TO_DATE('" + EscapeSql(TProject.DateLastAccessed) + "','MM/DD/YYYY HH:MI:SS PM'),"			
						+ "TO_DATE('" + EscapeSql(TProject.DateLastModified) + "','MM/DD/YYYY HH:MI:SS PM'),"			
						+ TProject.ID + ",'"
						+ EscapeSql(TProject.LastOpenedInPath) + "','"
						+ EscapeSql(TProject.Locked) + "','"
						+ EscapeSql(TProject.Name) + "','"
						+ EscapeSql(TProject.Prepend) + "','"									                
						+ EscapeSql(TProject.ProjectGUID) + "')");
					OracleConnection myOracleConnection = mTargetDBConnectionObj.OracleClientDBConnection;

					try
					{
						if(myOracleConnection.State == ConnectionState.Closed)
						{
							myOracleConnection.Open();
						}

						OracleCommand myCommand1 = myOracleConnection.CreateCommand();
						myCommand1.CommandType = System.Data.CommandType.Text;
						myCommand1.CommandText = myFieldName.ToString();
						myCommand1.ExecuteNonQuery();
					}
					catch(OracleException e)
					{
						eArgs.MethodName = "UpdateTProjectTable For Oracle Client";
						eArgs.Msg = e.Message;
						OnErrorMsgNotify(this, eArgs);
						throw e;
					}
					finally
					{
						myOracleConnection.Close();
					}
					break;
			}

		}

		/// <summary>
		/// Works out which table rows go into. From Access the prepend is simply added, so Pumps
		/// with T000003_ gives T000003_Pumps. Into Access the result is
		/// Utils.GetTableNameNoPrepend(TableName, Prepend), and between two other databases Prepend
		/// is put in front of that result. The source test comes first, so Access to Access adds
		/// the prepend.
		/// </summary>
		private string GetTargetTableName(DBConnectionType From, DBConnectionType To, string TableName, string Prepend)
		{
			string myTargetTableName = "";
			if(From == DBConnectionType.AccessOleDB)
			{
				myTargetTableName = Prepend + TableName; 
			}
			else if(To == DBConnectionType.AccessOleDB)
			{
				myTargetTableName = Utils.GetTableNameNoPrepend(TableName, Prepend);
			}
			else
			{
				myTargetTableName = Prepend + Utils.GetTableNameNoPrepend(TableName, Prepend);
			}

			return myTargetTableName;			
		}

		/// <summary>
		/// Same rules as the DBConnectionType overload, keyed on DBType.
		/// </summary>
		private string GetTargetTableName(DBType SourceDBType, DBType TargetDBType, string TableName, string Prepend)
		{
			string myTargetTableName = "";
			if(SourceDBType == DBType.ACCESS)
			{
				myTargetTableName = Prepend + TableName; 
			}
			else if(TargetDBType == DBType.ACCESS)
			{
				myTargetTableName = Utils.GetTableNameNoPrepend(TableName, Prepend);
			}
			else
			{
				myTargetTableName = Prepend + Utils.GetTableNameNoPrepend(TableName, Prepend);
			}

			return myTargetTableName;			
		}

		/// <summary>
		/// Closes only this class's nine connection properties, each only when it exists and is
		/// Open. Connections held in mSourceDBConnectionObj and mTargetDBConnectionObj are not
		/// touched.
		/// </summary>
		protected void CloseAll()
		{
			if(OleDbAccessConnection != null && OleDbAccessConnection.State == ConnectionState.Open)
			{
				OleDbAccessConnection.Close();
			}

			if(OleDbMSSqlConnection != null && OleDbMSSqlConnection.State == ConnectionState.Open)
			{
				OleDbMSSqlConnection.Close();
			}

			if(OleDbMSSqlConnection2 != null && OleDbMSSqlConnection2.State == ConnectionState.Open)
			{
				OleDbMSSqlConnection2.Close();
			}

			if(OleDbOracleConnection != null && OleDbOracleConnection.State == ConnectionState.Open)
			{
				OleDbOracleConnection.Close();
			}

			if(OleDbOracleConnection2 != null && OleDbOracleConnection2.State == ConnectionState.Open)
			{
				OleDbOracleConnection2.Close();
			}

			if(SqlMSSqlConnection != null && SqlMSSqlConnection.State == ConnectionState.Open)
			{
				SqlMSSqlConnection.Close();
			}

			if(SqlMSSqlConnection2 != null && SqlMSSqlConnection2.State == ConnectionState.Open)
			{
				SqlMSSqlConnection2.Close();
			}

			if(OracleClientDBConnection != null && OracleClientDBConnection.State == ConnectionState.Open)
			{
				OracleClientDBConnection.Close();
			}

			if(OracleClientDBConnection2 != null && OracleClientDBConnection2.State == ConnectionState.Open)
			{
				OracleClientDBConnection2.Close();
			}
		}
		#endregion from EnggDC DataBase Common Class


		#region Delegate Definition
		/// <summary>
		/// Raised by the three Parse methods with the shared pArgs.
		/// </summary>
		public event ProgressNotifyHandler ProgessNotify;

		/// <summary>
		/// The sender argument is not passed on; handlers always receive this as sender.
		/// </summary>
		protected virtual void OnProgessNotify(object sender, ProgressArgs p)
		{
			if(ProgessNotify!=null)
			{
				ProgessNotify(this,p);
			}
		}

		public event FinishNotifyHandler FinishNotify;

		/// <summary>
		/// Passes s unchanged to FinishNotify handlers, with this as sender.
		/// </summary>
		protected virtual void OnFinisheNotify(object sender, string s)
		{
			if(FinishNotify!=null)
			{
				FinishNotify(this, s);
			}
		}

		public event ErrorMsgNotifyHandler ErrorMsgNotify;

		protected virtual void OnErrorMsgNotify(object sender, ErrorMsgArgs e)
		{
			// With no handler attached, the event is skipped, but callers still rethrow, so
			// subscribing only adds reporting.
			if(ErrorMsgNotify!=null)
			{
				ErrorMsgNotify(this, e);
			}
		}
		#endregion
	}
}
