/*
 * Copies a database schema and its rows from an Access, Oracle or SQL Server source into a SQL
 * Server target. A constructor opens the source connections and loads the schema. A Copy method
 * then parses the source into the table list, builds one CREATE batch per table and runs it on the
 * target, copies each table's rows, calls CloseAll and reports completion through OnFinisheNotify.
 * Two parallel sets of members exist: one driven by Project_Copy objects and the DBType enum, and
 * one driven by separate server, database and credential parameters with DBConnectionType.
 * Progress is reported during table creation and row copying through the overridden notify
 * methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace CyraVan.DBCopy
{
    public class MSSqlDB : DataBase
    {
        /// <summary>
        /// Runs Init without assigning either project here.
        /// </summary>
        public MSSqlDB()
        {
            Init();
        }

        /// <summary>
        /// Constructor used between 2 projects, for CopyAccess2Sql, CopyOracle2Sql and CopySql2Sql.
        /// </summary>
        public MSSqlDB(Project_Copy SourceProjectCopy, Project_Copy TargetProjectCopy)
        {
            mSourceProjectCopy = SourceProjectCopy;
            mTargetProjectCopy = TargetProjectCopy;
            // Both projects must be assigned before this call, because Init reads their Type to
            // pick a copy path.
            Init();
        }

        /// <summary>
        /// Opens connections only when the target project type is SQLSERVER. The type is compared
        /// trimmed and upper-cased, so " sqlserver " also matches. Init then picks the
        /// source-specific setup, and a source type other than ACCESS, SQLSERVER or LOCALORA opens
        /// nothing for the source.
        /// </summary>
        private void  Init()
        {
            if (mTargetProjectCopy.Type.Trim().ToUpper() == "SQLSERVER")
            {
                switch (mSourceProjectCopy.Type.Trim().ToUpper())
                {
                    case "ACCESS":
                        InitCopyAccess2Sql();
                        break;
                    case "SQLSERVER":
                        InitCopySql2Sql();
                        break;
                    case "LOCALORA":
                        InitCopyOracle2Sql();
                        break;
                }
                // The table creation and T_PROJECT writers use the target through this property.
                SqlMSSqlConnection = mTargetDBConnectionObj.SqlMSSqlConnection;
            }
            

        }

        /// <summary>
        /// For an Access source, one OleDb connection serves the source, while the target gets both
        /// an OleDb and a SqlClient connection. The Access schema is loaded without a prefix, and
        /// the T_PROJECT record is then fetched using the source project's Prepend.
        /// </summary>
        private void InitCopyAccess2Sql()
        {
            mSourceDBConnectionObj.OleDbConnection = GetOleDbAccessConnection(mSourceProjectCopy);
            mTargetDBConnectionObj.OleDbConnection = GetOleDbMSSqlConnection(mTargetProjectCopy);
            mTargetDBConnectionObj.SqlMSSqlConnection = GetSqlMSSqlConnection(mTargetProjectCopy);
            SetSchemaTableFromAccess(mSourceDBConnectionObj.OleDbConnection);
            SetTProject4SQL(DBType.ACCESS, DBType.MSSQL, mSourceProjectCopy.Prepend);
        }

        private void InitCopyOracle2Sql()
        {
            // An Oracle source needs an OleDb connection, which feeds the schema load, plus a
            // separate OracleClient connection. The schema is loaded with the source project's
            // Prepend.
            mSourceDBConnectionObj.OleDbConnection = GetOleDbOracleConnection(mSourceProjectCopy);
            mSourceDBConnectionObj.OracleClientDBConnection = GetOracleClientDBConnection(mSourceProjectCopy);
            mTargetDBConnectionObj.OleDbConnection = GetOleDbMSSqlConnection(mTargetProjectCopy);
            mTargetDBConnectionObj.SqlMSSqlConnection = GetSqlMSSqlConnection(mTargetProjectCopy);
            SetSchemaTableWithPrepend(mSourceDBConnectionObj.OleDbConnection, mSourceProjectCopy.Prepend);
            SetTProject4SQL(DBType.ORACLE, DBType.MSSQL, mSourceProjectCopy.Prepend);
        }

        private void InitCopySql2Sql()
        {
            // A SQL Server source is opened both through OleDb, which feeds the schema and the
            // parser, and through SqlClient.
            mSourceDBConnectionObj.OleDbConnection = GetOleDbMSSqlConnection(mSourceProjectCopy);
            mSourceDBConnectionObj.SqlMSSqlConnection = GetSqlMSSqlConnection(mSourceProjectCopy);
            mTargetDBConnectionObj.OleDbConnection = GetOleDbMSSqlConnection(mTargetProjectCopy);
            mTargetDBConnectionObj.SqlMSSqlConnection = GetSqlMSSqlConnection(mTargetProjectCopy);
            SetSchemaTableWithPrepend(mSourceDBConnectionObj.OleDbConnection, mSourceProjectCopy.Prepend);
            SetTProject4SQL(DBType.MSSQL, DBType.MSSQL, mSourceProjectCopy.Prepend);
        }

        /// <summary>
        /// Parsing must run first, because table creation and row copying both walk the table list
        /// filled here. CloseAll returns before the finish notification is raised.
        /// </summary>
        public void CopyAccess2Sql()
        {
            mTableList = ParseAccessDB(mSourceDBConnectionObj.OleDbConnection, this.Table);
            DoCreateTables4SQL(DBType.ACCESS);
            DoInsertDataIntoTablesSQL(DBType.ACCESS);
            CloseAll();
            OnFinisheNotify(this, "Copy Access 2 SQL Finised");
        }

        /// <summary>
        /// Follows the same sequence as CopyAccess2Sql, using the Oracle parser and DBType.ORACLE
        /// for naming and column mapping.
        /// </summary>
        public void CopyOracle2Sql()
        {
            mTableList = ParseOracleDB(mSourceDBConnectionObj.OleDbConnection, this.Table);
            DoCreateTables4SQL(DBType.ORACLE);
            DoInsertDataIntoTablesSQL(DBType.ORACLE);
            CloseAll();
            OnFinisheNotify(this, "Copy Oracle 2 SQL Finised");
        }

        /// <summary>
        /// Follows the same sequence, using the SQL Server parser on the source's OleDb connection.
        /// </summary>
        public void CopySql2Sql()
        {
            mTableList = ParseMSSqlDB(mSourceDBConnectionObj.OleDbConnection, this.Table);
            DoCreateTables4SQL(DBType.MSSQL);
            DoInsertDataIntoTablesSQL(DBType.MSSQL);
            CloseAll();
            OnFinisheNotify(this, "Copy SQL 2 SQL Finised");
        }

        /// <summary>
        /// Legacy Access entry point. It stores the target parameters for later, opens only the
        /// Access file now as an Access 2000 OleDb connection, and loads its schema at once. The
        /// SQL Server connection is not opened until CopyAccessDB2SqlDB runs.
        /// </summary>
        public MSSqlDB(string AccessDB, string SQLServer, string SQLDB, string SQLUser, string SQLPassword, string ProjectPath)
        {
            mAccessDB = AccessDB;
            mSQLServer = SQLServer;
            mSQLDB = SQLDB;
            mSQLUser = SQLUser;
            mSQLPassword = SQLPassword;
            mProjectPath = ProjectPath;
            OleDbAccessConnection = GetOleDbAccessConnection(mAccessDB, AccessDBType.MSAccess2000);
            SetSchemaTableFromAccess();
        }

        /// <summary>
        /// Opens the SqlClient target and fetches T_PROJECT with an empty prefix. SetTProject4SQL
        /// then overwrites mPrepend and mPrepend_ from that record.
        /// </summary>
        private void InitAccess2Sql()
        {
            SqlMSSqlConnection = GetSqlMSSqlConnection(mSQLServer, mSQLDB, mSQLUser, mSQLPassword);
            SetTProject4SQL(DBConnectionType.AccessOleDB, mProjectPath, "");
        }

        public void CopyAccessDB2SqlDB()
        {
            // InitAccess2Sql must run first, so that the target connection and the prefix fields
            // are set before the CREATE statements are built.
            InitAccess2Sql();
            mTableList = ParseAccessDB(OleDbAccessConnection, this.Table);
            DoCreateTables4SQL(DBConnectionType.AccessOleDB);
            DoInsertDataIntoTablesSQL(DBConnectionType.AccessOleDB);
            CloseAll();
            OnFinisheNotify(this, "Copy Access 2 SQL Finised");

        }

        /// <summary>
        /// Legacy Oracle entry point; only the OleDb Oracle connection is opened here, to read the
        /// schema with the prefix.
        /// </summary>
        public MSSqlDB(string OracleDB, string OracleUser, string OraclePassword, string Prepend,
                        string SQLServer, string SQLDB, string SQLUser, string SQLPassword, string ProjectPath)
        {
            mOracleDB = OracleDB;
            mOracleUser = OracleUser;
            mOraclePassword = OraclePassword;
            mPrepend = Prepend;
            // Adds an underscore to the prefix, so "ABC" gives "ABC_". Both prefix fields may be
            // replaced later by SetTProject4SQL.
            mPrepend_ = Prepend + "_";
            mSQLServer = SQLServer;
            mSQLDB = SQLDB;
            mSQLUser = SQLUser;
            mSQLPassword = SQLPassword;
            mProjectPath = ProjectPath;
            OleDbOracleConnection = GetOleDbOracleConnection(mOracleDB, mOracleUser, mOraclePassword);
            SetSchemaTableWithPrepend(OleDbOracleConnection, mPrepend);
        }

        /// <summary>
        /// Opens the OracleClient source connection and the SqlClient target, then fetches
        /// T_PROJECT using the constructor's prefix.
        /// </summary>
        private void InitOracle2Sql()
        {
            OracleClientDBConnection = GetOracleClientDBConnection(mOracleDB, mOracleUser, mOraclePassword);
            SqlMSSqlConnection = GetSqlMSSqlConnection(mSQLServer, mSQLDB, mSQLUser, mSQLPassword);
            SetTProject4SQL(DBConnectionType.OracleOleDB, mProjectPath, mPrepend);
        }

        public void CopyOracleDB2SqlDB()
        {
            InitOracle2Sql();
            mTableList = ParseOracleDB(OleDbOracleConnection, this.Table);
            DoCreateTables4SQL(DBConnectionType.OracleOleDB);
            // Tables were created with OracleOleDB column mapping, but rows are copied with
            // OracleClient as the source kind. InitOracle2Sql opens that connection for this step.
            DoInsertDataIntoTablesSQL(DBConnectionType.OracleClient);
            CloseAll();
            OnFinisheNotify(this, "Copy Oracle 2 SQL Finised");

        }

        /// <summary>
        /// Legacy SQL-to-SQL entry point. Parameters ending in 2 describe the source server and the
        /// unsuffixed ones describe the target, as InitSql2Sql and CopySqlDB2SqlDB show. Only the
        /// source OleDb connection is opened now, to read the schema.
        /// </summary>
        public MSSqlDB(string SQLServer2, string SQLDB2, string SQLUser2, string SQLPassword2,
                       string Prepend,
                        string SQLServer, string SQLDB, string SQLUser, string SQLPassword, string ProjectPath)
        {
            mSQLServer2 = SQLServer2;
            mSQLDB2 = SQLDB2;
            mSQLUser2 = SQLUser2;
            mSQLPassword2 = SQLPassword2;
            
            mPrepend = Prepend;
            mPrepend_ = Prepend + "_";
            mSQLServer = SQLServer;
            mSQLDB = SQLDB;
            mSQLUser = SQLUser;
            mSQLPassword = SQLPassword;
            mProjectPath = ProjectPath;
            OleDbMSSqlConnection2 = GetOleDbMSSqlConnection(mSQLServer2, mSQLDB2, mSQLUser2, mSQLPassword2);
            SetSchemaTableWithPrepend(OleDbMSSqlConnection2, mPrepend);
        }

        private void InitSql2Sql()
        {
            // Source and target both get SqlClient connections, and T_PROJECT is looked up with
            // MSSqlDB2 as the source kind.
            SqlMSSqlConnection2 = GetSqlMSSqlConnection(mSQLServer2, mSQLDB2, mSQLUser2, mSQLPassword2);
            SqlMSSqlConnection = GetSqlMSSqlConnection(mSQLServer, mSQLDB, mSQLUser, mSQLPassword);
            SetTProject4SQL(DBConnectionType.MSSqlDB2, mProjectPath, mPrepend);
        }

        public void CopySqlDB2SqlDB()
        {
            InitSql2Sql();
            // Parses through the source's OleDbMSSqlConnection2, not through the target.
            mTableList = ParseMSSqlDB(OleDbMSSqlConnection2, this.Table);
            DoCreateTables4SQL(DBConnectionType.MSSqlDB2);
            DoInsertDataIntoTablesSQL(DBConnectionType.MSSqlDB2);
            CloseAll();
            OnFinisheNotify(this, "Copy SQL 2 SQL Finised");
        }

        /// <summary>
        /// Fetches T_PROJECT from the source and rewrites it for the target: LastOpenedInPath
        /// becomes ProjectPath and Name becomes the last path segment. For C:\Projects\Alpha,
        /// LastIndexOf finds the last backslash and Substring yields "Alpha"; with no backslash, i
        /// is -1 and the whole path is kept. The record's own prefix then replaces mPrepend and
        /// mPrepend_, and later steps use it instead of the constructor's.
        /// </summary>
        private void SetTProject4SQL(DBConnectionType From, string ProjectPath, string Prepend)
        {
            mTProject = GetTProject(From, DBConnectionType.MSSqlDB, "T_PROJECT", Prepend);
            mTProject.LastOpenedInPath = ProjectPath;
            int i = ProjectPath.LastIndexOf("\\");
            mTProject.Name = ProjectPath.Substring(i + 1, ProjectPath.Length - i - 1);
            mPrepend = mTProject.Prepend;
            mPrepend_ = mTProject.Prepend_;
        }

        /// <summary>
        /// Project-based variant that only fetches the T_PROJECT record. It leaves the record's
        /// Name and path and the prefix fields as they are.
        /// </summary>
        private void SetTProject4SQL(DBType SourceType, DBType TargetType, string Prepend)
        {
            mTProject = GetTProject(SourceType, TargetType, "T_PROJECT", Prepend);
        }

        /// <summary>
        /// Runs each table's statement string on the target in list order. The counter starts at
        /// TotalTable, and the data phase starts at 2 * TotalTable, so Count keeps rising across
        /// both phases. A notification is raised only when the counter is a multiple of
        /// Utils.factor: with TotalTable 10 and a factor of 5, the first and sixth statements
        /// report 10 and 15.
        /// </summary>
        private void DoCreateTables4SQL(DBType SourceDBType)
        {
            ArrayList SQLArray = GetCreateTables4SQL(SourceDBType);
            IEnumerator e = SQLArray.GetEnumerator();
            pArgs.Title = "CREATING TABLE:";
            int i = TotalTable;
            while (e.MoveNext())
            {
                string SQL = (string)e.Current;
                if (i % Utils.factor == 0)
                {
                    // The table name for the progress message is taken from the SQL text itself.
                    pArgs.TableName = Utils.GetTableNameWith(" ", SQL);
                    pArgs.Count = i;
                    OnProgessNotify(this, pArgs);
                }
                // One string can hold a CREATE TABLE followed by its CREATE INDEX statements, so
                // they run together as one batch.
                ExecuteNonQuery(DBConnectionType.MSSqlDB, SQL, false);
                i++;
            }
            
        }

        /// <summary>
        /// Same loop as the DBType overload, with the column mapping chosen by DBConnectionType.
        /// </summary>
        private void DoCreateTables4SQL(DBConnectionType From)
        {
            ArrayList SQLArray = GetCreateTables4SQL(From);
            IEnumerator e = SQLArray.GetEnumerator();
            pArgs.Title = "CREATING TABLE:";
            int i = TotalTable;
            while (e.MoveNext())
            {
                string SQL = (string)e.Current;
                if (i % Utils.factor == 0)
                {
                    pArgs.TableName = Utils.GetTableNameWith(" ", SQL);
                    pArgs.Count = i;
                    OnProgessNotify(this, pArgs);
                }
                ExecuteNonQuery(DBConnectionType.MSSqlDB, SQL, false);
                i++;
            }
        }

        /// <summary>
        /// Copies rows table by table from the source kind given by From. T_PROJECT is never copied
        /// row by row; its target row is written from the record fetched by SetTProject4SQL. Tables
        /// whose source DataTable has no rows are skipped, which leaves the created table empty.
        /// </summary>
        private void DoInsertDataIntoTablesSQL(DBConnectionType From)
        {
            IEnumerator TableList4Copy = TableList.GetEnumerator();
            // With TotalTable 10, table creation reports counts from 10 and row copying from 20.
            int i = 2 * TotalTable;
            pArgs.Title = "COPY DATA INTO:";
            while (TableList4Copy.MoveNext())
            {
                Table t = (Table)TableList4Copy.Current;
                if (i % Utils.factor == 0)
                {
                    pArgs.TableName = t.Name;
                    pArgs.Count = i;
                    OnProgessNotify(this, pArgs);
                }
                // The name is trimmed and upper-cased before the test, so "t_project " also counts
                // as the project table.
                if (t.Name.Trim().ToUpper() != "T_PROJECT")
                {
                    DataTable dtSource = GetDataTable(From, t.Name);
                    if (dtSource.Rows.Count > 0)
                    {
                        // Rows are written with Prepend_, the same prefix used when the tables
                        // were created.
                        InsertDataRowIntoTable(From, DBConnectionType.MSSqlDB, t, dtSource, Prepend_);
                    }
                }
                else
                {
                    UpdateTProjectTable(t, DBConnectionType.MSSqlDB, TProject);
                }
                i++;
            }
        }

        /// <summary>
        /// Project-based variant that reads each table from DBOrigin.Source with the DBType and
        /// inserts as DBType.MSSQL. T_PROJECT is still written with the DBConnectionType.MSSqlDB
        /// kind.
        /// </summary>
        private void DoInsertDataIntoTablesSQL(DBType SourceDBType)
        {
            IEnumerator TableList4Copy = TableList.GetEnumerator();
            int i = 2 * TotalTable;
            pArgs.Title = "COPY DATA INTO:";
            while (TableList4Copy.MoveNext())
            {
                Table t = (Table)TableList4Copy.Current;
                if (i % Utils.factor == 0)
                {
                    pArgs.TableName = t.Name;
                    pArgs.Count = i;
                    OnProgessNotify(this, pArgs);
                }
                if (t.Name.Trim().ToUpper() != "T_PROJECT")
                {
                    DataTable dtSource = GetDataTable(DBOrigin.Source, SourceDBType, t.Name);
                    if (dtSource.Rows.Count > 0)
                    {
                        InsertDataRowIntoTable(SourceDBType, DBType.MSSQL, t, dtSource, Prepend_);
                    }
                }
                else
                {
                    UpdateTProjectTable(t, DBConnectionType.MSSqlDB, TProject);
                }
                i++;
            }
        }

        /// <summary>
        /// Builds one statement string per table. T_PROJECT is included only when Prepend_ is
        /// "T000000_", and then without any prefix. For every other prefix, T_PROJECT gets no
        /// CREATE statement, although the data step still writes to it.
        /// </summary>
        private ArrayList GetCreateTables4SQL(DBConnectionType From)
        {
            ArrayList al = new ArrayList();
            IEnumerator TableList4Copy = TableList.GetEnumerator();
            if (Prepend_ == "T000000_") //With no prepend
            {
                while (TableList4Copy.MoveNext())
                {
                    Table t = (Table)TableList4Copy.Current;
                    if (t.Name.Trim().ToUpper() != "T_PROJECT")
                    {
                        al.Add(WriteCreateTables4SQL(From, t, Prepend_));
                    }
                    else
                    {
                        al.Add(WriteCreateTables4SQL(From, t, ""));
                    }
                }
            }
            else
            {
                while (TableList4Copy.MoveNext())
                {
                    Table t = (Table)TableList4Copy.Current;
                    if (t.Name.Trim().ToUpper() != "T_PROJECT")
                    {
                        al.Add(WriteCreateTables4SQL(From, t, Prepend_));
                    }
                }
            }

            return al;
        }

        /// <summary>
        /// Uses the same selection rules as the DBConnectionType overload.
        /// </summary>
        private ArrayList GetCreateTables4SQL(DBType SourceDBType)
        {
            ArrayList al = new ArrayList();
            IEnumerator TableList4Copy = TableList.GetEnumerator();
            if (Prepend_ == "T000000_") //With no prepend
            {
                while (TableList4Copy.MoveNext())
                {
                    Table t = (Table)TableList4Copy.Current;
                    if (t.Name.Trim().ToUpper() != "T_PROJECT")
                    {
                        al.Add(WriteCreateTables4SQL(SourceDBType, t, Prepend_));
                    }
                    else
                    {
                        al.Add(WriteCreateTables4SQL(SourceDBType, t, ""));
                    }
                }
            }
            else
            {
                while (TableList4Copy.MoveNext())
                {
                    Table t = (Table)TableList4Copy.Current;
                    if (t.Name.Trim().ToUpper() != "T_PROJECT")
                    {
                        al.Add(WriteCreateTables4SQL(SourceDBType, t, Prepend_));
                    }
                }
            }

            return al;
        }

        /// <summary>
        /// Assembles "CREATE TABLE name (columns, key constraints);" followed by any CREATE INDEX
        /// statements. Access names are used as read and simply prefixed. Names from other sources
        /// first pass through Utils.GetTableNameNoPrepend with the same prefix.
        /// </summary>
        private string WriteCreateTables4SQL(DBConnectionType From, Table t, string prepend)
        {
            string SQL = "";
            string TableName = "";
            if (From == DBConnectionType.AccessOleDB)
            {
                TableName = prepend + t.Name;
            }
            else
            {
                TableName = prepend + Utils.GetTableNameNoPrepend(t.Name, prepend);
            }

            SQL += String.Format("CREATE TABLE {0} (", TableName);
            // Columns are re-ordered by Position through a SortedList, so the target column order
            // follows Position rather than dictionary order. Two columns with the same Position
            // make SortedList.Add throw ArgumentException.
            SortedList tmpSortL = new SortedList();
            foreach (DictionaryEntry de in t.Columns)
            {
                Column tmpCol = (Column)de.Value;
                tmpSortL.Add(tmpCol.Position, tmpCol);
            }

            foreach (DictionaryEntry de in tmpSortL)
            {
                // Every source kind other than AccessOleDB and OracleOleDB, including MSSqlDB2,
                // uses the SQL Server type mapping.
                if (From == DBConnectionType.AccessOleDB)
                {
                    SQL += WriteColumnAccess2SQL((Column)de.Value) + ",";
                }
                else
                    if (From == DBConnectionType.OracleOleDB)
                {
                    SQL += WriteColumnOracle2SQL((Column)de.Value) + ",";
                }
                else
                {
                    SQL += WriteColumnSQL2SQL((Column)de.Value) + ",";
                }
            }

            foreach (PrimaryKey pkey in t.PrimaryKeys)
            {
                SQL += WritePrymaryKeySQL(From, pkey, prepend);
            }

            // Every column and key clause ends with a comma, and this drops the last one. For
            // example, "CREATE TABLE P_A (ID INTEGER NOT NULL,CONSTRAINT P_PK PRIMARY KEY (ID),"
            // ends in "(ID));" once ");" is added.
            SQL = SQL.Remove(SQL.Length - 1, 1);

            SQL += String.Format(");");

            // Index statements go after the closing ");", so the returned string is a
            // multi-statement batch. The raw t.Name is passed because WriteIndex4SQL applies the
            // prefix itself.
            foreach (Index index in t.Indexes)
            {
                SQL += WriteIndex4SQL(From, index, t.Name, prepend);
            }

            return SQL;
        }

        /// <summary>
        /// Assembles the statement the same way as the DBConnectionType overload, choosing naming
        /// and column mapping by DBType.
        /// </summary>
        private string WriteCreateTables4SQL(DBType SourceDBType, Table t, string prepend)
        {
            string SQL = "";
            string TableName = "";
            if (SourceDBType == DBType.ACCESS)
            {
                TableName = prepend + t.Name;
            }
            else
            {
                TableName = prepend + Utils.GetTableNameNoPrepend(t.Name, prepend);
            }

            SQL += String.Format("CREATE TABLE {0} (", TableName);
            SortedList tmpSortL = new SortedList();
            foreach (DictionaryEntry de in t.Columns)
            {
                Column tmpCol = (Column)de.Value;
                tmpSortL.Add(tmpCol.Position, tmpCol);
            }

            foreach (DictionaryEntry de in tmpSortL)
            {
                if (SourceDBType == DBType.ACCESS)
                {
                    SQL += WriteColumnAccess2SQL((Column)de.Value) + ",";
                }
                else
                    if (SourceDBType == DBType.ORACLE)
                {
                    SQL += WriteColumnOracle2SQL((Column)de.Value) + ",";
                }
                else
                {
                    SQL += WriteColumnSQL2SQL((Column)de.Value) + ",";
                }
            }

            foreach (PrimaryKey pkey in t.PrimaryKeys)
            {
                SQL += WritePrymaryKeySQL(SourceDBType, pkey, prepend);
            }

            SQL = SQL.Remove(SQL.Length - 1, 1);

            SQL += String.Format(");");

            foreach (Index index in t.Indexes)
            {
                SQL += WriteIndex4SQL(SourceDBType, index, t.Name, prepend);
            }

            return SQL;
        }

        /// <summary>
        /// Maps the ColumnType code to a SQL Server type keyword, and Length supplies the CHAR and
        /// VARCHAR sizes. A code that is not listed adds no type, leaving only the name and its
        /// modifiers.
        /// </summary>
        private string WriteColumnAccess2SQL(Column c)
        {
            string SQL = "";

            SQL+=c.Name;
            switch (c.ColumnType)
            {
                case 0:
                case 8:
                    SQL += " INTEGER";
                    break;
                case 9:
                    SQL += " FLOAT";
                    break;
                case 1:
                    SQL += String.Format(" CHAR({0})", c.Length);
                    break;
                case 2:
                    SQL += String.Format(" VARCHAR({0})", c.Length);
                    break;
                case 3:
                    SQL += " MEMO";
                    break;
                case 4:
                    SQL += " DATETIME";
                    break;
                case 7:
                    SQL += " CURRENCY";
                    break;
                case 5:
                    SQL += " image";
                    break;
                case 6:
                    SQL += " BIT";
                    break;
            }

            if (c.Unique)
            {
                SQL += " UNIQUE";
            }
            if (!c.Nullable)
            {
                SQL += " NOT NULL";
            }
            // DefaultValue is appended verbatim, so it must already be valid SQL text such as a
            // quoted literal. An empty string means no DEFAULT clause.
            if (c.DefaultValue != "")
            {
                SQL = SQL + " DEFAULT " + c.DefaultValue;
            }
            
            return SQL;

        }

        /// <summary>
        /// Oracle-side codes have their own numbering. Codes 4 and 7 are matched but add no type
        /// keyword.
        /// </summary>
        private string WriteColumnOracle2SQL(Column c)
        {
            string SQL = "";

            SQL += c.Name;
            switch (c.ColumnType)
            {
                case 6:
                    SQL += " INTEGER";
                    break;
                case 0:
                    SQL += " FLOAT";
                    break;
                case 1:
                case 2:
                    SQL += " image";
                    break;
                case 3:
                    SQL += String.Format(" CHAR({0})", c.Length);
                    break;
                case 5:
                case 15:
                    SQL += String.Format(" VARCHAR({0})", c.Length);
                    break;
                case 8:
                    SQL += " DATETIME";
                    break;
                case 4:
                    break;
                case 7:
                    break;
            }

            if (c.Unique)
            {
                SQL += " UNIQUE";
            }
            if (!c.Nullable)
            {
                SQL += " NOT NULL";
            }
            if (c.DefaultValue != "")
            {
                SQL = SQL + " DEFAULT " + c.DefaultValue;
            }

            return SQL;

        }

        private string WriteColumnSQL2SQL(Column c)
        {
            string SQL = "";

            SQL += c.Name;
            // Several codes share one target type: 2 and 3 both give FLOAT, and 0, 1, 8, 9, 21 and
            // 22 all give INTEGER.
            switch (c.ColumnType)
            {
                case 1:
                    SQL += " INTEGER";
                    break;
                case 3:
                    SQL += " FLOAT";
                    break;
                case 2:
                    SQL += " FLOAT";
                    break;
                case 16:
                    SQL += String.Format(" CHAR({0})", c.Length);
                    break;
                case 15:
                case 17:
                    SQL += String.Format(" VARCHAR({0})", c.Length);
                    break;
                case 23:
                case 24:
                    SQL += " DATETIME";
                    break;
                case 4:
                case 5:
                    SQL += " CURRENCY";
                    break;
                case 11:
                case 12:
                case 13:
                case 14:
                    SQL += " image";
                    break;
                case 6:
                    SQL += " BIT";
                    break;
                case 10:
                    SQL += " GUID";
                    break;
                case 9:
                    SQL += " INTEGER";
                    break;
                case 0:
                    SQL += " INTEGER";
                    break;
                case 8:
                    SQL += " INTEGER";
                    break;
                case 18:
                    SQL += String.Format(" CHAR({0})", c.Length);
                    break;
                case 19:
                case 20:
                    SQL += String.Format(" VARCHAR({0})", c.Length);
                    break;
                case 21:
                case 22:
                    SQL += " INTEGER";
                    break;
            }

            if (c.Unique)
            {
                SQL += " UNIQUE";
            }
            if (!c.Nullable)
            {
                SQL += " NOT NULL";
            }
            if (c.DefaultValue != "")
            {
                SQL = SQL + " DEFAULT " + c.DefaultValue;
            }

            return SQL;

        }

        /// <summary>
        /// Returns the constraint clause with a trailing comma, which WriteCreateTables4SQL strips
        /// when it is the last clause. PKey.Key is inserted unchanged as the column list, and the
        /// constraint name gets the same prefix handling as table names.
        /// </summary>
        private string WritePrymaryKeySQL(DBConnectionType From, PrimaryKey PKey, string prepend)
        {
            string SQL = "";
            if (From == DBConnectionType.AccessOleDB)
            {
                SQL = prepend + PKey.Name;
            }
            else
            {
                SQL = prepend + Utils.GetTableNameNoPrepend(PKey.Name, prepend);
            }

            return String.Format("CONSTRAINT {0} PRIMARY KEY ({1}),", SQL, PKey.Key);

        }

        private string WritePrymaryKeySQL(DBType SourceDBType, PrimaryKey PKey, string prepend)
        {
            string SQL = "";
            if (SourceDBType == DBType.ACCESS)
            {
                SQL = prepend + PKey.Name;
            }
            else
            {
                SQL = prepend + Utils.GetTableNameNoPrepend(PKey.Name, prepend);
            }

            return String.Format("CONSTRAINT {0} PRIMARY KEY ({1}),", SQL, PKey.Key);

        }

        /// <summary>
        /// Builds one standalone CREATE INDEX statement ending in a semicolon. A non-unique index
        /// gives "CREATE  INDEX" with a doubled space, which SQL Server accepts. Index and table
        /// names get the same prefix handling as in WriteCreateTables4SQL, so the ON clause names
        /// the table as it was created.
        /// </summary>
        private string WriteIndex4SQL(DBConnectionType From, Index index, string tableName, string prepend)
        {
            string Unique = index.Unique == true ? "UNIQUE" : "";

            string IndName = "";
            if (From == DBConnectionType.AccessOleDB)
            {
                IndName = prepend + index.Name;
            }
            else
            {
                IndName = prepend + Utils.GetTableNameNoPrepend(index.Name, prepend);
            }

            string TableName = "";
            if (From == DBConnectionType.AccessOleDB)
            {
                TableName = prepend + tableName;
            }
            else
            {
                TableName = prepend + Utils.GetTableNameNoPrepend(tableName, prepend);
            }

            return String.Format("CREATE {0} INDEX {1} ON {2} ({3});", Unique, IndName, TableName, index.Key);
        }

        /// <summary>
        /// Same as the DBConnectionType overload, with both names handled in a single branch.
        /// </summary>
        private string WriteIndex4SQL(DBType SourceDBType, Index index, string tableName, string prepend)
        {
            string Unique = index.Unique == true ? "UNIQUE" : "";

            string IndName = "";
            string TableName = "";
            if (SourceDBType == DBType.ACCESS)
            {
                IndName = prepend + index.Name;
                TableName = prepend + tableName;
            }
            else
            {
                IndName = prepend + Utils.GetTableNameNoPrepend(index.Name, prepend);
                TableName = prepend + Utils.GetTableNameNoPrepend(tableName, prepend);
            }

            return String.Format("CREATE {0} INDEX {1} ON {2} ({3});", Unique, IndName, TableName, index.Key);
        }

        /// <summary>
        /// Forwards to the base class with this as the sender and ignores the sender it was given;
        /// the two overrides below do the same.
        /// </summary>
        override protected void  OnProgessNotify(object sender, ProgressArgs p)
        {
            base.OnProgessNotify(this, p);
        }

        override protected void OnFinisheNotify(object sender, string s)
        {
            base.OnFinisheNotify(this, s);
        }

        override protected void OnErrorMsgNotify(object sender, ErrorMsgArgs e)
        {
            base.OnErrorMsgNotify(this, e);
        }
    }
}
