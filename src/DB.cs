/*
 * Copies project tables between Access, SQL Server and Oracle databases. It opens
 * provider-specific connections, reads OLE DB schema rows into Table, Column, Index and PrimaryKey
 * objects, reads rows into DataTables, writes them to the target one parameterized INSERT per row,
 * and keeps the T_PROJECT row that records each copied project's table prefix. Source and target
 * connections sit in two DBConnectionObj fields, and most methods pick one of them by DBOrigin and
 * a provider by DBType. In this class mPrepend and mPrepend_ are assigned only by GetTProject, so
 * prefix-based naming and cleanup that read them depend on it having run first. Failures are
 * reported through ErrorMsgNotify using the shared eArgs and are mostly rethrown; the cleanup
 * methods undo a partial copy by dropping prefixed tables, removing the T_PROJECT entry or
 * deleting the Access file.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Data.OleDb;
using System.Text;
using ADOX;

namespace CyraVan.DBCopy
{
	public abstract class DB
	{	
		/// <summary>
		/// Source-side connections, read through SqlMSSqlConnection, OleDbConnection and
		/// OracleClientDBConnection; every method given DBOrigin.Source takes its connection from
		/// here, and CloseAll closes whichever of them are open.
		/// </summary>
		protected DBConnectionObj mSourceDBConnectionObj = new DBConnectionObj();
		/// <summary>
		/// Target-side connections; the row inserts and T_PROJECT writes use only this object,
		/// whatever DBOrigin the rest of the copy uses.
		/// </summary>
		protected DBConnectionObj mTargetDBConnectionObj = new DBConnectionObj();
		/// <summary>
		/// Source settings: Type decides whether SetSchemaTableWithPrepend filters by schema, and
		/// User is the schema passed for Oracle lookups in the worker overload of ParseOracleDB.
		/// </summary>
		protected Project_Copy mSourceProjectCopy;
		/// <summary>
		/// Target settings: Path and Project form the .mdb file name, Type selects the
		/// CleanTargetDB branch, and GetTProject writes the new prefix back into its Prepend.
		/// </summary>
		protected Project_Copy mTargetProjectCopy;
		/// <summary>
		/// List of table names, one TABLE_NAME column per row, set by the SetSchemaTable methods;
		/// TotalTable is kept equal to its row count there.
		/// </summary>
		protected DataTable mTable;
		protected int mTotalTable = 0;
		/// <summary>
		/// One progress object shared by every ParseXxxDB call; Title, TableName and Count are
		/// overwritten before each notification, so a handler that keeps the reference sees later
		/// values change.
		/// </summary>
		protected ProgressArgs pArgs = new ProgressArgs();
		/// <summary>
		/// One error object shared by every failure path; MethodName and Msg are overwritten before
		/// each ErrorMsgNotify, so only the latest error is held.
		/// </summary>
		protected ErrorMsgArgs eArgs = new ErrorMsgArgs("DB");
		protected ArrayList mTableList;		
		/// <summary>
		/// Names that CleanTargetDBTablesByDBType drops on the target; it starts empty, so cleanup
		/// drops no data tables until names are added.
		/// </summary>
		protected ArrayList mTableListTarget = new ArrayList();
		/// <summary>
		/// New project prefix such as "T000042"; mPrepend_ is the same with a trailing underscore,
		/// "T000042_", which is what target table names begin with.
		/// </summary>
		protected string mPrepend;
		protected string mPrepend_;
		/// <summary>
		/// Project record whose ID UpdateProjectIDInTargetTableList writes into every PROJECTID
		/// column; it must be set before that method runs.
		/// </summary>
		protected TProjectObj mTProject;
		public int TotalTable
		{
			get { return mTotalTable; }
			set { mTotalTable = value; }
		}
		public DataTable Table
		{
			get { return mTable; }
			set{ mTable = value;}
		}
		public TProjectObj TProject
		{
			get {return mTProject;}
		}
		public string Prepend
		{
			get { return mPrepend;}
		}
		public string Prepend_
		{
			get {return mPrepend_;}
		}
		public  ArrayList TableList
		{
			get { return mTableList; }
		}

		/// <summary>
		/// Doubles each single quote so a value can sit inside a '...' SQL literal, e.g. it's
		/// becomes it''s; null stays null, and concatenating it into SQL yields empty text between
		/// the quotes.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Creates an empty Jet database at myPath\DBName, with the numeric value of the
		/// AccessDBType enum passed as the Jet engine type.
		/// </summary>
		protected void CreateMSAccessDB(string myPath,string DBName, AccessDBType type)
		{
			
			ADOX.Catalog cat = new ADOX.Catalog();
			try
			{
				// For myPath "C:\data" and DBName "Demo.mdb" the data source becomes
				// C:\data\Demo.mdb; the path is joined with a single backslash, so myPath should
				// not end with one.
				string ACKDBConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+myPath+"\\"+DBName+";Jet OLEDB:Engine Type="+(int)type;

				cat.Create(ACKDBConnectionString);
			}
			catch (Exception ex)
			{
				eArgs.MethodName = "CreateMSAccessDB";
				eArgs.Msg = ex.Message;
				OnErrorMsgNotify(this,eArgs);
				// The error is reported to listeners first and then rethrown, so callers still see
				// the failure.
				throw ex;
			}
			finally
			{				
				// Both COM references are released here so the catalog's connection to the new
				// file does not stay open until the runtime collects the wrappers.
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject(cat.ActiveConnection);
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject(cat);
			}

		}

		/// <summary>
		/// Creates the target .mdb named from the Project_Copy, using the same Path\Project70.mdb
		/// rule that GetOleDbAccessConnection and CleanInitAccessDB use; the three must stay in
		/// step.
		/// </summary>
		protected void CreateMSAccessDB(Project_Copy ProjectCopy)
		{
			
			ADOX.Catalog cat = new ADOX.Catalog();
			
			try
			{
				// For Path "C:\data" and Project "Demo" the file is C:\data\Demo70.mdb; AccessType
				// is concatenated as text into the engine type setting.
				string ACKDBConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+ProjectCopy.Path+"\\"+ProjectCopy.Project+"70.mdb;Jet OLEDB:Engine Type="+ProjectCopy.AccessType;
				cat.Create(ACKDBConnectionString);
			}
			catch (Exception ex)
			{
				eArgs.MethodName = "CreateMSAccessDB";
				eArgs.Msg = ex.Message;
				OnErrorMsgNotify(this,eArgs);
				throw ex;
			}
			finally
			{				
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject(cat.ActiveConnection);
				System.Runtime.InteropServices.Marshal.FinalReleaseComObject(cat);
			}

		}

		/// <summary>
		/// Opens conn; on a DbException it reports the error and sets the caller's variable to null
		/// instead of throwing, which is why the parameter is passed by ref.
		/// </summary>
		private void OpenDBConnection(ref DbConnection conn, string methodName)
		{
			try
			{				
				conn.Open();
			}
			catch(DbException ex)
			{
				eArgs.MethodName = methodName;
				eArgs.Msg = ex.Message;
				OnErrorMsgNotify(this,eArgs);
				// Nulling the reference is how the GetXxxConnection methods below signal failure:
				// they cast and return null, and callers must check for it.
				conn = null;
			}
		}

		/// <summary>
		/// Returns an open SQLOLEDB connection to the Server and DB with SQL login credentials, or
		/// null if opening failed (the error has already been sent to ErrorMsgNotify).
		/// </summary>
		public OleDbConnection GetOleDbMSSqlConnection(Project_Copy ProjectCopy)
		{
			
			string ACKDBConnectionString;
			ACKDBConnectionString ="Provider=SQLOLEDB"+";Data Source="+ProjectCopy.Server+";Initial Catalog="+ProjectCopy.DB
				+";User ID="+ProjectCopy.User+";Password="+ProjectCopy.Password;
			DbConnection ACKDBConnection= new OleDbConnection(ACKDBConnectionString);
			OpenDBConnection(ref ACKDBConnection,"GetOleDbMSSqlConnection");
			return (OleDbConnection)ACKDBConnection;
		}

		/// <summary>
		/// Returns an open Jet connection to Path\Project70.mdb, or null on failure; the file must
		/// already exist, for example from CreateMSAccessDB.
		/// </summary>
		public OleDbConnection GetOleDbAccessConnection(Project_Copy ProjectCopy)
		{

			string mdbName = ProjectCopy.Path+"\\"+ProjectCopy.Project+"70.mdb";
			string ACKDBConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0" 
				+ ";data source=" + mdbName+";Jet OLEDB:Engine Type="+ProjectCopy.AccessType;
			DbConnection ACKDBConnection = new OleDbConnection(ACKDBConnectionString);
			OpenDBConnection(ref ACKDBConnection,"GetOleDbAccessConnection");
			return (OleDbConnection)ACKDBConnection;
		}

		/// <summary>
		/// Returns an open SqlClient connection with the same server, database and login as the OLE
		/// DB variant, or null on failure.
		/// </summary>
		public SqlConnection GetSqlMSSqlConnection(Project_Copy ProjectCopy)
		{
			string ACKDBConnectionString;
			ACKDBConnectionString ="data source="+ProjectCopy.Server+";initial catalog="+ProjectCopy.DB
				+";user id="+ProjectCopy.User+";password="+ProjectCopy.Password;
			DbConnection ACKDBConnection=new SqlConnection(ACKDBConnectionString);
			OpenDBConnection(ref ACKDBConnection,"GetSqlMSSqlConnection");
			return (SqlConnection)ACKDBConnection;
		}

		/// <summary>
		/// Returns an open MSDAORA OLE DB connection to the Oracle data source named by Server, or
		/// null on failure; no catalog is given because Oracle scopes by user.
		/// </summary>
		public OleDbConnection GetOleDbOracleConnection(Project_Copy ProjectCopy)
		{

			string ACKDBConnectionString;
			ACKDBConnectionString ="Provider=MSDAORA.1"+";Data Source="+ProjectCopy.Server
				+";User ID="+ProjectCopy.User+";Password="+ProjectCopy.Password;
			DbConnection ACKDBConnection=new OleDbConnection(ACKDBConnectionString);
			OpenDBConnection(ref ACKDBConnection,"GetOleDbOracleConnection");
			return (OleDbConnection)ACKDBConnection;
		}		

		/// <summary>
		/// Returns an open System.Data.OracleClient connection for Server and the user's
		/// credentials, or null on failure.
		/// </summary>
		public OracleConnection GetOracleClientDBConnection(Project_Copy ProjectCopy)
		{
			string ACKDBConnectionString;
			ACKDBConnectionString ="Data Source="+ProjectCopy.Server+";User ID="+ProjectCopy.User
				+";Password="+ProjectCopy.Password;
			DbConnection ACKDBConnection=new OracleConnection(ACKDBConnectionString);
			OpenDBConnection(ref ACKDBConnection,"GetOracleClientDBConnection");
			return (OracleConnection)ACKDBConnection;
		}

		/// <summary>
		/// Loads every user table of an Access database into Table and returns true when there is
		/// at least one; GetTableNames closes the connection afterwards.
		/// </summary>
		protected bool SetSchemaTableFromAccess(OleDbConnection DBConnection)
		{		
					
			DataTable t = GetTableNames(DBConnection);
			this.Table = t;
			TotalTable = Table.Rows.Count;			
			return (TotalTable>0);			
		}

		/// <summary>
		/// Keeps only the tables whose names begin with prepend, adds T_PROJECT, and stores the
		/// result in Table; returns false and leaves Table unchanged when the schema is empty or
		/// nothing matches.
		/// </summary>
		protected bool SetSchemaTableWithPrepend(OleDbConnection MyOleDbConnection, string prepend)
		{
			bool tableFlag = false;
			// SQL Server is searched across all schemas (null restriction); any other source type
			// is restricted to the schema named after the source user.
			string tableSchema = mSourceProjectCopy.Type.Trim().ToUpper() == "SQLSERVER" ? null : mSourceProjectCopy.User;
			DataTable Table = GetTableNames(MyOleDbConnection,tableSchema);
			if(Table != null && Table.Rows.Count > 0)
			{
				// In DataTable.Select, LIKE treats % and * as wildcards but not _, so a prepend of
				// "T000042_" matches names that literally start with T000042_.
				string filter = "TABLE_NAME like '"+ prepend +"%'";
				DataRow[] rows = Table.Select(filter);
				if(rows != null && rows.Length > 0)
				{
					// A new one-column table is built so the result holds only TABLE_NAME, the one
					// column ParseXxxDB reads from each row.
					DataTable t = new DataTable();
					DataColumn dc = new DataColumn();
					dc.DataType=System.Type.GetType("System.String");
					dc.ColumnName="TABLE_NAME";
					t.Columns.Add( dc );
					foreach (DataRow r in rows)
					{
						DataRow row;
						row = t.NewRow();
						row["TABLE_NAME"] = r["TABLE_NAME"].ToString();
						t.Rows.Add(row);
					}
					//We add T_Project Table also
					DataRow row2;
					// T_PROJECT is added even though it does not match the prefix, and TotalTable
					// counts it: three matching tables give TotalTable 4.
					row2 = t.NewRow();
					row2["TABLE_NAME"] = "T_PROJECT";
					t.Rows.Add(row2);

					this.Table = t;
					TotalTable = this.Table.Rows.Count;			
					tableFlag = (TotalTable>0);   
				}
			}

			return tableFlag;
		}

		/// <summary>
		/// Lists every table of type TABLE in all catalogs and schemas via the OLE DB Tables schema
		/// rowset, whose restrictions are catalog, schema, table name and type.
		/// </summary>
		public DataTable GetTableNames(OleDbConnection Conn)
		{					
			// The connection is opened only if closed but is closed in the finally block either
			// way, so a caller that passed an open connection gets it back closed.
			if(Conn.State == ConnectionState.Closed) {
				Conn.Open();
			}
			object[] restrictArray = { null, null, null, "TABLE" };
			DataTable dtSchema = null;
			try
			{
				dtSchema = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, restrictArray);
			}
			catch (OleDbException ex)
			{
				eArgs.MethodName = "GetTableNames";
				eArgs.Msg = ex.Message;
				OnErrorMsgNotify(this,eArgs);
				throw ex;
			}
			finally
			{ 
				Conn.Close();
			}

			return dtSchema;
		}
		
		/// <summary>
		/// Returns one row per column of Table from the OLE DB Columns schema rowset, in any
		/// schema; ParseXxxDB reads COLUMN_NAME, DATA_TYPE, COLUMN_FLAGS, lengths, nullability,
		/// defaults and ORDINAL_POSITION from it.
		/// </summary>
		public DataTable GetTableColumns(OleDbConnection Conn, string Table)
		{
			if(Conn.State == ConnectionState.Closed) {
				Conn.Open();
			}
			// The Columns restrictions are catalog, schema, table name and column name; only the
			// table name is fixed here.
			object[] restrictArray = { null, null, Table, null };
			DataTable dtSchema = null;
			try
			{
				dtSchema = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns,restrictArray);
			}
			catch (System.Exception ex)
			{
				eArgs.MethodName = "GetTableColumns";
				eArgs.Msg = ex.Message;
				OnErrorMsgNotify(this,eArgs);
				throw ex;
			}
			finally
			{ 
				Conn.Close();
			}
			
			return dtSchema;
		}
		
		/// <summary>
		/// Returns the OLE DB Indexes schema rows for Table, one row per column of each index, so a
		/// two-column index yields two rows with the same INDEX_NAME.
		/// </summary>
		public DataTable GetTableIndexes(OleDbConnection Conn, string Table)
		{
			if(Conn.State == ConnectionState.Closed) {
				Conn.Open();
			}
			// The Indexes rowset takes five restrictions (catalog, schema, index name, type, table
			// name), which is why Table is the fifth element.
			object[] restrictArray = { null, null, null, null, Table};
			DataTable dtSchema = null;
			try
			{
				dtSchema = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Indexes,restrictArray);
			}
			catch (OleDbException ex)
			{
				eArgs.MethodName = "GetTableIndexes";
				eArgs.Msg = ex.Message;
				OnErrorMsgNotify(this,eArgs);
				throw ex;
			}
			finally
			{ 
				Conn.Close();
			}
			
			return dtSchema;
		}

		/// <summary>
		/// Same as GetTableNames(Conn) but restricted to TableSchema; a null schema places no limit
		/// on schema.
		/// </summary>
		public DataTable GetTableNames(OleDbConnection Conn, string TableSchema)
		{					
			if(Conn.State == ConnectionState.Closed) {
				Conn.Open();
			}
			object[] restrictArray = { null, TableSchema, null, "TABLE" };
			DataTable dtSchema = null;
			try
			{
				dtSchema = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, restrictArray);
			}
			catch (OleDbException ex)
			{
				eArgs.MethodName = "GetTableNames";
				eArgs.Msg = ex.Message;
				OnErrorMsgNotify(this,eArgs);
				throw ex;
			}
			finally
			{ 
				Conn.Close();
			}
			
			return dtSchema;
		}
		
		/// <summary>
		/// Column lookup limited to TableSchema, needed where the same table name can exist under
		/// several Oracle users.
		/// </summary>
		public DataTable GetTableColumns(OleDbConnection Conn, string Table, string TableSchema)
		{
			if(Conn.State == ConnectionState.Closed) {
				Conn.Open();
			}
			object[] restrictArray = { null, TableSchema, Table, null };
			DataTable dtSchema = null;
			try
			{
				dtSchema = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns,restrictArray);
			}
			catch (System.Exception ex)
			{
				eArgs.MethodName = "GetTableColumns";
				eArgs.Msg = ex.Message;
				OnErrorMsgNotify(this,eArgs);
				throw ex;
			}
			finally
			{ 
				Conn.Close();
			}
			
			return dtSchema;
		}
		
		/// <summary>
		/// Index lookup limited to TableSchema, with the table name again in the fifth restriction
		/// slot.
		/// </summary>
		public DataTable GetTableIndexes(OleDbConnection Conn, string Table, string TableSchema)
		{
			if(Conn.State == ConnectionState.Closed) {
				Conn.Open();
			}
			object[] restrictArray = { null, TableSchema, null, null, Table};
			DataTable dtSchema = null;
			try
			{
				dtSchema = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Indexes,restrictArray);
			}
			catch (OleDbException ex)
			{
				eArgs.MethodName = "GetTableIndexes";
				eArgs.Msg = ex.Message;
				OnErrorMsgNotify(this,eArgs);
				throw ex;
			}
			finally
			{ 
				Conn.Close();
			}
			
			return dtSchema;
		}

		/// <summary>
		/// Returns the provider's Provider_Types rowset, the data types the connected provider
		/// supports; no restrictions are applied.
		/// </summary>
		public DataTable GetDBDataTypes(OleDbConnection Conn)
		{
			if(Conn.State == ConnectionState.Closed) {
				Conn.Open();
			}
			DataTable dt = null;
			try
			{
				dt = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Provider_Types,null);
			}
			catch(OleDbException ex)
			{
				eArgs.MethodName = "GetDBDataTypes";
				eArgs.Msg = ex.Message;
				OnErrorMsgNotify(this,eArgs);
				throw ex;
			}
			finally
			{
				Conn.Close();
			}
			return dt;
		}

		/// <summary>
		/// Builds the T_PROJECT record for the copy: the next prefix and ID come from the target's
		/// existing T_PROJECT rows, the creation and lock fields come from the source's project
		/// row, and the name, GUID and path come from mTargetProjectCopy. It also stores the prefix
		/// in mPrepend, mPrepend_ and mTargetProjectCopy.Prepend.
		/// </summary>
		protected TProjectObj GetTProject(DBType SourceType, DBType TargetType, string tableName, 
			string SourcePrepend)
		{
			TProjectObj tproject = new TProjectObj();							
			DataTable ProjectTable = null;

			if(IsTableExisted(DBOrigin.Target, TargetType, tableName))
			{									
				// Rows are sorted by PREPEND so the last row holds the highest prefix, which is
				// then advanced.
				string sql = "SELECT * FROM "+tableName+" ORDER BY PREPEND";
				ProjectTable = GetDataTableFromSQL(DBOrigin.Target, TargetType ,sql);				
				if(ProjectTable.Rows.Count > 0)
				{
					string prepend = ProjectTable.Rows[ProjectTable.Rows.Count-1]["Prepend"].ToString();
					// Only a 7-character prepend of a T followed by six digits is advanced. For
					// example, T000041 gives the digits 000041, so number = 42 and the new prepend is
					// "T" plus GetPrependString(42), with "_" appended for Prepend_. Any other
					// length leaves the object's default prepend.
					if(prepend != null && prepend.Length == 7) 
					{
						string digits = prepend.Substring(1,6);
						int number = Convert.ToInt32(digits) + 1;
						tproject.Prepend = "T" + Utils.GetPrependString(number);
						tproject.Prepend_ = tproject.Prepend + "_";
					}
					// The new ID is the last row's ID plus one, where last means highest PREPEND
					// rather than highest ID: a last row with ID 7 gives 8.
					tproject.ID = Convert.ToInt32(ProjectTable.Rows[ProjectTable.Rows.Count-1]["ID"])+1;
				}
			}
			else
			{
				// With no T_PROJECT table on the target this is the first project there, so it
				// gets the base prefix T000000 and ID 1; the cleanup methods treat this prefix as
				// meaning the whole T_PROJECT table can be dropped.
				tproject.Prepend = "T000000";
				tproject.Prepend_ = "T000000_";
				tproject.ID = 1;
			}
			
			// An Access source holds a single project's table, so it is read whole; server sources
			// may hold many projects and are filtered to the row whose Prepend equals
			// SourcePrepend.
			if(SourceType == DBType.ACCESS)
			{
				ProjectTable = GetDataTable(DBOrigin.Source, SourceType, tableName);
			}
			else
			{				
				string sql = "Select * from "+tableName+" where Prepend = '"+EscapeSql(SourcePrepend)+"'";
				ProjectTable = GetDataTableFromSQL(DBOrigin.Source, SourceType, sql);
			}

			// Only the first row is used; with no matching row these fields keep whatever
			// TProjectObj starts with.
			if(ProjectTable.Rows.Count > 0)
			{
				tproject.CreatedBy = ProjectTable.Rows[0]["CreatedBy"].ToString();
				tproject.DateCreated = ProjectTable.Rows[0]["DateCreated"].ToString();
				tproject.DateLastAccessed = ProjectTable.Rows[0]["DateLastAccessed"].ToString();
				tproject.DateLastModified = ProjectTable.Rows[0]["DateLastModified"].ToString();
				tproject.Locked = ProjectTable.Rows[0]["Locked"].ToString();
			}
			// The GUID is upper-cased so it is stored in one consistent case whatever form the
			// settings hold.
			tproject.ProjectGUID = mTargetProjectCopy.ProjectGuid.ToUpper();
			tproject.LastOpenedInPath = mTargetProjectCopy.Path;
			tproject.Name = mTargetProjectCopy.Project;			
			mPrepend = tproject.Prepend;
			mPrepend_ = tproject.Prepend_;
			mTargetProjectCopy.Prepend = tproject.Prepend;
			return tproject;
		}

		/// <summary>
		/// Reports whether a table exists for MSSQL (via sysobjects and object_id) or ORACLE (via
		/// USER_TABLES); the connection is closed afterwards in both cases.
		/// </summary>
		public bool IsTableExisted(DBOrigin myDBOrigin, DBType dbType, string table)
		{			
			string sql;
			DataSet ds = new DataSet();
			
			switch(dbType)
			{
				case DBType.MSSQL:
					// The name is wrapped in square brackets inside object_id, so a name holding
					// characters that are special to SQL Server is still looked up as one
					// identifier.
					sql = "SELECT * from dbo.sysobjects where id = object_id('["+EscapeSql(table)+"]')";
					SqlConnection sqlConn = (myDBOrigin == DBOrigin.Source)?mSourceDBConnectionObj.SqlMSSqlConnection:mTargetDBConnectionObj.SqlMSSqlConnection;
					try 
					{
						if(sqlConn.State == ConnectionState.Closed) {
							sqlConn.Open();
						}
						SqlDataAdapter da = new SqlDataAdapter(sql, sqlConn);						
						da.Fill(ds);
					} 
					catch(SqlException ex) 
					{
						eArgs.MethodName = "IsTableExisted";
						eArgs.Msg = ex.Message;
						OnErrorMsgNotify(this,eArgs);
						throw ex;
					}
					finally
					{
						sqlConn.Close();
					}
					break;
				case DBType.ORACLE:
					// USER_TABLES lists only tables owned by the connected user, and the name is
					// upper-cased to match how Oracle stores unquoted names.
					sql = "SELECT * from USER_TABLES WHERE TABLE_NAME ='"+EscapeSql(table.ToUpper())+"'";
					OleDbConnection oleDBConn = (myDBOrigin == DBOrigin.Source)?mSourceDBConnectionObj.OleDbConnection:mTargetDBConnectionObj.OleDbConnection;
					try 
					{
						if(oleDBConn.State == ConnectionState.Closed) {
							oleDBConn.Open();
						}
						OleDbDataAdapter da = new OleDbDataAdapter(sql, oleDBConn);						
						da.Fill(ds);
					} 
					catch(OleDbException ex) 
					{
						eArgs.MethodName = "IsTableExisted";
						eArgs.Msg = ex.Message;
						OnErrorMsgNotify(this,eArgs);
						throw ex;
					}
					finally
					{
						oleDBConn.Close();
					}
					break;
			}
			// Any returned row means the table exists.
			return (ds.Tables[0].Rows.Count > 0);
		}

		/// <summary>
		/// Returns true when the table has at least one row; it selects the ID column, so the table
		/// must have one, and it fetches every ID just to count them.
		/// </summary>
		public bool IsTableNotEmpty(DBOrigin myDBOrigin, DBType dbType, string table)
		{			
			string sql = "SELECT ID from "+table;
			DataSet ds = new DataSet();
			
			switch(dbType)
			{
				case DBType.MSSQL:
					SqlConnection sqlConn = (myDBOrigin == DBOrigin.Source)?mSourceDBConnectionObj.SqlMSSqlConnection:mTargetDBConnectionObj.SqlMSSqlConnection;
					try 
					{
						if(sqlConn.State == ConnectionState.Closed) {
							sqlConn.Open();
						}
						SqlDataAdapter da = new SqlDataAdapter(sql, sqlConn);						
						da.Fill(ds);
					} 
					catch(SqlException ex) 
					{
						eArgs.MethodName = "IsTableEmpty";
						eArgs.Msg = ex.Message;
						OnErrorMsgNotify(this,eArgs);
						throw ex;
					}
					finally
					{
						sqlConn.Close();
					}
					break;
				case DBType.ORACLE:
					OleDbConnection oleDBConn = (myDBOrigin == DBOrigin.Source)?mSourceDBConnectionObj.OleDbConnection:mTargetDBConnectionObj.OleDbConnection;
					try 
					{
						if(oleDBConn.State == ConnectionState.Closed) {
							oleDBConn.Open();
						}
						OleDbDataAdapter da = new OleDbDataAdapter(sql, oleDBConn);						
						da.Fill(ds);
					} 
					catch(OleDbException ex) 
					{
						eArgs.MethodName = "IsTableEmpty";
						eArgs.Msg = ex.Message;
						OnErrorMsgNotify(this,eArgs);
						throw ex;
					}
					finally
					{
						oleDBConn.Close();
					}
					break;
			}
			return (ds.Tables[0].Rows.Count > 0);
		}

		/// <summary>
		/// Reads a whole table by name; the name is placed into the SQL unquoted.
		/// </summary>
		public DataTable GetDataTable(DBOrigin myDBOrigin, DBType dbType, string table)
		{
			string sql = "SELECT * FROM "+table;
			return GetDataTableFromSQL(myDBOrigin, dbType, sql);
		}

		/// <summary>
		/// Runs a query on the chosen side and returns the first result table; ORACLE goes through
		/// a data reader so its numbers can be converted, and any DBType other than the three
		/// handled returns null.
		/// </summary>
		public DataTable GetDataTableFromSQL(DBOrigin myDBOrigin, DBType dbType, string SQL)
		{			
			DataSet ds = new DataSet();
			switch(dbType)
			{
				case DBType.MSSQL:
					SqlConnection sqlConn = (myDBOrigin == DBOrigin.Source)?mSourceDBConnectionObj.SqlMSSqlConnection:mTargetDBConnectionObj.SqlMSSqlConnection;
					try 
					{
						if(sqlConn.State == ConnectionState.Closed) {
							sqlConn.Open();
						}
						SqlDataAdapter da = new SqlDataAdapter(SQL, sqlConn);
						da.Fill(ds);
					} 
					catch(SqlException ex) 
					{
						eArgs.MethodName = "GetDataTableFromSQL for MS SQL";
						eArgs.Msg = ex.Message;
						OnErrorMsgNotify(this,eArgs);
						throw ex;						
					}
					finally
					{
						sqlConn.Close();
					}
					// The connection has been closed by the finally block before the filled
					// DataTable is returned; the data is already in memory.
					return (ds.Tables[0]);
				case DBType.ORACLE:
					OracleConnection OracleConn = (myDBOrigin == DBOrigin.Source)?mSourceDBConnectionObj.OracleClientDBConnection:mTargetDBConnectionObj.OracleClientDBConnection;
					DataTable dt = null;
					try 
					{
						if(OracleConn.State == ConnectionState.Closed) {
							OracleConn.Open();
						}		
						// The reader is opened with CommandBehavior.CloseConnection, and the
						// finally block closes the connection again after conversion, so the
						// connection ends closed on success and failure.
						OracleDataReader reader = GetOracleDataReader(SQL, OracleConn);
						dt = ConvertOracleDataReader2DataTable(reader);
					} 
					catch(OracleException ex) 
					{
						eArgs.MethodName = "GetDataTable";
						eArgs.Msg = ex.Message;
						OnErrorMsgNotify(this,eArgs);
						throw ex;
					}
					finally
					{
						OracleConn.Close();
					}
					return dt;
				case DBType.ACCESS:
					OleDbConnection OleDbConn = (myDBOrigin == DBOrigin.Source)?mSourceDBConnectionObj.OleDbConnection:mTargetDBConnectionObj.OleDbConnection;
					try 
					{
						if(OleDbConn.State == ConnectionState.Closed) {
							OleDbConn.Open();
						}
						OleDbDataAdapter da = new OleDbDataAdapter(SQL, OleDbConn);						
						da.Fill(ds);
					} 
					catch(OleDbException ex) 
					{
						eArgs.MethodName = "GetDataTableFromSQL for Ole DB";
						eArgs.Msg = ex.Message;
						OnErrorMsgNotify(this,eArgs);
						throw ex;
					}
					finally
					{
						OleDbConn.Close();
					}
					return (ds.Tables[0]);
			}
			return null;
		}

		/// <summary>
		/// Oracle-only read of a whole table as a list of one-row DataTables; see
		/// ConvertOracleDataReader2DataTableList for why each row gets its own table.
		/// </summary>
		public ArrayList GetDataTable(DBOrigin myDBOrigin, string table)
		{
			string sql = "SELECT * FROM "+table;
			return GetDataTableFromSQL(myDBOrigin, sql);
		}

		/// <summary>
		/// Always uses the Oracle client connection of the chosen side, whatever database that side
		/// holds.
		/// </summary>
		public ArrayList GetDataTableFromSQL(DBOrigin myDBOrigin, string SQL)
		{			
			OracleConnection OracleConn = (myDBOrigin == DBOrigin.Source)?mSourceDBConnectionObj.OracleClientDBConnection:mTargetDBConnectionObj.OracleClientDBConnection;
			ArrayList dtAL = null;
			try 
			{
				if(OracleConn.State == ConnectionState.Closed) {
					OracleConn.Open();
				}		
				OracleDataReader reader = GetOracleDataReader(SQL, OracleConn);
				dtAL = ConvertOracleDataReader2DataTableList(reader);
			} 
			catch(OracleException ex) 
			{
				eArgs.MethodName = "GetDataTable";
				eArgs.Msg = ex.Message;
				OnErrorMsgNotify(this,eArgs);
				throw ex;
			}
			finally
			{
				OracleConn.Close();
			}
			return dtAL;		
		}

		/// <summary>
		/// Runs one non-query statement; with CloseDB false the connection stays open, so a run of
		/// statements can share one open connection.
		/// </summary>
		protected void ExecuteNonQuery(DbConnection conn, string myCommandString, string methodName, bool CloseDB)
		{
			try 
			{
				if(conn.State == ConnectionState.Closed) {
					conn.Open();
				}
				DbCommand comm = conn.CreateCommand();
				comm.CommandType = CommandType.Text;
				comm.CommandText = myCommandString;
				comm.ExecuteNonQuery();
			} 
			catch(DbException ex) 
			{
				eArgs.MethodName = methodName;
				eArgs.Msg = ex.Message;
				OnErrorMsgNotify(this,eArgs);
				throw ex;
			}
			finally
			{
				// Closing happens even after a failure when CloseDB is true; with false, a failed
				// statement leaves the connection open.
				if(CloseDB)
					conn.Close();
			}
		}

		/// <summary>
		/// Picks the connection for the side and provider and delegates; a DBType other than the
		/// three handled runs nothing.
		/// </summary>
		protected void ExecuteNonQuery(DBOrigin myDBOrigin, DBType TargetDBType, string myCommandString, bool CloseDB)
		{
			switch(TargetDBType)
			{
				case DBType.MSSQL:
					SqlConnection SQLDBConn = (myDBOrigin == DBOrigin.Source)?mSourceDBConnectionObj.SqlMSSqlConnection:mTargetDBConnectionObj.SqlMSSqlConnection;
					ExecuteNonQuery(SQLDBConn, myCommandString, "ExecuteNonQuery for MS SQL", CloseDB);
					break;
				case DBType.ORACLE:
					OracleConnection OracleDBConn = (myDBOrigin == DBOrigin.Source)?mSourceDBConnectionObj.OracleClientDBConnection:mTargetDBConnectionObj.OracleClientDBConnection;
					ExecuteNonQuery(OracleDBConn, myCommandString, "ExecuteNonQuery for Oracle Client", CloseDB);
					break;
				case DBType.ACCESS:
					OleDbConnection access = (myDBOrigin == DBOrigin.Source)?mSourceDBConnectionObj.OleDbConnection:mTargetDBConnectionObj.OleDbConnection;
					ExecuteNonQuery(access, myCommandString, "ExecuteNonQuery for OLE DB", CloseDB);
					break;
			}
		}

		/// <summary>
		/// Turns each TABLE_NAME row of t into a Table with its columns, BLOB column names, primary
		/// keys and indexes, and raises ProgessNotify after each table; every schema lookup opens
		/// and closes the connection, so each table costs two round trips.
		/// </summary>
		protected ArrayList ParseAccessDB(OleDbConnection myOleDbConnection, DataTable t)
		{		
			ArrayList TableList = new ArrayList();
			int i = 0;								
			pArgs.Title = "Read Data From:";

			foreach(DataRow tableRow in t.Rows)
			{				
				string tableName = tableRow["TABLE_NAME"].ToString();
				Table aTable = new Table(tableName);
				DataTable ColSchema = GetTableColumns(myOleDbConnection, tableName);
				foreach(DataRow r in ColSchema.Rows)
				{
					Column c = new Column();
					c.Name = r["COLUMN_NAME"].ToString();
					
					// Maps the provider's DATA_TYPE code to this program's Access column type
					// numbers; codes listed without an assignment, and any code not listed, leave
					// ColumnType at the Column default.
					switch((int)r["DATA_TYPE"])
					{
						case 2:
						case 3:
							c.ColumnType = 0;//integer
							break;
						case 4:
						case 5:
							c.ColumnType = 9;//double
							break;
						case 6:
							c.ColumnType = 7;//Currency;
							break;											
						case 7:
							c.ColumnType = 4;//Datetime;
							break;
						case 11:    //boolean
							c.ColumnType = 6;
							break;
						case 128:
							c.ColumnType = 5;//BLOB;
							// BLOB columns are also recorded by name on the table.
							aTable.AddBLOBColumns(c.Name);
							break;
						case 130:
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==122)
								c.ColumnType = 1;//fixed string
							else
								c.ColumnType = 2;//string
							break;
						case 8:     //IDISPATCH
							break;
						case 9:     //IUNKNOWN
							break;
						case 10:    //ERROR
							break;
						case 129:   //char
							break;
					}
					// Only character and binary columns carry a maximum length; numeric columns
					// have a null there, so their Length is left unset.
					if(!r.IsNull("CHARACTER_MAXIMUM_LENGTH"))
						c.Length = int.Parse(r["CHARACTER_MAXIMUM_LENGTH"].ToString());
					// Schema booleans are compared through ToString, where a true value prints as
					// "True".
					if(r["IS_NULLABLE"].ToString() == "True")
						c.Nullable = true;
					if(r["COLUMN_HASDEFAULT"].ToString() == "True")
						c.DefaultValue = r["COLUMN_DEFAULT"].ToString();
					// ORDINAL_POSITION keeps the source column order, since the schema rowset need
					// not return columns in that order.
					c.Position = int.Parse(r["ORDINAL_POSITION"].ToString());
					aTable.AddColumn(c);
				}
				DataTable TableIndexes = GetTableIndexes(myOleDbConnection,tableName);
				foreach(DataRow Icol in TableIndexes.Rows)
				{
					Index aIndex = new Index();
					// Both objects are created for every index row but only one is filled and
					// added, depending on PRIMARY_KEY.
					PrimaryKey aPK = new PrimaryKey();

					//If it is a PK
					if(Icol["PRIMARY_KEY"].ToString() == "True")
					{
						aPK.Name = Icol["INDEX_NAME"].ToString();
						aPK.Key = Icol["COLUMN_NAME"].ToString();
						aTable.AddPrimaryKey(aPK);
					}
					else
					{
						aIndex.Name = Icol["INDEX_NAME"].ToString();
						aIndex.Key = Icol["COLUMN_NAME"].ToString();
						aIndex.Unique = (Icol["UNIQUE"].ToString() == "True")?true:false;
						aTable.AddIndex(aIndex);
					}
				}
				// Count is the zero-based index of the table just parsed, so the first table
				// reports 0.
				pArgs.TableName=tableName;
				pArgs.Count = i;
				OnProgessNotify(this,pArgs);
				TableList.Add(aTable);					
				i ++;
			}
			return TableList;					
		}

		/// <summary>
		/// Same parsing as the overload above, but progress goes to the BackgroundWorker instead of
		/// ProgessNotify.
		/// </summary>
		protected ArrayList ParseAccessDB(OleDbConnection myOleDbConnection, DataTable t, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
		{		
			ArrayList TableList = new ArrayList();
			int i = 0;					
			foreach(DataRow tableRow in t.Rows)
			{				
				string tableName = tableRow["TABLE_NAME"].ToString();
				Table aTable = new Table(tableName);
				DataTable ColSchema = GetTableColumns(myOleDbConnection, tableName);
				foreach(DataRow r in ColSchema.Rows)
				{
					Column c = new Column();
					c.Name = r["COLUMN_NAME"].ToString();					
					switch((int)r["DATA_TYPE"])
					{
						case 2:
						case 3:
							c.ColumnType = 0;//integer
							break;
						case 4:
						case 5:
							c.ColumnType = 9;//double
							break;
						case 6:
							c.ColumnType = 7;//Currency;
							break;											
						case 7:
							c.ColumnType = 4;//Datetime;
							break;
						case 11:    //boolean
							c.ColumnType = 6;
							break;
						case 128:
							c.ColumnType = 5;//BLOB;
							aTable.AddBLOBColumns(c.Name);
							break;
						case 130:
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==122)
								c.ColumnType = 1;//fixed string
							else
								c.ColumnType = 2;//string
							break;
						case 8:     //IDISPATCH
							break;
						case 9:     //IUNKNOWN
							break;
						case 10:    //ERROR
							break;
						case 129:   //char
							break;
					}
					if(!r.IsNull("CHARACTER_MAXIMUM_LENGTH"))
						c.Length = int.Parse(r["CHARACTER_MAXIMUM_LENGTH"].ToString());
					if(r["IS_NULLABLE"].ToString() == "True")
						c.Nullable = true;
					if(r["COLUMN_HASDEFAULT"].ToString() == "True")
						c.DefaultValue = r["COLUMN_DEFAULT"].ToString();
					c.Position = int.Parse(r["ORDINAL_POSITION"].ToString());
					aTable.AddColumn(c);
				}
				DataTable TableIndexes = GetTableIndexes(myOleDbConnection,tableName);
				foreach(DataRow Icol in TableIndexes.Rows)
				{
					Index aIndex = new Index();
					PrimaryKey aPK = new PrimaryKey();

					//If it is a PK
					if(Icol["PRIMARY_KEY"].ToString() == "True")
					{
						aPK.Name = Icol["INDEX_NAME"].ToString();
						aPK.Key = Icol["COLUMN_NAME"].ToString();
						aTable.AddPrimaryKey(aPK);
					}
					else
					{
						aIndex.Name = Icol["INDEX_NAME"].ToString();
						aIndex.Key = Icol["COLUMN_NAME"].ToString();
						aIndex.Unique = (Icol["UNIQUE"].ToString() == "True")?true:false;
						aTable.AddIndex(aIndex);
					}
				}
				// Cancellation is checked after the table is parsed and reported; on cancel the
				// method returns null and that table is not added.
				worker.ReportProgress(i, "Parse table "+tableName);
				if(worker.CancellationPending)
				{
					e.Cancel = true;
					return null;
				}
				TableList.Add(aTable);					
				i ++;
			}
			return TableList;					
		}

		/// <summary>
		/// Parses SQL Server tables the same way as ParseAccessDB but with SQL Server's finer type
		/// mapping, where COLUMN_FLAGS, NUMERIC_PRECISION and DATETIME_PRECISION split single
		/// DATA_TYPE codes into several ColumnType values.
		/// </summary>
		protected ArrayList ParseMSSqlDB(OleDbConnection myOleDbConnection, DataTable t)
		{		
			ArrayList TableList = new ArrayList();		
			pArgs.Title = "Read Data From:";
			int i = 0;						
			foreach(DataRow tableRow in t.Rows)
			{				
				string tableName = tableRow["TABLE_NAME"].ToString();				
				Table aTable = new Table(tableName);					
				DataTable ColSchema = GetTableColumns(myOleDbConnection, tableName);
				foreach(DataRow r in ColSchema.Rows)
				{
					Column c = new Column();
					c.Name = r["COLUMN_NAME"].ToString();
					
					// DATA_TYPE codes not listed leave ColumnType at the Column default.
					switch((int)r["DATA_TYPE"])
					{
						case 2:
							c.ColumnType = 0;//integer
							break;
						case 3:
							c.ColumnType = 1;//long
							break;
						case 4:
							c.ColumnType = 2;//single
							break;
						case 5:
							c.ColumnType = 3;//double
							break;
						case 6:
							if(int.Parse(r["NUMERIC_PRECISION"].ToString()) == 19)
								c.ColumnType = 5;//Currency
							else
								c.ColumnType = 4;//Number
							break;
						case 11:
							//boolean
							c.ColumnType = 6;
							break;
						case 12:
							//var char
							c.ColumnType = 7;
							break;
						case 17:
							//single byte
							c.ColumnType = 8;
							break;
						case 20:
							//big Int
							c.ColumnType = 9;
							break;
						case 128:
							//binary
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==116)
								c.ColumnType = 13;
							else if(int.Parse(r["COLUMN_FLAGS"].ToString())==230)
								c.ColumnType = 14;
							else if(int.Parse(r["COLUMN_FLAGS"].ToString())==624)
								c.ColumnType = 12;
							else
								c.ColumnType = 11;
							// Every binary column is added to the BLOB list, whichever of the four
							// ColumnType values it received.
							aTable.AddBLOBColumns(c.Name);
							break;
						case 129:
							//CHAR
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==116)
								c.ColumnType = 16;
							else if(int.Parse(r["COLUMN_FLAGS"].ToString())==230)
								c.ColumnType = 15;
							else
								c.ColumnType = 17;
							break;
						case 130:
							//WCHAR
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==116)
								c.ColumnType = 18;
							else if(int.Parse(r["COLUMN_FLAGS"].ToString())==230)
								c.ColumnType = 19;
							else
								c.ColumnType = 20;
							break;
						case 131:
							// Numeric
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==116)
								c.ColumnType = 21;
							else
								c.ColumnType = 22;
							break;
						case 135:
							// DATETIME_PRECISION is parsed with int.Parse, so this branch needs a
							// non-null value in that column.
							if(int.Parse(r["DATETIME_PRECISION"].ToString())==3)
								c.ColumnType = 23;
							else
								c.ColumnType = 24;
							break;
					}
					if(!r.IsNull("CHARACTER_MAXIMUM_LENGTH"))
						c.Length = int.Parse(r["CHARACTER_MAXIMUM_LENGTH"].ToString());
					if(r["IS_NULLABLE"].ToString() == "True")
						c.Nullable = true;
					if(r["COLUMN_HASDEFAULT"].ToString() == "True")
						c.DefaultValue = r["COLUMN_DEFAULT"].ToString();
					c.Position = int.Parse(r["ORDINAL_POSITION"].ToString());
					aTable.AddColumn(c);
				}
				DataTable TableIndexes = GetTableIndexes(myOleDbConnection,tableName);
				foreach(DataRow Icol in TableIndexes.Rows)
				{
					Index aIndex = new Index();
					PrimaryKey aPK = new PrimaryKey();

					//If it is a PK
					if(Icol["PRIMARY_KEY"].ToString() == "True")
					{
						aPK.Name = Icol["INDEX_NAME"].ToString();
						aPK.Key = Icol["COLUMN_NAME"].ToString();
						aTable.AddPrimaryKey(aPK);
					}
					else
					{
						aIndex.Name = Icol["INDEX_NAME"].ToString();
						aIndex.Key = Icol["COLUMN_NAME"].ToString();
						aIndex.Unique = (Icol["UNIQUE"].ToString() == "True")?true:false;
						aTable.AddIndex(aIndex);
					}
				}

				pArgs.TableName=tableName;
				pArgs.Count = i;
				OnProgessNotify(this,pArgs);
				TableList.Add(aTable);					
				i ++;
			}
			return TableList;					
		}

		/// <summary>
		/// Worker variant of ParseMSSqlDB; it neither sets nor raises pArgs, reporting through
		/// worker.ReportProgress instead.
		/// </summary>
		protected ArrayList ParseMSSqlDB(OleDbConnection myOleDbConnection, DataTable t, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
		{		
			ArrayList TableList = new ArrayList();			
			int i = 0;						
			foreach(DataRow tableRow in t.Rows)
			{				
				string tableName = tableRow["TABLE_NAME"].ToString();				
				Table aTable = new Table(tableName);					
				DataTable ColSchema = GetTableColumns(myOleDbConnection, tableName);
				foreach(DataRow r in ColSchema.Rows)
				{
					Column c = new Column();
					c.Name = r["COLUMN_NAME"].ToString();					
					switch((int)r["DATA_TYPE"])
					{
						case 2:
							c.ColumnType = 0;//integer
							break;
						case 3:
							c.ColumnType = 1;//long
							break;
						case 4:
							c.ColumnType = 2;//single
							break;
						case 5:
							c.ColumnType = 3;//double
							break;
						case 6:
							if(int.Parse(r["NUMERIC_PRECISION"].ToString()) == 19)
								c.ColumnType = 5;//Currency
							else
								c.ColumnType = 4;//Number
							break;
						case 11:
							//boolean
							c.ColumnType = 6;
							break;
						case 12:
							//var char
							c.ColumnType = 7;
							break;
						case 17:
							//single byte
							c.ColumnType = 8;
							break;
						case 20:
							//big Int
							c.ColumnType = 9;
							break;
						case 128:
							//binary
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==116)
								c.ColumnType = 13;
							else if(int.Parse(r["COLUMN_FLAGS"].ToString())==230)
								c.ColumnType = 14;
							else if(int.Parse(r["COLUMN_FLAGS"].ToString())==624)
								c.ColumnType = 12;
							else
								c.ColumnType = 11;
							aTable.AddBLOBColumns(c.Name);
							break;
						case 129:
							//CHAR
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==116)
								c.ColumnType = 16;
							else if(int.Parse(r["COLUMN_FLAGS"].ToString())==230)
								c.ColumnType = 15;
							else
								c.ColumnType = 17;
							break;
						case 130:
							//WCHAR
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==116)
								c.ColumnType = 18;
							else if(int.Parse(r["COLUMN_FLAGS"].ToString())==230)
								c.ColumnType = 19;
							else
								c.ColumnType = 20;
							break;
						case 131:
							// Numeric
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==116)
								c.ColumnType = 21;
							else
								c.ColumnType = 22;
							break;
						case 135:
							if(int.Parse(r["DATETIME_PRECISION"].ToString())==3)
								c.ColumnType = 23;
							else
								c.ColumnType = 24;
							break;
					}
					if(!r.IsNull("CHARACTER_MAXIMUM_LENGTH"))
						c.Length = int.Parse(r["CHARACTER_MAXIMUM_LENGTH"].ToString());
					if(r["IS_NULLABLE"].ToString() == "True")
						c.Nullable = true;
					if(r["COLUMN_HASDEFAULT"].ToString() == "True")
						c.DefaultValue = r["COLUMN_DEFAULT"].ToString();
					c.Position = int.Parse(r["ORDINAL_POSITION"].ToString());
					aTable.AddColumn(c);
				}
				DataTable TableIndexes = GetTableIndexes(myOleDbConnection,tableName);
				foreach(DataRow Icol in TableIndexes.Rows)
				{
					Index aIndex = new Index();
					PrimaryKey aPK = new PrimaryKey();

					//If it is a PK
					if(Icol["PRIMARY_KEY"].ToString() == "True")
					{
						aPK.Name = Icol["INDEX_NAME"].ToString();
						aPK.Key = Icol["COLUMN_NAME"].ToString();
						aTable.AddPrimaryKey(aPK);
					}
					else
					{
						aIndex.Name = Icol["INDEX_NAME"].ToString();
						aIndex.Key = Icol["COLUMN_NAME"].ToString();
						aIndex.Unique = (Icol["UNIQUE"].ToString() == "True")?true:false;
						aTable.AddIndex(aIndex);
					}
				}				
				worker.ReportProgress(i, "Parse table "+tableName);
				if(worker.CancellationPending)
				{
					e.Cancel = true;
					return null;
				}
				TableList.Add(aTable);					
				i ++;
			}
			return TableList;					
		}

		/// <summary>
		/// Parses Oracle tables with the Oracle type mapping; unlike the worker overload, column
		/// and index lookups here are not limited to a schema.
		/// </summary>
		protected ArrayList ParseOracleDB(OleDbConnection myOleDbConnection, DataTable t)
		{		
			ArrayList TableList = new ArrayList();			
			pArgs.Title = "Read Data From:";
			int i = 0;						
			foreach(DataRow tableRow in t.Rows)
			{				
				string tableName = tableRow["TABLE_NAME"].ToString();				
				Table aTable = new Table(tableName);					
				DataTable ColSchema = GetTableColumns(myOleDbConnection, tableName);
				foreach(DataRow r in ColSchema.Rows)
				{
					Column c = new Column();
					c.Name = r["COLUMN_NAME"].ToString();
					
					switch((int)r["DATA_TYPE"])
					{
						case 5:
							//NUMBER
							c.ColumnType = 0;
							break;
						case 128:
							//binary
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==232)
								c.ColumnType = 2;
							else
								c.ColumnType = 1;
							aTable.AddBLOBColumns(c.Name);
							break;
						case 129:
							//CHAR
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==120 || int.Parse(r["COLUMN_FLAGS"].ToString())==24)
								c.ColumnType = 3;
							else if(int.Parse(r["COLUMN_FLAGS"].ToString())==104 || int.Parse(r["COLUMN_FLAGS"].ToString())==8)
								c.ColumnType = 5;
							else
								c.ColumnType = 4;
							break;
						case 131:
							// Numeric
							c.ColumnType = 6;
							break;
						case 135:
							c.ColumnType = 8;
							break;
						case 139:
							//ROWID
							c.ColumnType = 0;
							break;
					}
					// Binary columns (DATA_TYPE 128) never get a Length, even when the schema
					// reports one.
					if((int)r["DATA_TYPE"]!=128 && !r.IsNull("CHARACTER_MAXIMUM_LENGTH"))
						c.Length = int.Parse(r["CHARACTER_MAXIMUM_LENGTH"].ToString());
					if(r["IS_NULLABLE"].ToString() == "True")
						c.Nullable = true;
					if(r["COLUMN_HASDEFAULT"].ToString() == "True")
						c.DefaultValue = r["COLUMN_DEFAULT"].ToString();
					c.Position = int.Parse(r["ORDINAL_POSITION"].ToString());
					aTable.AddColumn(c);
				}
				DataTable TableIndexes = GetTableIndexes(myOleDbConnection,tableName);
				foreach(DataRow Icol in TableIndexes.Rows)
				{
					Index aIndex = new Index();
					PrimaryKey aPK = new PrimaryKey();

					//If it is a PK
					if(Icol["PRIMARY_KEY"].ToString() == "True")
					{
						aPK.Name = Icol["INDEX_NAME"].ToString();
						aPK.Key = Icol["COLUMN_NAME"].ToString();
						aTable.AddPrimaryKey(aPK);
					}
					else
					{
						aIndex.Name = Icol["INDEX_NAME"].ToString();
						aIndex.Key = Icol["COLUMN_NAME"].ToString();
						aIndex.Unique = (Icol["UNIQUE"].ToString() == "True")?true:false;
						aTable.AddIndex(aIndex);
					}
				}

				pArgs.TableName=tableName;
				pArgs.Count = i;
				OnProgessNotify(this,pArgs);
				TableList.Add(aTable);					
				i ++;
			}
			return TableList;					
		}

		/// <summary>
		/// Worker variant of ParseOracleDB; it limits column and index lookups to the source user's
		/// schema, so same-named tables of other users are not mixed in.
		/// </summary>
		protected ArrayList ParseOracleDB(OleDbConnection myOleDbConnection, DataTable t, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
		{		
			ArrayList TableList = new ArrayList();			
			int i = 0;						
			foreach(DataRow tableRow in t.Rows)
			{				
				string tableName = tableRow["TABLE_NAME"].ToString();				
				Table aTable = new Table(tableName);					
				DataTable ColSchema = GetTableColumns(myOleDbConnection, tableName, mSourceProjectCopy.User);
				foreach(DataRow r in ColSchema.Rows)
				{
					Column c = new Column();
					c.Name = r["COLUMN_NAME"].ToString();
					
					switch((int)r["DATA_TYPE"])
					{
						case 5:
							//NUMBER
							c.ColumnType = 0;
							break;
						case 128:
							//binary
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==232)
								c.ColumnType = 2;
							else
								c.ColumnType = 1;
							aTable.AddBLOBColumns(c.Name);
							break;
						case 129:
							//CHAR
							if(int.Parse(r["COLUMN_FLAGS"].ToString())==120 || int.Parse(r["COLUMN_FLAGS"].ToString())==24)
								c.ColumnType = 3;
							else if(int.Parse(r["COLUMN_FLAGS"].ToString())==104 || int.Parse(r["COLUMN_FLAGS"].ToString())==8)
								c.ColumnType = 5;
							else
								c.ColumnType = 4;
							break;
						case 131:
							// Numeric
							c.ColumnType = 6;
							break;
						case 135:
							c.ColumnType = 8;
							break;
						case 139:
							//ROWID
							c.ColumnType = 0;
							break;
					}
					if((int)r["DATA_TYPE"]!=128 && !r.IsNull("CHARACTER_MAXIMUM_LENGTH"))
						c.Length = int.Parse(r["CHARACTER_MAXIMUM_LENGTH"].ToString());
					if(r["IS_NULLABLE"].ToString() == "True")
						c.Nullable = true;
					if(r["COLUMN_HASDEFAULT"].ToString() == "True")
						c.DefaultValue = r["COLUMN_DEFAULT"].ToString();
					c.Position = int.Parse(r["ORDINAL_POSITION"].ToString());
					aTable.AddColumn(c);
				}
				DataTable TableIndexes = GetTableIndexes(myOleDbConnection,tableName, mSourceProjectCopy.User);
				foreach(DataRow Icol in TableIndexes.Rows)
				{
					Index aIndex = new Index();
					PrimaryKey aPK = new PrimaryKey();

					//If it is a PK
					if(Icol["PRIMARY_KEY"].ToString() == "True")
					{
						aPK.Name = Icol["INDEX_NAME"].ToString();
						aPK.Key = Icol["COLUMN_NAME"].ToString();
						aTable.AddPrimaryKey(aPK);
					}
					else
					{
						aIndex.Name = Icol["INDEX_NAME"].ToString();
						aIndex.Key = Icol["COLUMN_NAME"].ToString();
						aIndex.Unique = (Icol["UNIQUE"].ToString() == "True")?true:false;
						aTable.AddIndex(aIndex);
					}
				}

				worker.ReportProgress(i, "Parse table "+tableName);
				if(worker.CancellationPending)
				{
					e.Cancel = true;
					return null;
				}
				TableList.Add(aTable);					
				i ++;
			}
			return TableList;					
		}

		/// <summary>
		/// Inserts every row of dt into the target table, building the INSERT text once from dt's
		/// column names and running one new parameterized command per row. The target connection is
		/// opened if closed and left open afterwards, and the first failing row stops the loop
		/// after the error is reported and rethrown.
		/// </summary>
		protected void InsertDataRowIntoTable(DBType SourceDBType, DBType TargetDBType, Table table, DataTable dt, string Prepend)
		{						
			StringBuilder sb = new StringBuilder();
			StringBuilder sb1 = new StringBuilder();

			// The target name depends on source and target types and Prepend; see
			// GetTargetTableName.
			string targetTableName = GetTargetTableName(SourceDBType, TargetDBType, table.Name, Prepend);
			
			switch(TargetDBType)
			{
				case DBType.MSSQL:
					// For columns A and B the text becomes INSERT INTO name (A,B) VALUES (@A,@B);
					// column names go in unquoted, so they must be valid bare identifiers on the
					// target.
					sb.Append("INSERT INTO "+targetTableName+" (");
					sb1.Append(") VALUES (");
					for(int j = 0;j<dt.Columns.Count;j++)
					{
						sb.Append(dt.Columns[j].ToString()+",");
						sb1.Append("@"+dt.Columns[j].ToString()+",");
					}
					// Trailing commas from the loops are removed; dt must have at least one column
					// or this removes part of the fixed text instead.
					sb.Remove(sb.Length-1,1);
					sb1.Remove(sb1.Length-1,1);
					sb1.Append(")");
					sb.Append(sb1);

					SqlConnection sqlConn = mTargetDBConnectionObj.SqlMSSqlConnection;
					if(sqlConn.State == ConnectionState.Closed) {
						sqlConn.Open();
					}

					for(int i=0;i<dt.Rows.Count;i++)
					{
						SqlCommand comm = sqlConn.CreateCommand();
						comm.CommandType = CommandType.Text;
						comm.CommandText = sb.ToString();
						for(int j = 0;j<dt.Columns.Count;j++)
						{
							// The parameter's type comes from the column's .NET type; byte arrays
							// and doubles get special handling below.
							SqlParameter param = new SqlParameter("@"+dt.Columns[j].ToString(),dt.Columns[j].DataType);
							if(dt.Columns[j].DataType.ToString() != "System.Byte[]")
							{
								// NaN and infinities become NULL, as do values that fail the
								// CALLEMEXConstants.NullValue bound check; a value that cannot be
								// cast to double, such as DBNull, also becomes NULL.
								if(dt.Columns[j].DataType.ToString()=="System.Double")
								{
									try 
									{
										double TempDouble = (double)dt.Rows[i][j];
										if(double.IsInfinity(TempDouble) || double.IsNaN(TempDouble))
											param.Value =(Object)System.DBNull.Value;
										else if(TempDouble< CALLEMEXConstants.NullValue ||
											TempDouble>-CALLEMEXConstants.NullValue)
											param.Value =(Object)System.DBNull.Value;
										else
											param.Value =TempDouble;
									}
									catch
									{
										param.Value =(Object)System.DBNull.Value;
									}
								}
								else
									param.Value =dt.Rows[i][j];
							}
							else
							{
								// A null binary value is typed explicitly as VarBinary so the
								// server accepts a NULL for a binary column.
								if(dt.Rows[i][j].GetType().ToString()!="System.DBNull")
									param.Value =dt.Rows[i][j];
								else
								{
									param.Value = (Object)System.DBNull.Value;
									param.DbType = DbType.Binary;
									param.SqlDbType = SqlDbType.VarBinary;
								}
							}
							comm.Parameters.Add(param);
						}
						try
						{
							comm.ExecuteNonQuery();
						}				
						catch(SqlException ex) 
						{							
							eArgs.MethodName = "InsertDataRowIntoTable For MS SQL";
							eArgs.Msg = ex.Message;
							OnErrorMsgNotify(this,eArgs);
							throw ex;
						}
						finally
						{
							comm.Dispose();
							comm = null;
						}
					}					
					break;
				case DBType.ACCESS:
					// Access variant of the same statement build; OLE DB matches the @ parameters
					// by position, and the loop below adds them in column order, which keeps them
					// aligned.
					sb.Append("INSERT INTO "+targetTableName+" (");
					sb1.Append(") VALUES (");
					for(int j = 0;j<dt.Columns.Count;j++)
					{
						sb.Append(dt.Columns[j].ToString()+",");
						sb1.Append("@"+dt.Columns[j].ToString()+",");
					}
					sb.Remove(sb.Length-1,1);
					sb1.Remove(sb1.Length-1,1);
					sb1.Append(")");
					sb.Append(sb1);

					OleDbConnection oleDBConn = mTargetDBConnectionObj.OleDbConnection;
					if(oleDBConn.State == ConnectionState.Closed) {
						oleDBConn.Open();
					}
					for(int i=0;i<dt.Rows.Count;i++)
					{
						OleDbCommand comm = oleDBConn.CreateCommand();
						comm.CommandType = CommandType.Text;
						comm.CommandText = sb.ToString();
						for(int j = 0;j<dt.Columns.Count;j++)
						{
							// Non-binary values pass through unchanged; unlike the SQL Server
							// branch, doubles are not checked for NaN or infinity here.
							OleDbParameter param = new OleDbParameter("@"+dt.Columns[j].ToString(),dt.Columns[j].DataType);
							if(dt.Columns[j].DataType.ToString()!="System.Byte[]")
								param.Value =dt.Rows[i][j];
							else
							{
								if(dt.Rows[i][j].GetType().ToString()!="System.DBNull")
									param.Value =dt.Rows[i][j];
								else
								{
									param.Value = (Object)System.DBNull.Value;
									param.DbType = DbType.Binary;
									param.OleDbType = OleDbType.VarBinary;
								}
							}
							param.SourceColumn=dt.Columns[j].ToString();
							comm.Parameters.Add(param);
						}
						try
						{
							comm.ExecuteNonQuery();
						}				
						catch(OleDbException ex) 
						{							
							eArgs.MethodName = "InsertDataRowIntoTable For Access";
							eArgs.Msg = ex.Message;
							OnErrorMsgNotify(this,eArgs);
							throw ex;
						}
						finally
						{
							comm.Dispose();
							comm = null;
						}
					}		
					break;
				case DBType.ORACLE:
					// Oracle uses : parameter markers, e.g. VALUES (:A,:B).
					sb.Append("INSERT INTO "+targetTableName+" (");
					sb1.Append(") VALUES (");
					for(int j = 0;j<dt.Columns.Count;j++)
					{
						sb.Append(dt.Columns[j].ToString()+",");
						sb1.Append(":"+dt.Columns[j].ToString()+",");
					}
					sb.Remove(sb.Length-1,1);
					sb1.Remove(sb1.Length-1,1);
					sb1.Append(")");
					sb.Append(sb1);

					OracleConnection OracleConn = mTargetDBConnectionObj.OracleClientDBConnection;
					if(OracleConn.State == ConnectionState.Closed) {
						OracleConn.Open();
					}
					for(int i=0;i<dt.Rows.Count;i++)
					{
						OracleCommand comm = OracleConn.CreateCommand();
						comm.CommandType = CommandType.Text;
						comm.CommandText = sb.ToString();
						for(int j = 0;j<dt.Columns.Count;j++)
						{
							// The OracleType is chosen by Utils.GetOracleType from the column's
							// .NET type, and the branches below depend on that choice.
							OracleParameter param = new OracleParameter(":"+dt.Columns[j].ToString(),
								Utils.GetOracleType(dt.Columns[j].DataType));

							if(param.OracleType == OracleType.VarChar)
							{
								
								// Empty strings are sent as NULL, matching Oracle, which stores an
								// empty VARCHAR as NULL anyway.
								if(dt.Rows[i][j] != null && dt.Rows[i][j].ToString().Length == 0) 
									param.Value =(Object)System.DBNull.Value;
								else
									param.Value =dt.Rows[i][j];
							}
							else if(param.OracleType == OracleType.Raw)
							{
								// Both a DBNull value and a zero-length byte array are sent as a
								// typed Raw NULL.
								if(dt.Rows[i][j].GetType().ToString()!="System.DBNull")
								{
									byte[] b = (byte[])dt.Rows[i][j];
									if (b.Length>0)
										param.Value =dt.Rows[i][j];
									else
									{
										param.Value = (Object)System.DBNull.Value;
										param.DbType = DbType.Binary;
										param.OracleType = OracleType.Raw;
									}
								}
								else
								{
									param.Value = (Object)System.DBNull.Value;
									param.DbType = DbType.Binary;
									param.OracleType = OracleType.Raw;
								}
							}
							else if(param.OracleType == OracleType.Double)
							{
								// Same NaN, infinity and NullValue bound rules as the SQL Server
								// branch, but a value that cannot be cast to double is passed
								// through unchanged instead of becoming NULL.
								try 
								{
									double TempDouble = (double)dt.Rows[i][j];
									if(double.IsInfinity(TempDouble) || double.IsNaN(TempDouble))
										param.Value =(Object)System.DBNull.Value;
									else if(TempDouble< CALLEMEXConstants.NullValue ||
										TempDouble>-CALLEMEXConstants.NullValue)
										param.Value =(Object)System.DBNull.Value;
									else
										param.Value =TempDouble;
								}
								catch
								{
									param.Value =dt.Rows[i][j];
								}
							}
							else
							{
								param.Value =dt.Rows[i][j];
							}
							param.SourceColumn=dt.Columns[j].ToString();
							comm.Parameters.Add(param);
						}
						try
						{
							comm.ExecuteNonQuery();
						}				
						catch(OracleException ex) 
						{							
							eArgs.MethodName = "InsertDataRowIntoTable For Oracle";
							eArgs.Msg = ex.Message;
							OnErrorMsgNotify(this,eArgs);
							throw ex;
						}
						finally
						{
							comm.Dispose();
							comm = null;
						}
					}		
					break;
			}					
		}

		/// <summary>
		/// Inserts the project record into the target T_PROJECT table with a literal SQL statement
		/// and returns false on failure instead of throwing. Only the MSSQL branch also removes the
		/// T_PROJECT entry after a failure.
		/// </summary>
		protected bool UpdateTProjectTable(string tableName, DBType TargetDBType, TProjectObj TProject)
		{
			bool retValue = true;
			StringBuilder sb = new StringBuilder();
			sb.Append("INSERT INTO "+tableName+" (");
			// Column order here must match the order of values appended in each branch below.
			sb.Append("CreatedBy,DateCreated,DateLastAccessed,DateLastModified,ID,LastOpenedInPath,Locked,Name,Prepend,ProjectGUID) VALUES (");
			OleDbCommand oleComm = null;
			OleDbConnection oleDBConn = null;
			
			switch(TargetDBType)
			{
				case DBType.MSSQL:					
					// String values are quoted and escaped; ID is a number and is inserted
					// unquoted.
					sb.Append("'"+EscapeSql(TProject.CreatedBy)+"','"+EscapeSql(TProject.DateCreated)+"','"+EscapeSql(TProject.DateLastAccessed)+"','"+EscapeSql(TProject.DateLastModified)+"',"
						+TProject.ID+",'"+EscapeSql(TProject.LastOpenedInPath)+"','"+EscapeSql(TProject.Locked)+"','"+EscapeSql(TProject.Name)+"','"
						+EscapeSql(TProject.Prepend)+"','"+EscapeSql(TProject.ProjectGUID)+"')");

					SqlConnection sqlConn = mTargetDBConnectionObj.SqlMSSqlConnection;
					try 
					{
						if(sqlConn.State == ConnectionState.Closed) {
							sqlConn.Open();
						}
						SqlCommand comm = sqlConn.CreateCommand();
						comm.CommandType = CommandType.Text;
						comm.CommandText = sb.ToString();
						comm.ExecuteNonQuery();
					} 
					catch(SqlException ex) 
					{
						eArgs.MethodName = "UpdateTProjectTable For MSSql";
						eArgs.Msg = ex.Message;
						OnErrorMsgNotify(this,eArgs);
						retValue = false;
						// After a failed insert the MSSQL branch deletes this prefix's T_PROJECT
						// row, or drops T_PROJECT when the prefix is the base T000000.
						CleanTargetTProjectTableByDBType(TargetDBType);
					}
					finally
					{
						sqlConn.Close();
					}
					break;
				case DBType.ACCESS:
					// Access always gets an empty Prepend, matching GetTargetTableName, which does
					// not apply the prefix to Access targets.
					sb.Append("'"+EscapeSql(TProject.CreatedBy)+"','"+EscapeSql(TProject.DateCreated)+"','"+EscapeSql(TProject.DateLastAccessed)+"','"+EscapeSql(TProject.DateLastModified)+"',"
						+TProject.ID+",'"+EscapeSql(TProject.LastOpenedInPath)+"','"+EscapeSql(TProject.Locked)+"','"+EscapeSql(TProject.Name)+"','','"
						+EscapeSql(TProject.ProjectGUID)+"')");
					oleDBConn = mTargetDBConnectionObj.OleDbConnection;
					try
					{
						if(oleDBConn.State == ConnectionState.Closed) {
							oleDBConn.Open();
						}
						oleComm = oleDBConn.CreateCommand();
						oleComm.CommandType = CommandType.Text;
						oleComm.CommandText = sb.ToString();
						oleComm.ExecuteNonQuery();
					} 
					catch(OleDbException ex) 
					{
						eArgs.MethodName = "UpdateTProjectTable For Access";
						eArgs.Msg = ex.Message;
						OnErrorMsgNotify(this,eArgs);
						retValue = false;
					}
					finally
					{
						oleDBConn.Close();
					}
					break;
				case DBType.ORACLE:					
					// Oracle needs real dates, so each date string is converted with TO_DATE and
					// must be in the MM/DD/YYYY HH:MI:SS PM form or the insert fails.
					sb.Append("'"+EscapeSql(TProject.CreatedBy)+"',TO_DATE('"+EscapeSql(TProject.DateCreated)
						+"','MM/DD/YYYY HH:MI:SS PM'),TO_DATE('"+EscapeSql(TProject.DateLastAccessed)
						+"','MM/DD/YYYY HH:MI:SS PM'),TO_DATE('"+EscapeSql(TProject.DateLastModified)
						+"','MM/DD/YYYY HH:MI:SS PM'),"
						+TProject.ID+",'"+EscapeSql(TProject.LastOpenedInPath)+"','"+EscapeSql(TProject.Locked)+"','"
						+EscapeSql(TProject.Name)+"','"+EscapeSql(TProject.Prepend)+"','"+EscapeSql(TProject.ProjectGUID)+"')");

					OracleConnection sqlOracleConn = mTargetDBConnectionObj.OracleClientDBConnection;
					try 
					{
						if(sqlOracleConn.State == ConnectionState.Closed) {
							sqlOracleConn.Open();
						}
						OracleCommand comm = sqlOracleConn.CreateCommand();
						comm.CommandType = CommandType.Text;
						comm.CommandText = sb.ToString();
						comm.ExecuteNonQuery();
					} 
					catch(OracleException ex) 
					{
						eArgs.MethodName = "UpdateTProjectTable For Oracle Client";
						eArgs.Msg = ex.Message;
						OnErrorMsgNotify(this,eArgs);
						retValue = false;
					}
					finally
					{
						sqlOracleConn.Close();
					}
					break;
			}
			return retValue;
		}

		/// <summary>
		/// Sets PROJECTID to the current project's ID in every row of each listed table that exists
		/// under the new prefix and has rows.
		/// </summary>
		protected void UpdateProjectIDInTargetTableList(DBType TargetDBType)
		{
			string updateTable;
			string update;
			foreach(string tableName in TKSTablesWithProjectID.list)
			{
				// For mPrepend_ "T000042_" and a listed name WELLS the statement targets
				// T000042_WELLS.
				updateTable = mPrepend_+tableName;
				update = "UPDATE "+updateTable+" SET PROJECTID ="+mTProject.ID;
				// Missing or empty tables are skipped; each check is its own query that closes the
				// connection afterwards.
				if(updateTable != null && IsTableExisted(DBOrigin.Target, TargetDBType, updateTable) 
					&& IsTableNotEmpty(DBOrigin.Target, TargetDBType, updateTable) )
				{
					// CloseDB is false so the connection stays open for the next table's update.
					ExecuteNonQuery(DBOrigin.Target, TargetDBType, update, false);
				}
			}
		}

		/// <summary>
		/// Builds the table name used on the target. An Access source stores unprefixed names, so
		/// Prepend is added: Prepend "T000042_" and WELLS give T000042_WELLS.
		/// </summary>
		protected string GetTargetTableName(DBType SourceDBType, DBType TargetDBType, string TableName, string Prepend)
		{
			string table = "";			//Result string
			if(SourceDBType == DBType.ACCESS)
			{
				table = Prepend+TableName;
			}
			else	//Source DB is MSSQL or ORACLE (which already contain table names prepended)
			{
				// Server sources already carry a prefix, which Utils.GetTableNameNoPrepend removes
				// with Prepend; an Access target keeps that bare name, while a server target gets
				// Prepend put back in front.
				if(TargetDBType == DBType.ACCESS)
					table = Utils.GetTableNameNoPrepend(TableName, Prepend);
				else
					table = Prepend+Utils.GetTableNameNoPrepend(TableName, Prepend);
			}
			return table;
		}

		/// <summary>
		/// Returns a reader that closes OraConn when the reader is closed.
		/// </summary>
		private OracleDataReader GetOracleDataReader(string commandString, OracleConnection OraConn)
		{
			OracleCommand comm = new OracleCommand(commandString, OraConn);
			comm.CommandType = CommandType.Text;
			if(OraConn.State == ConnectionState.Closed) 
				OraConn.Open();
			return comm.ExecuteReader(CommandBehavior.CloseConnection);
		}

		/// <summary>
		/// Reads every row into its own one-row DataTable with its own column types, so rows of one
		/// query may differ in type for the same column. Non-null Oracle numbers inside decimal's
		/// range stay decimal; larger ones become double, which loses precision but does not
		/// overflow.
		/// </summary>
		private ArrayList ConvertOracleDataReader2DataTableList(OracleDataReader reader)
		{
			// These bounds are decimal's range as doubles; the comparison below is strict, so a
			// value equal to either bound goes to double.
			double YukonDoubleMin = (double)decimal.MinValue;
			double YukonDoubleMax = (double)decimal.MaxValue;
			DataTable dt = null;
			DataRow row;
			ArrayList dtAL = new ArrayList();
			if (reader.HasRows)
			{				
				while (reader.Read())
				{					
					// A new table per row lets each row choose decimal or double for its number
					// columns independently.
					dt = new DataTable();
					row = dt.NewRow();
					for(int i=0; i<reader.FieldCount;i++)
					{
						if(typeof(decimal)==reader.GetFieldType(i))
						{
							OracleNumber number = reader.GetOracleNumber(i);
							if(number.IsNull)
							{
								dt.Columns.Add(new DataColumn(reader.GetName(i), reader.GetFieldType(i)));
								row[i]=reader.GetValue(i);
							}
							else
							{
								OracleNumber num = reader.GetOracleNumber(i);
								double dbVal = double.Parse(num.ToString());
								// For example 12.5 stays decimal 12.5, while 1E+30 is above
								// decimal's maximum of about 7.9E+28 and is stored as double.
								if(dbVal<YukonDoubleMax && dbVal>YukonDoubleMin)
								{
									dt.Columns.Add(new DataColumn(reader.GetName(i), typeof(decimal)));
									row[i]= decimal.Parse(reader.GetOracleNumber(i).ToString());
								}
								else
								{
									dt.Columns.Add(new DataColumn(reader.GetName(i), typeof(double)));
									row[i]= dbVal;
								}	
							}
						}
						else
						{
							dt.Columns.Add(new DataColumn(reader.GetName(i), reader.GetFieldType(i)));
							row[i]= reader.GetValue(i);
						}
					}
					dt.Rows.Add(row);
					dtAL.Add(dt);
				}
			}
			return dtAL;						
		}
	
		/// <summary>
		/// Converts all reader rows into one DataTable whose columns are created from the first
		/// row; every Oracle number column becomes double, and a null number is stored as DBNull.
		/// An empty reader gives a table with no columns.
		/// </summary>
		public DataTable ConvertOracleDataReader2DataTable(OracleDataReader reader)
		{
			DataTable dt = new DataTable();
			if (reader.HasRows)
			{
				if (reader.Read())
				{							
					DataRow row = dt.NewRow();
					for(int i=0; i<reader.FieldCount;i++)
					{
						if(typeof(decimal)==reader.GetFieldType(i))
						{
							// Typing every number column as double avoids overflow for values
							// outside decimal's range, at the cost of precision beyond what a
							// double holds.
							dt.Columns.Add(new DataColumn(reader.GetName(i), typeof(double)));
							OracleNumber number = reader.GetOracleNumber(i);
							if(number.IsNull)
							{
								row[i]=reader.GetValue(i);
							}
							else
							{
								row[i]= double.Parse(reader.GetOracleNumber(i).ToString());
							}
						}
						else
						{
							dt.Columns.Add(new DataColumn(reader.GetName(i), reader.GetFieldType(i)));
							row[i]= reader.GetValue(i);
						}
					}
					dt.Rows.Add(row);					
					// Later rows reuse the columns built from the first row and only fill values.
					while (reader.Read())
					{							
						row = dt.NewRow();
						for(int i=0; i<reader.FieldCount;i++)
						{
							if(typeof(decimal)==reader.GetFieldType(i))
							{
								OracleNumber number = reader.GetOracleNumber(i);
								if(number.IsNull)
								{								
									row[i]=reader.GetValue(i);
								}
								else
								{	
									row[i]= double.Parse(reader.GetOracleNumber(i).ToString());
								}
							}
							else
							{	
								row[i]= reader.GetValue(i);
							}
						}
						dt.Rows.Add(row);
					}
				}
			}
			return dt;
		}

		/// <summary>
		/// Closes each source and target connection that exists and is open; it can run at any
		/// point, even if some connections were never created.
		/// </summary>
		protected void CloseAll()
		{
			if (mSourceDBConnectionObj.OleDbConnection != null &&
				mSourceDBConnectionObj.OleDbConnection.State == ConnectionState.Open)
			{
				mSourceDBConnectionObj.OleDbConnection.Close();
			}
			if (mSourceDBConnectionObj.SqlMSSqlConnection != null &&
				mSourceDBConnectionObj.SqlMSSqlConnection.State == ConnectionState.Open)
			{
				mSourceDBConnectionObj.SqlMSSqlConnection.Close();
			}
			if (mSourceDBConnectionObj.OracleClientDBConnection != null &&
				mSourceDBConnectionObj.OracleClientDBConnection.State == ConnectionState.Open)
			{
				mSourceDBConnectionObj.OracleClientDBConnection.Close();
			}
			if (mTargetDBConnectionObj.OleDbConnection != null &&
				mTargetDBConnectionObj.OleDbConnection.State == ConnectionState.Open)
			{
				mTargetDBConnectionObj.OleDbConnection.Close();
			}
			if (mTargetDBConnectionObj.SqlMSSqlConnection != null &&
				mTargetDBConnectionObj.SqlMSSqlConnection.State == ConnectionState.Open)
			{
				mTargetDBConnectionObj.SqlMSSqlConnection.Close();
			}			
			if (mTargetDBConnectionObj.OracleClientDBConnection != null &&
				mTargetDBConnectionObj.OracleClientDBConnection.State == ConnectionState.Open)
			{
				mTargetDBConnectionObj.OracleClientDBConnection.Close();
			}					
		}

		/// <summary>
		/// Deletes the target .mdb when the target is Access; a missing or locked file is ignored,
		/// so this never throws for delete failures.
		/// </summary>
		protected void CleanInitAccessDB()
		{
			if (mTargetProjectCopy != null && mTargetProjectCopy.Type.Trim().ToUpper() == "ACCESS")
			{
				string mdbName = mTargetProjectCopy.Path+"\\"+mTargetProjectCopy.Project+"70.mdb";
				try 
				{System.IO.File.Delete(mdbName);}
				catch (System.Exception){}
			}
		}

		/// <summary>
		/// Removes what a server-target copy created: each table listed in mTableListTarget that
		/// exists (T_PROJECT excepted), then this project's T_PROJECT entry.
		/// </summary>
		protected void CleanTargetDBTablesByDBType(DBType TargetDBType)
		{
			if(mTargetProjectCopy != null)
			{
				if(mTargetProjectCopy.Type.Trim().ToUpper() == "SQLSERVER" || mTargetProjectCopy.Type.Trim().ToUpper() == "LOCALORA")
				{					
					foreach(string tableName in mTableListTarget)
					{			
						// T_PROJECT is skipped here because it may hold other projects; it is
						// handled separately below.
						if(tableName != null && tableName.ToUpper() != "T_PROJECT" && IsTableExisted(DBOrigin.Target, TargetDBType, tableName))
							ExecuteNonQuery(DBOrigin.Target, TargetDBType, "Drop Table "+tableName.ToUpper(), false);
					}
					string project = null;
					// A prefix other than the base T000000 means earlier projects share T_PROJECT,
					// so only this project's row is deleted; with the base prefix this was the
					// first project and the whole table is dropped.
					if (Prepend_ != "T000000_")
					{
						project = "Delete T_PROJECT WHERE Prepend='"+EscapeSql(Prepend)+"'";
						ExecuteNonQuery(DBOrigin.Target, TargetDBType, project, true);
					}
					else
					{
						if(IsTableExisted(DBOrigin.Target, TargetDBType, "T_PROJECT"))
						{
							project = "DROP TABLE T_PROJECT";
							ExecuteNonQuery(DBOrigin.Target, TargetDBType, project, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes this project's T_PROJECT entry by the same rule as above, but without checking
		/// that T_PROJECT exists before dropping it.
		/// </summary>
		protected void CleanTargetTProjectTableByDBType(DBType TargetDBType)
		{
			string project = "";
			if(Prepend_ != "T000000_")
				project = "Delete T_PROJECT WHERE Prepend='"+EscapeSql(Prepend)+"'";
			else
				project = "DROP TABLE T_PROJECT";
			ExecuteNonQuery(DBOrigin.Target, TargetDBType, project, true);		
		}

		/// <summary>
		/// Undoes a failed or cancelled copy according to the target type; a target type other than
		/// the three listed does nothing.
		/// </summary>
		public void CleanTargetDB()
		{
			if(mTargetProjectCopy != null)
			{
				switch(mTargetProjectCopy.Type.Trim().ToUpper())
				{
					case "ACCESS":
						CleanInitAccessDB();
						break;
					case "SQLSERVER":
						CleanTargetDBTablesByDBType(DBType.MSSQL);
						break;
					case "LOCALORA":
						CleanTargetDBTablesByDBType(DBType.ORACLE);
						break;
				}
			}
		}

		#region Event Handling

		/// <summary>
		/// Raised by the non-worker ParseXxxDB methods after each table with the shared pArgs.
		/// </summary>
		public event ProgressNotifyHandler ProgessNotify;
	    protected virtual void OnProgessNotify(object sender, ProgressArgs p)
	    {
	        if (ProgessNotify != null)
	        { 
	            // Handlers always receive this as sender, whatever sender was passed in.
	            ProgessNotify(this, p);
	        }
	    }
		
		public event FinishNotifyHandler FinishNotify;
		protected virtual void OnFinisheNotify(object sender, string s)
		{
			if (FinishNotify != null)
			{ 
				FinishNotify(this, s);
			}
		}

		/// <summary>
		/// Raised before most failures are rethrown, and instead of throwing in OpenDBConnection
		/// and UpdateTProjectTable; handlers receive the shared eArgs.
		/// </summary>
		public event ErrorMsgNotifyHandler ErrorMsgNotify; 
		protected virtual void OnErrorMsgNotify(object sender, ErrorMsgArgs e)
		{
			if (ErrorMsgNotify != null)
			{ 
				ErrorMsgNotify(this, e);
			}
		}
	    #endregion
	}
}
