/*
 * Reads a connection string and, optionally, a file of SQL statements and a version from the
 * command line, applies the statements through DataBaseInfo, then prints the version that
 * DataBaseInfo reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Example
{
    public class Program
    {
        //用法: <连接字符串> [<SQL文件> [<版本>]], SQL文件每行一条语句
        public static void Main(string[] args)
        {
            string message = "";
            // With no arguments, this indexing throws IndexOutOfRangeException.
            string connectionString = args[0];
            DataBaseInfo.DataBaseInfo dbInfo = new DataBaseInfo.DataBaseInfo();

            if (args.Length > 1)
            {
                List<string> sSQLList = new List<string>();
                foreach (string sLine in File.ReadAllLines(args[1]))
                {
                    // Blank and whitespace-only lines are dropped, and kept lines are passed on
                    // untrimmed.
                    if (sLine.Trim() != "")
                    {
                        sSQLList.Add(sLine);
                    }
                }

                if (args.Length > 2)
                {
                    dbInfo.UpdateDataBase(sSQLList, args[2], connectionString, out message);
                }
                else
                {
                    dbInfo.UpdateCommon(sSQLList, connectionString, out message);
                }
                Console.WriteLine("update: " + message);
            }

            // This runs whether or not an update was made, and it overwrites message.
            string sVersion = dbInfo.GetCurrentDBVersion(connectionString, out message);
            Console.WriteLine("version: " + sVersion);
            Console.WriteLine("message: " + message);
        }
    }
}
