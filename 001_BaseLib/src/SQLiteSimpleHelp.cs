/*
 * Runs small SQLite jobs on the login database files. Each static method takes a full file path
 * and opens a fresh connection for that one call. Writing goes through insertDataIntoDB, which
 * rebuilds the auto-login file around a single name/password row, and operationDb, which adds,
 * removes or replaces rows of user_info. Reading is handed to SqlController, which also borrows
 * disconnectDb to close its own connections. The instance members are a separate console sample
 * that builds and prints a highscores table in MyDatabase.sqlite, sharing only the m_dbConnection
 * field among themselves.
 */
using System;
using System.Data.SQLite;
using System.IO;
using log4net;
using System.Linq;
using System.Windows.Forms;
namespace BaseLib{
    public class SQLiteSimpleHelp
    {
        /// <summary>
        /// These paths begin with a backslash, so they form a usable path only when appended to a
        /// directory string.
        /// </summary>
        public const string AUTO_LOGIN_DB = "\\DB\\userautologin.sqlite";
        // 数据库名字
        public const string DB_PATH = "\\DB\\tool.db";
        // 表名
        public const string TABLE_NAME = "autologin";
        public const string BASE_ATT = "base_cfg";
        private const string FIELD_0 = "name";
        private const string FIELD_1 = "pwd";
        private const int COLUM_COUNT = 7;
        //用户信息表
        public const string USER_INFO_TABLE_NAME = "user_info";
        // 企业信息表
        public const string COMPANY_INFO_TABLE_NAME = "companyInfo";
        public const string SOC_INFO = "soc_info";
        public const string RDS_INFO = "rds_info";

        public const string CMD_STR = "select * from user_info";
        public const string CMD_COMPANY_STR = "select * from companyInfo";

        /// <summary>
        /// Picks the company-specific table from Tool_Field.Company: RDS reads rds_info, and SOC or
        /// any other value reads soc_info.
        /// </summary>
        public static string CompanyInfo { 
            get { 
                if(Tool_Field.Company == COMPANY_NAME.SOC)
                    return "select * from soc_info";
                else if (Tool_Field.Company == COMPANY_NAME.RDS)
                    return "select * from rds_info";
                else
                    return "select * from soc_info";
            } 
        }
        /// <summary>
        /// 重新创建自动登录数据库并写入用户名和密码
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="name"></param>
        /// <param name="pwd"></param>
        public static void insertDataIntoDB(string filePath,string name,string pwd){

            // An existing file at filePath is deleted first, so on success the autologin table
            // holds just the one row written here. A null name or password is stored as an empty
            // string. Every exception inside the try is caught and dropped, so the caller gets no
            // sign of whether the write happened.
            string sql = "";
            SQLiteCommand command = null;
            SQLiteConnection m_dbConnection = null;
            try
            {
                if (File.Exists(filePath)) File.Delete(filePath);
                SQLiteConnection.CreateFile(filePath);
                File.Delete(filePath);
                m_dbConnection = new SQLiteConnection("Data Source=" + filePath + ";Version=3;");
                m_dbConnection.Open();
                sql = "create table autologin (name varchar(20), pwd varchar(20))";
                command = new SQLiteCommand(sql, m_dbConnection);
                command.ExecuteNonQuery();

                // Values go in as parameters, so quotes inside the name or password cannot break
                // the statement.
                sql = "insert into autologin (name, pwd) values (@name, @pwd)";
                command = new SQLiteCommand(sql, m_dbConnection);
                command.Parameters.AddWithValue("@name", name ?? "");
                command.Parameters.AddWithValue("@pwd", pwd ?? "");
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (null != m_dbConnection) disconnectDb(m_dbConnection);
            }
        }
        /// <summary>
        ///  对用户信息表进行添加、修改或删除
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="uif"></param>
        /// <param name="mode">添加，修改，删除</param>
        public static void operationDb(string filePath, UserInfo uif, STATUS mode)
        {
            // Returns without opening the file when it is missing, when uif is null or when
            // UserName is empty. Rows are matched on UserName alone, so REMOVE deletes every row
            // with that name. Unlike insertDataIntoDB, database errors reach the caller, after the
            // finally block has closed the connection.
            string sql = "";
            SQLiteCommand command = null;
            SQLiteConnection m_dbConnection = null;
            try{
                
                if (!File.Exists(filePath)) {
                    return;
                }
                if (null == uif) {
                    return;
                }
                if(string.IsNullOrEmpty(uif.UserName)){
                    return;
                }
                m_dbConnection = new SQLiteConnection("Data Source=" + filePath + ";Version=3;");
                m_dbConnection.Open();
                // A mode other than REMOVE, ADD or EDIT opens and closes the connection without
                // running a statement.
                if (mode == STATUS.REMOVE)
                {
                    sql = "delete from user_info where UserName=@name";
                    command = new SQLiteCommand(sql, m_dbConnection);
                    command.Parameters.AddWithValue("@name", uif.UserName);
                    command.ExecuteNonQuery();
                }else if(mode == STATUS.ADD)
                {
                    sql = "insert into user_info (UserName , PassWord) values (@name, @pwd)";
                    command = new SQLiteCommand(sql, m_dbConnection);
                    command.Parameters.AddWithValue("@name", uif.UserName);
                    command.Parameters.AddWithValue("@pwd", uif.PassWord ?? "");
                    command.ExecuteNonQuery();
                }else if(mode == STATUS.EDIT)
                {
                    // EDIT is a delete followed by an insert. An error from the delete is ignored
                    // so the insert still runs, and when the delete succeeds the name is left with
                    // exactly one row holding the new password.
                    try
                    {
                        sql = "delete from user_info where UserName=@name";
                        command = new SQLiteCommand(sql, m_dbConnection);
                        command.Parameters.AddWithValue("@name", uif.UserName);
                        command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                    }
                    sql = "insert into user_info (UserName , PassWord) values (@name, @pwd)";
                    command = new SQLiteCommand(sql , m_dbConnection);
                    command.Parameters.AddWithValue("@name", uif.UserName);
                    command.Parameters.AddWithValue("@pwd", uif.PassWord ?? "");
                    command.ExecuteNonQuery();
                }

            }catch(Exception ex){ 
                // 数据库出错时交给调用者，不当作已修改
                throw;
            }finally{
                if (null != m_dbConnection) disconnectDb(m_dbConnection);
            }
        }
        /// <summary>
        /// Ignores null. After closing and disposing, it forces a full garbage collection and waits
        /// for pending finalizers, so the SQLiteCommand objects callers never dispose are finalized
        /// before it returns. Each call therefore pays for a full collection.
        /// </summary>
        public static void disconnectDb(SQLiteConnection con)
        {
            if (null == con) return;
            con.Close();
            con.Dispose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
        /// <summary>
        /// 从自动登录数据库中读取用户
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        public static UserInfo getUserDb(string dirPath)
        {
            // Null when the file is missing; otherwise the first autologin row, which
            // queryAutoLoginTab also reports as null for an empty table or a read error.
            UserInfo uif = null;
            string cmdstr = "select * from autologin";
            if (!File.Exists(dirPath)) return null;
            uif = SqlController.queryAutoLoginTab(dirPath, cmdstr);
            return uif;
        }
        /// <summary>
        /// A missing file leaves the settings as they are; otherwise SqlController reads base_cfg
        /// and may overwrite Tool_Field.Company and Tool_Field.Language.
        /// </summary>
        public static void initVarByReadDB(string key, string dirPath)
        {
            string cmdstr = "select * from base_cfg";
            if (!File.Exists(dirPath)) return;
            SqlController.initBaseCfgByReadDB(dirPath, cmdstr);
        }
        #region other
        /// <summary>
        /// Shared by the sample instance methods below; no static method uses it.
        /// </summary>
        private SQLiteConnection m_dbConnection;
        /// <summary>
        /// Constructor for our simple sample class creates the datasource file,
        /// a table, fills it with data, then reads the data back out to the console window
        /// </summary>
        public SQLiteSimpleHelp()
        {
            // The order is required: the file must exist and the connection be open before the
            // table is created, filled and printed. The last step blocks on Console.ReadLine.
            createNewDatabase();

            connectToDatabase();

            createTable();

            fillTable();

            printHighscores();
        }

        /// <summary>
        /// Creates a new, empty datasource file.  
        /// </summary>
        public void createNewDatabase()
        {
            // The path is relative, so the file lands in the current working directory.
            SQLiteConnection.CreateFile("MyDatabase.sqlite");
        }

        /// <summary>
        /// Establishes a connection to our sample database file
        /// </summary>
        public void connectToDatabase()
        {
            m_dbConnection = new SQLiteConnection("Data Source=MyDatabase.sqlite;Version=3;");
            m_dbConnection.Open();
        }

        /// <summary>
        /// Creates the simple highscore table
        /// </summary>
        private void createTable()
        {
            string sql = "create table highscores (name varchar(20), score int)";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }
        /// <summary>
        /// Inserts a few records into our highscores table.  
        /// </summary>
        private void fillTable()
        {
            string sql = "insert into highscores (name, score) values ('Me', 3000)";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();

            sql = "insert into highscores (name, score) values ('Myself', 6000)";
            command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();

            sql = "insert into highscores (name, score) values ('And I', 9001)";
            command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }
        /// <summary>
        /// Dump the contents of the highscores table ordered by the score column
        /// </summary>
        private void printHighscores()
        {
            // Rows come back highest score first, e.g. 9001, 6000, 3000 for the rows written by
            // fillTable.
            string sql = "select * from highscores order by score desc";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();
            while (reader.Read())
                Console.WriteLine("Name: " + reader[FIELD_0] + "\tScore: " + reader["score"]);
            Console.ReadLine();
        }
        #endregion
    }

}
