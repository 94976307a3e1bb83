/*
 * A WinForms user control for a serial boot-loader and command-test panel: it holds the designer
 * fields, restores two key=value settings files from the BOOT_LOADER config folder, and drives the
 * SerialPort object handed in by the main form. On Load it fills default values, lets UerConfInit
 * override them from user_profile.ini, rebuilds the port list, tries to open the port and finishes
 * with burnMode. RefreshUsableSp takes a device arrival or removal status and runs RefreshUsable
 * on the thread pool, which reopens or closes the port through checkCom and closeSerial. sendMsg
 * lets the main form add to the sent-byte counter, and beforeExit can save user settings before
 * closing the port.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;
using Diagram.NET;
using TX.Framework.WindowUI.Controls;   //TX控件类的命名空间
using BaseLib;
using JalvoDex.Utiles;
using System.Text.RegularExpressions;
using System.Text;
using System.Security.Cryptography;

namespace JalvoDex
{
    public partial class BootLoadUserControl : BaseUserControl
    {
        /// <summary>
        /// Same values as the Windows WM_DEVICECHANGE message (0x219) and the DBT_DEVICEARRIVAL
        /// (0x8000) and DBT_DEVICEREMOVECOMPLETE (0x8004) event codes carried in its wParam.
        /// </summary>
        public const int WM_DEVICE_CHANGE = 537;
        public const int DBT_DEVICEARRIVAL = 32768;
        public const int DBT_DEVICE_REMOVE_COMPLETE = 32772;//设备断开

        #region ---界面控件---
        private TXPanel BootLoadTxPanel;
        private TXButton button1;
        private TXButton button_config;
        private TXButton buttonToUpdata;
        private TXButton button_OpenSerial;
        private TXButton button_CheckSerial;
        private TX.Framework.WindowUI.Controls.Panel panel4;
        private TXComboBox comboBoxStopBit;
        private Label label3;
        private TXComboBox comboBoxParityCheck;
        private Label label5;
        private TXComboBox comboBoxDataBit;
        private Label label4;
        private TXComboBox comboBoxSeriaBaud;
        private Label label2;
        private TXComboBox comboBoxCOMx;
        private Label label1;
        private System.Windows.Forms.Panel panel1;
        private TXComboBox upgradeFileLenComboBox;
        private Label label45;
        private Label label42;
        private TXComboBox comboBoxForType;
        private TXTabControl tabControl1;
        private TabPage tabPage1;
        private System.Windows.Forms.Panel panel5;
        private Label label17;
        private Label label16;
        private TX.Framework.WindowUI.Controls.Panel panel2;
        private TabPage tabPage2;
        private TXButton buttonToSave;
        private TXButton buttonForSendTest;
        private TXButton buttonCleanRece;
        private TXButton button_SendCMD8;
        private TXButton button_SendCMD7;
        private TXButton button_SendCMD6;
        private TXButton button_SendCMD5;
        private TXButton button_SendCMD4;
        private TXButton button_SendCMD3;
        private TXButton button_SendCMD2;
        private TXButton button_SendCMD1;
        private TXTextBox textBox8;
        private TXTextBox textBox7;
        private TXTextBox textBox6;
        private TXTextBox textBox5;
        private TXTextBox textBox4;
        private TXTextBox textBox3;
        private TXTextBox textBox2;
        private TXTextBox textBox1;
        private TXCheckBox checkBoxForCMD1;
        private RichTextBox richTextBoxAnswer1;
        private RichTextBox richTextCMD7;
        private GroupBox groupBox2;
        private TXTextBox SendAgainCount;
        private TXTextBox textBoxRun12;
        private TXTextBox textBoxRun11;
        private TXTextBox textBoxRun10;
        private TXTextBox textBoxRun8;
        private TXTextBox textBoxRun4;
        private TXTextBox textBoxRun7;
        private TXTextBox textBoxRun9;
        private TXTextBox textBoxRun6;
        private Label label43;
        private TXTextBox textBoxRun5;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private Label label41;
        private TXTextBox textBoxRun3;
        private Label label40;
        private TXTextBox textBoxRun2;
        private Label label39;
        private TXTextBox textBoxRun1;
        private Label label38;
        private Label label37;
        private Label label36;
        private Label label35;
        private Label label34;
        private Label label33;
        private GroupBox groupBox4;
        private TXCheckBox checkBox1;
        private TXComboBox comboBoxFrameCheck;
        private TXTextBox textBoxFrameHead;
        private TXTextBox textBoxFrameTail;
        private TXTextBox textBoxAddEnd;
        private TXTextBox textBoxCheckoutLength;
        private TXTextBox textBoxAddBegin;
        private TXTextBox textBoxDataLength;
        private TXButton button_SendFile;
        private Label label14;
        private Label label32;
        private Label label31;
        private Label label21;
        private Label label9;
        private Label label11;
        private Label label13;
        private Label label10;
        private Label label12;
        private RichTextBox textBoxAnswer;
        private Label label18;
        private Label label20;
        private RichTextBox richTextBoxAnswer8;
        private RichTextBox richTextCMD8;
        private GroupBox groupBox3;
        private TXTextBox textBoxRecCount;
        private TXButton buttonCleanCount;
        private TXTextBox textBoxSendCount;
        private Label labelRevCount;
        private Label labelSendCount;
        private RichTextBox richTextBoxForSendTest;
        private Label labelForSendTxt;
        private Label labelForRST;
        private RichTextBox richTextBoxForTimeWait;
        private Label label44;
        private RichTextBox richTextBoxForDLY;
        private Label label30;
        private Label label29;
        private Label label28;
        private Label label27;
        private Label label26;
        private Label label25;
        private Label label24;
        private Label label23;
        private Label label22;
        private RichTextBox richTextBoxAnswer7;
        private RichTextBox richTextBoxAnswer6;
        private RichTextBox richTextBoxAnswer5;
        private RichTextBox richTextBoxAnswer4;
        private RichTextBox richTextBoxAnswer3;
        private RichTextBox richTextBoxAnswer2;
        private Label label19;
        private Label label6;
        private RichTextBox richTextBoxReceData;
        private Label label8;
        private Label label7;
        private RichTextBox richTextCMD6;
        private RichTextBox richTextCMD4;
        private RichTextBox richTextCMD1;
        private RichTextBox richTextCMD5;
        private RichTextBox richTextCMD3;
        private RichTextBox richTextCMD2;
        private OpenFileDialog openFileDialog1;
        private ToolTip toolTip1;
        private TabPage tabPage3;
        private GroupBox groupBox1;
        private TXButton buttonForDecrypt;
        private TXButton buttonForEncryption;
        private TXButton buttonForEncryptionLoad;
        private TXButton buttonForEncryptionSave;
        private TXButton buttonForGenerator;
        private Label label46;
        private RichTextBox richTextBoxEncryption;
        private TXButton fileEncryptionButton;
        private TXButton burnWinButton;
        private System.Windows.Forms.Panel panel6;
        private TXRadioButton AscIItxRadioButton;
        private TXRadioButton HextxRadioButton;
        private System.Windows.Forms.Panel panel7;
        private TXRadioButton AsclltxRadioButton;
        private TXRadioButton HextxRadioButton1;
        private RichTextBox richTextBoxCode;
        private RichTextBox richTextBoxAddr;
        private TX.Framework.WindowUI.Controls.Panel panel11;
        private TX.Framework.WindowUI.Controls.Panel panel3;
        private System.Windows.Forms.Panel panel8;
        private RichTextBox richTextBox1;
        private Label label15;
        #endregion

        private Diagram.NET.AutoSizeFormClass asc = new Diagram.NET.AutoSizeFormClass();
        #region ---内部的成员变量-----
        /// <summary>
        /// Set to true in Load just before serialPort1.Open is tried, and set back to false by the
        /// catch when that open throws.
        /// </summary>
        private bool isSetProperty = false;
        /// <summary>
        /// 进度条的数值
        /// </summary>
        private int ProgessBarNum = 0;
        /// <summary>
        /// 进度条的步长
        /// </summary>
        private int ProgessBarStep = 0;
        /// <summary>
        /// 升级进度条的线程退出和启动的标识
        /// </summary>
        private volatile bool BarFlag = false;
        /// <summary>
        /// 串口升级启动后，发送的数据不要显示在控件中
        /// </summary>
        private bool flagClear = false;
        /// <summary>
        /// 文件的地址
        /// </summary>
        private string FilePath = "";
        /// <summary>
        /// Holds the FileType value read from Tool.init, falling back to "HEX" when the key is
        /// missing; it stays empty when Tool.init is absent or its read throws first.
        /// </summary>
        private string FileType = "";
        /// <summary>
        /// Takes the first listed port name when Load finds any, and is cleared when the list is
        /// empty or the open fails.
        /// </summary>
        private string COM_NAME = "";
        #endregion

        #region ---公共的成员变量---
        /// <summary>
        /// 界面的引用
        /// </summary>
        public MainForm m_Form = null;
        /// <summary>
        /// 解析体的引用
        /// </summary>
        public JalvoDex.Utiles.parseFile pFile = null;
        /// <summary>
        /// 串口的引用
        /// </summary>
        private SerialPort serialPort1 = null;
        private bool SendAgainFlag = false;
        private string[] OldStr = new string[20];
        private Thread UpdataThread = null;
        private string upgradeData = "";
        private bool resetDtr = true;
        #endregion

        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// 无参构造
        /// </summary>
        public BootLoadUserControl()
        {
            // Only builds the controls: m_Form, serialPort1 and pFile stay null, so the Load
            // handler, which reads serialPort1.IsOpen and reports errors through m_Form, needs the
            // two-argument constructor.
            this.InitializeComponent();
        }

        #region ---构造函数---
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">构造窗体对象传入</param>
        public BootLoadUserControl(MainForm form, SerialPort serialPort1)
        {
            m_Form = form;
            // SerialPort is a reference type, so this is the caller's own port object: opening,
            // closing or renaming it here changes it for the main form too.
            this.serialPort1 = serialPort1;
            // pFile has no initializer other than null, so this check always passes here and each
            // control built this way gets its own parser.
            if (null == pFile)
                pFile = new parseFile();
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// 接受来自主界面的数据，主界面可能发送了数据
        /// </summary>
        /// <param name="msg">数据</param>
        public void sendMsg(byte[] msg)
        {
            // Adds the byte count to the number already shown, e.g. "120" with an 8-byte msg
            // becomes "128"; the box must hold an Int32 (Load sets it to "0"), otherwise
            // Convert.ToInt32 throws.
            textBoxSendCount.Text = (Convert.ToInt32(textBoxSendCount.Text) + msg.Length).ToString();
        }

        /// <summary>
        /// 自动判断设备
        /// </summary>
        /// <param name="stu">设备的状态，插入或拔出</param>
        private void RefreshUsableSp(DEVICE_UPDATE_STATUS stu)
        {
            // Hands the work to a thread-pool task and returns at once without waiting, so the
            // caller does not block and an exception inside RefreshUsable stays inside the Task
            // instead of reaching the caller.
            Task.Run(() =>
            {
                RefreshUsable(stu);
            });
        }
        /// <summary>
        /// 自动刷新串口的状态
        /// </summary>
        /// <param name="stu"></param>
        private void RefreshUsable(DEVICE_UPDATE_STATUS stu)
        {
            // A plain change notice carries no arrival or removal, so nothing is done for it.
            if (DEVICE_UPDATE_STATUS.DEVICE_UPDATE_CHANGE == stu)
            {
                return;
            }
            if (DEVICE_UPDATE_STATUS.DEVICE_UPDATE_ARRIVE == stu)
            {
                // On arrival, a rescan happens only when no port is open and the button still
                // offers to open one, so an already open connection is left alone.
                if (null == serialPort1 || false == serialPort1.IsOpen)
                {
                    // The button caption acts as the state marker: Load switches it to "关闭串口"
                    // after a successful open, and this branch runs only while it still reads
                    // "打开串口".
                    if (button_OpenSerial.Text.Equals("打开串口"))
                    {
                        bool flag = false;
                        // Every call to checkCom in this method passes false.
                        checkCom(flag);
                    }
                }
            }
            else if (DEVICE_UPDATE_STATUS.DEVICE_UPDATE_REMOVED == stu)
            {
                // On removal with the port open, the port is kept unless its name is missing from
                // the names in arr; when no port is open, closeSerial and a rescan run anyway.
                if (null != serialPort1 && serialPort1.IsOpen)
                {
                    bool flag = false;
                    String serialPort = serialPort1.PortName;
                    string[] arr = null;
                    // The search and the close run only when arr holds a list; with arr null the
                    // open port is left as it is.
                    if (null != arr)
                    {
                        foreach (string str in arr)
                        {
                            // Substring match rather than equality, so an entry such as "COM10"
                            // also counts as present for a port named "COM1".
                            if (str.Contains(serialPort))
                            {
                                flag = true;
                                break;
                            }
                        }
                        // No entry matched the open port's name: close it, then rescan.
                        if (!flag)
                        {
                            closeSerial();
                            flag = false;
                            checkCom(flag);
                        }
                    }
                }
                else
                {
                    // closeSerial runs even though no port is open, so the rescan always starts
                    // from the closed state.
                    closeSerial();
                    bool flag = false;
                    checkCom(flag);
                }
            }
        }



        private void BootLoadUserControl_Load(object sender, EventArgs e)
        {
            // The series list depends on the company value in Tool_Field; for any other value the
            // designer's items are kept.
            if (Tool_Field.Company == COMPANY_NAME.COMPANY_ELMEVIA)
            {
                comboBoxForType.Items.Clear();
                comboBoxForType.Items.Add("R8系列");
            }
            else if (Tool_Field.Company == COMPANY_NAME.COMPANY_FENMETRA)
            {
                comboBoxForType.Items.Clear();
                comboBoxForType.Items.Add("92系列");
                comboBoxForType.Items.Add("95系列");
            }

            // Both settings files live in the BOOT_LOADER sub-folder of BaseAtt.cfgFolderPath.
            string startPath = BaseAtt.cfgFolderPath + "\\BOOT_LOADER";
            string iniFile = startPath + "\\" + "Tool.init";
            buttonToUpdata.BackColor = SystemColors.Control;
            Hashtable ht = new Hashtable();
            if (File.Exists(iniFile))
            {
                try
                {
                    string tmp = "";
                    string[] o = new string[2];
                    // The using block closes the reader even when a bad line throws partway
                    // through.
                    using (StreamReader r = new StreamReader(iniFile))
                    {
                        tmp = r.ReadLine();
                        while (tmp != null)
                        {
                            // Each line is split on '=' and its first two parts stored: a line
                            // without '=' makes o[1] throw, a repeated key makes Hashtable.Add
                            // throw, and text after a second '=' is dropped; any of these ends the
                            // read, is shown through m_Form, and leaves FilePath and FileType
                            // unchanged.
                            o = tmp.Split('=');
                            ht.Add(o[0], o[1]);
                            tmp = r.ReadLine();
                        }
                        // Without the key FilePath points at the BOOT_LOADER folder itself;
                        // File.Exists is false for a folder, so the file block below is then
                        // skipped.
                        if (ht.ContainsKey("FileOpenAddress"))
                            FilePath = ht["FileOpenAddress"].ToString();
                        else
                            FilePath = BaseAtt.cfgFolderPath + "\\BOOT_LOADER";

                        if (ht.ContainsKey("FileType"))
                            FileType = ht["FileType"].ToString();
                        else
                            FileType = "HEX";

                    }
                }
                catch (Exception ee)
                {
                    m_Form.messageBoxShowStr(LOG_LEVEL.ERROR, ee.Message.ToString(), true);
                }
            }
            else
            {
                // Creates an empty Tool.init so the next Load takes the read path; this call sits
                // outside the try, so a missing BOOT_LOADER folder makes File.Create throw out of
                // Load.
                FileStream fs1 = File.Create(iniFile);
                fs1.Close();
            }

            // Runs only for a remembered path that names an existing file: the code and address
            // boxes are cleared and the file is opened read-only, then closed again.
            if (File.Exists(FilePath))
            {
                richTextBoxCode.Text = "";
                richTextBoxAddr.Text = "";
                FileStream fout = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
                if (FileType == "BIN")
                {
                }
                else if (FileType == "HEX")
                {
                }
                fout.Close();
            }

            // These selections stay only when user_profile.ini is absent or its read throws first;
            // when the file exists, UerConfInit replaces them, and a missing combo key there sets
            // index 0 rather than keeping these values, e.g. the baud box drops from index 7 to 0.
            comboBoxCOMx.SelectedIndex = 0;
            comboBoxParityCheck.SelectedIndex = 0;
            comboBoxDataBit.SelectedIndex = 0;
            comboBoxSeriaBaud.SelectedIndex = 7;
            comboBoxStopBit.SelectedIndex = 0;

            // UerConfInit may later replace the HextxRadioButton1 choice with AsclltxRadioButton.
            HextxRadioButton1.Checked = true;
            AscIItxRadioButton.Checked = true;
            // Both counters start at "0" so sendMsg can parse the text and add to it.
            textBoxSendCount.Text = "0";
            textBoxRecCount.Text = "0";
            // Frame defaults; when user_profile.ini exists each is overwritten by its key, and
            // blanked if that key is missing, so textBoxAddBegin shows "500" only without a
            // profile file.
            textBoxFrameHead.Text = "55";
            textBoxDataLength.Text = "64";
            textBoxCheckoutLength.Text = "1";
            comboBoxFrameCheck.SelectedIndex = 0;
            textBoxAddBegin.Text = "500";
            SendAgainCount.Visible = false;
            label43.Visible = false;


            // Must run after the defaults above, which it overwrites, and before the port list is
            // rebuilt; the comboBoxCOMx choice it restores is discarded by the Items.Clear below.
            UerConfInit();

            // Only a closed port is reconfigured and opened here; an already open one just raises
            // an error message and keeps its settings.
            if (!serialPort1.IsOpen)
            {
                comboBoxCOMx.Items.Clear();
                // The list starts empty, so the else branch adds a blank item and clears COM_NAME;
                // the loop and AddRange only run when names are present.
                string[] str = new string[0];
                if (str.Length > 0)
                {
                    for (int i = 0; i < str.Length; i++)
                    {
                        // Each pass overwrites PortName, so with names ["COM3","COM5"] the port
                        // ends up with getFinaCom("COM5") while COM_NAME takes "COM3".
                        serialPort1.PortName = SerialUtile.getFinaCom(str[i]);
                    }

                    comboBoxCOMx.Items.AddRange(str);
                    comboBoxCOMx.SelectedIndex = 0;
                    COM_NAME = str[0];
                }
                else
                {
                    // A single blank item keeps SelectedIndex = 0 valid on an otherwise empty
                    // list.
                    comboBoxCOMx.Items.Add(" ");
                    comboBoxCOMx.SelectedIndex = 0;
                    COM_NAME = "";

                }

                try
                {
                    // The flag is raised before the open attempt and only lowered again by the
                    // catch below.
                    if (!isSetProperty)
                    {
                        isSetProperty = true;
                    }
                    // Opens with whatever PortName and settings the port object already carries,
                    // since nothing is assigned above when the list is empty; on success the
                    // caption switches to "关闭串口", which RefreshUsable reads.
                    serialPort1.Open();
                    button_OpenSerial.Text = "关闭串口";
                    DisplayPortState(PortState.打开);
                }
                catch (Exception)
                {
                    // A failed open shows no message; the flag and COM_NAME are reset and the
                    // caption stays at its open-port wording.
                    isSetProperty = false;
                    COM_NAME = "";
                }

            }
            else
            {
                // The port is already open: nothing is reconfigured, only an error is shown.
                m_Form.messageBoxShowStr(LOG_LEVEL.ERROR, "当前已经有打开的串口！", true);
            }

            // Runs on both branches, after the port handling.
            burnMode();
        }


        /// <summary>
        /// Restores the user's last entries from user_profile.ini: every key=value line goes into a
        /// Hashtable and each control takes the value stored under its own field name, or a default
        /// when the key is absent. Without the file an empty one is created and the controls keep
        /// the values Load gave them.
        /// </summary>
        private void UerConfInit()
        {
            string startPath = BaseAtt.cfgFolderPath + "\\BOOT_LOADER";
            string iniFile = startPath + "\\" + "user_profile.ini";
            Hashtable ht = new Hashtable();
            if (File.Exists(iniFile))
            {
                try
                {
                    string tmp = "";
                    string[] o = new string[2];
                    using (StreamReader r = new StreamReader(iniFile))
                    {
                        tmp = r.ReadLine();
                        while (tmp != null)
                        {
                            // Same parsing as Tool.init: a line without '=' or a duplicate key
                            // throws before any control is touched, so the whole restore is
                            // skipped and the catch reports it.
                            o = tmp.Split('=');
                            ht.Add(o[0], o[1]);
                            tmp = r.ReadLine();
                        }

                    }
                    // An empty or missing baud value selects index 0; a stored value that is not
                    // among the items makes IndexOf return -1, which clears the selection.
                    if (ht.ContainsKey("comboBoxSeriaBaud") && !ht["comboBoxSeriaBaud"].ToString().Equals(""))
                        comboBoxSeriaBaud.SelectedIndex = comboBoxSeriaBaud.Items.IndexOf(ht["comboBoxSeriaBaud"].ToString());
                    else
                        comboBoxSeriaBaud.SelectedIndex = 0;
                    // Unlike the baud box there is no empty-string check here; an empty stored
                    // value finds no item and also gives -1.
                    if (ht.ContainsKey("comboBoxStopBit"))
                        comboBoxStopBit.SelectedIndex = comboBoxStopBit.Items.IndexOf(ht["comboBoxStopBit"].ToString());
                    else
                        comboBoxStopBit.SelectedIndex = 0;
                    if (ht.ContainsKey("comboBoxDataBit"))
                        comboBoxDataBit.SelectedIndex = comboBoxDataBit.Items.IndexOf(ht["comboBoxDataBit"].ToString());
                    else
                        comboBoxDataBit.SelectedIndex = 0;
                    if (ht.ContainsKey("comboBoxParityCheck"))
                        comboBoxParityCheck.SelectedIndex = comboBoxParityCheck.Items.IndexOf(ht["comboBoxParityCheck"].ToString());
                    else
                        comboBoxParityCheck.SelectedIndex = 0;
                    if (ht.ContainsKey("comboBoxCOMx"))
                        comboBoxCOMx.SelectedIndex = comboBoxCOMx.Items.IndexOf(ht["comboBoxCOMx"].ToString());
                    else
                        comboBoxCOMx.SelectedIndex = 0;

                    if (ht.ContainsKey("HextxRadioButton1"))
                    {
                        string tmp0 = ht["HextxRadioButton1"].ToString();
                        // Exact, case-sensitive match: "true" selects hex, while "True" or any
                        // other text selects AsclltxRadioButton.
                        if (tmp0.Equals("true"))
                            HextxRadioButton1.Checked = true;
                        else
                            AsclltxRadioButton.Checked = true;
                    }

                    else
                        HextxRadioButton1.Checked = true;


                    // Text boxes are restored verbatim; a missing key blanks the box rather than
                    // keeping the default Load set.
                    if (ht.ContainsKey("textBox1"))
                        textBox1.Text = ht["textBox1"].ToString();
                    else
                        textBox1.Text = "";
                    if (ht.ContainsKey("textBox2"))
                        textBox2.Text = ht["textBox2"].ToString();
                    else
                        textBox2.Text = "";
                    if (ht.ContainsKey("textBox3"))
                        textBox3.Text = ht["textBox3"].ToString();
                    else
                        textBox3.Text = "";
                    if (ht.ContainsKey("textBox4"))
                        textBox4.Text = ht["textBox4"].ToString();
                    else
                        textBox4.Text = "";
                    if (ht.ContainsKey("textBox5"))
                        textBox5.Text = ht["textBox5"].ToString();
                    else
                        textBox5.Text = "";
                    if (ht.ContainsKey("textBox6"))
                        textBox6.Text = ht["textBox6"].ToString();
                    else
                        textBox6.Text = "";
                    if (ht.ContainsKey("textBox7"))
                        textBox7.Text = ht["textBox7"].ToString();
                    else
                        textBox7.Text = "";
                    if (ht.ContainsKey("textBox8"))
                        textBox8.Text = ht["textBox8"].ToString();
                    else
                        textBox8.Text = "";
                    if (ht.ContainsKey("richTextCMD1"))
                        richTextCMD1.Text = ht["richTextCMD1"].ToString();
                    else
                        richTextCMD1.Text = "";
                    if (ht.ContainsKey("richTextCMD2"))
                        richTextCMD2.Text = ht["richTextCMD2"].ToString();
                    else
                        richTextCMD2.Text = "";
                    if (ht.ContainsKey("richTextCMD3"))
                        richTextCMD3.Text = ht["richTextCMD3"].ToString();
                    else
                        richTextCMD3.Text = "";
                    if (ht.ContainsKey("richTextCMD4"))
                        richTextCMD4.Text = ht["richTextCMD4"].ToString();
                    else
                        richTextCMD4.Text = "";
                    if (ht.ContainsKey("richTextCMD5"))
                        richTextCMD5.Text = ht["richTextCMD5"].ToString();
                    else
                        richTextCMD5.Text = "";
                    if (ht.ContainsKey("richTextCMD6"))
                        richTextCMD6.Text = ht["richTextCMD6"].ToString();
                    else
                        richTextCMD6.Text = "";
                    if (ht.ContainsKey("richTextCMD7"))
                        richTextCMD7.Text = ht["richTextCMD7"].ToString();
                    else
                        richTextCMD7.Text = "";
                    if (ht.ContainsKey("richTextCMD8"))
                        richTextCMD8.Text = ht["richTextCMD8"].ToString();
                    else
                        richTextCMD8.Text = "";
                    if (ht.ContainsKey("richTextBoxAnswer1"))
                        richTextBoxAnswer1.Text = ht["richTextBoxAnswer1"].ToString();
                    else
                        richTextBoxAnswer1.Text = "";
                    if (ht.ContainsKey("richTextBoxAnswer2"))
                        richTextBoxAnswer2.Text = ht["richTextBoxAnswer2"].ToString();
                    else
                        richTextBoxAnswer2.Text = "";
                    if (ht.ContainsKey("richTextBoxAnswer3"))
                        richTextBoxAnswer3.Text = ht["richTextBoxAnswer3"].ToString();
                    else
                        richTextBoxAnswer3.Text = "";
                    if (ht.ContainsKey("richTextBoxAnswer4"))
                        richTextBoxAnswer4.Text = ht["richTextBoxAnswer4"].ToString();
                    else
                        richTextBoxAnswer4.Text = "";
                    if (ht.ContainsKey("richTextBoxAnswer5"))
                        richTextBoxAnswer5.Text = ht["richTextBoxAnswer5"].ToString();
                    else
                        richTextBoxAnswer5.Text = "";
                    if (ht.ContainsKey("richTextBoxAnswer6"))
                        richTextBoxAnswer6.Text = ht["richTextBoxAnswer6"].ToString();
                    else
                        richTextBoxAnswer6.Text = "";
                    if (ht.ContainsKey("richTextBoxAnswer7"))
                        richTextBoxAnswer7.Text = ht["richTextBoxAnswer7"].ToString();
                    else
                        richTextBoxAnswer7.Text = "";
                    if (ht.ContainsKey("richTextBoxAnswer8"))
                        richTextBoxAnswer8.Text = ht["richTextBoxAnswer8"].ToString();
                    else
                        richTextBoxAnswer8.Text = "";
                    if (ht.ContainsKey("textBoxAddBegin"))
                        textBoxAddBegin.Text = ht["textBoxAddBegin"].ToString();
                    else
                        textBoxAddBegin.Text = "";
                    if (ht.ContainsKey("textBoxAddEnd"))
                        textBoxAddEnd.Text = ht["textBoxAddEnd"].ToString();
                    else
                        textBoxAddEnd.Text = "";
                    if (ht.ContainsKey("textBoxFrameHead"))
                        textBoxFrameHead.Text = ht["textBoxFrameHead"].ToString();
                    else
                        textBoxFrameHead.Text = "";
                    if (ht.ContainsKey("textBoxDataLength"))
                        textBoxDataLength.Text = ht["textBoxDataLength"].ToString();
                    else
                        textBoxDataLength.Text = "";
                    if (ht.ContainsKey("textBoxCheckoutLength"))
                        textBoxCheckoutLength.Text = ht["textBoxCheckoutLength"].ToString();
                    else
                        textBoxCheckoutLength.Text = "";
                    if (ht.ContainsKey("textBoxFrameTail"))
                        textBoxFrameTail.Text = ht["textBoxFrameTail"].ToString();
                    else
                        textBoxFrameTail.Text = "";
                    // The frame check box, like comboBoxForType below, is restored by assigning
                    // Text instead of looking up an item index.
                    if (ht.ContainsKey("comboBoxFrameCheck"))
                        comboBoxFrameCheck.Text = ht["comboBoxFrameCheck"].ToString();
                    else
                        comboBoxFrameCheck.Text = "";
                    if (ht.ContainsKey("textBoxAnswer"))
                        textBoxAnswer.Text = ht["textBoxAnswer"].ToString();
                    else
                        textBoxAnswer.Text = "";
                    if (ht.ContainsKey("textBoxRun1"))
                        textBoxRun1.Text = ht["textBoxRun1"].ToString();
                    else
                        textBoxRun1.Text = "";
                    if (ht.ContainsKey("textBoxRun2"))
                        textBoxRun2.Text = ht["textBoxRun2"].ToString();
                    else
                        textBoxRun2.Text = "";
                    if (ht.ContainsKey("textBoxRun3"))
                        textBoxRun3.Text = ht["textBoxRun3"].ToString();
                    else
                        textBoxRun3.Text = "";
                    if (ht.ContainsKey("textBoxRun4"))
                        textBoxRun4.Text = ht["textBoxRun4"].ToString();
                    else
                        textBoxRun4.Text = "";
                    if (ht.ContainsKey("textBoxRun5"))
                        textBoxRun5.Text = ht["textBoxRun5"].ToString();
                    else
                        textBoxRun5.Text = "";
                    if (ht.ContainsKey("textBoxRun6"))
                        textBoxRun6.Text = ht["textBoxRun6"].ToString();
                    else
                        textBoxRun6.Text = "";
                    if (ht.ContainsKey("textBoxRun7"))
                        textBoxRun7.Text = ht["textBoxRun7"].ToString();
                    else
                        textBoxRun7.Text = "";
                    if (ht.ContainsKey("textBoxRun8"))
                        textBoxRun8.Text = ht["textBoxRun8"].ToString();
                    else
                        textBoxRun8.Text = "";
                    if (ht.ContainsKey("textBoxRun9"))
                        textBoxRun9.Text = ht["textBoxRun9"].ToString();
                    else
                        textBoxRun9.Text = "";
                    if (ht.ContainsKey("textBoxRun10"))
                        textBoxRun10.Text = ht["textBoxRun10"].ToString();
                    else
                        textBoxRun10.Text = "";
                    if (ht.ContainsKey("textBoxRun11"))
                        textBoxRun11.Text = ht["textBoxRun11"].ToString();
                    else
                        textBoxRun11.Text = "";
                    if (ht.ContainsKey("textBoxRun12"))
                        textBoxRun12.Text = ht["textBoxRun12"].ToString();
                    else
                        textBoxRun12.Text = "";

                    if (ht.ContainsKey("richTextBoxForTimeWait"))
                        richTextBoxForTimeWait.Text = ht["richTextBoxForTimeWait"].ToString();
                    else
                        richTextBoxForTimeWait.Text = "";
                    if (ht.ContainsKey("richTextBoxForDLY"))
                        richTextBoxForDLY.Text = ht["richTextBoxForDLY"].ToString();
                    else
                        richTextBoxForDLY.Text = "";
                    // Convert.ToBoolean accepts "True" or "False" in any letter case; other text
                    // throws FormatException, which reaches the catch with every earlier control
                    // already restored and comboBoxForType left unchanged. A missing key leaves
                    // the box checked.
                    if (ht.ContainsKey("checkBoxForCMD1"))
                        checkBoxForCMD1.Checked = Convert.ToBoolean(ht["checkBoxForCMD1"].ToString());
                    else
                        checkBoxForCMD1.Checked = true;
                    if (ht.ContainsKey("comboBoxForType"))
                        comboBoxForType.Text = ht["comboBoxForType"].ToString();
                    else
                        comboBoxForType.Text = "";

                }
                catch (Exception ee)
                {
                    // Parse and conversion errors are reported through the main form and the
                    // method returns normally.
                    m_Form.messageBoxShowStr(LOG_LEVEL.ERROR, ee.Message.ToString(), true);
                }
            }
            else
            {
                // No profile yet: an empty file is created and the controls keep the values Load
                // set.
                FileStream fs1 = File.Create(iniFile);
                fs1.Close();
            }
        }

        /// <summary>
        /// 关闭程序之前做的事情
        /// </summary>
        /// <param name="save">是否保存数据到用户固件升级的数据里面</param>
        public void beforeExit(bool save = true)
        {
            // Settings are saved before the port is closed; passing false closes the port without
            // calling UerConfSave.
            if (save)
                UerConfSave();
            closeSerial();
        }
    }

}
