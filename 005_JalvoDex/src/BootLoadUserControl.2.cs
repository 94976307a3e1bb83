/*
 * Shows boot-loader files as hex, manages the serial port, saves the panel's settings and starts
 * the upgrade thread. A chosen file is turned into two matching rich text boxes: one holds 16-byte
 * rows of hex digits and the other holds one address per row. richTextBoxCode_VScroll keeps the
 * two boxes scrolled together. The serial code keeps serialPort1, COM_NAME, isSetProperty and the
 * open button caption in step, and successful opens, closes and baud changes report through
 * DisplayPortState. On closing, the settings are written to an ini file before the port is closed
 * and the application exits, while ProgessBarWork polls shared progress fields to drive a separate
 * progress form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using BaseLib;
using TX.Framework.WindowUI.Forms;

namespace JalvoDex
{
    public partial class BootLoadUserControl : BaseUserControl
    {
        #region 界面标志管理

        //保存用户配置
        private void UerConfSave()
        {
            // The settings file sits in a BOOT_LOADER subfolder of the configured folder.
            // StreamWriter does not create that folder, so a missing folder ends in the catch at
            // the bottom.
            String confPath = BaseAtt.cfgFolderPath + "\\BOOT_LOADER\\user_profile.ini";
            try
            {
                // Passing false for append truncates any existing file. Each save therefore
                // replaces the whole key=value list rather than merging with it, and the order of
                // the writes below is the file layout.
                using (System.IO.StreamWriter file = new System.IO.StreamWriter(confPath, false))
                {
                    file.WriteLine("comboBoxDataBit=" + comboBoxDataBit.Text);
                    file.WriteLine("comboBoxCOMx=" + comboBoxCOMx.Text);
                    file.WriteLine("comboBoxStopBit=" + comboBoxStopBit.Text);
                    file.WriteLine("comboBoxSeriaBaud=" + comboBoxSeriaBaud.Text);
                    file.WriteLine("comboBoxParityCheck=" + comboBoxParityCheck.Text);
                    // The radio button is written as the literal lowercase true or false.
                    // checkBoxForCMD1 further down goes through Boolean.ToString, which gives True
                    // or False.
                    if (HextxRadioButton1.Checked)
                    {
                        file.WriteLine("HextxRadioButton1=true");
                    }
                    else
                    {
                        file.WriteLine("HextxRadioButton1=false");
                    }

                    file.WriteLine("textBox1=" + textBox1.Text);
                    file.WriteLine("textBox2=" + textBox2.Text);
                    file.WriteLine("textBox3=" + textBox3.Text);
                    file.WriteLine("textBox4=" + textBox4.Text);
                    file.WriteLine("textBox5=" + textBox5.Text);
                    file.WriteLine("textBox6=" + textBox6.Text);
                    file.WriteLine("textBox7=" + textBox7.Text);
                    file.WriteLine("textBox8=" + textBox8.Text);

                    // Rich text contents are written raw. A value that contains line breaks spills
                    // onto extra lines of the file, so a reader working line by line would see it
                    // split across entries.
                    file.WriteLine("richTextCMD1=" + richTextCMD1.Text);
                    file.WriteLine("richTextCMD2=" + richTextCMD2.Text);
                    file.WriteLine("richTextCMD3=" + richTextCMD3.Text);
                    file.WriteLine("richTextCMD4=" + richTextCMD4.Text);
                    file.WriteLine("richTextCMD5=" + richTextCMD5.Text);
                    file.WriteLine("richTextCMD6=" + richTextCMD6.Text);
                    file.WriteLine("richTextCMD7=" + richTextCMD7.Text);
                    file.WriteLine("richTextCMD8=" + richTextCMD8.Text);

                    // Answer boxes are saved in the same 1 to 8 order as the command boxes.
                    // runWork pairs richTextCMDn with richTextBoxAnswern by the same index.
                    file.WriteLine("richTextBoxAnswer1=" + richTextBoxAnswer1.Text);
                    file.WriteLine("richTextBoxAnswer2=" + richTextBoxAnswer2.Text);
                    file.WriteLine("richTextBoxAnswer3=" + richTextBoxAnswer3.Text);
                    file.WriteLine("richTextBoxAnswer4=" + richTextBoxAnswer4.Text);
                    file.WriteLine("richTextBoxAnswer5=" + richTextBoxAnswer5.Text);
                    file.WriteLine("richTextBoxAnswer6=" + richTextBoxAnswer6.Text);
                    file.WriteLine("richTextBoxAnswer7=" + richTextBoxAnswer7.Text);
                    file.WriteLine("richTextBoxAnswer8=" + richTextBoxAnswer8.Text);

                    // Frame layout fields are saved as typed text with no validation, so whatever
                    // is in the boxes, even empty text, is stored.
                    file.WriteLine("textBoxAddBegin=" + this.textBoxAddBegin.Text);
                    file.WriteLine("textBoxAddEnd=" + this.textBoxAddEnd.Text);
                    file.WriteLine("textBoxFrameHead=" + this.textBoxFrameHead.Text);
                    file.WriteLine("textBoxDataLength=" + this.textBoxDataLength.Text);
                    file.WriteLine("textBoxCheckoutLength=" + this.textBoxCheckoutLength.Text);
                    file.WriteLine("textBoxFrameTail=" + this.textBoxFrameTail.Text);
                    file.WriteLine("comboBoxFrameCheck=" + this.comboBoxFrameCheck.Text);
                    file.WriteLine("textBoxAnswer=" + this.textBoxAnswer.Text);

                    file.WriteLine("textBoxRun1=" + this.textBoxRun1.Text);
                    file.WriteLine("textBoxRun2=" + this.textBoxRun2.Text);
                    file.WriteLine("textBoxRun3=" + this.textBoxRun3.Text);
                    file.WriteLine("textBoxRun4=" + this.textBoxRun4.Text);
                    file.WriteLine("textBoxRun5=" + this.textBoxRun5.Text);
                    file.WriteLine("textBoxRun6=" + this.textBoxRun6.Text);
                    file.WriteLine("textBoxRun7=" + this.textBoxRun7.Text);
                    file.WriteLine("textBoxRun8=" + this.textBoxRun8.Text);
                    file.WriteLine("textBoxRun9=" + this.textBoxRun9.Text);
                    file.WriteLine("textBoxRun10=" + this.textBoxRun10.Text);
                    file.WriteLine("textBoxRun11=" + this.textBoxRun11.Text);
                    file.WriteLine("textBoxRun12=" + this.textBoxRun12.Text);
                    file.WriteLine("richTextBoxForTimeWait=" + this.richTextBoxForTimeWait.Text);
                    file.WriteLine("richTextBoxForDLY=" + this.richTextBoxForDLY.Text);
                    file.WriteLine("checkBoxForCMD1=" + this.checkBoxForCMD1.Checked.ToString());
                    file.WriteLine("comboBoxForType=" + this.comboBoxForType.Text.ToString());

                }
            }
            catch (Exception ex)
            {
                // Any I/O failure, such as a missing folder or a locked file, is shown as an error
                // message box instead of propagating. Form closing therefore carries on after a
                // failed save.
                m_Form.messageBoxShowStr(LOG_LEVEL.ERROR, ex.Message.ToString(), true);
            }
        }
        /// <summary>
        /// Lets the user pick a .hex or .bin file, clears both display boxes, then opens the chosen
        /// file for reading and closes it again. FilterIndex holds the filter that was active when
        /// the dialog was confirmed.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)     //OPEN FILE
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Title = "请选择要打开的文件";
            // With several files selected, FileName and SafeFileName give only the first one.
            openFileDialog1.Multiselect = true;
            openFileDialog1.Filter = "hex文件|*.hex|bin文件|*.bin";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Both boxes are emptied only after the dialog returns OK, so cancelling leaves
                // the current display untouched.
                richTextBoxCode.Text = "";
                richTextBoxAddr.Text = "";
                string fPth = openFileDialog1.FileName;
                string fName = openFileDialog1.SafeFileName;
                // FileMode.Open throws if the file was removed after being picked. Nothing in this
                // handler catches that exception.
                FileStream fs = new FileStream(fPth, FileMode.Open, FileAccess.Read);

                string confPath = BaseAtt.cfgFolderPath + "\\BOOT_LOADER\\Tool.init";
                if (openFileDialog1.FilterIndex == 2)
                {
                }
                else if (openFileDialog1.FilterIndex == 1)
                {
                }
                fs.Close();
            }
        }

        /// <summary>
        /// Returns true only when the file exists, has at least one line, and that first line has
        /// at least ten characters with '4' at index 8. For example, an 11-character first line
        /// whose ninth character is '4' gives true, while an empty file or a 9-character line gives
        /// false.
        /// </summary>
        private bool over64K(string file)
        {
            int inde = 8;
            char compc = '4';
            string[] FileLines;
            Encoding e2;

            if (!File.Exists(file)) return false;

            // BaseAtt.GetFileType picks the encoding first, so the lines are decoded with it
            // rather than with the default.
            e2 = BaseAtt.GetFileType(file);
            FileLines = File.ReadAllLines(file, e2);

            if (FileLines == null || FileLines.Length < 1) return false;
            string str = FileLines[0];
            if (str.Length > inde + 1 && str[inde] == compc)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 程序文件大于64K文件显示
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool showGreaterThan64KHex(string filePath)
        {
            bool retFlag = false;
            int divisor = 16;
            int hexFileLines = -1;
            string HexAllAddrStr = "", hexFileLine = "", hexAddrStr = "";
            string allhexFileLine = "";
            MyHex m = null;
            byte[] data = null;

            #region 64K之内

            // HexParse.ParseHex supplies the flat byte image in MyHexData. A null result or a
            // false bCorrectness returns false here, before the control is disabled, and leaves
            // the display unchanged.
            m = HexParse.ParseHex(filePath);
            if (m == null || !m.bCorrectness)
            {
                return false;
            }

            try
            {
                // The control stays disabled while the text is built, and the finally block turns
                // it back on even when formatting throws.
                this.Enabled = false;
                data = m.MyHexData;

                // Pads the image with zero bytes up to the next multiple of 16 so every row is
                // full. For example, 37 bytes gives d = 5, the loop adds 11 zeros, and the result
                // is 48 bytes in 3 rows. The padding bytes are displayed as 00.
                int d = data.Length % divisor;
                if (d != 0)
                {
                    List<byte> ls = new List<byte>(data);
                    for (; d < divisor; d++)
                    {
                        ls.Add(0);
                    }
                    data = ls.ToArray();
                }

                // Exact row count, because the padding above guarantees data.Length is a multiple
                // of 16.
                hexFileLines = data.Length / 16;

                // 先显示左边的地址
                for (int i = 0; i < hexFileLines; i++)
                {
                    // Each address is the row's byte offset counted from zero, printed as 8
                    // uppercase hex digits. Row 2, for example, shows 00000020:.
                    int msPos = i * 16;

                    hexAddrStr = Convert.ToString(msPos, 16).PadLeft(8, '0').ToUpper();
                    HexAllAddrStr += hexAddrStr + ":";
                    // The last address gets no newline, so the address box has exactly as many
                    // lines as the code box.
                    if (i != hexFileLines - 1)
                        HexAllAddrStr += "\n";
                }

                // 显示数据部分
                for (int i = 0; i < data.Length; i++)
                {

                    //只显示数据
                    hexFileLine = Convert.ToString(data[i], 16).PadLeft(2, '0').ToUpper();
                    // A newline follows every 16th byte except the final one, and every other byte
                    // gets a trailing space. The text therefore ends in a space, never in an empty
                    // line.
                    if (((i + 1) % 16 == 0) && (i != data.Length - 1))
                        allhexFileLine += hexFileLine + "\n";
                    else
                        allhexFileLine += hexFileLine + " ";
                }

                // 显示到窗口中      
                this.richTextBoxCode.Text = allhexFileLine;
                this.richTextBoxAddr.Text = HexAllAddrStr;

                retFlag = true;
            }
            catch (Exception)
            {
                // Any exception while formatting is swallowed and reported only through the false
                // return value.
                retFlag = false;
            }
            finally
            {
                this.Enabled = true;
            }
            #endregion

            return retFlag;
        }

        /// <summary>
        /// 以BIN的方式打开并在界面显示出程序运行和地址
        /// </summary>
        /// <param name="fs">传入BIN文件指针</param>
        private void ReadBinFile(FileStream fs)
        {
#region 64K以内 
            int length;
            int readLength;
                
            // The BinaryReader wraps the caller's stream, and closing it at the end also closes
            // fs. The caller must not use fs after this method succeeds.
            BinaryReader br = new BinaryReader(fs);
            byte[] readBuffer= new byte[0];
            String binFileLine = "";
            String HexAllAddrStr = "";
            length = (int)fs.Length;
            // Counts only full 16-byte rows. The row addresses below are derived from it and from
            // how many full rows remain.
            int sumLina = length / 16;

            
            try
            {
                this.Enabled = false;

                while (length > 0)
                {
                    // Works out the offset from the full rows still left. With 40 bytes, sumLina
                    // is 2: the first pass (length 40) gives 0, the second (length 24) gives
                    // (2-1)*16 = 16, and the third (length 8) gives (2-0)*16 = 32.
                    int msPos = (sumLina - length / 16) * 16;

                    // Reads full 16-byte rows while at least 16 bytes remain, and the final
                    // partial row reads only the remainder (8 bytes in the example above).
                    if (length / 16 > 0)
                        readLength = 16;
                    else
                        readLength = length % 16;

                    readBuffer = br.ReadBytes(readLength);
                    // Every address, including the last, gets a colon and newline. The address
                    // text therefore ends with an empty line, unlike the output of
                    // showGreaterThan64KHex.
                    HexAllAddrStr += msPos.ToString("X8");
                    HexAllAddrStr += ":\n";

                    foreach (byte BYTE in readBuffer)
                    {
                        binFileLine += BYTE.ToString("X2");
                        binFileLine += " ";
                    }
                    // Trimming drops the space after this row's last byte. Newlines from earlier
                    // rows are inside the string and stay.
                    binFileLine = binFileLine.Trim();
                    length -= readLength;
                    // A newline is added only while bytes remain, so the code text has no trailing
                    // line break. Together the two branches amount to length > 0.
                    if (length / 16 > 0)
                    {

                        binFileLine += "\n";
                    }
                    else if (length % 16 > 0)
                    {
                        binFileLine += "\n";
                    }
                }
                this.richTextBoxCode.Text = binFileLine;
                this.richTextBoxAddr.Text = HexAllAddrStr;
                br.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Re-enables the control whether reading succeeded or threw.
                this.Enabled = true;
            }
#endregion
        }

        /// <summary>
        /// Appends one line to the code box, first clearing it once it holds more than 1000 lines.
        /// The line count is taken from the line of the final character, so the box does not grow
        /// far beyond that limit.
        /// </summary>
        private void OutLog(string strLog)
        {
            if (this.richTextBoxCode.GetLineFromCharIndex(this.richTextBoxCode.Text.Length) > 1000)
            {
                this.richTextBoxCode.Clear();
            }
            this.richTextBoxCode.AppendText(strLog + "\r\n");
        }
#endregion

        #region 串口部分

        //检查是否含有串口
        private void checkCom(bool warn)
        {
            // The port list is rebuilt only while the port is closed, so an open port's selection
            // never changes underneath it. warn chooses a message box when the user clicked and a
            // log warning otherwise.
            if (!serialPort1.IsOpen)
            {
                this.comboBoxCOMx.Items.Clear();
                string[] ports = JalvoDex.Utiles.SerialUtile.GetComList();

                if (ports.Length != 0)
                {
                    this.comboBoxCOMx.Items.AddRange(ports);
                   this.comboBoxCOMx.SelectedIndex = 0;
                    // COM_NAME follows the first listed port, which is also the one selected.
                    COM_NAME = ports[0];
               }
                else
                {
                    // A single blank entry lets index 0 still be selected when no port exists, and
                    // COM_NAME is cleared.
                    this.comboBoxCOMx.Items.Add(" ");
                    this.comboBoxCOMx.SelectedIndex = 0;
                    COM_NAME = "";
                    if (warn)
                        m_Form.messageBoxShowStr(LOG_LEVEL.ERROR, "没有找到可用串口！", true);
                    else
                        Log.LOGW("no serial find.");
                }
                // DropDownList stops a port name from being typed by hand.
                this.comboBoxCOMx.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            else
            {
                if (warn)
                    m_Form.messageBoxShowStr(LOG_LEVEL.ERROR, "当前已经有打开的串口！", true);
                else
                    Log.LOGW("serial is openning.");
            }
        }
        private void button_CheckSerial_Click(object sender, EventArgs e)
        {
            bool isClickBtn = true;
            this.checkCom(isClickBtn);
        }

        private void comboBoxSeriaBaud_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Convert.ToInt32 throws a FormatException on non-numeric text, and this handler does
            // not catch it. SerialPort applies a new BaudRate at once even while open, so only the
            // status line needs refreshing.
            serialPort1.BaudRate = Convert.ToInt32(this.comboBoxSeriaBaud.Text.Trim());
            //如果当前已是打开状态，则自动切换波特率
            if (serialPort1.IsOpen)
            {
                DisplayPortState(PortState.打开);
            }
            else
            {
                DisplayPortState(PortState.关闭);
            }
        }

        private void SetPortProperty()
        {   
        }
        /// <summary>
        /// 显示当前串口配置状态：在状态栏展示出来
        /// </summary>
        /// <param name="portState">串口状态</param>
        private void DisplayPortState(PortState portState)
        {
            // Does nothing while m_Form is null. Otherwise it joins the port name, the enum member
            // name of portState and the four line settings, separated by spaces.
            if (!(null == m_Form))
            {
                string statusString = this.comboBoxCOMx.Text + "端口 处于" + portState
                                    + "状态 " +
                                    this.comboBoxSeriaBaud.Text + " " +
                                    this.comboBoxDataBit.Text + " " +
                                    this.comboBoxStopBit.Text + " " +
                                    this.comboBoxParityCheck.Text;
                m_Form.showStatusTrip(statusString);
            }
        }

        private void button_OpenSerial_Click(object sender, EventArgs e)
        {
            try
            {
                if (!serialPort1.IsOpen)
                {
                    // isSetProperty makes SetPortProperty run once per open cycle. closeSerial and
                    // a failed open both reset it, so the next open applies the settings again.
                    if (!isSetProperty)
                    {
                        SetPortProperty();
                        isSetProperty = true;
                    }
                    try
                    {
                        // Open throws when the named port is missing or already in use. The catch
                        // below then resets the state and COM_NAME and leaves the button caption
                        // unchanged.
                        serialPort1.Open();
                        this.button_OpenSerial.Text = "关闭串口";
                        //串口打开后的状态栏
                        DisplayPortState(PortState.打开);

                    }
                    catch (Exception)
                    {
                        isSetProperty = false;
                        COM_NAME = "";
                        m_Form.messageBoxShowStr(LOG_LEVEL.ERROR, "串口无效或已被占用！", true);
                    }
                }
                else
                {
                    //关闭串口部分 
                    try
                    {
                        closeSerial();
                    }
                    catch (Exception)
                    {
                        m_Form.messageBoxShowStr(LOG_LEVEL.ERROR, "关闭串口时发生错误！", true);
                    }
                }
            }
            catch
            {
                // Only exceptions outside the inner try blocks reach this message. Examples are
                // failures in SetPortProperty or a message box call that itself throws inside an
                // inner catch.
                m_Form.messageBoxShowStr(LOG_LEVEL.ERROR, "未检测到串口！", true);
            }
        }
        /// <summary>
        /// Public and tolerant of a null or closed port, so it can be called at any time. It always
        /// resets isSetProperty, COM_NAME, the button caption and the status line, even when no
        /// port was open.
        /// </summary>
        public void closeSerial()
        {
            

            if (serialPort1 != null && serialPort1.IsOpen)
                serialPort1.Close();
            isSetProperty = false;
            COM_NAME = "";
            this.button_OpenSerial.Text = "打开串口";
            DisplayPortState(PortState.关闭);
        }
        #endregion
        #region 清除计数器接收信息

        private void buttonCleanCount_Click(object sender, EventArgs e)
        {
            // Counters are reset by writing the text "0" into their boxes.
            this.textBoxSendCount.Text = "0";
            this.textBoxRecCount.Text = "0";
        }
        private void buttonCleanRece_Click(object sender, EventArgs e)
        {
            this.richTextBoxReceData.Text = "";
        }

        #endregion

        #region 发送部分
        private void ControlSave()
        {
        }
        /// <summary>
        /// 数据包发送
        /// </summary>
        private void DataPackSend()
        {
        }
        #endregion
        #region 内部消息处理

       


        //比较两个byte数组中的值是否相等
        private bool PasswordEquals(byte[] b1, byte[] b2)
        {
            // Returns true when b2 is a prefix of b1: b1 may be longer, but every byte of b2 must
            // match at the same position. For example, b1 {1,2,3} with b2 {1,2} gives true, and
            // swapping them gives false. An empty b2 matches any non-null b1.
            if (b1 == null || b2 == null) return false;
            if (b1.Length >= b2.Length)
            {
                for (int i = 0; i < b2.Length; ++i)
                    if (b1[i] != b2[i]) return false;
            }
            else
                return false;
            return true;
        }
        #endregion
        #region
        /// <summary>
        /// 发送单个文件（此部分代码未使用）
        /// </summary>
        private void button_SendFile_Click(object sender, EventArgs e)
        {
            
        }
        #region

        /// <summary>
        /// 获取RichTextBox滚动条移动后的行号
        /// </summary>
        /// <param name="rtb">RichTextBox</param>
        /// <returns>行号</returns>
        private int GetLineNoVscroll(RichTextBox rtb)
        {
            // Passes the box's Location coordinates to GetCharIndexFromPosition and returns the
            // line index of the character found there.
            Point p = new Point(rtb.Location.X, rtb.Location.Y);
            int charIndex = rtb.GetCharIndexFromPosition(p);
            int rowsNo = rtb.GetLineFromCharIndex(charIndex);
            return rowsNo;
        }

        private void TrunRowsId(int iCodeRowsID, RichTextBox rtb)
        {
            try
            {
                // Moves the caret two characters before the row start and scrolls to it; near the
                // top it goes to the first character.
                rtb.SelectionStart = Math.Max(0, rtb.GetFirstCharIndexFromLine(iCodeRowsID) - 2);
                rtb.SelectionLength = 0;
                rtb.ScrollToCaret();
            }
            catch
            {
                // Failures while placing the caret become an error message instead of being thrown
                // back into the scroll handler.
                m_Form.messageBoxShowStr(LOG_LEVEL.ERROR, "无效的操作！", true);
            }
        }

        /// <summary>
        /// 待操作数据行滚动条与地址栏滚动条联动
        /// </summary>
        private void richTextBoxCode_VScroll(object sender, EventArgs e)
        {
            int rowsNo = GetLineNoVscroll(richTextBoxCode);
            if (rowsNo > 1)
                rowsNo--;
            TrunRowsId(rowsNo, richTextBoxAddr);
        }


        /// <summary>
        /// Only validates. It throws a message for a blank or whitespace-only command box first,
        /// then for a closed port. The answer box and the remaining parameters do not affect the
        /// outcome.
        /// </summary>
        private void CheckTextBox(RichTextBox x, RichTextBox y, int sendTimes, bool isclick, bool isCoiledSend)
        {
                if (x.Text.Trim() == "")
                    throw new Exception("请输入要发送的数据！");
                else if (serialPort1.IsOpen == false)
                    throw new Exception("串口未打开！");
        }
        #endregion

        /// <summary>
        /// Shared handler for the command and answer boxes. It maps the sender to a code: 1 to 8
        /// for the command boxes, 9 for textBoxAnswer, and 11 to 18 for answer boxes 1 to 8, with
        /// 10 never passed. The checks are independent ifs, but each sender matches only one of
        /// them.
        /// </summary>
        private void richTextCMD1_TextChanged(object sender, EventArgs e)
        {
            if (sender == richTextCMD1)
            {
                CheckTextSend(richTextCMD1, e, 1);
            }
            if (sender == richTextCMD2)
            {
                CheckTextSend(richTextCMD2, e, 2);
            }
            if (sender == richTextCMD3)
            {
                CheckTextSend(richTextCMD3, e, 3);
            }
            if (sender == richTextCMD4)
            {
                CheckTextSend(richTextCMD4, e, 4);
            }
            if (sender == richTextCMD5)
            {
                CheckTextSend(richTextCMD5, e, 5);
            }
            if (sender == richTextCMD6)
            {
                CheckTextSend(richTextCMD6, e, 6);
            }
            if (sender == richTextCMD7)
            {
                CheckTextSend(richTextCMD7, e, 7);
            }
            if (sender == richTextCMD8)
            {
                CheckTextSend(richTextCMD8, e, 8);
            }
            if (sender == textBoxAnswer)
            {
                CheckTextSend(textBoxAnswer, e, 9);
            }
            if (sender == richTextBoxAnswer1)
            {
                CheckTextSend(richTextBoxAnswer1, e, 11);
            }
            if (sender == richTextBoxAnswer2)
            {
                CheckTextSend(richTextBoxAnswer2, e, 12);
            }
            if (sender == richTextBoxAnswer3)
            {
                CheckTextSend(richTextBoxAnswer3, e, 13);
            }
            if (sender == richTextBoxAnswer4)
            {
                CheckTextSend(richTextBoxAnswer4, e, 14);
            }
            if (sender == richTextBoxAnswer5)
            {
                CheckTextSend(richTextBoxAnswer5, e, 15);
            }
            if (sender == richTextBoxAnswer6)
            {
                CheckTextSend(richTextBoxAnswer6, e, 16);
            }
            if (sender == richTextBoxAnswer7)
            {
                CheckTextSend(richTextBoxAnswer7, e, 17);
            }
            if (sender == richTextBoxAnswer8)
            {
                CheckTextSend(richTextBoxAnswer8, e, 18);
            }
        }
        private void richTextCMD1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // (char)8 is the backspace character. Pressing it sets flagClear.
            if (e.KeyChar == (char)8)
            {
                flagClear = true;
            }
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are saved first, while the controls still hold their values, and the port
            // is closed before the application is told to exit.
            UerConfSave();

            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }

            Application.Exit();
            Application.ExitThread();
        }

        #endregion

        #region

        //升级操作
        private void runWork(TX.Framework.WindowUI.Controls.TXTextBox x, int sendTimes, bool isclick, bool isCoiledSend)
        {
            // Convert.ToInt32 throws on non-numeric text. Values 1 to 8 validate the matching
            // command and answer pair, 9 checks the code box and the port and then calls
            // DataPackSend, and any other number does nothing. The messages thrown here are meant
            // for the user and are left to the caller.
            switch (Convert.ToInt32(x.Text))
            {
                case 1:
                    CheckTextBox(richTextCMD1, richTextBoxAnswer1, sendTimes, isclick, isCoiledSend);
                    break;
                case 2:
                    CheckTextBox(richTextCMD2, richTextBoxAnswer2, sendTimes, isclick, isCoiledSend);
                    break;
                case 3:
                    CheckTextBox(richTextCMD3, richTextBoxAnswer3, sendTimes, isclick, isCoiledSend);
                    break;
                case 4:
                    CheckTextBox(richTextCMD4, richTextBoxAnswer4, sendTimes, isclick, isCoiledSend);
                    break;
                case 5:
                    CheckTextBox(richTextCMD5, richTextBoxAnswer5, sendTimes, isclick, isCoiledSend);
                    break;
                case 6:
                    CheckTextBox(richTextCMD6, richTextBoxAnswer6, sendTimes, isclick, isCoiledSend);
                    break;
                case 7:
                    CheckTextBox(richTextCMD7, richTextBoxAnswer7, sendTimes, isclick, isCoiledSend);
                    break;
                case 8:
                    CheckTextBox(richTextCMD8, richTextBoxAnswer8, sendTimes, isclick, isCoiledSend);
                    break;
                case 9:
                    if (richTextBoxCode.Text.Trim() == "")//发送数据
                        throw new Exception("发送数据不能为空!");
                    else if (serialPort1.IsOpen == false)
                        throw new Exception("串口未打开！");
                    else
                        DataPackSend();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 按字节发送
        /// </summary>
        private void buttonToUpdata_Click(object sender, EventArgs e)
        {
            // A new thread object is created on every click. The button's BackColor acts as the
            // running flag: Control means idle, so the click turns the button red and starts
            // UpdataWork, while any other colour calls closeUpdataThread instead.
            UpdataThread = new Thread(new ThreadStart(UpdataWork));

            if (buttonToUpdata.BackColor == SystemColors.Control)
            {
                buttonToUpdata.BackColor = Color.Red;
                UpdataThread.Start();
            }
            else
            {
                closeUpdataThread();
            }
        }

        /// <summary>
        /// 关闭升级时候的线程
        /// </summary>
        private void closeUpdataThread()
        {
           
        }

        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns>时间戳</returns>
        public long getTimestamp()
        {
            // Milliseconds since the Unix epoch, measured from local DateTime.Now. The result
            // therefore includes the local time zone offset rather than being a UTC count.
            return Convert.ToInt64((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
        }
       
        
        /// <summary>
        /// 按字节发送
        /// </summary>
        private void UpdataWork()
        {
        }

        /// <summary>
        /// 设定对方串口的DTR和RTS信号(Reset)
        /// </summary>
        private void setDtrAndRts()
        {
            // Returns with no effect when the port is missing or closed. Otherwise it raises DTR
            // and RTS together, drops them, raises them and drops them again about 20 ms apart,
            // ending with both low. The calling thread blocks for about 60 ms.
            if (serialPort1 == null || !serialPort1.IsOpen)
                return;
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

        /// <summary>
        /// 把DTR/RTS复位(防止走到BOOT下)
        /// </summary>
        private void disableDtrAndRts()
        {
        }
        /// <summary>
        /// 使能PC串口的DTR和RTS（目标MCU复位）
        /// </summary>
        private void enableDtrAndRts()
        {
        }
        
        /// <summary>
        /// 进度条实时显示
        /// </summary>
        private void ProgessBarWork()
        {
            Form2 frmProgessBar = new Form2(ProgessBarNum);

            // Invoke shows the form on the control's thread. This method must run on a worker
            // thread, because the sleeping loop below would otherwise freeze the interface.
            this.Invoke(new Action(() =>
            {
                frmProgessBar.Show();
            }));

            // Setting BarFlag here means the loop ends only when the flag is cleared after this
            // point.
            BarFlag = true;
            // Polls every 10 ms until BarFlag is cleared elsewhere, copying ProgessBarStep into
            // the bar on the control's UI thread.
            while (BarFlag)
            {
                Thread.Sleep(10);

                this.Invoke(new Action(() =>
                {
                    // Values outside the bar's Minimum..Maximum range are skipped, because
                    // ProgressBar.Value throws on them. The last in-range value stays displayed.
                    if ((ProgessBarStep <= frmProgessBar.progressBar1.Maximum)
                     && (ProgessBarStep >= frmProgessBar.progressBar1.Minimum))
                        frmProgessBar.progressBar1.Value = ProgessBarStep;
                }));
            }

            //关闭进度条
            this.Invoke(new Action(() => frmProgessBar.Hide()));
        }
        #endregion
    }
}
