/*
 * Copies project data into and out of a single Access database file, found at Path plus Project
 * plus "70.mdb". InitTarget first replaces that file through ADOX and then opens a Jet OLE DB
 * connection to it. ParseDB, the command builders and the session-path update all reuse that
 * connection through DBConnection. ParseDB reads the OLE DB schema rowsets and turns every table
 * or view into a Table with typed columns, primary keys and indexes, reporting progress to a
 * BackgroundWorker. Clean and DeleteSourceProject both close the connection and delete the file.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.OleDb;
using System.IO;
using System.ComponentModel;
using System.Runtime.InteropServices;
using CyraVan.Utils;

namespace CyraVan.DBCopy
{
	public class AccessProject : DBProject
	{
		public override void InitTarget ()
		{
			// Order matters: CreateTarget replaces the file on disk, and only then does
			// GetDBConnection open the new, empty file.
			CreateTarget ();
			GetDBConnection ();
		}

		protected override void GetDBConnection ()
		{
			// A connection is built only on the first call; later calls keep the existing one and
			// only reset dbType and call OpenDBConnection.
			if (DBConnection == null) {
				// With TKSDataBase set, Path is a folder, so Path C:\p and Project X give
				// C:\p\X70.mdb; with it cleared, Path itself is used as the file path.
				string projfile = TKSDataBase ? Path + @"\" + Project + "70.mdb" : Path;
				string s = "Provider=Microsoft.Jet.OLEDB.4.0;data source=" + projfile + ";Jet OLEDB:Engine Type=0";
				DBConnection_ = new OleDbConnection(s);
			}

			dbType = DBType.ACCESS;
			OpenDBConnection ();
		}

		protected override OleDbConnection GetOleConnection ()
		{
			return (OleDbConnection)DBConnection;
		}

		public override bool Exists ()
		{
			// Unlike GetDBConnection, this treats Path as a folder whatever TKSDataBase holds.
			string projfile = Path + @"\" + Project + "70.mdb";
			FileInfo finfo = new FileInfo(projfile);
			return finfo.Exists;
		}

		protected override void CreateTarget ()
		{
			// The ADOX catalog is a COM object; the finally block releases both it and the
			// connection it opened, so no COM reference outlives this method.
			ADOX.Catalog cat = new ADOX.CatalogClass ();
			try {
				string fullpath = Path + @"\" + Project + "70.mdb";
				FileInfo finfo = new FileInfo(fullpath);
				// Any existing file is removed first, so Create always starts from an empty
				// database.
				if (finfo.Exists) { finfo.Delete(); }
				string s = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fullpath + ";Jet OLEDB:Engine Type=0";
				cat.Create (s);
			} catch (Exception ex) {
				throw ex;
			} finally {
				// release
				Marshal.FinalReleaseComObject (cat.ActiveConnection);
				Marshal.FinalReleaseComObject (cat);
			}
		}

		public override void UpdateProjectIDInTargetTableList ()
		{
		}

		public override void Clean ()
		{
			CleanAccessDBFile ();
		}

		private void CleanAccessDBFile ()
		{
			// Close runs first so the connection no longer uses the file when it is deleted; a
			// failed delete is ignored and the file stays.
			Close ();
			// clean up the access file
			string projfile = Path + @"\" + Project + "70.mdb";
			if (File.Exists (projfile)) {
				try {
					File.Delete (projfile);
				} catch (Exception) {
				}
			}
		}

		public override void DeleteSourceProject (BackgroundWorker worker, DoWorkEventArgs e)
		{
			// Deleting an Access source means deleting its file; the worker and event args are not
			// used.
			CleanAccessDBFile ();
		}

		public override ArrayList ParseDB (bool isTable, BackgroundWorker worker, DoWorkEventArgs e)
		{
			// Reads through the already opened connection, so GetDBConnection must have run before
			// this.
			OleDbConnection cnn = GetOleConnection ();
			DataTable schema = null;
			if (isTable) {
				// Tables and views come from separate schema queries but go through the same
				// column and index parsing below.
				schema = GetSchemaTable(cnn);
			} else {
				schema = GetSchemaView(cnn);
			}
            
			ArrayList tables = new ArrayList ();
			// Counts parsed tables and is passed as the progress value, so it rises 0, 1, 2 and so
			// on rather than as a percentage.
			int processValue = 0;

			foreach (DataRow row in schema.Rows) {
				string tblName = row["TABLE_NAME"].ToString ();
				Table tbl = new Table (tblName);

				DataTable cols = GetTableColumns(tblName, cnn);
				foreach (DataRow col in cols.Rows) {
					Column c = new Column ();
					c.Name = col["COLUMN_NAME"].ToString ();
					// Maps OLE DB DATA_TYPE codes to Access.Data_Type values; the last group of
					// cases and any code not listed leave ColumnType untouched by this switch.
					switch ((int)col["DATA_TYPE"]) {
						case Utils.DflOleTypes.DflOleLONG:
						case Utils.DflOleTypes.DflOleINTEGER:
							c.ColumnType = (int)Access.Data_Type.dbLong; break;
						case Utils.DflOleTypes.DflOleSINGLE:
						case Utils.DflOleTypes.DflOleDOUBLE:
							c.ColumnType = (int)Access.Data_Type.dbNumeric; break;
						case Utils.DflOleTypes.DflOleCURRENCY:
							c.ColumnType = (int)Access.Data_Type.dbCurrency; break;
						case Utils.DflOleTypes.DflOleDATE:
							c.ColumnType = (int)Access.Data_Type.dbDate; break;
						case Utils.DflOleTypes.DflOleBOOLEAN:
							c.ColumnType = (int)Access.Data_Type.dbBoolean; break;
						case Utils.DflOleTypes.dfloleLongBinary:
							c.ColumnType = (int)Access.Data_Type.dbLongBinary;
							// Long binary columns are also registered on the table through
							// AddBLOBColumns.
							tbl.AddBLOBColumns (c.Name); break;
						case Utils.DflOleTypes.dfloleVarChar:
							// A COLUMN_FLAGS value of 122 selects the fixed-length char type; any
							// other value selects variable-length text.
							if (int.Parse (col["COLUMN_FLAGS"].ToString ()) == 122) {
								c.ColumnType = (int)Access.Data_Type.dbChar;
							} else {
								c.ColumnType = (int)Access.Data_Type.dbText;
							}
							break;
						case Utils.DflOleTypes.DflOleTINYINT:
						case Utils.DflOleTypes.DflOleSMALLINT:
						case Utils.DflOleTypes.DflOleVARIANT:
						case Utils.DflOleTypes.dfloleLongVarChar:
							break;
					}
					// Length is set only when the schema supplies a maximum length, so numeric and
					// date columns keep the Column default.
					if (!col.IsNull ("CHARACTER_MAXIMUM_LENGTH")) {
						c.Length = int.Parse (col["CHARACTER_MAXIMUM_LENGTH"].ToString ());
					}
					// Schema booleans are compared through their string form "True"; any other
					// value leaves Nullable and DefaultValue untouched.
					if (col["IS_NULLABLE"].ToString () == "True") {
						c.Nullable = true;
					}
					if (col["COLUMN_HASDEFAULT"].ToString () == "True") {
						c.DefaultValue = col["COLUMN_DEFAULT"].ToString ();
					}
					// The ordinal is kept so that columns can later be ordered by it.
					c.Position = int.Parse (col["ORDINAL_POSITION"].ToString ());
					tbl.AddColumn (c);
				}

				DataTable idxs = GetTableIndexes(tblName, cnn);
				// The index rowset has one row per indexed column, so each row becomes its own key
				// or index entry carrying a single column.
				foreach (DataRow idx in idxs.Rows) {
					Index newIndex = new Index();
					// Both objects are created for every row, but only one is filled and added,
					// depending on PRIMARY_KEY.
					PrimaryKey newKey = new PrimaryKey();
					if (idx["PRIMARY_KEY"].ToString () == "True") {
						newKey.Name = idx["INDEX_NAME"].ToString ();
						newKey.Key = idx["COLUMN_NAME"].ToString ();
						tbl.AddPrimaryKey (newKey);
					} else {
						newIndex.Name = idx["INDEX_NAME"].ToString ();
						newIndex.Key = idx["COLUMN_NAME"].ToString ();
						newIndex.Unique = idx["UNIQUE"].ToString () == "True";
						tbl.AddIndex (newIndex);
					}
				}

				// Progress is reported once a table is fully parsed, and cancellation is checked
				// only between tables.
				worker.ReportProgress (processValue, "Parse table " + tblName);

				if (worker.CancellationPending) {
					e.Cancel = true;
					// Cancel is set on the event args before the exception aborts parsing, so the
					// worker is marked cancelled as well as failed.
					throw new Exception("Copy Cancelled.");
				}

				tables.Add (tbl as object);
				processValue++;
			}
			return tables;
		}

		protected override string GetTProjectSql ()
		{
			return "SELECT * FROM T_PROJECT";
		}

		protected override string GetNewPrepend ()
		{
			// Access tables get no name prefix.
			return string.Empty;
		}

		protected override string WriteColumn (DBProject source, Column c)
		{
			// The column DDL dialect is chosen by the source type; only SQL Server and Oracle
			// sources are handled, and each fragment ends with a comma.
			if (source is MsSqlProject)
				return SMTDB.WriteColumnSQL2Access (c) + ",";
			else if (source is OracleProject)
				return SMTDB.WriteColumnOracle2Access (c) + ",";
			else
				throw new Exception ("Unknown database.");
		}

		public override string GetViewsDependentTable (string table)
		{
			// Returns the same fixed name whatever table is passed.
			return "T_EntityTable";
		}

		public override string GetViewsDependentTableSchema (string table)
		{
			return "T_EntityTable";
		}

		protected override bool TProjectExists (string myTableName)
		{
			return false;
		}

		protected override IDataAdapter CreateDataAdapter (IDbCommand cmd)
		{
			OleDbDataAdapter adpter = new OleDbDataAdapter ((OleDbCommand)cmd);
			return adpter;
		}

		protected override IDbCommand CreateInsertCommand (string tableName)
		{
			// This SELECT serves only as the template from which OleDbCommandBuilder derives an
			// INSERT command with one parameter per column.
			string query = "SELECT * FROM " + tableName;
			OleDbCommand cmd = new OleDbCommand (query, (OleDbConnection)DBConnection);
			cmd.CommandType = CommandType.Text;
			OleDbDataAdapter adp = new OleDbDataAdapter (cmd);
			OleDbCommandBuilder builder = new OleDbCommandBuilder (adp);
			OleDbCommand insertCommand = builder.GetInsertCommand ();
			// A timeout of 0 means no limit, so long inserts are not cut off.
			insertCommand.CommandTimeout = 0;
			return insertCommand;
		}

		protected override IDbCommand CreateUpdateCommand (DataTable dataTable)
		{
			string query = TksOkdDBHelper.GetUpdateCommandString (dataTable, "@p");
			OleDbCommand command = new OleDbCommand (query, (OleDbConnection)DBConnection);
			command.CommandType = CommandType.Text;
			foreach (DataColumn dc in dataTable.Columns) {
				// OLE DB binds parameters by position, not by name, so their order, which is the
				// DataTable column order, must match the placeholder order in the query string.
				command.Parameters.Add (new OleDbParameter ("@" + dc.ColumnName, Utils.GetOleDbType (dc.DataType)));
			}
			command.CommandTimeout = 0;
			return command;
		}

		public override void UpdateSessionFileInTarget (DBProject source)
		{
			// update session path
			string tName = TKSTablesWithProjectID.sessionTable;
			// Skipped when the session table name is null or that table is missing in this target.
			if (tName != null && IsTableExisted(tName)) {
				DataTable dt = GetData("SELECT SessionPath,ID FROM " + tName);
				foreach (DataRow dr in dt.Rows) {
					string sessionPath = dr["SessionPath"].ToString ();
					// The unboxing cast requires ID to be a 32-bit integer column.
					int id = (int)dr["ID"];
					string modifiedSessionPath = GetModifiedSessionPath (sessionPath, source);
					// Single quotes are doubled to fit the SQL literal, so a'b becomes a''b; a
					// null result is written as an empty path.
					string escapedSessionPath = (modifiedSessionPath ?? "").Replace ("'", "''");
					string query = "UPDATE " + tName + " SET SessionPath='" + escapedSessionPath + "' WHERE ID=" + id;
					try {
						ExecuteNonQuerySQL (query);
					} catch (Exception e) {
						throw e;
					}
				}
			}
		}


		public override double GetDatabaseSize ()
		{
			// Size is not measured for Access; callers always get 0.
			return 0.0;
		}


	}

}
