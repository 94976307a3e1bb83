using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ZalmeNex_PortCom;
using BaseLib;
using ZalmeNexTool;
using System.Linq;
using ZalmeNexSys.apis;
using TX.Framework.WindowUI.Controls;

namespace JalvoDex
{
    public partial class ISPUserControl : BaseUserControl
    {
        #region 按键响应函数

        /// <summary>
        /// Embeds DataHex into CodeHex at the hex address typed by the user, redraws the hex and
        /// address views, and marks every embedded block in red. An empty address box means offset
        /// 0 and is not recorded in the highlight lists.
        /// </summary>
        private void buttonBeginInsertData_Click(object sender, EventArgs e)
        {
            uint insertAddr = 0;
            if (richTextBoxForDataBaseAddr.Text == "")
            {
                insertAddr = 0;
            }
            else
            {
                try
                {
                    insertAddr = Convert.ToUInt32(richTextBoxForDataBaseAddr.Text, 16);

                    // The address and length lists are appended in pairs, so each index in
                    // InsertListAddr matches the same index in InsertListLength.
                    InsertListAddr.Add(insertAddr);
                    InsertListLength.Add(DataHex.ToArray().Length);
                }
                catch
                {
                    mForm.messageBoxShowStr(LOG_LEVEL.LOG_INFO, "请输入合法的16进制数");
                    return;
                }


            }

            if (richTextBoxForListData.Text == "")
            {
                mForm.messageBoxShowStr(LOG_LEVEL.LOG_INFO, "请导入数据文件!");
                return;
            }



            // When the embedded block reaches past the current image end, the image is zero-padded
            // first so the index writes below stay in range. CodeHex is indexed by insertAddr
            // directly, so the address is treated as an offset from the image start, not from
            // CodeBaseAddr.
            if ( insertAddr + DataHex.ToArray().Length > CodeBaseAddr + CodeHex.ToArray().Length)
            {
                // Example: image at base 0 with 0x100 bytes, data of 0x40 bytes at 0xF0: 0xF0 +
                // 0x40 - 0x100 = 0x30 zero bytes are appended.
                uint addLength = (uint)((insertAddr + DataHex.ToArray().Length) - (CodeBaseAddr + CodeHex.ToArray().Length));
                for (uint i = 0; i < addLength; i++)
                {
                    CodeHex.Add(0x00);
                }

                for (uint i = 0; i < DataHex.ToArray().Length; i++)
                {

                    CodeHex[(int)(i + insertAddr)] = DataHex[(int)i];
                }
            }
            else
            {
                for (uint i = 0; i < DataHex.ToArray().Length; i++)
                {

                    CodeHex[(int)(i + insertAddr)] = DataHex[(int)i];
                }

            }

            StringBuilder sb = new StringBuilder();
            StringBuilder sb1 = new StringBuilder();
            int sLen = CodeHex.ToArray().Length;
            for (int i = 0; i < sLen; i++)
            {
                sb.Append(CodeHex[i].ToString("X2"));
                // Sixteen bytes go on each text line, separated by spaces, with no newline after
                // the final line. The export code splits this text back into lines, so it depends
                // on this layout.
                if (((i + 1) % 16) == 0)
                {
                    if (sLen != i + 1)
                    {
                        sb.Append("\n");
                    }
                }
                else
                {
                    sb.Append(" ");
                }
            }
            // One address label per 16-byte row, each row address offset by CodeBaseAddr.
            for (uint i = 0; i < CodeHex.ToArray().Length; i = i + 16)
            {
                sb1.Append((i + CodeBaseAddr).ToString("X8"));
                sb1.Append(":\n");
            }




            richTextBoxCode.Text = sb.ToString();
            richTextBoxAddr.Text = sb1.ToString();


            foreach (uint addr in InsertListAddr) {

                // Each byte takes three characters ("XX" plus a space or newline), so byte offset
                // n begins at character n*3. IndexOf returns the first match, so a repeated
                // address always gets the first recorded length.
                richTextBoxCode.Select((int)addr * 3, InsertListLength[InsertListAddr.IndexOf(addr)] * 3);
                richTextBoxCode.SelectionColor = Color.Red;
            }


            mForm.messageBoxShowStr(LOG_LEVEL.LOG_INFO, "嵌入完成!");

        }

        /// <summary>
        /// Clears the highlight lists before reloading the image, so no red marks from earlier
        /// embeds are drawn on the restored data.
        /// </summary>
        private void buttonForRestoreCode_Click(object sender, EventArgs e)
        {

            InsertListAddr.Clear();
            InsertListLength.Clear();

            RestoreCodeHexRead();

            StringBuilder sb = new StringBuilder();
            StringBuilder sb1 = new StringBuilder();
            int sLen = CodeHex.ToArray().Length;
            sb1.Append(CodeBaseAddr.ToString("X8") + ":\n");
            for (int i = 0; i < sLen; i++)
            {
                sb.Append(CodeHex[i].ToString("X2"));
                if (((i + 1) % 16) == 0)
                {
                    if (i + 1 != sLen)
                    {
                        sb.Append("\n");
                        // The next row's label is added only when another row follows, so the
                        // label count always matches the row count.
                        sb1.Append((CodeBaseAddr + (i + 1)).ToString("X8"));
                        sb1.Append(":\n");
                    }
                }
                else
                {
                    sb.Append(" ");
                }
            }
            richTextBoxAddr.Text = sb1.ToString();
            richTextBoxCode.Text = sb.ToString();
            mForm.messageBoxShowStr(LOG_LEVEL.LOG_INFO, "还原完成!");
        }

        private void buttonOutPutHexFile_Click(object sender, EventArgs e)
        {
            string openFileName = "";
            // The byte count is rebuilt from the displayed text instead of CodeHex: 16 per full
            // line plus the space-separated tokens on the last line. Example: 3 lines with 5 bytes
            // on the last gives 2*16+5 = 37.
            string[] Lines = richTextBoxCode.Text.Trim().Split('\n');
            int CodeLen = 0;

            if (Lines.Length > 1)
            {
                int val = Lines.Length - 1;
                string code = Lines[Lines.Length - 1];
                CodeLen = ((Lines.Length - 1) * 16 + code.Split(' ').Length);
            }
            else
            {
                string code = Lines[Lines.Length - 1];
                CodeLen = ((code.Split(' ')).Length);
            }

            SaveFileDialog openDialog = new SaveFileDialog();
            openDialog.Filter = "hex文件|*.hex|bin文件|*.bin";

            openDialog.FilterIndex = 1;
            openDialog.RestoreDirectory = true;

            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                openFileName = openDialog.FileName.ToString();
                string openFileTitle = openFileName.Substring(openFileName.LastIndexOf("\\") + 1);

                if (openDialog.FilterIndex == 1)
                {
                    // Up to 64 KiB fits within the 16-bit address field of Intel HEX data records,
                    // so no extended address record is needed.
                    if (CodeLen <= 65536)
                    {
                        using (StreamWriter outputFile = new StreamWriter(openFileName, false))
                        {
                            for (int i = 0; i < Lines.Length; i++)
                            {
                                if (i == Lines.Length - 1)
                                {
                                    outputFile.WriteLine(HexValueDeal(Lines[i], ((i * 16).ToString("X4"))));
                                }
                                else
                                {
                                    // The first call only sets HexIs_00_Flag. Rows flagged that
                                    // way are skipped, but the last row is always written.
                                    HexValueDeal(Lines[i], ((i * 16).ToString("X4")));
                                    if (!HexIs_00_Flag)
                                    {
                                        outputFile.WriteLine(HexValueDeal(Lines[i], ((i * 16).ToString("X4"))));

                                    }
                                }
                            }
                            // This is the Intel HEX end-of-file record.
                            outputFile.WriteLine(":00000001FF");
                        }
                    }
                    else
                    {
                        using (StreamWriter outputFile = new StreamWriter(openFileName, false))
                        {

                            // Each 64 KiB block starts with an extended address record for block j
                            // and holds 4096 rows of 16 bytes, which is why lines are indexed as i
                            // + 4096*j and record offsets restart at 0 in every block. The block
                            // count rounds up, so 65537 bytes gives 2 blocks.
                            for (int j = 0; j < (CodeLen + 65535) / 65536; j++)
                            {
                                outputFile.WriteLine(HexExplandAddrDeal(j));

                                if ((CodeLen - 65536 * j) <= 65536)
                                {
                                    // For the final partial block the row count rounds up, so a
                                    // short last row is still written.
                                    for (int i = 0; i < (CodeLen - 65536 * j + 15) / 16; i++)
                                    {
                                        if (i == ((CodeLen - 65536 * j + 15) / 16) - 1)
                                        {
                                            outputFile.WriteLine(HexValueDeal(Lines[i + 4096 * j], ((i * 16).ToString("X4"))));
                                        }
                                        else
                                        {
                                            HexValueDeal(Lines[i + 4096 * j], ((i * 16).ToString("X4")));
                                            if (!HexIs_00_Flag)
                                            {
                                                outputFile.WriteLine(HexValueDeal(Lines[i + 4096 * j], ((i * 16).ToString("X4"))));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < 4096; i++)
                                    {
                                        HexValueDeal(Lines[i + 4096 * j], ((i * 16).ToString("X4")));
                                        if (!HexIs_00_Flag)
                                        {
                                            outputFile.WriteLine(HexValueDeal(Lines[i + 4096 * j], ((i * 16).ToString("X4"))));
                                        }
                                    }
                                }
                            }
                            outputFile.WriteLine(":00000001FF");
                        }
                    }
                }
                else if (openDialog.FilterIndex == 2)
                {
                    // Binary export writes CodeHex as it is, including embedded data, with no
                    // base-address offset.
                    BinaryWriter sw = new BinaryWriter(new FileStream(openFileName, FileMode.Create));
                    sw.Write(CodeHex.ToArray());
                    sw.Close();
                }

                mForm.messageBoxShowStr(LOG_LEVEL.LOG_INFO, "输出完成!");


            }
        }

        public void buttonForHelp_Click(object sender, EventArgs e)
        {
            string file = BaseLib.BaseAtt.IspPath + "\\ISP工具使用说明.chm";
            if (!File.Exists(file))
            {
                mForm.messageBoxShowStr(LOG_LEVEL.LOG_WARN, "文件不存在，请联系软件提供商");
                return;
            }
            // Only one help viewer is kept running; a viewer still open from an earlier click is
            // closed before a new one starts.
            if (OpenSaveFileProc != null && !OpenSaveFileProc.HasExited) OpenSaveFileProc.Kill();
            OpenSaveFileProc = Process.Start(file);
        }


        /// <summary>
        /// CRC over the whole ROM size of the chip: the image is copied in and the rest is
        /// zero-filled, so the result depends on the chip's ROM size as well as the image.
        /// </summary>
        private void ProgramCRCCalculat()
        {
            int dataLength = CodeHex.ToArray().Length;

            int scanRange = (int)CurrentIC.ICRomSize;
            byte[] CrCArray = new byte[scanRange];
            for (int i = 0; i < dataLength; i++)
            {
                CrCArray[i] = CodeHex[i];
            }
            for (int i = dataLength; i < scanRange; i++)
            {
                CrCArray[i] = 0x00;
            }
            // 0x04C11DB7 is the standard CRC-32 polynomial, processed MSB first with initial value
            // 0.
            ProgramCRC = CRC32Calculation.CRC32_MSB(CrCArray, 0x04C11DB7, scanRange, 0);
            Log.LOGI("ProgramCRC is [" + ProgramCRC + "]");
        }

        /// <summary>
        /// The second combo box runs after the first and can override it: its index 0 resets the
        /// range to the full ROM, while the other indices subtract from the range the first box
        /// chose. Example: 64 KiB ROM with indices 2 and 1 gives 65536-1024-1024 = 63488 bytes.
        /// </summary>
        private void buttonForCRCLoadFile_Click(object sender, EventArgs e)
        {
            int CurrentICRangeCode = 4096;

            switch (comboBoxForCRCLoadFile.SelectedIndex)
            {
                case 0:
                    CurrentICRangeCode = (int)CurrentIC.ICRomSize;
                    break;
                case 1:
                    CurrentICRangeCode = (int)CurrentIC.ICRomSize - 512;
                    break;
                case 2:
                    CurrentICRangeCode = (int)CurrentIC.ICRomSize - 1024;
                    break;
                case 3:
                    CurrentICRangeCode = (int)CurrentIC.ICRomSize - 2048;
                    break;
                case 4:
                    CurrentICRangeCode = (int)CurrentIC.ICRomSize - 0;
                    break;
                default:
                    mForm.messageBoxShowStr(LOG_LEVEL.LOG_ERROR, "无效的IAP Range");
                    break;
            }

            switch (comboBoxForCRCLoadSize.SelectedIndex)
            {
                case 0:
                    CurrentICRangeCode = (int)CurrentIC.ICRomSize;
                    break;
                case 1:
                    CurrentICRangeCode -= 1024;
                    break;
                case 2:
                    CurrentICRangeCode -= 2048;
                    break;
                case 3:
                    CurrentICRangeCode -= 4096;
                    break;
                default:
                    mForm.messageBoxShowStr(LOG_LEVEL.LOG_ERROR, "无效的选项");
                    break;
            }

            int dataLength = CodeHex.ToArray().Length;
            // Image bytes beyond the chosen range are left out, and a shorter image is zero-padded
            // up to the range.
            if (dataLength > CurrentICRangeCode)
            {
                dataLength = CurrentICRangeCode;
            }
            byte[] CrCArray = new byte[CurrentICRangeCode];
            for (int i = 0; i < dataLength; i++)
            {
                CrCArray[i] = CodeHex[i];
            }
            for (int i = dataLength; i < CurrentICRangeCode; i++)
            {
                CrCArray[i] = 0x00;
            }
            ProgramCRC = CRC32Calculation.CRC32_MSB(CrCArray, 0x04C11DB7, CurrentICRangeCode, 0);


            richTextBoxForCRCResult.Text = ProgramCRC.ToString("X8");
        }

        /// <summary>
        /// Clears the shown CRC result so it does not stay visible after the range selection
        /// changes.
        /// </summary>
        private void comboBoxForCRCLoadFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            richTextBoxForCRCResult.Text = "";
        }

        private void ISPUserControl_Resize(object sender, EventArgs e)
        {

        }

        private void HextxRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            TXRadioButton rb = sender as TXRadioButton;
            if (null == rb) return;
            typeChange(rb.Checked);
        }

        private void AscIItxRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            TXRadioButton rb = sender as TXRadioButton;
            if (null == rb) return;
            typeChange(!rb.Checked);
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (null != timer1) timer1.Enabled = false;
            if (BaseAtt.AutoBurn) autoBurn();
        }

        /// <summary>
        /// true converts the send text from ASCII to hex digit pairs; false converts hex back to
        /// characters.
        /// </summary>
        private void typeChange(bool hex)
        {
            if (hex)
            {
                byte[] bytes = Encoding.ASCII.GetBytes(this.richTextBoxForSendTest.Text);
                this.richTextBoxForSendTest.Text = string.Empty;
                for (int i = 0; i < bytes.Length; i++)
                {
                    this.richTextBoxForSendTest.Text += bytes[i].ToString("X2");
                }
            }
            else
            {
                byte[] bytes = this.StringToHex(this.richTextBoxForSendTest.Text);
                this.richTextBoxForSendTest.Text = string.Empty;
                for (int i = 0; i < bytes.Length; i++)
                {
                    this.richTextBoxForSendTest.Text += ((char)bytes[i]).ToString();
                }
            }
        }

        private void updateToolStripLabel_Click(object sender, EventArgs e)
        {
            this.upadteApp();
        }

        private void updateApptxButton_Click(object sender, EventArgs e)
        {
            Log.LOGI("update app will called.");
            this.runInfo = TEXT_RUN_INFO.CLOSE;
            if (null != this.tempList) this.tempList.Clear();
            this.upadteApp();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            this.initCfgAndAutoBurn();
        }
        private void initTimer()
        {
            if (null == this.runTextChangeTimer)
            {
                this.runTextChangeTimer = new System.Windows.Forms.Timer(this.components);
                this.runTextChangeTimer.Tick += new EventHandler(runTextChangeTimer_Tick);
            }
            else this.runTextChangeTimer.Stop();
            // The timer restarts on every text change, so the burn result is saved and reported
            // only once the text has stayed unchanged for 600 ms.
            int _500MS = 600;
            this.runTextChangeTimer.Interval = _500MS;
            this.runTextChangeTimer.Enabled = true;
            this.runTextChangeTimer.Start();
        }
        private void richTextBoxRunResult_TextChanged(object sender, EventArgs e)
        {
            // Only text shown while in the SHOW state triggers the save; the update path sets
            // CLOSE first.
            if (this.runInfo != TEXT_RUN_INFO.SHOW) return;
            initTimer();
        }

        private void runTextChangeTimer_Tick(object sender, EventArgs e)
        {
            this.runTextChangeTimer.Enabled = false;
            saveBurnInfo();
            BaseAtt.Send(BaseAtt.EASY_CODE_CUBE_NAME, 16410, "");
        }

        private void saveBurnInfo()
        {
            string fileName = BaseAtt.IspPath + "\\IspBurnInfo.ini";
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    sw.WriteLine(this.richTextBoxRunResult.Text);
                }
            }
            catch (Exception exc)
            {
                mForm.messageBoxShowStr(BaseLib.LOG_LEVEL.LOG_ERROR, exc.Message.ToString());
            }
        }

        private void KillMessageBox()
        {
            IntPtr ptr = FindWindow(null, this._caption);
            if (ptr != IntPtr.Zero)
            {
                // Message 16 is WM_CLOSE, which asks the window with this caption to close.
                PostMessage(ptr, 16, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private void postMessageBox()
        {
            IntPtr ptr = FindWindow(null, this._caption);
            if (ptr != IntPtr.Zero)
            {
                PostMessage(ptr, 16, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Baud changes are forwarded to the companion window only during auto-burn. If the text
        /// does not parse, TryParse sets newBaud to 0, not 9600.
        /// </summary>
        private void comboBoxSeriaBaud_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!BaseAtt.AutoBurn) return;
            IntPtr ptr = FindWindow(null, BaseAtt.EASY_CODE_CUBE_NAME);
            if (ptr != IntPtr.Zero)
            {
                int newBaud = 9600;
                int.TryParse(this.comboBoxSeriaBaud.Text, out newBaud);
                PostMessage(ptr, 16426, IntPtr.Zero, new IntPtr(newBaud));
            }
        }

        /// <summary>
        /// Filters the chip list by case-insensitive substring match on the typed text, keeps the
        /// caret at the end, and opens the dropdown.
        /// </summary>
        private void comboBoxForICType_TextUpdate(object sender, EventArgs e)
        {
            this.comboBoxForICType.Items.Clear();
            listNew.Clear();

            if (null == listOnit) return;
            foreach (string item in listOnit)
            {
                if (item.ToUpper().Contains(this.comboBoxForICType.Text.ToUpper()))
                {
                    listNew.Add(item);
                }
            }
            this.comboBoxForICType.Items.AddRange(listNew.ToArray());
            this.comboBoxForICType.SelectionStart = this.comboBoxForICType.Text.Length;
            this.Cursor = Cursors.Default;
            this.comboBoxForICType.DroppedDown = true;
        }
#endregion

        /// <summary>
        /// 释放所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
