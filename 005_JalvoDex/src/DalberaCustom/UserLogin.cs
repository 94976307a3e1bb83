using BaseLib;
using PasswordHashEncrypt;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace JalvoDex.DalberaCustom
{
    public partial class UserLogin : TX.Framework.WindowUI.Forms.MainForm
    {

        /// <summary>
        /// Only the constructor that takes a MainForm sets this; txLoginButton_Click writes
        /// DalberaLogin through it after a successful check.
        /// </summary>
        ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        /// <summary>
        /// Read once, when the form object is created, so winInScreenCenter centres on the working
        /// area as it was at that moment.
        /// </summary>
        private int ScreenH = SystemInformation.WorkingArea.Height; //工作区高度
        private int ScreenW = SystemInformation.WorkingArea.Width; //工作区宽度

        /// <summary>
        /// Filled in UserLogin_Load; while it is null, loginCheck skips the "account does not
        /// exist" test and goes straight to reading the record.
        /// </summary>
        List<string> m_userNameList = null;

        public string m_dbPath = "";

        public UserLogin()
        {
            InitializeComponent();
        }


        public UserLogin(MainForm mainForm)
        {
            if (null == ISPBootLoaderUserControl)
                ISPBootLoaderUserControl = mainForm.ISPBootLoaderUserControl;
            InitializeComponent();
            // Runs after InitializeComponent so that Size already holds the designer's fixed
            // 426x218.
            winInScreenCenter();
        }

        public void LanguageSwitch()
        {
            // Called from Load, so these translated texts replace the designer's texts before the
            // form is first shown.
            this.Text = TranslationUtile.GetLanguage("登录界面");
            labelName.Text = TranslationUtile.GetLanguage("账号:");
            labelPwd.Text = TranslationUtile.GetLanguage("密码:");
            autoLoginCheckBox.Text = TranslationUtile.GetLanguage("自动登录");
            txAutoLoginCheckBox.Text = TranslationUtile.GetLanguage("明文密码");

            txLoginButton.Text = TranslationUtile.GetLanguage("登录");
        }


        /// <summary>
        /// 显示在屏幕正中
        /// </summary>
        private void winInScreenCenter()
        {
            int height = this.Size.Height;
            int width = this.Size.Width;


            // Integer division centres the form; e.g. a 1920x1040 working area and a 426x218 form
            // give x = 960 - 213 = 747 and y = 520 - 109 = 411.
            int x = (int)(ScreenW / 2 - width / 2);
            int y = (int)(ScreenH / 2 - height / 2);

            this.SetDesktopLocation(x, y);
        }

        private void UserLogin_Load(object sender, EventArgs e)
        {
            LanguageSwitch();
            m_dbPath = Application.StartupPath + "\\DB\\tool.db";
            // Reads only the UserName column of every user_info row; loginCheck later tests
            // membership in this list.
            m_userNameList = SqlController.readDataFromDb(m_dbPath, "select * from user_info", "UserName");
        }


        private void txLoginButton_Click(object sender, EventArgs e)
        {
            if (loginCheck())
            {
                // The flag is set before the message box, so the state is already changed while
                // the user is still reading the message.
                ISPBootLoaderUserControl.DalberaLogin = true;
                MessageBox.Show(TranslationUtile.GetLanguage("登陆成功！"));
                this.Close();
            }


        }

        /// <summary>
        /// 执行登录校验
        /// </summary>
        private bool loginCheck()
        {
            string curUser, curPwd;
            curUser = txNameTextBox.Text;
            curPwd = txPwdTextBox.Text;
            // Checks run in order: empty account, empty password, unknown account, unreadable
            // record, then wrong password; each failure shows a message and most move focus to the
            // box at fault.
            if (string.IsNullOrEmpty(curUser))
            {
                MessageBox.Show(TranslationUtile.GetLanguage("请输入账号"), TranslationUtile.GetLanguage("登陆失败"));
                txNameTextBox.Focus();
                return false;
            }
            // An empty password does not return here; control falls through to the final return
            // false.
            if (string.IsNullOrEmpty(curPwd))
            {
                MessageBox.Show(TranslationUtile.GetLanguage("请输入密码"), TranslationUtile.GetLanguage("登陆失败"));
                txPwdTextBox.Focus();
            }
            else
            {

                if (null != m_userNameList && !m_userNameList.Contains(curUser))
                {
                    MessageBox.Show(TranslationUtile.GetLanguage("账号不存在"), TranslationUtile.GetLanguage("登陆失败"));
                    txNameTextBox.Focus();
                    return false;
                }

                // Reads the full record for the account; null ends the check with a message,
                // without moving focus.
                UserInfo userInfo = SqlController.getUserInfoByReadDb(m_dbPath, "select * from user_info", curUser);
                if (null == userInfo)
                {
                    MessageBox.Show(TranslationUtile.GetLanguage("账号信息获取失败"), TranslationUtile.GetLanguage("登陆失败"));

                    return false;
                }

                if (checkPwd(curPwd, userInfo.PassWord))
                {
                    UserInfoData.userInfo = userInfo;
                    // The stored database value (userInfo.PassWord), not the typed text, is saved,
                    // so autoLogin can later match it exactly against tool.db.
                    if (autoLoginCheckBox.Checked)
                    {
                        string loginpath = Application.StartupPath + "\\DB\\userautologin.sqlite";
                        SQLiteSimpleHelp.insertDataIntoDB(loginpath, curUser, userInfo.PassWord);
                    }

                    return true;
                }
                else
                {
                    MessageBox.Show(TranslationUtile.GetLanguage("密码不正确"), TranslationUtile.GetLanguage("登陆失败"));
                    txPwdTextBox.Focus();
                    return false;

                }

            }

            return false;
        }

        /// <summary>
        /// 自动登录
        /// </summary>
        /// <returns></returns>
        public static bool autoLogin(string path)
        {
            // Returns false when the file is missing, when it holds no saved record, or when that
            // user is no longer found in tool.db.
            bool ret = false;
            if (!File.Exists(path))
                return false;
            UserInfo userInfo = SQLiteSimpleHelp.getUserDb(path);
            if (null == userInfo)
                return false;

            string user = userInfo.UserName;
            UserInfo db = SqlController.getUserInfoByReadDb(Application.StartupPath + "\\DB\\tool.db", "select * from user_info", user);
            if (null == db)
                return false;
          
            // The first test matches a value saved by loginCheck exactly; otherwise the saved
            // value is treated as a typed password and checked with checkPwd.
            if (!string.IsNullOrEmpty(userInfo.PassWord) && string.Equals(userInfo.PassWord, db.PassWord, StringComparison.Ordinal))
                ret = true;
            else if (checkPwd(userInfo.PassWord, db.PassWord))
                ret = true;
            else
                ret = false;
            return ret;

        }
        /// <summary>
        /// 比对密码
        /// </summary>
        /// <param name="userPwd"></param>
        /// <param name="dbPwd"></param>
        /// <returns></returns>
        public static bool checkPwd(string userPwd, string dbPwd)
        {

            // The comparison is delegated entirely to SHA512HashPassword.Validate, with the typed
            // value first and the stored value second.
            IHashPassword ihash = new SHA512HashPassword();
            if (ihash.Validate(userPwd, dbPwd))
            {
                return true;
            }

            return false;
        }

        private void txAutoLoginCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The handler returns without change if sender is not a TXCheckBox.
            TX.Framework.WindowUI.Controls.TXCheckBox tX = sender as TX.Framework.WindowUI.Controls.TXCheckBox;
            if (null == tX)
                return;

            // '\0' shows the password text as typed, and '*' masks it again.
            if (tX.Checked)
                txPwdTextBox.PasswordChar = '\0';
            else
                txPwdTextBox.PasswordChar = '*';
        }


    }
}
