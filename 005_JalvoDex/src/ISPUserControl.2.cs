/*
 * Encrypts or decrypts the hex bytes in richTextBoxCode with a 64-bit key taken from
 * richTextBoxEncryption, then saves the result as an Intel HEX file built line by line through
 * HexValueDeal. It also generates, saves and loads that key as a "KEY=" line in a .k file.
 * SendOneCMD frames serial commands, taking the baud rate from comboBoxSeriaBaud and the sector
 * count from getSector. If a frame cannot be built or written, it stops the timers, closes
 * serialPort1, resets the port UI and aborts UpdataThread. The timer ticks only set
 * RollRefreshFlag or delayTimeFlag, and other handlers later read and clear these flags.
 */
using BaseLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using TX.Framework.WindowUI.Controls;
using System.Management;

namespace JalvoDex
{
    /// <summary>
    /// AOSP_ISP用户控件
    /// </summary>
    public partial class ISPUserControl : BaseUserControl
    {
        /// <summary>
        /// Parses the code text into bytes, pads it to a multiple of 4, and encrypts each 4-byte
        /// group in place. It then lays the bytes out 16 per line and writes each line as one HEX
        /// data record.
        /// </summary>
        private void buttonForEncryption_Click(object sender, EventArgs e)
        {
            if (richTextBoxCode.Text != "")
            {
                // Newlines become spaces, so _16strToHex sees the whole box as one space-separated
                // hex string.
                string strSplit = this.richTextBoxCode.Text.Replace("\n", " ");

                byte[] dataToEncrypt = Methods._16strToHex(strSplit);
                List<byte> dataList = new List<byte>();
                for (int i = 0; i < dataToEncrypt.Length; i++)
                {
                    dataList.Add(dataToEncrypt[i]);
                }


                // Pads with zero bytes up to a multiple of 4. For example, 10 bytes give 4 - 2 =
                // 2, so 2 zeros are added and the total is 12. With 8 bytes the result is 4, which
                // is the no-padding case.
                int numOfFill = 4 - dataToEncrypt.Length % 4;
                if (numOfFill != 4)
                {
                    for (int i = 0; i < numOfFill; i++)
                    {
                        dataList.Add(0x00);
                    }
                }

                dataToEncrypt = dataList.ToArray();

                ushort[] keyForEncrypt = new ushort[4];

                // An empty key stops the handler with a warning before any dialog opens or any
                // file is written.
                if (this.richTextBoxEncryption.Text.Trim() == "") { mForm.messageBoxShowStr(LOG_LEVEL.WARN, "密钥不能为空!"); return; }
                string regEx = "^0*(?=.)";
                string _replace = "";
                // Strips leading zeros from the key text, keeping at least one digit, before
                // parsing it as a 64-bit hex number.
                string result = System.Text.RegularExpressions.Regex.Replace(this.richTextBoxEncryption.Text, regEx, _replace);

                // Example: "0123456789ABCDEF" becomes the value 0x0123456789ABCDEF. Shifting by
                // 48, 32, 16 and 0 bits gives key words 0x0123, 0x4567, 0x89AB and 0xCDEF. The
                // (ushort) cast keeps only the low 16 bits of each shift.
                UInt64 keyForEncryptUl = Convert.ToUInt64(result, 16);
                for (int i = 0; i < 4; i++)
                {
                    keyForEncrypt[i] = (ushort)(keyForEncryptUl >> 16 * (3 - i));
                }

                // Padding guarantees the length divides by 4. Encrypt receives each byte by ref,
                // so dataToEncrypt is changed in place.
                int encryptTimes = dataToEncrypt.Length / 4;

                for (int i = 0; i < encryptTimes; i++)
                {
                    Encrypt(ref dataToEncrypt[0 + i * 4], ref dataToEncrypt[1 + i * 4], ref dataToEncrypt[2 + i * 4], ref dataToEncrypt[3 + i * 4], keyForEncrypt);
                }

                // Each full line holds 16 bytes as two-digit uppercase hex, separated by spaces
                // and ending in '\n'.
                StringBuilder strBuilder = new StringBuilder(65536);
                int lineNum = dataToEncrypt.Length / 16; int i1 = 0;
                for (; i1 < lineNum; i1++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        strBuilder.Append(dataToEncrypt[j + 16 * i1].ToString("X2"));

                        if (j == 15)
                            strBuilder.Append('\n');
                        else
                            strBuilder.Append(' ');
                    }
                }

                // Bytes past the last full line go on one shorter final line, each followed by a
                // space. For example, 20 bytes give one full line plus a line of 4 bytes.
                int remainBytes = dataToEncrypt.Length - lineNum * 16;

                for (int j = 0; j < remainBytes; j++)
                {
                    strBuilder.Append(dataToEncrypt[j + 16 * lineNum].ToString("X2"));
                    strBuilder.Append(' ');
                }

                string encryptedString = strBuilder.ToString();


                string file1 = "";
                // Each element becomes one data record, and line n is given address n*16, so the
                // addresses start at 0 and follow each other (past 64K in the next 64K block).
                string[] dataBuff = encryptedString.Trim('\n').Trim(' ').Split('\n');
                // If the dialog is cancelled, nothing is written and the encrypted bytes are
                // discarded.
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "生成密文|*.hex";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.RestoreDirectory = true;
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    file1 = saveFileDialog1.FileName.ToString(); //返回文件的完整路径　 
                    string fileNameExt = file1.Substring(file1.LastIndexOf("\\") + 1);

                    // The false argument overwrites any existing file at that path.
                    using (StreamWriter sr = new StreamWriter(file1, false))
                    {
                        for (i1 = 0; i1 < dataBuff.Length; i1++)
                        {
                            // Each 64K block after the first starts with an extended linear address
                            // record (type 04), e.g. ":020000040001F9" before line 4096.
                            if (i1 > 0 && i1 % 4096 == 0)
                                sr.WriteLine(":02000004" + (i1 / 4096).ToString("X4") + ((byte)(0xFA - i1 / 4096 / 256 - i1 / 4096 % 256)).ToString("X2"));
                            if (HexValueDeal(dataBuff[i1], (i1 * 16 % 65536).ToString("X4")) != "")
                            {
                                sr.WriteLine(HexValueDeal(dataBuff[i1], (i1 * 16 % 65536).ToString("X4")));
                            }
                        }
                        // The Intel HEX end-of-file record is always written last.
                        sr.WriteLine(":00000001FF");
                    }
                }
            }
            else
            {
                // Runs when the code box is empty; no key check or file dialog takes place.
                mForm.messageBoxShowStr(LOG_LEVEL.WARN, "请先导入文件!");
            }
        }

        /// <summary>
        /// Treats the four bytes as two big-endian 16-bit values and runs 32 rounds on them with
        /// the four key words. It writes the results back through the same ref bytes, so the
        /// caller's array changes in place.
        /// </summary>
        private void Decrypt(ref byte firstChunk0, ref byte firstChunk1, ref byte secondChunk0, ref byte secondChunk1, ushort[] key)
        {
            ushort i;
            // The high byte comes first: bytes 0x12 and 0x34 give 0x1234.
            ushort _v = Convert.ToUInt16((firstChunk0 << 8) + firstChunk1);
            ushort _v1 = Convert.ToUInt16((secondChunk0 << 8) + secondChunk1);
            const ushort delta = 0x9e37;
            // The starting sum is delta times 32 truncated to 16 bits: 0x9e37 << 5 = 0x13C6E0,
            // which becomes 0xC6E0. After 32 subtractions of delta, sum is back to 0 modulo 65536.
            ushort sum = unchecked((ushort)(delta << 5));
            // Each round updates _v1 first, using _v, key[2] and key[3]. It then updates _v from
            // the new _v1, using key[0] and key[1], and finally lowers sum by delta.
            for (i = 0; i < 0x20; i++)
            {
                _v1 = (ushort)(_v1 - (ushort)((_v + key[2]) ^ (_v + sum) ^ ((_v >> 5) + key[3])));
                _v = (ushort)(_v - ((ushort)((_v1 << 4) + key[0]) ^ (_v1 + sum) ^ (_v1 + key[1])));
                sum -= delta;
            }

            // Splits the two 16-bit results back into bytes, high byte first, matching how they
            // were read.
            firstChunk0 = (byte)(_v >> 8);
            firstChunk1 = (byte)(_v);
            secondChunk0 = (byte)(_v1 >> 8);
            secondChunk1 = (byte)(_v1);
        }

        /// <summary>
        /// Works like the encrypt handler: same parsing, padding, key handling, 16-byte lines and
        /// HEX file output. The only differences are that Decrypt runs on each 4-byte group and the
        /// dialog filter is different.
        /// </summary>
        private void buttonForDecrypt_Click(object sender, EventArgs e)
        {
            if (richTextBoxCode.Text != "")
            {
                string strSplit = this.richTextBoxCode.Text.Replace("\n", " ");

                byte[] dataToDecrypt = Methods._16strToHex(strSplit);

                List<byte> dataList = new List<byte>();
                for (int i = 0; i < dataToDecrypt.Length; i++)
                {
                    dataList.Add(dataToDecrypt[i]);
                }

                // Pads to a multiple of 4 so that every Decrypt call has four bytes. This means a
                // file that was already padded keeps its length.
                int numOfFill = 4 - dataToDecrypt.Length % 4;
                if (numOfFill != 4)
                {
                    for (int i = 0; i < numOfFill; i++)
                    {
                        dataList.Add(0x00);
                    }
                }

                dataToDecrypt = dataList.ToArray();

                ushort[] keyForDecrypt = new ushort[4];

                if (this.richTextBoxEncryption.Text.Trim() == "") { mForm.messageBoxShowStr(LOG_LEVEL.WARN, "密钥不能为空!"); return; }
                string regEx = "^0*(?=.)";
                string _replace = "";
                // Leading zeros are stripped but one character is always kept. For example, "000A"
                // becomes "A" and "0000" becomes "0".
                string result = System.Text.RegularExpressions.Regex.Replace(this.richTextBoxEncryption.Text, regEx, _replace);

                UInt64 keyForDecryptUl = Convert.ToUInt64(result, 16);
                for (int i = 0; i < 4; i++)
                {
                    // The first four hex digits of the 16-digit key become keyForDecrypt[0] and
                    // the last four become keyForDecrypt[3].
                    keyForDecrypt[i] = (ushort)(keyForDecryptUl >> 16 * (3 - i));
                }

                int decryptTimes = dataToDecrypt.Length / 4;

                // Each group is rewritten in the array through the ref arguments.
                for (int i = 0; i < decryptTimes; i++)
                {
                    Decrypt(ref dataToDecrypt[0 + i * 4], ref dataToDecrypt[1 + i * 4], ref dataToDecrypt[2 + i * 4], ref dataToDecrypt[3 + i * 4], keyForDecrypt);
                }

                // Uses the same layout as the encrypt path: 16 bytes per line and a shorter last
                // line.
                StringBuilder strBuilder = new StringBuilder(65536);
                int lineNum = dataToDecrypt.Length / 16; int i1 = 0;
                for (; i1 < lineNum; i1++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        strBuilder.Append(dataToDecrypt[j + 16 * i1].ToString("X2"));

                        if (j == 15)
                            strBuilder.Append('\n');
                        else
                            strBuilder.Append(' ');
                    }
                }

                int remainBytes = dataToDecrypt.Length - lineNum * 16;

                for (int j = 0; j < remainBytes; j++)
                {
                    strBuilder.Append(dataToDecrypt[j + 16 * lineNum].ToString("X2"));
                    strBuilder.Append(' ');
                }

                string encryptedString = strBuilder.ToString();


                string file1 = "";
                // When the length is a multiple of 16, the text ends in '\n' and Trim('\n')
                // removes it. Otherwise it ends in a space and Trim(' ') removes that. Either way,
                // Split('\n') then gives one element per output line.
                string[] dataBuff = encryptedString.Trim('\n').Trim(' ').Split('\n');
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "生成明文|*.hex";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.RestoreDirectory = true;
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    file1 = saveFileDialog1.FileName.ToString(); //返回文件的完整路径　 
                    string fileNameExt = file1.Substring(file1.LastIndexOf("\\") + 1);

                    using (StreamWriter sr = new StreamWriter(file1, false))
                    {
                        // Uses the same address and type 04 scheme as the encrypt path.
                        for (i1 = 0; i1 < dataBuff.Length; i1++)
                        {
                            // Each 64K block after the first starts with an extended linear address
                            // record (type 04), e.g. ":020000040001F9" before line 4096.
                            if (i1 > 0 && i1 % 4096 == 0)
                                sr.WriteLine(":02000004" + (i1 / 4096).ToString("X4") + ((byte)(0xFA - i1 / 4096 / 256 - i1 / 4096 % 256)).ToString("X2"));
                            if (HexValueDeal(dataBuff[i1], (i1 * 16 % 65536).ToString("X4")) != "")
                            {
                                sr.WriteLine(HexValueDeal(dataBuff[i1], (i1 * 16 % 65536).ToString("X4")));
                            }
                        }
                        // The end-of-file record closes every file this handler writes.
                        sr.WriteLine(":00000001FF");
                    }
                }
            }
            else
            {
                // Shown when there is no code text to decrypt.
                mForm.messageBoxShowStr(LOG_LEVEL.WARN, "请先导入文件!");
            }
        }

        /// <summary>
        /// Fills the key box with 8 cryptographic random bytes.
        /// </summary>
        private void buttonForGenerator_Click(object sender, EventArgs e)
        {
            byte[] tmp = new byte[8];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(tmp);
            }

            // BitConverter gives "AB-CD-..."; removing the dashes leaves 16 uppercase hex digits,
            // which is exactly the width that Convert.ToUInt64 reads as the key.
            richTextBoxEncryption.Text = BitConverter.ToString(tmp).Replace("-", "");
        }

        /// <summary>
        /// Writes the current key box text to a .k file chosen by the user, replacing any existing
        /// file.
        /// </summary>
        private void buttonForEncryptionSave_Click(object sender, EventArgs e)
        {
            string file = "";
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "保存密钥|*.k";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;
            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                file = saveFileDialog1.FileName.ToString(); //返回文件的完整路径　 
                string fileNameExt = file.Substring(file.LastIndexOf("\\") + 1);
                try
                {
                    using (StreamWriter sr = new StreamWriter(file, false))
                    {
                        // The single line "KEY=<text>" is the format that
                        // buttonForEncryptionLoad_Click reads back.
                        sr.WriteLine("KEY=" + this.richTextBoxEncryption.Text);
                    }
                }
                catch (Exception ex)
                {
                    // Write errors are only reported in the UI; the key box is left unchanged.
                    mForm.messageBoxShowStr(LOG_LEVEL.WARN, ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Reads name=value lines from the chosen .k file and copies the KEY value into the key
        /// box.
        /// </summary>
        private void buttonForEncryptionLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog openfiledialog = new OpenFileDialog();
            openfiledialog.Title = "请选择要打开的文件";
            openfiledialog.Multiselect = true;//该值确定是否可以选择多个文件
            openfiledialog.Filter = "导入密钥|*.k";
            openfiledialog.FilterIndex = 1;
            openfiledialog.RestoreDirectory = true;
            if (openfiledialog.ShowDialog() == DialogResult.OK)
            {
                string file = openfiledialog.FileName;//返回文件的完整路径
                string fileNameExt = openfiledialog.SafeFileName;
                // Collects each line's name and value so the KEY entry can be looked up after
                // reading.
                Hashtable to = new Hashtable();
                if (File.Exists(file))
                {
                    try
                    {
                        string strLine = "";
                        string[] aryLine = new string[2];
                        using (StreamReader sr = new StreamReader(file))
                        {
                            strLine = sr.ReadLine();
                            while (strLine != null)
                            {
                                // The value is the text between the first and second '='. For
                                // example, "KEY=AB=CD" yields "AB". A line with no '=' throws on
                                // aryLine[1], and a repeated name throws from Hashtable.Add. In
                                // both cases the catch below ends the reading.
                                aryLine = strLine.Split(new char[] { '=' });
                                to.Add(aryLine[0], aryLine[1]);
                                strLine = sr.ReadLine();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        mForm.messageBoxShowStr(LOG_LEVEL.WARN, ex.Message.ToString());
                    }

                    // Runs even after an exception, so entries read before the error still count.
                    // If no KEY entry exists, the key box is cleared.
                    if (to.ContainsKey("KEY"))
                        richTextBoxEncryption.Text = to["KEY"].ToString();
                    else
                        richTextBoxEncryption.Text = "";
                }
            }
        }

        /// <summary>
        /// Only digits, backspace (char 8) and uppercase A to F get through, which keeps typed keys
        /// parseable as hex. Lowercase letters are rejected.
        /// </summary>
        private void richTextBoxEncryption_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(char.IsNumber(e.KeyChar)) && e.KeyChar != (char)8 && (e.KeyChar < 'A' || e.KeyChar > 'F'))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Each tick allows one auto-scroll, so the receive box scrolls at most once per timer
        /// interval however often text arrives.
        /// </summary>
        private void timer_RollRefresh_Tick(object sender, EventArgs e)
        {
            RollRefreshFlag = true;
        }

        /// <summary>
        /// Consumes the flag set by timer_RollRefresh_Tick. Text changes between ticks do not
        /// scroll the box.
        /// </summary>
        private void richTextBoxReceData_TextChanged(object sender, EventArgs e)
        {
            if (RollRefreshFlag)
            {
                RollRefreshFlag = false;

                // Places the caret at the end of the text so that ScrollToCaret shows the latest
                // data.
                this.richTextBoxReceData.SelectionStart = this.richTextBoxReceData.Text.Length;

                this.richTextBoxReceData.ScrollToCaret();
            }
        }

        /// <summary>
        /// Appends the given text to the run result box without adding a separator.
        /// </summary>
        public void t1(string s)
        {
            richTextBoxRunResult.Text += s;
        }

        /// <summary>
        /// A new baud rate is applied to serialPort1 only while the port is open; when it is
        /// closed, the state display is just refreshed.
        /// </summary>
        private void comboBoxSeriaBaud_TextChanged(object sender, EventArgs e)
        {
            if (!serialPort1.IsOpen)
            {
                DisplayPortState(PortState.关闭);
                return;
            }
            serialPort1.BaudRate = Convert.ToInt32(comboBoxSeriaBaud.Text.Trim());
            DisplayPortState(PortState.打开);
        }

        /// <summary>
        /// Builds a frame made of 0x68, the command byte, a two-byte big-endian length, the
        /// payload, a one-byte sum and 0x16, then writes it to serialPort1. A failure while
        /// building or sending tears down the timers, port and update thread.
        /// </summary>
        private void SendOneCMD(uint CMD, byte[] DataBuff)
        {
            // Any buffered UartDataList bytes are dropped before each new frame.
            if (UartDataList != null && UartDataList.ToArray().Length != 0)
            {
                UartDataList.Clear();
            }
            string errInfo = "";
            uint SUM = 0;
            List<byte> CMDList = new List<byte>();
            // Every frame starts with 0x68. A CMD value not listed below adds nothing more before
            // the checksum.
            CMDList.Add(0x68);
            switch (CMD)
            {
                case 0x01:
                    CMDList.Add(0x01);
                    CMDList.Add(0x00);
                    CMDList.Add(0x00);
                    break;
                case 0x0f:
                    CMDList.Add(0x0f);
                    CMDList.Add(0x00);
                    CMDList.Add(0x00);
                    break;
                case 0x22:
                    CMDList.Add(0x22);
                    // The length of DataBuff goes in as two bytes, high first. For example, 300
                    // bytes become 0x01 and 0x2C.
                    CMDList.Add(Convert.ToByte((DataBuff.Length / 256)));
                    CMDList.Add(Convert.ToByte((DataBuff.Length % 256)));
                    try
                    {
                        for (uint i = 0; i < DataBuff.Length; i++)
                        {
                            CMDList.Add(Convert.ToByte((DataBuff[i])));
                        }
                    }
                    catch
                    {

                    }
                    break;
                case 0x30:
                    CMDList.Add(0x30);
                    CMDList.Add(0x00);
                    CMDList.Add(0x04);
                    CMDList.Add(Convert.ToByte((DataBuff[0])));
                    CMDList.Add(Convert.ToByte((DataBuff[1])));
                    CMDList.Add(Convert.ToByte((DataBuff[2])));
                    CMDList.Add(Convert.ToByte((DataBuff[3])));
                    break;
                case 0x25:
                    CMDList.Add(0x25);
                    CMDList.Add(0x00);
                    CMDList.Add(0x02);
                    // The payload is CurrentIC.ICFrequency divided by the baud rate, sent high
                    // byte first. For example, 24000000 / 115200 = 208, which gives 0x00 and 0xD0.
                    CMDList.Add(Convert.ToByte(((CurrentIC.ICFrequency / Convert.ToUInt32(comboBoxSeriaBaud.Text)) / 256) % 256));
                    CMDList.Add(Convert.ToByte(((CurrentIC.ICFrequency / Convert.ToUInt32(comboBoxSeriaBaud.Text)) % 256) % 256));
                    break;
                case 0x35:
                    CMDList.Add(0x35);
                    CMDList.Add(0x00);
                    CMDList.Add(0x04);
                    // Sends the baud rate as four big-endian bytes. For example, 115200 =
                    // 0x0001C200 gives 00 01 C2 00.
                    CMDList.Add(Convert.ToByte(((Convert.ToUInt32(comboBoxSeriaBaud.Text) / (256 * 256 * 256)) % 256)));
                    CMDList.Add(Convert.ToByte(((Convert.ToUInt32(comboBoxSeriaBaud.Text) / (256 * 256)) % 256)));
                    CMDList.Add(Convert.ToByte(((Convert.ToUInt32(comboBoxSeriaBaud.Text) / 256) % 256)));
                    CMDList.Add(Convert.ToByte(((Convert.ToUInt32(comboBoxSeriaBaud.Text) % 256) % 256)));
                    break;
                case 0x03:
                    CMDList.Add(0x03);
                    CMDList.Add(0x00);
                    CMDList.Add(0x00);
                    break;
                case 0x04:
                    CMDList.Add(0x04);
                    CMDList.Add(0x00);
                    CMDList.Add(0x00);
                    break;
                case 0x06:
                    CMDList.Add(0x06);
                    CMDList.Add(0x00);
                    CMDList.Add(0x02);
                    // getSector supplies the two-byte sector count. On failure it returns null and
                    // sets errInfo, which sends the method down the abort path below.
                    byte[] SectorCount = getSector(ref errInfo);
                    if (null != SectorCount)
                    {
                        foreach (byte b in SectorCount)
                        {
                            byte TempData = b;
                            CMDList.Add((byte)TempData);
                        }

                    }

                    break;
                case 0x07:
                    CMDList.Add(0x07);
                    CMDList.Add(0x00);
                    CMDList.Add(0x04);
                    if (DataBuff != null)
                    {
                        CMDList.Add(Convert.ToByte(DataBuff[0]));
                        CMDList.Add(Convert.ToByte(DataBuff[1]));
                        CMDList.Add(Convert.ToByte(DataBuff[2]));
                        CMDList.Add(Convert.ToByte(DataBuff[3]));
                    }
                    break;
            }

            // A non-empty errInfo means the payload could not be built, so the frame is never
            // written.
            if (!string.IsNullOrEmpty(errInfo))
            {
                richTextBoxRunResult.Text += errInfo;
                // The teardown is queued with BeginInvoke and the method returns at once. The
                // teardown stops every timer, closes the port, resets the open button and state
                // display, and aborts UpdataThread.
                BaseUserControl.InvokeDelegate _inv = delegate
                {
                    updateApptxButton.BackColor = System.Drawing.SystemColors.Control;
                    timer_AnalysisInterval.Stop();
                    timer_Handshake.Stop();
                    timer_OverTime.Stop();
                    try
                    {
                        timer_waitTime.Stop();
                    }
                    catch
                    {

                    }

                    timer_OverTime.Enabled = false;
                    timer_OverTime.Close();

                    if (serialPort1 != null && serialPort1.IsOpen) serialPort1.Close();

                    isSetProperty = false;
                    button_OpenSerial.Text = "打开串口";
                    DisplayPortState(PortState.关闭);
                    UpdataThread.Abort();
                };
                this.BeginInvoke(_inv);
                return;
            }

            // The sum covers every byte so far, including 0x68, the command and the length bytes.
            foreach (byte b in CMDList)
            {
                byte TempData0 = b;
                SUM += (uint)TempData0;
            }

            // Only the low 8 bits of the sum are kept. For example, command 0x01 gives 68 01 00
            // 00, whose sum is 0x69, so the frame is 68 01 00 00 69 16.
            CMDList.Add((byte)(SUM));
            CMDList.Add((byte)0x16);
            byte[] CMDBuff = CMDList.ToArray();
            Log.LOGD("CMD is " + CMD);
            try
            {
                // Only 0x22 frames have their full byte content logged.
                if (CMD == 0x22) Log.LOGD("serialPort1.Write is ", CMDBuff);
                serialPort1.Write(CMDBuff, 0, CMDBuff.Length);
            }
            catch (Exception ex)
            {
                // When the write throws, the same teardown as the errInfo path runs, but directly
                // rather than through BeginInvoke.
                BaseLib.Log.LOGE(ex);
                updateApptxButton.BackColor = System.Drawing.SystemColors.Control;
                timer_AnalysisInterval.Stop();
                timer_Handshake.Stop();
                timer_OverTime.Stop();
                try
                {
                    timer_waitTime.Stop();
                }
                catch
                {

                }

                timer_OverTime.Enabled = false;
                timer_OverTime.Close();

                if (serialPort1 != null && serialPort1.IsOpen) serialPort1.Close();

                isSetProperty = false;
                button_OpenSerial.Text = "打开串口";
                DisplayPortState(PortState.关闭);

                UpdataThread.Abort();
            }
        }

        /// <summary>
        /// 根据提供的数量将字符串切割
        /// </summary>
        /// <param name="text">字符串文本</param>
        /// <param name="count">切割的数量</param>
        /// <returns></returns>
        public static List<string> subStringByCount(string text, int count)
        {
            // Cuts text into pieces of count characters, where the last piece may be shorter. For
            // example, "abcde" with 2 gives "ab", "cd" and "e". Empty text gives an empty list.
            int start = 0;
            int end = count - 1;
            // The piece count is rounded up, so a partial last piece still gets a loop pass.
            double d = 1.0 * text.Length / count;
            double round = Math.Ceiling(d);//向上取整
            List<string> list = new List<string>();

            for (int i = 0; i < round; i++)
            {
                // Once the window would pass the end of the text, the rest is taken and the loop
                // stops.
                if (end > text.Length - 1)
                {
                    list.Add(text.Substring(start));
                    break;
                }
                list.Add(text.Substring(start, count));
                start += count;
                end += count;
            }
            return list;
        }

        /// <summary>
        /// Turns m_ispIcInfo.ICRomSize into a two-byte big-endian count of 512-byte sectors. On any
        /// bad value it returns null and sets errInfo; on success it clears errInfo.
        /// </summary>
        private byte[] getSector(ref string errInfo)
        {
            int sectorCount = 0;//ROM扇区个数
            int sectorSize = 4;//扇区尺寸
            
            byte[] outBuf = new byte[2] { 0, 0 };
            int sectorBytes1;//每扇区字节数
            sectorBytes1 = 512;
            if (null == m_ispIcInfo || string.IsNullOrEmpty(m_ispIcInfo.ICRomSize)) { errInfo = "未查询到rom信息，请更新工具数据库文件"; return null; }
            int romSizeInt = 0;
            // If TryParse fails, romSizeInt stays 0 and the next check rejects it.
            Int32.TryParse(m_ispIcInfo.ICRomSize, out romSizeInt);
            if (romSizeInt <= 0) { errInfo = "rom信息设置错误"; return null; }            

            // Rounds up to whole sectors. For example, a size of 4000 gives 7 full sectors with a
            // remainder of 416, so the count is 8.
            sectorCount = romSizeInt / sectorBytes1;
            if (romSizeInt % sectorBytes1 > 0) sectorCount++;
            string hexStr = Convert.ToString(sectorCount, 16);
            // More than 4 hex digits, meaning over 0xFFFF sectors, cannot fit in two bytes and is
            // rejected.
            if (hexStr.Length == 0 || hexStr.Length > sectorSize) { errInfo = "读取数据库rom信息存在非法值"; outBuf = null; return outBuf; }
            // The hex digits are left-padded to 4 and split into two pairs, high byte first. For
            // example, 8 sectors gives "8" -> "0008" -> {"00","08"}, so outBuf is {0x00, 0x08}.
            hexStr = hexStr.PadLeft(sectorSize, '0');
            List<string> tmpStr = subStringByCount(hexStr, 2);
            // A 4-character string always splits into exactly two pairs, so this check only guards
            // the split.
            if (null == tmpStr || tmpStr.Count != 2) { errInfo = "读取数据库rom信息存在非法值"; outBuf = null; return outBuf; }
            for (int i1 = 0; i1 < tmpStr.Count; i1++)
            {
                // Each two-digit pair is converted to one byte, with the high byte at index 0.
                outBuf[i1] = TypeConversion.strToHexByte1(tmpStr[i1]);
            }
            errInfo = "";
            return outBuf;
        }

        /// <summary>
        /// Only sets delayTimeFlag; the flag is read and cleared by other handlers.
        /// </summary>
        private void delayTime_Tick(object sender, EventArgs e)
        {
            delayTimeFlag = true;
        }

        /// <summary>
        /// Restarts the timeout from its full length, using the current chip's OverTime. Stopping
        /// before setting Interval means a countdown already in progress is discarded.
        /// </summary>
        private void timer_OverTime_Reset()
        {
            timer_OverTime.Close();
            timer_OverTime.Enabled = false;
            timer_OverTime.Stop();
            timer_OverTime.Interval = CurrentIC.OverTime;
            Log.LOGW("timer_OverTime_Reset outtime is " + CurrentIC.OverTime);
            timer_OverTime.Start();
        }
        /// <summary>
        /// 有些设备有问题时发一下DTR RTS
        /// </summary>
        private void setDtrAndRts()
        {
            // Does nothing if there is no port or it is not open.
            if (serialPort1 == null || !serialPort1.IsOpen) return;
            // Raises and drops DTR and RTS together twice, 20 ms apart, and leaves both low. The
            // calling thread is blocked for about 60 ms.
            serialPort1.DtrEnable = true;
            serialPort1.RtsEnable = true;
            Thread.Sleep(20);
            serialPort1.DtrEnable = false;
            serialPort1.RtsEnable = false;
            Thread.Sleep(20);
            serialPort1.DtrEnable = true;
            serialPort1.RtsEnable = true;
            Thread.Sleep(20);
            serialPort1.DtrEnable = false;
            serialPort1.RtsEnable = false;
        }
    }
}
