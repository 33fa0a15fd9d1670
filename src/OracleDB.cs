/*
 * Copies a project's tables from an Access file, a SQL Server database or another Oracle schema
 * into an Oracle schema. Each constructor stores source and target credentials, opens an OLE DB
 * connection to the source and loads its schema. The matching Copy method then opens the target
 * connections and reads T_PROJECT. It builds and runs CREATE TABLE and CREATE INDEX statements,
 * copies rows table by table, and closes everything in a finally block. Progress goes out through
 * the shared pArgs, with Count starting at TotalTable during table creation and at 2 * TotalTable
 * during the data copy. Project_Copy carries one project's connection details.
 */
using System;
using System.Collections;
using System.Data;
using CyraVan.Utils;

namespace CyraVan.DBCopy
{
	// access to oracle
	// ms sql to oracle
	// oracle to oracle

	/// <summary>
	/// Oracle Database
	/// </summary>
	public class OracleDB:DataBase
	{
		/* constructors */
		// copy access -> oracle
		// target oracle db
		// source project info
		public OracleDB (Project_Copy SourceProject, Project_Copy TargetProject)
		{
			// Types are trimmed and upper-cased before comparing, so " localora " matches; any
			// other target or source type leaves every field unset and opens no connection.
			if (TargetProject.Type.Trim ().ToUpper () == "LOCALORA") {
				if (SourceProject.Type.Trim ().ToUpper () == "ACCESS") {
					// The Access file path is built as Path\Project70.mdb, the same folder form
					// AccessProject uses.
					mAccessDB = SourceProject.Path + "\\" + SourceProject.Project + "70.mdb";

					mOracleDB = TargetProject.DB;
					mOracleUser = TargetProject.User;
					mOraclePassword = TargetProject.Password;
					mProjectPath = TargetProject.Path;

					OleDbAccessConnection = GetOleDbAccessConnection (mAccessDB, AccessDBType.MSAccess2000);
					SetSchemaTableFromAccess ();
				} else if (SourceProject.Type.Trim ().ToUpper () == "SQLSERVER") {
					mSQLServer = SourceProject.Server;
					mSQLDB = SourceProject.DB;
					mSQLUser = SourceProject.User;
					mSQLPassword = SourceProject.Password;
					mPrepend = SourceProject.Prepend;
					// The prefix is stored a second time with a trailing underscore, so ABC gives
					// ABC_; SetTProject4Oracle later replaces both values with those read from
					// T_PROJECT.
					mPrepend_ = mPrepend + "_";
                    
					mOracleDB = TargetProject.DB;
					mOracleUser = TargetProject.User;
					mOraclePassword = TargetProject.Password;
					mProjectPath = TargetProject.Path;

					// get ole-db ms sql connection
					OleDbMSSqlConnection = GetOleDbMSSqlConnection (mSQLServer, mSQLDB, mSQLUser, mSQLPassword);
					// get table  
					SetSchemaTableWithPrepend (OleDbMSSqlConnection, mPrepend);
				} else if (SourceProject.Type.Trim ().ToUpper () == "LOCALORA") {
					mOracleDB2 = SourceProject.DB;
					mOracleUser2 = SourceProject.User;
					mOraclePassword2 = SourceProject.Password;
					mPrepend = SourceProject.Prepend;
					mPrepend_ = mPrepend + "_";

					mOracleDB = TargetProject.DB;
					mOracleUser = TargetProject.User;
					mOraclePassword = TargetProject.Password;
					mProjectPath = TargetProject.Path;

					// Fields and connections suffixed with 2 belong to the source Oracle schema;
					// the unsuffixed ones always mean the target.
					OleDbOracleConnection2 = GetOleDbOracleConnection (mOracleDB2, mOracleUser2, mOraclePassword2);
					SetSchemaTableWithPrepend (OleDbOracleConnection2, mPrepend);


				}
			}
		}

		/// <summary>
		/// Access-to-Oracle setup matching the ACCESS branch above, taking plain strings instead of
		/// Project_Copy.
		/// </summary>
		public OracleDB (string AccessDB, string OracleDB, string OracleUser, string OraclePassword, string ProjectPath)
		{
			mAccessDB = AccessDB;
			mOracleDB = OracleDB;
			mOracleUser = OracleUser;
			mOraclePassword = OraclePassword;
			mProjectPath = ProjectPath;

			OleDbAccessConnection = GetOleDbAccessConnection (mAccessDB, AccessDBType.MSAccess2000);
			SetSchemaTableFromAccess ();
		}

		// initial
		private void InitAccess2oracle ()
		{
			// Target connections are opened only here, just before copying: OLE DB for DDL and
			// T_PROJECT, and OracleClient for row inserts.
			OleDbOracleConnection = GetOleDbOracleConnection (mOracleDB, mOracleUser, mOraclePassword);
			OracleClientDBConnection = GetOracleClientDBConnection (mOracleDB, mOracleUser, mOraclePassword);

			// Access sources pass an empty prefix.
			SetTProject4Oracle (DBConnectionType.AccessOleDB, mProjectPath, "");
		}
		// do copy
		public void CopyAccessDB2OracleDB ()
		{
			// The steps must run in this order: parsing sets mTableList before tables are created
			// and filled. CloseAll runs even on failure, but an exception skips the finish notice
			// below, so it fires only after a complete copy.
			try
			{
				// init
				InitAccess2oracle ();

				// parse access db and get table list
				mTableList = ParseAccessDB (OleDbAccessConnection, Table);

				// create tables in oracle
				DoCreateTables4Oracle (DBConnectionType.AccessOleDB);

				// copy access data into table in oracle
				DoInsertDataIntoTablesOracle (DBConnectionType.AccessOleDB);
			}
			finally
			{
				CloseAll ();
			}

			OnFinisheNotify (this, "Copy Access 2 Oracle Finished");
		}


		// mssql -> oracle
		// target oracle db
		// source project info
		public OracleDB (string SQLServer, string SQLDB, string SQLUser, string SQLPassword, string Prepend, string OracleDB, string OracleUser, string OraclePassword, string ProjectPath)
		{
			mSQLServer = SQLServer;
			mSQLDB = SQLDB;
			mSQLUser = SQLUser;
			mSQLPassword = SQLPassword;
			mPrepend = Prepend;
			mPrepend_ = Prepend + "_";

			mOracleDB = OracleDB;
			mOracleUser = OracleUser;
			mOraclePassword = OraclePassword;
			mProjectPath = ProjectPath;

			// get ole-db ms sql connection
			OleDbMSSqlConnection = GetOleDbMSSqlConnection (mSQLServer, mSQLDB, mSQLUser, mSQLPassword);
			// get table  
			SetSchemaTableWithPrepend (OleDbMSSqlConnection, mPrepend);
		}

		// init sql to oracle
		private void InitSql2Oracle ()
		{
			// Besides the OLE DB connection opened in the constructor for the schema, a second SQL
			// Server connection of the SqlClient kind is opened here.
			SqlMSSqlConnection = GetSqlMSSqlConnection (mSQLServer, mSQLDB, mSQLUser, mSQLPassword);

			OleDbOracleConnection = GetOleDbOracleConnection (mOracleDB, mOracleUser, mOraclePassword);
			OracleClientDBConnection = GetOracleClientDBConnection (mOracleDB, mOracleUser, mOraclePassword);
			SetTProject4Oracle (DBConnectionType.MSSqlDB, mProjectPath, mPrepend);
		}
		// copy data from ms sql into oracle
		public void CopyMSSqlDB2OracleDB ()
		{
			try
			{
				// init
				InitSql2Oracle ();

				// parse ms sql and get table list
				mTableList = ParseMSSqlDB (OleDbMSSqlConnection, Table);

				// create tables in oracle
				DoCreateTables4Oracle (DBConnectionType.MSSqlDB);

				// copy ms sql data into table in oracle
				DoInsertDataIntoTablesOracle (DBConnectionType.MSSqlDB);
			}
			finally
			{
				CloseAll ();
			}

			OnFinisheNotify (this, "Copy MS SQL 2 Oracle Finished");
		}


		// oracle -> oracle
		// target oracle db
		// source project info
		public OracleDB (string OracleDB2, string OracleUser2, string OraclePassword2, string Prepend, string OracleDB, string OracleUser, string OraclePassword, string ProjectPath)
		{
			mOracleDB2 = OracleDB2;
			mOracleUser2 = OracleUser2;
			mOraclePassword2 = OraclePassword2;

			// prepend
			mPrepend = Prepend;
			mPrepend_ = Prepend + "_";

			mOracleDB = OracleDB;
			mOracleUser = OracleUser;
			mOraclePassword = OraclePassword;
			mProjectPath = ProjectPath;

			// get ole-db oracle connection
			OleDbOracleConnection2 = GetOleDbOracleConnection (mOracleDB2, mOracleUser2, mOraclePassword2);
			// get table  
			SetSchemaTableWithPrepend (OleDbOracleConnection2, mPrepend);
		}

		// init oracle to oracle
		private void InitOracle2Oracle ()
		{
			// The source Oracle schema also gets an OracleClient connection here, next to the OLE
			// DB one the constructor opened.
			OracleClientDBConnection2 = GetOracleClientDBConnection (mOracleDB2, mOracleUser2, mOraclePassword2);

			OleDbOracleConnection = GetOleDbOracleConnection (mOracleDB, mOracleUser, mOraclePassword);
			OracleClientDBConnection = GetOracleClientDBConnection (mOracleDB, mOracleUser, mOraclePassword);
			SetTProject4Oracle (DBConnectionType.OracleOleDB2, mProjectPath, mPrepend);
		}
		
		// copy data from oracle into oracle
		public void CopyOracleDB2OracleDB ()
		{
			try
			{
				// init
				InitOracle2Oracle ();

				// parse oracle and get table list
				mTableList = ParseOracleDB (OleDbOracleConnection2, Table);

				// create tables in oracle
				DoCreateTables4Oracle (DBConnectionType.OracleOleDB2);

				// copy oracle data into table in oracle
				DoInsertDataIntoTablesOracle (DBConnectionType.OracleClient2);
			}
			finally
			{
				CloseAll ();
			}

			OnFinisheNotify (this, "Copy Oracle 2 Oracle Finished");
		}

		// get tproject from source
		private void SetTProject4Oracle (DBConnectionType From, string ProjectPath, string Prepend)
		{
			// Reads T_PROJECT from the source into mTProject; the data copy later writes that row
			// back to the target with the changes made here.
			mTProject = GetTProject (From, DBConnectionType.OracleOleDB, "T_PROJECT", Prepend);
			mTProject.LastOpenedInPath = ProjectPath;

			// The project name is the last path segment: for C:\proj\Alpha, idx points at the last
			// backslash and Name becomes Alpha; with no backslash, idx is -1 and the whole path is
			// used.
			int idx = ProjectPath.LastIndexOf ("\\");
			mTProject.Name = ProjectPath.Substring (idx + 1, ProjectPath.Length - idx - 1);
			// reset prepend
			mPrepend = mTProject.Prepend;
			mPrepend_ = mTProject.Prepend_;
		}


		// Oracle section
		private void DoCreateTables4Oracle (DBConnectionType From)
		{
			// Get a sorted list in order to create table xxx
			ArrayList al = GetCreateTablesList4Oracle (From);

			IEnumerator ie = al.GetEnumerator ();

			int F = TotalTable;
			int N = al.Count;
			// T is the number of statements per table (N / F), so only about one statement per
			// table advances the counter; a zero TotalTable makes this divide by zero. T_PROJECT
			// is left out for any prefix but T000000, so N can be below F and T is at least 1.
			int T = Math.Max(N / F, 1);
			int i = 0;
			int j = 0;
			pArgs.Title = "CREATING TABLE:";
			while (ie.MoveNext ()) {
				// Only the first statement of each T-sized block counts as a table step, capped at
				// F steps, and of those only every Utils.factor-th raises a notification. With F=2
				// and N=5, T is 2: j=0 and j=2 count, while at j=4, 4/2=2 is not below F, so it
				// does not count.
				if (j % T == 0 && j / T < F) {
					if (i % Utils.factor == 0) {
						pArgs.TableName = (string)ie.Current;
						// Count is offset by TotalTable, which places creation progress after the
						// first TotalTable steps.
						pArgs.Count = i + F;
						OnProgessNotify (this, pArgs);
					}
					i++;
				}
				// Statements execute in list order, so each CREATE TABLE runs before the CREATE
				// INDEX statements that refer to it.
				ExecuteNonQuery (DBConnectionType.OracleOleDB, (string)ie.Current, false);
				j++;
			}
		}

		/// <summary>
		/// Copy data into Oracle tables
		/// </summary>
		private void DoInsertDataIntoTablesOracle (DBConnectionType From)
		{
			// Get table list
			IEnumerator ie = TableList.GetEnumerator ();

			// Starts at 2 * TotalTable, continuing after the range used by table creation.
			int i = 2 * TotalTable;
			pArgs.Title = "COPY DATA INTO TABLE:";
			while (ie.MoveNext ()) {
				Table table = (Table)ie.Current;

				if (i % Utils.factor == 0) {
					pArgs.TableName = table.Name;
					pArgs.Count = i;
					OnProgessNotify (this, pArgs);
				}

				// normal types
				if (table.Name.Trim ().ToUpper () != "T_PROJECT") {
					DataTable dt = GetDataTable (From, table.Name);
					if (dt.Rows.Count > 0) {
						InsertDataRowIntoTable (From, DBConnectionType.OracleClient, table, dt, Prepend_);
					}
				} else {
					UpdateTProjectTable (table, DBConnectionType.OracleClient, TProject);
				}
				i++;
			}
		}

		/// <summary>
		/// get create table name list
		/// </summary>
		/// <returns></returns>
		private ArrayList GetCreateTablesList4Oracle (DBConnectionType From)
		{
			ArrayList noidxArray = new ArrayList ();

			// table list 
			IEnumerator ie = TableList.GetEnumerator ();
			// With prefix T000000_, T_PROJECT is also created, without a prefix; for any other
			// prefix it is left out of the statement list.
			if (Prepend_ == "T000000_") {
				while (ie.MoveNext ()) {
					Table t = (Table)ie.Current;
					if (t.Name.Trim ().ToUpper () != "T_PROJECT") {
						// tables
						noidxArray.Add (WriteCreateTables4Oracle (From, t, Prepend_));

						// composite index
						foreach (Index index in t.Indexes) {
							// Each table's CREATE TABLE is added before its index statements.
							noidxArray.Add (WriteIndex4Oracle (From, index, t.Name, Prepend_));
						}
					} else {
						noidxArray.Add (WriteCreateTables4Oracle (From, t, ""));

						// composite index
						foreach (Index index in t.Indexes) {
							noidxArray.Add (WriteIndex4Oracle (From, index, t.Name, ""));
						}
					}
				}
			} else {
				while (ie.MoveNext ()) {
					Table t = (Table)ie.Current;
					if (t.Name.Trim ().ToUpper () != "T_PROJECT") {
						// tables
						noidxArray.Add (WriteCreateTables4Oracle (From, t, Prepend_));

						// composite index
						foreach (Index index in t.Indexes) {
							noidxArray.Add (WriteIndex4Oracle (From, index, t.Name, Prepend_));
						}
					}
				}
			}
			return noidxArray;
		}


		// to create oracle tables
		private string WriteCreateTables4Oracle (DBConnectionType From, Table t, string prepend)
		{
			string sql = "";
			string tablename = "";
			// Access names are simply prefixed; names from SQL Server or Oracle first go through
			// Utils.GetTableNameNoPrepend with the prefix before it is prepended.
			if (From == DBConnectionType.AccessOleDB) {
				tablename = prepend + t.Name;
			} else {
				tablename = prepend + Utils.GetTableNameNoPrepend (t.Name, prepend);
			}
			sql += string.Format ("CREATE TABLE {0} (", tablename);

			// Keyed by Position, the SortedList orders columns by ordinal; two columns with the
			// same Position make Add throw.
			SortedList sl = new SortedList ();
			foreach (DictionaryEntry de in t.Columns) {
				Column c = (Column)de.Value;
				sl.Add (c.Position, c);
			}
			foreach (DictionaryEntry de in sl) {
				if (From == DBConnectionType.AccessOleDB) {
					sql += WriteColumnAccess2Oracle ((Column)(de.Value)) + ",";
				} else if (From == DBConnectionType.MSSqlDB) {
					sql += WriteColumnSQL2Oracle ((Column)(de.Value)) + ",";
				} else {
					sql += WriteColumnOracle2Oracle ((Column)(de.Value)) + ",";
				}
			}
			
			// Primary key constraints follow the columns inside the same statement, each ending
			// with a comma like the column fragments.
			foreach (PrimaryKey key in t.PrimaryKeys) {
				sql += WritePrymaryKeyOracle (From, key, prepend);
			}
			// Drops the trailing comma left by the last fragment: "CREATE TABLE X (A NUMBER,
			// CONSTRAINT P PRIMARY KEY (A)," becomes "CREATE TABLE X (A NUMBER, CONSTRAINT P
			// PRIMARY KEY (A))".
			sql = sql.Remove (sql.Length - 1, 1);
			sql += ")";

			return sql;
		}

		// Data type access to oracle
		private string WriteColumnAccess2Oracle (Column c)
		{
			string sql = "";
			sql += c.Name;
			// Whole numbers map to NUMBER(10), booleans to NUMBER(1), floating and currency to
			// NUMBER, and long binary to BLOB; a type not listed adds no type text after the name.
			switch (c.ColumnType) {
			case (int)Access.Data_Type.dbLong:
			case (int)Access.Data_Type.dbInteger:
				sql += " NUMBER(10)";
				break;
			case (int)Access.Data_Type.dbNumeric:
				sql += " NUMBER";
				break;
			case (int)Access.Data_Type.dbChar:
				sql += string.Format(" CHAR({0})", c.Length);
				break;
			case (int)Access.Data_Type.dbText:
				sql += string.Format(" VARCHAR2({0})", c.Length);
				break;
			case (int)Access.Data_Type.dbMemo:
				sql += " CLOB";
				break;
			case (int)Access.Data_Type.dbDate:
				sql += " DATE";
				break;
			case (int)Access.Data_Type.dbCurrency:
				sql += " NUMBER";
				break;
			case (int)Access.Data_Type.dbLongBinary:
				sql += " BLOB";
				break;
			case (int)Access.Data_Type.dbBoolean:
				sql += " NUMBER(1)";
				break;
			}
			if (c.Unique) {
				sql += " UNIQUE";
			}
			if (!c.Nullable) {
				sql += " NOT NULL";
			}
			// The default is written verbatim, so it must already be valid Oracle default syntax;
			// an empty string means no default.
			if (c.DefaultValue != "") {
				sql += " DEFAULT " + c.DefaultValue;
			}
			return sql;
		}

		// data type oracle to oracle
		private string WriteColumnOracle2Oracle (Column c)
		{
			string sql = "";
			sql += c.Name;
			// CLOB and BLOB both become BLOB; DATETIME and MONEY add no type text.
			switch (c.ColumnType) {
			case (int)Oracle.Data_Type.NUMBER:// number
				sql += " NUMBER(10)";
				break;
			case (int)Oracle.Data_Type.FLOAT://float
				sql += " NUMBER";
				break;
			case (int)Oracle.Data_Type.CLOB:
			case (int)Oracle.Data_Type.BLOB:
				sql += " BLOB";
				break;
			case (int)Oracle.Data_Type.CHAR_O://char
				sql += string.Format(" CHAR({0})", c.Length);
				break;
			case (int)Oracle.Data_Type.VARCHAR2://varchar2
			case (int)Oracle.Data_Type.NVARCHAR2:
				sql += string.Format(" VARCHAR2({0})", c.Length);
				break;
			case (int)Oracle.Data_Type.DATE:// date
				sql += " DATE";
				break;
			case (int)Oracle.Data_Type.DATETIME:// datetime
				break;
			case (int)Oracle.Data_Type.MONEY:// money
				break;
			}
			if (c.Unique) {
				sql += " UNIQUE";
			}
			if (!c.Nullable) {
				sql += " NOT NULL";
			}
			if (c.DefaultValue != "") {
				sql += " DEFAULT " + c.DefaultValue;
			}
			return sql;
		}
		
		// Convert sql server data type into oracle
		private string WriteColumnSQL2Oracle (Column c)
		{
			string sql = "";
			sql += c.Name;
			// Sized types take c.Length directly, so an NVarChar of length 50 gives VARCHAR2(50).
			switch (c.ColumnType) {
			case (int)MSSql.Data_Type.BigInt:
				sql += " NUMBER(10)";
				break;
			case (int)MSSql.Data_Type.Bit:
				sql += " NUMBER";
				break;
			case (int)MSSql.Data_Type.Decimal:
				sql += " NUMBER";
				break;
			case (int)MSSql.Data_Type.NChar:
				sql += string.Format(" CHAR({0})", c.Length);
				break;
			case (int)MSSql.Data_Type.NVarChar:
			case (int)MSSql.Data_Type.Char:
				sql += string.Format(" VARCHAR2({0})", c.Length);
				break;
			case (int)MSSql.Data_Type.DateTime:
			case (int)MSSql.Data_Type.SmallDateTime:
				sql += " DATE";
				break;
			case (int)MSSql.Data_Type.Float:
			case (int)MSSql.Data_Type.Real:
				sql += " NUMBER";
				break;
			case (int)MSSql.Data_Type.Image:
			case (int)MSSql.Data_Type.NText:
			case (int)MSSql.Data_Type.Text:
			case (int)MSSql.Data_Type.VarBinary:
				sql += " BLOB";
				break;
			case (int)MSSql.Data_Type.Int_Identity:
				sql += " CHAR";
				break;
			case (int)MSSql.Data_Type.Money:
				sql += " NUMBER";
				break;
			case (int)MSSql.Data_Type.SmallMoney:
				sql += " NUMBER(10)";
				break;
			case (int)MSSql.Data_Type.Numeric:
				sql += " NUMBER(10)";
				break;
			case (int)MSSql.Data_Type.SmallInt:
				sql += " NUMBER(10)";
				break;
			case (int)MSSql.Data_Type.TimeStamp:
				sql += string.Format(" CHAR({0})", c.Length);
				break;
			case (int)MSSql.Data_Type.TinyInt:
			case (int)MSSql.Data_Type.Varbinary:
				sql += string.Format(" VARCHAR2({0})", c.Length);
				break;
			case (int)MSSql.Data_Type.Int:
			case (int)MSSql.Data_Type.UniqueIdentifier:
				sql += " NUMBER(10)";
				break;
			}
			if (c.Unique) {
				sql += " UNIQUE";
			}
			if (!c.Nullable) {
				sql += " NOT NULL";
			}
			if (c.DefaultValue != "") {
				sql += " DEFAULT " + c.DefaultValue;
			}
			return sql;
		}


		private string WritePrymaryKeyOracle (DBConnectionType From, PrimaryKey PKey, string prepend)
		{
			string pkname = "";
			// Constraint names are prefixed the same way as table names in
			// WriteCreateTables4Oracle.
			if (From == DBConnectionType.AccessOleDB) {
				pkname = prepend + PKey.Name;
			} else {
				pkname = prepend + Utils.GetTableNameNoPrepend (PKey.Name, prepend);
			}
			return string.Format(" CONSTRAINT {0} PRIMARY KEY ({1}),", pkname, PKey.Key);
		}

		// db-index
		private string WriteIndex4Oracle (DBConnectionType From, Index index, string tableName, string prepend)
		{
			// A non-unique index leaves an extra space in "CREATE  INDEX", which SQL ignores.
			string isUnique = index.Unique ? "UNIQUE" : "";

			string indexName = "";
			if (From == DBConnectionType.AccessOleDB) {
				indexName = prepend + index.Name;
			} else {
				indexName = prepend + Utils.GetTableNameNoPrepend (index.Name, prepend);
			}
			// oracle only allow 30 chars as name.
			if (indexName.Length > 30) {
				// A name longer than 30 characters keeps its first 29 characters plus its last
				// one, so a 35-character name becomes characters 1 to 29 followed by character 35.
				indexName = indexName.Substring (0, 29) + indexName.Substring (indexName.Length - 1, 1);
			}
			string datatablename = "";
			if (From == DBConnectionType.AccessOleDB) {
				datatablename = prepend + tableName;
			} else {
				datatablename = prepend + Utils.GetTableNameNoPrepend (tableName, prepend);
			}
			return string.Format(" CREATE {0} INDEX {1} ON {2} ({3})", isUnique, indexName,
				datatablename, index.Key);
		}

		/// <summary>
		/// These overrides always pass this instance to the base as sender, whatever sender they
		/// receive.
		/// </summary>
		protected override void OnProgessNotify (object sender, ProgressArgs p)
		{
			base.OnProgessNotify (this, p);
		}

		protected override void OnFinisheNotify (object sender, string s)
		{
			base.OnFinisheNotify (this, s);
		}

		protected override void OnErrorMsgNotify (object sender, ErrorMsgArgs e)
		{
			base.OnErrorMsgNotify (this, e);
		}
	}

	/// <summary>
	/// status info
	/// </summary>
	public class ProgressArgs:EventArgs
	{
		string mTitle;
		string mTableName;
		int mCount;
		/// <summary>
		/// OracleDB reuses one instance as pArgs, setting Title, TableName and Count before each
		/// notification.
		/// </summary>
		public ProgressArgs ()
		{
			
		}

		public ProgressArgs (string Title, string TableName, int Count)
		{
			mTitle = Title;
			mTableName = TableName;
			mCount = Count;
		}

		public string Title {
			get {
				return mTitle;
			}
			set {
				mTitle = value;
			}
		}

		public string TableName {
			get {
				return mTableName;
			}
			set {
				mTableName = value;
			}
		}

		public int Count {
			get {
				return mCount;
			}
			set {
				mCount = value;
			}
		}
	}

	/// <summary>
	/// TksProj.dbo.T_Project.[Path]
	/// </summary>
	public class Project_Copy
	{
		public string Path;
		public string Project;
		public bool UseDefaultDb = true;
		public bool TKSDataBase = true;

		/// <summary>
		/// OracleDB's constructor compares Type, trimmed and upper-cased, with ACCESS, SQLSERVER
		/// and LOCALORA.
		/// </summary>
		public string Type;
		// sql server 
		// access database name not path name.
		public string DB;
		public string User;
		public string Password;
		public string Server;
		public bool Status;

		public string ProjectGuid;
		public string Prepend;

		public int AccessType;

		public bool MoveSeismic;
		public bool KeepSeismicSharedSource;
		public bool isSSESimple;

		public Project_Copy ()
		{
			// Each new instance gets a fresh GUID string.
			ProjectGuid = Guid.NewGuid ().ToString ();
		}
	}
}
