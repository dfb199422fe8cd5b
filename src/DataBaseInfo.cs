/*
 * Reads and updates a database version over OLE DB, with all three methods sharing one connection
 * object whose connection string is reassigned and opened on each call. GetCurrentDBVersion reads
 * the VER value from S_DB_VERSION. UpdateDataBase runs a list of SQL statements and then writes a
 * new VER, all inside one transaction. UpdateCommon runs a list of statements in a transaction
 * without touching the version. Failures caught in these methods come back as text in the out
 * message rather than as exceptions, and an empty message means success.
 */
using System;
using System.Collections.Generic;

using System.Data.OleDb;
using System.Data;


namespace DataBaseInfo
{
    public class DataBaseInfo
    {
        /// <summary>
        /// The connection string can only be changed while the connection is closed, so calls on
        /// one instance must run one at a time.
        /// </summary>
        private OleDbConnection oleConn = new OleDbConnection();

        //构造函数
        public DataBaseInfo()
        {
        }

        /// <summary>
        /// 获取当前版本数据库信息
        /// </summary>
        /// <param name="connectionString">数据库连接字符串</param>
        /// <returns>当前数据库版本</returns>
        public string GetCurrentDBVersion(string connectionString, out string message)
        {
            message = "";
            string sSQL = "";
            string sVersion = "";
            OleDbCommand oleCom = new OleDbCommand();

            sSQL = "SELECT VER FROM S_DB_VERSION ";

            //打开数据库连接
            oleConn.ConnectionString = connectionString;

            try
            {
                oleConn.Open();
            }
            catch (Exception ex)
            {
                message = "打开数据库链接发生错误!\n" + ex.Message;
                sVersion = "";
                // On an open failure the query is skipped and an empty version is returned
                // alongside the message.
                return sVersion;
            }

            //获取当前数据库版本信息
            try
            {
                oleCom.Connection = oleConn;
                oleCom.CommandType = CommandType.Text;
                oleCom.CommandText = sSQL;
                // ExecuteScalar gives the first column of the first row; on an empty table it
                // gives null, ToString throws, and the catch below reports a query error with an
                // empty version.
                sVersion = oleCom.ExecuteScalar().ToString();
                //关闭数据库链接
                oleConn.Close();
            }
            catch (Exception ex)
            {
                message = "查询数据库版本时出现错误!\n" + ex.Message;
                sVersion = "";
                // Closed here too, because a failed query skips the Close inside the try.
                oleConn.Close();
            }
            return sVersion;
        }


        /// <summary>
        /// 更新远程数据库
        /// </summary>
        /// <param name="sSQLList">SQL语句列表</param>
        /// <param name="sDBVersion">同步后远程数据库版本</param>
        public void UpdateDataBase(List<string> sSQLList, string sDBVersion, string connectionString ,out string message)
        {
            message = "";
            string sSQL = "";
            OleDbCommand oleCom = new OleDbCommand();
            //声明数据库连接
            oleConn.ConnectionString = connectionString;
            //打开数据库连接
            try
            {
                oleConn.Open();
            }
            catch (Exception ex)
            {
                message = "打开数据库链接发生错误!\n" + ex.Message;
                return;
            }

            //声明事务
            OleDbTransaction oleTrans = oleConn.BeginTransaction();
            // Statements run in list order in one transaction; if the second of three fails, the
            // first is undone and VER keeps its old value.
            try
            {
                oleCom.Connection = oleConn;
                oleCom.CommandType = CommandType.Text;
                oleCom.Transaction = oleTrans;
                //循环执行SQL语句列表
                for (int i = 0; i < sSQLList.Count; i++)
                {
                        // An empty list skips the loop, so only the version row is written.
                        sSQL = sSQLList[i].ToString();
                        oleCom.CommandText = sSQL;
                        oleCom.ExecuteNonQuery();
                }
                //更新数据库的版本
                sSQL = "UPDATE S_DB_VERSION SET VER=? ";
                oleCom.CommandText = sSQL;
                // OLE DB binds ? placeholders by position, not by name, so exactly one parameter
                // is left to fill it.
                oleCom.Parameters.Clear();
                // A null version is stored as SQL NULL; with no WHERE clause, every row in
                // S_DB_VERSION is set.
                oleCom.Parameters.AddWithValue("VER", (object)sDBVersion ?? DBNull.Value);
                oleCom.ExecuteNonQuery();
                oleTrans.Commit();
            }
            catch (Exception ex)
            {
                message = "更新数据库时发生错误!\n\r" + ex.Message;
                oleTrans.Rollback();
            }
            finally
            {
                // Runs after either commit or rollback, so the shared connection is closed for the
                // next call.
                oleConn.Close();
            }
        }

        /// <summary>
        /// 更新公共数据库
        /// </summary>
        /// <param name="sSQLList">SQL语句列表</param>
        /// <param name="connectionString">客户端执行的连接字符串</param>
        public void UpdateCommon(List<string> sSQLList, string connectionString,out string message)
        {
            message = "";
            string sSQL = "";
            OleDbCommand oleCom = new OleDbCommand();
            //声明数据库连接
            oleConn.ConnectionString = connectionString;
            //打开数据库连接
            try
            {
                oleConn.Open();
            }
            catch (Exception ex)
            {
                message = "打开数据库链接发生错误!\n" + ex.Message;
                return;
            }

            //声明事务
            OleDbTransaction oleTrans = oleConn.BeginTransaction();
            try
            {
                oleCom.Connection = oleConn;
                oleCom.CommandType = CommandType.Text;
                oleCom.Transaction = oleTrans;
                //循环执行SQL语句列表
                for (int i = 0; i < sSQLList.Count; i++)
                {
                        sSQL = sSQLList[i].ToString();
                        oleCom.CommandText = sSQL;
                        oleCom.ExecuteNonQuery();
                }
                // With an empty list this commits an empty transaction and leaves the message
                // empty.
                oleTrans.Commit();
            }
            catch (Exception ex)
            {
                message = "更新数据库时发生错误!\n\r" + ex.Message;
                oleTrans.Rollback();
            }
            finally
            {
                oleConn.Close();
            }
        }



    }



}
