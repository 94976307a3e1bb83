/*
 * Saves and loads an encryption key as a single KEY= line in a .k file, and limits key typing to
 * hex characters. It also sends test data over serialPort1, either as raw text or as parsed hex
 * bytes, and keeps a running count of what was sent. When the hex/text mode changes, the content
 * of richTextBoxForSendTest is converted between the two forms, so how that box is read depends on
 * whether HextxRadioButton is checked. Two layouts, key mode and burn mode, are swapped by
 * attaching and detaching tab pages and showing or hiding panels. Exceptions are shown through
 * m_Form.messageBoxShowStr rather than rethrown.
 */
using System;
using System.IO;
using System.Collections;
using BaseLib;
using System.Windows.Forms;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Text;
using TX.Framework.WindowUI.Forms;
using TX.Framework.WindowUI.Controls;

namespace JalvoDex
{
	public partial class BootLoadUserControl : BaseUserControl
	{
        /* 
         * 写加密密钥
        */

        private void buttonForEncryptionSave_Click(object sender, EventArgs e)
        {
            String encryptionConfigFileName="";
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = "保存密钥|*.k";
            fileDialog.FilterIndex = 1;
            fileDialog.RestoreDirectory = true;

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                encryptionConfigFileName = fileDialog.FileName.ToString();
                string fileName = encryptionConfigFileName.Substring(encryptionConfigFileName.LastIndexOf("\\") + 1);

                try
                {
                    // Opening with append set to false overwrites any existing key file, leaving
                    // one line such as KEY=0A1B.
                    using (StreamWriter fs = new StreamWriter(encryptionConfigFileName, false))
                    {
                        fs.WriteLine("KEY=" + richTextBoxEncryption.Text);
                    }
                }
                catch (System.Exception ex)
                {
                    // Failures to open or write the file are reported in the parent form's message
                    // box and then swallowed.
                    m_Form.messageBoxShowStr(LOG_LEVEL.LEVEL_ERROR, ex.Message.ToString(), true);
                }
            }
        }

        /* 
         * 读加密密钥
         */
        private void buttonForEncryptionLoad_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
            fd.Title = "请选择要打开的文件";
            fd.Multiselect = true;

            fd.Filter = "导入密钥|*.k";
            fd.FilterIndex = 1;
            fd.RestoreDirectory = true;

            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                String encryptionConfigFileName = fd.FileName;
                string fileName = fd.SafeFileName;
                // Every key=value line of the file is collected here, but only the KEY entry is
                // used afterwards.
                Hashtable myEncryptionTable = new Hashtable();

                if (File.Exists(encryptionConfigFileName))
                {
                    try
                    {
                        string content = "";
                        string[] keyValuePair = new string[2];

                        using (StreamReader sr = new StreamReader(encryptionConfigFileName))
                        {
                            content = sr.ReadLine();
                            while (content != null)
                            {
                                // Split cuts at every '=', so only the text between the first and
                                // second '=' becomes the value. A line without '=' makes index 1
                                // throw, and a repeated key makes Hashtable.Add throw; both end in
                                // the catch below.
                                keyValuePair = content.Split('=');
                                myEncryptionTable.Add(keyValuePair[0], (keyValuePair[1]));
                                content = sr.ReadLine();
                            }
                            sr.Close();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        m_Form.messageBoxShowStr(LOG_LEVEL.LEVEL_ERROR, ex.Message.ToString(), true);
                    }
                    
                    // This check also runs after a read error, so a KEY read before the failing
                    // line is still applied. When there is no KEY, the box is cleared.
                    if (myEncryptionTable.ContainsKey("KEY"))
                        richTextBoxEncryption.Text = myEncryptionTable["KEY"].ToString();
                    else
                        richTextBoxEncryption.Text = "";
                }
            }
        }

        private void richTextBoxEncryption_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits, backspace (code 8) and uppercase A to F get through; lowercase a to f
            // and all other keys are swallowed by setting Handled.
            if ((!((char.IsNumber(e.KeyChar) || (e.KeyChar == (char)8)) || ((e.KeyChar >= 'A') && (e.KeyChar <= 'F')))))
            {
                e.Handled = true;
            }
        }

        //16进制字符串转换为字节数组 
        private byte[] StringToHex(string str) 
        { 
        // Integer division drops an odd trailing character, so "4A1" gives len 1 and the single
        // byte 0x4A. An empty string gives an empty array.
        int len = str.Length / 2; 
        byte[] bt = new byte[len];

        for (int i = 0; i < len; i++)
        {
                // Each two-character slice is parsed in base 16, and a slice that is not hex makes
                // Convert.ToByte throw a FormatException.
                bt[i] = Convert.ToByte(str.Substring(i * 2, 2), 16); 
        } 

        return bt; 
        } 


        /* 
         * 发送测试串口数据
         * */
        private void buttonForSendTest_Click(object sender, EventArgs e)
        {
            // Going by the error it raises, a successful match means the text holds a character
            // that is not valid hex. The check only blocks sending in hex mode.
            Match match = reHexNumber.Match(richTextBoxForSendTest.Text);

            if (HextxRadioButton.Checked)
            {
                if (match.Success)
                {
                    m_Form.messageBoxShowStr(LOG_LEVEL.LEVEL_ERROR, "存在非法的HEX值", true);

                    return;
                }
            }
            
            try
            {
                if (HextxRadioButton.Checked)
                {
                   
                    byte[] sendData = StringToHex(richTextBoxForSendTest.Text);
                    serialPort1.Write(sendData, 0, sendData.Length);

                    // The counter grows by the number of bytes written. It is updated only after
                    // Write returns, so a failed write leaves it unchanged, and counter text that
                    // is not numeric throws into the catch below.
                    textBoxSendCount.Text = (Convert.ToInt32(textBoxSendCount.Text) + sendData.Length).ToString();
                }
                else
                {
                    // In text mode the string goes out through the port's own encoding, while the
                    // counter adds the character count rather than an encoded byte count.
                    serialPort1.Write(richTextBoxForSendTest.Text);
                    textBoxSendCount.Text = (Convert.ToInt32(textBoxSendCount.Text) + richTextBoxForSendTest.Text.Length).ToString();
                }
            }
            catch (System.Exception ex)
            {
                m_Form.messageBoxShowStr(LOG_LEVEL.LEVEL_ERROR, ex.Message.ToString(), true);
            }
        }

        //发送数据转换
        private void sendTypeChanged(bool hex)
        {

            if (hex)
            {
                // Going to hex, ASCII encoding gives one byte per char, with non-ASCII chars
                // becoming '?'. Each byte is then written as two uppercase digits, so "AB" becomes
                // "4142".
                byte[] str = System.Text.Encoding.ASCII.GetBytes(richTextBoxForSendTest.Text);
                richTextBoxForSendTest.Text = string.Empty;
                for (int i = 0; i < str.Length; i++)
                {
                    richTextBoxForSendTest.Text += str[i].ToString("X2");
                }
            }
            else
            {
                // Each byte becomes one char, so "4142" turns back into "AB". Text that is not hex
                // stays as it is.
                if (reHexNumber.Match(richTextBoxForSendTest.Text).Success)
                {
                    // When the hex is invalid, the box keeps its hex text and nothing is
                    // converted.
                    m_Form.messageBoxShowStr(LOG_LEVEL.LEVEL_ERROR, "存在非法的HEX值", true);
                    return;
                }
                byte[] str = StringToHex(richTextBoxForSendTest.Text);
                richTextBoxForSendTest.Text = string.Empty;

                for (int i = 0; i < str.Length; i++)
                {
                    richTextBoxForSendTest.Text += (char)str[i];
                }
            }
        }

        private void comboBoxForSendType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This repeats the conversion in sendTypeChanged but takes the direction from the
            // radio button's current state instead of a parameter, so it converts again every time
            // it fires.
            if(HextxRadioButton.Checked)
            {
                byte[] str = System.Text.Encoding.ASCII.GetBytes(richTextBoxForSendTest.Text);
                richTextBoxForSendTest.Text = string.Empty;
                for (int i = 0; i < str.Length; i++)
                {
                    richTextBoxForSendTest.Text += str[i].ToString("X2");
                }
            }
            else
            {
                if (reHexNumber.Match(richTextBoxForSendTest.Text).Success)
                {
                    m_Form.messageBoxShowStr(LOG_LEVEL.LEVEL_ERROR, "存在非法的HEX值", true);
                    return;
                }
                byte[] str = StringToHex(richTextBoxForSendTest.Text);
                richTextBoxForSendTest.Text = string.Empty;

                for (int i = 0; i < str.Length; i++)
                {
                    richTextBoxForSendTest.Text += (char)str[i];
                }
            }
        }

        private void richTextBoxForSendTest_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Enter sends the box content: the key is marked handled and the send handler is
            // called with null arguments, which it never reads.
            if (e.KeyCode == Keys.Return && e.Control)
            {
                e.Handled = true;
                buttonForSendTest_Click(null, null);
            }
        }

        private void fileEncryptionButton_Click(object sender, EventArgs e)
        {
            encryMode();
        }

        private void burnWinButton_Click(object sender, EventArgs e)
        {
            burnMode();
        }

        private void encryMode()
        {
            this.panel11.Hide();
            this.panel1.Hide();
            // Setting a tab page's Parent to null removes it from tabControl1, so only tabPage3
            // remains and index 0 selects it.
            this.tabPage1.Parent = null;
            this.tabPage2.Parent = null;
            this.tabPage3.Parent = this.tabControl1;
            this.tabControl1.SelectedIndex = 0;
        }

        private void burnMode() {
            this.panel11.Show();
            this.panel1.Show();
            // Re-attached pages are appended, so tabPage1 is attached first and index 0 selects
            // it.
            this.tabPage1.Parent = this.tabControl1;
            this.tabPage2.Parent = this.tabControl1;
            // Detaching tabPage3 means this layout shows only the two burn pages, together with
            // the panels hidden in key mode.
            this.tabPage3.Parent = null;
            this.tabControl1.SelectedIndex = 0;
        }


        #region AutoSize
        private void BootLoadUserControl_Resize(object sender, System.EventArgs e)
        {
        }
        #endregion

        private void HextxRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // This runs both when the button is checked and when it is unchecked. Checking
            // converts the send box text to hex, unchecking converts it back to plain text, and a
            // sender that is not a TXRadioButton is ignored.
            TXRadioButton rad = sender as TXRadioButton;
            if (rad == null)
                return;

            if (rad.Checked)
                sendTypeChanged(true);
            else
                sendTypeChanged(false);
        }

        private void button_SendCMD1_Click(object sender, EventArgs e)
        {

        }

        private void button_SendCMD2_Click(object sender, EventArgs e)
        {

        }

        private void button_SendCMD3_Click(object sender, EventArgs e)
        {

        }

        private void button_SendCMD4_Click(object sender, EventArgs e)
        {

        }
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when disposing is true, and the base class
            // cleanup runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
