/*
 * Main window of the tool, built on the TX framework form. Both constructors set the config
 * folder, load a UserConfig from a template file, pick the translation language and load its
 * table, and only then build the designer controls and centre the window. Load creates the
 * ISP_BootLoaderUserControl panel and shows it in the main panel. It also starts the daily log
 * cleanup and can start an automatic burn. Menu handlers open single-instance tool windows bound
 * to that panel. Closing saves the config back to the customization template and ends the process,
 * relaunching it first when isRestart is set.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Drawing;
using Disposition;
using Disposition.LoadDisposition;
using Disposition.DispositionFile;

namespace JalvoDex
{
    public partial class MainForm : TX.Framework.WindowUI.Forms.MainForm
    {
        /// <summary>
        /// WndProc calls RefreshUsableSp on every WM_DEVICECHANGE, with NOTHING for wParam
        /// values other than these two, so the delegate must be set before device messages arrive.
        /// </summary>
        public const int WM_DEVICECHANGE = 0x219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        private IntPtr handle;

        /// <summary>
        /// Each tool-window field stays null until its menu item is first used. The designer-file
        /// helpers create a new window when the field is null or disposed; otherwise they only
        /// restore its WindowState, so at most one instance of each window is open.
        /// </summary>
        public about.AboutUs mAboutUs = null;
        public @set.SerialSet serialSet = null;
        public @set.ISPBurnSet ispBurnSet = null;
        public @set.BootloaderBurnSet bootLoaderBurnSet = null;
        public @set.FrameDataSet frameDataSet = null;
        public Tool.CRC crc = null;
        public Tool.EncryAndDecry encryAndDecry = null;
        public Tool.IspCustomDataSend ispCustomDataSend = null;
        public Tool.BaseConversion baseConversion = null;
        public Tool.PackeTranslation packeTranslation = null;
        public Tool.HexFileMerge hexFileMerge = null;
        public DalberaCustom.UserLogin userLogin = null;
        /// <summary>
        /// Created in initFrameCtrl during Load, so anything that uses it from a constructor would
        /// find it null.
        /// </summary>
        public ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        public UserManageUserControl userManagePage = null;
        /// <summary>
        /// Captured once at construction from the working area, which excludes the taskbar;
        /// winInScreenCenter uses these values rather than rereading the screen.
        /// </summary>
        private int ScreenH = SystemInformation.WorkingArea.Height;
        private int ScreenW = SystemInformation.WorkingArea.Width;
        public UserConfig userConfig = null;
        public String temPlateAddress = "";
        private JalvoDex.ForeignClass.ForeignGather foreignGather = null;
        /// <summary>
        /// When true, the closing confirmation is skipped and FormClosing starts a new instance of
        /// the executable after saving.
        /// </summary>
        public bool isRestart = false;
        [DllImport("User32.dll", EntryPoint = "GetWindowThreadProcessId", CharSet = CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID);

        public MainForm()
        {
            // Runs first in both constructors, before any config or language file is read.
            InitGlobalVar();
            userConfig = templateFileLoad();
            BaseLib.TranslationUtile.iLG = userConfig.Language;
            BaseLib.TranslationUtile.LoadLanguageTable(BaseLib.BaseAtt.LanguagePath, "Language_Table");
            InitializeComponent();
            MainFormUI_Init();
            winInScreenCenter();
        }

        /// <summary>
        /// Builds the window from a JSON parameter string, which is logged first. ParseParameter
        /// must run before templateFileLoad because it sets temPlateAddress, and that value decides
        /// which template file is loaded.
        /// </summary>
        public MainForm(String jsonStr)
        {
            BaseLib.Log.LOGI(jsonStr);
            ParseParameter(jsonStr);
            InitGlobalVar();
            userConfig = templateFileLoad();
            // Here the language comes from the external parameters, not the saved config. A
            // Language of 0 selects CHINESE and any other value selects ENGLISH.
            BaseLib.TranslationUtile.iLG = foreignGather.Language == 0  ? BaseLib.LANGUAGE.CHINESE : BaseLib.LANGUAGE.ENGLISH;
            BaseLib.TranslationUtile.LoadLanguageTable(BaseLib.BaseAtt.LanguagePath, "Language_Table");
            // Burn information from the parameters overrides the loaded config in memory: a fixed
            // burn tool name, a reset wait of 5, and the file path and IC type, with null or empty
            // values stored as "". FormClosing writes userConfig to the customization template, so
            // these values are saved there on exit.
            if (foreignGather != null && null != foreignGather.BurnInfo)
            {
                userConfig.BurnTool = "默认";
                userConfig.RSTTimeWait = 5;
                userConfig.FilePath = string.IsNullOrEmpty(foreignGather.BurnInfo.FilePath) ? "" : foreignGather.BurnInfo.FilePath;
                userConfig.ICType = string.IsNullOrEmpty(foreignGather.BurnInfo.ICType) ? "" : foreignGather.BurnInfo.ICType;
            }
            InitializeComponent();
            MainFormUI_Init();
            winInScreenCenter();
        }

        /// <summary>
        /// 解析外部传参
        /// </summary>
        /// <param name="s">外部传参，是一个Json格式字符串</param>
        /// <returns></returns>
        public void ParseParameter(string s)
        {
            // TemplateOTA takes precedence: when it is present, BurnInfo is not examined here, so
            // AutoBurn keeps its previous value.
            foreignGather = JalvoDex.ForeignClass.Utile.JsonToObject<JalvoDex.ForeignClass.ForeignGather>(s);
            if (null != foreignGather.TemplateOTA)
            {
                temPlateAddress = foreignGather.TemplateOTA.TemplateName;
            }
            else if (null != foreignGather.BurnInfo)
            {
                BaseLib.BaseAtt.AutoBurn = foreignGather.BurnInfo.AutoBurn;
            }
        }

        public UserConfig templateFileLoad()
        {
            // An unmatched or empty name, which is what the parameterless constructor leaves,
            // falls to the default branch. That branch reads the customization template and uses a
            // fresh UserConfig when the file yields none.
            switch (temPlateAddress)
            {
                case "Xiaomi":
                    return OperateDispositionFile.fileToClass(Const.BootLoaderTemplate.templateAddress_Xiaomi) as UserConfig;
                case "Tuya":
                    return OperateDispositionFile.fileToClass(Const.BootLoaderTemplate.templateAddress_Tuya) as UserConfig;
                case "SOC_92":
                    return OperateDispositionFile.fileToClass(Const.BootLoaderTemplate.templateAddress_SOC_92) as UserConfig;
                case "SOC_95":
                    return OperateDispositionFile.fileToClass(Const.BootLoaderTemplate.templateAddress_SOC_95) as UserConfig;
                case "SOC_ARM":
                    return OperateDispositionFile.fileToClass(Const.BootLoaderTemplate.templateAddress_SOC_ARM) as UserConfig;
                case "SOC_R8":
                    return OperateDispositionFile.fileToClass(Const.BootLoaderTemplate.templateAddress_SOC_R8) as UserConfig;
                default:
                    UserConfig userConfig = OperateDispositionFile.fileToClass(Const.BootLoaderTemplate.templateAddress_Customization) as UserConfig;
                    if (null == userConfig)
                        return new UserConfig();
                    return userConfig;
            }
        }


        /// <summary>
        /// 主界面控件
        /// </summary>
        private void MainFormUI_Init()
        {
            // Only the user-management item is wired here. UIVisibleControl dispatches on the
            // item's AccessibleName, which the designer sets to "UserControlMenuItem".
            UserControlToolStripMenuItem.Click += UIVisibleControl;
        }
        /// <summary>
        /// 主窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Menu texts are translated here rather than in the constructor, using the table the
            // constructor loaded. A new language takes effect only through a restart, not by
            // calling this again.
            LanguageSwitch();
            handle = this.Handle;
            // initFrameCtrl must come before initShow, because it creates the panel that initShow
            // displays. It must also come before the AutoBurn check, which reaches into that
            // panel's ispBurn.
            initFrameCtrl();
            initShow();
            //启动日志清理逻辑
            regularCleanLogFile();
            base.UpdateStyles();
            if (BaseLib.BaseAtt.AutoBurn)
                ISPBootLoaderUserControl.ispBurn.initCfgAndAutoBurn();
        }
        /// <summary>
        /// 文本语言切换
        /// </summary>
        public void LanguageSwitch()
        {
            toolStripMenuItem1.Text = BaseLib.TranslationUtile.GetLanguage("设置");
            串口设置ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("串口设置");
            烧录设置ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("烧录设置");
            帧数据结构设置ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("帧数据结构设置");
            seniorToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("高级");
            logToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("日志");
            日志等级ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("等级");
            日志目录ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("文件目录");
            关闭ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("关闭");
            信息ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("信息");
            调试ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("调试");
            helpIStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("帮助");
            文档ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("应用指南");
            关于ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("关于");
            iSP工具使用说明ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("ISPTool使用说明");
            oTA开发工具使用说明ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("赛元OTA开发工具使用说明");
            UserControlToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("用户管理");
            工具ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("工具");
            cRCToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("CRC");
            文件加密解密ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("文件加密、解密");
            自定义发送数据ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("自定义数据发送");
            进制转换ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("ASCII转换");
            包序列号地址转换ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("包序列号、地址转换");
            hex文件合并工具ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("Hex文件合并工具");
            webSiteToolStripButton.Text = BaseLib.TranslationUtile.GetLanguage("官网");
            webSiteToolStripButton.ToolTipText = BaseLib.TranslationUtile.GetLanguage("官网");
            toolStripButton1.ToolTipText = BaseLib.TranslationUtile.GetLanguage("退出登录");
            语言ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("语言");
            中文ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("中文");
            英文ToolStripMenuItem.Text = BaseLib.TranslationUtile.GetLanguage("英文");
        }
        private void InitGlobalVar()
        {
            BaseLib.BaseAtt.cfgFolderPath = Application.StartupPath.ToString();
        }
        /// <summary>
        /// Setting TopMost and clearing it again after Activate raises the window above others
        /// without leaving it pinned on top.
        /// </summary>
        public void bringToFornt()
        {
            TopMost = true;
            this.Show(); //窗体显示出来
            this.Activate(); //激活这个窗体使它.Focus();
            TopMost = false;
        }
        /// <summary>
        /// Uses the designer size, since Load resizes the height later. Example: a 1920x1040
        /// working area with a 1663x996 form gives PosX = 960 - 831 = 129 and PosY = 520 - 498 =
        /// 22.
        /// </summary>
        private void winInScreenCenter()
        {
            int h = this.Size.Height;
            int w = this.Size.Width;
            int PosX = ScreenW / 2 - w / 2;//在屏幕水平剧中
            int PosY = ScreenH / 2 - h / 2;//在屏幕垂直居中
            SetDesktopLocation(PosX, PosY);
        }

        private void initFrameCtrl()
        {
            //初次登陆
            string path = Application.StartupPath + "\\DB\\userautologin.sqlite";
            // The result of checking the auto-login database is passed to the panel, which is only
            // created once even if this runs again.
            bool autoLogin = DalberaCustom.UserLogin.autoLogin(path);
            if (ISPBootLoaderUserControl == null)
                ISPBootLoaderUserControl = new ISP_BootLoaderUserControl(this, autoLogin);


            FormBorderStyle = FormBorderStyle.None;
            var resolution_h = Screen.PrimaryScreen.Bounds.Height;
            var resolution_w = Screen.PrimaryScreen.Bounds.Width;
            // The height follows the primary screen's aspect ratio, and the width is capped at
            // 1663. Example: on a 1920x1080 screen the ratio is 0.5625, so a width of 1663 gives
            // Height = (int)935.4375 = 935.
            float resolution_h_w = (float)resolution_h / (float)resolution_w;
            Width = Width > 1663 ? 1663 : Width;
            Height = (int)(Width * resolution_h_w);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // exitApp has already set e.Cancel when the user declines. Returning here leaves the
            // window open and nothing saved.
            if (!exitApp(e))
                return;
            try
            {
                if (ISPBootLoaderUserControl != null && !ISPBootLoaderUserControl.IsDisposed)
                {
                        // The panel saves its own settings before userConfig is written, so
                        // anything the panel stores into userConfig reaches the file.
                        ISPBootLoaderUserControl.UserConfSave();
                }
                this.Visible = false;
                OperateDispositionFile.classToFile(Const.BootLoaderTemplate.templateAddress_Customization, userConfig);
                // This is reached after LanguageSwitching calls Application.Exit. The config saved
                // above already holds the new Language, so the relaunched instance starts in that
                // language after a one-second pause.
                if (isRestart)
                {
                    System.Threading.Thread.Sleep(1000);
                    Process.Start(Application.ExecutablePath);
                }
            }
            catch (Exception)
            {
                // Any exception during saving or relaunch ends the handler silently, and the close
                // still proceeds.
                return;
            }
        }

        /// <summary>
        /// 官网
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void webSiteToolStripButton_Click(object sender, EventArgs e)
        {
            string link = "";
            // A company other than the two handled leaves link empty, and the button then does
            // nothing.
            if (BaseLib.Tool_Field.Company == BaseLib.COMPANY_NAME.SOC)
                link = BaseLib.ToolInfo.socUrl;
            else if (BaseLib.Tool_Field.Company == BaseLib.COMPANY_NAME.RDS)
                link = BaseLib.ToolInfo.rdUrl;
            try
            {
                if (!string.IsNullOrEmpty(link))
                    Process.Start(link);
            }
            catch (Exception)
            {
                // The link is shown as the message box caption so the user can open it by hand.
                MessageBox.Show(BaseLib.TranslationUtile.GetLanguage("打开失败，请复制粘贴链接到浏览器中打开!"), link);
                return;
            }
        }
        /// <summary>
        /// 两种反馈方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contactUsToolStripButton_Click(object sender, EventArgs e)
        {
            feedback();
        }
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Ends the whole process with code 0, including the endless log-cleanup task and
                // any owned tool windows.
                Environment.Exit(0);
            }
            catch (Exception)
            {
                Environment.Exit(0);
            }
        }
        private void 关于ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            aboutUsWin();
        }

        private void 关闭ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setLogLeve(BaseLib.LOG_LEVEL.OFF);
        }
        private void 信息ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setLogLeve(BaseLib.LOG_LEVEL.INFO);
        }
        private void 调试ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setLogLeve(BaseLib.LOG_LEVEL.DEBUG);
        }
        /// <summary>
        /// 打开日志目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 日志目录ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            openLogDir();
        }
        /// <summary>
        /// 显示端口状态信等信息息
        /// </summary>
        /// <param name="msg"></param>
        public void DisplayPortState(string msg)
        {
            showStatusTrip(msg);
        }
        /// <summary>
        /// 进度条方法
        /// </summary>
        public void initializeProgressBar(int length)
        {
            // Prepares for updateProgressBar to be called once per unit of work. Example: with
            // length 100, after 50 calls the bar is half full. PerformStep stops at Maximum, so
            // extra calls leave it full.
            toolStripProgressBar1.Maximum = length;
            toolStripProgressBar1.Step = 1;
            toolStripProgressBar1.Value = 0;
        }
        public void updateProgressBar()
        {
            toolStripProgressBar1.PerformStep();
        }
        private void cRCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each settings or tool handler calls updateConfig on the panel first, then opens a
            // window that is handed the same panel.
            ISPBootLoaderUserControl.updateConfig();
            CRCWin();
        }

        private void 文件加密解密ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ISPBootLoaderUserControl.updateConfig();
            EncryAndDecryWin();
        }
        private void 串口设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ISPBootLoaderUserControl.updateConfig();
            setSerialWin();
        }

        private void 烧录设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ISPBootLoaderUserControl.updateConfig();
            setBurnWin();
        }

        private void 帧数据结构设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ISPBootLoaderUserControl.updateConfig();
            setFrameDataWin();
        }
        public void updateBurningTool(String toolName)
        {
            // ISP burning shows custom data sending and CRC and hides frame-data settings.
            // BootLoader burning does the reverse. Any other name leaves the visibility unchanged.
            if (Const.BootLoaderTemplate.ISP_Burning.Equals(toolName))
            {
                帧数据结构设置ToolStripMenuItem.Visible = false;
                自定义发送数据ToolStripMenuItem.Visible = true;
                cRCToolStripMenuItem.Visible = true;
            }
            else if (Const.BootLoaderTemplate.BootLoader_Burning.Equals(toolName))
            {
                帧数据结构设置ToolStripMenuItem.Visible = true;
                自定义发送数据ToolStripMenuItem.Visible = false;
                cRCToolStripMenuItem.Visible = false;
            }
        }
        private void 自定义发送数据ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ISPBootLoaderUserControl.updateConfig();
            IspCustomDataSendWin();
        }

        private void 进制转换ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BaseConversinWin();
        }

        private void 包序列号地址转换ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PackeTranslationWin();
        }
        //合并文件
        private void hex文件合并工具ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HexFileMergeWin();
        }

        
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Runs after Load has created the panel, once the window is first displayed.
            ISPBootLoaderUserControl.UncheckedRow();
        }

        private void iSP工具使用说明ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The help document is chosen by the language saved in userConfig. A false result from
            // the helper is reported as a missing file.
            if (!Utiles.HelpDocument.openIspToolHelpDocument(userConfig.Language))
                messageBoxShowStr(BaseLib.LOG_LEVEL.WARNING, BaseLib.TranslationUtile.GetLanguage("文件不存在，请联系软件提供商"));
        }

        private void oTA开发工具使用说明ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Utiles.HelpDocument.openOtaHelpDocument(userConfig.Language))
                messageBoxShowStr(BaseLib.LOG_LEVEL.WARNING, BaseLib.TranslationUtile.GetLanguage("文件不存在，请联系软件提供商"));
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Signing out only clears the panel's DalberaLogin flag.
            this.ISPBootLoaderUserControl.DalberaLogin = false;
        }
        /// <summary>
        /// Exposes the sign-out button to code outside the form.
        /// </summary>
        public ToolStripButton ToolStripButton1
        {
            get { return this.toolStripButton1; }
        }
        private void 中文ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LanguageSwitching(BaseLib.LANGUAGE.CHINESE);
        }

        private void 英文ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LanguageSwitching(BaseLib.LANGUAGE.ENGLISH);
        }
        /// <summary>
        /// Confirming does not retranslate the open window. It records the language in userConfig
        /// and sets isRestart, then Application.Exit triggers FormClosing. There the confirmation
        /// is skipped, the config is saved and a new instance is started. Cancelling changes
        /// nothing.
        /// </summary>
        public void LanguageSwitching(BaseLib.LANGUAGE Language)
        {
            DialogResult res = Question(BaseLib.TranslationUtile.GetLanguage("询问信息"),
                      BaseLib.TranslationUtile.GetLanguage("是否切换语言?"), false,
                      BaseLib.TranslationUtile.GetLanguage("确认"),
                      BaseLib.TranslationUtile.GetLanguage("取消"));
            if (res == DialogResult.OK)
            {
                isRestart = true;
                BaseLib.TranslationUtile.iLG = Language;
                userConfig.Language = Language;
                Application.Exit();
            }
        }
    }
}
