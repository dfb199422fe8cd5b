/*
 * Tests DataBaseInfo against an SQLite file reached over ODBC, and xUnit builds a new instance for
 * each test, so each test gets its own temporary file, which Dispose deletes. Most tests first
 * create the version table from S_DB_VERSION.sql. They then check through GetCurrentDBVersion that
 * the version starts at 1.0, moves only with UpdateDataBase and survives a failed batch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace DataBaseInfo.Tests
{
    public class DataBaseInfoTests : IDisposable
    {
        /// <summary>
        /// The file is created empty, so each test starts with no tables.
        /// </summary>
        private string dbFile = Path.GetTempFileName();
        private string connectionString;
        private DataBaseInfo dbInfo = new DataBaseInfo();

        public DataBaseInfoTests()
        {
            connectionString = "Driver=SQLite3;Database=" + dbFile;
        }

        public void Dispose()
        {
            File.Delete(dbFile);
        }

        //按调用者的方式用 src/S_DB_VERSION.sql 建表
        private void CreateTable()
        {
            string message;
            // The SQL file is looked up beside the test binaries, so it must be copied to the
            // output folder.
            string sqlFile = Path.Combine(AppContext.BaseDirectory, "S_DB_VERSION.sql");
            dbInfo.UpdateCommon(new List<string>(File.ReadAllLines(sqlFile)), connectionString, out message);
            // An empty message means success.
            Assert.Equal("", message);
        }

        private string Version()
        {
            string message;
            string sVersion = dbInfo.GetCurrentDBVersion(connectionString, out message);
            Assert.Equal("", message);
            return sVersion;
        }

        [Fact]
        public void GetCurrentDBVersion_ReturnsStoredVersion()
        {
            CreateTable();
            Assert.Equal("1.0", Version());
        }

        [Fact]
        public void UpdateDataBase_RunsStatementsAndWritesVersion()
        {
            string message;
            CreateTable();
            // UpdateDataBase both runs the statement and stores version 2.0.
            dbInfo.UpdateDataBase(new List<string> { "CREATE TABLE T (A TEXT)" }, "2.0", connectionString, out message);
            Assert.Equal("", message);
            Assert.Equal("2.0", Version());
            //表T已建, 才能删除
            dbInfo.UpdateCommon(new List<string> { "DROP TABLE T" }, connectionString, out message);
            Assert.Equal("", message);
        }

        [Fact]
        public void UpdateCommon_RunsStatementsAndKeepsVersion()
        {
            string message;
            CreateTable();
            dbInfo.UpdateCommon(new List<string> { "CREATE TABLE T (A TEXT)" }, connectionString, out message);
            Assert.Equal("", message);
            Assert.Equal("1.0", Version());
        }

        [Fact]
        public void FailingStatement_RollsBackWholeBatch()
        {
            string message;
            CreateTable();
            // The delete succeeds and the insert hits a missing table, so version 1.0 can only
            // survive if the delete is rolled back too.
            List<string> sSQLList = new List<string> { "DELETE FROM S_DB_VERSION", "INSERT INTO NOPE DEFAULT VALUES" };

            dbInfo.UpdateDataBase(sSQLList, "2.0", connectionString, out message);
            Assert.StartsWith("更新数据库时发生错误!", message);
            Assert.Equal("1.0", Version());

            dbInfo.UpdateCommon(sSQLList, connectionString, out message);
            Assert.StartsWith("更新数据库时发生错误!", message);
            Assert.Equal("1.0", Version());
        }

        [Fact]
        public void Errors_ComeBackThroughMessage()
        {
            string message;
            // No table exists yet, so the query fails and returns an empty string.
            Assert.Equal("", dbInfo.GetCurrentDBVersion(connectionString, out message));
            Assert.StartsWith("查询数据库版本时出现错误!", message);

            // An unknown driver makes opening the connection fail, and all three methods report it
            // with the same prefix, even for an empty statement list.
            string badConnection = "Driver=NoSuchDriver;Database=" + dbFile;
            Assert.Equal("", dbInfo.GetCurrentDBVersion(badConnection, out message));
            Assert.StartsWith("打开数据库链接发生错误!", message);
            dbInfo.UpdateDataBase(new List<string>(), "2.0", badConnection, out message);
            Assert.StartsWith("打开数据库链接发生错误!", message);
            dbInfo.UpdateCommon(new List<string>(), badConnection, out message);
            Assert.StartsWith("打开数据库链接发生错误!", message);
        }
    }
}
