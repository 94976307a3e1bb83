/*
 * Reads a whole SQLite table into a DataSet. It opens a connection to the file dbPath\dbName for
 * one select query and closes it afterwards. The filled table is named after tableName.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;

namespace JalvoDex.Utiles
{
    /// <summary>
    /// 数据库操作工具
    /// </summary>
    public class SqlUtile
    {
        /// <summary>
        /// 连接数据库并查询数据
        /// </summary>
        /// <param name="dbPath">数据库地址</param>
        /// <param name="dbName">数据库名称</param>
        /// <param name="tableName">表名</param>
        /// <returns></returns>
        public static DataSet getDataSet(string dbPath,string dbName,string tableName ){
            DataSet ds = new DataSet();
            try
            {
                string connStr = "data source = " + dbPath + "\\" + dbName;
                SQLiteConnection conn = new SQLiteConnection(connStr);
                conn.Open();
                SQLiteCommand cmd = conn.CreateCommand();
                // Any double quote in the table name is doubled and the name is wrapped in quotes,
                // so names with spaces or quotes still form a single identifier.
                string sql = "select * from \"" + tableName.Replace("\"", "\"\"") + "\"";
                cmd.CommandText = sql;//添加sql语句到数据库操作语句
                SQLiteDataAdapter adapter = new SQLiteDataAdapter();
                adapter.SelectCommand = cmd;
                DataTable dt = new DataTable();
                adapter.Fill(dt);
                adapter.Fill(ds, tableName);
                conn.Close();
            }catch {
                // Any failure, such as a missing file or table, is replaced by this generic
                // Exception, so the caller does not see the original cause.
                throw new Exception("数据连接异常");
            }
            return ds;
        }

    }
}
