/*
 * Lets the user pick a firmware file, an IC and a burn tool, then drives a burn over one serial
 * port that this control owns. The constructor builds the port, its SerialPortOperation wrapper
 * and both burners, hands each of them this control, and points the OutPutLog callbacks and
 * MainForm's device-change hook back here. Port settings go through SetPortProperty, which always
 * closes the port first and clears isSetProperty; openSerial applies them again when needed, opens
 * the port, and under Mono starts a polling thread. The burn button picks a path from
 * userConfig.BurnTool, and the ISP path checks the wait time, the port, the file and the IC before
 * it starts. Counters and the run log can be updated from worker threads, so they marshal onto the
 * UI thread.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BaseLib;
using Disposition.DispositionFile;
using JalvoDex.BootLoader;
using JalvoDex.Const;
using JalvoDex.ISP;
using JalvoDex.Utiles;
using JalvoDex.Utiles.Log;

namespace JalvoDex
{
    /// <summary>
    /// 烧录页面: the file, the IC, the burn tool, the port and the burn button, with the run log.
    /// It owns the serial port, and in BootLoader mode shows the signal table and its flowchart.
    /// </summary>
    public partial class ISP_BootLoaderUserControl : BaseUserControl
    {
        /// <summary>
        /// Parameterless delegate used with BeginInvoke to re-run a method on the UI thread.
        /// </summary>
        public delegate void Delegate();

        /// <summary>
        /// The IC chosen for ISP burning; BurningOperations and OperateMsg keep this reference.
        /// </summary>
        public static IspIcMessage ispIcMessage = new IspIcMessage();

        public MainForm mForm = null;
        public UserConfig userConfig = null;
        public ParseFileData pfd = null;
        private SerialPort serialPort1 = null;
        public SerialPortOperation SPO = null;
        public ISPBurn ispBurn = null;
        public BootLoaderBurn bootLoaderBurn = null;
        public bool DalberaLogin = false;

        /// <summary>
        /// Filled once in initView; if loading fails it stays null, and ispUpdateApp then refuses
        /// to burn.
        /// </summary>
        private DataSet ds = null;//IC数据库
        /// <summary>
        /// Set only after SetPortProperty has applied settings and cleared by every close, so after
        /// any close openSerial applies the settings again before opening.
        /// </summary>
        private bool isSetProperty = false;//串口属性已设置
        /// <summary>
        /// Volatile because the receive handler reads it on a port thread while the radio button's
        /// event writes it on the UI thread.
        /// </summary>
        private volatile bool receiveHex = true;
        /// <summary>
        /// This and receiveCount change through Interlocked, since the add methods can be called
        /// from burn or receive threads.
        /// </summary>
        private int sendCount = 0;
        private int receiveCount = 0;
        /// <summary>
        /// Used only when pollPort is true; it holds the one polling thread so that startReading
        /// never starts a second one.
        /// </summary>
        private Thread readThread = null;
        /// <summary>
        /// Mono never raises SerialPort.DataReceived, so there the panel reads the port itself.
        /// </summary>
        private static readonly bool pollPort = Type.GetType("Mono.Runtime") != null;

        public ISP_BootLoaderUserControl(MainForm mForm, bool autoLogin)
        {
            this.mForm = mForm;
            this.userConfig = mForm.userConfig;
            this.pfd = new ParseFileData();
            this.serialPort1 = new SerialPort();
            this.SPO = new SerialPortOperation(serialPort1, this);
            this.ispBurn = new ISPBurn(this);
            this.bootLoaderBurn = new BootLoaderBurn(this);
            this.DalberaLogin = autoLogin;
            // These are static hooks, so the most recently constructed control receives all
            // OutPutLog messages and message boxes.
            OutPutLog.aMsg = addRunLog;
            OutPutLog.msgBoxShow = showMessage;
            mForm.RefreshUsableSp = RefreshUsableSp;
            // Controls must exist before LanguageSwitch and initView set their text and items.
            InitializeComponent();
            LanguageSwitch();
            initView();
        }

        /// <summary>
        /// 文本语言切换
        /// </summary>
        public void LanguageSwitch()
        {
            labelFile.Text = TranslationUtile.GetLanguage("文件:");
            buttonOpenFile.Text = TranslationUtile.GetLanguage("打开文件");
            labelIC.Text = TranslationUtile.GetLanguage("芯片型号:");
            labelTool.Text = TranslationUtile.GetLanguage("烧录工具:");
            buttonBurn.Text = TranslationUtile.GetLanguage("烧录");
            labelSend.Text = TranslationUtile.GetLanguage("发送:");
            labelReceive.Text = TranslationUtile.GetLanguage("接收:");
            buttonClearCount.Text = TranslationUtile.GetLanguage("清零");
            radioHex.Text = TranslationUtile.GetLanguage("十六进制");
            radioText.Text = TranslationUtile.GetLanguage("文本");
            buttonClearLog.Text = TranslationUtile.GetLanguage("清空日志");
            LanguageSwitchBootLoader();
        }

        /// <summary>
        /// Fills the views from userConfig: file, IC list, burn tool, receive format and port.
        /// </summary>
        private void initView()
        {
            textBoxFile.Text = userConfig.FilePath;
            try
            {
                // On a failure the exception is logged and the IC list stays empty, but the rest
                // of the view still loads.
                ds = SqlUtile.getDataSet(BaseAtt.IspPath, "ISP_MCU_Lib.db", BaseAtt.IspDbTableName);
                foreach (DataRow row in ds.Tables[BaseAtt.IspDbTableName].Rows)
                    comboBoxIC.Items.Add(row["ICName"].ToString());
            }
            catch (Exception ex)
            {
                Log.LOGE(ex);
            }
            comboBoxIC.SelectedItem = userConfig.ICType;
            // The order here fixes the indexes: 0 is ISP and 1 is BootLoader, which
            // comboBoxTool_SelectedIndexChanged relies on.
            comboBoxTool.Items.AddRange(new object[] { BootLoaderTemplate.ISP_Burning, BootLoaderTemplate.BootLoader_Burning });
            if (string.IsNullOrEmpty(userConfig.BurnTool))
                userConfig.BurnTool = BootLoaderTemplate.iSP_Burning;
            comboBoxTool.SelectedIndex = isBootLoader() ? 1 : 0;
            radioText.Checked = "ASCII".Equals(userConfig.HexRadio);
            radioHex.Checked = !radioText.Checked;
            // Empty arguments mean the saved port and baud from userConfig are used, and the port
            // is left closed.
            SetPortProperty("", "");
            DisplayPortState();
            initBootLoaderView();
        }

        private bool isBootLoader()
        {
            return BootLoaderTemplate.BootLoader_Burning.Equals(userConfig.BurnTool);
        }

        #region 串口
        public SerialPort getSerialPort()
        {
            return serialPort1;
        }

        /// <summary>
        /// 设置串口属性: the port must be closed; an empty name or baud takes userConfig's. A new
        /// port name is kept in userConfig, a baud only on the port.
        /// </summary>
        public void SetPortProperty(string portName, string baud)
        {
            if (!string.IsNullOrEmpty(portName))
                userConfig.COMPort = SerialUtile.getFinaCom(portName);
            // Settings are changed only on a closed port; closing also clears isSetProperty, so
            // the early return below leaves the port marked as not configured.
            closeSerialPort();
            if (string.IsNullOrEmpty(userConfig.BaudRate))
                userConfig.BaudRate = BaseAtt.DEFAULT_BAUDRATE;
            // With no port name saved, nothing is applied and openSerial will warn the user to
            // choose a port.
            if (string.IsNullOrEmpty(userConfig.COMPort))
                return;
            // SerialUtile adds the receive handler on every call, so the previous one goes first.
            serialPort1.DataReceived -= SPO.serialPort1_DataReceived;
            SerialUtile.SetPortProperty(serialPort1, userConfig, SPO);
            // A baud given here overrides the one in userConfig for this port only;
            // Convert.ToInt32 throws on non-numeric text.
            if (!string.IsNullOrEmpty(baud))
                serialPort1.BaudRate = Convert.ToInt32(baud);
            isSetProperty = true;
        }

        /// <summary>
        /// 打开串口; true when the port is open, also when it was open already.
        /// </summary>
        public bool openSerial()
        {
            // First try the saved settings; if isSetProperty is still false afterwards, no port
            // has been configured at all.
            if (!isSetProperty)
                SetPortProperty("", "");
            if (!isSetProperty)
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("请先在串口设置中选择串口"), true);
                return false;
            }
            bool open = SerialUtile.openSerial(serialPort1, mForm);
            if (open)
                startReading();
            DisplayPortState();
            return open;
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public void closeSerialPort()
        {
            SerialUtile.closeSerialPort(serialPort1);
            isSetProperty = false;
            DisplayPortState();
        }

        /// <summary>
        /// Reads what waits on the port through the receive handler while the port is open.
        /// </summary>
        private void startReading()
        {
            // On .NET the DataReceived event does the reading, so no thread is needed; under Mono
            // a thread that is still alive is reused rather than started again.
            if (!pollPort || (null != readThread && readThread.IsAlive))
                return;
            readThread = new Thread(() =>
            {
                // The loop ends once the port is closed. Errors are swallowed so that a read
                // racing with a close does not kill the thread, and the 5 ms sleep keeps polling
                // light.
                while (serialPort1.IsOpen)
                {
                    try
                    {
                        if (serialPort1.BytesToRead > 0)
                            SPO.serialPort1_DataReceived(serialPort1, null);
                    }
                    catch (Exception) { }
                    Thread.Sleep(5);
                }
            });
            readThread.IsBackground = true;
            readThread.Start();
        }

        /// <summary>
        /// 显示串口状态
        /// </summary>
        private void DisplayPortState()
        {
            // Can be called from the device-change Task or the polling thread, so the call is
            // posted to the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Delegate(DisplayPortState));
                return;
            }
            if (serialPort1.IsOpen)
            {
                buttonOpenPort.Text = TranslationUtile.GetLanguage("关闭串口");
                mForm.DisplayPortState(serialPort1.PortName + " " + TranslationUtile.GetLanguage("已打开") + " " + serialPort1.BaudRate);
            }
            else
            {
                buttonOpenPort.Text = TranslationUtile.GetLanguage("打开串口");
                mForm.DisplayPortState(userConfig.COMPort + " " + TranslationUtile.GetLanguage("已关闭"));
            }
        }

        private void buttonOpenPort_Click(object sender, EventArgs e)
        {
            if (serialPort1.IsOpen)
                closeSerialPort();
            else
                openSerial();
        }

        /// <summary>
        /// 自动判断设备: called on device arrival or removal.
        /// </summary>
        private void RefreshUsableSp(DEVICE_UPDATE_STATUS stu)
        {
            // Runs off the caller's thread so that enumerating ports does not block the device
            // notification.
            Task.Run(() =>
            {
                RefreshUsable(stu);
            });
        }

        /// <summary>
        /// 自动刷新串口的状态: an open port whose device is gone is closed.
        /// </summary>
        private void RefreshUsable(DEVICE_UPDATE_STATUS stu)
        {
            // Only removals matter. The open port's name is compared with each listed port after
            // getFinaCom; if COM3 is open and no longer listed, it is closed.
            if (DEVICE_UPDATE_STATUS.REMOVE == stu && null != serialPort1 && serialPort1.IsOpen)
            {
                bool flag = false;
                String serialPort = serialPort1.PortName;
                foreach (string str in SerialUtile.GetComList())
                {
                    if (SerialUtile.getFinaCom(str).Equals(serialPort))
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                    closeSerialPort();
            }
        }
        #endregion

        #region 文件与芯片
        private void buttonOpenFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Title = TranslationUtile.GetLanguage("请选择要打开的文件");
            fileDialog.Filter = TranslationUtile.GetLanguage("hex文件") + "|*.hex|" + TranslationUtile.GetLanguage("bin文件") + "|*.bin";
            if (fileDialog.ShowDialog() != DialogResult.OK)
                return;
            // The path is saved to userConfig only when the file parsed without error.
            if (loadFile(fileDialog.FileName))
            {
                userConfig.FilePath = fileDialog.FileName;
                textBoxFile.Text = fileDialog.FileName;
            }
        }

        /// <summary>
        /// 装载文件: a .bin file is read as it is, anything else as Intel HEX, into pfd.
        /// </summary>
        public bool loadFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("文件不存在") + ": " + path, true);
                return false;
            }
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    // The extension check ignores case, so ".BIN" is read as binary, and any other
                    // extension, ".txt" included, is parsed as Intel HEX.
                    if (path.EndsWith(".bin", StringComparison.OrdinalIgnoreCase))
                    {
                        parseFile.ReadBinFile(fs, ref pfd);
                        userConfig.FileType = "BIN";
                    }
                    else
                    {
                        parseFile.ReadHexFile(fs, false, ref pfd);
                        userConfig.FileType = "HEX";
                    }
                }
                // Logs the parsed address range and the byte count, so the user can check the
                // image before burning.
                addRunLog(TranslationUtile.GetLanguage("文件:") + path + " [0x" + pfd.startAddress.ToString("X8") + " - 0x"
                    + pfd.endAddress.ToString("X8") + "] " + pfd.CodeHex.Count + "Byte\n");
                return true;
            }
            catch (Exception ex)
            {
                Log.LOGE(ex);
                mForm.messageBoxShowStr(LOG_LEVEL.ERROR, TranslationUtile.GetLanguage("文件解析失败") + ": " + ex.Message, true);
                return false;
            }
        }

        private void comboBoxIC_SelectedIndexChanged(object sender, EventArgs e)
        {
            userConfig.ICType = comboBoxIC.Text;
        }

        private void comboBoxTool_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is BootLoader, following the order items were added in initView.
            userConfig.BurnTool = comboBoxTool.SelectedIndex == 1 ? BootLoaderTemplate.bootLoader_Burning : BootLoaderTemplate.iSP_Burning;
            mForm.updateBurningTool(userConfig.BurnTool);
            // In BootLoader mode the IC choice is disabled and the BootLoader panel is shown.
            comboBoxIC.Enabled = !isBootLoader();
            panelBootLoader.Visible = isBootLoader();
        }
        #endregion

        #region 烧录
        private void buttonBurn_Click(object sender, EventArgs e)
        {
            if (isBootLoader())
                bootLoaderUpdateApp();
            else
                ispUpdateApp();
        }

        /// <summary>
        /// 是否正在烧录: SendMsg is the burn threads' busy flag.
        /// </summary>
        public bool burning
        {
            get { return SPO.SendMsg == 0; }
        }

        /// <summary>
        /// ISP烧录: starts a burn of userConfig.FilePath into the chosen IC, or stops the running one.
        /// </summary>
        public void ispUpdateApp()
        {
            // Pressing the button during a burn stops the running update thread instead of
            // starting a new one.
            if (burning)
            {
                if (null != ispBurn.UpdataThread)
                    ispBurn.updateApp(false);
                return;
            }
            // Accepted range is 1 to 1000 inclusive.
            if (userConfig.RSTTimeWait < 1 || userConfig.RSTTimeWait > 1000)
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("RST时间设置不正确，建议设置在0-1000之间"), true);
                return;
            }
            // Order matters: the port is opened first, the file is reloaded from disk on every
            // burn, and only then is the IC looked up in ds.
            if (!openSerial())
                return;
            if (!loadFile(userConfig.FilePath))
                return;
            if (null == ds || !ispIcMessage.SelectNewIC(userConfig.ICType, ds))
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("请选择芯片型号"), true);
                return;
            }
            // The ISP wait flag and its event are reset so that a new burn does not start from an
            // earlier run's state.
            ispBurn.ispClass.isWaitThread = 0;
            ispBurn.ispClass.are.Reset();
            ispBurn.updateApp(true);
        }

        /// <summary>
        /// 烧录按钮颜色: red while a burn runs, the control colour when idle.
        /// </summary>
        public void updataButtonToUpdataBackColor(Color c)
        {
            if (InvokeRequired)
            {
                // The colour is captured in the lambda so that the posted call applies the same
                // value.
                BeginInvoke(new Delegate(() => updataButtonToUpdataBackColor(c)));
                return;
            }
            buttonBurn.BackColor = c;
        }

        /// <summary>
        /// 进度条前进一格
        /// </summary>
        public void updateProgressBar()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Delegate(updateProgressBar));
                return;
            }
            mForm.updateProgressBar();
        }
        #endregion

        #region 收发统计与日志
        public bool ReceiveMsgIsHex()
        {
            return receiveHex;
        }

        private void radioHex_CheckedChanged(object sender, EventArgs e)
        {
            receiveHex = radioHex.Checked;
        }

        public void addSendMsgLen(int len)
        {
            Interlocked.Add(ref sendCount, len);
            showCount();
        }

        public void addReceiveMsgLen(int len)
        {
            Interlocked.Add(ref receiveCount, len);
            showCount();
        }

        private void showCount()
        {
            // Before the handle exists or after disposal, BeginInvoke cannot post, so the update
            // is dropped.
            if (!IsHandleCreated || IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Delegate(showCount));
                return;
            }
            labelSendCount.Text = sendCount.ToString();
            labelReceiveCount.Text = receiveCount.ToString();
        }

        private void buttonClearCount_Click(object sender, EventArgs e)
        {
            // Exchange clears the counts atomically while burn threads may still be adding to
            // them.
            Interlocked.Exchange(ref sendCount, 0);
            Interlocked.Exchange(ref receiveCount, 0);
            showCount();
        }

        /// <summary>
        /// 运行日志: appends a line to the run log from any thread.
        /// </summary>
        private void addRunLog(string msg)
        {
            if (!IsHandleCreated || IsDisposed)
                return;
            if (InvokeRequired)
            {
                // Posts itself back with the same message through OutPutLog's delegate type.
                BeginInvoke(new OutPutLog.addMsg(addRunLog), msg);
                return;
            }
            // No newline is added; callers include their own, as loadFile's line ends with "\n".
            richTextBoxLog.AppendText(msg);
            richTextBoxLog.ScrollToCaret();
        }

        private void showMessage(LOG_LEVEL level, string msg)
        {
            // Always posted to MainForm, even from the UI thread, so the caller does not wait on
            // the message box.
            mForm.BeginInvoke(new Delegate(() => mForm.messageBoxShowStr(level, msg, true)));
        }

        private void buttonClearLog_Click(object sender, EventArgs e)
        {
            richTextBoxLog.Clear();
        }
        #endregion

        #region 配置
        /// <summary>
        /// 界面配置写入userConfig
        /// </summary>
        public void updateConfig()
        {
            userConfig.FilePath = textBoxFile.Text;
            // Only "ASCII" is checked in initView; any other stored value means hex.
            userConfig.HexRadio = radioHex.Checked ? "HEX" : "ASCII";
        }

        /// <summary>
        /// 保存配置: called before MainForm writes userConfig to the profile on exit.
        /// </summary>
        public void UserConfSave()
        {
            updateConfig();
            // The port is closed so that it is released before the profile is written.
            closeSerialPort();
        }
        #endregion
    }
}
