// Stand-in for System.Data.OleDb, which works on Windows only. Each class hands its work to the
// matching System.Data.Odbc class, so connection strings are ODBC ones here,
// e.g. "Driver=SQLite3;Database=app.db". Only the members that DataBaseInfo.cs calls are here.
using System.Data.Odbc;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal OdbcConnection odbcConn = new OdbcConnection();

        public string ConnectionString
        {
            set { odbcConn.ConnectionString = value; }
        }

        public void Open()
        {
            odbcConn.Open();
        }

        public void Close()
        {
            odbcConn.Close();
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(odbcConn.BeginTransaction());
        }
    }

    public class OleDbTransaction
    {
        internal OdbcTransaction odbcTrans;

        internal OleDbTransaction(OdbcTransaction odbcTrans)
        {
            this.odbcTrans = odbcTrans;
        }

        public void Commit()
        {
            odbcTrans.Commit();
        }

        public void Rollback()
        {
            odbcTrans.Rollback();
        }
    }

    public class OleDbCommand
    {
        private OdbcCommand odbcCom = new OdbcCommand();

        public OleDbConnection Connection
        {
            // A null connection throws NullReferenceException in this stub, while the real
            // OleDbCommand accepts null.
            set { odbcCom.Connection = value.odbcConn; }
        }

        public OleDbTransaction Transaction
        {
            set { odbcCom.Transaction = value.odbcTrans; }
        }

        public CommandType CommandType
        {
            set { odbcCom.CommandType = value; }
        }

        public string CommandText
        {
            set { odbcCom.CommandText = value; }
        }

        /// <summary>
        /// This stub gives an OdbcParameterCollection, where the real OleDbCommand gives an
        /// OleDbParameterCollection.
        /// </summary>
        public OdbcParameterCollection Parameters
        {
            get { return odbcCom.Parameters; }
        }

        public object ExecuteScalar()
        {
            return odbcCom.ExecuteScalar();
        }

        public int ExecuteNonQuery()
        {
            return odbcCom.ExecuteNonQuery();
        }
    }
}
