/*
 * Copies a project's tables and rows between Access, SQL Server and Oracle databases, and can also
 * delete a project's tables from a SQL Server or Oracle target. The public Init and Copy methods
 * branch first on the target type and then on the source type. Each copy path has two parts: an
 * Init step that opens the source and target connections, reads the source schema and prepares the
 * T_PROJECT record, and a copy step that parses the source tables, writes and runs CREATE
 * statements and inserts the rows. SQL Server and Oracle target names take the project prefix,
 * while Access target names have it removed, with T_PROJECT treated apart on every path. Copy
 * comes in an event-raising form and a BackgroundWorker form, and the worker form turns a failure
 * status into an exception; connections live in base-class fields and are released through
 * CloseAll.
 */
using System;
using System.Data;
using System.Data.OleDb;
using ADOX;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OracleClient;



#region Developer interface
//Call Init() to initialize Target and Source database connection
//Call Copy() to copy source to target database.
#endregion

namespace CyraVan.DBCopy
{
	/// <summary>
	/// Builds on DB, whose connection objects, table lists, schema readers and notification methods
	/// it uses. The constructors set mSourceProjectCopy and mTargetProjectCopy, and these decide
	/// which path the dispatch methods take.
	/// </summary>
	public class SMTDB:DB
	{
		#region Public Methods
		public SMTDB()
		{}
		/// <summary>
		/// Stores the two project descriptions; no connection is opened until Init or Copy runs.
		/// </summary>
		public SMTDB(Project_Copy SourceProjectCopy,Project_Copy TargetProjectCopy)
		{
			mSourceProjectCopy = SourceProjectCopy;
			mTargetProjectCopy = TargetProjectCopy;
		}
		/// <summary>
		/// Runs only the Init step that matches the target and source types, and leaves its
		/// connections open. The bool each Init step returns is not looked at here; Copy runs the
		/// Init step again itself. Type names are trimmed and upper-cased first, so " sqlserver"
		/// selects the SQLSERVER branch. An unknown target or source type does nothing.
		/// </summary>
		public void Init()
		{
			switch(mTargetProjectCopy.Type.Trim().ToUpper())
			{
				case "ACCESS":
                    // The inner switch picks the source type. The Access-to-Access pair calls
                    // InitCopyAccess2Access, whose body is empty.
                    switch (mSourceProjectCopy.Type.Trim().ToUpper())
                    {
                        case "ACCESS":
                            InitCopyAccess2Access(); break;
                        case "SQLSERVER":
                            InitCopySql2Access(); break;
                        case "LOCALORA":
                            InitCopyOracle2Access(); break;
                        default: break;
                    }

					break;
				case "SQLSERVER":
                    switch (mSourceProjectCopy.Type.Trim().ToUpper())
                    {
                        case "ACCESS":
							InitCopyAccess2Sql();break;
						case "SQLSERVER":
                            InitCopySql2Sql();break;
						case "LOCALORA":
                            InitCopyOracle2Sql();break;
                        default: break;
                    }

					break;
				case "LOCALORA":
                    switch (mSourceProjectCopy.Type.Trim().ToUpper())
                    {
                        case "ACCESS":
                            InitCopyAccess2Oracle(); break;
                        case "SQLSERVER":
                            InitCopySql2Oracle(); break;
                        case "LOCALORA":
                            InitCopyOracle2Oracle(); break;
                        default: break;
                    }
					break;
				default: break;
			}
		}
		/// <summary>
		/// Runs a copy and reports progress and completion through OnProgessNotify and
		/// OnFinisheNotify. The copy methods called here wrap their steps in try/catch and signal
		/// success only through the finished notification. For Access to Access no Init step runs,
		/// and only the finished notification is sent.
		/// </summary>
		public void Copy()
		{
			// Connections an earlier Init() opened are closed before the Init step replaces them.
			CloseAll();
			switch(mTargetProjectCopy.Type.Trim().ToUpper())
			{
				case "ACCESS":
                    switch (mSourceProjectCopy.Type.Trim().ToUpper())
                    {
                        case "ACCESS":
                            CopyAccess2Access();break;
                        case "SQLSERVER":
                            // The copy runs only when its Init step returned true. On false
                            // nothing is copied and no notification is raised from this method.
                            if(InitCopySql2Access()){CopySql2Access();}break;
                        case "LOCALORA":
                            if(InitCopyOracle2Access()){CopyOracle2Access();}break;
                        default: break;
                    }
					break;
				case "SQLSERVER":
                    switch (mSourceProjectCopy.Type.Trim().ToUpper())
                    {
                        case "ACCESS":
                            if(InitCopyAccess2Sql()){CopyAccess2Sql();}break;
                        case "SQLSERVER":
                            if(InitCopySql2Sql()){CopySql2Sql();}break;
                        case "LOCALORA":
                            if(InitCopyOracle2Sql()){CopyOracle2Sql();}break;
                        default: break;
                    }
					break;
				case "LOCALORA":
                    switch (mSourceProjectCopy.Type.Trim().ToUpper())
                    {
                        case "ACCESS":
                            if(InitCopyAccess2Oracle()){CopyAccess2Oracle();}break;
                        case "SQLSERVER":
                            if(InitCopySql2Oracle()){CopySql2Oracle();}break;
                        case "LOCALORA":
                            if(InitCopyOracle2Oracle()){CopyOracle2Oracle();}break;
                        default: break;
                    }
					break;
				default: break;
			}
			// A false Init skips the copy; the connections it opened are closed here.
			CloseAll();
		}

        /// <summary>
        /// Runs the copy on a BackgroundWorker and returns the copy method's status string. A
        /// status that contains "fail" in any letter case is raised as an exception instead: "Init
        /// Copy Sql to Oracle failed" and "Copy MS SQL to Oracle Failed." both throw, while the
        /// Canceled and Finished texts are returned. An unknown type pair leaves the result empty,
        /// and that empty string is returned without error.
        /// </summary>
        public string Copy(BackgroundWorker worker, DoWorkEventArgs e)
        {
            string result = "";
            // Connections an earlier Init() opened are closed before the Init step replaces them.
            CloseAll();

            switch (mTargetProjectCopy.Type.Trim().ToUpper())
            {
                case "ACCESS":
                    switch (mSourceProjectCopy.Type.Trim().ToUpper())
                    {
                        case "ACCESS": 
                            result =  CopyAccess2Access(worker, e); break;
                        case "SQLSERVER":
                            // When the Init step returns false, the copy is skipped and the fixed
                            // failure text becomes the result; the FAIL check below then turns it
                            // into an exception.
                            result = InitCopySql2Access() ?
                                CopySql2Access(worker, e) : "Init Copy Sql to Access failed"; break;
                        case "LOCALORA":
                            result = InitCopyOracle2Access() ?
                                CopyOracle2Access(worker, e) : "Init Copy Oracle to Access failed"; break;
                        default: break;
                    }

                    break;
                case "SQLSERVER":
                    switch (mSourceProjectCopy.Type.Trim().ToUpper())
                    {
                        case "ACCESS":
                            result = InitCopyAccess2Sql() ?
                                CopyAccess2Sql(worker, e) : "Init Copy Access to Sql failed"; break;
                        case "SQLSERVER":
                            result = InitCopySql2Sql() ?
                                CopySql2Sql(worker, e) : "Init Copy Sql to Sql failed"; break;
                        case "LOCALORA":
                            result = InitCopyOracle2Sql() ?
                                CopyOracle2Sql(worker, e) : "Init Copy Oracle to Sql failed"; break;
                        default: break;
                    }

                    break;
                case "LOCALORA":
                    switch (mSourceProjectCopy.Type.Trim().ToUpper())
                    {
                        case "ACCESS":
                            result = InitCopyAccess2Oracle() ?
                                CopyAccess2Oracle(worker, e) : "Init Copy Access to Oracle failed"; break;
                        case "SQLSERVER":
                            result = InitCopySql2Oracle() ?
                                CopySql2Oracle(worker, e) : "Init Copy Sql to Oracle failed"; break;
                        case "LOCALORA":
                            result = InitCopyOracle2Oracle() ?
                                CopyOracle2Oracle(worker, e) : "Init Copy Oracle to Oracle failed"; break;
                        default: break;
                    }

                    break;
                default:
                    break;
            }

            // Upper-casing lets one test catch both the lower-case "failed" texts of the Init
            // branches and the "Failed" texts of the copy methods.
            if (result.ToUpper().IndexOf("FAIL") != -1)
            {
                // A failed Init may leave the connections it opened before the failing one.
                CloseAll();
                // The status string becomes the exception message, so whoever handles the worker's
                // error sees that text.
                throw new Exception(result);
            }


            return result;

        }
		#endregion

		#region Private Methods

        #region Copy From Access to Sql
        /// <summary>
        /// Event form of the Access-to-SQL Server copy. It parses the Access schema into
        /// mTableList, clears the target's tables, creates the new ones, inserts the rows, closes
        /// the connections and notifies. Any exception is swallowed after the target tables are
        /// cleared again and the connections are closed, so no finished notification is raised in
        /// that case.
        /// </summary>
        private void CopyAccess2Sql()
        {
            try
            {
				// Reads the source through the OLE DB connection that InitCopyAccess2Sql opened.
				// The result replaces the table list that the create and insert steps walk.
				mTableList = ParseAccessDB(mSourceDBConnectionObj.OleDbConnection,Table);
				// Clearing runs before creation so that the CREATE statements do not meet tables
				// left over from an earlier run.
				CleanTargetDBTablesByDBType(DBType.MSSQL);
				DoCreateTables4SQL(DBType.ACCESS);
				DoInsertDataIntoTablesSQL(DBType.ACCESS);
				CloseAll();
				OnFinisheNotify(this,Prepend + ",Copy Access to SQL Finished");
			}
			catch{
				CleanTargetDBTablesByDBType(DBType.MSSQL);
				CloseAll();
			}
		}
        /// <summary>
        /// Worker form of the Access-to-SQL Server copy. The result starts as the Canceled text and
        /// changes only in three cases: the Finished text when every step completes, the parsing
        /// failure when the parser returns null, or the failure text on an exception. A cancel
        /// during table creation or data insertion therefore leaves the Canceled text. The finally
        /// block closes the connections on every path.
        /// </summary>
        private string CopyAccess2Sql(BackgroundWorker worker, DoWorkEventArgs e)
        {
            string result = "Copy Access to MS SQL Canceled";
            try
            {
                mTableList = ParseAccessDB(mSourceDBConnectionObj.OleDbConnection, Table, worker, e);
                // A null table list means the parser produced no schema. This parse overload also
                // receives worker and e.
                if (mTableList != null)
                {
                    if (DoCreateTables4SQL(DBType.ACCESS, worker, e))
                    {
                        int n = DoInsertDataIntoTablesSQL(DBType.ACCESS, worker, e);
                        // The insert step returns 1 after the last table and -1 when cancellation
                        // was requested, so only a full pass produces the Finished text.
                        if (n > 0)
                        {
                            result = Prepend + ",Copy Access to MS SQL Finished";
                        }
                    }

                }
                else
                {
                    result = "Copy Access to MS SQL Failed at Parsing Tables";
                }

            }
            catch
            {
                // Only the exception path clears the target tables. A cancelled copy keeps the
                // tables and rows already written.
                result = "Copy Access to MS SQL Failed.";
                CleanTargetDBTablesByDBType(DBType.MSSQL);
            }
            finally
            {
                CloseAll();
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Event form of the Oracle-to-SQL Server copy. It runs in the same order as
        /// CopyAccess2Sql, but parses the source with ParseOracleDB and uses the Oracle-to-SQL
        /// column mapping.
        /// </summary>
        private void CopyOracle2Sql()
		{
			try
			{
				mTableList = ParseOracleDB(mSourceDBConnectionObj.OleDbConnection,Table);
				CleanTargetDBTablesByDBType(DBType.MSSQL);
				DoCreateTables4SQL(DBType.ORACLE);
				DoInsertDataIntoTablesSQL(DBType.ORACLE);
				CloseAll();
				OnFinisheNotify(this,Prepend + ",Copy Oracle to SQL Finished");
			}
			catch{
				CleanTargetDBTablesByDBType(DBType.MSSQL);
				CloseAll();
			}
		}
        /// <summary>
        /// Worker form of the Oracle-to-SQL Server copy. Its result strings and cleanup follow
        /// CopyAccess2Sql, with the source read by ParseOracleDB.
        /// </summary>
        private string CopyOracle2Sql(BackgroundWorker worker, DoWorkEventArgs e)
        {
            string result = "Copy Oracle to MS SQL Canceled";
            try
            {
                mTableList = ParseOracleDB(mSourceDBConnectionObj.OleDbConnection, Table, worker, e);
                if (mTableList != null)
                {
                    if (DoCreateTables4SQL(DBType.ORACLE, worker, e))
                    {
                        int n = DoInsertDataIntoTablesSQL(DBType.ORACLE, worker, e);
                        if (n > 0)
                        {
                            result = Prepend + ",Copy Oracle to MS SQL Finished";
                        }
                    }

                }
                else
                {
                    result = "Copy Oracle to MS SQL Failed at Parsing Tables";
                }

            }
            catch
            {
                result = "Copy Oracle to MS SQL Failed.";
                CleanTargetDBTablesByDBType(DBType.MSSQL);
            }
            finally
            {
                CloseAll();
            }
            return result;
        }
		
		/// <summary>
		/// Event form of the SQL Server-to-SQL Server copy. It uses ParseMSSqlDB and the SQL-to-SQL
		/// column mapping in the same clear, create, insert, close and notify order.
		/// </summary>
		private void CopySql2Sql() 
		{
			try
			{
				mTableList = ParseMSSqlDB(mSourceDBConnectionObj.OleDbConnection,Table);
				CleanTargetDBTablesByDBType(DBType.MSSQL);
				DoCreateTables4SQL(DBType.MSSQL);
				DoInsertDataIntoTablesSQL(DBType.MSSQL);
				CloseAll();
				OnFinisheNotify(this,Prepend + ",Copy SQL to SQL Finished");
			}
			catch{
				CleanTargetDBTablesByDBType(DBType.MSSQL);
				CloseAll();
			}
		}
        /// <summary>
        /// Worker form of the SQL Server-to-SQL Server copy; the Canceled, Finished and Failed
        /// results arise as in CopyAccess2Sql.
        /// </summary>
        private string CopySql2Sql(BackgroundWorker worker, DoWorkEventArgs e)
        {
            string result = "Copy MS SQL to MS SQL Canceled";
            try
            {
                mTableList = ParseMSSqlDB(mSourceDBConnectionObj.OleDbConnection, Table, worker, e);
                if (mTableList != null)
                {
                    if (DoCreateTables4SQL(DBType.MSSQL, worker, e))
                    {
                        int n = DoInsertDataIntoTablesSQL(DBType.MSSQL, worker, e);
                        if (n > 0)
                        {
                            result = Prepend + ",Copy MS SQL to MS SQL Finished";
                        }
                    }

                }
                else
                {
                    result = "Copy MS SQL to MS SQL Failed at Parsing Tables";
                }

            }
            catch
            {
                result = "Copy MS SQL to MS SQL Failed.";
                CleanTargetDBTablesByDBType(DBType.MSSQL);
            }
            finally
            {
                CloseAll();
            }
            return result;
        }

        #region Init Copy from Access to Sql
        /// <summary>
        /// Opens the Access source over OLE DB, and the SQL Server target over both OLE DB and
        /// SqlClient. It returns false at the first connection that comes back null, and
        /// connections opened before that point stay open until the caller's CloseAll. It then
        /// loads the Access schema and prepares the T_PROJECT record; any exception turns into
        /// CloseAll and false.
        /// </summary>
        private bool InitCopyAccess2Sql()
        {
            bool result = false;
            
            mSourceDBConnectionObj.OleDbConnection = GetOleDbAccessConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.OleDbConnection == null) return false;
            
            mTargetDBConnectionObj.OleDbConnection = GetOleDbMSSqlConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.OleDbConnection == null) return false;            
            mTargetDBConnectionObj.SqlMSSqlConnection = GetSqlMSSqlConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.SqlMSSqlConnection == null) return false;
            
            try 
        	{	        
                // The Access schema is read without a prefix. The T_PROJECT step runs only when
                // the schema read succeeded, and its bool becomes the result.
                result = SetSchemaTableFromAccess(mSourceDBConnectionObj.OleDbConnection);    
                if(result)
                    result = SetTProject4SQL(DBType.ACCESS,DBType.MSSQL,mSourceProjectCopy.Prepend);
            }
        	catch
        	{
        	    CloseAll();
                return false;
        	}
            return result;
        }
        #endregion
        #region Init Copy from Oracle to Sql
        /// <summary>
        /// Same order as InitCopyAccess2Sql, with two differences: the Oracle source needs both an
        /// OLE DB and an OracleClient connection, and its schema is read filtered by the source
        /// project's prefix.
        /// </summary>
        private bool InitCopyOracle2Sql()
        {
            bool result = false;
            
            mSourceDBConnectionObj.OleDbConnection = GetOleDbOracleConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.OleDbConnection == null) return false;
            mSourceDBConnectionObj.OracleClientDBConnection = GetOracleClientDBConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.OracleClientDBConnection == null) return false;
            
            mTargetDBConnectionObj.OleDbConnection = GetOleDbMSSqlConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.OleDbConnection == null) return false;
            mTargetDBConnectionObj.SqlMSSqlConnection = GetSqlMSSqlConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.SqlMSSqlConnection == null) return false; 
            
            try 
        	{	        
                // SetSchemaTableWithPrepend receives the source prefix, so only that project's
                // tables are described; the Access path reads without one.
                result = SetSchemaTableWithPrepend(mSourceDBConnectionObj.OleDbConnection,mSourceProjectCopy.Prepend);    
                if(result)
                    result = SetTProject4SQL(DBType.ORACLE,DBType.MSSQL,mSourceProjectCopy.Prepend);
            }
        	catch
        	{
        	    CloseAll();
                return false;
        	}
            return result;
        }
        #endregion
        #region Init Copy from Sql to Sql
        /// <summary>
        /// Same as InitCopyOracle2Sql, except that the source is SQL Server, opened over OLE DB and
        /// SqlClient.
        /// </summary>
        private bool InitCopySql2Sql()
        {
            bool result = false;
            
            mSourceDBConnectionObj.OleDbConnection = GetOleDbMSSqlConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.OleDbConnection == null) return false;
            mSourceDBConnectionObj.SqlMSSqlConnection = GetSqlMSSqlConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.SqlMSSqlConnection == null) return false;
            
            mTargetDBConnectionObj.OleDbConnection = GetOleDbMSSqlConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.OleDbConnection == null) return false;
            mTargetDBConnectionObj.SqlMSSqlConnection = GetSqlMSSqlConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.SqlMSSqlConnection == null) return false; 
            
            try 
        	{	        
                result = SetSchemaTableWithPrepend(mSourceDBConnectionObj.OleDbConnection,mSourceProjectCopy.Prepend);    
                if(result)
                    result = SetTProject4SQL(DBType.MSSQL,DBType.MSSQL,mSourceProjectCopy.Prepend);
            }
        	catch
        	{
        	    CloseAll();
                return false;
        	}
            return result;
        }
        #endregion
        #region SetTProject for SQL
        /// <summary>
        /// Builds the T_PROJECT record for a SQL Server target. A null record gives false. With a
        /// record and a Prepend_ other than "T000000_", the result is whether UpdateTProjectTable
        /// succeeded on the target. With "T000000_", it returns true without writing, and the
        /// insert steps write the record later. The Prepend parameter goes to GetTProject, while
        /// the test reads the Prepend_ member.
        /// </summary>
        private bool SetTProject4SQL(DBType SourceType,DBType TargetType,string Prepend)
		{
            bool result = false;
			mTProject = GetTProject(SourceType,TargetType,"T_PROJECT",Prepend);
            if (mTProject != null && Prepend_ != "T000000_")
			{
                result = UpdateTProjectTable("T_PROJECT", DBType.MSSQL, TProject);
			}
            else if (mTProject != null) result = true;
            return result;
		}
        #endregion
        #region Do Create Tables for SQL
        /// <summary>
        /// Event form of SQL Server table creation. Each generated statement is announced through
        /// OnProgessNotify and then executed, with no existence check. The progress count starts at
        /// TotalTable and rises by one per statement. With TotalTable = 10 and ten statements, the
        /// counts run 10 to 19, and the data step that follows starts at 20.
        /// </summary>
        private void DoCreateTables4SQL(DBType SourceDBType) 
		{					
			ArrayList mCreateTableList = GetCreateTables4SQL(SourceDBType);
			// Create tables
			IEnumerator myEnumerator = mCreateTableList.GetEnumerator();
			pArgs.Title = "Create Table:";
			int TableCount = TotalTable; 
			while (myEnumerator.MoveNext() )
			{	
                string s = (string)myEnumerator.Current;
                // The display name is taken from the statement text by Utils.GetTableNameWith
                // before the statement runs.
                pArgs.TableName = Utils.GetTableNameWith(" ", s);
				pArgs.Count = TableCount;
				OnProgessNotify(this,pArgs);
				ExecuteNonQuery(DBOrigin.Target,DBType.MSSQL,s,false);
				TableCount ++;
			}
		}
        /// <summary>
        /// Worker form of SQL Server table creation. For each statement,
        /// Utils.GetTableNameFisrtWith returns a fragment given "(" and the length of "CREATE".
        /// That fragment is used both for the existence check and after "DROP ", so an existing
        /// target table is dropped before it is created again. Returns false after setting e.Cancel
        /// when cancellation is requested, and true after the last statement.
        /// </summary>
        private bool DoCreateTables4SQL(DBType SourceDBType, BackgroundWorker worker, DoWorkEventArgs e)
        {					
			ArrayList mCreateTableList = GetCreateTables4SQL(SourceDBType);		
			
            IEnumerator myEnumerator = mCreateTableList.GetEnumerator();
			int TableCount = TotalTable; 
			while (myEnumerator.MoveNext() )
			{		
                string s = (string)myEnumerator.Current;
                string tableName = Utils.GetTableNameFisrtWith("(", s, "CREATE".Length);
                if (IsTableExisted(DBOrigin.Target, DBType.MSSQL, tableName))
                {
                    string s2 = "DROP " + tableName;
                    ExecuteNonQuery(DBOrigin.Target, DBType.MSSQL, s2, true);
                }
                  
                ExecuteNonQuery(DBOrigin.Target,DBType.MSSQL,s,false);
                // Progress is reported after the CREATE ran, and the cancel check follows. The
                // table of the current statement therefore already exists when the method stops.
                worker.ReportProgress(TableCount, (Object)("Create table " + tableName));
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return false;
                }
                TableCount++;
			}
            return true;
		}
        #endregion
        #region Do Insert Data Into Tables for SQL
        /// <summary>
        /// Event form of the SQL Server data copy. T_PROJECT is written first with the prepared
        /// record, and nothing is copied unless that write succeeds. For a non-Oracle source, each
        /// other table is read into one DataTable, which is inserted only when it has rows. An
        /// Oracle source yields a list of DataTables that are inserted one after another. Progress
        /// counts start at 2 * TotalTable.
        /// </summary>
        private void DoInsertDataIntoTablesSQL(DBType SourceDBType)
        {
            if (UpdateTProjectTable("T_PROJECT", DBType.MSSQL, TProject))
            {
                IEnumerator myEnumerator = TableList.GetEnumerator();
                int TableCount = 2 * TotalTable;
                pArgs.Title = "Copy Data Into:";
                while (myEnumerator.MoveNext())
                {
                    Table t = (Table)myEnumerator.Current;
                    pArgs.TableName = GetTargetTableName(SourceDBType, DBType.MSSQL, t.Name, Prepend_);
                    pArgs.Count = TableCount;
                    OnProgessNotify(this, pArgs);
                    // T_PROJECT rows are not copied from the source; the target receives only the
                    // record written by UpdateTProjectTable.
                    if (t.Name.Trim().ToUpper() != "T_PROJECT")
                    {
                        if (SourceDBType != DBType.ORACLE)
                        {
                            // Rows are read by source table name, and InsertDataRowIntoTable
                            // receives Prepend_ along with the table description to reach the
                            // target table.
                            System.Data.DataTable dt = GetDataTable(DBOrigin.Source, SourceDBType, t.Name);
                            if (dt.Rows.Count > 0)
                            {
                                InsertDataRowIntoTable(SourceDBType, DBType.MSSQL, t, dt, Prepend_);
                            }
                        }
                        else
                        {
                            // The Oracle overload of GetDataTable takes no DBType and returns an
                            // ArrayList of DataTables. Each one goes to the same insert call, and
                            // empty ones are not skipped here.
                            ArrayList tableLst = GetDataTable(DBOrigin.Source, t.Name);
                            IEnumerator myEnumerator2 = tableLst.GetEnumerator();
                            while (myEnumerator2.MoveNext())
                            {
                                System.Data.DataTable dt = (System.Data.DataTable)myEnumerator2.Current;
                                InsertDataRowIntoTable(SourceDBType, DBType.MSSQL, t, dt, Prepend_);
                            }
                        }
                    }
                    TableCount++;
                }
            }
        }
        /// <summary>
        /// Worker form of the SQL Server data copy. T_PROJECT is written here only for the
        /// "T000000_" prefix, because for other prefixes SetTProject4SQL wrote it during Init; the
        /// bool from this write is not checked. Returns -1 after setting e.Cancel on cancellation.
        /// Otherwise it runs UpdateProjectIDInTargetTableList after the last table and returns 1.
        /// </summary>
        private int DoInsertDataIntoTablesSQL(DBType SourceDBType, BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (Prepend_ == "T000000_")
            {
                UpdateTProjectTable("T_PROJECT", DBType.MSSQL, TProject);
            }
            IEnumerator myEnumerator = TableList.GetEnumerator();
            int TableCount = 2 * TotalTable;
            while (myEnumerator.MoveNext())
            {
                Table t = (Table)myEnumerator.Current;
                if (t.Name.Trim().ToUpper() != "T_PROJECT")
                {
                    if (SourceDBType != DBType.ORACLE)
                    {
                        System.Data.DataTable dt = GetDataTable(DBOrigin.Source, SourceDBType, t.Name);
                        if (dt.Rows.Count > 0)
                        {
                            InsertDataRowIntoTable(SourceDBType, DBType.MSSQL, t, dt, Prepend_);
                        }
                    }
                    else
                    {
                        ArrayList tableLst = GetDataTable(DBOrigin.Source, t.Name);
                        IEnumerator myEnumerator2 = tableLst.GetEnumerator();
                        while (myEnumerator2.MoveNext())
                        {
                            System.Data.DataTable dt = (System.Data.DataTable)myEnumerator2.Current;
                            InsertDataRowIntoTable(SourceDBType, DBType.MSSQL, t, dt, Prepend_);
                        }
                    }
                }
                // The message uses the target name from GetTargetTableName and is reported once
                // the table's rows are in. The cancel check comes after, so the current table is
                // complete when the method stops.
                worker.ReportProgress(TableCount, (Object)("Copy data into " + GetTargetTableName(SourceDBType, DBType.MSSQL ,t.Name, Prepend_)));
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return -1;
                }
                TableCount++;
            }
            // Runs only after every table has been copied, never on the cancel path.
            UpdateProjectIDInTargetTableList(DBType.MSSQL);
            return 1;
        }
        #endregion
        #region Get Create Tables List for SQL
        /// <summary>
        /// Turns TableList into one CREATE string per table. With the "T000000_" prefix, T_PROJECT
        /// is included and created with an empty prefix, so it keeps the plain name T_PROJECT. With
        /// any other prefix, T_PROJECT is left out and only the project's own tables are created.
        /// </summary>
        private ArrayList GetCreateTables4SQL(DBType SourceDBType) 
		{
			ArrayList mCreateTableList = new ArrayList();		
			
			IEnumerator myEnumerator = TableList.GetEnumerator();
			// Create tables
			if(Prepend_ == "T000000_")
			{
				while (myEnumerator.MoveNext() )
				{	
					Table t = (Table)myEnumerator.Current;
					if( t.Name.Trim().ToUpper() != "T_PROJECT")
					{
                        mCreateTableList.Add(WriteCreateTables4SQL(SourceDBType, t, Prepend_));
					}
					else
					{
                        mCreateTableList.Add(WriteCreateTables4SQL(SourceDBType, t, ""));
					}
				}
			}
			else
			{
				while (myEnumerator.MoveNext() )
				{	
					Table t = (Table)myEnumerator.Current;
					if(t.Name.Trim().ToUpper() != "T_PROJECT")
					{
                        mCreateTableList.Add(WriteCreateTables4SQL(SourceDBType, t, Prepend_));
					}
				}
			}
			return mCreateTableList;
		}
		
        /// <summary>
        /// Assembles one SQL Server batch for a table. It writes "CREATE TABLE name (", then the
        /// columns in Position order, then the primary key constraints, then ");", and appends any
        /// CREATE INDEX statements to the same string. For an Access source the name is the prefix
        /// plus the table name; for other sources the name first passes through
        /// Utils.GetTableNameNoPrepend. The resulting name is also added to mTableListTarget.
        /// </summary>
        private string WriteCreateTables4SQL(DBType SourceDBType, Table t,string prepend)
		{
			string sqlCreate = "";
			
			string tName = "";
			if(SourceDBType == DBType.ACCESS)
			{
                tName = prepend + t.Name;
			}
			else
			{
                tName = prepend + Utils.GetTableNameNoPrepend(t.Name, prepend);
			}
            sqlCreate += string.Format("CREATE TABLE {0} (", tName);
			mTableListTarget.Add(tName);
            // A SortedList keyed by Position orders the columns. Two columns with the same
            // Position make SortedList.Add throw ArgumentException, which lands in the calling
            // copy method's catch.
            SortedList sl = new SortedList();
			foreach(DictionaryEntry dc in t.Columns)
			{
				sl.Add(((Column)dc.Value).Position,(Column)dc.Value);
			}
			foreach(DictionaryEntry dt in sl)
			{
				if(SourceDBType == DBType.ACCESS)
				{
					sqlCreate += WriteColumnAccess2SQL((Column)dt.Value) + ",";
				}
				else if(SourceDBType == DBType.ORACLE)
				{
					sqlCreate += WriteColumnOracle2SQL((Column)dt.Value) + ",";
				}
				else
				{
					sqlCreate += WriteColumnSQL2SQL((Column)dt.Value) + ",";
				}
			}
			foreach(PrimaryKey pkey in t.PrimaryKeys)
			{
                sqlCreate += WritePrymaryKeySQL(SourceDBType, pkey, prepend);
			}
			// Every column and key fragment ends with a comma, so removing the last character
			// closes the list. Example: Access table Items, prefix P1_, with columns ID (Position
			// 0, code 8, not nullable) and Name (Position 1, code 2, length 50, nullable), no
			// defaults, keys or indexes, gives "CREATE TABLE P1_Items ([ID] INTEGER NOT
			// NULL,[Name] VARCHAR(50));".
			sqlCreate = sqlCreate.Remove(sqlCreate.Length - 1,1);//Remove the last char ','
            sqlCreate += string.Format(");");
			// Index statements receive the source table name t.Name, which WriteIndex4SQL prefixes
			// the same way as the table name.
			foreach(Index index in t.Indexes)
			{
                sqlCreate += WriteIndex4SQL(SourceDBType, index,t.Name, prepend);
			}
			return sqlCreate;
		}
        /// <summary>
        /// Maps a column's numeric type code to a type name placed after the bracketed column name.
        /// Codes 0 and 8 both become INTEGER, codes 1 and 2 use c.Length, and a code with no case
        /// leaves the type out. UNIQUE, NOT NULL and DEFAULT follow in that order, with
        /// DefaultValue written into the statement as given.
        /// </summary>
        public static string WriteColumnAccess2SQL(Column c)
        {
            string sql = "";
            sql = sql + "[" + c.Name + "]";
            switch (c.ColumnType)
            {
                case 0:
				case 8: sql += " INTEGER";break;
				case 9: sql += " FLOAT";break;
				case 1: sql += string.Format(" CHAR({0})", c.Length);break;
				case 2: sql += string.Format(" VARCHAR({0})", c.Length);break;
				case 3: sql += " MEMO";break;
				case 4: sql += " DATETIME";break;
				case 7: sql += " CURRENCY";break;
				case 5: sql += " image";break;
				case 6: sql += " BIT";break;
            }
            if (c.Unique)
                sql += " UNIQUE";
            if (!c.Nullable)
                sql += " NOT NULL";
            if (c.DefaultValue != "")
                sql = sql + " DEFAULT " + c.DefaultValue;
            return sql;
        }

        /// <summary>
        /// Type mapping for columns read from Oracle, which use their own code set. Codes 1 and 2
        /// both become image, codes 5 and 15 both become VARCHAR with the column length, and codes
        /// 4 and 7 add no type, the same as a code with no case.
        /// </summary>
        public static string WriteColumnOracle2SQL(Column c)
        {
            string sql = "";
            sql = sql + "[" + c.Name + "]";
            switch (c.ColumnType)
            {
                case 6: sql += " INTEGER"; break;
                case 0: sql += " FLOAT"; break;
                case 1:
                case 2: sql += " image"; break;
                case 3: sql += string.Format(" CHAR({0})", c.Length); break;
                case 5:
                case 15: sql += string.Format(" VARCHAR({0})", c.Length); break;
                case 8: sql += " DATETIME"; break;
                case 4: break;
                case 7: break;

            }
            if (c.Unique)
                sql += " UNIQUE";
            if (!c.Nullable)
                sql += " NOT NULL";
            if (c.DefaultValue != "")
                sql = sql + " DEFAULT " + c.DefaultValue;
            return sql;
        }

        /// <summary>
        /// Type mapping for columns read from SQL Server, where several codes share a result. Codes
        /// 2 and 3 give FLOAT; 15, 17, 19 and 20 give VARCHAR; 16 and 18 give CHAR; 23 and 24 give
        /// DATETIME; 11 to 14 give image; 4 and 5 give CURRENCY; 0, 1, 8, 9, 21 and 22 give
        /// INTEGER.
        /// </summary>
        public static string WriteColumnSQL2SQL(Column c)
        {
            string sql = "";
            sql = sql + "[" + c.Name + "]";
            switch (c.ColumnType)
            {
				case	  1: sql += " INTEGER";break;
				case	  3: sql += " FLOAT";break;
				case	  2: sql += " FLOAT";break;
				case	  16: sql += string.Format(" CHAR({0})", c.Length);break;
				case	  15: 
				case	  17: sql += string.Format(" VARCHAR({0})", c.Length);break;
				case	  23: 
				case	  24: sql += " DATETIME";break;
				case	  4: 
				case	  5: sql += " CURRENCY";break;
				case	  11: 
				case	  12: 
				case	  13:
				case	  14: sql += " image";break;
				case	  6: sql += " BIT";break;
				case	  10: sql += " GUID";break;
				case	  9: sql += " INTEGER";break;
				case	  0: sql += " INTEGER";break;
				case	  8: sql += " INTEGER";break;
				case	  18: sql += String.Format(" CHAR({0})", c.Length);break;
				case	  19:
				case	  20: sql += String.Format(" VARCHAR({0})", c.Length);break;
				case	  21:
				case	  22: sql += " INTEGER";break;
            }
            if (c.Unique)
                sql += " UNIQUE";
            if (!c.Nullable)
                sql += " NOT NULL";
            if (c.DefaultValue != "")
                sql = sql + " DEFAULT " + c.DefaultValue;
            return sql;
        }
        /// <summary>
        /// Builds "CONSTRAINT name PRIMARY KEY (key)," whose trailing comma WriteCreateTables4SQL
        /// strips when this is the last fragment. The constraint name is prefixed like the table
        /// name, and PKey.Key is inserted as given.
        /// </summary>
        private string WritePrymaryKeySQL(DBType SourceDBType, PrimaryKey PKey,string prepend) 
		{
			string PKName = "";
			if(SourceDBType == DBType.ACCESS)
			{
				PKName = prepend + PKey.Name;
			}
			else
			{
                PKName = prepend + Utils.GetTableNameNoPrepend(PKey.Name, prepend);
			}
            return String.Format("CONSTRAINT {0} PRIMARY KEY ({1}),", PKName,PKey.Key);
		}
		/// <summary>
		/// Builds "CREATE [UNIQUE] INDEX name ON table (key);", prefixing the index and table names
		/// the way WriteCreateTables4SQL prefixes table names. For a non-unique index the empty
		/// string leaves two spaces between CREATE and INDEX.
		/// </summary>
		private string WriteIndex4SQL(DBType SourceDBType, Index index,string tableName,string prepend)
		{
            string unique = index.Unique ? "UNIQUE" : "";
			string indexName ="";
			string tName ="";
			if(SourceDBType == DBType.ACCESS)
			{
				indexName = prepend + index.Name;
				tName = prepend + tableName;
			}
			else
			{
                indexName = prepend + Utils.GetTableNameNoPrepend(index.Name, prepend);
                tName = prepend + Utils.GetTableNameNoPrepend(tableName, prepend);
			}
            string sqlCreateIndex = "CREATE {0} INDEX {1} ON {2} ({3});";
            return string.Format(sqlCreateIndex, unique, indexName,tName,index.Key);
		}
		#endregion

        #region Copy from Access to Oracle
        /// <summary>
        /// Event form of the Access-to-Oracle copy. It parses, clears the Oracle target tables,
        /// creates, inserts, closes and notifies, with the same exception handling as
        /// CopyAccess2Sql.
        /// </summary>
        private void CopyAccess2Oracle()
        {
            try
            {
                mTableList = ParseAccessDB(mSourceDBConnectionObj.OleDbConnection, Table);
                CleanTargetDBTablesByDBType(DBType.ORACLE);
                DoCreateTables4Oracle(DBType.ACCESS);
                DoInsertDataIntoTablesOracle(DBType.ACCESS);
                CloseAll();
                OnFinisheNotify(this, Prepend + ",Copy Access to Oracle Finished");
            }
            catch
            {
                CleanTargetDBTablesByDBType(DBType.ORACLE);
                CloseAll();
            }
        }
        /// <summary>
        /// Event form of the SQL Server-to-Oracle copy, parsing with ParseMSSqlDB and mapping
        /// columns with WriteColumnSQL2Oracle.
        /// </summary>
        private void CopySql2Oracle()
        {
            try
            {
                mTableList = ParseMSSqlDB(mSourceDBConnectionObj.OleDbConnection, Table);
                CleanTargetDBTablesByDBType(DBType.ORACLE);
                DoCreateTables4Oracle(DBType.MSSQL);
                DoInsertDataIntoTablesOracle(DBType.MSSQL);
                CloseAll();
                OnFinisheNotify(this, Prepend + ",Copy MS SQL to Oracle Finished");
            }
            catch
            {
                CleanTargetDBTablesByDBType(DBType.ORACLE);
                CloseAll();
            }
        }
        /// <summary>
        /// Event form of the Oracle-to-Oracle copy, parsing with ParseOracleDB and mapping columns
        /// with WriteColumnOracle2Oracle.
        /// </summary>
        private void CopyOracle2Oracle()
        {
            try
            {
                mTableList = ParseOracleDB(mSourceDBConnectionObj.OleDbConnection, Table);
                CleanTargetDBTablesByDBType(DBType.ORACLE);
                DoCreateTables4Oracle(DBType.ORACLE);
                DoInsertDataIntoTablesOracle(DBType.ORACLE);
                CloseAll();
                OnFinisheNotify(this, Prepend + ",Copy Oracle to Oracle Finished");
            }
            catch
            {
                CleanTargetDBTablesByDBType(DBType.ORACLE);
                CloseAll();
            }
        }
        /// <summary>
        /// Worker form of the Access-to-Oracle copy. It runs the parse, Oracle create and Oracle
        /// insert steps, clears the Oracle target tables on an exception and closes connections in
        /// finally.
        /// </summary>
        private string CopyAccess2Oracle(BackgroundWorker worker, DoWorkEventArgs e)
        {
            string result = "Copy Access to Oracle Canceled";
            try
            {
                mTableList = ParseAccessDB(mSourceDBConnectionObj.OleDbConnection, Table, worker, e);
                if (mTableList != null)
                {
                    if (DoCreateTables4Oracle(DBType.ACCESS, worker, e))
                    {
                        int n = DoInsertDataIntoTablesOracle(DBType.ACCESS, worker, e);
                        if (n > 0)
                        {
                            result = Prepend + ",Copy Access to Oracle Finished";
                        }
                    }
                    else
                    {
                        result = "Copy Access to Oracle Failed at Parsing Tables";
                    }
                }

            }
            catch
            {
                result = "Copy Access to Oracle Failed.";
                CleanTargetDBTablesByDBType(DBType.ORACLE);
            }
            finally
            {
                CloseAll();
            }
            return result;
        }
        /// <summary>
        /// Worker form of the SQL Server-to-Oracle copy. Its result strings follow CopyAccess2Sql,
        /// with Oracle cleanup on an exception.
        /// </summary>
        private string CopySql2Oracle(BackgroundWorker worker, DoWorkEventArgs e)
        {
            string result = "Copy MS SQL to Oracle Canceled";
            try
            {
                mTableList = ParseMSSqlDB(mSourceDBConnectionObj.OleDbConnection, Table, worker, e);
                if (mTableList != null)
                {
                    if (DoCreateTables4Oracle(DBType.MSSQL, worker, e))
                    {
                        int n = DoInsertDataIntoTablesOracle(DBType.MSSQL, worker, e);
                        if (n > 0)
                        {
                            result = Prepend + ",Copy MS SQL to Oracle Finished";
                        }
                    }

                }
                else
                {
                    result = "Copy MS SQL to Oracle Failed at Parsing Tables";
                }

            }
            catch
            {
                result = "Copy MS SQL to Oracle Failed.";
                CleanTargetDBTablesByDBType(DBType.ORACLE);
            }
            finally
            {
                CloseAll();
            }
            return result;
        }
        /// <summary>
        /// Worker form of the Oracle-to-Oracle copy, with the same result rules as CopySql2Oracle.
        /// </summary>
        private string CopyOracle2Oracle(BackgroundWorker worker, DoWorkEventArgs e)
        {
            string result = "Copy Oracle to Oracle Canceled";
            try
            {
                mTableList = ParseOracleDB(mSourceDBConnectionObj.OleDbConnection, Table, worker, e);
                if (mTableList != null)
                {
                    if (DoCreateTables4Oracle(DBType.ORACLE, worker, e))
                    {
                        int n = DoInsertDataIntoTablesOracle(DBType.ORACLE, worker, e);
                        if (n > 0)
                        {
                            result = Prepend + ",Copy Oracle to Oracle Finished";
                        }
                    }
 
                }
                else
                {
                    result = "Copy Oracle to Oracle Failed at Parsing Tables";
                }

            }
            catch
            {
                result = "Copy Oracle to Oracle Failed.";
                CleanTargetDBTablesByDBType(DBType.ORACLE);
            }
            finally
            {
                CloseAll();
            }
            return result;
        }
        #endregion

        #region Init Copy from Access to Oracle 
        /// <summary>
        /// Opens the Access source over OLE DB, and the Oracle target over OLE DB and OracleClient,
        /// returning false at the first null connection. It then reads the Access schema and
        /// prepares T_PROJECT for Oracle; an exception closes everything and returns false.
        /// </summary>
        private bool InitCopyAccess2Oracle()
        {
            bool result = false;

            mSourceDBConnectionObj.OleDbConnection = GetOleDbAccessConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.OleDbConnection == null) return false;

            mTargetDBConnectionObj.OleDbConnection = GetOleDbOracleConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.OleDbConnection == null) return false;
            mTargetDBConnectionObj.OracleClientDBConnection = GetOracleClientDBConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.OracleClientDBConnection == null) return false;
            
            try
            {
                result = SetSchemaTableFromAccess(mSourceDBConnectionObj.OleDbConnection);//set mTableList
                if(result)
                    result = SetTProject4Oracle(DBType.ACCESS, DBType.ORACLE, mTargetProjectCopy.Path, mSourceProjectCopy.Prepend);
            }
            catch
            {
                CloseAll();
                return false;
            }
            return result;
        }
        #endregion
        #region Init Copy from Sql to Oracle
        /// <summary>
        /// Same as InitCopyAccess2Oracle, but with a SQL Server source whose schema is read
        /// filtered by the source prefix.
        /// </summary>
        private bool InitCopySql2Oracle()
        {
            bool result = false;
            
            mSourceDBConnectionObj.OleDbConnection = GetOleDbMSSqlConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.OleDbConnection == null) return false;
            mSourceDBConnectionObj.SqlMSSqlConnection = GetSqlMSSqlConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.SqlMSSqlConnection == null) return false;
           
            mTargetDBConnectionObj.OleDbConnection = GetOleDbOracleConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.OleDbConnection == null) return false;
            mTargetDBConnectionObj.OracleClientDBConnection = GetOracleClientDBConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.OracleClientDBConnection == null) return false;
           
            try
            {
                result = SetSchemaTableWithPrepend(mSourceDBConnectionObj.OleDbConnection, mSourceProjectCopy.Prepend);//set mTableList
                if(result)
                    result = SetTProject4Oracle(DBType.MSSQL, DBType.ORACLE, mTargetProjectCopy.Path, mSourceProjectCopy.Prepend);
            }
            catch
            {
                CloseAll();
				return false;
            }		
            return result;
        }
        #endregion
        #region Init Copy from Oracle to Oracle
        /// <summary>
        /// Opens Oracle connections for both source and target, each over OLE DB and OracleClient.
        /// It then reads the source schema filtered by the source prefix and prepares T_PROJECT for
        /// the Oracle target.
        /// </summary>
        private bool InitCopyOracle2Oracle()
        {
            bool result = false;
            
            mSourceDBConnectionObj.OleDbConnection = GetOleDbOracleConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.OleDbConnection == null) return false;
            mSourceDBConnectionObj.OracleClientDBConnection = GetOracleClientDBConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.OracleClientDBConnection == null) return false;
            
            mTargetDBConnectionObj.OleDbConnection = GetOleDbOracleConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.OleDbConnection == null) return false;
            mTargetDBConnectionObj.OracleClientDBConnection = GetOracleClientDBConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.OracleClientDBConnection == null) return false;
           
            try
            {
                result = SetSchemaTableWithPrepend(mSourceDBConnectionObj.OleDbConnection, mSourceProjectCopy.Prepend);//set mTableList
                if (result)
                    SetTProject4Oracle(DBType.ORACLE, DBType.ORACLE, mTargetProjectCopy.Path, mSourceProjectCopy.Prepend);
            }
            catch
            {
                CloseAll();
				return false;
            }
            return result;
        }
        #endregion
        #region SetTProject for Oracle
        /// <summary>
        /// Oracle counterpart of SetTProject4SQL. A null record gives false. A prefix other than
        /// "T000000_" writes the record to the Oracle T_PROJECT and returns that outcome. With
        /// "T000000_" it returns true and leaves the write to the insert step.
        /// </summary>
        private bool SetTProject4Oracle(DBType SourceDBType,DBType TargetDBType,string ProjectPath,string Prepend)
		{
            bool result = false;
			mTProject = GetTProject(SourceDBType,TargetDBType,"T_PROJECT",Prepend);
            if (mTProject != null && Prepend_ != "T000000_")
			{
                result = UpdateTProjectTable("T_PROJECT", DBType.ORACLE, TProject);
			}
            else if (mTProject != null) result = true;
            return result;
		}
        #endregion
        #region Do Create Tables for Oracle
        /// <summary>
        /// Event form of Oracle table creation. It works over a list in which each table's CREATE
        /// TABLE is followed by separate CREATE INDEX entries. Notifications are thinned to at most
        /// TotalTable + 1: one every increment statements while i / increment stays at most
        /// TotalTable. Example: TotalTable = 10 and 25 statements give increment 2, notifications
        /// at i = 0, 2, …, 20 with counts 10 to 20, and none for i = 22 and 24.
        /// </summary>
        private void DoCreateTables4Oracle(DBType SourceDBType)
        {
            ArrayList mCreateTableList = GetCreateTablesList4Oracle(SourceDBType);
            // Create tables
            IEnumerator myEnumerator = mCreateTableList.GetEnumerator();

            int TableCount = TotalTable; 
            int n = mCreateTableList.Count;
            // Integer division: the number of statements per progress step. Each table contributes
            // one CREATE TABLE statement plus one per index, but T_PROJECT is left out when the
            // target already holds projects, so n can be below TotalTable and the step is at least 1.
            int increment = Math.Max(n / TableCount, 1);
            int percentage = 0;
            int i = 0;

            pArgs.TableName = "Create Table:";
            while (myEnumerator.MoveNext())
            {
                if ((i % increment == 0) && (i / increment <= TableCount))
                {
                    pArgs.TableName = Utils.GetTableNameWith(" ", (string)myEnumerator.Current);
                    pArgs.Count = percentage + TableCount;
                    OnProgessNotify(this, pArgs);
                    percentage++;
                }

                // Every statement runs whether or not a notification was raised for it. This form
                // has no existence check and no drop.
                ExecuteNonQuery(DBOrigin.Target, DBType.ORACLE, (string)myEnumerator.Current, false);
                i++;
                
            }
        }
        /// <summary>
        /// Worker form of Oracle table creation. percentage starts at TotalTable and rises on the
        /// same thinned schedule as the event form, before each statement is handled. With
        /// TotalTable = 10 and 25 statements, the reported values stay between 11 and 21. Only
        /// CREATE TABLE statements check for and drop an existing table and report progress; index
        /// statements just run. Cancellation is tested after each statement.
        /// </summary>
        private bool DoCreateTables4Oracle(DBType SourceDBType, BackgroundWorker worker, DoWorkEventArgs e)
        {
            ArrayList mCreateTableList = GetCreateTablesList4Oracle(SourceDBType);

            IEnumerator myEnumerator = mCreateTableList.GetEnumerator();
            int TableCount = TotalTable;
            int n = mCreateTableList.Count; //lines of sql executed.
            int increment = Math.Max(n / TableCount, 1);
            int percentage = TableCount;
            int i = 0;

            while (myEnumerator.MoveNext())
            {
                if ((i % increment == 0) && (i / increment <= TableCount))
                {
                    percentage++;
                }

                string s = (string)myEnumerator.Current;
                // Contains is case-sensitive and matches the upper-case "CREATE TABLE" that
                // WriteCreateTables4Oracle writes. Index entries from WriteIndex4Oracle read
                // "CREATE ... INDEX" instead.
                if (s.Contains("CREATE TABLE"))
                {
                    string tableName = Utils.GetTableNameFisrtWith("(", s, "CREATE".Length);
                    if (IsTableExisted(DBOrigin.Target, DBType.ORACLE, tableName))
                    {
                        string s2 = "DROP " + tableName;
                        ExecuteNonQuery(DBOrigin.Target, DBType.ORACLE, s2, true);
                    }

                    worker.ReportProgress(percentage, (Object)("Create table " + tableName));
                }   
                
                ExecuteNonQuery(DBOrigin.Target, DBType.ORACLE, s, false);
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return false;
                }
                i++;
            }
            return true;
        }
        #endregion
        #region Do Insert Data Into Tables for Oracle
        /// <summary>
        /// Event form of the Oracle data copy. Like DoInsertDataIntoTablesSQL, it copies nothing
        /// unless T_PROJECT is written first, skips T_PROJECT's own rows, and inserts Oracle-source
        /// data as a list of DataTables.
        /// </summary>
        private void DoInsertDataIntoTablesOracle(DBType SourceDBType)
        {
            if (UpdateTProjectTable("T_PROJECT", DBType.ORACLE, TProject))
            {
                IEnumerator myEnumerator = TableList.GetEnumerator();
                int TableCount = 2 * TotalTable;
                pArgs.Title = "Copy Data Into:";
                while (myEnumerator.MoveNext())
                {
                    Table t = (Table)myEnumerator.Current;
                    pArgs.TableName = GetTargetTableName(SourceDBType, DBType.ORACLE, t.Name, Prepend_);
                    pArgs.Count = TableCount;
                    OnProgessNotify(this, pArgs);
                    if (t.Name.Trim().ToUpper() != "T_PROJECT")
                    {
                        if (SourceDBType != DBType.ORACLE)
                        {
                            System.Data.DataTable dt = GetDataTable(DBOrigin.Source, SourceDBType, t.Name);
                            if (dt.Rows.Count > 0)
                            {
                                InsertDataRowIntoTable(SourceDBType, DBType.ORACLE, t, dt, Prepend_);
                            }
                        }
                        else
                        {
                            ArrayList tableLst = GetDataTable(DBOrigin.Source, t.Name);
                            IEnumerator myEnumerator2 = tableLst.GetEnumerator();
                            while (myEnumerator2.MoveNext())
                            {
                                System.Data.DataTable dt = (System.Data.DataTable)myEnumerator2.Current;
                                InsertDataRowIntoTable(SourceDBType, DBType.ORACLE, t, dt, Prepend_);
                            }
                        }
                    }
                    TableCount++;
                }
            }
        }
        /// <summary>
        /// Worker form of the Oracle data copy. Like the SQL Server worker form, it writes
        /// T_PROJECT here only for the "T000000_" prefix and returns -1 on cancellation. After the
        /// last table it runs UpdateProjectIDInTargetTableList with DBType.ORACLE and returns 1.
        /// </summary>
        private int DoInsertDataIntoTablesOracle(DBType SourceDBType, BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (Prepend_ == "T000000_")
            {
                UpdateTProjectTable("T_PROJECT", DBType.ORACLE, TProject);
            }
            IEnumerator myEnumerator = TableList.GetEnumerator();
            int TableCount = 2 * TotalTable;
            while (myEnumerator.MoveNext())
            {
                Table t = (Table)myEnumerator.Current;
                if (t.Name.Trim().ToUpper() != "T_PROJECT")
                {
                    if (SourceDBType != DBType.ORACLE)
                    {
                        System.Data.DataTable dt = GetDataTable(DBOrigin.Source, SourceDBType, t.Name);
                        if (dt.Rows.Count > 0)
                        {
                            InsertDataRowIntoTable(SourceDBType, DBType.ORACLE, t, dt, Prepend_);
                        }
                    }
                    else
                    {
                        ArrayList tableLst = GetDataTable(DBOrigin.Source, t.Name);
                        IEnumerator myEnumerator2 = tableLst.GetEnumerator();
                        while (myEnumerator2.MoveNext())
                        {
                            System.Data.DataTable dt = (System.Data.DataTable)myEnumerator2.Current;
                            InsertDataRowIntoTable(SourceDBType, DBType.ORACLE, t, dt, Prepend_);
                        }
                    }
                }
                // Progress and the cancel check follow each table's insert. T_PROJECT is reported
                // too, although none of its rows are copied.
                worker.ReportProgress(TableCount, (Object)("Copy data into " + GetTargetTableName(SourceDBType ,DBType.ORACLE, t.Name, Prepend_)));
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return -1;
                }
                TableCount++;
            }
            UpdateProjectIDInTargetTableList(DBType.ORACLE);
            return 1;
        }
        #endregion
        #region Get Create Tables List for Oracle 
        /// <summary>
        /// Builds the Oracle statement list: each table contributes its CREATE TABLE entry followed
        /// by one entry per index, so the list grows beyond the table count whenever indexes exist.
        /// T_PROJECT follows the same rule as for SQL Server: included with no prefix under
        /// "T000000_", left out otherwise.
        /// </summary>
        private ArrayList GetCreateTablesList4Oracle(DBType SourceDBType)
        {
            ArrayList mCreateTableList = new ArrayList();

            IEnumerator myEnumerator = TableList.GetEnumerator();
            // Create tables
            if (Prepend_ == "T000000_")
            {
                while (myEnumerator.MoveNext())
                {
                    Table t = (Table)myEnumerator.Current;
                    if (t.Name.Trim().ToUpper() != "T_PROJECT")
                    {
                        mCreateTableList.Add(WriteCreateTables4Oracle(SourceDBType, t, Prepend_));
                        foreach (Index index in t.Indexes)
                        {
                            mCreateTableList.Add(WriteIndex4Oracle(SourceDBType, index, t.Name, Prepend_));
                        }
                    }
                    else
                    {
                        mCreateTableList.Add(WriteCreateTables4Oracle(SourceDBType, t, ""));
                        foreach (Index index in t.Indexes)
                        {
                            mCreateTableList.Add(WriteIndex4Oracle(SourceDBType, index, t.Name, ""));
                        }
                    }
                }
            }
            else
            {
                while (myEnumerator.MoveNext())
                {
                    Table t = (Table)myEnumerator.Current;
                    if (t.Name.Trim().ToUpper() != "T_PROJECT")
                    {
                        mCreateTableList.Add(WriteCreateTables4Oracle(SourceDBType, t, Prepend_));
                        foreach (Index index in t.Indexes)
                        {
                            mCreateTableList.Add(WriteIndex4Oracle(SourceDBType, index, t.Name, Prepend_));
                        }
                    }
                    
                }
            }
            return mCreateTableList;
        }

        /// <summary>
        /// Builds an Oracle CREATE TABLE statement with unbracketed column names, columns in
        /// Position order and primary key constraints, closed with ")" and no semicolon.
        /// GetCreateTablesList4Oracle produces the indexes separately. The name rule and the
        /// mTableListTarget entry match WriteCreateTables4SQL.
        /// </summary>
        private string WriteCreateTables4Oracle(DBType SourceDBType, Table t,string prepend) 
		{
			string sqlCreate = "";
			string tName = "";
			if(SourceDBType == DBType.ACCESS)
			{
				tName = prepend + t.Name;
			}
			else
			{
                tName = prepend + Utils.GetTableNameNoPrepend(t.Name, prepend);
			}
            sqlCreate += String.Format("CREATE TABLE {0} (", tName);
            mTableListTarget.Add(tName);
            // As in the SQL Server form, a repeated Position makes SortedList.Add throw
            // ArgumentException.
            SortedList sl = new SortedList();
			foreach(DictionaryEntry dc in t.Columns)
			{
				sl.Add(((Column)dc.Value).Position,(Column)dc.Value);
			}
			foreach(DictionaryEntry dt in sl)
			{
				if(SourceDBType == DBType.ACCESS)
				{
                    sqlCreate = sqlCreate + WriteColumnAccess2Oracle((Column)dt.Value) + ",";
				}
				else if(SourceDBType == DBType.MSSQL)
				{
                    sqlCreate = sqlCreate + WriteColumnSQL2Oracle((Column)dt.Value) + ",";
				}
				else
				{
                    sqlCreate = sqlCreate + WriteColumnOracle2Oracle((Column)dt.Value) + ",";
				}
			}
			foreach(PrimaryKey pkey in t.PrimaryKeys)
			{
				sqlCreate += WritePrymaryKeyOracle(SourceDBType,pkey,prepend);
			}
			// Removing the last character drops the comma after the last column or constraint
			// before ")" is added.
			sqlCreate = sqlCreate.Remove(sqlCreate.Length - 1,1);//Remove the last char ','
            sqlCreate += ")";

			return sqlCreate;
		}
        /// <summary>
        /// Maps Access column codes to Oracle types using the same case set as
        /// WriteColumnAccess2SQL. Codes 0 and 8 give NUMBER(10), 7 and 9 give NUMBER, 6 gives
        /// NUMBER(1), and codes 1 and 2 use c.Length with CHAR or VARCHAR2. The column name is
        /// written without brackets.
        /// </summary>
        public static string WriteColumnAccess2Oracle(Column c)
        {
            string sql = "";
            sql = sql + c.Name;
            switch (c.ColumnType)
            {
                case 0:
                case 8: sql += " NUMBER(10)"; break;
                case 9: sql += " NUMBER"; break;
                case 1: sql += string.Format(" CHAR({0})", c.Length); break;
                case 2: sql += string.Format(" VARCHAR2({0})", c.Length); break;
                case 3: sql += " CLOB"; break;
                case 4: sql += " DATE"; break;
                case 7: sql += " NUMBER"; break;
                case 5: sql += " BLOB"; break;
                case 6: sql += " NUMBER(1)"; break;
            }
            if (c.Unique)
                sql += " UNIQUE";
            if (!c.Nullable)
                sql += " NOT NULL";
            if (c.DefaultValue != "")
                sql = sql + " DEFAULT " + c.DefaultValue;
            return sql;
        }

        /// <summary>
        /// Oracle-to-Oracle mapping over the Oracle code set. Codes 1 and 2 give BLOB, 5 and 15
        /// give VARCHAR2 with the length, 6 gives NUMBER(10), and 4 and 7 add no type.
        /// </summary>
        public static string WriteColumnOracle2Oracle(Column c)
        {
            string sql = "";
            sql = sql + c.Name;
            switch (c.ColumnType)
            {
                case 6: sql += " NUMBER(10)"; break;
                case 0: sql += " NUMBER"; break;
                case 1:
                case 2: sql += " BLOB"; break;
                case 3: sql += string.Format(" CHAR({0})", c.Length); break;
                case 5:
                case 15: sql += string.Format(" VARCHAR2({0})", c.Length); break;
                case 8: sql += " DATE"; break;
                case 4: break;
                case 7: break;

            }
            if (c.Unique)
                sql += " UNIQUE";
            if (!c.Nullable)
                sql += " NOT NULL";
            if (c.DefaultValue != "")
                sql = sql + " DEFAULT " + c.DefaultValue;
            return sql;
        }
        /// <summary>
        /// SQL Server-to-Oracle mapping. Code 6 gives an unsized CHAR; codes 0, 1, 8, 9, 21 and 22
        /// give NUMBER(10); codes 2, 3, 4, 5 and 10 give NUMBER.
        /// </summary>
        public static string WriteColumnSQL2Oracle(Column c)
        {
            string sql = "";
            sql = sql + c.Name;
            switch (c.ColumnType)
            {
                case 1: sql += " NUMBER(10)"; break;
                case 3: sql += " NUMBER"; break;
                case 2: sql += " NUMBER"; break;
                case 16: sql += string.Format(" CHAR({0})", c.Length); break;
                case 15:
                case 17: sql += string.Format(" VARCHAR2({0})", c.Length); break;
                case 23:
                case 24: sql += " DATE"; break;
                case 4:
                case 5: sql += " NUMBER"; break;
                case 11:
                case 12:
                case 13:
                case 14: sql += " BLOB"; break;
                case 6: sql += " CHAR"; break;
                case 10: sql += " NUMBER"; break;
                case 9: sql += " NUMBER(10)"; break;
                case 0: sql += " NUMBER(10)"; break;
                case 8: sql += " NUMBER(10)"; break;
                case 18: sql += string.Format(" CHAR({0})", c.Length); break;
                case 19:
                case 20: sql += string.Format(" VARCHAR2({0})", c.Length); break;
                case 21:
                case 22: sql += " NUMBER(10)"; break;
            }
            if (c.Unique)
                sql += " UNIQUE";
            if (!c.Nullable)
                sql += " NOT NULL";
            if (c.DefaultValue != "")
                sql = sql + " DEFAULT " + c.DefaultValue;
            return sql;
        }
		/// <summary>
		/// Oracle form of the primary key fragment. It has a leading space and a trailing comma,
		/// which WriteCreateTables4Oracle removes when the fragment is last.
		/// </summary>
		private string WritePrymaryKeyOracle(DBType SourceDBType, PrimaryKey PKey,string prepend) 
		{
			string PKName = "";
			if(SourceDBType == DBType.ACCESS)
			{
				PKName = prepend + PKey.Name;
			}
			else
			{
                PKName = prepend + Utils.GetTableNameNoPrepend(PKey.Name, prepend);
			}
            return String.Format(" CONSTRAINT {0} PRIMARY KEY ({1}),", PKName, PKey.Key);
		}
		/// <summary>
		/// Builds " CREATE [UNIQUE] INDEX name ON table (key)" with no semicolon, as a separate
		/// list entry, prefixing names like the table name. A name longer than 30 characters keeps
		/// its first 29 characters and its last one. For a 35-character name that is characters 1
		/// to 29 plus character 35, so two names sharing those characters end up the same.
		/// </summary>
		private string WriteIndex4Oracle(DBType SourceDBType ,Index index,string tableName,string prepend)
		{
            string unique = index.Unique ? "UNIQUE" : "";
			string indexName ="";
			string tName ="";
			if(SourceDBType == DBType.ACCESS)
			{
				indexName = prepend + index.Name;
				tName = prepend + tableName;
			}
			else
			{
                indexName = prepend + Utils.GetTableNameNoPrepend(index.Name, prepend);
                tName = prepend + Utils.GetTableNameNoPrepend(tableName, prepend);
			}
            //Maximum Length of an index name for now is 30 char.
            if (indexName.Length > 30)
                indexName =	indexName.Substring(0,29) + indexName.Substring(indexName.Length-1,1);
			string sqlCreateIndex = " CREATE {0} INDEX {1} ON {2} ({3})";
            return string.Format(sqlCreateIndex, unique, indexName, tName, index.Key);
		}

        #endregion

        #region Copy from Access to Access
        /// <summary>
        /// Event form of Access to Access: it sends only the finished notification, with no
        /// connection opened and no table copied.
        /// </summary>
        private void CopyAccess2Access()
        {
            OnFinisheNotify(this, "Copy Access to Access Finished");
        }
        /// <summary>
        /// Worker form of Access to Access. It returns the Finished text directly, which contains
        /// no "fail", so Copy(worker, e) returns it unchanged.
        /// </summary>
        private string CopyAccess2Access(BackgroundWorker worker, DoWorkEventArgs e)
        {
            return "Copy Access to Access Finished";
        }
        #endregion

        #region Copy from Sql to Access
        /// <summary>
        /// Event form of SQL Server to Access. The target database was made by CreateMSAccessDB in
        /// InitCopySql2Access, and there is no clearing step before the tables are created. On an
        /// exception the connections are closed first and then CleanInitAccessDB runs.
        /// </summary>
        private void CopySql2Access()
        {
            try
            {
                mTableList = ParseMSSqlDB(mSourceDBConnectionObj.OleDbConnection, Table);
                DoCreateTables4Access(DBType.MSSQL, DBType.ACCESS);
                DoInsertDataIntoTablesAccess(DBType.MSSQL);
                CloseAll();
                OnFinisheNotify(this, "Copy SQL to access Finished");
            }
            catch
            {
                CloseAll();
                CleanInitAccessDB();
            }
        }
        /// <summary>
        /// Worker form of SQL Server to Access. Besides the usual results, an insert result of -2
        /// gives the T_Project failure text, which Copy(worker, e) raises as an exception. A -1
        /// from cancellation keeps the Canceled text.
        /// </summary>
        private string CopySql2Access(BackgroundWorker worker, DoWorkEventArgs e)
        {
            string result = "Copy MS SQL to Access Canceled";
            try
            {
                mTableList = ParseMSSqlDB(mSourceDBConnectionObj.OleDbConnection, Table, worker, e);
                if (mTableList != null)
                {
                    if (DoCreateTables4Access(DBType.MSSQL, DBType.ACCESS, worker, e))
                    {
                        int n = DoInsertDataIntoTablesAccess(DBType.MSSQL, worker, e);
                        if (n > 0)
                        {
                            result = Prepend + ",Copy MS SQL to Access Finished";
                        }
                        else if (n == -2)
                        {
                            result = "Copy MS SQL to Access Failed at Insert record into T_Project Table";
                        }
                    }

                }
                else
                {
                    result = "Copy MS SQL to Access Failed at Parsing Tables";
                }
            }
            catch
            {
                result = "Copy MS SQL to Access Failed.";
                CleanInitAccessDB();
            }
            finally
            {
                CloseAll();
            }
            return result;
        }
        #endregion

        #region Copy from Oracle to Access
        /// <summary>
        /// Event form of Oracle to Access, with the same steps and exception handling as
        /// CopySql2Access but parsing with ParseOracleDB.
        /// </summary>
        private void CopyOracle2Access()
        {
            try
            {
                mTableList = ParseOracleDB(mSourceDBConnectionObj.OleDbConnection, Table);
                DoCreateTables4Access(DBType.ORACLE, DBType.ACCESS);
                DoInsertDataIntoTablesAccess(DBType.ORACLE);
                CloseAll();
                OnFinisheNotify(this, "Copy Oracle to Access Finished");
            }
            catch
            {
                CloseAll();
                CleanInitAccessDB();
            }
        }
        /// <summary>
        /// Worker form of Oracle to Access. Its result texts follow CopySql2Access, including the
        /// -2 case for a failed T_PROJECT write. This member is public, unlike the other copy
        /// methods.
        /// </summary>
        public string CopyOracle2Access(BackgroundWorker worker, DoWorkEventArgs e)
        {
            string result = "Copy Oracle to Access Canceled";
            try
            {

                mTableList = ParseOracleDB(mSourceDBConnectionObj.OleDbConnection, Table, worker, e);
                if (mTableList != null)
                {
                    if (DoCreateTables4Access(DBType.ORACLE, DBType.ACCESS, worker, e))
                    {
                        int n = DoInsertDataIntoTablesAccess(DBType.ORACLE, worker, e);
                        if (n > 0)
                        {
                            result = Prepend + ",Copy Oracle to Access Finished";
                        }
                        else if (n == -2)
                        {
                            result = "Copy Oracle to Access Failed at Insert record into T_Project Table";
                        }
                    }

                }
                else
                {
                    result = "Copy Oracle to Access Failed at Parsing Tables";
                }
            }
            catch
            {
                result = "Copy Oracle to Access Failed.";
                CleanInitAccessDB();
            }
            finally
            {
                CloseAll();
            }
            return result;
        }
        #endregion

        #region Init Copy from Access to Access
        /// <summary>
        /// Empty Init step for Access to Access; Init calls it and Copy does not.
        /// </summary>
        private void InitCopyAccess2Access()
        {
        }
        #endregion

        #region Init Copy Sql to Access
        /// <summary>
        /// Opens the SQL Server source over OLE DB and SqlClient, returning false at the first null
        /// connection. It then creates the target Access database with CreateMSAccessDB and
        /// connects to it. The result of SetSchemaTableWithPrepend is not checked and
        /// SetTProject4Access returns nothing, so only an exception makes this return false, after
        /// closing connections and running CleanInitAccessDB.
        /// </summary>
        private bool InitCopySql2Access()
        {
            mSourceDBConnectionObj.OleDbConnection = GetOleDbMSSqlConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.OleDbConnection == null) return false ;
            mSourceDBConnectionObj.SqlMSSqlConnection = GetSqlMSSqlConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.SqlMSSqlConnection == null) return false ;

            try
            {
                CreateMSAccessDB(mTargetProjectCopy);
                mTargetDBConnectionObj.OleDbConnection = GetOleDbAccessConnection(mTargetProjectCopy);
                SetSchemaTableWithPrepend(mSourceDBConnectionObj.OleDbConnection, mSourceProjectCopy.Prepend);
                SetTProject4Access(DBType.MSSQL, DBType.ACCESS, mTargetProjectCopy.Path, mSourceProjectCopy.Prepend);

            }
            catch
            {
                CloseAll();
                CleanInitAccessDB();
                return false;
            }
            return true;
        }
        #endregion

        #region Init Copy Oracle to Access
        /// <summary>
        /// Oracle-source counterpart of InitCopySql2Access. It opens the source over OLE DB and
        /// OracleClient before creating and connecting to the Access target.
        /// </summary>
        private bool InitCopyOracle2Access()
        {
            mSourceDBConnectionObj.OleDbConnection = GetOleDbOracleConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.OleDbConnection == null) return false;
            mSourceDBConnectionObj.OracleClientDBConnection = GetOracleClientDBConnection(mSourceProjectCopy);
            if (mSourceDBConnectionObj.OracleClientDBConnection == null) return false;

            try
            {
                CreateMSAccessDB(mTargetProjectCopy);
                mTargetDBConnectionObj.OleDbConnection = GetOleDbAccessConnection(mTargetProjectCopy);
                SetSchemaTableWithPrepend(mSourceDBConnectionObj.OleDbConnection, mSourceProjectCopy.Prepend);
                SetTProject4Access(DBType.ORACLE, DBType.ACCESS, mTargetProjectCopy.Path, mSourceProjectCopy.Prepend);
            }
            catch
            {
                CloseAll();
                CleanInitAccessDB();
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Sets mPrepend to the source project's prefix and mPrepend_ to that prefix plus "_", so
        /// "P1" gives "P1_". It then reads the T_PROJECT record from the source.
        /// </summary>
        private void SetTProject4Access(DBType SourceDBType, DBType TargetDBType,
            string ProjectPath, string AccessDB)
        {            
            
            mPrepend = mSourceProjectCopy.Prepend;
            mPrepend_ = mPrepend + "_";
            mTProject = GetTProject4Access(SourceDBType,TargetDBType,"T_PROJECT");            
        }
        /// <summary>
        /// Reads the project's row from the source T_PROJECT table, when that table exists,
        /// selected by the Prepend member with single quotes doubled, so AB'C is sent as 'AB''C'.
        /// The first matching row supplies the creation and access fields and ID. LastOpenedInPath,
        /// Name and ProjectGUID come from the target project copy, with the GUID upper-cased.
        /// Returns null when the table does not exist or no row matches; a DBNull ID makes
        /// Convert.ToInt32 throw InvalidCastException.
        /// </summary>
        private TProjectObj GetTProject4Access(DBType SourceDBType, DBType TargetDBType, string table)
		{
			TProjectObj t_Project=null;
			if(IsTableExisted(DBOrigin.Source,SourceDBType,table))
			{
				string sSelect = "Select * from " + table + " where Prepend = '" + (Prepend ?? "").Replace("'", "''") + "'";
				System.Data.DataTable dt = GetDataTableFromSQL(DBOrigin.Source,SourceDBType,sSelect);					
				if(dt.Rows.Count >0)
				{
					t_Project = new TProjectObj();
					t_Project.CreatedBy = dt.Rows[0]["CreatedBy"].ToString();
					t_Project.DateCreated = dt.Rows[0]["DateCreated"].ToString();
					t_Project.DateLastAccessed = dt.Rows[0]["DateLastAccessed"].ToString();
					t_Project.DateLastModified = dt.Rows[0]["DateLastModified"].ToString();
					t_Project.Locked = dt.Rows[0]["Locked"].ToString();
					t_Project.ID = Convert.ToInt32(dt.Rows[0]["ID"]);
					t_Project.LastOpenedInPath = mTargetProjectCopy.Path;
					t_Project.Name = mTargetProjectCopy.Project;
					t_Project.ProjectGUID = mTargetProjectCopy.ProjectGuid.ToUpper();
				}
			}
			return t_Project;
		}
        /// <summary>
        /// Event form of Access table creation. It runs every statement from
        /// GetCreateTablesSchemaList4Access on the target and raises thinned notifications.
        /// increment is the statement count divided by TotalTable, and a notification goes out when
        /// i is a multiple of it and i / increment is at most TotalTable. Example: TotalTable = 4
        /// and 12 statements give increment 3 and notifications at i = 0, 3, 6 and 9 with counts 4
        /// to 7.
        /// </summary>
        private void DoCreateTables4Access(DBType SourceDBType, DBType TargetDBType)
        {
            ArrayList mCreateTableList = GetCreateTablesSchemaList4Access(SourceDBType);

            // Create tables
            IEnumerator myEnumerator = mCreateTableList.GetEnumerator();

            pArgs.Title = "Create Table:";
            int TableCount = TotalTable;
            int n = mCreateTableList.Count;
            int increment = n / TableCount;
            int percentage = 0;
            int i = 0;
            while (myEnumerator.MoveNext())
            {
                if ((i % increment == 0) && (i / increment <= TableCount))
                {
                    pArgs.TableName = Utils.GetTableNameWith(" ", (string)myEnumerator.Current);
                    pArgs.Count = percentage + TableCount;
                    OnProgessNotify(this,pArgs);
                    percentage++;
                }                
                ExecuteNonQuery(DBOrigin.Target, TargetDBType, (string)myEnumerator.Current, false);
                i++;
            }
        }                
        /// <summary>
        /// Worker form of Access table creation. Each statement runs first; then a name is taken
        /// from it with Utils.GetTableNameFisrtWith and reported, index statements included.
        /// percentage starts at TotalTable and rises on the thinned schedule, so with TotalTable =
        /// 4 and 12 statements the reported values go 5, 5, 5, 6, … up to 8. Cancellation is
        /// checked after each report.
        /// </summary>
        private bool DoCreateTables4Access(DBType SourceDBType, DBType TargetDBType, BackgroundWorker worker, DoWorkEventArgs e)
        {
            ArrayList mCreateTableList = GetCreateTablesSchemaList4Access(SourceDBType);

            // Create tables
            IEnumerator myEnumerator = mCreateTableList.GetEnumerator();

            int TableCount = TotalTable;
            int n = mCreateTableList.Count; 
            int increment = n / TableCount;
            int percentage = TableCount;
            int i = 0;
            while (myEnumerator.MoveNext())
            {
                if ((i % increment == 0) && (i / increment <= TableCount))
                {
                    percentage++;
                }
                ExecuteNonQuery(DBOrigin.Target, TargetDBType, (string)myEnumerator.Current, false);
                
                string tableName = Utils.GetTableNameFisrtWith("(", (string)myEnumerator.Current, "CREATE".Length);
                worker.ReportProgress(percentage, (Object)("Create table " + tableName));
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return false;
                }
                i++;
            }

            return true;
        }

        /// <summary>
        /// Event form of the Access data copy. Like the SQL Server form, it copies nothing unless
        /// T_PROJECT is written first, skips T_PROJECT rows from the source, and inserts Oracle
        /// data as a list of DataTables.
        /// </summary>
        private void DoInsertDataIntoTablesAccess(DBType SourceDBType)
        {
            if (UpdateTProjectTable("T_PROJECT", DBType.ACCESS, TProject))
            {
                IEnumerator myEnumerator = TableList.GetEnumerator();
                int TableCount = 2 * TotalTable;
                pArgs.Title = "Copy Data Into:";
                while (myEnumerator.MoveNext())
                {
                    Table t = (Table)myEnumerator.Current;

                    pArgs.TableName = GetTargetTableName(SourceDBType, DBType.ACCESS, t.Name, Prepend_);
                    pArgs.Count = TableCount;

                    OnProgessNotify(this, pArgs);

                    if (t.Name.Trim().ToUpper() != "T_PROJECT")
                    {
                        if (SourceDBType != DBType.ORACLE)
                        {
                            System.Data.DataTable dt = GetDataTable(DBOrigin.Source, SourceDBType, t.Name);
                            if (dt.Rows.Count > 0)
                            {                                
                                InsertDataRowIntoTable(SourceDBType, DBType.ACCESS, t, dt, Prepend_);
                            }
                        }
                        else
                        {
                            ArrayList tableLst = GetDataTable(DBOrigin.Source, t.Name);
                            IEnumerator myEnumerator2 = tableLst.GetEnumerator();
                            while (myEnumerator2.MoveNext())
                            {
                                System.Data.DataTable dt = (System.Data.DataTable)myEnumerator2.Current;
                                InsertDataRowIntoTable(SourceDBType, DBType.ACCESS, t, dt, Prepend_);
                            }
                        }
                    }
                    TableCount++;
                }
            }
        }
        /// <summary>
        /// Worker form of the Access data copy. Unlike the SQL Server and Oracle worker forms, it
        /// writes T_PROJECT for every prefix and returns -2 without copying when that write fails.
        /// It returns -1 on cancellation and 1 after the last table, with no
        /// UpdateProjectIDInTargetTableList step.
        /// </summary>
        private int DoInsertDataIntoTablesAccess(DBType SourceDBType, BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (UpdateTProjectTable("T_PROJECT", DBType.ACCESS, TProject))
            {
                IEnumerator myEnumerator = TableList.GetEnumerator();
                int TableCount = 2 * TotalTable;
                while (myEnumerator.MoveNext())
                {
                    Table t = (Table)myEnumerator.Current;
                    if (t.Name.Trim().ToUpper() != "T_PROJECT")
                    {
                        if (SourceDBType != DBType.ORACLE)
                        {
                            System.Data.DataTable dt = GetDataTable(DBOrigin.Source, SourceDBType, t.Name);
                            if (dt.Rows.Count > 0)
                            {
                                InsertDataRowIntoTable(SourceDBType, DBType.ACCESS, t, dt, Prepend_);
                            }
                        }
                        else
                        {
                            ArrayList tableLst = GetDataTable(DBOrigin.Source, t.Name);
                            IEnumerator myEnumerator2 = tableLst.GetEnumerator();
                            while (myEnumerator2.MoveNext())
                            {
                                System.Data.DataTable dt = (System.Data.DataTable)myEnumerator2.Current;
                                InsertDataRowIntoTable(SourceDBType, DBType.ACCESS, t, dt, Prepend_);
                            }
                        }
                    }

                    worker.ReportProgress(TableCount, (Object)("Copy data into " + GetTargetTableName(SourceDBType,DBType.ACCESS,t.Name,Prepend_)));
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return -1;
                    }
                    TableCount++;
                }
            }
            else 
            {
                return -2;
            }
            return 1;
        }
        /// <summary>
        /// Builds the Access statement list from every table in TableList, T_PROJECT included. Each
        /// CREATE TABLE is followed by one statement per index, and Prepend_ is passed so that
        /// names lose their prefix.
        /// </summary>
        private ArrayList GetCreateTablesSchemaList4Access(DBType SourceDBType)
        {
            ArrayList mCreateTableList = new ArrayList();

            IEnumerator myEnumerator = TableList.GetEnumerator();
            // Create tables

            while (myEnumerator.MoveNext())
            {
                Table t = (Table)myEnumerator.Current;
                mCreateTableList.Add(WriteCreateTables4Access(SourceDBType, t,Prepend_));
                foreach (Index index in t.Indexes)
                {
                    mCreateTableList.Add(WriteIndexAccess(index, t.Name, Prepend_));
                }
            }
            
            return mCreateTableList;
        }
        
        /// <summary>
        /// Builds an Access CREATE TABLE statement named by the source name minus its first
        /// prepend.Length characters; T_PROJECT keeps its name. For example, P1_ORDERS with prefix
        /// P1_ becomes ORDERS. A name shorter than the prefix makes Substring throw
        /// ArgumentOutOfRangeException. Only MSSQL and ORACLE sources contribute columns; for any
        /// other source the list holds only the key constraints.
        /// </summary>
        private string WriteCreateTables4Access(DBType SourceDBType, Table t, string prepend)
        {
            string sqlCreate = "";
            string tName = t.Name;
            if (t.Name.Trim().ToUpper() != "T_PROJECT")
            {
                tName = t.Name.Substring(prepend.Length, t.Name.Length - prepend.Length);
            }
            sqlCreate += String.Format("CREATE TABLE {0} (", tName);
            // Columns are ordered by Position; a repeated Position throws from SortedList.Add.
            SortedList sl = new SortedList();
            foreach (DictionaryEntry sc in t.Columns)
            {
                sl.Add(((Column)sc.Value).Position, (Column)sc.Value);
            }
            foreach (DictionaryEntry st in sl)
            {
				if(SourceDBType == DBType.MSSQL)
				{
					sqlCreate += WriteColumnSQL2Access((Column)st.Value) + ",";
				}
				else if (SourceDBType == DBType.ORACLE)
				{
					sqlCreate += WriteColumnOracle2Access((Column)st.Value) + ",";
				}
            }
            foreach (PrimaryKey pkey in t.PrimaryKeys)
            {
                sqlCreate += WritePrymaryKeyAccess(pkey, prepend);
            }
            // Removing the last character drops the comma after the last fragment before ");" is
            // added.
            sqlCreate = sqlCreate.Remove(sqlCreate.Length - 1, 1);//Remove the last char ','
            sqlCreate += string.Format(");");
           
            return sqlCreate;
        }
        /// <summary>
        /// SQL Server-to-Access mapping into Access type names, for example code 9 gives COUNTER, 0
        /// gives SHORT, 8 gives BYTE and 6 gives YESNO. It adds UNIQUE and DEFAULT but never
        /// consults Nullable, so no column gets NOT NULL.
        /// </summary>
        public static string WriteColumnSQL2Access(Column c)
        {
            string sql = "";
            sql = sql + "[" + c.Name + "]";
            switch (c.ColumnType)
            {
                case 1: sql += " INTEGER"; break;
                case 3: sql += " DOUBLE"; break;
                case 2: sql += " FLOAT"; break;
                case 16: sql += string.Format(" CHAR({0})", c.Length); break;
                case 15:
                case 17: sql += string.Format(" VARCHAR({0})", c.Length); break;
                case 23:
                case 24: sql += " DATETIME"; break;
                case 4:
                case 5: sql += " CURRENCY"; break;
                case 11:
                case 12:
                case 13:
                case 14: sql += " OLEOBJECT"; break;
                case 6: sql += " YESNO"; break;
                case 10: sql += " GUID"; break;
                case 9: sql += " COUNTER"; break;
                case 0: sql += " SHORT"; break;
                case 8: sql += " BYTE"; break;
                case 18: sql += string.Format(" CHAR({0})", c.Length); break;
                case 19:
                case 20: sql += string.Format(" VARCHAR({0})", c.Length); break;
                case 21:
                case 22: sql += " NUMERIC"; break;
            }
            if (c.Unique)
                sql += " UNIQUE";
            if (c.DefaultValue != "")
                sql = sql + " DEFAULT " + c.DefaultValue;
            return sql;
        }
        /// <summary>
        /// Oracle-to-Access mapping. Unlike WriteColumnSQL2Access, it appends NOT NULL for columns
        /// that are not nullable; codes 4 and 7 add no type.
        /// </summary>
        public static string WriteColumnOracle2Access(Column c)
        {
            string sql = "";
            sql = sql + "[" + c.Name + "]";
            switch (c.ColumnType)
            {
                case 6: sql += " INTEGER"; break;
                case 0: sql += " FLOAT"; break;
                case 1:
                case 2: sql += " OLEOBJECT"; break;
                case 3: sql += string.Format(" CHAR({0})", c.Length); break;
                case 5:
                case 15: sql += string.Format(" VARCHAR({0})", c.Length); break;
                case 8: sql += " DATETIME"; break;
                case 4: break;
                case 7: break;

            }
            if (c.Unique)
                sql += " UNIQUE";
            if (!c.Nullable)
                sql += " NOT NULL";
            if (c.DefaultValue != "")
                sql = sql + " DEFAULT " + c.DefaultValue;
            return sql;
        }
        /// <summary>
        /// Strips the prefix length from the key name and returns " CONSTRAINT name PRIMARY KEY
        /// (key),". WriteCreateTables4Access removes the trailing comma when this fragment is last.
        /// </summary>
        private string WritePrymaryKeyAccess(PrimaryKey PKey, string prepend)
        {
            string PKName = PKey.Name.Substring(prepend.Length, PKey.Name.Length - prepend.Length);
            return String.Format(" CONSTRAINT {0} PRIMARY KEY ({1}),", PKName, PKey.Key);
        }
        /// <summary>
        /// Strips the prefix length from both the index name and the source table name, then builds
        /// " CREATE [UNIQUE] INDEX name ON table (key);". A name shorter than the prefix makes
        /// Substring throw.
        /// </summary>
        private string WriteIndexAccess(Index index,string tableName, string prepend)
        {
            string unique = index.Unique ? "UNIQUE" : "";
            string indexName = index.Name.Substring(prepend.Length, index.Name.Length - prepend.Length);
            string tName = tableName.Substring(prepend.Length, tableName.Length - prepend.Length);
            string sqlCreateIndex = " CREATE {0} INDEX {1} ON {2} ({3});";
            return string.Format(sqlCreateIndex, unique, indexName, tName, index.Key);
        }
		#endregion

        /// <summary>
        /// These three overrides forward to the base class with this as sender, replacing whatever
        /// sender the caller passed.
        /// </summary>
        protected override void OnProgessNotify(object sender, ProgressArgs p)
        {
            base.OnProgessNotify(this,p);
        }
        protected override void OnFinisheNotify(object sender, string s)
        {
            base.OnFinisheNotify(this,s);
        }
        protected override void OnErrorMsgNotify(object sender, ErrorMsgArgs e)
        {
            base.OnErrorMsgNotify(this,e);
        }
        #region ###### Function Region ######

        /// <summary>
        /// Target-only constructor used by CleanUpTKSProject; the cleanup path reads
        /// mTargetProjectCopy and never the source.
        /// </summary>
        public SMTDB(Project_Copy TargetProjectCopy)
        {
            mTargetProjectCopy = TargetProjectCopy;
        }
        #region Copy of Init Action
        /// <summary>
        /// Opens the SQL Server target over OLE DB and SqlClient and requires a non-empty target
        /// prefix. It sets mPrepend and mPrepend_ from that prefix, whereas SetTProject4Access
        /// takes them from the source. It then fills mTableListTarget with the target's tables for
        /// the prefix. Returns false on a null connection, a null or empty prefix, or when no table
        /// matches.
        /// </summary>
        private bool InitTargetSql()
        {
            bool result = false;

            mTargetDBConnectionObj.OleDbConnection = GetOleDbMSSqlConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.OleDbConnection == null) return false;
            mTargetDBConnectionObj.SqlMSSqlConnection = GetSqlMSSqlConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.SqlMSSqlConnection == null) return false;
            if (mTargetProjectCopy.Prepend != null && mTargetProjectCopy.Prepend.Length > 0)
            {
                mPrepend = mTargetProjectCopy.Prepend;
                mPrepend_ = mTargetProjectCopy.Prepend + "_";
            }
            else
                return false;

            result = SetTargetSchemaTablesWithPrepend(mTargetDBConnectionObj.OleDbConnection, Prepend);//set mTableListTarget
            return result;
        }
        /// <summary>
        /// Oracle counterpart of InitTargetSql, opening the target over OLE DB and OracleClient.
        /// </summary>
        private bool InitTargetOracle()
        {
            bool result = false;

            mTargetDBConnectionObj.OleDbConnection = GetOleDbOracleConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.OleDbConnection == null) return false;
            mTargetDBConnectionObj.OracleClientDBConnection = GetOracleClientDBConnection(mTargetProjectCopy);
            if (mTargetDBConnectionObj.OracleClientDBConnection == null) return false;

            if (mTargetProjectCopy.Prepend != null && mTargetProjectCopy.Prepend.Length > 0)
            {
                mPrepend = mTargetProjectCopy.Prepend;
                mPrepend_ = mTargetProjectCopy.Prepend + "_";
            }
            else
                return false;

            result = SetTargetSchemaTablesWithPrepend(mTargetDBConnectionObj.OleDbConnection, Prepend);//set mTableListTarget
            return result;
        }

        /// <summary>
        /// Lists table names through GetTableNames, passing the target user only when the trimmed,
        /// upper-cased type is LOCALORA and null otherwise. It keeps the rows whose TABLE_NAME
        /// passes the prefix filter and adds each match to mTableListTarget. Returns false when the
        /// listing is null or empty or nothing matches.
        /// </summary>
        private bool SetTargetSchemaTablesWithPrepend(System.Data.OleDb.OleDbConnection MyOleDbConnection, String prepend)
        {
            bool result = false;

            string userID = (mTargetProjectCopy.Type.Trim().ToUpper() == "LOCALORA") ? mTargetProjectCopy.User : null;
            System.Data.DataTable dt = GetTableNames(MyOleDbConnection, userID);

            if (dt != null && dt.Rows.Count > 0)
            {
                // LIKE pattern: prefix and "_" followed by any text, so "P1" does not match tables
                // starting with "P10".
                string ss = "TABLE_NAME like '" + prepend + "_%'";
                System.Data.DataRow[] dc = dt.Select(ss);
                if (dc != null && dc.Length > 0)
                {
                    foreach (System.Data.DataRow r in dc)
                    {
                        mTableListTarget.Add(r["TABLE_NAME"].ToString());
                    }
                    result = mTableListTarget.Count > 0;

                }
            }
            return result;
        }
        #endregion
        #region Copy of CleanUp action
        /// <summary>
        /// Removes a project from a SQL Server or Oracle target. It drops every table in
        /// mTableListTarget that still exists, then deletes the project's T_PROJECT row selected by
        /// the Prepend member, with quotes doubled. It drops T_PROJECT once no rows remain, so
        /// removing the last project also removes that table. Other target types do nothing.
        /// </summary>
        private void CleanUpTKSProjectByDBType(DBType TargetDBType)
        {
            if (mTargetProjectCopy != null)
            {
                if (mTargetProjectCopy.Type.ToUpper() == "SQLSERVER" || mTargetProjectCopy.Type.ToUpper() == "LOCALORA")
                {
                    //Drop all tables
                    IEnumerator myEnumerator = mTableListTarget.GetEnumerator();

                    while (myEnumerator.MoveNext())
                    {
                        string s = (string)myEnumerator.Current;
                        // The existence check lets the loop pass over null entries and tables
                        // already gone; names are upper-cased in the DROP statement.
                        if (s != null && IsTableExisted(DBOrigin.Target, TargetDBType, s))
                        {
                            ExecuteNonQuery(DBOrigin.Target, TargetDBType, "Drop Table " + s.ToUpper(), false);
                        }
                    }
                    // Delete T_PROJECT
                    if (IsTableExisted(DBOrigin.Target, TargetDBType, "T_PROJECT"))
                    {
                        string ss = "Delete T_PROJECT WHERE Prepend='" + (Prepend ?? "").Replace("'", "''") + "'";
                        ExecuteNonQuery(DBOrigin.Target, TargetDBType, ss, true);
                        //if there no record in T_Project table, Drop Table
                        if (!IsTableNotEmpty(DBOrigin.Target, TargetDBType, "T_PROJECT"))
                        {
                            ss = "Drop Table T_Project";
                            ExecuteNonQuery(DBOrigin.Target, TargetDBType, ss, true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Chooses the cleanup by target type. An Access target goes to CleanInitAccessDB; SQL
        /// Server and Oracle targets first run their InitTarget step and are cleaned only when it
        /// returned true.
        /// </summary>
        private void CleanUpTargetTKS()
        {
            if (mTargetProjectCopy != null)
            {
                switch (mTargetProjectCopy.Type.Trim().ToUpper())
                {
                    case "ACCESS": CleanInitAccessDB(); break;
                    case "SQLSERVER": if (InitTargetSql()) { CleanUpTKSProjectByDBType(DBType.MSSQL); } break;
                    case "LOCALORA": if (InitTargetOracle()) { CleanUpTKSProjectByDBType(DBType.ORACLE); }; break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Deletes a project from its target and returns a message for display. The text
        /// "&lt;Project&gt; was deleted." is set before any work and changes only when an exception
        /// is thrown, to that exception's message. It is therefore also returned when InitTargetSql
        /// or InitTargetOracle returned false and nothing was dropped.
        /// </summary>
        public static string CleanUpTKSProject(Project_Copy TargetProjectCopy)
        {

            string result = TargetProjectCopy.Project + " was deleted.";
            SMTDB mDB = new SMTDB(TargetProjectCopy);

            try
            {

                mDB.CleanUpTargetTKS();
            }
            catch (Exception e)
            {
                result = e.Message;
            }
            finally
            {
                // CloseAll runs on every path, including when an InitTarget step stopped after
                // opening only some connections.
                mDB.CloseAll();
                mDB = null;
            }
            return result;
        }

        #endregion

        #endregion
    }
}
