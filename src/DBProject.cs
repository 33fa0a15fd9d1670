/*
 * Copies a project's tables, views and rows from one database to another, with concrete subclasses
 * supplying the connection, dialect-specific SQL, adapters and commands. A copy connects through
 * InitTarget, which deletes any earlier copy with the same ProjectGuid, then runs DoCreateTables,
 * DoCreateViews and DoInsertDataIntoTables against a source object, reporting progress and
 * checking for cancellation through a BackgroundWorker. Every copied object is named with the
 * Prepend prefix, and one row per copied project in T_PROJECT ties Prepend, ProjectGuid and
 * ProjectID together. DoCreateTables has to run before DoCreateViews and DoInsertDataIntoTables,
 * because it sets Prepend and records the table names that the insert pass walks and that Clean
 * later drops. The helpers share one connection, opening it on demand and mostly closing it after
 * each statement, so a reader has to be drained and closed before the next command runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using ADOX;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CyraVan.Utils;
using System.ComponentModel;
 


namespace CyraVan.DBCopy
{
    /// <summary>
    /// Base for one database kind: subclasses implement connection creation, parsing, column and
    /// command generation, while the shared copy, delete and bookkeeping steps live here and run on
    /// DBConnection_.
    /// </summary>
    public abstract class DBProject
    {

        /// <summary>
        /// Checked in GetTargetVieworSchemaList: if either this object or the source is ACCESS,
        /// views are rebuilt as plain column selects rather than from the source's view definition.
        /// </summary>
        public DBType dbType { get; set; }

        /// <summary>
        /// Target folder for session files in GetModifiedSessionPath; UpdateTProject also stores it
        /// in T_PROJECT.LastOpenedInPath.
        /// </summary>
        public string Path;
        /// <summary>
        /// Written to T_PROJECT.Name by UpdateTProject and used by GetModifiedSessionPath to rename
        /// a session file that carries the source project's name.
        /// </summary>
        public string Project;  // this is the name of the Project
        /// <summary>
        /// Catalog passed to GetCatelogSchemaTable in DropSqlExpressDataBase, and the database that
        /// is dropped there once it holds no tables.
        /// </summary>
        public string DB;       // this is the name of the database
        public string User;
        public string Password;
        public string Server;
        /// <summary>
        /// Matched against T_PROJECT.ProjectGuid by Exists and DeleteTablesByProjectGuid; its
        /// quotes are doubled by SqlLiteral before it is spliced into SQL.
        /// </summary>
        public string ProjectGuid;
        public bool isSSESimple = false;
        
        protected ArrayList mTableList;
        /// <summary>
        /// Names of the tables this object created, in creation order. DoCreateTables adds a name
        /// only after its CREATE succeeded, DoInsertDataIntoTables copies rows into each one, and
        /// Clean drops them.
        /// </summary>
        protected ArrayList mTableListTarget = new ArrayList();
        /// <summary>
        /// Names of the views DoCreateViews created; Clean drops these before the tables because
        /// the views select from them.
        /// </summary>
        protected ArrayList mViewListTarget = new ArrayList();
        /// <summary>
        /// The one connection shared by every helper here; each shown method that calls
        /// GetDBConnection then uses DBConnection, so an override has to leave an IDbConnection in
        /// this field. Close disposes it and sets it to null.
        /// </summary>
        protected IDbConnection DBConnection_;

        protected DBProject()
        {
          
        }

        private bool _TKSDataBase = true;
        public bool TKSDataBase
        {
            get {return _TKSDataBase;}
            set { _TKSDataBase = value; }
        }

        private string prepend;
        public string Prepend
        {
            get { return prepend; }
            set { prepend = value; }
        }

        private int projectID;
        public int ProjectID
        {
            get { return projectID; }
            set { projectID = value; }
        }

        protected abstract void GetDBConnection();
        /// <summary>
        /// Separate OLE DB connection used only for schema queries; each schema helper opens it if
        /// closed and closes it again in its finally block.
        /// </summary>
        protected abstract OleDbConnection GetOleConnection();
        public IDbConnection DBConnection
        {
            get { return DBConnection_; }
        }
        public abstract ArrayList ParseDB(bool isTable, BackgroundWorker worker, DoWorkEventArgs e);
        /// <summary>
        /// SaveTable and InsertIntoTable cast the result to DbCommand and fill Parameters[j] from
        /// column j, so the parameters must match the read columns in count and order.
        /// </summary>
        protected abstract IDbCommand CreateInsertCommand(string tableName);
        /// <summary>
        /// GetTargetTable appends each returned fragment and removes the final character before
        /// adding ")", so a fragment has to end with a one-character separator, as
        /// WritePrymaryKey's fragments end with a comma.
        /// </summary>
        protected abstract string WriteColumn(DBProject source, Column c);

        /// <summary>
        /// Called on the source object. GetViewTable takes the table name returned here as the
        /// table a view selects from; the Schema variant returns the view's definition text, which
        /// GetViewTableSchema re-prefixes.
        /// </summary>
        public abstract string GetViewsDependentTable(string table);
        public abstract string GetViewsDependentTableSchema(string table);

        /// <summary>
        /// Used by GetData to fill a DataSet from a command on the shared connection.
        /// </summary>
        protected abstract IDataAdapter CreateDataAdapter(IDbCommand cmd);
        /// <summary>
        /// UpdateTable fills Parameters[j] from column j of the DataTable, so the returned
        /// command's parameters must follow the table's column order.
        /// </summary>
        protected abstract IDbCommand CreateUpdateCommand(DataTable dataTable);

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' literal: a'b becomes a''b. Null
        /// stays null, and concatenating null adds nothing, so the literal then becomes ''.
        /// </summary>
        private static string SqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public virtual bool UseDefaultDb()
        {
            return true;
        }

        /// <summary>
        /// Reports whether T_PROJECT holds a row for ProjectGuid. The finally block calls Close,
        /// which disposes the connection and nulls DBConnection_, so a later operation needs
        /// GetDBConnection again, as InitSource and InitTarget call it. If the query fails, for
        /// example because T_PROJECT is absent, the exception propagates instead of producing
        /// false.
        /// </summary>
        public virtual bool Exists()
        {
            GetDBConnection();

            // select the projects, through the T_PROJECT table 
            string sqlP = "Select " + "ProjectGuid" + " from " + "T_Project" + " where ProjectGuid = '" + SqlLiteral(ProjectGuid) + "'";

            IDataReader rd = null;
            try
            {
                rd = ReadData(sqlP);
            
                // Only whether a first row exists matters; its content is not read.
                bool bExists = rd.Read();
                rd.Close();            
                return bExists;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// The base answer false makes DropSqlExpressDataBase return at once.
        /// </summary>
        protected virtual bool IsSqlExpress()
        {
            return false;
        }


        /// <summary>
        /// The base reports 0 for database kinds that give no size.
        /// </summary>
        public virtual double GetDatabaseSize()
        {
            return 0;
        }

        /// <summary>
        /// Called by InitTarget after connecting: removes every earlier copy registered under this
        /// ProjectGuid, so a new copy starts without leftovers of the same project.
        /// </summary>
        protected virtual void CreateTarget()
        {
            DeleteTablesByProjectGuid(ProjectGuid);
        }

        /// <summary>
        /// Drops every table and view named with this object's Prepend, then its T_PROJECT
        /// bookkeeping, reporting each drop to the worker.
        /// </summary>
        public virtual void DeleteSourceProject(BackgroundWorker worker, DoWorkEventArgs e)
        {
            DeleteTablesByPrepend(Prepend, worker, e);
        }

        #region SQL version
        /// <summary>
        /// Finds every Prepend that T_PROJECT registers for the GUID and deletes each prefix's
        /// objects in turn; several rows for one GUID lead to several deletions. Without a
        /// T_PROJECT table there is nothing registered and it returns quietly.
        /// </summary>
        protected void DeleteTablesByProjectGuid(string projectGuid)
        {
            if (!IsTableExisted("T_PROJECT"))
            {
                return;
            }

            string sqlP = "Select " + "Prepend" + " from " + "T_Project" + " where ProjectGuid = '" + SqlLiteral(projectGuid) + "'";
            IDataReader rd = null;
            try
            {
                rd = ReadData(sqlP);
                // The prefixes are collected and the reader closed before any deletion, because
                // the reader from ReadData owns the shared connection (CloseConnection) and every
                // deletion opens and closes that same connection.
                ArrayList deleteList = new ArrayList();
                while (rd.Read())
                {
                    string newPrepend = (string)rd.GetValue(0);
                    deleteList.Add(newPrepend);
                }

                rd.Close();

                foreach (string s in deleteList)
                {
                    DeleteTablesByPrepend(s);
                }
            }

            catch (System.Exception ex)
            {
                if (rd != null)
                {
                    rd.Close();
                }
                throw ex;
            }

        }
        #endregion
        /// <summary>
        /// The base throws; a subclass that supports deletion must return a query whose column 0 is
        /// the name, as a string, of each table matching crit, since DeleteTablesByPrepend reads it
        /// that way.
        /// </summary>
        protected virtual string ComposeSQLTableLike(string crit)
        {
            throw new System.Exception("Not supported");
        }
        /// <summary>
        /// Same contract as ComposeSQLTableLike, listing views instead of tables.
        /// </summary>
        protected virtual string ComposeSQLViewLike(string crit)
        {
            throw new System.Exception("Not supported");
        }

        /// <summary>
        /// Runs the deletion without progress reporting or cancellation; with worker null the e
        /// argument is never touched.
        /// </summary>
        protected void DeleteTablesByPrepend(string prepend)
        {
            DeleteTablesByPrepend(prepend, null, null);
        }

        #region SQL working version
        /// <summary>
        /// Removes one prefix completely, in this order: its tables, its views, its T_PROJECT row,
        /// T_PROJECT itself if no row is left, and for an Express database the database itself once
        /// it has no tables. Any failure is rethrown, so later steps do not run.
        /// </summary>
        protected void DeleteTablesByPrepend(string prepend, BackgroundWorker worker, DoWorkEventArgs e)
        {
            
            string sql = ComposeSQLTableLike(prepend);
            IDataReader rd = null;
            try
            {
                rd = ReadData(sql);
                // Names are gathered first and dropped afterwards, since ExecuteNonQuerySQL closes
                // the shared connection and would cut off a reader still being read.
                ArrayList dropList = new ArrayList();
                while (rd.Read())
                {
                    string tableName = (string)rd.GetValue(0);
                    dropList.Add(tableName);
                }
                rd.Close();

                // i is a per-phase index handed to ReportProgress; it counts tables from 0 and
                // restarts at 0 for views.
                int i = 0;
                foreach (string s in dropList)
                {
                    ExecuteNonQuerySQL("DROP TABLE " + s.ToUpper());
                    if (worker != null)
                    {
                        worker.ReportProgress(i, "DROP TABLE " + s);
                        if (worker.CancellationPending)
                        {
                            // Cancellation is checked after each drop, so the current object is
                            // already gone and earlier drops stay in place when the exception is
                            // thrown.
                            e.Cancel = true;
                            throw new System.Exception("Copy Cancelled.");
                        }
                    }
                    i++;
                }

                // delete the backup views

                sql = ComposeSQLViewLike(prepend);
                rd = ReadData(sql);
                dropList = new ArrayList();
                while (rd.Read())
                {
                    string viewName = (string)rd.GetValue(0);
                    dropList.Add(viewName);
                }
                rd.Close();

                i = 0;
                foreach (string s in dropList)
                {
                    ExecuteNonQuerySQL("DROP VIEW " + s.ToUpper());
                    if (worker != null)
                    {
                        worker.ReportProgress(i, "DROP VIEW " + s);
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            throw new System.Exception("Copy Cancelled.");
                        }
                    }
                    i++;
                }


                // The row is removed only after all of the prefix's objects are dropped;
                // DeleteT_Project and DropSqlExpressDataBase then tidy up whatever bookkeeping has
                // become empty.
                string sqlP = "Delete From T_PROJECT WHERE Prepend = '" + SqlLiteral(prepend) + "'";
                ExecuteNonQuerySQL(sqlP);
                DeleteT_Project();
                DropSqlExpressDataBase();
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // close the reader
                if (rd != null)
                {
                    rd.Close();
                }
            }

        }
        #endregion        

        /// <summary>
        /// Drops T_PROJECT when it no longer holds any row, so the last deleted project also
        /// removes the registry table; with rows left it only closes the reader.
        /// </summary>
        protected void DeleteT_Project()
        {
            string sql = "Select " + "Prepend" + " from " + "T_Project";

            IDataReader rd = ReadData(sql);

            if (!rd.Read())
            {
                rd.Close();
                sql = "DROP TABLE T_PROJECT";
                ExecuteNonQuerySQL(sql);
                return;
            }

            rd.Close();

        }

        /// <summary>
        /// For an Express database, drops the whole database when its catalog lists no tables. The
        /// batch switches to master because the current database cannot be dropped, and SINGLE_USER
        /// WITH ROLLBACK IMMEDIATE disconnects other sessions and rolls back their work so DROP
        /// DATABASE is not blocked.
        /// </summary>
        protected void DropSqlExpressDataBase()
        {
            if (!IsSqlExpress())
            {
                return;
            }

            // The restrictions select by catalog DB and type TABLE only, so any table left in the
            // database, with any prefix, keeps it alive.
            DataTable schemaTable = GetCatelogSchemaTable(GetOleConnection(), DB);

            // If no table with prepend, drop database
            if (schemaTable.Rows.Count == 0)
            {
                string sql = "Use Master; " +
                                "ALTER DATABASE [" + DB + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE; " +
                                "Drop Database [" + DB + "]";
                ExecuteNonQuerySQL(sql);                
            }
        }

        /// <summary>
        /// Only connects; nothing is deleted on the source side.
        /// </summary>
        public void InitSource()
        {
            // try to connect to the database.
            GetDBConnection();
            
        }

        /// <summary>
        /// Connects and then clears any earlier copy of this ProjectGuid through CreateTarget;
        /// subclasses can override this sequence.
        /// </summary>
        public virtual void InitTarget()
        {
            // try to connect to the database.
            GetDBConnection();

            // first delete the table;
            CreateTarget();
        }

        /// <summary>
        /// Lists the table names relevant to this object from the OLE DB schema, copied into a new
        /// one-column TABLE_NAME table. It throws when the database has no tables at all and
        /// returns null, not an empty table, when tables exist but none match.
        /// </summary>
        public DataTable GetSchemaTable(OleDbConnection oleConnection)
        {
            DataTable dt = GetAllSchemaTable(oleConnection);

            string selFilter = string.Empty;
            if (Prepend != string.Empty)
            {
                // For example, Prepend T000003 gives "TABLE_NAME like 'T000003%' OR TABLE_NAME =
                // 'T_PROJECT'", so the registry table is listed together with the project's
                // tables.
                selFilter = "TABLE_NAME like '" + Prepend + "%' OR TABLE_NAME = 'T_PROJECT'";
            }
            else
            {
               // In DataTable.Select only % and * are wildcards, so the underscore is literal and
               // this keeps names that begin with T_.
               selFilter = "TABLE_NAME like 'T_%'";
            }

            DataTable newDt = null;

            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] foundRow = dt.Select(selFilter);
                if (foundRow != null && foundRow.Length > 0) 
                {
                    newDt = new DataTable();
                    DataColumn newCol = new DataColumn();
                    newCol.DataType = Type.GetType("System.String");
                    newCol.ColumnName = "TABLE_NAME";
                    newDt.Columns.Add(newCol);

                    DataRow dr;
                    foreach (DataRow row in foundRow)
                    {
                        dr = newDt.NewRow();
                        dr["TABLE_NAME"] = row["TABLE_NAME"].ToString();
                        newDt.Rows.Add(dr);
                    }
                }
            }
            else
            {
                throw new System.Exception("Tables don't exist.");
            }
            return newDt;
        }

        /// <summary>
        /// Like GetSchemaTable but for views, and more lenient: with no views or no match it
        /// returns an empty DataTable with no columns instead of throwing or returning null.
        /// </summary>
        public virtual DataTable GetSchemaView(OleDbConnection oleConnection)
        {
            DataTable dt = GetAllSchemaView(oleConnection);

            string selFilter = string.Empty;
            if (Prepend != string.Empty)
            {
                selFilter = "TABLE_NAME like '" + Prepend + "%'";
            }
            else
            {
                // With no prefix, views named like tables (T_) or like views (V_) are both kept.
                selFilter = "TABLE_NAME like 'T_%' or TABLE_NAME like 'V_%'";
            }

            DataTable newDt = new DataTable();

            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow[] foundRow = dt.Select(selFilter);
                if (foundRow != null && foundRow.Length > 0)
                {
                    DataColumn newCol = new DataColumn();
                    newCol.DataType = Type.GetType("System.String");
                    newCol.ColumnName = "TABLE_NAME";
                    newDt.Columns.Add(newCol);

                    DataRow dr;
                    foreach (DataRow row in foundRow)
                    {
                        dr = newDt.NewRow();
                        dr["TABLE_NAME"] = row["TABLE_NAME"].ToString();
                        newDt.Rows.Add(dr);
                    }
                }
            }
            return newDt;
        }

        /// <summary>
        /// Opens the OLE DB connection if needed and always closes it afterwards, even when it was
        /// already open on entry.
        /// </summary>
        private DataTable GetAllSchemaTable(OleDbConnection oleConnection)
        {
            if (oleConnection.State == ConnectionState.Closed)
            {
                oleConnection.Open();
            }
            // OLE DB's Tables schema takes restrictions in the order catalog, schema, table name,
            // table type; the null entries leave those parts unfiltered.
            object[] restrictions = GetTableRestriction();

            DataTable dt = null;
            try
            {
                dt = oleConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, restrictions);

            }
            catch (System.Exception ex)
            {
                throw ex;
            }

            finally
            {
                oleConnection.Close();
            }

            return dt;
        }
        private DataTable GetAllSchemaView(OleDbConnection oleConnection)
        {
            if (oleConnection.State == ConnectionState.Closed)
            {
                oleConnection.Open();
            }
            object[] restrictions = GetViewRestriction();

            DataTable dt = null;
            try
            {
                dt = oleConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, restrictions);

            }
            catch (System.Exception ex)
            {
                throw ex;
            }

            finally
            {
                oleConnection.Close();
            }

            return dt;
        }

        /// <summary>
        /// Returns the base tables of one catalog; DropSqlExpressDataBase uses an empty result as
        /// its signal to drop the database.
        /// </summary>
        public DataTable GetCatelogSchemaTable(OleDbConnection oleConnection, string Catelog)
        {
            if (oleConnection.State == ConnectionState.Closed)
            {
                oleConnection.Open();
            }
            object[] restrictions = GetCatelogTableRestriction(Catelog);

            DataTable dt = null;
            try
            {
                dt = oleConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, restrictions);

            }
            catch (System.Exception ex)
            {
                throw ex;
            }

            finally
            {
                oleConnection.Close();
            }

            return dt;
        }
        /// <summary>
        /// Undoes this object's copy: drops the recorded views, then the recorded tables, then the
        /// T_PROJECT bookkeeping for Prepend. Views go first because they select from the tables.
        /// Any exception ends the cleanup silently, leaving the remaining steps undone.
        /// </summary>
        public virtual void Clean()
        {
            try
            {
                IEnumerator ie = mViewListTarget.GetEnumerator();
                while (ie.MoveNext())
                {
                    string view = (string)ie.Current;
                    // T_PROJECT is skipped in both loops; it is handled by the prefix rule below.
                    if ((view != null) && (view.ToUpper() != "T_PROJECT") && IsViewExisted(view))
                    {
                        ExecuteNonQuerySQL("DROP VIEW " + view.ToUpper());
                    }
                }

                ie = mTableListTarget.GetEnumerator();
                while (ie.MoveNext())
                {
                    string table = (string)ie.Current;
                    if ((table != null) && (table.ToUpper() != "T_PROJECT") && IsTableExisted(table))
                    {
                        ExecuteNonQuerySQL("DROP TABLE " + table.ToUpper());
                    }
                }
                string sql = null;

                // T000000 is what GetNewPrepend returns when T_PROJECT is missing or empty, so for
                // that prefix the whole T_PROJECT table is dropped, while any other prefix only
                // loses its own row.
                if (Prepend != "T000000")
                {
                    sql = "Delete From T_PROJECT WHERE Prepend='" + SqlLiteral(Prepend) + "'";
                    ExecuteNonQuerySQL(sql);
                }
                else
                {
                    if (IsTableExisted("T_PROJECT"))
                    {
                        sql = "DROP TABLE T_PROJECT";
                        ExecuteNonQuerySQL(sql);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }



        /// <summary>
        /// Selects this prefix's T_PROJECT row for GetTProject, which reads its CreatedBy, dates,
        /// Locked, ProjectGUID and ID columns.
        /// </summary>
        protected virtual string GetTProjectSql()
        {
            return "Select * from T_PROJECT where Prepend = '" + SqlLiteral(Prepend) + "'";
        }

        /// <summary>
        /// True only for T_PROJECT when that table already exists here; DoCreateTables then skips
        /// it. A T_PROJECT not yet present is created like any other table.
        /// </summary>
        protected virtual bool TProjectExists(string myTableName)
        {
            return ((myTableName.ToUpper() == "T_PROJECT") && IsTableExisted(myTableName));
        }

        /// <summary>
        /// Removes a same-named table left in the target before it is created again; T_PROJECT is
        /// never dropped here, and a failed drop is only written to the console so creation is
        /// still attempted.
        /// </summary>
        protected virtual void DropDuplicateTables(string myTableName)
        {
            if ((myTableName.ToUpper() != "T_PROJECT") && IsTableExisted(myTableName))
            {
                string deleteTable = "DROP TABLE " + myTableName;
                try
                {
                    ExecuteNonQuerySQL(deleteTable);
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine(e.Message);
                }
            }
        }

        /// <summary>
        /// Same as DropDuplicateTables, for views.
        /// </summary>
        protected virtual void DropDuplicateViews(string myViewName)
        {
            if ((myViewName.ToUpper() != "T_PROJECT") && IsViewExisted(myViewName))
            {
                string deleteView;
                deleteView = "DROP VIEW " + myViewName; 
                try
                {
                    ExecuteNonQuerySQL(deleteView);
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine(e.Message);
                }
            }
        }
       
        /// <summary>
        /// Creates the target tables for the parsed source tables. Prepend is set from
        /// GetNewPrepend first because GetTargetTable names every table and key with it.
        /// </summary>
        public void DoCreateTables(ArrayList list, DBProject source, BackgroundWorker worker, DoWorkEventArgs e)
        {
            Prepend = GetNewPrepend();
            ArrayList copyList = GetTargetTableList(list, source);
            IEnumerator ie = copyList.GetEnumerator();
            // Progress starts at the list size and rises by one per created table;
            // DoInsertDataIntoTables starts at twice its count, so the values mark phases rather
            // than percentages.
            int i = copyList.Count;

            while (ie.MoveNext())
            {
                CreateTableContext createTable = (CreateTableContext)ie.Current;

                string myTableName = createTable.tableName.Trim();

                // Don't create T_Project, since T_Project is a base table, not a derivative 
                // It would have already been created.

                if (TProjectExists(myTableName))
                {
                }
                else
                {
                    // drop any duplicate table names before proceeding.
                    DropDuplicateTables(myTableName);

                    // the table may not be included in the db, such as the SQL server installation path is incorrect.
                    try
                    {
                        // A failed CREATE TABLE is rethrown and the name is not recorded, so Clean
                        // never drops a table this pass did not create.
                        ExecuteNonQuerySQL(createTable.createTable);

                            foreach (string index in createTable.createIndex)
                            {
                                try
                                {
                                    // Each index statement is tried on its own and a failure is
                                    // ignored, so a rejected index leaves the table and the other
                                    // indexes in place.
                                    ExecuteNonQuerySQL(index);
                                }
                                catch
                                {
                                    // do nothing
                                }
                            }
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }

                    // Recorded only after creation succeeded; both the row copy and Clean work
                    // from this list.
                    mTableListTarget.Add(myTableName);
                    worker.ReportProgress(i, "Create table" + myTableName);
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        throw new System.Exception("Copy Cancelled.");
                    }
                    i++;
                }
            }
            
            DBConnection.Close();    // close the target connection;

        }

        /// <summary>
        /// Creates the target views under the Prepend set by DoCreateTables, so it has to run after
        /// that method. Each view is recorded only after its CREATE succeeded, and any CREATE
        /// failure is rethrown.
        /// </summary>
        public void DoCreateViews(ArrayList list, DBProject source, BackgroundWorker worker, DoWorkEventArgs e)
        {
            ArrayList copyList = GetTargetVieworSchemaList(list, source);
            IEnumerator ie = copyList.GetEnumerator();
            int i = copyList.Count;
            while (ie.MoveNext())
            {
                CreateTableContext createTable = (CreateTableContext)ie.Current;

                string myViewName = createTable.tableName.Trim();

                // drop any duplicate views names before proceeding.
                DropDuplicateViews(myViewName);

                try
                {
                    ExecuteNonQuerySQL(createTable.createTable);
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }

                mViewListTarget.Add(myViewName);
                worker.ReportProgress(i, "Create view" + myViewName);
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    throw new System.Exception("Copy Cancelled.");
                }
                i++;
            }

            DBConnection.Close();    // close the target connection;
        }

        /// <summary>
        /// Copies rows for each table recorded by DoCreateTables, reading the source table under
        /// the source's prefix and inserting into the same-named target table. T_PROJECT is
        /// skipped, so its row comes only from UpdateTProject.
        /// </summary>
        public void DoInsertDataIntoTables(DBProject source, BackgroundWorker worker, DoWorkEventArgs e)
        {            
            IEnumerator ie = mTableListTarget.GetEnumerator();
            int j = 2 * mTableListTarget.Count;

            while (ie.MoveNext())
            {
                string table = (string)ie.Current;
                table = table.Trim();

                // Progress is reported and cancellation checked before each table, so a cancel
                // stops before that table's rows are read.
                worker.ReportProgress(j, "Copy data into " + table);

                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    throw new System.Exception("Copy Cancelled.");
                }

                if (table.ToUpper() != "T_PROJECT")
                {
                    // The source name is composed with source.Prepend while table already carries
                    // the target's prefix, so one table is read under its source name and written
                    // under its target name.
                    string sql = "Select * from " + Utils.ComposeTableNameWithPrepend(table, source.Prepend);
                    IDataReader rd = null;
                    try
                    {
                        rd = source.ReadData(sql);
                        SaveTable(table, source, rd, worker, e);
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        if (rd != null)
                        {
                            // The source reader was opened with CloseConnection, so closing it
                            // also closes the source connection.
                            rd.Close();    // close the source connection
                        }
                    }
                }
                j++;
            }
        }

        /// <summary>
        /// Sets PROJECTID on every row of each listed table under this prefix to the current
        /// ProjectID; with Prepend T000012 and key X the table is T000012_X. Tables absent from the
        /// target are skipped.
        /// </summary>
        public virtual void UpdateProjectIDInTargetTableList()
        {
            foreach (string key in TKSTablesWithProjectID.list)
            {
                string table = Prepend + "_" + key;
                string sql = "UPDATE " + table + " SET PROJECTID =" + ProjectID;
                if ((table != null) && IsTableExisted(table))
                {
                    try
                    {
                        ExecuteNonQuerySQL(sql);
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites every SessionPath in the target's session table so that it points under this
        /// target's Path, updating row by row by ID. Nothing happens when the session table does
        /// not exist.
        /// </summary>
        public virtual void UpdateSessionFileInTarget(DBProject source)
        {
            string table = TKSTablesWithProjectID.sessionTable;
            string target = Prepend + "_" + table;
            if (target != null && IsTableExisted(target))
            {
                // All rows are loaded into a DataTable first, because GetData closes the
                // connection that each UPDATE then reopens.
                DataTable dt = GetData("SELECT SessionPath, ID FROM " + target);
                foreach (DataRow dr in dt.Rows)
                {
                    string sesssionPath=dr["SessionPath"].ToString(); ;
                int id=int.Parse(dr["ID"].ToString());
                string newSesssionPath = GetModifiedSessionPath(sesssionPath,source);
                string sql = "UPDATE " + target + " SET SessionPath='"+OKDCommonFunctions.SQLString(newSesssionPath)
                    +"' "+"WHERE ID="+id;
                    try
                    {
                        ExecuteNonQuerySQL(sql);
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Given C:\old\Alpha.ses with source Project Alpha, target Project Beta and Path D:\new,
        /// the file part Alpha.ses splits into Alpha and ses; Alpha matches, so the result is
        /// D:\new\Beta.ses. Other.ses gives D:\new\Other.ses.
        /// </summary>
        protected string GetModifiedSessionPath(string sessionPath, DBProject source)
        {
            string sesionPathToUse = string.Empty;
            // Only the file name after the last backslash or slash is kept and placed under this
            // target's Path. A bare file name is kept whole; only an empty path returns an empty
            // string.
            int indexOfBackSlash=sessionPath.LastIndexOfAny(new char[] { '\\', '/' });
            if (sessionPath.Length > 0)
            {
                string lastPartOfPath = sessionPath.Substring(indexOfBackSlash + 1,
                    sessionPath.Length - indexOfBackSlash - 1);

                string[] lastParts = lastPartOfPath.Split('.');
                // Only the text before the first dot and the text after it are used, so a.b.c with
                // a matching a becomes Project.b.
                if (lastParts.Length > 1)
                {
                    // CompareTo is culture-sensitive and case-sensitive, so alpha does not match
                    // Alpha and keeps its own name.
                    if (source.Project.CompareTo(lastParts[0]) == 0)
                    {
                        sesionPathToUse = Path + @"\" + Project + "." + lastParts[1];
                    }
                    else
                    {
                        sesionPathToUse = Path + "\\" + sessionPath.Substring(indexOfBackSlash + 1
                            , sessionPath.Length - indexOfBackSlash - 1);
                    }
                }
                else
                {
                    sesionPathToUse = Path + "\\" + sessionPath.Substring(indexOfBackSlash + 1
                        , sessionPath.Length - indexOfBackSlash - 1);
                }
            }
            return sesionPathToUse;
        }

        /// <summary>
        /// Restricts the Tables schema to table type TABLE; subclasses can add catalog or schema
        /// filters.
        /// </summary>
        protected virtual object[] GetTableRestriction()
        {
            object[] restrictions = new object[4];
            restrictions[3] = "TABLE";
            return restrictions;
        }
        protected virtual object[] GetViewRestriction()
        {
            object[] restrictions = new object[4];
            restrictions[3] = "VIEW";
            return restrictions;
        }
        /// <summary>
        /// Adds the catalog in slot 0 so only that database's base tables are listed.
        /// </summary>
        protected virtual object[] GetCatelogTableRestriction(string Catelog)
        {
            object[] restrictions = new object[4];
            restrictions[0] = Catelog;
            restrictions[3] = "TABLE";
            return restrictions;
        }


        /// <summary>
        /// A DBNull value converts to an empty string and is passed through unchanged, as is an
        /// empty string; any other value is reparsed from its text by GetSafeDouble(string).
        /// </summary>
        public virtual object GetSafeDouble(IDataReader rd, int j)
        {
            string val = rd.GetValue(j).ToString();
            if (val == string.Empty)
            {
                return rd.GetValue(j);
            }
            else
            {
                return GetSafeDouble(val);
            }
        }

        /// <summary>
        /// The DataRow counterpart used by UpdateTable and InsertIntoTable, with the same
        /// pass-through for empty values.
        /// </summary>
        public virtual object GetSafeDouble(DataRow dr, int j)
        {
            string val = dr.ItemArray[j].ToString();
            if (val == string.Empty)
            {
                return dr.ItemArray[j];
            }
            else
            {
                return GetSafeDouble(val);
            }
        }

        /// <summary>
        /// Values below CALLEMEXConstants.NullValue or above its negation, NaN, infinities and
        /// unparseable text all become NullValue. A positive value under 1 written with E- that is
        /// smaller than MsSQLSmallestDouble is also replaced, so tiny exponent values become
        /// NullValue rather than reaching the database.
        /// </summary>
        protected static object GetSafeDouble(string s)
        {
            try
            {
                double d = double.Parse(s);
                if ((d < CALLEMEXConstants.NullValue) || (d > (-CALLEMEXConstants.NullValue)) ||
                    (double.IsNaN(d)) || (double.IsInfinity(d)) ||
                    ((d > 0) && (d < 1) && (s.Contains("E-")) && (d < CALLEMEXConstants.MsSQLSmallestDouble)))
                {
                    return CALLEMEXConstants.NullValue;
                }
                return d;
            }
            catch
            {
                return CALLEMEXConstants.NullValue;
            }
        }

        /// <summary>
        /// DBNull passes through; a date before the year 1753, the lower bound of SQL Server's
        /// datetime type, is replaced with the current local time. A non-DateTime value makes the
        /// cast throw.
        /// </summary>
        public virtual object GetSafeDateTime(IDataReader rd, int j)
        {
            if (rd.GetValue(j) == DBNull.Value)
            {
                return rd.GetValue(j);
            }

            DateTime aDateTime = (DateTime)rd.GetValue(j);
            if ((aDateTime.Year < 1753) || (aDateTime.Year > 9999))
            {
                aDateTime = DateTime.Now;
            }

            return aDateTime;
        }


        /// <summary>
        /// Inserts every row of the source reader through one prepared insert command, converting
        /// Double parameters through the source's GetSafeDouble so that the rules of the database
        /// the value came from apply. Cancellation is checked after each row.
        /// </summary>
        protected virtual void SaveTable(string table, DBProject source, IDataReader rd, BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (DBConnection.State == ConnectionState.Closed)
            {
                DBConnection.Open();
            }

            DbCommand cmd = (DbCommand)CreateInsertCommand(table);
            // A timeout of 0 lets each insert wait without limit.
            cmd.CommandTimeout = 0;
            try
            {
                while (rd.Read())
                {
                    for (int j = 0; j < rd.FieldCount; j++)
                    {
                        // Parameter j is filled from column j, which assumes the insert command
                        // lists the target columns in the order of the source's SELECT *.
                        if (cmd.Parameters[j].DbType == DbType.Double)

                        {
                            cmd.Parameters[j].Value = source.GetSafeDouble(rd, j);
                        }
                        else
                        {
                            cmd.Parameters[j].Value = rd.GetValue(j);
                        }
                    }
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }

                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        throw new System.Exception("Copy Cancelled.");
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Source is overwritten with the table name, so the caller can tell which table's
                // insert failed.
                ex.Source = "Insert data into " + table;
                throw ex;
            }
            finally
            {
                cmd.Dispose();
                cmd = null;
            }
        }


        /// <summary>
        /// Returns an open reader on the shared connection. CloseConnection ties the connection's
        /// life to the reader, so closing the reader closes DBConnection and callers must close it
        /// before issuing other commands.
        /// </summary>
        public IDataReader ReadData(string sql)
        {
            try
            {
                if (DBConnection.State == ConnectionState.Closed)
                {
                    DBConnection.Open();
                }
                IDbCommand cmd = DBConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Builds one CreateTableContext per parsed source Table, in list order; every item must be
        /// a Table or the cast throws.
        /// </summary>
        protected ArrayList GetTargetTableList(ArrayList list, DBProject source)
        {
            ArrayList newList = new ArrayList();
            IEnumerator ie = list.GetEnumerator();
            while (ie.MoveNext())
            {
                Table sourceTable = (Table)ie.Current;
                newList.Add(GetTargetTable(sourceTable, source));
            }

            return newList;
        }

        /// <summary>
        /// Produces the CREATE TABLE text for one source table under this prefix, plus one CREATE
        /// INDEX per index, for example "CREATE TABLE {prefixed name} (A ...,B ...,CONSTRAINT
        /// {prefixed key} PRIMARY KEY (A))". T_PROJECT keeps its plain name so there is only one
        /// registry table.
        /// </summary>
        protected CreateTableContext GetTargetTable(Table table, DBProject source)
        {
            string sql = "";

            string tableName = string.Empty;
            if (table.Name.ToUpper() == "T_PROJECT")
            {
                tableName = table.Name;
            }
            else
            {
                tableName = Utils.ComposeTableNameWithPrepend(table.Name, Prepend);
            }
            
                sql += String.Format("CREATE TABLE {0} (", tableName);
            
           

            // Columns are ordered by Position through a SortedList; two columns with the same
            // Position make Add throw.
            SortedList columns = new SortedList();

            foreach (DictionaryEntry de in table.Columns)
            {
                Column c = (Column)de.Value;
                columns.Add(c.Position, c);
            }

            foreach (DictionaryEntry de in columns)
            {
                sql += WriteColumn(source, (Column)de.Value);
            }

            foreach (PrimaryKey PKey in table.PrimaryKeys)
            {
                sql += WritePrymaryKey(PKey);
            }            

            // Drops the separator after the last column or key before closing the parenthesis.
            sql = sql.Remove(sql.Length - 1, 1);
           sql += String.Format(")", new object[] { });

            CreateTableContext result = new CreateTableContext();
            result.tableName = tableName;
            result.createTable = sql;

            result.createIndex = new ArrayList();
                foreach (Index index in table.Indexes)
                {
                    // The unprefixed source name is passed because WriteIndex adds the prefix
                    // itself.
                    sql = WriteIndex(index, table.Name);
                    result.createIndex.Add(sql);
                }

            return result;
        }


        /// <summary>
        /// Either side being ACCESS selects the column-list rebuild; any other pairing reuses the
        /// source's view definition text.
        /// </summary>
        protected ArrayList GetTargetVieworSchemaList(ArrayList list, DBProject source)
        {
            if (dbType == DBType.ACCESS || source.dbType == DBType.ACCESS)
            {
                return GetTargetViewList(list, source);
            }
            else
            {
                return GetTargetViewSchemaList(list, source);
            }
        }

        protected ArrayList GetTargetViewList(ArrayList list, DBProject source)
        {
            ArrayList newList = new ArrayList();
            IEnumerator ie = list.GetEnumerator();
            while (ie.MoveNext())
            {
                Table sourceTable = (Table)ie.Current;
                // Only source objects whose name contains T_OBJECTID become views on this path;
                // all others are left out.
                if (sourceTable != null && !string.IsNullOrEmpty(sourceTable.Name) &&
                    sourceTable.Name.ToUpper().Contains("T_OBJECTID"))
                {
                    newList.Add(GetViewTable(sourceTable, source));
                }
            }
            return newList;
        }

        protected ArrayList GetTargetViewSchemaList(ArrayList list, DBProject source)
        {
            ArrayList newList = new ArrayList();
            IEnumerator ie = list.GetEnumerator();
            while (ie.MoveNext())
            {
                Table sourceTable = (Table)ie.Current;
                newList.Add(GetViewTableSchema(sourceTable, source));
            }
            return newList;
        }

        /// <summary>
        /// Builds "CREATE VIEW {prefixed view} AS SELECT A,B FROM {prefixed table}", where the
        /// table is the one the source reports the view depends on, and the columns follow Position
        /// order.
        /// </summary>
        protected CreateTableContext GetViewTable(Table SourceTable, DBProject source)
        {
            string sql = "";

            string viewName = Utils.ComposeTableNameWithPrepend(SourceTable.Name, Prepend);
            string tableName = source.GetViewsDependentTable(SourceTable.Name);
            string targetName = Utils.ComposeTableNameWithPrepend(tableName, Prepend);

            sql += string.Format("CREATE VIEW {0} AS SELECT ", viewName);

            SortedList columns = new SortedList();

            foreach (DictionaryEntry de in SourceTable.Columns)
            {
                Column c = (Column)de.Value;
                columns.Add(c.Position, c);
            }

            foreach (DictionaryEntry de in columns)
            {
                sql += WriteSelectColumn((Column)de.Value);
            }

            // Removes the comma left by the last WriteSelectColumn fragment.
            sql = sql.Remove(sql.Length - 1, 1);

            sql += string.Format(" FROM {0}", targetName);

            CreateTableContext result = new CreateTableContext();
            result.tableName = viewName;
            result.createTable = sql;

            return result;
        }

        /// <summary>
        /// Takes the view definition from the source and lets Utils.ComposeTableSchemaWithPrepend
        /// rewrite it from the source's prefix to this one.
        /// </summary>
        protected CreateTableContext GetViewTableSchema(Table SourceTable, DBProject source)
        {
            string tableName = Utils.ComposeTableNameWithPrepend(SourceTable.Name, Prepend);
            string srcView = source.GetViewsDependentTableSchema(SourceTable.Name);
            string destView = Utils.ComposeTableSchemaWithPrepend(srcView, source.prepend, Prepend);

            return new CreateTableContext() { tableName = tableName, createTable = destView };
        }

        /// <summary>
        /// Each selected column ends with a comma, which GetViewTable strips from the last one.
        /// </summary>
        protected virtual string WriteSelectColumn(Column c)
        {
            string sql = string.Empty;

            sql += c.Name + ",";

            return sql;
        }

        /// <summary>
        /// The constraint name carries the prefix as well, so each copy gets its own primary-key
        /// name.
        /// </summary>
        private string WritePrymaryKey(PrimaryKey PKey)
        {
            string name = Utils.ComposeTableNameWithPrepend(PKey.Name, Prepend);
            return string.Format("CONSTRAINT {0} PRIMARY KEY ({1}),", name, PKey.Key);
        }

        private string WriteIndex(Index index, string tableName)
        {
            string unique = index.Unique ? "UNIQUE" : "";
            string indexName = Utils.ComposeTableNameWithPrepend(index.Name, Prepend);
            string newTableName = Utils.ComposeTableNameWithPrepend(tableName, Prepend);
            // For OracleProject, a name over 30 characters keeps its first 29 characters plus its
            // last one: a 35-character name becomes characters 0 to 28 followed by character 34,
            // 30 in all.
            if ((this is OracleProject) && (indexName.Length > 30))
            {
                indexName = indexName.Substring(0, 29) + indexName.Substring(indexName.Length - 1, 1);
            }

            return string.Format(" CREATE {0} INDEX {1} ON {2} ({3})",
                unique, indexName, newTableName, index.Key);
        }

        /// <summary>
        /// Returns the OLE DB column schema for one table, opening and then closing the OLE DB
        /// connection.
        /// </summary>
        public DataTable GetTableColumns(string Table, OleDbConnection oleConnection)
        {
            if (oleConnection.State == ConnectionState.Closed)
            {
                oleConnection.Open();
            }
            object[] restrictions = GetColumnRestriction(Table);

            DataTable dt = null;
            try
            {
                dt = oleConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, restrictions);

            }
            catch (System.Exception ex)
            {
                throw ex;
            }

            finally
            {
                oleConnection.Close();
            }

            return dt;
        }


        /// <summary>
        /// OLE DB's Columns schema takes catalog, schema, table name, column name; slot 2 filters
        /// on the table.
        /// </summary>
        protected virtual object[] GetColumnRestriction(string Table)
        {

            object[] restrictions = new object[4];
            restrictions[2] = Table;

            return restrictions;

        }


        /// <summary>
        /// Returns the OLE DB index schema for one table, opening and then closing the OLE DB
        /// connection.
        /// </summary>
        public DataTable GetTableIndexes(string Table, OleDbConnection oleConnection)
        {
            if (oleConnection.State == ConnectionState.Closed)
            {
                oleConnection.Open();
            }
            object[] restrictions = GetIndexRestriction(Table);

            DataTable dt = null;
            try
            {
                dt = oleConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Indexes, restrictions);

            }
            catch (System.Exception ex)
            {
                throw ex;
            }

            finally
            {
                oleConnection.Close();
            }

            return dt;
        }

        /// <summary>
        /// OLE DB's Indexes schema takes catalog, schema, index name, type, table name; slot 4
        /// filters on the table.
        /// </summary>
        protected virtual object[] GetIndexRestriction(string table)
        {
            object[] restrictions = new object[5];
            restrictions[4] = table;

            return restrictions;

        }

        /// <summary>
        /// Opens the shared connection if closed; on failure DBConnection_ is set to null before
        /// rethrowing.
        /// </summary>
        protected void OpenDBConnection()
        {
            try
            {
                if (DBConnection.State == ConnectionState.Closed)
                {
                    DBConnection.Open();
                }
            }
            catch (System.Exception ex)
            {
                DBConnection_ = null;
                throw ex;
            }
        }

        /// <summary>
        /// Reads this prefix's T_PROJECT row into a TProjectObj and sets ProjectID from its ID.
        /// Without a matching row ProjectID becomes 1; when GetData returns no table, the empty
        /// object is returned and ProjectID is left unchanged.
        /// </summary>
        public TProjectObj GetTProject()
        {
            // this is the table we want to get 
            TProjectObj tproject = new TProjectObj();

            DataTable dt = null;

            string sql = GetTProjectSql();
            dt = GetData(sql);
            if (dt == null)
            {
                return tproject;
            }
            if (dt.Rows.Count > 0)
            {
                tproject.CreatedBy = dt.Rows[0]["CreatedBy"].ToString();
                tproject.DateCreated = dt.Rows[0]["DateCreated"].ToString();
                tproject.DateLastAccessed = dt.Rows[0]["DateLastAccessed"].ToString();
                tproject.DateLastModified = dt.Rows[0]["DateLastModified"].ToString();
                tproject.Locked = dt.Rows[0]["Locked"].ToString();
                tproject.ProjectGUID = dt.Rows[0]["ProjectGUID"].ToString();
                ProjectID = Convert.ToInt32(dt.Rows[0]["ID"]);
            }
            else
            {
                ProjectID = 1;
            }

            DBConnection.Close();

            return tproject;
        }

        /// <summary>
        /// ProjectID is written as a numeric literal and the string also closes the VALUES
        /// parenthesis opened in UpdateTProject.
        /// </summary>
        protected virtual string ComposeTProjValues(TProjectObj TProject)
        {
            // Every text field is a parameter that UpdateTProject binds, in this order.
            string s = "@CreatedBy,@DateCreated,@DateLastAccessed,@DateLastModified," + ProjectID +
                ",@Path,@Locked,@Project,@Prepend,@ProjectGuid)";
            return s;
        }
        /// <summary>
        /// Inserts this object's T_PROJECT row from TProject and the object's own Path, Project,
        /// Prepend, ProjectGuid and ProjectID, stamping DateLastModified with the current time
        /// first. It returns true on success and rethrows any failure; the connection is closed
        /// either way.
        /// </summary>
        public bool UpdateTProject(TProjectObj TProject)
        {
            TProject.DateLastModified = DateTime.Now.ToString();

            StringBuilder builder = new StringBuilder();
            builder.Append("INSERT INTO T_PROJECT (");
            builder.Append("CreatedBy,DateCreated,DateLastAccessed,DateLastModified,ID,LastOpenedInPath,Locked,Name,Prepend,ProjectGUID) VALUES (");
            builder.Append(ComposeTProjValues(TProject));
            IDbCommand cmd = DBConnection.CreateCommand();
            // Each name pairs with the value at the same index: Path fills LastOpenedInPath and
            // Project fills Name.
            string[] names = { "CreatedBy", "DateCreated", "DateLastAccessed", "DateLastModified", "Path", "Locked", "Project", "Prepend", "ProjectGuid" };
            string[] values = { TProject.CreatedBy, TProject.DateCreated, TProject.DateLastAccessed, TProject.DateLastModified, Path, TProject.Locked, Project, Prepend, ProjectGuid };
            for (int i = 0; i < names.Length; i++)
            {
                IDbDataParameter parameter = cmd.CreateParameter();
                parameter.ParameterName = names[i];
                // Null strings are stored as empty strings.
                parameter.Value = values[i] ?? "";
                cmd.Parameters.Add(parameter);
            }
            try
            {
                if (DBConnection.State == ConnectionState.Closed)
                {
                    DBConnection.Open();
                }
                cmd.CommandText = builder.ToString();
                cmd.ExecuteNonQuery();
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                DBConnection.Close();
            }
            return true;
        }
        /// <summary>
        /// Derives the prefix from the highest T_PROJECT ID, then sets ProjectID one past it. With
        /// highest ID 12, "T000000".Substring(0, 5) is T0000, giving T000012, and ProjectID becomes
        /// 13. IDs of up to six digits keep the leading T. A missing or empty T_PROJECT gives
        /// T000000 and leaves ProjectID as it was.
        /// </summary>
        protected virtual string GetNewPrepend()
        {
            // Check if T_PROJECT table generated successfully
            string table = "T_PROJECT";
            if (IsTableExisted(table))
            {
                string strSql = "SELECT ID FROM " + table + " Order by ID";
                DataTable dt = GetData(strSql);
                if (dt.Rows.Count > 0)
                {
                    // ORDER BY ID is ascending, so the last row holds the highest ID.
                    ProjectID = Convert.ToInt32(dt.Rows[dt.Rows.Count - 1][0]);
                    string id = ProjectID.ToString();
                    string retStr = "T000000";
                    retStr = retStr.Substring(0, retStr.Length - id.Length) + id;
                    ProjectID += 1;
                    return retStr;
                }
            }
            return "T000000";
        }

        /// <summary>
        /// Subclasses can replace this probe; IsTableExisted only needs a query that returns a row
        /// when the table exists and fails when it doesn't.
        /// </summary>
        protected virtual string ComposeTableExistsSql(string table)
        {
            return "SELECT COUNT(*) from " + table;
        }

        protected virtual string ComposeViewExistsSql(string view)
        {
            return "SELECT COUNT(*) from " + view;
        }

        protected bool IsTableExisted(string table)
        {
             string sqlT = ComposeTableExistsSql(table);            

            IDataReader rd = null;
            try
            {
                rd = ReadData(sqlT);
                bool isE = rd.Read();
                rd.Close();
                
                return isE;
            }
            catch (System.Exception)
            {
                // Any failure, including a missing table, counts as "does not exist". The query
                // returns a row for any table that exists, even one with no rows.
                return false;
            }
        }

        /// <summary>
        /// Same probe as IsTableExisted, for views: any failure counts as the view being absent.
        /// </summary>
        protected bool IsViewExisted(string view)
        {
            string sqlT = ComposeViewExistsSql(view);

            try
            {


                IDataReader rd = ReadData(sqlT);

                bool isE = rd.Read();
                rd.Close();

                return isE;
            }
            catch (System.Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Closes and disposes the shared connection and nulls DBConnection_; errors are ignored.
        /// Anything after this needs GetDBConnection again.
        /// </summary>
        public void Close()
        {
            if (DBConnection != null)
            {
                try
                {
                    if (DBConnection.State == ConnectionState.Open)
                    {
                        DBConnection.Close();
                    }
                    DBConnection.Dispose();
                    DBConnection_ = null;
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Runs one statement and closes the connection in finally, even if it was open before the
        /// call; a reader still open on the shared connection would lose it, which is why callers
        /// drain their readers first.
        /// </summary>
        protected void ExecuteNonQuerySQL(string sql)
        {
            try
            {
                if (DBConnection.State == ConnectionState.Closed)
                {
                    DBConnection.Open();
                }
                IDbCommand cmd = DBConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                DBConnection.Close();
            }

        }

        /// <summary>
        /// Fills a DataSet through the subclass's adapter and returns its first table, or null when
        /// the query produced none; the connection is closed afterwards.
        /// </summary>
        public DataTable GetData(string sql)
        {
            DataSet dataset = new DataSet();
            try
            {
                if (DBConnection.State == ConnectionState.Closed)
                {
                    DBConnection.Open();
                }
                IDbCommand cmd = DBConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sql;
                IDataAdapter adapter = CreateDataAdapter(cmd);
                adapter.Fill(dataset);
                if (dataset.Tables.Count > 0)
                {
                    return dataset.Tables[0];
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                DBConnection.Close();
            }
        }

        /// <summary>
        /// Writes each table in the set through UpdateTable, in set order; a failure stops the
        /// remaining tables.
        /// </summary>
        public virtual void UpdateDataSet(DataSet ds)
        {
            foreach (DataTable dt in ds.Tables)
            {
                UpdateTable(dt);
            }
        }

        /// <summary>
        /// Runs the update command once per row, binding column j to parameter j and passing Double
        /// columns through GetSafeDouble. A failure sets Source to the table name and is rethrown;
        /// the rows before it stay written.
        /// </summary>
        public virtual void UpdateTable(DataTable dt)
        {
            if (DBConnection.State == ConnectionState.Closed)
            {
                DBConnection.Open();
            }
            DbCommand cmd = (DbCommand)CreateUpdateCommand(dt);

            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        if (cmd.Parameters[j].DbType == DbType.Double)
                        {
                            cmd.Parameters[j].Value = GetSafeDouble(dr, j);
                        }
                        else
                        {
                            cmd.Parameters[j].Value = dr.ItemArray[j];
                        }
                    }
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ex.Source = "Update data into " + dt.TableName;
                throw ex;
            }
            finally
            {
                cmd.Dispose();
                cmd = null;
            }
        }

        /// <summary>
        /// This function insert the data in a Datatable into the table specifed in the datatable name
        /// If the insert fails will throw an exception, else will return the number of rows inserted (should be 1) 
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public virtual int InsertIntoTable(DataTable dt)
        {
            // records keeps only the count returned for the last row's insert; with no rows it
            // stays -1. Double columns pass through this object's GetSafeDouble, and a failure
            // sets Source to the table name.
            if (DBConnection.State == ConnectionState.Closed)
            {
                DBConnection.Open();
            }
            DbCommand cmd = (DbCommand)CreateInsertCommand(dt.TableName);
            int records = -1; 

            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        if (cmd.Parameters[j].DbType == DbType.Double)
                        {
                            cmd.Parameters[j].Value = GetSafeDouble(dr, j);
                        }
                        else
                        {
                            cmd.Parameters[j].Value = dr.ItemArray[j];
                        }
                    }
                    try
                    {
                        records = cmd.ExecuteNonQuery();
                    }
                    catch (System.Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ex.Source = "Insert data into " + dt.TableName;
                throw ex;
            }
            finally
            {
                cmd.Dispose();
                cmd = null;
            }

            return records;
        }
    }
}
