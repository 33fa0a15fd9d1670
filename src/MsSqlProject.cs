/*
 * Lets the copy tool use SQL Server as the target and read its schema: it creates a numbered
 * target database, opens connections, maps catalog metadata to Table, Column, Index and PrimaryKey
 * objects, and bulk-loads rows. InitTarget first checks the edition through IsSqlExpress, which
 * itself opens the shared connection, then creates the database and calls GetDBConnection again.
 * CreateTarget closes and clears the shared connection after switching DB, and GetDBConnection
 * builds a connection string only while DBConnection is null, using the current Server, DB, User
 * and Password. ParseDB works on a separate OLE DB connection that it closes itself. SaveTable
 * takes an open source reader and writes its rows in blocks of 256 through SqlBulkCopy.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using CyraVan.Utils;

namespace CyraVan.DBCopy
{
    /// <summary>
    /// Summary description for SqlProject.
    /// </summary>
    public class MsSqlProject : DBProject
    {

        #region '   methods     '

        /// <summary>
        /// On Express editions this class's CreateTarget runs, which creates a database from the
        /// server's data path, and on other editions the base implementation runs; the
        /// GetDBConnection call afterwards reopens the connection that CreateTarget closed.
        /// </summary>
        public override void InitTarget()
        {
            if (IsSqlExpress())
            {
                CreateTarget();
            }
            else
            {
                base.CreateTarget();
            }
            GetDBConnection();
        }

        /// <summary>
        /// Inverse of the edition check: the default database is used only when the server is not
        /// an Express edition, which matches InitTarget choosing the base CreateTarget in that
        /// case.
        /// </summary>
        public override bool UseDefaultDb()
        {
            return !IsSqlExpress();
        }

        protected override void CreateTarget()
        {
            try
            {
                MSSQLDatabaseParam param = MakeMSSQLDatabaseParamObject();
                // A null param means the data-path query returned no row, so no database is
                // created and the existing connection is left open.
                if(param != null)
                {
                    // With isSSESimple set, no database is created and DB keeps its value, but the
                    // connection below is still closed.
                    if (!isSSESimple)
                    {
                        ExecuteNonQuerySQL(MSSQLStrings.GetCreateDBSQLString(param));
                        this.DB = param.DatabaseName;
                    }

                    // The connection still points at the old catalog, so it is closed, disposed
                    // and its field cleared; InitTarget's later GetDBConnection then builds a new
                    // connection string from the updated DB.
                    if (DBConnection != null)
                    {
                        DBConnection.Close();
                        DBConnection.Dispose();
                        DBConnection_ = null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns null when the path query yields nothing; otherwise fills in file names, sizes
        /// and growth for the CREATE DATABASE statement built by MSSQLStrings.
        /// </summary>
        private MSSQLDatabaseParam MakeMSSQLDatabaseParamObject()
        {
            string dataPathName = null;

            // get the path of where data and log files will be kept (e.g. C:\Program Files\Microsoft SQL Server\MSSQL.1\MSSQL\Data\
            string sql = MSSQLStrings.SysInfoVersion9;
            IDataReader rd = ReadData(sql);

            // If several rows come back, the last row's first column is kept.
            while(rd.Read())
            {
                dataPathName = (string)rd.GetValue(0);
            }
            rd.Close();

            MSSQLDatabaseParam param = null;
            if(dataPathName != null)
            {
                param = new MSSQLDatabaseParam();
                param.DatabaseName = GetSQLDBFileName();

                param.DataFileName = param.DatabaseName + "Data";
                // The path is joined to the file name with no separator, so it must end in a
                // backslash; for a path "D:\Data\" and a name "Sales_2" the data file is
                // "D:\Data\Sales_2Data.mdf".
                param.DataPathName = dataPathName + param.DataFileName + ".mdf";
                param.DataFileSize = "100MB";
                param.DataFileGrowth = "10%";
                param.LogFileName = param.DatabaseName + "Log";
                param.LogPathName = dataPathName + param.DataFileName + ".ldf";
                param.LogFileSize = "10MB";
                param.LogFileGrowth = "10%";
            }

            return param;
        }

        /// <summary>
        /// Picks the first free name of the form Project_N, spaces in the project name becoming
        /// underscores; for "My Proj", with My_Proj_1 and My_Proj_2 already present, the result is
        /// "My_Proj_3".
        /// </summary>
        private string GetSQLDBFileName()
        {
            string curr_name = this.Project.Replace(' ','_');
            string name = curr_name + "_";
            string dbName = string.Empty;
            try
            {
                // The LIKE filter only narrows the candidates (underscores in the name also act as
                // LIKE wildcards, so extra names can appear); the exact decision is the
                // case-insensitive compare below.
                string sql = "select name from sys.databases where name like '%" + EscapeLiteral(curr_name) + "%'";
                DataTable dbTable = GetData(sql);
                // The loop ends because the table holds a finite number of names, so some suffix N
                // is always absent from it.
                if(dbTable.Rows.Count > 0)
                {
                    //Open SqlServer DBs
                    for(int i=1; true; i++)
                    {
                        //Check Combination
                        bool bFound = false;
                        string fullName = name + i.ToString();
                        foreach(DataRow row in dbTable.Rows)
                        {
                            dbName = (string)row["name"];
                            // The third argument makes the comparison case-insensitive, so
                            // "MY_PROJ_1" counts as taken for "My_Proj_1".
                            if(String.Compare(fullName, dbName, true)==0)
                            {
                                //Name match
                                bFound=true;
                                break;
                            }
                        }

                        //Different name
                        if(!bFound)
                        {
                            return fullName;
                        }

                    }
                }
                else
                {
                    // No similar database exists, so numbering starts at 1.
                    return curr_name + "_1";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside a T-SQL string literal, for example
        /// O'Brien becomes O''Brien; a null value stays null, and LIKE wildcards and brackets pass
        /// through unchanged.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Opens the shared connection as a side effect, which InitTarget and UseDefaultDb rely on
        /// because they call this before anything else.
        /// </summary>
        protected override bool IsSqlExpress()
        {
            bool isSQLExpress = false;
            
            // get DB connection to check session
            GetDBConnection();

            // check the version of database
            string sql = "SELECT SERVERPROPERTY ('edition')";
            IDataReader rd = null;
            try
            {
                rd = ReadData(sql);
                while (rd.Read())
                {
                    // get the version string and compare it with "Express Edition" keyword
                    string versionString = (string)rd.GetValue(0);
                    // String.Contains is case-sensitive, so an edition such as "Express Edition
                    // (64-bit)" or "Express Edition with Advanced Services" matches, while
                    // "express edition" would not.
                    isSQLExpress = versionString.Contains("Express Edition");
                }
                rd.Close();
                return isSQLExpress;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the size in megabytes reported by sp_helpdb for the current DB, or -1 when no
        /// row comes back or the size text has no space in it.
        /// </summary>
        public override double GetDatabaseSize()
        {
            double size = -1.0;

            GetDBConnection();
            string sql = "exec sys.sp_helpdb '" + EscapeLiteral(DB) + "'";
            IDataReader rd = null;
            try
            {
                rd = ReadData(sql);
                if (rd.Read())
                {
                    // Column 1 of the first result set is the db_size text; for "61.50 MB" the
                    // split yields "61.50" and "MB", and the result is 61.5.
                    string sizeValue = (string)rd.GetValue(1);
                    // The second column of sp_helpdb looks like "61.50 MB". The number is split
                    // off and is already in megabytes. If the format does not match, the result
                    // stays -1.
                    string[] numbers = sizeValue.Trim().Split(' ');
                    if(numbers.Length > 1)
                        size = Convert.ToDouble(numbers[0]);
                }
                rd.Close();
                return size;
            }
            catch(Exception ex)
            {
                if (rd != null) rd.Close();
                throw ex;
            }
        }

        /// <summary>
        /// In SqlServer, table name is in dbo.sysobjects.  Type is 'u'.
        /// syaObjects.Name is the table name.
        /// </summary>
        /// <param name="crit"></param>
        /// <returns></returns>
        protected override string ComposeSQLTableLike(string crit)
        {
            // The criterion is a prefix: "Ord" matches Orders and OrderItems, and a quote inside
            // crit is doubled before it goes into the literal.
            string likeString = "SELECT name from dbo.sysobjects where name like '" + EscapeLiteral(crit) + "%'AND sysstat & 0xf=3" ; //sysstat & 0xf=3 (User)
            return likeString;
        }

        protected override string ComposeSQLViewLike(string crit)
        {
            // Same prefix search as ComposeSQLTableLike, but the low four bits of sysstat are
            // compared with 2 instead of 3, so a different kind of object is listed.
            string likeString = "SELECT name from dbo.sysobjects where name like '" + EscapeLiteral(crit) + "%'AND sysstat & 0xf=2" ;
            return likeString;
        }


        /// <summary>
        /// if Server name is the instance name, we can set it to the IP address
        /// Grab it.
        /// </summary>
        protected override void GetDBConnection()
        {
            // A connection is created only once; later calls reuse it, so changes to Server, DB,
            // User or Password take effect only after the field is cleared, as CreateTarget does.
            if (DBConnection == null)
            {
                string connStr = "data source=" + Server + ";"
                    + "initial catalog=" + DB + ";"
                    + "user id=" + User + ";"
                    + "password=" + Password;

                DBConnection_ = new SqlConnection(connStr);
                // ClearAllPools empties every SqlClient connection pool of the process before the
                // new connection is used.
                SqlConnection.ClearAllPools();
            }
            dbType = DBType.MSSQL;

            // Runs on every call, including when the connection already exists.
            OpenDBConnection();
        }

        /// <summary>
        /// The returned connection is already open and belongs to the caller, which must close it;
        /// ParseDB does so in its finally block.
        /// </summary>
        protected override OleDbConnection GetOleConnection()
        {
            // OLE DB Services=-2 turns off session pooling for this provider connection, so each
            // schema connection is a separate session.
            string connStr = "Provider=SQLOLEDB; OLE DB Services=-2;Data Source=" 
                + Server + ";"
                + "Initial Catalog=" + DB + ";"
                + "User ID=" + User + ";"
                + "Password=" + Password;
            OleDbConnection conn = new OleDbConnection(connStr);
            try
            {
                conn.Open();
                return conn;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds one Table per table or view row from the OLE DB schema, with its columns, indexes
        /// and primary keys, reporting progress after each table; the schema connection is closed
        /// in the finally block whether parsing ends normally, fails or is cancelled.
        /// </summary>
        public override ArrayList ParseDB(bool isTable, BackgroundWorker worker, DoWorkEventArgs e)
        {
            OleDbConnection schemaConnection = GetOleConnection();

            DataTable tableSet = null;
            if(isTable)
            {
                tableSet = GetSchemaTable(schemaConnection);
            }
            else
            {
                tableSet = GetSchemaView(schemaConnection);
            }

            ArrayList destTables = new ArrayList();

            int counter = 0;

            Table table;
            DataTable columnSet;
            Column column;

            DataTable indexSet;

            try
            {
                foreach (DataRow tableSchema in tableSet.Rows)
                {
                    // get the next table name
                    string tableName = tableSchema["TABLE_NAME"].ToString();

                    table = new Table(tableName);

                    // Get the columns.
                    columnSet = GetTableColumns(tableName, schemaConnection);
                    foreach (DataRow columnRow in columnSet.Rows)
                    {
                        // Create an sql column object that will represent the source columns.
                        column = new Column();

                        column.Name = columnRow["COLUMN_NAME"].ToString();

                        // Codes not listed here leave ColumnType unassigned by this switch, but
                        // the column is still added with its name, length, nullability, default
                        // and position.
                        switch((int)columnRow["DATA_TYPE"])
                        {
                            case 2: //Data Type: Int1
                                column.ColumnType = Column.Int1;
                                break;
                            case 3: //Data Type: Int4
                                column.ColumnType = Column.Int2;
                                break;
                            case 4: //Data Type: Int3 (Address)
                                column.ColumnType = Column.Int3;
                                break;
                            case 5: //Data Type: Int 
                                column.ColumnType = Column.Int4;
                                break;
                            case 6: //Data Type: Numeric/Oracle MONEY type, SQL NUMERIC(19,4).
                                // A precision of 19 gives Money and any other precision, for
                                // example 18, gives Double; int.Parse throws FormatException if
                                // the precision is null, because a DBNull value turns into an
                                // empty string.
                                if(int.Parse(columnRow["NUMERIC_PRECISION"].ToString()) == 19)
                                {
                                    column.ColumnType = Column.Money;
                                }
                                else
                                {
                                    column.ColumnType = Column.Double;
                                }
                                break;

                            case 11: //Data Type: Bool
                                column.ColumnType = Column.Bool;
                                break;
                            case 12: //Data Type: Smallint
                                column.ColumnType = Column.SmallInt;
                                break;
                            case 17: //Data Type: Float1
                                column.ColumnType = Column.Float1;
                                break;
                            case 20: //Data Type: Int8
                                column.ColumnType = Column.Int8;
                                break;
                            case 128: //Data Type: Binary or Varbinary
                                // COLUMN_FLAGS chooses the subtype: 116, 230 and 624 map to their
                                // own types and every other value falls to VarBinary.
                                if(int.Parse(columnRow["COLUMN_FLAGS"].ToString()) == 116/*Normal*/)
                                {//Binary
                                    column.ColumnType = Column.Binary;
                                }
                                else if(int.Parse(columnRow["COLUMN_FLAGS"].ToString()) == 230/*Oracle WITH BYTE*/)
                                {//Oracle Raw
                                    column.ColumnType = Column.OracleRaw;
                                }
                                else if(int.Parse(columnRow["COLUMN_FLAGS"].ToString()) == 624/*GUID*/)
                                {//GUID
                                    column.ColumnType = Column.SystemGUID;
                                }
                                else
                                {//Varbinary
                                    column.ColumnType = Column.VarBinary;
                                }
                                // Every column with this code is recorded as a BLOB column,
                                // whatever subtype was chosen above.
                                table.AddBLOBColumns(column.Name);
                                break;

                            case 129: //Data Type: Char with option of Char/NChar, Nullable 
                                if(int.Parse(columnRow["COLUMN_FLAGS"].ToString()) == 116/*Normal*/)
                                {
                                    column.ColumnType = Column.Char;
                                }
                                else if(int.Parse(columnRow["COLUMN_FLAGS"].ToString()) == 230/*Oracle WITH BYTE*/)
                                {//Oracle Char
                                    column.ColumnType = Column.OracleChar;
                                }
                                else
                                {//NChar
                                    column.ColumnType = Column.NChar;
                                }
                                break;

                            case 130: //Data Type: VarChar
                                if(int.Parse(columnRow["COLUMN_FLAGS"].ToString()) == 116/*Normal*/)
                                {//Varchar
                                    column.ColumnType = Column.VarChar;
                                }
                                else if(int.Parse(columnRow["COLUMN_FLAGS"].ToString()) == 230/*Oracle WITH BYTE*/)
                                {//Oracle VarChar
                                    column.ColumnType = Column.OracleVarChar;
                                }
                                else
                                {//NVarchar
                                    column.ColumnType = Column.NVarChar;
                                }
                                break;
                            case 131: //Data Type: LongVarChar
                                if(int.Parse(columnRow["COLUMN_FLAGS"].ToString()) == 116/*Normal*/)
                                {//LongVarChar
                                    column.ColumnType = Column.LongVarChar;
                                }
                                else
                                {//LongNVarchar
                                    column.ColumnType = Column.LongNVarChar;
                                }
                                break;
                            case 135: //Data Type: TimeStamp
                                // A datetime precision of 0 is mapped to smalldatetime, and any
                                // other precision (3 for datetime) to datetime.
                                if(int.Parse(columnRow["DATETIME_PRECISION"].ToString()) == 0)
                                {
                                    column.ColumnType = Column.SmallDateTime;
                                }
                                else
                                {
                                    column.ColumnType = Column.DateTime;
                                }
                                break;
                        }

                        // Only types with a character length set Length; for other columns Length
                        // keeps whatever value a new Column starts with.
                        if(!columnRow.IsNull("CHARACTER_MAXIMUM_LENGTH"))
                        {
                            column.Length = int.Parse(columnRow["CHARACTER_MAXIMUM_LENGTH"].ToString());
                        }

                        // The schema value is a boolean whose text is "True" or "False", so only
                        // "True" marks the column nullable.
                        if (columnRow["IS_NULLABLE"].ToString() == "True")
                        {
                            column.Nullable = true;
                        }

                        // The default is stored as the raw expression text taken from the schema
                        // row.
                        if (columnRow["COLUMN_HASDEFAULT"].ToString() == "True")
                        {
                            column.DefaultValue = columnRow["COLUMN_DEFAULT"].ToString();
                        }

                        column.Position = int.Parse(columnRow["ORDINAL_POSITION"].ToString());

                        table.AddColumn(column);
                    }

                    try
                    {
                        // Get the indexes
                        indexSet = GetTableIndexes(tableName, schemaConnection);

                        // Each schema row carries a single COLUMN_NAME, so every row is added on
                        // its own with that column as Key; how rows sharing an INDEX_NAME are
                        // combined is up to AddPrimaryKey and AddIndex.
                        foreach (DataRow indexRow in indexSet.Rows)
                        {
                            // Both objects are made for every row, but only the one matching the
                            // PRIMARY_KEY flag is filled in and added.
                            Index ind = new Index();
                            PrimaryKey pk = new PrimaryKey();
                            if (indexRow["PRIMARY_KEY"].ToString() == "True")
                            {
                                pk.Name = indexRow["INDEX_NAME"].ToString();
                                pk.Key = indexRow["COLUMN_NAME"].ToString();
                                table.AddPrimaryKey(pk);
                            }
                            else
                            {
                                ind.Name = indexRow["INDEX_NAME"].ToString();
                                ind.Key = indexRow["COLUMN_NAME"].ToString();
                                ind.Unique = indexRow["UNIQUE"].ToString() == "True" ? true : false;
                                table.AddIndex(ind);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    // The value passed is the number of tables already finished, starting at 0, in
                    // the slot where BackgroundWorker expects a percentage.
                    worker.ReportProgress(counter, "Parse table " + tableName);
                    if(worker.CancellationPending)
                    {
                        e.Cancel = true;
                        // e.Cancel is set before the throw so the worker is reported as cancelled;
                        // the current table is not added, and the finally block still closes the
                        // schema connection.
                        throw new Exception("Copy Cancelled.");
                    }

                    destTables.Add(table);

                    counter++;
                }

                return destTables;
            }
            finally
            {
                schemaConnection.Close();
                schemaConnection.Dispose();
            }
        }

        protected override string WriteColumn(DBProject source, Column c)
        {
            // The source type picks which SMTDB writer formats the column definition; each result
            // ends with a comma so definitions can be joined straight into a column list.
            if (source is AccessProject)
            {
                return SMTDB.WriteColumnAccess2SQL(c) + ",";
            }
            if (source is OracleProject)
            {
                return SMTDB.WriteColumnOracle2SQL(c) + ",";
            }
            if (source is MsSqlProject)
            {
                return SMTDB.WriteColumnSQL2SQL(c) + ",";
            }
            // Any other DBProject subtype cannot be written to SQL Server and stops the copy here.
            throw new Exception("Unknown database.");
        }

        protected override string GetNewPrepend()
        {
            // With isSSESimple set, new objects get no prefix at all.
            if (isSSESimple)
            {
                return string.Empty;
            }
            return base.GetNewPrepend();
        }

        /// <summary>
        /// From Database Metadata Information
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public override string GetViewsDependentTable(string table)
        {
            string sql = string.Empty;

            sql += "SELECT DISTINCT o.name ";
            sql += "FROM sys.objects AS o INNER JOIN sys.sql_dependencies AS d ON d.referenced_major_id = o.object_id ";
            // d.object_id is the object being checked and o is what it references; if several rows
            // come back, the last one read wins.
            sql += "WHERE d.object_id = OBJECT_ID('" + EscapeLiteral(table) + "')";

            IDataReader rd = null;
            string dependentTable = string.Empty;

            try
            {
                rd = ReadData(sql);
                while (rd.Read())
                {
                    dependentTable = (string)rd.GetValue(0);
                }
                rd.Close();
            }
            catch (Exception ex)
            {
                if (rd != null) rd.Close();
                throw ex;
            }

            // With no dependency found the fallback is "T_EntityTable", or with a Prepend of "ABC"
            // it is "ABC_T_EntityTable".
            if (string.IsNullOrEmpty(dependentTable))
            {
                if (string.IsNullOrEmpty(Prepend))
                {
                    dependentTable = "T_EntityTable";
                }
                else
                {
                    dependentTable = Prepend + "_T_EntityTable";
                }
            }

            return dependentTable;
            
        }


        /// <summary>
        /// Reads the stored definition text of the named view and returns it rewritten by
        /// GetGenericViewSchema; an unknown view gives an empty string.
        /// </summary>
        public override string GetViewsDependentTableSchema(string ViewName)
        {
            string sql = "select VIEW_DEFINITION  " +
                "FROM Information_Schema.VIEWS where TABLE_NAME ='"+EscapeLiteral(ViewName)+"'";

            IDataReader rd = null;
            string viewDependentSchema = string.Empty;

            try
            {
                rd = ReadData(sql);
                while (rd.Read())
                {
                    viewDependentSchema = (string)rd.GetValue(0);
                }
                rd.Close();
            }
            catch (Exception ex)
            {
                if (rd != null) rd.Close();
                throw ex;
            }

             return GetGenericViewSchema(viewDependentSchema);
        }

        private string GetGenericViewSchema(string viewSchema)
        {
            if (string.IsNullOrEmpty(viewSchema))
            {
                return string.Empty;
            }
            // The text before the first "SELECT", in any case, is kept unchanged as the view
            // header. Only the select part is rewritten: "AS " outside quotes becomes a space, and
            // square brackets are removed, giving a more generic statement.
            int selectPosInView = viewSchema.IndexOf("SELECT", StringComparison.OrdinalIgnoreCase);
            // The header stops one character before SELECT, so the space that normally precedes it
            // is dropped and then restored when the parts are rejoined; a definition whose first
            // SELECT is at position 0, or which has none, makes Substring throw
            // ArgumentOutOfRangeException.
            string viewDefinition = viewSchema.Substring(0, selectPosInView - 1);
            string viewSelectStatement = viewSchema.Substring(selectPosInView, viewSchema.Length - selectPosInView);
            viewSelectStatement = OKDCommonFunctions.ReplaceNotInQuote(viewSelectStatement, "AS ", " ");
            viewSelectStatement = OKDCommonFunctions.getStringWithoutDelimiter(viewSelectStatement, '[');
            viewSelectStatement = OKDCommonFunctions.getStringWithoutDelimiter(viewSelectStatement, ']');
            return viewDefinition + " " + viewSelectStatement;
        }

        protected override IDataAdapter CreateDataAdapter(IDbCommand cmd)
        {
            // The command must be a SqlCommand; any other IDbCommand fails the cast with
            // InvalidCastException.
            SqlDataAdapter adapter = new SqlDataAdapter((SqlCommand)cmd);
            return adapter;
        }

        /// <summary>
        /// To get InsertCommand, need to set up the SqlDataAdapter.
        /// Should consider isContinue = false.
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        protected override IDbCommand CreateInsertCommand(string tableName)
        {
            string selectString = "SELECT * FROM " + tableName;
            SqlCommand asqlCmd = new SqlCommand(selectString, (SqlConnection)DBConnection);
            asqlCmd.CommandType = CommandType.Text;

            // Fill schema - required to get the insert command.
            SqlDataAdapter adapter = new SqlDataAdapter(asqlCmd);
            SqlCommandBuilder cmdBuilder = new SqlCommandBuilder(adapter);

            SqlCommand cmd = cmdBuilder.GetInsertCommand();
            // A timeout of 0 lets the insert wait without a limit, which long copies need.
            cmd.CommandTimeout = 0;

            return cmd;
        }

        /// <summary>
        /// The UPDATE text comes from TksOkdDBHelper with "@" as parameter marker, and one typed
        /// parameter is added per DataColumn, so the helper's parameter names must be "@" plus the
        /// exact column names; values are set by the caller.
        /// </summary>
        protected override IDbCommand CreateUpdateCommand(DataTable dataTable)
        {
            string updateString = TksOkdDBHelper.GetUpdateCommandString(dataTable,"@");

            SqlCommand cmd = new SqlCommand(updateString, (SqlConnection)DBConnection);
            cmd.CommandType = CommandType.Text;

            //Create parameters
            foreach (DataColumn col in dataTable.Columns)
            {
                cmd.Parameters.Add(new SqlParameter("@" + col.ColumnName, Utils.GetSqlDbType(col.DataType)));
            }

            cmd.CommandTimeout = 0;
            return cmd;
        }

        protected override string ComposeTableExistsSql(string table)
        {
            // Returns a row only when the bracketed name resolves to an object id, so an empty
            // result means the table is absent; the view check below uses the same query.
            return "SELECT * from dbo.sysobjects where id = object_id('[" + EscapeLiteral(table) + "]')";
        }

        protected override string ComposeViewExistsSql(string view)
        {
            return "SELECT * from dbo.sysobjects where id = object_id('[" + EscapeLiteral(view) + "]')";
        }

        /// <summary>
        /// An empty reader returns at once, before any connection or bulk copy is set up; the
        /// reader is neither closed nor disposed here.
        /// </summary>
        protected override void SaveTable(string table, DBProject source, IDataReader rd, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Rows are collected in memory and sent in blocks of this size, which bounds the
            // DataTable's memory use.
            int batchSize = 256;
            DataTable tableData = new DataTable(table);
            DataRow row = null;
            SqlBulkCopy bulkCopy = null;

            try 
            {
                // Get first row
                if (!rd.Read()) return;

                OpenDBConnection();
                // SqlBulkCopy on an existing connection needs it open, which is why
                // OpenDBConnection runs first.
                bulkCopy = new SqlBulkCopy((SqlConnection)DBConnection);
                bulkCopy.BatchSize = batchSize;
                bulkCopy.DestinationTableName = table;
                bulkCopy.BulkCopyTimeout = 0;

                //Clone source table to tableData
                SqlDataAdapter destAdapter = new SqlDataAdapter("SELECT * from " + table + " WHERE 1 = 0", (SqlConnection)DBConnection);
                // Filling from the target table, with no rows, gives tableData the target's column
                // layout and CLR types. The per-column type checks below depend on that layout, and
                // field i of the reader is written to column i, so source and target column order
                // must match.
                destAdapter.Fill(tableData);

                //wait for flush
                int rowCounter = 0;
                // A do-while is used because the first row was already consumed by the emptiness
                // check.
                do
                {
                    row = tableData.NewRow();

                    // Field i of the reader is written to column i of the target layout; a reader
                    // with more fields than the target has columns makes Columns[i] throw.
                    for (int i = 0; i < rd.FieldCount; i++)
                    {
                        //Check date & double, null issue
                        if (tableData.Columns[i].DataType == typeof(Double))
                        {
                            // Double and DateTime columns are read through the source project's
                            // helpers, which handle that source's null and type issues; all other
                            // values are copied as returned by the reader.
                            row[i] = source.GetSafeDouble(rd, i);
                        }
                        else if (tableData.Columns[i].DataType == typeof(DateTime))
                        {
                            row[i] = source.GetSafeDateTime(rd, i);
                        }
                        else
                        {
                            row[i] = rd.GetValue(i);
                        }
                    }
                    tableData.Rows.Add(row);
                    rowCounter++;

                    // For 600 source rows, two full writes of 256 occur here and the remaining 88
                    // are written after the loop.
                    if (rowCounter == batchSize)
                    {
                        bulkCopy.WriteToServer(tableData);
                        // Clearing the rows keeps the schema, so the same DataTable is reused for
                        // the next block.
                        tableData.Rows.Clear();
                        rowCounter = 0;
                    }
                } while (rd.Read());

                // Write last bulk
                if (tableData.Rows.Count > 0)
                {
                    // The last partial block is sent with a batch size of 1, so each of its rows
                    // is sent to the server as its own batch.
                    bulkCopy.BatchSize = 1;
                    bulkCopy.WriteToServer(tableData);
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally 
            {
                // The bulk copy is closed even when a write fails; the shared connection stays
                // open for later tables.
                if (bulkCopy != null) bulkCopy.Close();
            }
        }

        #endregion '   methods     '
    }
}
