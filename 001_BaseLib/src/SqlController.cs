/*
 * Reads the tool's SQLite files into plain objects: whole query results into a DataTable, one
 * column into a string list, the first or a name-matched row into UserInfo or IspIcInfo, and
 * base_cfg rows into the static Tool_Field settings. Each method builds its own connection string
 * from a file path and closes the connection before returning, through either a using block or
 * SQLiteSimpleHelp.disconnectDb. Failure handling differs: SQLiteToDatatable, initBaseCfgByReadDB,
 * queryAutoLoginTab and getUserInfoByReadDb catch errors and return null, nothing or a partial
 * result. readDataFromDb and getIspIcInfoByReadDb let exceptions reach the caller.
 */
using log4net;
using log4net.Repository.Hierarchy;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;

namespace BaseLib
{
    public class SqlController
    {
        /// <summary>
        /// Column names in base_cfg: each row names a setting in type and holds its text in value.
        /// </summary>
        private const string KEY = "type";
        private const string VALUE = "value";
        /// <summary>
        /// Removed from every value readDataFromDb returns, e.g. a stored "ABC_TAG_" is listed as
        /// "ABC".
        /// </summary>
        private const string TEMP_TAG = "_TAG_";

        public const string SOC_CMD_STR = "select * from ISP_IC_INF";
        public const string RD_CMD_STR = "select * from RD_ISP_IC_INF";
        /// <summary>
        /// Begins with a backslash, so it is a usable path only when appended to a directory
        /// string.
        /// </summary>
        public const string ISP_DB_PATH = "\\ISP\\ISP_MCU_Lib.db";

        public static DataTable SQLiteToDatatable(string database, string tableName, string cmdstr)
        {
            // Returns null when the file does not exist, or when the query fails before Fill has
            // added a table. tableName only names the resulting DataTable; cmdstr alone decides
            // which rows are read.
            string connstr = @"Data Source=" + database + ";Version=3;";
            SQLiteConnection con = null;
            SQLiteCommand cmd = null;
            SQLiteDataAdapter adapter = null;
            DataSet ds = null;
            DataTable dataTable = null;

            if (!File.Exists(database))
            {
                return null;
            }
            try
            {
                con = new SQLiteConnection(connstr);
                con.Open();

                cmd = new SQLiteCommand(cmdstr, con);
                adapter = new SQLiteDataAdapter();
                adapter.SelectCommand = cmd;

                ds = new DataSet();

                adapter.Fill(ds, tableName);
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // The connection is closed before the command and adapter are disposed; the
                // DataTable stays usable because Fill has already copied the rows into memory.
                if (null != con)
                {
                    SQLiteSimpleHelp.disconnectDb(con);
                }
                if (null != cmd)
                    cmd.Dispose();
                if (null != adapter)
                    adapter.Dispose();
            }
            if (null == ds || ds.Tables.Count == 0)
                return null;
            dataTable = ds.Tables[0];

            return dataTable;
        }
        /// <summary>
        /// **** 读取本地数据库中 MCU信息到 UI  ****
        /// </summary>
        /// <param name="database"></param>
        /// <param name="cmdstr"></param>
        /// <param name="select"></param>
        /// <returns></returns>
        public static List<string> readDataFromDb(string database,string cmdstr,string select)
        {      

            // Reads the column named by select from every row, in query order. Nothing here
            // catches exceptions, so a bad query or an unknown column name throws to the caller.
            // With no rows the result is an empty list.
            List<string> list = null;
            string conStr = @"Data Source=" + database+ ";Version=3;";
            using (SQLiteConnection cnn = new SQLiteConnection(conStr))
            {
                cnn.Open();
                using SQLiteCommand cmd = cnn.CreateCommand();
                cmd.CommandText = cmdstr;
                using SQLiteDataReader read = cmd.ExecuteReader();

                 list = new List<string>();
                while (read.Read())
                {
                    string s_tmp = read.GetString(read.GetOrdinal(select)).Replace(TEMP_TAG,"");
                    list.Add(s_tmp);
                }
            }
            return list;
        }
        /// <summary>
        /// 读取基础配置表中的公司和语言设置
        /// </summary>
        /// <param name="database"></param>
        /// <param name="cmdstr"></param>
        public static void initBaseCfgByReadDB(string database, string cmdstr)
        {
            // Reads at most two recognised rows: baseIndex counts every company or language row,
            // even when its value is not in the lookup list, and the loop stops once the count
            // reaches 2. Two company rows before the language row therefore leave
            // Tool_Field.Language unchanged. Settings change only for values found in
            // DataBaseFieldExplain.companySL or languageSL. A read error returns, keeping any
            // setting already applied.
            int baseIndex = 0;
            string company_name = "";
            string language = "";
            SQLiteDataReader reader = null;
            string connStr = @"Data Source=" + database + ";Version=3;";
            if (!File.Exists(database) || string.IsNullOrEmpty(cmdstr)) return;
            using (SQLiteConnection cnn = new SQLiteConnection(connStr))
            {
                try
                {
                    cnn.Open();
                    SQLiteCommand cmd = cnn.CreateCommand();
                    cmd.CommandText = cmdstr;
                    reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        if (baseIndex == 2) { break; }

                        if ("company".Equals(reader.GetString(reader.GetOrdinal(KEY))))
                        {
                            company_name = reader.GetString(reader.GetOrdinal(VALUE));
                            // A null lookup table or an unknown value skips the assignment but
                            // still counts toward baseIndex.
                            if (DataBaseFieldExplain.companySL != null && DataBaseFieldExplain.companySL.ContainsKey(company_name))
                            {
                                COMPANY_NAME _company = DataBaseFieldExplain.companySL[company_name];
                                Tool_Field.Company = _company;
                            }
                            baseIndex++;
                        }
                        else if ("language".Equals(reader.GetString(reader.GetOrdinal(KEY))))
                        {
                            language = reader.GetString(reader.GetOrdinal(VALUE));
                            if (DataBaseFieldExplain.languageSL != null && DataBaseFieldExplain.languageSL.ContainsKey(language))
                            {
                                LANGUAGE_TYPE _language = DataBaseFieldExplain.languageSL[language];
                                Tool_Field.Language = _language;
                            }
                            baseIndex++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    return;
                }
                finally
                {
                    // The reader is closed before the connection; the using block then disposes
                    // the same connection again.
                    if (null != reader) reader.Close();
                    if (null != cnn) SQLiteSimpleHelp.disconnectDb(cnn);
                }
            }
        }
        /// <summary>
        /// 读取自动登录表中的第一条记录： name pwd
        /// </summary>
        /// <param name="database"></param>
        /// <param name="cmdstr"></param>
        public static UserInfo queryAutoLoginTab(string database, string cmdstr)
        {
            // Returns the first row's name and pwd, or null when the file is missing, the table
            // has no rows or any read error occurs.
            UserInfo uif = null;
            SQLiteDataReader read = null ;
            string name = "name";
            string pwd = "pwd";
            string conStr = @"Data Source=" + database + ";Version=3;";
            if (!File.Exists(database)) return null;
            using (SQLiteConnection cnn = new SQLiteConnection(conStr))
            {
                try
                {
                    cnn.Open();
                    SQLiteCommand cmd = cnn.CreateCommand();
                    cmd.CommandText = cmdstr;
                    read = cmd.ExecuteReader();

                    while (read.Read())
                    {
                        uif = new UserInfo();
                        uif.UserName = read.GetString(read.GetOrdinal(name));
                        uif.PassWord = read.GetString(read.GetOrdinal(pwd));
                        // Only the first row is used, even if the table holds more.
                        break;
                    }
                }
                catch (Exception ex)
                {
                    return null;
                }
                finally
                {
                    if (null != read) read.Close();
                    if (null != cnn)SQLiteSimpleHelp.disconnectDb(cnn);
                }
            }

            return uif;
        }
        /// <summary>
        /// ***** 向Isp MCU实体写入数据 *****
        /// </summary>
        /// <param name="database" >数据库路径</param>
        /// <param name="cmdstr"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static IspIcInfo getIspIcInfoByReadDb(string database,string cmdstr,string name)
        {     
            // Scans rows in query order for the first whose ICIfbName equals name exactly,
            // case-sensitive, and returns null if none matches. Integer columns are stored as
            // decimal strings, e.g. an ICRomSize of 65536 becomes "65536". Exceptions reach the
            // caller, including the one a null name causes once a row is read.
            IspIcInfo isp_ic = null ;
            string ICName = "ICName";
            string ICType = "ICType";
            string ICWafer = "ICWafer";
            string ICIfbName = "ICIfbName";
            string ICFrequency = "ICFrequency";
            string ICBaseAdress = "ICBaseAdress";
            string ICRomSize = "ICRomSize";
            string ICCore = "ICCore";
            string FrameHead = "FrameHead";
            string FrameTail = "FrameTail";
            string DataLength = "DataLength";
            string CheckType = "CheckType";
            string DefaultBaud = "DefaultBaud";
            string HandshakeTime = "HandshakeTime";
            string OverTime = "OverTime";
            string CRCFunction = "CRCFunction";
            string conStr = @"Data Source=" + database + ";Version=3;";
            using (SQLiteConnection cnn = new SQLiteConnection(conStr))
            {
                cnn.Open();
                using SQLiteCommand cmd = cnn.CreateCommand();
                cmd.CommandText = cmdstr;
                using SQLiteDataReader read = cmd.ExecuteReader();

                while (read.Read())
                {
                    string t_ICIfbName = read.GetString(read.GetOrdinal(ICIfbName));
                    if (name.Equals(t_ICIfbName))
                    {
                        isp_ic = new IspIcInfo();
                        isp_ic.ICIfbName = t_ICIfbName;
                        isp_ic.ICName = read.GetString(read.GetOrdinal(ICName));
                        isp_ic.ICType = read.GetString(read.GetOrdinal(ICType));
                        isp_ic.ICWafer = read.GetString(read.GetOrdinal(ICWafer));
                        isp_ic.ICCore = read.GetInt32(read.GetOrdinal(ICCore)).ToString();
                        isp_ic.FrameHead = read.GetInt32(read.GetOrdinal(FrameHead)).ToString();
                        isp_ic.FrameTail = read.GetInt32(read.GetOrdinal(FrameTail)).ToString();
                        isp_ic.CheckType = read.GetString(read.GetOrdinal(CheckType));
                        isp_ic.CRCFunction = read.GetString(read.GetOrdinal(CRCFunction));
                        isp_ic.ICFrequency = read.GetInt32(read.GetOrdinal(ICFrequency)).ToString();
                        isp_ic.ICBaseAdress = read.GetInt32(read.GetOrdinal(ICBaseAdress)).ToString();
                        isp_ic.ICRomSize = read.GetInt32(read.GetOrdinal(ICRomSize)).ToString();
                        isp_ic.DataLength = read.GetInt32(read.GetOrdinal(DataLength)).ToString();
                        isp_ic.DefaultBaud = read.GetInt32(read.GetOrdinal(DefaultBaud)).ToString();
                        isp_ic.HandshakeTime = read.GetInt32(read.GetOrdinal(HandshakeTime)).ToString();
                        isp_ic.OverTime = read.GetInt32(read.GetOrdinal(OverTime)).ToString();
                        break;
                    }
                }
            }
            return isp_ic;
        }
        /// <summary>
        ///  **** 读取本地数据库中 用户信息， 曾经登陆过的******
        /// </summary>
        /// <param name="database"></param>
        /// <param name="cmdstr"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static UserInfo getUserInfoByReadDb(string database, string cmdstr, string name)
        {
            // Uses the same row search as getIspIcInfoByReadDb, matched on UserName, but catches
            // errors. A failure returns whatever was built before it, which is null unless the
            // matching row had already been started.
            UserInfo uif = null;
            string UserName = "UserName";
            string PassWord = "PassWord";
            string conStr = @"Data Source=" + database + ";Version=3;";
            SQLiteConnection cnn = null;
            SQLiteDataReader read = null ;
            try{

               cnn = new SQLiteConnection(conStr);
               cnn.Open();
               SQLiteCommand cmd = cnn.CreateCommand();
               cmd.CommandText = cmdstr;
               read = cmd.ExecuteReader();
               while (read.Read())
               {
                   string tmp_name = read.GetString(read.GetOrdinal(UserName));
                   // The first matching row wins; later rows with the same name are never read.
                   if (name.Equals(tmp_name))
                   {
                       uif = new UserInfo();
                       uif.UserName = tmp_name;
                       uif.PassWord = read.GetString(read.GetOrdinal(PassWord));
                       break;
                   }
               }
            }
            catch(Exception ex){
                return uif;
            }finally{
                if (null != read)read.Close();
                if (null != cnn)SQLiteSimpleHelp.disconnectDb(cnn);
            }
            return uif;
        }
    }
}
