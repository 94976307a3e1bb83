/*
 * Shows the program version, the configured company with its website link, and the MCU library
 * version read from ISP_MCU_Lib.db under BaseAtt.IspPath. Load calls LanguageSwitch, which fills
 * every label and sets the link field that the link-click handler later opens. readEdition queries
 * the Lib_Edition table and formats its last row as text.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Windows.Forms;
using BaseLib;

namespace JalvoDex.about
{
    /// <summary>
    /// 关于: the program's name and version, the company and its website, and the version of the
    /// MCU library (ISP/ISP_MCU_Lib.db).
    /// </summary>
    public partial class AboutUs : TX.Framework.WindowUI.Forms.MainForm
    {
        // 官网链接, picked as the main window's website button picks it
        private string link = "";

        public AboutUs()
        {
            InitializeComponent();
            BaseAtt.winInScreenCenter(this);
        }

        private void AboutUs_Load(object sender, EventArgs e)
        {
            LanguageSwitch();
        }

        public void LanguageSwitch()
        {
            this.Text = TranslationUtile.GetLanguage("关于");
            labelName.Text = "ISPTool  " + TranslationUtile.GetLanguage("版本") + " " + Application.ProductVersion;
            // The link is set only for these two company values; any other company leaves it
            // empty, so the link label shows nothing and a click does nothing.
            if (Tool_Field.Company == COMPANY_NAME.SOC)
                link = ToolInfo.socUrl;
            else if (Tool_Field.Company == COMPANY_NAME.RDS)
                link = ToolInfo.rdUrl;
            labelCompany.Text = TranslationUtile.GetLanguage("公司") + ": " + Tool_Field.Company;
            labelWebSite.Text = TranslationUtile.GetLanguage("官网") + ":";
            linkLabelWebSite.Text = link;
            // readEdition runs on each language switch and reads the database file again every
            // time.
            labelLib.Text = TranslationUtile.GetLanguage("MCU库版本") + ":\n" + readEdition();
        }

        /// <summary>
        /// 读取MCU库版本: the last row of Lib_Edition.
        /// </summary>
        private string readEdition()
        {
            // SQLite connection string made from the tool's folder, so the database must sit next
            // to the ISP files.
            String fileSite = "data source = " + BaseAtt.IspPath + "\\ISP_MCU_Lib.db";
            SQLiteConnection myConnect = new SQLiteConnection(fileSite);
            //打开数据库、获取全部数据
            myConnect.Open(); //打开数据库                    
            //建立命令对象解释一个SQL语句
            SQLiteCommand myCommand = myConnect.CreateCommand();
            //为命令对象设定要执行的SQL语句
            string commandtext = "select * from " + "Lib_Edition";
            myCommand.CommandText = commandtext;

            //建立SQLLite数据适配器对象解释命令对象的执行结果
            SQLiteDataAdapter adapter = new SQLiteDataAdapter();
            adapter.SelectCommand = myCommand;
            DataSet dataSet = new DataSet();
            // A single select filled under one table name gives one DataTable, so the loop below
            // runs once.
            adapter.Fill(dataSet, "Lib_Edition");//在内存中建立一个数据集
            myConnect.Close();
            string Content = "";
            foreach (DataTable table in dataSet.Tables)
            {
                // An empty Lib_Edition returns only the not-found text, without any version block.
                if (null == table || 0 == table.Rows.Count)//未查到版本信息
                {
                    return TranslationUtile.GetLanguage("未查询到版本信息");
                }
                // Only the last row of Lib_Edition is shown.
                DataRow row = table.Rows[table.Rows.Count - 1];

                // Each value ends with a newline so the three fields stack as lines in labelLib.
                Content += TranslationUtile.GetLanguage("版本号：");
                Content += row["EditionNumber"].ToString() + "\n";
                Content += TranslationUtile.GetLanguage("更新内容：");
                Content += row["Explain"].ToString() + "\n";
                Content += TranslationUtile.GetLanguage("发布日期：");
                Content += row["UpdateDate"].ToString() + "\n";

            }
            return Content;
        }

        private void linkLabelWebSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Process.Start with a URL hands it to the system's default handler.
                if (!string.IsNullOrEmpty(link))
                    Process.Start(link);
            }
            catch (Exception)
            {
                // The link goes in the message box caption so the user can still read it and copy
                // it by hand.
                MessageBox.Show(TranslationUtile.GetLanguage("打开失败，请复制粘贴链接到浏览器中打开!"), link);
            }
        }
    }
}
