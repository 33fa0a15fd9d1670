/*
 * Implements the Oracle side of the DBProject copy process: composing catalog queries, reading a
 * database's tables, columns and indexes through OLE DB, and writing rows into Oracle tables.
 * OracleProject uses System.Data.OracleClient for data access and the MSDAORA OLE DB provider for
 * schema reading, inserting rows one at a time with ':' named parameters built from the source
 * reader. BulkOracleProject derives from it, reaches the Oracle.DataAccess client by type name
 * through DynInvoker, and sends rows in array-bound batches of 256. Both create their connection
 * once and reopen it through GetDBConnection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.ComponentModel;
using System.Windows.Forms;

using System.Data.OracleClient;
using CyraVan.Utils;

using UtilCommon;

namespace CyraVan.DBCopy
{
    // Oracle8i
    // use System.Data.OracleClient.OracleConnection
    public class OracleProject : DBProject
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a SQL string literal, e.g. O'Neil
        /// becomes O''Neil; null is returned as is.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            if (value == null)
                return value;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Appends % so the LIKE matches names that start with crit: crit EMP gives LIKE 'EMP%'.
        /// </summary>
        protected override string ComposeSQLTableLike(string crit)
        {
            return "SELECT TABLE_NAME from USER_TABLES WHERE TABLE_NAME LIKE '" + EscapeQuotes(crit) + "%'";
        }

        protected override string ComposeSQLViewLike(string crit)
        {
            return "SELECT VIEW_NAME from USER_VIEWS WHERE VIEW_NAME LIKE '" + EscapeQuotes(crit) + "%'";
        }


        #region Initial

        /// <summary>
        /// The connection object is built only on the first call; later calls reuse it and only set
        /// the type and open it. Server is used as the Oracle data source name.
        /// </summary>
        protected override void GetDBConnection()
        {
            if (DBConnection == null)
            {
                string conn = "Data Source=" + Server + ";User ID=" + User + ";Password=" + Password;
                DBConnection_ = new OracleConnection(conn);
            }
            dbType = DBType.ORACLE;

            OpenDBConnection();
        }

        /// <summary>
        /// Opens a new OLE DB connection on every call, separate from DBConnection; the caller owns
        /// it and must close it, as ParseDB does in its finally block.
        /// </summary>
        protected override OleDbConnection GetOleConnection()
        {
            string conn = "Provider=MSDAORA.1;Data Source=" + Server + ";User ID=" + User + ";Password=" + Password;
            OleDbConnection cn = new OleDbConnection(conn);

            try
            {
                cn.Open();
            }
            catch (Exception e)
            {
                throw e;
            }

            return cn;
        }
        #endregion

        #region Parse
        /// <summary>
        /// For each table or view row it reads the columns, then the indexes, then reports progress
        /// with i, the zero-based count of objects already done rather than a percentage.
        /// Cancellation is checked once per object, after its layout is read, and ends the parse
        /// with an exception after setting e.Cancel.
        /// </summary>
        public override ArrayList ParseDB(bool isTable, BackgroundWorker worker, DoWorkEventArgs e)
        {
            OleDbConnection cn = GetOleConnection();
            try
            {
                DataTable table = null;
                if (isTable)
                    table = GetSchemaTable(cn);
                else
                    table = GetSchemaView(cn);

                ArrayList tables = new ArrayList();
                int i = 0;
                foreach (DataRow tableInfo in table.Rows)
                {
                    string tableName = tableInfo["TABLE_NAME"].ToString();
                    Table t = new Table(tableName);

                    DataTable tableColumns = GetTableColumns(tableName, cn);
                    foreach (DataRow c in tableColumns.Rows)
                    {
                        Column daoColumn = new Column();
                        daoColumn.Name = c["COLUMN_NAME"].ToString();

                        // Type codes with no case leave ColumnType at whatever a new Column starts
                        // with. COLUMN_FLAGS values are matched exactly as written, and every 128
                        // column is registered as a BLOB column on the table, whether it became
                        // OLEObject or Binary.
                        switch ((int)c["DATA_TYPE"])
                        {
                            case 5:  //Number (floats, integers)
                                daoColumn.ColumnType = DB_ColumnType.Number;
                                break;
                            case 128: //Long Raw (binary data)
                                if (int.Parse(c["COLUMN_FLAGS"].ToString()) == 232)
                                    daoColumn.ColumnType = DB_ColumnType.OLEObject;
                                else
                                    daoColumn.ColumnType = DB_ColumnType.Binary;
                                t.AddBLOBColumns(daoColumn.Name);
                                break;
                            case 129: //Char (strings, fixed length)
                                if (int.Parse(c["COLUMN_FLAGS"].ToString()) == 120 || int.Parse(c["COLUMN_FLAGS"].ToString()) == 24) //It's double
                                    daoColumn.ColumnType = DB_ColumnType.Double;
                                else if (int.Parse(c["COLUMN_FLAGS"].ToString()) == 104 || int.Parse(c["COLUMN_FLAGS"].ToString()) == 8) //It's Long Int
                                    daoColumn.ColumnType = DB_ColumnType.LongInteger;
                                else
                                    daoColumn.ColumnType = DB_ColumnType.Text;
                                break;
                            case 131: //Raw (binary data, fixed length)
                                daoColumn.ColumnType = DB_ColumnType.Raw;
                                break;
                            case 135: //Date
                                daoColumn.ColumnType = DB_ColumnType.DateTime;
                                break;
                            case 139: //Rowid
                                daoColumn.ColumnType = DB_ColumnType.Number;
                                break;
                        }
                        if ((int)c["DATA_TYPE"] != 128) //data length is always 0 for BLOB!
                            if (!c.IsNull("CHARACTER_MAXIMUM_LENGTH"))
                                daoColumn.Length = int.Parse(c["CHARACTER_MAXIMUM_LENGTH"].ToString());

                        // Nullable is only ever set to true here, and DefaultValue only when the
                        // provider reports a default; both flags are compared as the text True.
                        if (c["IS_NULLABLE"].ToString() == "True")
                            daoColumn.Nullable = true;
                        if (c["COLUMN_HASDEFAULT"].ToString() == "True")
                            daoColumn.DefaultValue = c["COLUMN_DEFAULT"].ToString();
                        daoColumn.Position = int.Parse(c["ORDINAL_POSITION"].ToString());
                        t.AddColumn(daoColumn);
                    }
                    // Each index row names one column, so a key over several columns adds several
                    // entries under the same index name.
                    DataTable tableIndexes = GetTableIndexes(tableName, cn);

                    foreach (DataRow d in tableIndexes.Rows)
                    {
                        // Both objects are created for every row, but only the one matching
                        // PRIMARY_KEY is stored on the table.
                        Index idx = new Index();
                        PrimaryKey pk = new PrimaryKey();
                        // The primary key's columns are stored as primary key entries; every other
                        // index, unique or not, goes to the index list.
                        if (d["PRIMARY_KEY"].ToString() == "True")
                        {
                            pk.Name = d["INDEX_NAME"].ToString();
                            pk.Key = d["COLUMN_NAME"].ToString();
                            t.AddPrimaryKey(pk);
                        }
                        else
                        {
                            idx.Name = d["INDEX_NAME"].ToString();
                            idx.Key = d["COLUMN_NAME"].ToString();
                            idx.Unique = d["UNIQUE"].ToString() == "True" ? true : false;
                            t.AddIndex(idx);
                        }
                    }
                    worker.ReportProgress(i, "Parse table " + tableName);
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        throw new Exception("Copy Cancelled.");
                    }

                    tables.Add(t);
                    i++;
                }

                return tables;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cn.Close();
                cn.Dispose();
            }
        }
        #endregion

        #region Data Access
        /// <summary>
        /// The source project's class picks the SMTDB conversion for the column definition; each
        /// result ends with a comma for the column list being built, and any other source class
        /// throws.
        /// </summary>
        protected override string WriteColumn(DBProject source, Column c)
        {
            //return Column definition for Oracle8i target
            if (source is AccessProject)
                return SMTDB.WriteColumnAccess2Oracle(c) + ",";
            else if (source is MsSqlProject)
                return SMTDB.WriteColumnSQL2Oracle(c) + ",";
            else if (source is OracleProject)
                return SMTDB.WriteColumnOracle2Oracle(c) + ",";
            else
                throw new Exception("Unknown database.");
        }

        /// <summary>
        /// Asks USER_DEPENDENCIES what the named view references. If several rows come back only
        /// the last is returned, and with none the result is the empty string; the reader is closed
        /// on both the normal and the failing path.
        /// </summary>
        public override string GetViewsDependentTable(string table)
        {
            string sqlCmd = "SELECT DISTINCT REFERENCED_NAME ";
            sqlCmd += "FROM SYS.USER_DEPENDENCIES ";
            sqlCmd += "WHERE TYPE = 'VIEW' and NAME ='" + EscapeQuotes(table) + "'";

            IDataReader rd = null;
            string views = string.Empty;
            try
            {
                rd = ReadData(sqlCmd);
                while (rd.Read())
                {
                    views = (string)rd.GetValue(0);
                }
                rd.Close();
            }
            catch (Exception ex)
            {
                if (rd != null)
                    rd.Close();
                throw ex;
            }
            return views;
        }

        /// <summary>
        /// Fetches the view's DDL text from DBMS_METADATA and rewrites its head with
        /// GetGenericViewSchema; an empty result stays empty.
        /// </summary>
        public override string GetViewsDependentTableSchema(string viewName)
        {
            string sqlCmd = "select dbms_metadata.get_ddl('VIEW', '" + EscapeQuotes(viewName) + "') from Dual";

            IDataReader rd = null;
            string viewSchema = string.Empty;
            try
            {
                rd = ReadData(sqlCmd);

                while (rd.Read())
                {
                    viewSchema = (string)rd.GetValue(0);
                }
                rd.Close();
            }
            catch (Exception ex)
            {
                if (rd != null)
                    rd.Close();
                throw ex;
            }

            return GetGenericViewSchema(viewSchema, viewName);
        }

        /// <summary>
        /// Keeps the text after the first case-sensitive match of viewName plus one more character,
        /// then prefixes CREATE VIEW and the name. For 'X V1 AS SELECT 1 FROM DUAL' and V1: index
        /// 2, the cut starts at 5, giving 'CREATE VIEW V1 AS SELECT 1 FROM DUAL'. If the name is
        /// absent, IndexOf gives -1 and the cut starts at the name's length.
        /// </summary>
        private string GetGenericViewSchema(string viewSchema, string viewName)
        {
            if (string.IsNullOrEmpty(viewSchema))
                return string.Empty;
            int index = viewSchema.IndexOf(viewName);
            
            String tmp = viewSchema.Substring(index+viewName.Length+1, viewSchema.Length - index - viewName.Length - 1);

            return "CREATE VIEW " + viewName + " " + tmp;
        }



        /// <summary>
        /// The command must be an OracleCommand; the cast fails for any other IDbCommand.
        /// </summary>
        protected override IDataAdapter CreateDataAdapter(IDbCommand cmd)
        {
            OracleDataAdapter da = new OracleDataAdapter((OracleCommand)cmd);
            return da;
        }
        #endregion

        #region Data Access
        /// <summary>
        /// OracleCommandBuilder derives the INSERT from SELECT * on the table, so its parameters
        /// follow the table's column order; a timeout of 0 means no time limit.
        /// </summary>
        protected override IDbCommand CreateInsertCommand(string tableName)
        {
            string sql = "SELECT * FROM " + tableName;
            OracleCommand dataCmd = new OracleCommand(sql, (OracleConnection)DBConnection);
            dataCmd.CommandType = CommandType.Text;
            OracleDataAdapter da = new OracleDataAdapter(dataCmd);

            OracleCommandBuilder builder = new OracleCommandBuilder(da);
            OracleCommand cmd = builder.GetInsertCommand();
            cmd.CommandTimeout = 0;

            return cmd;
        }

        /// <summary>
        /// The SQL text comes from TksOkdDBHelper with ':' as the marker, and one parameter is
        /// added per DataTable column, typed by Utils.GetOracleType from the column's .NET type;
        /// the values are left unset here.
        /// </summary>
        protected override IDbCommand CreateUpdateCommand(DataTable dataTable)
        {
            string sql = TksOkdDBHelper.GetUpdateCommandString(dataTable, ":");
            OracleCommand cmd = new OracleCommand(sql, (OracleConnection)DBConnection);
            cmd.CommandType = CommandType.Text;
            foreach (DataColumn dataColumn in dataTable.Columns)
            {
                cmd.Parameters.Add(new OracleParameter(":" + dataColumn.ColumnName,
                    Utils.GetOracleType(dataColumn.DataType)));
            }
            cmd.CommandTimeout = 0;
            return cmd;
        }
        #endregion

        /// <summary>
        /// ProjectID is written into the text as a literal instead of being bound. The string ends
        /// with the closing parenthesis but has no opening one, so it is only the tail of a VALUES
        /// list.
        /// </summary>
        protected override string ComposeTProjValues(TProjectObj TProject)
        {
            // Each date is formatted for TO_DATE with a 12-hour mask and AM/PM, so the date text
            // has to match that pattern. The text fields are parameters that UpdateTProject binds.
            string TProjectValues = ":CreatedBy,TO_DATE(:DateCreated,'MM/DD/YYYY HH:MI:SS PM')" +
                ",TO_DATE(:DateLastAccessed,'MM/DD/YYYY HH:MI:SS PM')" +
                ",TO_DATE(:DateLastModified,'MM/DD/YYYY HH:MI:SS PM'),"
                + ProjectID + ",:Path,:Locked,:Project,:Prepend,:ProjectGuid)";
            return TProjectValues;
        }
        /// <summary>
        /// The name is upper-cased because Oracle stores unquoted names in upper case in
        /// USER_TABLES.
        /// </summary>
        protected override string ComposeTableExistsSql(string table)
        {
            return "SELECT * from USER_TABLES WHERE TABLE_NAME ='" + EscapeQuotes(table.ToUpper()) + "'";
        }
        /// <summary>
        /// Same upper-case match, against USER_VIEWS.
        /// </summary>
        protected override string ComposeViewExistsSql(string view)
        {
            return "SELECT * from USER_VIEWS WHERE VIEW_NAME ='" + EscapeQuotes(view.ToUpper()) + "'";
        }

        /// <summary>
        /// OLE DB table restrictions run catalog, schema, name, type: the owner is User and the
        /// type TABLE, while the null slots leave catalog and name unfiltered.
        /// </summary>
        protected override object[] GetTableRestriction()
        {
            object[] restrictions = new object[4];
            restrictions[1] = User;
            restrictions[3] = "TABLE";
            return restrictions;
        }

        /// <summary>
        /// Column restrictions run catalog, schema, table, column, so this returns every column of
        /// one table owned by User.
        /// </summary>
        protected override object[] GetColumnRestriction(string Table)
        {
            object[] restrictions = new object[4];
            restrictions[1] = User;
            restrictions[2] = Table;
            return restrictions;
        }

        /// <summary>
        /// Index restrictions run catalog, schema, index name, type, table; slot 4 holds the table,
        /// so all of its indexes come back.
        /// </summary>
        protected override object[] GetIndexRestriction(string table)
        {
            object[] restrictions = new object[5];
            restrictions[1] = User;
            restrictions[4] = table;
            return restrictions;
        }

        /// <summary>
        /// Reads the value as an OracleNumber so its full text can go to the string overload; the
        /// reader must be an OracleDataReader. A null number or empty text falls back to the
        /// reader's plain value.
        /// </summary>
        public override object GetSafeDouble(IDataReader rd, int j)
        {
            string str = null;
            OracleNumber number = ((OracleDataReader)rd).GetOracleNumber(j);
            if (number.IsNull)
                return rd.GetValue(j);

            str = number.ToString();
            if (str == string.Empty)
                return rd.GetValue(j);

            return GetSafeDouble(str);
        }

        /// <summary>
        /// Builds one ':' named parameter for column j of the current source row. Decimal columns
        /// from an Oracle source are retyped Double, and they and double columns from any other
        /// source take their value from the source's GetSafeDouble. Empty strings and empty or null
        /// byte arrays are sent as DBNull; every other value is passed as read.
        /// </summary>
        protected DbParameter CreateDbParameter(DBProject source, IDataReader rd, int j)
        {

            Type myType = rd.GetFieldType(j);
            OracleParameter Item = new OracleParameter(":" + rd.GetName(j), Utils.GetOracleType(myType));

            bool bNumber = false;

            if (source is OracleProject)
            {
                if (myType == typeof(decimal))
                {
                    Item.OracleType = OracleType.Double;
                    bNumber = true;
                }
            }
            else if (myType == typeof(double))
            {
                bNumber = true;
            }

            if (bNumber)
            {
                Item.Value = source.GetSafeDouble(rd, j);
            }
            else
            {
                object value = rd.GetValue(j);

                if (Item.OracleType == OracleType.VarChar) //Null String will return "" instead of DBNull.Value
                {
                    if (value != null && value.ToString().Length == 0)
                        Item.Value = DBNull.Value;
                    else
                        Item.Value = value;
                }
                else if (Item.OracleType == OracleType.Raw) //Empty binary
                {
                    // A Raw value is either DBNull or a byte array; a zero-length array and DBNull
                    // both end as a null parameter, with DbType set before OracleType so Raw is
                    // the type left in place.
                    if (value.GetType() != typeof(DBNull))
                    {
                        byte[] content = (byte[])value;

                        if (content.Length <= 0)
                        {
                            Item.Value = DBNull.Value;
                            Item.DbType = DbType.Binary;
                            Item.OracleType = OracleType.Raw;
                        }
                        else
                            Item.Value = content;
                    }
                    else
                    {
                        Item.Value = DBNull.Value;
                        Item.DbType = DbType.Binary;
                        Item.OracleType = OracleType.Raw;
                    }
                }
                else
                {
                    Item.Value = value;
                }
            }
            Item.SourceColumn = rd.GetName(j);
            return Item;
        }

        /// <summary>
        /// Builds one INSERT with a named parameter per reader column, e.g. columns ID and NAME
        /// give INSERT INTO T (ID,NAME) VALUES (:ID,:NAME), then runs it once per row. The two
        /// Remove calls drop the comma after the last column.
        /// </summary>
        protected override void SaveTable(string table, DBProject source, IDataReader rd,
                BackgroundWorker worker, DoWorkEventArgs e)
        {
            StringBuilder insertStr = new StringBuilder();
            StringBuilder values = new StringBuilder();
            insertStr.Append("INSERT INTO " + table + " (");
            values.Append(") VALUES (");
            string paramPrefix = ":";

            for (int i = 0; i < rd.FieldCount; i++)
            {
                insertStr.Append(rd.GetName(i) + ",");
                values.Append(paramPrefix + rd.GetName(i) + ",");
            }
            insertStr.Remove(insertStr.Length - 1, 1);
            values.Remove(values.Length - 1, 1);
            values.Append(")");
            insertStr.Append(values);

            if (DBConnection.State == ConnectionState.Closed)
                DBConnection.Open();

            using (IDbCommand InsertCmd = DBConnection.CreateCommand())
            {
                InsertCmd.CommandType = CommandType.Text;
                InsertCmd.CommandText = insertStr.ToString();
                InsertCmd.CommandTimeout = 0;

                try
                {
                    // Parameters are created anew from each row and cleared after it runs, so one
                    // row's values never carry into the next. Cancellation is checked after a row
                    // is executed, so rows already sent stay sent.
                    while (rd.Read())
                    {
                        for (int j = 0; j < rd.FieldCount; j++)
                        {
                            DbParameter Item = CreateDbParameter(source, rd, j);
                            InsertCmd.Parameters.Add(Item);
                        }
                        InsertCmd.ExecuteNonQuery();
                        //clear all the parameters for the next loop
                        InsertCmd.Parameters.Clear();

                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            throw new Exception("Copy Cancelled.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, cancellation included, is rethrown with Source naming the
                    // table.
                    ex.Source = @"Insert data into " + table;
                    throw ex;
                }
            }

        }

        public override double GetDatabaseSize()
        {
            double size = -1;
            // Opens the connection before the query, since ReadData works on it.
            GetDBConnection();
            // Bytes are converted to GB; the result is rounded up, so 0.2 GB becomes 1. It stays
            // -1 if no row comes back, or the sum is null because the user owns no segments.
            String sqlcmd = @"SELECT sum(bytes)/1024/1024/1024 DBSize FROM user_segments ";
            IDataReader rd = null;

            try
            {
                rd = ReadData(sqlcmd);

                if (rd.Read() && !rd.IsDBNull(0))
                {
                    object value = rd.GetValue(0);

                    double temp = Convert.ToDouble(value);

                    size = Math.Ceiling(temp);
                }
                rd.Close();
                return size;
            }
            catch (Exception ex)
            {
                if (rd != null) rd.Close();
                throw ex;
            }

        }

    }

    /// <summary>
    /// Creates every ODP object by type name through DynInvoker instead of through typed
    /// references; schema reading and SQL composition come from OracleProject unchanged.
    /// </summary>
    internal class BulkOracleProject : OracleProject
    {
        /// <summary>
        /// Made in the constructor and used for every ODP object this class creates.
        /// </summary>
        DynInvoker invoker;

        public BulkOracleProject() 
        {
            invoker = new DynInvoker("Oracle.DataAccess");
        }

        // Oracle10g R2 extensions
        // use Oracle.DataAccess.Client.OracleConnection
        #region Initial
        // Oracle 10g ODP
        protected override void GetDBConnection()
        {
            // Same connection string and create-once rule as the base, but the object is an ODP
            // OracleConnection created by name and used through IDbConnection.
            if (DBConnection == null)
            {
                string connStr = "Data Source=" + Server + ";User ID=" + User + ";Password=" + Password;
                object oracleConn = invoker.CreateInstance("OracleConnection");
                IDbConnection conn = DynInvoker.safeCastTo<IDbConnection>(oracleConn);
                conn.ConnectionString = connStr;
                DBConnection_ = conn;
            }
            dbType = DBType.ORACLE;

            OpenDBConnection();
        }
        #endregion

        #region Data Access
        protected override IDataAdapter CreateDataAdapter(IDbCommand cmd)
        {
            object oracleAdapter = invoker.CreateInstance("OracleDataAdapter", cmd);
            return DynInvoker.safeCastTo<IDataAdapter>(oracleAdapter);
        }
        #endregion

        #region Data Access
        /// <summary>
        /// Same SELECT * and command-builder route as the base, through ODP types; SaveTable relies
        /// on the resulting parameters lining up, by position, with the reader's columns.
        /// </summary>
        protected override IDbCommand CreateInsertCommand(string tableName)
        {
            string sql = "SELECT * FROM " + tableName;
            object oDbCmd = invoker.CreateInstance("OracleCommand", sql, DBConnection);
            IDbCommand dataCmd = DynInvoker.safeCastTo<IDbCommand>(oDbCmd);
            dataCmd.CommandType = CommandType.Text;
            object dataAdapter = invoker.CreateInstance("OracleDataAdapter", dataCmd);
            IDbDataAdapter da = DynInvoker.safeCastTo<IDbDataAdapter>(dataAdapter);


            object builder = invoker.CreateInstance("OracleCommandBuilder", da);
            object objcmd = DynInvoker.InvokeMethod(builder, "GetInsertCommand", null);
            IDbCommand cmd = DynInvoker.safeCastTo<IDbCommand>(objcmd);
            cmd.CommandTimeout = 0;

            return cmd;
        }

        /// <summary>
        /// Built like the base version, but each parameter comes from cmd.CreateParameter and takes
        /// its DbType from a throwaway System.Data.OracleClient parameter of the mapped Oracle
        /// type.
        /// </summary>
        protected override IDbCommand CreateUpdateCommand(DataTable dataTable)
        {
            string sql = TksOkdDBHelper.GetUpdateCommandString(dataTable, ":");
            IDbCommand cmd = DynInvoker.safeCastTo<IDbCommand>(invoker.CreateInstance("OracleCommand", sql, DBConnection));
            cmd.CommandType = CommandType.Text;
            object oDbAdapter = invoker.CreateInstance("OracleDataAdapter", cmd);
            DynInvoker.safeCastTo<IDbDataAdapter>(oDbAdapter);
            // ODP.NET binds by position unless told otherwise, and the key markers repeat.
            DynInvoker.SetProperty(cmd, "BindByName", true);
            foreach (DataColumn dataColumn in dataTable.Columns)
            {
                IDbDataParameter parameter = cmd.CreateParameter();
                parameter.ParameterName = ":" + dataColumn.ColumnName;
                parameter.DbType = new OracleParameter(parameter.ParameterName, Utils.GetOracleType(dataColumn.DataType)).DbType;
                cmd.Parameters.Add(parameter);
            }
            cmd.CommandTimeout = 0;
            return cmd;
        }
        #endregion

        /// <summary>
        /// Asks the reader for an OracleDecimal by reflection; if that call fails, for example on a
        /// reader from another provider, the plain value is returned. A non-null decimal goes
        /// through its text to the string overload.
        /// </summary>
        public override object GetSafeDouble(IDataReader rd, int j)
        {
            object oracleDecimal = null;
            try
            {
                oracleDecimal = DynInvoker.InvokeMethod(rd, "GetOracleDecimal", j);
            }
            catch
            {
                return rd.GetValue(j);
            }

            bool isNull = DynInvoker.GetProperty<bool>(oracleDecimal, "IsNull");
            if (isNull)
                return rd.GetValue(j);

            string str = oracleDecimal.ToString();
            if (str == string.Empty)
                return rd.GetValue(j);

            return GetSafeDouble(str);
        }

        /// <summary>
        /// Every parameter's Value is a 256-slot array, one per column, and one ExecuteNonQuery
        /// writes as many rows as ArrayBindCount says. For 600 rows: two full batches of 256, then
        /// i is 88, ArrayBindCount becomes 88 and the last execute writes those. With exactly 512
        /// rows i ends at 0 and no final execute runs.
        /// </summary>
        protected override void SaveTable(string table, DBProject source, IDataReader rd,
                BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (DBConnection.State == ConnectionState.Closed)
                DBConnection.Open();

            IDbCommand InsertCmd = CreateInsertCommand(table);
            InsertCmd.CommandTimeout = 0;
            int i = 0;

            try
            {
                // buffers[j] is the array given as parameter j's Value; rows are written into
                // these arrays and the parameters are never set again.
                object[][] buffers = new object[rd.FieldCount][];
                DynInvoker.SetProperty(InsertCmd, "ArrayBindCount", 256);

                ArrayList arrayDecIdx = new ArrayList();
                ArrayList arrayOtherIdx = new ArrayList();
                for (int j = 0; j < rd.FieldCount; j++)
                {
                    buffers[j] = new object[256];
                    object oParameters = invoker.GetProperty(InsertCmd, "Parameters", "Oracle.DataAccess.Client.OracleParameterCollection");
                    IDataParameterCollection parameters = DynInvoker.safeCastTo<IDataParameterCollection>(oParameters);
                    DynInvoker.SetProperty(parameters[j], "Value", buffers[j]);

                    // Decimal parameters are filled through the source's GetSafeDouble; Binary
                    // ones are retyped as Blob, and they and all remaining columns take the
                    // reader's value as is.
                    DbType type = DynInvoker.GetProperty<DbType>(parameters[j], "DbType");
                    if (type == DbType.Decimal)
                    {
                        arrayDecIdx.Add(j);
                    }
                    else if (type == DbType.Binary)
                    {
                        object oOracleDbType = invoker.GetEnumValueByName("Oracle.DataAccess.Client.OracleDbType", "Blob");
                        DynInvoker.SetProperty(parameters[j], "OracleDbType", oOracleDbType);
                        arrayOtherIdx.Add(j);
                    }
                    else
                    {
                        arrayOtherIdx.Add(j);
                    }
                }

                // Each row goes to slot i of every column's array; when i reaches 256 the batch
                // runs and i restarts at 0, so the next rows overwrite the same arrays.
                while (rd.Read())
                {
                    foreach (int idx in arrayDecIdx)
                    {
                        buffers[idx][i] = source.GetSafeDouble(rd, idx);
                    }

                    foreach (int idx in arrayOtherIdx)
                    {
                        buffers[idx][i] = rd.GetValue(idx);
                    }

                    i++;

                    if (i == 256)
                    {
                        try
                        {
                            InsertCmd.ExecuteNonQuery();
                            i = 0;
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }

                    // A cancel raised mid-batch throws before the rows still held in the buffers
                    // are executed.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        throw new Exception("Copy Cancelled.");
                    }
                }
                // ArrayBindCount is cut to the leftover count so the stale slots beyond i, left
                // from an earlier batch, are not written a second time.
                if (i > 0)
                {
                    //just remains some records unsaved
                    try
                    {
                        // reset it
                        DynInvoker.SetProperty(InsertCmd, "ArrayBindCount", i);
                        // execute the rest
                        InsertCmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Source = @"Insert data into " + table;
                throw ex;
            }
            finally
            {
                // The command is disposed whether the copy finished, failed or was cancelled.
                InsertCmd.Dispose();
                InsertCmd = null;
            }
        }

    }
}
