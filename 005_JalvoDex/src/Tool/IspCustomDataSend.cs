/*
 * Sends user-entered data through a serial port owned by the bootloader panel and shows what that
 * panel reads back. A click sends once, or, with continuous mode checked, starts and stops a timer
 * whose tick repeats the send. Hex mode sends digit pairs converted by StringToHex, and text mode
 * sends the text encoded by the port's Encoding. Switching the hex radio rewrites the send box
 * between the two forms through typeChange. Received bytes arrive through receiveMsg, which moves
 * itself onto the UI thread, adds to the receive counter and appends the data. The send and
 * receive counters are kept only as the text of two labels.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BaseLib;

namespace JalvoDex.Tool
{
    /// <summary>
    /// 自定义数据发送: sends the typed hex or text through the panel's port, once or repeatedly,
    /// and shows what comes back (the panel's port reader hands the bytes to receiveMsg).
    /// </summary>
    public partial class IspCustomDataSend : TX.Framework.WindowUI.Forms.MainForm
    {
        /// <summary>
        /// The owning panel supplies the port, the sender (SPO), the main form used for warning
        /// boxes and the hex-or-text choice for received data.
        /// </summary>
        ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        /// <summary>
        /// Matches any run of characters that are not hex digits, so a successful match means the
        /// input is not pure hex; spaces count as invalid too.
        /// </summary>
        private Regex reHexNumber = new Regex(@"[^\da-fA-F]+");

        public IspCustomDataSend(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.ISPBootLoaderUserControl = ISPBootLoaderUserControl;
            InitializeComponent();
            // Centers the form only after InitializeComponent has set ClientSize.
            BaseAtt.winInScreenCenter(this);
        }

        private void IspCustomDataSend_Load(object sender, EventArgs e)
        {
            LanguageSwitch();
        }

        public void LanguageSwitch()
        {
            this.Text = TranslationUtile.GetLanguage("自定义数据发送");
            HextxRadioButton.Text = TranslationUtile.GetLanguage("十六进制");
            AscIItxRadioButton.Text = TranslationUtile.GetLanguage("文本");
            checkBoxForCMD1.Text = TranslationUtile.GetLanguage("循环发送");
            labelDLY.Text = TranslationUtile.GetLanguage("间隔(ms)");
            // The caption follows the timer state because the click handler decides between start
            // and stop by comparing this caption to the translated "发送数据".
            buttonForSendTest.Text = TranslationUtile.GetLanguage(timer_ContinuousSend.Enabled ? "结束" : "发送数据");
            labelSendCount.Text = TranslationUtile.GetLanguage("发送");
            labelRecCount.Text = TranslationUtile.GetLanguage("接收");
            buttonCleanCount.Text = TranslationUtile.GetLanguage("清零");
            buttonCleanRece.Text = TranslationUtile.GetLanguage("清空接收");
        }

        /// <summary>
        /// Reads the string as consecutive two-digit hex pairs; "A1B" gives len 1 and the single
        /// byte 0xA1, and the trailing odd digit is dropped. A pair that is not hex makes
        /// Convert.ToByte throw, which the callers catch.
        /// </summary>
        private byte[] StringToHex(string str)
        {
            int len = str.Length / 2;
            byte[] result = new byte[len];

            for (int i = 0; i < len; i++)
            {
                result[i] = Convert.ToByte(str.Substring(i * 2, 2), 16);
            }

            return result;
        }

        /// <summary>
        /// 连续发送定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_ContinuousSend_Tick(object sender, EventArgs e)
        {
            try
            {
                SerialPort serialPort1 = ISPBootLoaderUserControl.getSerialPort();
                // While the port is closed, the tick sends nothing but the timer keeps running
                // until the button stops it.
                if (serialPort1 == null || !serialPort1.IsOpen) return;
                if (HextxRadioButton.Checked)
                {
                    // This path does not run the regex check, so invalid hex only surfaces as a
                    // conversion exception shown by the catch below.
                    byte[] tmp = StringToHex(richTextBoxForSendTest.Text);
                    ISPBootLoaderUserControl.SPO.serialPortSend(tmp, 0, tmp.Length);

                    Action<string, int> action = (x, y) =>
                    {
                        textBoxSendCount.Text = (Convert.ToInt32(x) + y).ToString();
                    };
                    // The current counter text and the byte count are passed in, and the sum is
                    // written back later through BeginInvoke.
                    this.BeginInvoke(action, textBoxSendCount.Text, tmp.Length);
                }
                else
                {
                    byte[] tmp = serialPort1.Encoding.GetBytes(richTextBoxForSendTest.Text);
                    ISPBootLoaderUserControl.SPO.serialPortSend(tmp, 0, tmp.Length);
                    // In text mode the counter grows by the character count of the text, not by
                    // the number of encoded bytes.
                    textBoxSendCount.Text = (Convert.ToInt32(textBoxSendCount.Text) + richTextBoxForSendTest.Text.Length).ToString();
                }

            }
            catch (Exception ex)
            {
                // A failing send is reported as a warning box; the timer itself is not stopped.
                ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, ex.Message.ToString(), true);
            }
        }

        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonForSendTest_Click(object sender, EventArgs e)
        {
            // The port is the panel's; it is opened here as the burn opens it.
            if (!ISPBootLoaderUserControl.openSerial()) return;
            SerialPort serialPort1 = ISPBootLoaderUserControl.getSerialPort();
            // "0" or an empty box keeps the previous interval, which starts at 1000 ms; for
            // example "250" makes each tick 250 ms apart.
            if (richTextBoxForDLY.Text != "0" && !string.IsNullOrEmpty(richTextBoxForDLY.Text))
            {
                timer_ContinuousSend.Interval = Convert.ToInt32(richTextBoxForDLY.Text);
            }
            // With continuous mode checked, the button toggles the timer, and its caption ("发送数据"
            // or "结束") holds the current state.
            if (checkBoxForCMD1.Checked)
            {
                if (buttonForSendTest.Text == TranslationUtile.GetLanguage("发送数据"))
                {
                    buttonForSendTest.Text = TranslationUtile.GetLanguage("结束");
                    buttonForSendTest.BackColor = System.Drawing.Color.Red;
                    timer_ContinuousSend.Start();
                }
                else
                {
                    buttonForSendTest.Text = TranslationUtile.GetLanguage("发送数据");
                    buttonForSendTest.BackColor = System.Drawing.Color.Transparent;
                    timer_ContinuousSend.Stop();
                }
            }
            else
            {
                // The match is computed in both modes but only acts on the result when hex is
                // selected.
                Match mHex = reHexNumber.Match(richTextBoxForSendTest.Text);//验证输入的数据中是否有非法HEX16进制字符如GHIJKG
                if (HextxRadioButton.Checked == true)
                {
                    if (mHex.Success)
                    {
                        ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("存在非法的HEX值"), true);
                        return;
                    }
                }

                try
                {
                    if (HextxRadioButton.Checked)
                    {
                        byte[] tmp = StringToHex(richTextBoxForSendTest.Text);
                        ISPBootLoaderUserControl.SPO.serialPortSend(tmp, 0, tmp.Length);

                        // In hex mode the send counter grows by bytes sent, so "A1B2" adds 2.
                        textBoxSendCount.Text = (Convert.ToInt32(textBoxSendCount.Text) + tmp.Length).ToString();
                    }
                    else
                    {
                        byte[] tmp = serialPort1.Encoding.GetBytes(richTextBoxForSendTest.Text);
                        ISPBootLoaderUserControl.SPO.serialPortSend(tmp, 0, tmp.Length);
                        textBoxSendCount.Text = (Convert.ToInt32(textBoxSendCount.Text) + richTextBoxForSendTest.Text.Length).ToString();
                    }
                }
                catch (Exception ex)
                {
                    ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, ex.Message.ToString(), true);
                }
            }

        }

        private void richTextBoxForSendTest_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Enter in the send box runs the same code as the send button.
            if (e.KeyCode == Keys.Return && e.Control)
            {
                e.Handled = true;
                // The handler does not read sender or e, so passing nulls is enough.
                buttonForSendTest_Click(null, null);
            }
        }

        /// <summary>
        /// Wired to the hex button alone: it changes on both check and uncheck, so the text is
        /// converted once per switch.
        /// </summary>
        private void HextxRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (null == rb) return;
            typeChange(rb.Checked);
        }

        /// <summary>
        /// true converts the send text from ASCII to hex digit pairs; false converts hex back to
        /// characters, and text that is not hex stays as it is.
        /// </summary>
        private void typeChange(bool hex)
        {
            if (hex)
            {
                // ASCII encoding turns any non-ASCII character into '?' (0x3F), so "AB" becomes
                // "4142" and "é" becomes "3F".
                byte[] bytes = Encoding.ASCII.GetBytes(this.richTextBoxForSendTest.Text);
                this.richTextBoxForSendTest.Text = string.Empty;
                for (int i = 0; i < bytes.Length; i++)
                {
                    this.richTextBoxForSendTest.Text += bytes[i].ToString("X2");
                }
            }
            else
            {
                // Text that contains a non-hex character is left unchanged and a warning is shown,
                // even though the radio button has already switched to text.
                if (reHexNumber.Match(this.richTextBoxForSendTest.Text).Success)
                {
                    ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("存在非法的HEX值"), true);
                    return;
                }
                byte[] bytes = this.StringToHex(this.richTextBoxForSendTest.Text);
                this.richTextBoxForSendTest.Text = string.Empty;
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Each byte becomes the char with the same code, so "4142" turns back into
                    // "AB".
                    this.richTextBoxForSendTest.Text += ((char)bytes[i]).ToString();
                }
            }
        }

        /// <summary>
        /// Resets only the counters; the received text stays.
        /// </summary>
        private void buttonCleanCount_Click(object sender, EventArgs e)
        {
            textBoxSendCount.Text = "0";
            textBoxRecCount.Text = "0";
        }

        private void buttonCleanRece_Click(object sender, EventArgs e)
        {
            richTextBoxReceData.Text = "";
        }

        /// <summary>
        /// Moves the caret to the end after each change so the newest received data stays in view.
        /// </summary>
        private void richTextBoxReceData_TextChanged(object sender, EventArgs e)
        {
            richTextBoxReceData.SelectionStart = richTextBoxReceData.Text.Length;//鼠标定位到文本最后
            richTextBoxReceData.ScrollToCaret();//滚动到光标处
        }

        /// <summary>
        /// 接受来自主界面的数据
        /// </summary>
        /// <param name="msg">数据</param>
        public void receiveMsg(byte[] msg)
        {
            // The panel reads its port on another thread.
            if (InvokeRequired)
            {
                // Runs this same method again on the UI thread with the same array and returns, so
                // no control is touched from the reading thread.
                BeginInvoke(new Action<byte[]>(receiveMsg), msg);
                return;
            }

            // The receive counter counts bytes, whatever the display format.
            textBoxRecCount.Text = (Convert.ToInt32(textBoxRecCount.Text) + msg.Length).ToString();
            // The display format follows the panel's receive setting, not this form's hex or text
            // radio buttons.
            if (ISPBootLoaderUserControl.ReceiveMsgIsHex())
            {
                richTextBoxReceData.AppendText(Methods.ByteTo16Str(msg));
            }
            else
            {
                // Text mode decodes with Encoding.Default, while sending encodes with the port's
                // Encoding.
                richTextBoxReceData.AppendText(Encoding.Default.GetString(msg));
            }
        }
    }
}
