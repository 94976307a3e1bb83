/*
 * Holds process-wide static settings and helpers for a Windows Forms tool. Folder paths are built
 * by appending fixed subfolder names to cfgFolderPath, and the ISP table name is chosen from
 * Tool_Field.Company. Win32 calls find a window by its title and post it a message. Other helpers
 * centre a form on the work area, compare byte arrays and guess a text file's encoding by scanning
 * its bytes. cfgFolderPath should be set before the path properties are read; until then they
 * return only their suffix, such as "\CFG".
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BaseLib
{
    public class BaseAtt
    {
        private static bool autoBurn = false;
        public static bool AutoBurn
        {
            get { return BaseAtt.autoBurn; }
            set { BaseAtt.autoBurn = value; }
        }
        //windows的WM_COPYDATA message
        struct COPYDATASTRUCT
        {
            //strctType，自定义数据
            public IntPtr dwData;
            //strData字符串长度+1
            public int cbData;
            /// <summary>
            /// lpData is marshaled as a pointer to a null-terminated ANSI string, so the receiving
            /// window reads single-byte text, not UTF-16.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            //发送的string
            public string lpData;
        }

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);
        //查找当前的windows handle (在windows系统中，每个窗口都有一个独立的handle
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);

        // 消息机制的 API  PostMessage异步发送   SendMessage同步发送
        [DllImport("user32.dll", EntryPoint = "PostMessage",      CharSet = CharSet.Auto)]
        public static extern int PostMessage(int hWnd, int msg, IntPtr wParam, IntPtr lParam);
        // 是否开启验密串行口设置
        public static bool serialTest = true;
        public static SERIAL_TEST_MODE serialMode = SERIAL_TEST_MODE.UN_TEST;
        public static string EASY_CODE_CUBE_NAME = "EasyCodeCube";

        public static string cfgFolderPath = "";//设置文件夹+语言类型

        /// <summary>
        /// The path properties concatenate on every read, so a later change to cfgFolderPath is
        /// seen by each subsequent read.
        /// </summary>
        public static string IspPath
        {
            get {
                return cfgFolderPath + ISP_FODLE;
            }
        }
        public const string ISP_BURN_INFO_PATH = "\\IspBurnInfo.ini";
        /* 数据帧长机制：当前支持两种数据帧长，64字长和1024字长 */
        public static UPGRADE_DATA_LEN appDLen = UPGRADE_DATA_LEN.LOW64;
        /* 用户模式（调试模式和标准模式两种） */
        public static USER_MODE userMode = USER_MODE.STANDARD;

        public const int RELOAD_ISP_CFG = 16394;
        public const int UPDATE_ISP_BURN_INFO = 16410;
        public const int UPDATE_ISP_BAUD = 16426;

        public static int mainThreadId = 0;

        //帮助信息文件夹
        public static string HelpDocumentPath
        {
            get {
                return cfgFolderPath + HELP_DOCUMENT;
            }
        }
        //设置文件夹
        public static string ConfigPath
        {
            get {
                return cfgFolderPath + CONFIG_FODLE;
            }
        }
        //语言数据库
        public static string LanguagePath
        {
            get {
                return cfgFolderPath + Language_Fodle;
            }
        }
        public const string ISP_FODLE = "\\ISP";
        public const string HELP_DOCUMENT = "\\HELP_DOCUMENT";
        public const string CONFIG_FODLE = "\\CFG";
        public const string BOOT_LOAD_FODLE = "\\BOOT_LOADER";
        public const string SOC_ISP_DB_TABLE_NAME = "ISP_IC_INF";
        public const string RD_ISP_DB_TABLE_NAME = "RD_ISP_IC_INF";
        public const string DEFAULT_BAUDRATE = "9600";
        // 日志目录: the D: drive exists only on Windows; elsewhere the folder sits beside the program.
        public static readonly string LOG_DIR = Path.DirectorySeparatorChar == '\\' ? "D:\\ISP_LOG" : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ISP_LOG");

        public const string FRAMEDATA_DB_TABLE_NAME = "frameData";
        public static string FrameDataDbTableName
        {
            get { return FRAMEDATA_DB_TABLE_NAME; }
        }
        public static string IspDbTableName
        {
            get
            {
                // SOC and RDS each pick their own table; any other company value falls back to the
                // SOC table.
                if (BaseLib.Tool_Field.Company == COMPANY_NAME.SOC)
                    return SOC_ISP_DB_TABLE_NAME;
                else if (BaseLib.Tool_Field.Company == COMPANY_NAME.RDS)
                    return RD_ISP_DB_TABLE_NAME;
                else
                    return SOC_ISP_DB_TABLE_NAME;
            }
        }

        #region DB_LanguageSettingPart
        //  数据库
        public const string Language_Fodle = "\\DB\\LanguageDB.db";
        //数据库里的语言表
        public const string Language_Table_Name = "Language_Table";
        #endregion

        /// <summary>
        /// Opens the file read-only and leaves detection to GetTextType; a missing file makes the
        /// FileStream constructor throw.
        /// </summary>
        public static Encoding GetFileType(string FILE_NAME)//可用于检测文件编码格式
        {
            FileStream fs = new FileStream(FILE_NAME, FileMode.Open, FileAccess.Read);
            Encoding r = GetTextType(fs);
            fs.Close();
            return r; 
        }

        public static void Send(string windowReceiveTitle, int sign, string strData = "")
        {
            // FindWindow with a null class name matches a top-level window by exact title and
            // returns 0 when none matches, in which case nothing is posted.
            int WINDOW_HANDLER = FindWindow(null, windowReceiveTitle);

            if (WINDOW_HANDLER != 0)
            {
                // PostMessage queues sign as the message id with both parameters zero and returns
                // at once, without waiting for the receiver to handle it.
                PostMessage(WINDOW_HANDLER, sign, IntPtr.Zero, IntPtr.Zero);
            }
        }
        /// <summary>
        /// Read once when the class is first initialised, so later changes to the work area are not
        /// reflected when centring.
        /// </summary>
        private static int ScreenH = SystemInformation.WorkingArea.Height;
        private static int ScreenW = SystemInformation.WorkingArea.Width;
        //将窗体出现的位置设置为屏幕最中央
        public static void winInScreenCenter(Form form)
        {
            if (null == form)
                return;

            int height = form.Size.Height;
            int width = form.Size.Width;
            // Example: a 1920x1040 work area and an 800x600 form give x = 960 - 400 = 560 and y =
            // 520 - 300 = 220; a form larger than the work area gets a negative coordinate.
            int x = ScreenW / 2 - width / 2;
            int y = ScreenH / 2 - height / 2;

            form.SetDesktopLocation(x, y);
        }
        //wifi 数据比较   相同返回true   若为null  得到的都是分配内存的 绝不可能为null
        public static bool arrSame(byte[] bt1, byte[] bt2)
        {
            // A null on either side or a length mismatch counts as different.
            if (null == bt1 || null == bt2 || bt1.Length != bt2.Length)
                return false;
            for (int i = 0; i < bt1.Length; i++)
            {
                if (bt1[i] != bt2[i])
                    return false;
                // Equality is confirmed only on reaching the last index, so two empty arrays skip
                // the loop and return false.
                if (i == bt1.Length - 1)
                    return true;
            }
            return false; //s数组为空
        }
        //返回正确编码格式  windows编码和utf-8
        public static Encoding GetTextType(FileStream fs)
        {
            // Reads from the stream's current position to its end. Closing the BinaryReader at the
            // end also closes fs, so the caller cannot reuse the stream afterwards.
            byte[] ss11 = new byte[] { 0xFF, 0xFE, 0x41};//ss 标识文件编码为unicode<Unicode/UTF-16小端字节序>
            byte[] Unicode1 = new byte[] { 0xFE, 0xFF, 0x00 };//编码格式文件识别 unicode，utf-16 大端
            byte[] UTF8 = new byte[] { 0xEF, 0xBB, 0xBF }; //编码格式文件识别 utf-8
            //定义 定义编码格式为 windows ansi
            Encoding r = Encoding.Default;
            //获取此时的二进制文件流
            BinaryReader Reader = new BinaryReader(fs, Encoding.Default);
            int i;
            // If the length does not fit in an int, the parse fails and leaves i at 0, so no bytes
            // are read.
            int.TryParse(fs.Length.ToString(), out i);
            byte[] ss = Reader.ReadBytes(i);

            // The UTF-8 scan runs first, and pure ASCII or an empty file also passes it, so these
            // are reported as UTF-8. UTF-16 BOMs fail the scan, because the lead bytes 0xFF and
            // 0xFE count more than six leading ones. Encoding.Default stays only when every check
            // fails.
            if (IsUTF8Bytes(ss) || (ss.Length >= 3 && ss[0] == 0xEF && ss[1] == 0xBB && ss[2] == 0xBF))
            {
                r = Encoding.UTF8;
            }
            else if (ss.Length >= 2 && ss[0] == 0xFE && ss[1] == 0xFF)
            {
                r = Encoding.BigEndianUnicode;
            }
            else if (ss.Length >= 2 && ss[0] == 0xFF && ss[1] == 0xFE)
            {
                r = Encoding.Unicode;
            }
            Reader.Close();
            return r;
        }

        private static bool IsUTF8Bytes(byte[] data)
        {
            int charByteCounter = 1;　 //计算当前正分析的字符应还有的字节数
            byte curByte; //当前分析的字节.
            for (int i = 0; i < data.Length; i++)
            {
                curByte = data[i];
                // With no multi-byte character open, a byte below 0x80 needs no further check; a
                // lead byte sets the counter to the total length of its sequence.
                if (charByteCounter == 1)
                {
                    if (curByte >= 0x80)
                    {
                        //判断当前
                        while (((curByte <<= 1) & 0x80) != 0)
                        {
                            charByteCounter++;
                        }
                        //标记位首位若为非0 则至少以2个1开始 如:110XXXXX...........1111110X　
                        if (charByteCounter == 1 || charByteCounter > 6)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    //若是UTF-8 此时第一位必须为1
                    if ((curByte & 0xC0) != 0x80)
                    {
                        return false;
                    }
                    charByteCounter--;
                }
            }
            // A trailing multi-byte lead with too few continuation bytes is not UTF-8, so an ANSI
            // or truncated file gets the default encoding.
            if (charByteCounter > 1)
            {
                return false;
            }
            return true;
        }

    }
}
