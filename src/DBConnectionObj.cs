/*
 * Holds up to three connection handles for one database side: an OleDb connection, a SqlClient
 * connection and an OracleClient connection. Each property reads and writes its field directly.
 * Nothing here opens, checks or closes a connection, so the caller decides which handles get
 * filled.
 */
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;

namespace CyraVan.DBCopy
{
    public class DBConnectionObj
    {
        private OleDbConnection mOleDbConnection;
        private SqlConnection mSqlMSSqlConnection;
        private OracleConnection mOracleClientDBConnection;

        public DBConnectionObj()
        {
        }

        public OleDbConnection OleDbConnection
        {
            get { return mOleDbConnection; }
            set { mOleDbConnection = value; }
        }

        public SqlConnection SqlMSSqlConnection
        {
            get { return mSqlMSSqlConnection; }
            set { mSqlMSSqlConnection = value; }
        }

        public OracleConnection OracleClientDBConnection
        {
            get { return mOracleClientDBConnection; }
            set { mOracleClientDBConnection = value; }
        }
    }
}
