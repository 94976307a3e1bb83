/*
 * Edits the serial settings of one ISP_BootLoaderUserControl panel, reading from and writing to
 * that panel's userConfig. Load translates the captions, fills the parity items and lists the
 * ports without a warning, then puts the saved values on the controls. The refresh button lists
 * the ports again and warns when none is found. 确定 writes the combo texts back to userConfig and
 * hands the trimmed port name to the panel. The panel given to the constructor needs its
 * userConfig set when Load runs and a port from getSerialPort when 确定 is pressed.
 */
using System;
using System.Windows.Forms;
using BaseLib;
using Disposition.DispositionFile;
using JalvoDex.Utiles;

namespace JalvoDex.set
{
    /// <summary>
    /// 串口设置: port, baud, stop bits, data bits and parity. 确定 stores them in userConfig and
    /// sets them on the panel's port, which is opened again when it was open.
    /// </summary>
    public partial class SerialSet : TX.Framework.WindowUI.Forms.MainForm
    {
        /// <summary>
        /// Owner of the settings: Load reads its userConfig, 确定 writes it and reopens the port
        /// through it.
        /// </summary>
        private ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        /// <summary>
        /// Kept as strings so the saved BaudRate text can be matched with Items.Contains and
        /// SelectedItem.
        /// </summary>
        private static readonly string[] bauds = { "1200", "2400", "4800", "9600", "14400", "19200", "38400", "57600", "115200", "230400", "460800", "921600" };

        public SerialSet(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.ISPBootLoaderUserControl = ISPBootLoaderUserControl;
            InitializeComponent();
            // StartPosition is Manual in the designer, so the placement made here after
            // InitializeComponent is kept when the form is shown.
            BaseAtt.winInScreenCenter(this);
        }

        private void SerialSet_Load(object sender, EventArgs e)
        {
            LanguageSwitch();
            UserConfig userConfig = ISPBootLoaderUserControl.userConfig;
            // The silent listing selects the first port found. A saved port name then replaces it
            // below, even one that is not in the list, since this combo is editable.
            checkCom(false);
            if (!string.IsNullOrEmpty(userConfig.COMPort))
                comboBoxCOMx.Text = userConfig.COMPort;
            comboBoxSeriaBaud.Items.AddRange(bauds);
            string baud = string.IsNullOrEmpty(userConfig.BaudRate) ? BaseAtt.DEFAULT_BAUDRATE : userConfig.BaudRate;
            // A saved rate outside the list, such as "250000", is appended after "921600" so it
            // can still be selected.
            if (!comboBoxSeriaBaud.Items.Contains(baud))
                comboBoxSeriaBaud.Items.Add(baud);
            comboBoxSeriaBaud.SelectedItem = baud;
            comboBoxStopBit.SelectedItem = userConfig.StopBit;
            comboBoxDataBit.SelectedItem = userConfig.DataBit;
            // The saved parity is the translated item text that 确定 stored. It is matched against
            // the items LanguageSwitch has just filled, so LanguageSwitch has to run first.
            comboBoxParityCheck.SelectedItem = userConfig.ParityBit;
        }

        /// <summary>
        /// 语言切换
        /// </summary>
        public void LanguageSwitch()
        {
            this.Text = TranslationUtile.GetLanguage("串口设置");
            labelCOMx.Text = TranslationUtile.GetLanguage("串口号");
            labelSeriaBaud.Text = TranslationUtile.GetLanguage("波特率");
            labelStopBit.Text = TranslationUtile.GetLanguage("停止位");
            labelDataBit.Text = TranslationUtile.GetLanguage("数据位");
            labelParityCheck.Text = TranslationUtile.GetLanguage("校验位");
            button_CheckSerial.Text = TranslationUtile.GetLanguage("刷新");
            buttonOK.Text = TranslationUtile.GetLanguage("确定");
            // Cleared first so a repeated call does not add the three entries again. Clearing also
            // drops the current selection.
            comboBoxParityCheck.Items.Clear();
            comboBoxParityCheck.Items.AddRange(new object[] { TranslationUtile.GetLanguage("无"), TranslationUtile.GetLanguage("奇校验"), TranslationUtile.GetLanguage("偶校验") });
        }

        private void button_CheckSerial_Click(object sender, EventArgs e)
        {
            bool warn = true;
            checkCom(warn);
        }

        /// <summary>
        /// 刷新当前传入的串口: lists the ports without closing the panel's port. A name can also
        /// be typed, since the list is empty where the system cannot list ports.
        /// </summary>
        public void checkCom(bool warn = false)
        {
            Log.LOGI("button_CheckSerial_Click is called.");
            comboBoxCOMx.Items.Clear();
            String[] nums = SerialUtile.GetComList();
            try
            {
                // nums is only null-checked further down. String.Join throws ArgumentNullException
                // on a null array, which is caught here and only logged.
                String portTemps = String.Join(";", nums);
                Log.LOGI("get com is " + portTemps);
            }
            catch (Exception exCom)
            {
                Log.LOGE(exCom);
            }

            if (nums != null && nums.Length != 0)
            {
                comboBoxCOMx.Items.AddRange(nums);
                comboBoxCOMx.SelectedIndex = 0;
            }
            else
            {
                if (warn)
                    ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("没有找到可用串口！"));
            }
        }

        /// <summary>
        /// 确定: an empty port name keeps the one in userConfig; SetPortProperty stores a new one.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            UserConfig userConfig = ISPBootLoaderUserControl.userConfig;
            // Read before SetPortProperty, so the port is opened again afterwards only when it was
            // open before the change.
            bool open = ISPBootLoaderUserControl.getSerialPort().IsOpen;
            // A list with nothing selected gives an empty Text, which is stored as it is.
            userConfig.BaudRate = comboBoxSeriaBaud.Text;
            userConfig.StopBit = comboBoxStopBit.Text;
            userConfig.DataBit = comboBoxDataBit.Text;
            userConfig.ParityBit = comboBoxParityCheck.Text;
            ISPBootLoaderUserControl.SetPortProperty(comboBoxCOMx.Text.Trim(), "");
            if (open)
                ISPBootLoaderUserControl.openSerial();
            Close();
        }
    }
}
