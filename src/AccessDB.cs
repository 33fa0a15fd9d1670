/*
 * Copies a SQL Server or Oracle database into a newly created MS Access file. A constructor stores
 * the connection settings and loads the source schema, filtered by the prepend, through an OLE DB
 * connection. A Copy method then opens the remaining connections, creates the Access file, parses
 * the table list, builds and runs the CREATE TABLE and CREATE INDEX statements, and inserts the
 * rows. Connections are closed in a finally block before the finish notification. Progress uses
 * one rising count: table creation reports from TotalTable upward, and the data copy reports from
 * 2 * TotalTable.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections;
using System.Windows.Forms;

using ADOX;
using System.Data.OracleClient;

using CyraVan.DBCopy;

namespace CyraVan.DBCopy
{
	#region Class AccessDB: object - represents Access DB
	public class AccessDB : DataBase
	{
		/// <summary>
        /// Constructor Used between 2 Projects
		/// </summary>
		public AccessDB(Project_Copy SourceProject, Project_Copy TargetProject)
		{
            // Only an Access target is handled, compared trimmed and case-insensitively. Any other
            // target type leaves every field unset and opens no connection. A source type other
            // than SQLSERVER or LOCALORA leaves the source fields unset.
            if (TargetProject.Type.Trim().ToUpper() == "ACCESS")
            {
                // The file name is the project name plus "70.mdb", so project "Sales" gives
                // "Sales70.mdb". SetTProject4Access later takes the text before the first "." and
                // gets "Sales70".
                mAccessDB = TargetProject.Project + "70.mdb";
                mAccessDBType = (AccessDBType)TargetProject.AccessType;
                mProjectPath = TargetProject.Path;

                if (SourceProject.Type.Trim().ToUpper() == "SQLSERVER")
                {
                    mSQLServer = SourceProject.Server;
                    mSQLDB = SourceProject.DB;
                    mSQLUser = SourceProject.User;
                    mSQLPassword = SourceProject.Password;
                    mPrepend = SourceProject.Prepend;
                    // The length of mPrepend_ is what is cut from the front of table, key and
                    // index names. For example, "ABC" gives "ABC_", which is 4 characters.
                    mPrepend_ = mPrepend + "_";

                    // The schema is loaded here, at construction, on this OLE DB connection.
                    // CopyMSSqlDB2AccessDB parses its table list through the same connection, so
                    // the object must be built with SQL Server settings.
                    OleDbMSSqlConnection = GetOleDbMSSqlConnection(mSQLServer, mSQLDB, mSQLUser, mSQLPassword);
                    SetSchemaTableWithPrepend(OleDbMSSqlConnection, mPrepend);
                }
                else if (SourceProject.Type.Trim().ToUpper() == "LOCALORA")
                {
                    mOracleDB = SourceProject.DB;
                    mOracleUser = SourceProject.User;
                    mOraclePassword = SourceProject.Password;
                    mPrepend = SourceProject.Prepend;
                    mPrepend_ = mPrepend + "_";

                    // The Oracle schema is read through an OLE DB connection opened at
                    // construction. CopyOracleDB2AccessDB later parses its table list from this
                    // same connection.
                    OleDbOracleConnection = GetOleDbOracleConnection(mOracleDB, mOracleUser, mOraclePassword);
                    SetSchemaTableWithPrepend(OleDbOracleConnection, mPrepend);
                }
            }
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public AccessDB(string SQLServer, string SQLDB, string SQLUser, string SQLPassword,
			            string prepend, string ProjectPath, string AccessDB, AccessDBType accessDBType)
		{
			mSQLServer     = SQLServer;
			mSQLDB         = SQLDB;
			mSQLUser       = SQLUser;
			mSQLPassword   = SQLPassword;
			mPrepend       = prepend;
			mPrepend_      = prepend + "_";
			mProjectPath   = ProjectPath;				
			mAccessDB      = AccessDB;
			mAccessDBType  = accessDBType;

			OleDbMSSqlConnection = GetOleDbMSSqlConnection(mSQLServer, mSQLDB, mSQLUser, mSQLPassword);
			SetSchemaTableWithPrepend(OleDbMSSqlConnection, mPrepend);
		}
		#region SQL 2 Access
		/// <summary>
		/// Initialize Connections
		/// </summary>
		private void InitSQL2Access()
		{
			// The Access file must be created before the OLE DB Access connection is opened on its
			// path. The T_PROJECT lookup runs last because it needs the connections opened here.
			SqlMSSqlConnection = GetSqlMSSqlConnection(mSQLServer, mSQLDB, mSQLUser, mSQLPassword);
			CreateMSAccessDB( mProjectPath, mAccessDB,mAccessDBType);

			// The path is joined with a single backslash, so ProjectPath should not end with one.
			OleDbAccessConnection = GetOleDbAccessConnection( mProjectPath + @"\" + mAccessDB, mAccessDBType);						
			SetTProject4Access(DBConnectionType.MSSqlDB, mProjectPath, mAccessDB);
		}

		/// <summary>
		/// Copy Database
		/// </summary>
		public void CopyMSSqlDB2AccessDB()
		{
			try
			{
				InitSQL2Access();			
				// The table list must be filled before both the create and the insert steps,
				// because both read TableList.
				mTableList = ParseMSSqlDB(OleDbMSSqlConnection, Table);
				DoCreateTables4Access  (DBConnectionType.MSSqlDB, DBConnectionType.AccessOleDB); 
				DoInsertDataIntoTablesAccess(DBConnectionType.MSSqlDB);
			}
			finally
			{
				// Connections are closed, also when a step throws, before the finish
				// notification, so listeners receive it after the copy is fully done.
				CloseAll();
			}
			// This is reached only when every step succeeds. If a step throws, CloseAll still
			// runs, the exception propagates and no finish notification is sent.
			OnFinisheNotify(this, "Copy SQL 2 access Finished");
		}
		#endregion

		#region Oracle 2 Access
		/// <summary>
		/// Constructor
		/// </summary>
		public AccessDB(string OracleDB, string OracleUser, string OraclePassword, string prepend, string ProjectPath, string AccessDB, AccessDBType accessDBType)
		{
			// Only the Oracle fields are set here, and they are used by CopyOracleDB2AccessDB
			// alone.
			mOracleDB              = OracleDB;
			mOracleUser            = OracleUser;
			mOraclePassword        = OraclePassword;

			mPrepend = prepend;
			mPrepend_ = prepend + "_";

			mProjectPath           = ProjectPath;				
			mAccessDB              = AccessDB;
			mAccessDBType          = accessDBType;

			OleDbOracleConnection = GetOleDbOracleConnection(mOracleDB, mOracleUser, mOraclePassword);
			SetSchemaTableWithPrepend(OleDbOracleConnection, mPrepend);
		}

		/// <summary>
		/// Initialize Connections
		/// </summary>
		private void InitOracle2Access()
		{
            // This is a second Oracle connection, through OracleClient. It is used for reading row
            // data, while the OLE DB one from the constructor is used for the schema.
            OracleClientDBConnection = GetOracleClientDBConnection(mOracleDB, mOracleUser, mOraclePassword);
            CreateMSAccessDB(mProjectPath, mAccessDB, mAccessDBType);
			OleDbAccessConnection = GetOleDbAccessConnection( mProjectPath + @"\" + mAccessDB, mAccessDBType );
			SetTProject4Access( DBConnectionType.OracleOleDB, mProjectPath, mAccessDB );
		}

		/// <summary>
		/// Copy Database from Oracle to MS Access
		/// </summary>
		public void CopyOracleDB2AccessDB()
		{
			try
			{
				InitOracle2Access();			
				mTableList = ParseOracleDB(OleDbOracleConnection, Table);
				DoCreateTables4Access  (DBConnectionType.OracleOleDB, DBConnectionType.AccessOleDB); 
				// Tables are created with the OracleOleDB type, which selects the Oracle column
				// mapping, but rows are read through OracleClient.
				DoInsertDataIntoTablesAccess(DBConnectionType.OracleClient);
			}
			finally
			{
				CloseAll();
			}
			OnFinisheNotify(this, "Copy Oracle to Access Finished");
		}
		#endregion

		#region Access utilities

		private void SetTProject4Access(DBConnectionType from, string ProjectPath, string AccessDB)
		{
			// The result is null when the source has no T_PROJECT table or no row matching the
			// prepend. In that case nothing below is set.
			mTProject = GetTProjectAccess(from, DBConnectionType.AccessOleDB, "T_PROJECT");
			if (mTProject != null)
			{
				mTProject.LastOpenedInPath = ProjectPath;
				// A name with no "." makes IndexOf return -1, and Substring then throws
				// ArgumentOutOfRangeException.
				mTProject.Name  = AccessDB.Substring(0, AccessDB.IndexOf("."));
				mTProject.Prepend   = Prepend;
				mTProject.Prepend_  = Prepend + "_";				
			}
		}

		/// <summary>
		/// Get the first Project Row data
		/// </summary>
		/// <param name="SourceType">Source DB</param>
		/// <param name="TargetType">Access DB</param>
		/// <param name="table">T_PROJECT</param>
		private TProjectObj GetTProjectAccess(DBConnectionType SourceType, DBConnectionType TargetType, string table)
		{	
			TProjectObj p = null;
			if (IsTableExisted(SourceType, table))
			{
				// Single quotes in the prepend are doubled, and null is treated as empty. For
				// example, O'X becomes 'O''X'.
				string sql = "Select * from " + table + " where Prepend = '" + (Prepend ?? "").Replace("'", "''") + "'";
				
				DataTable d = GetDataTableFromSQL(SourceType, sql);
				// Only the first matching row is used. Each call makes a fresh uppercase GUID in
				// braces, and the ID is fixed at 1.
				if (d.Rows.Count > 0 )
				{
					p = new TProjectObj();
					p.CreatedBy        = d.Rows[0]["CreatedBy"].ToString();
					p.DateCreated      = d.Rows[0]["DateCreated"].ToString();
					p.DateLastAccessed = d.Rows[0]["DateLastAccessed"].ToString();
					p.DateLastModified = d.Rows[0]["DateLastModified"].ToString();
					p.Locked           = d.Rows[0]["Locked"].ToString();
					p.ProjectGUID      = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";
					p.ID               = 1;
				}
			}
			return p;
		}

		/// <summary>
		/// Create the tables and indexes from the SchemaList
		/// </summary>
		private void DoCreateTables4Access(DBConnectionType From, DBConnectionType To)
		{
			// This local list shadows the field. It holds SQL text: for each table, one CREATE
			// TABLE followed by one CREATE INDEX per index.
			ArrayList  mTableList = GetCreateTablesSchemaList4Access(From);
			IEnumerator TableEnum = mTableList.GetEnumerator();
			
			this.pArgs.Title = "Creating Tables::";
			int TotalTable_ = TotalTable;
			int Aumented = mTableList.Count;
			// The factor spreads the TotalTable progress steps over all statements by integer
			// division. With 10 tables and 25 statements the factor is 2, so steps fall at j = 0,
			// 2, …, 18. If the factor is 0, because TotalTable is larger than the statement count,
			// j % factor throws DivideByZeroException; a TotalTable of 0 makes the division itself
			// throw.
			int factor = Aumented / TotalTable_;
			int i=0;	
			int j = 0;					

			while( TableEnum.MoveNext() )
			{
				if ( (j % factor == 0) && (j/factor < TotalTable_ ) )
				{
					// Utils.factor thins the reports further: only every Utils.factor-th counted
					// step raises a notification.
					if (i % Utils.factor == 0)
					{
						this.pArgs.TableName = (string) TableEnum.Current;
						// The creation phase reports counts from TotalTable up to 2 * TotalTable - 1.
						// The insert phase continues from 2 * TotalTable, so the caller sees one
						// rising count across both phases.
						this.pArgs.Count     = i + TotalTable_;
						OnProgessNotify(this, pArgs);
					}
					i++;
				}
				// Every statement is executed, whether or not it was reported.
				ExecuteNonQuery(To, (string) TableEnum.Current, false);
				j++;
			}		
		}

		/// <summary>
		/// Insert Data Rows From the source DB to AccessDB
		/// </summary>
		private void DoInsertDataIntoTablesAccess(DBConnectionType From)
		{
			IEnumerator TableEnum = TableList.GetEnumerator();
			// The count starts where table creation ends, so reports continue the same scale.
			int k = 2 * TotalTable;

			this.pArgs.Title = "COPY DATA INTO:";				
			while(  TableEnum.MoveNext() )
			{
				Table t = (Table) TableEnum.Current;

				if (k % Utils.factor == 0)
				{
					this.pArgs.TableName = t.Name;
					this.pArgs.Count     = k;		
					OnProgessNotify(this, pArgs);
				}

				// T_PROJECT rows are not copied. Instead the table is updated from the TProject
				// built during initialisation. Other tables with no rows are skipped.
				if (t.Name.Trim().ToUpper() != "T_PROJECT")
				{
					DataTable dataRows = GetDataTable(From, t.Name);
					if (dataRows.Rows.Count > 0 )
					{
						InsertDataRowIntoTable(From, DBConnectionType.AccessOleDB, t, dataRows, Prepend_);
					}
				}
				else
				{
					UpdateTProjectTable(t, DBConnectionType.AccessOleDB, TProject);
				}
				k++;
			}
		}	


		/// <summary>
		/// Get an Array with SQL Sentences to create DB
		/// </summary>
		/// <param name="From">Source DB type</param>
		/// <returns>ArrayList of SQL Sentences</returns>
		private ArrayList GetCreateTablesSchemaList4Access(DBConnectionType From)
		{
			// Each table's indexes are added right after its CREATE TABLE, so every index runs
			// after its table exists.
			ArrayList mRet = new ArrayList();

			IEnumerator TableEnum = TableList.GetEnumerator();
			while( TableEnum.MoveNext() )
			{
				Table t = (Table) TableEnum.Current;

				mRet.Add( WriteCreateTables4Access(From, t, Prepend_) );

				foreach (Index index in t.Indexes)
				{
					mRet.Add( WriteIndexAccess(index, t.Name, Prepend_)); 
				}
			}
			return mRet;
		}
		
		/// <summary>
		/// Create sentence T-SQL to create tables for MS Access
		/// </summary>
		private string WriteCreateTables4Access(DBConnectionType dbType, Table t, string prepend)
		{
			string ret = "";
			string newTableName = t.Name;
			// The prefix is cut by length without checking that the name starts with it, so
			// "ABC_Orders" with "ABC_" gives "Orders". A name shorter than the prepend makes
			// Substring throw.
			if (t.Name.Trim().ToUpper() != "T_PROJECT")
			{
				newTableName = t.Name.Substring(prepend.Length, t.Name.Length - prepend.Length);
			}

			ret += string.Format("CREATE TABLE {0} (", newTableName);			
			 
			// Keying by Position writes the columns in their source order. Two columns with the
			// same position make Add throw ArgumentException.
			SortedList mColumnsSorted   = new SortedList();			
			foreach (DictionaryEntry d in t.Columns)
			{
				Column cTemp = (Column) d.Value;
				mColumnsSorted.Add(cTemp.Position, cTemp);
			}

			// For any dbType other than the two shown, no column text is written.
			foreach (DictionaryEntry d in mColumnsSorted)
			{
				if (dbType == DBConnectionType.MSSqlDB) 
				{	
					ret += WriteColumnSQL2Access( (Column) d.Value ) + ",";
				}
				else if (dbType == DBConnectionType.OracleOleDB) 
				{	
					ret += WriteColumnOracle2Access( (Column) d.Value ) + ",";
				}
			}

			// Each key fragment ends with a comma, just as each column does.
			foreach (PrimaryKey pk in t.PrimaryKeys)
			{
				ret += WritePrymaryKeyAccess( pk, prepend );
			}			
			 
			// This drops the last trailing comma. For example, "CREATE TABLE Orders (Id INTEGER,"
			// becomes "...Id INTEGER", and then ");" closes it. With no columns and no keys, it
			// removes the "(" instead.
			ret = ret.Remove( ret.Length - 1, 1 );
			ret += string.Format(");");

			return ret;
		}

		/// <summary>
		/// Write a Column
		/// </summary>
		/// <param name="c">Column</param>
		private string  WriteColumnSQL2Access(Column c)
		{				
			string ret = "";			
			ret += c.Name;

			// A code not listed here adds no type text, so the column is written with its name
			// only.
			switch (c.ColumnType)
			{
				case  1: ret += " INTEGER";                     break;

				case  3: ret += " DOUBLE";                      break;
				case  2: ret += " FLOAT";                       break;

				case 16: ret += String.Format(" CHAR({0})", c.Length ); break;				
				case 15: // VARCHAR
				case 17: ret += String.Format(" VARCHAR({0})", c.Length );  break;										

				case 23: 
				case 24: ret += " DATETIME";                    break;

				case  4: 
				case  5: ret += " CURRENCY";                       break;

				case 11: 
				case 12: 
				case 13: 
				case 14: ret += " OLEOBJECT";                   break;

				case  6: ret += " YESNO";                       break;

				case 10: ret += " GUID";                        break;

				case  9: ret += " COUNTER";                     break;

				case  0: ret += " SHORT";                       break;

				case  8: ret += " BYTE";                        break;

				case 18: ret += String.Format(" CHAR({0})", c.Length); break;

				case 19:// NVARCHAR
				case 20: ret += String.Format(" VARCHAR({0})", c.Length); break;

				case 21: 
				case 22: ret += " NUMERIC";                    break;
			}

			if (c.Unique)
			{
				ret += " UNIQUE";
			}

			// The default value is appended as raw SQL text, without quoting.
			if ( c.DefaultValue != "")
			{
				ret += " DEFAULT " +  c.DefaultValue;
			}
			
			return ret;	
		}

		/// <summary>
		/// Write a Column
		/// </summary>
		/// <param name="c">Column</param>
		private string  WriteColumnOracle2Access(Column c)
		{				
			string ret = "";			
			ret += c.Name;
			switch (c.ColumnType)
			{
				case  6: ret += " INTEGER";                  break;					
				case  0: ret += " FLOAT";                    break;					
				case  1: // BINARY BLOB
				case  2: ret += " OLEOBJECT";                break;						
				case  3: ret += String.Format(" CHAR({0})", c.Length); break;     
				case  5:
				case  15: ret += String.Format(" VARCHAR({0})", c.Length); break;      
				case  8: ret += " DATETIME";                   break;					
				// Codes 4 and 7 add no type text, just like unlisted codes.
				case  4: break;
				case  7: break;
			}

			if (c.Unique)
			{
				ret += " UNIQUE";
			}

			// Only the Oracle mapping emits NOT NULL; the SQL Server mapping writes no
			// nullability.
			if ( !c.Nullable )
			{
				ret += " NOT NULL";
			}

			if ( c.DefaultValue != "")
			{
				ret += " DEFAULT " +  c.DefaultValue;
			}
			
			return ret;	
		}

		/// <summary>
		/// Write Primary Key:
		/// </summary>
		/// <param name="PKey">PrimaryKey object</param>
		private string WritePrymaryKeyAccess(PrimaryKey PKey, string prepend)
		{					
			// Unlike table and index names, the key name is cut for every table, T_PROJECT
			// included. For example, "ABC_PK_Orders" gives "PK_Orders". The trailing comma lets
			// the key sit in the column list before the final comma is removed.
			string name = PKey.Name.Substring(prepend.Length, PKey.Name.Length - prepend.Length);
			return string.Format(" CONSTRAINT {0} PRIMARY KEY ({1}),", name, PKey.Key);
		}

		/// <summary>
		/// Write Index
		/// </summary>
		/// <param name="tableName">tableName</param>
		/// <param name="index">Index</param>
		private string WriteIndexAccess(Index index, string tableName, string prepend)
		{
			// A non-unique index yields "CREATE  INDEX" with two spaces, which the SQL still
			// accepts.
			string Unique = (index.Unique) ? "UNIQUE" : "";
			// The index name and table name both lose the prepend, matching the stripped names
			// used in CREATE TABLE; T_PROJECT and its indexes keep their names.
			string name = index.Name, table = tableName;
			// Index and table names are cut the same way as in WriteCreateTables4Access, so the
			// index targets the renamed table.
			if (tableName.Trim().ToUpper() != "T_PROJECT")
			{
				name = index.Name.Substring(prepend.Length, index.Name.Length - prepend.Length);
				table = tableName.Substring(prepend.Length, tableName.Length - prepend.Length);
			}
			return string.Format(" CREATE {0} INDEX {1} ON {2} ({3});",
				Unique, name, table, index.Key);
		}

		protected override void OnProgessNotify(object sender, ProgressArgs p)
		{
			// Each override sends this object as the sender, whatever sender the caller passed.
			base.OnProgessNotify(this, p);
		}

		protected override void OnFinisheNotify(object sender, string s)
		{
			base.OnFinisheNotify(this, s);
		}

		protected override void OnErrorMsgNotify(object sender, ErrorMsgArgs e)
		{
			base.OnErrorMsgNotify(this, e);
		}
		#endregion
	}
	#endregion
}
