/*
 * Loads a firmware image (raw binary or Intel HEX) into a byte buffer and into a pair of address
 * and hex-dump text boxes. It also configures and opens the serial port and probes the available
 * ports for the downloader. Received bytes build up in UartDataList, with any surplus after a
 * frame kept in tempList. dataReceiveOk cuts one frame and checks its tail and checksum, then
 * AnalysisData decodes it into ReceResult and UpdataResultInf. BaseAtt.serialMode sends incoming
 * bytes either to the port probe or to normal frame handling. isSetProperty makes SetPortProperty
 * run once per open/close cycle.
 */
using BaseLib;
using CRC32ClassLibrary;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace JalvoDex
{
    /// <summary>
    /// ISP界面 集合了一系列和下载器上位机交互的命令
    /// </summary>
    public partial class ISPUserControl : BaseUserControl
    {
        #region MCU升级
        /// <summary>
        /// 写用户配置text文件函数
        /// </summary>
        /// <param name="path"></param>
        /// <param name="Hname"></param>
        /// <param name="X"></param>
        private void WriteToolInit(string path, string Hname, string X)
        {
            // Rewrites the whole key=value file so that key Hname holds X: every line is read into
            // a Hashtable, the key is added or replaced, and all pairs are written back.
            try
            {
                string line = "";
                string[] arrayString = new string[2];
                Hashtable HV = new Hashtable();
                using (StreamReader sr = new StreamReader(path))//读
                {
                    line = sr.ReadLine();
                    while (line != null)
                    {
                        // Only the text before the first '=' becomes the key and the text between
                        // the first and second '=' becomes the value. A line without '=' throws
                        // IndexOutOfRangeException, and a key repeated in the file makes Add
                        // throw; both end in the warning below.
                        arrayString = line.Split('=');
                        HV.Add(arrayString[0], arrayString[1]);
                        //key中存放键，value中存放值.
                        line = sr.ReadLine();
                    }
                }
                // The writer opens only after the reader is disposed, because opening with
                // append=false truncates the file that was just read.
                using (StreamWriter sw = new StreamWriter(path, false)) //false写
                {
                    if (HV.ContainsKey(Hname))
                        HV[Hname] = X;
                    else
                        HV.Add(Hname, X);
                    // Hashtable enumeration order is not insertion order, so the written lines can
                    // come out in a different order than they were read.
                    foreach (DictionaryEntry de in HV)
                    {
                        sw.WriteLine(de.Key + "=" + de.Value);
                    }
                }

            }
            catch (Exception E)
            {
                // Any read, parse or write failure is shown as a warning and not rethrown, so the
                // caller cannot tell whether the file was updated.
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, E.Message.ToString());
            }
        }
        /// <summary>
        /// 读bin文件函数
        /// </summary>           
        private void ReadBinFile(FileStream fs, RichTextBox AddrBox, RichTextBox CodeBox, List<byte> MyHEXBuff)
        {
            // Reads the whole stream in 16-byte rows. Each byte is added to MyHEXBuff and shown as
            // two hex digits, and each row's start offset is shown in AddrBox. An empty file
            // leaves both boxes empty and the buffer cleared.
            Log.LOGI("read bin file is called.");
            int TempFileSize;
            int TempDataSize; //记录需要写入显示框的数据长度
            BinaryReader br = new BinaryReader(fs);//创建对象
            byte[] ReadBinArray = new byte[0];//定义临时缓存，用于临时存储从二进制BIN文件中读取出来的单行数据

            StringBuilder AppendData = new StringBuilder();
            StringBuilder AppendAdr = new StringBuilder();
            TempFileSize = (int)fs.Length;      //当前文件的长度
            // NumTemp is the number of full 16-byte rows at the start; it stays fixed while
            // TempFileSize shrinks.
            int NumTemp = TempFileSize / 16;    //计算当前文件的行数
            MyHEXBuff.Clear();
            while (TempFileSize > 0)    //判断是否已经读完整个题文件
            {
                // Row offset = (full rows at start − full rows still unread) × 16. Example for a
                // 40-byte file (NumTemp = 2): remaining 40 gives offset 0, remaining 24 gives 16,
                // remaining 8 gives (2−0)×16 = 32.
                int NumTemp2 = (NumTemp - TempFileSize / 16) * 16;  //计算当前文件的行数
                if (TempFileSize / 16 > 0)
                {
                    TempDataSize = 16;//一次性读取16个字节数据
                }
                else
                {
                    // Only the last row can be short; it takes the 1–15 leftover bytes.
                    TempDataSize = TempFileSize % 16;
                }

                ReadBinArray = br.ReadBytes(TempDataSize);//读取指定字节数据
                // Each row's address is written as eight uppercase hex digits followed by ":" and
                // a newline, so AddrBox ends with a newline.
                AppendAdr.Append(NumTemp2.ToString("X8"));
                AppendAdr.Append(":\n");

                //把数据添加到HEX缓存中
                foreach (byte tmpbyte in ReadBinArray)
                {

                    AppendData.Append(tmpbyte.ToString("X2"));
                    AppendData.Append(" ");
                    MyHEXBuff.Add(tmpbyte);
                }
                //查看下一行数据                
                TempFileSize = TempFileSize - TempDataSize;//计算未读完的长度

                // A newline is added only when more data remains, so CodeBox has no trailing
                // newline and its line count matches the number of rows.
                if (TempFileSize / 16 > 0)
                {
                    AppendData.Append("\n");
                }
                else if (TempFileSize % 16 > 0)
                {
                    AppendData.Append("\n");
                }
            }
            CodeBox.Text = AppendData.ToString();
            AddrBox.Text = AppendAdr.ToString();
            // Closing the BinaryReader also closes the FileStream passed in, so the caller must
            // not reuse fs.
            br.Close();
            Log.LOGI("read bin file end.");
        }

        /// <summary>
        /// 读intel hex文件函数
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="AddrBox"></param>
        /// <param name="CodeBox"></param>
        /// <param name="MyHEXBuff"></param>
        /// <returns></returns>
        private bool ReadHexFile(FileStream fs, RichTextBox AddrBox, RichTextBox CodeBox, List<byte> MyHEXBuff)
        {
            // Parses Intel HEX text records (":LLAAAATT<data>CC") into three parallel strings:
            // data bytes, 32-bit record addresses and record lengths. It converts these to arrays
            // and hands them to array_show_data. Returns false if any step throws, including an
            // empty line or a short record.
            string strLine = "";
            string data = "";
            string address = "";
            string length = "";
            string addr_tmp_new = "0000";
            StreamReader sr = null;
            try
            {
                //从第一行读到结束行                      
                Log.LOGI("start read hex file");
                sr = new StreamReader(fs);
                while ((strLine = sr.ReadLine()) != null)    //读取一行数据
                {
                    // Lines that do not start with ':' are ignored. An empty line makes Substring
                    // throw, which ends the parse with false.
                    if (strLine.Substring(0, 1) == ":")
                    {
                        // Length 00, address 0000, type 01 is the end-of-file record; anything
                        // after it is not read.
                        if (strLine.Substring(1, 8) == "00000001")
                        {
                            break;
                        }
                        else if ((strLine.Substring(8, 1) == "0") || (strLine.Substring(8, 1) == "1"))//只读取数据类型为0和1的数据.
                        {
                            //提取数据                       
                            data += strLine.Substring(9, strLine.Length - 11);//以字符存储数据
                            //提取16进制的目标地址                        
                            address += (addr_tmp_new + strLine.Substring(3, 4));

                            //提取16进制的数据长度
                            length += strLine.Substring(1, 2);
                        }
                        else if (strLine.Substring(8, 1) == "4")
                        {
                            // Type 04 (extended linear address) records only set the upper address
                            // half for the records that follow. Other types, such as 02, 03 and
                            // 05, fall to the continue below.
                            addr_tmp_new = strLine.Substring(9, 4);
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
                //Hex文件数据转换==================================
                //字符串转成字节数组            
                int i = 0;
                int j = data.Length;
                byte[] buff_data = new byte[j / 2];

                try
                {
                    for (int a = 0; a < j; a += 2)
                    {
                        // A non-hex pair stops this conversion with a warning. The bytes not yet
                        // converted stay 0, but processing still goes on to the address and length
                        // arrays.
                        buff_data[i] = byte.Parse(data.Substring(a, 2), System.Globalization.NumberStyles.HexNumber);
                        i++;
                    }
                }
                catch (Exception ex)
                {
                    mForm.messageBoxShowStr(LOG_LEVEL.WARNING, ex.Message.ToString());
                    Log.LOGE(ex);
                }

                i = 0;
                j = address.Length;
                uint[] buff_address = new uint[j / 8];
                for (int a = 0; a < j; a += 8)
                {

                    // Each 8-char group becomes one absolute record start address.
                    buff_address[i] = System.UInt32.Parse(address.Substring(a, 8), System.Globalization.NumberStyles.HexNumber);
                    i++;
                }

                i = 0;
                j = length.Length;
                byte[] buff_length = new byte[j / 2];
                for (int a = 0; a < j; a += 2)
                {

                    // Record lengths are 0–255 and index into the concatenated data in
                    // array_show_data.
                    buff_length[i] = (byte)int.Parse(length.Substring(a, 2), System.Globalization.NumberStyles.HexNumber);
                    i++;
                }
                // The parsed arrays are turned into the flat image and the text shown in the
                // boxes; an exception there also makes this method return false.
                array_show_data(buff_address, buff_data, buff_length, AddrBox, CodeBox, MyHEXBuff);
            }
            catch (Exception ex)
            {
                Log.LOGE(ex);
                return false;
            }
            finally
            {
                // Closing the reader also closes fs.
                if (null != sr)
                    sr.Close();
            }
            Log.LOGI("read hex file end.");
            return true;
        }

        /// <summary>
        /// 根据自定义偏移地址，组织程序数据的偏移地址与数据，并进行显示
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="length"></param>
        /// <param name="AddrBox"></param>
        /// <param name="CodeBox"></param>
        /// <param name="MyHEXBuff"></param>
        private void array_show_data(uint[] address, byte[] data, byte[] length, RichTextBox AddrBox, RichTextBox CodeBox, List<byte> MyHEXBuff)
        {
            // Builds one contiguous image from the lowest record address up to the end of the
            // highest-addressed record. Gaps stay 0. It replaces MyHEXBuff with this image and
            // writes 16-byte rows to CodeBox, with matching absolute addresses in AddrBox.
            Log.LOGI("start sort app data.");
            int TempDataSize, TempLeftData;
            int address_index = 0;
            int i;


            //临时存储缓存
            StringBuilder AppendAdr = new StringBuilder("");
            StringBuilder AppendData = new StringBuilder("");
            int offset = 0;                    //数组偏移量

            //  字符串添加前清零
            CodeBox.Text = "";

            //寻找最高地址的索引
            for (int index = 0; index < address.Length; index++)
            {
                // Takes the first record whose address equals the maximum; its length sets where
                // the image ends.
                if (address[index] == address.Max())
                {
                    address_index = index;
                    break;
                }
            }

            uint CodeMaxAddr = 0;
            uint CodeMinAddr = 0;
            try
            {
                // The end is exclusive. Example: records at 0x08000000 (16 bytes) and 0x08000020
                // (8 bytes) give max 0x08000028 and min 0x08000000, so a 40-byte image in which
                // bytes 0x10–0x1F stay 0.
                CodeMaxAddr = (UInt32)address.Max() + (UInt32)length[address_index];
                CodeMinAddr = (UInt32)address.Min();
                // The lowest address is kept in CodeHex_MinAddress so image offsets can be mapped
                // back to absolute addresses.
                CodeHex_MinAddress = CodeMinAddr;
            }
            catch
            {

            }

            //定义一个数组缓存，用于格式化二进制数据
            byte[] MyArray = new byte[CodeMaxAddr - CodeMinAddr];

            //初始化缓存----使用0填充
            for (int index = 0; index < MyArray.Length; index++)
            {
                MyArray[index] = (byte)0;
            }


            // TempLeftData counts the image bytes still to be formatted into rows.
            TempLeftData = MyArray.Length;

            //根据偏移地址，把程序数据正确放在对应的偏移地址中---相当于对HEX数据进行整理
            for (uint i_in = 0; i_in < address.Length; i_in++)
            {
                // offset is the running sum of the earlier record lengths, which is where this
                // record's bytes start in the concatenated data array.
                if (!(i_in < 1))
                {
                    offset = offset + length[i_in - 1];
                }

                for (int j_in = 0; j_in < length[i_in]; j_in++)
                {
                    // The byte goes to (absolute address − lowest address) + j. If records
                    // overlap, the later record's bytes overwrite the earlier ones.
                    MyArray[(address[i_in] - CodeMinAddr) + j_in] = data[offset + j_in];
                }
            }

            //把数据再次存入，便于后面操作
            MyHEXBuff.Clear();
            for (i = 0; i < MyArray.Length; i++)
            {
                MyHEXBuff.Add(MyArray[i]);
            }

            //把格式化得数据显示
            int line_num = 0;
            StringBuilder builderSS = new StringBuilder();
            StringBuilder builderAS = new StringBuilder();
            //-----------------------------十六进制转换开始-------------------
            while (TempLeftData > 0)
            {
                if (TempLeftData / 16 > 0)
                {
                    TempDataSize = 16;
                }
                else
                {
                    TempDataSize = TempLeftData % 16;
                }
                //得到偏移量
                offset = line_num * 16;
                AppendAdr.Clear();
                // The displayed address is the lowest address plus the row offset, padded to eight
                // uppercase hex digits.
                AppendAdr.Append(Convert.ToString((CodeMinAddr + offset), 16).PadLeft(8, '0').ToUpper());

                // Unlike ReadBinFile, AddrBox gets "address:" with a newline only between rows, so
                // both boxes have the same line count.
                builderAS.Append(AppendAdr + ":");
                TempLeftData = TempLeftData - TempDataSize;

                //取出一行数据
                for (i = 0; i < TempDataSize; i++)
                {
                    AppendAdr.Clear();
                    AppendAdr.Append(Convert.ToString(MyArray[offset + i], 16).PadLeft(2, '0').ToUpper());

                    AppendData.Append(AppendAdr + " ");
                }
                //查看下一行数据                
                if (TempLeftData / 16 > 0)
                {
                    AppendData.Append("\n");
                    builderAS.Append("\n");

                }
                else if (TempLeftData % 16 > 0)
                {
                    AppendData.Append("\n");
                    builderAS.Append("\n");
                }

                // Each finished row is moved into builderSS and AppendData is cleared for the next
                // row.
                builderSS.Append(AppendData);
                AppendData.Clear();
                line_num += 1;

            }
            CodeBox.Text = builderSS.ToString();
            AddrBox.Text = builderAS.ToString();
            Log.LOGI("sort app data end.");
        }

        //设置串口的属性值
        private void SetPortProperty(string portName="", string baudRate = "")
        {
            // Applies port name, baud rate, stop bits, data bits and parity to serialPort1. Empty
            // arguments fall back to the combo boxes, and unrecognised combo text falls back to
            // the defaults in each branch.
            int databit = 8;
            string strdatabit = comboBoxDataBit.Text;
            
            if (string.IsNullOrEmpty(portName))
                serialPort1.PortName = getFinaCom(comboBoxCOMx.Text.Trim());
            else
                serialPort1.PortName = getFinaCom(portName);
            
            // Convert.ToInt32 throws on non-numeric baud text, and the exception reaches the
            // caller.
            baudRate = string.IsNullOrEmpty(baudRate) ? comboBoxSeriaBaud.Text.Trim() : baudRate;
            serialPort1.BaudRate = Convert.ToInt32(baudRate);//波特率

            // Unrecognised stop-bit text falls back to one stop bit.
            switch (comboBoxStopBit.Text.Trim())      //停止位
            {
                case "1":
                    serialPort1.StopBits = StopBits.One;
                    break;
                case "1.5":
                    serialPort1.StopBits = StopBits.OnePointFive;
                    break;
                case "2":
                    serialPort1.StopBits = StopBits.Two;
                    break;
                default:
                    serialPort1.StopBits = StopBits.One;
                    break;
            }
            
            // An empty data-bit box keeps the default of 8.
            databit = string.IsNullOrEmpty(comboBoxDataBit.Text) ? databit : Convert.ToInt32(comboBoxDataBit.Text.Trim());
            serialPort1.DataBits = databit;

            // "无" means none, "奇校验" odd and "偶校验" even; any other text gives no parity.
            switch (comboBoxParityCheck.Text.Trim())  //校验位
            {
                case "无":
                    serialPort1.Parity = Parity.None;
                    break;
                case "奇校验":
                    serialPort1.Parity = Parity.Odd;
                    break;
                case "偶校验":
                    serialPort1.Parity = Parity.Even;
                    break;
                default:
                    serialPort1.Parity = Parity.None;
                    break;
            }

            // The 3000 ms timeout applies only to blocking reads; the DataReceived handler reads
            // only BytesToRead bytes.
            serialPort1.ReadTimeout = 3000;

            // This static flag turns off the cross-thread access check for every control in the
            // process, so the receive handler and PrintfReceData can touch controls directly.
            Control.CheckForIllegalCrossThreadCalls = false;
            // Removing before adding keeps exactly one handler attached however often this runs;
            // removing a handler that is not attached does nothing.
            serialPort1.DataReceived -= new SerialDataReceivedEventHandler(serialPort1_DataReceived);
            serialPort1.DataReceived += new SerialDataReceivedEventHandler(serialPort1_DataReceived);
        }

        //显示串口的信息
        private void DisplayPortState(PortState portState)
        {
            // The text uses the combo box's port name and baud rate even when the port was opened
            // with other values, as findSeriaNum does.
            string serialInfo = comboBoxCOMx.Text + "端口 处于" + portState + "状态 " + comboBoxSeriaBaud.Text;

            if (null != mForm && !mForm.IsDisposed)
                mForm.showStatusTrip(serialInfo);
        }

        /// <summary>
        /// Decodes the frame left in UartDataList by dataReceiveOk. Returns the command byte for
        /// known commands, FrameErrHead for error replies, or 0. It sets UpdataResultInf from the
        /// payload.
        /// </summary>
        private byte AnalysisData()
        {
            int DataIndex = 0;
            int EndTempData = 0;
            UInt32 EndDataCheckSum = 0;
            List<byte> EffectiveData = new List<byte>();
            if (UartDataList == null || UartDataList.Count == 0)
            {
                return 0;
            }
            try
            {
                //定位命令位置
                foreach (var item in UartDataList)
                {
                    if (item == CurrentIC.FrameHead)
                    {
                        break;
                    }
                    DataIndex++;
                }

                // Frame layout: head, command, one byte, payload length, payload, checksum, tail.
                // The tail index 4 + len + 1 counts from list index 0, so the head must be at
                // index 0, as dataReceiveOk ensures. Example: len 2 puts the checksum at 6 and the
                // tail at 7.
                EndTempData = 4 + UartDataList[(DataIndex + 3)] + 1;

                //帧尾检查
                if (UartDataList[EndTempData] == CurrentIC.FrameTail)
                {
                    // The checksum is the low byte of the sum from the head through the last
                    // payload byte. In the len 2 example, indices 0–5 are summed and compared with
                    // index 6.
                    for (int i = DataIndex; i < (EndTempData - 1); i++)
                    {
                        EndDataCheckSum = EndDataCheckSum + UartDataList[i];
                    }
                    if ((byte)(EndDataCheckSum) == (byte)(UartDataList[EndTempData - 1]))
                    {
                        for (int i = DataIndex; i <= EndTempData; i++)
                        {
                            EffectiveData.Add(UartDataList[i]);
                        }

                        Log.LOGD("AnalysisData get  EffectiveData is ", EffectiveData.ToArray());

                        // Index 1 is the command byte. The case labels compare it against
                        // CurrentIC constants and this class's command constants.
                        switch (EffectiveData[1])
                        {
                            case CurrentIC.FrameHead:
                                return CurrentIC.FrameHead;
                            case CurrentIC.FrameErrHead://错误结果返回
                                // The first payload byte is the error code. Codes other than 1, 2
                                // and 4 return FrameErrHead with UpdataResultInf unchanged.
                                switch (EffectiveData[4])
                                {
                                    case 0x01:
                                        UpdataResultInf = "通讯校验失败";
                                        break;
                                    case 0x02:
                                        UpdataResultInf = "烧写校验错误";
                                        break;
                                    case 0x04:
                                        UpdataResultInf = "命令错误";
                                        break;
                                }
                                return CurrentIC.FrameErrHead;

                            case MCU_ID_CMD:
                                String strTempData = "";
                                // The payload is copied out and shown as a hex string with the
                                // spaces removed.
                                byte[] tempEntityData = new byte[EffectiveData[3]];
                                for (int i = 0; i < (EffectiveData[3]); i++)
                                {
                                    tempEntityData[i] = EffectiveData[(i + 4)];
                                }

                                strTempData = tempEntityData.ByteTo16Str();
                                UpdataResultInf = strTempData.Replace(" ", "");

                                //更改芯片型号
                                updatespIcInfoI(UpdataResultInf);

                                return MCU_ID_CMD;

                            case MCU_VER_CMD:
                                String strTempData1 = "";
                                for (int i = 0; i < (EffectiveData[3]); i++)
                                {
                                    // The version payload is read as one character per byte.
                                    strTempData1 += (char)EffectiveData[(i + 4)];
                                }
                                UpdataResultInf = strTempData1;
                                return MCU_VER_CMD;

                            case UNIQUE_ID_CMD:
                                String strTempData2 = "";
                                byte[] tempEntityData2 = new byte[EffectiveData[3]];
                                for (int i = 0; i < (EffectiveData[3]); i++)
                                {
                                    tempEntityData2[i] = EffectiveData[(i + 4)];
                                }

                                strTempData2 = tempEntityData2.ByteTo16Str();
                                UpdataResultInf = strTempData2.Replace(" ", "");
                                return UNIQUE_ID_CMD;


                            default:
                                // An unknown command clears the result text.
                                UpdataResultInf = "";
                                return 0;
                        }
                    }
                    else
                    {
                        // A tail or checksum mismatch returns 0. An index outside the list also
                        // returns 0, through the empty catch.
                        return 0;
                    }
                }
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// Checks whether UartDataList holds one whole, valid frame. Leading bytes before the first
        /// FrameHead are dropped, and bytes past the frame's tail move into list for the next call.
        /// An incomplete frame throws on indexing and returns false, leaving the bytes in
        /// UartDataList until more arrive.
        /// </summary>
        private bool dataReceiveOk(ref List<byte> list)
        {
            List<byte> ltemp = null;
            int DataIndex = 0;
            int EndTempData = 0;
            UInt32 EndDataCheckSum = 0;
            List<byte> EffectiveData = new List<byte>();
            if (UartDataList == null || UartDataList.Count == 0)
            {
                return false;
            }
            try
            {
                Log.LOGD("UartDataList start = ", UartDataList.ToArray());
                // After the first head byte is found, every later byte is copied, so only the
                // leading bytes are dropped and the head ends up at index 0.
                if (UartDataList.Contains(CurrentIC.FrameHead))
                {
                    bool find = false;
                    List<byte> list2 = new List<byte>();
                    int i = 0;
                    for (; i < UartDataList.Count; i++)
                    {
                        if (CurrentIC.FrameHead == UartDataList[i])
                        {
                            find = true;
                        }
                        if (find)
                            list2.Add(UartDataList[i]);
                    }
                    UartDataList = list2;
                }
                //定位命令位置
                foreach (var item in UartDataList)
                {
                    if (item == CurrentIC.FrameHead)
                    {
                        break;
                    }
                    DataIndex++;
                }

                // The frame ends at index 4 + payload length + 1. Example: payload length 3 gives
                // a tail at index 8 and a 9-byte frame.
                EndTempData = 4 + UartDataList[(DataIndex + 3)] + 1;
                Log.LOGD("[dataReceiveOk]end is " + (EndTempData));
                // If more bytes than one frame are present, the surplus goes into a new list that
                // replaces the caller's list, and UartDataList is cut to the frame. The
                // DataReceived handler puts that surplus back in front of the next read.
                if (UartDataList.Count > (EndTempData + 1))
                {
                    ltemp = new List<byte>();
                    for (int i = 0; i < (EndTempData + 1); i++)
                    {
                        ltemp.Add(UartDataList[i]);
                    }
                    list = new List<byte>();
                    for (int i = (EndTempData + 1); i < UartDataList.Count; i++)
                        list.Add(UartDataList[i]);
                    UartDataList = ltemp;
                }


                Log.LOGD("AnalysisData get UartDataList = ", UartDataList.ToArray());
                //帧尾检查
                if (UartDataList[EndTempData] == CurrentIC.FrameTail)
                {
                    // Uses the same checksum rule as AnalysisData: the low byte of the sum from
                    // head through payload must equal the byte before the tail.
                    for (int i = DataIndex; i < (EndTempData - 1); i++)
                    {
                        EndDataCheckSum = EndDataCheckSum + UartDataList[i];
                    }
                    if ((byte)(EndDataCheckSum) == (byte)(UartDataList[EndTempData - 1]))
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch { return false; }

            return false;
        }


        private void updatespIcInfoI(String ifbname)
        {
            // Cleared first so that an empty ID, an unmatched query or a failed lookup leaves no
            // earlier chip's information.
            m_ispIcInfo = null;

            if (String.IsNullOrEmpty(ifbname))
            {
                return;
            }

            try
            {
                string sql = "";
                // The table name depends on Tool_Field.Company; for any other value sql stays
                // empty.
                if (Tool_Field.Company == COMPANY_NAME.EVDATEC)
                    sql = "select * from RD_ISP_IC_INF";
                else if (Tool_Field.Company == COMPANY_NAME.CH)
                    sql = "select * from ISP_IC_INF";

                // The chip database is read from the ISP folder under the application's startup
                // directory.
                string dll_path = System.Windows.Forms.Application.StartupPath + "\\ISP\\ISP_MCU_Lib.db";
                m_ispIcInfo = SqlController.getIspIcInfoByReadDb(dll_path, sql, ifbname);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"{ex}");
            }
        }

        private void button_OpenSerial_Click(object sender, EventArgs e)
        {
            try
            {
                // The button toggles the port, opening it when closed and closing it when open.
                if (!serialPort1.IsOpen)
                {
                    openSerial("");
                }
                else
                {
                    //关闭串口
                    try
                    {
                        closeSerialPort();
                    }
                    catch (Exception)
                    {
                        mForm.messageBoxShowStr(LOG_LEVEL.WARNING, "关闭串口时发生错误！");
                    }
                }
            }
            catch (Exception p)
            {

                // Exceptions from IsOpen or the open attempt show a "no serial port detected"
                // warning and are logged.
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, "未检测到串口！");
                Log.LOGE(p);

            }
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="num">如不指定，则为Combox中定义的端口</param>
        /// <returns></returns>
        private bool openSerial(String num)
        {
            // Opens serialPort1 and returns whether it is open afterwards. If it is already open,
            // only the button and status text are updated. An empty num uses the port chosen in
            // the combo box.
            bool open = false;
            try
            {
                if (!serialPort1.IsOpen)
                {
                    // Settings are applied once per open cycle. isSetProperty is cleared when the
                    // open fails and by closeSerialPort, so the next open reads the combo boxes
                    // again.
                    if (!isSetProperty)
                    {
                        SetPortProperty(num);//设置串口属性
                        isSetProperty = true;
                    }

                    try
                    {
                        serialPort1.Open();//打开串口
                        button_OpenSerial.Text = "关闭串口";
                        DisplayPortState(PortState.打开);
                        open = true;
                    }
                    catch (Exception)
                    {
                        // After a failed open the flag is cleared so the next attempt applies the
                        // settings again.
                        isSetProperty = false;
                        mForm.messageBoxShowStr(LOG_LEVEL.WARNING, "串口无效或已被占用！");
                    }
                }
                else
                {
                    button_OpenSerial.Text = "关闭串口";
                    DisplayPortState(PortState.打开);
                    isSetProperty = true;
                    open = true;
                }
            }
            catch
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, "未检测到串口！");
                open = false;
            }
            return open;
        }

        /// <summary>
        /// 查找下载器所在串口
        /// </summary>
        /// <returns>找到返回串口号，找不到返回空字符</returns>
        private string findSeriaNum()
        {
            // Probes each port returned by getRealSerial at 9600 baud and returns the first one
            // that answers the boot probe, or "" if none answers. The found port is left open.
            string strFindSeria = "";
            string[] nums = null;
            try
            {
                nums = getRealSerial();
                if (nums == null || nums.Length == 0)
                    return "";
                foreach (String mnum in nums)
                {
                    // Any port opened by earlier steps is closed first, because a port's settings
                    // cannot be changed to another port name while it is open.
                    if (serialPort1.IsOpen)
                        serialPort1.Close();
                    SetPortProperty(mnum, "9600");
                    try
                    {
                        serialPort1.Open();
                        // seriaOk sends only while serialMode is FIND_ING, and this method does
                        // not set it. The caller must switch to FIND_ING first, or no probe is
                        // sent and nothing is found.
                        seriaOk();
                        // The delay pumps messages so that the BeginInvoke queued by handTestMode
                        // can set FIND_OK before the check below.
                        delay(20);
                        if (BaseAtt.serialMode == SERIAL_TEST_MODE.FIND_OK)
                        {
                            strFindSeria = mnum;
                            break;
                        }

                    }
                    catch (System.Exception)
                    {

                    }
                }

            }
            catch
            {
            }
            finally
            {
                // The button and status are synced to the real port state. The mode is reset to
                // NORMAL whether or not a port was found, so later bytes go to normal frame
                // handling.
                syncSerialShowState();
                BaseAtt.serialMode = SERIAL_TEST_MODE.NORMAL;
            }

            return strFindSeria;
        }

        private void syncSerialShowState()
        {
            if (serialPort1 == null || (!serialPort1.IsOpen))
            {
                button_OpenSerial.Text = "打开串口";
                DisplayPortState(PortState.关闭);
            }
            else
            {
                button_OpenSerial.Text = "关闭串口";
                DisplayPortState(PortState.打开);
            }
        }

        public static void delay(uint ms)
        {
            // GetTickCount counts milliseconds. Unsigned subtraction keeps the elapsed time
            // correct across a counter wraparound.
            uint start = GetTickCount();
            while ((GetTickCount() - start) < ms)
                Application.DoEvents();
        }

        private bool seriaOk()
        {
            bool searchOk = false;
            if (!serialPort1.IsOpen)
                return false;

            try
            {
                // After setting the control lines, it waits 150 ms and then clears UartDataList so
                // that earlier bytes cannot form a false match with the reply.
                setDtrAndRts();
                Thread.Sleep(150);
                int count = 0;
                int prog = 10;
                UartDataList.Clear();

                // Up to 10 probes are sent about 10 ms apart. The loop stops early once the mode
                // leaves FIND_ING, for example after FIND_OK is set.
                while (count < prog && BaseAtt.serialMode == SERIAL_TEST_MODE.FIND_ING)
                {
                    byte[] sendData = StringToHex(ISP_IN_SEND_BOOT);
                    serialPort1.Write(sendData, 0, sendData.Length);
                    Thread.Sleep(10);
                    count++;
                }
                // True only means the writes succeeded; whether the device answered is reported
                // through serialMode.
                searchOk = true;
            }
            catch (System.Exception)
            {
                searchOk = false;
            }
            finally
            {
            }
            return searchOk;
        }

        /// <summary>
        /// 关闭串口，在关闭串口的时候应该重新设置串口为非初始化，否则，会出现操作错误
        /// </summary>
        public void closeSerialPort()
        {
            if (serialPort1 != null && serialPort1.IsOpen)
            {
                serialPort1.Close();
            }
            // Clearing the flag makes the next openSerial apply the port settings again.
            isSetProperty = false;
            this.button_OpenSerial.Text = "打开串口";
            DisplayPortState(PortState.关闭);
        }
        //数据发送（初步处理）
        private void DataSend()
        {
        }

        private void handTestMode()
        {
            // Reads every byte available, appends it to UartDataList, and looks for the expected
            // boot reply anywhere in the bytes gathered so far.
            byte[] ReceivedData = new byte[serialPort1.BytesToRead];
            serialPort1.Read(ReceivedData, 0, ReceivedData.Length);
            if (ReceivedData.Length == 0)
            {
                return;
            }

            for (int i = 0; i < ReceivedData.Length; i++)
            {
                UartDataList.Add(ReceivedData[i]);
            }
            Log.LOGD("[handTestMode] is ", UartDataList.ToArray());
            // No match is possible until at least as many bytes as the expected reply have
            // arrived.
            if (UartDataList.Count < ispInRecBoot.Length)
                return;

            byte[] list = UartDataList.ToArray();
            // Both sides are compared as dash-separated hex text, which keeps matches on
            // whole-byte boundaries. FIND_OK is set through BeginInvoke on the UI thread.
            if (BitConverter.ToString(list).Contains(BitConverter.ToString(ispInRecBoot)))
                this.BeginInvoke(new InvokeDelegate(() => { BaseAtt.serialMode = SERIAL_TEST_MODE.FIND_OK; }));
        }

        //数据接收
        private void serialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // While probing, all bytes go to the probe matcher and not to the display or frame
            // parser.
            if (BaseAtt.serialMode == SERIAL_TEST_MODE.FIND_ING)
            {
                handTestMode();
                return;
            }

            // After a match, further bytes are ignored until findSeriaNum resets the mode to
            // NORMAL.
            if (BaseAtt.serialMode == SERIAL_TEST_MODE.FIND_OK)
            {
                return;
            }
            //如果正在升级，延时10MS
            if (UpdataWorkStep == 1)
            {
                // During an upgrade, the 10 ms pause lets more of the reply arrive before
                // BytesToRead is sampled.
                Thread.Sleep(10);
            }

            if (!serialPort1.IsOpen)
            {
                return;
            }

            try
            {
                Action act = null;
                // The buffer is sized from a single snapshot of BytesToRead; bytes that arrive
                // later are handled by the next event.
                byte[] ReceivedData = new byte[serialPort1.BytesToRead];
                try
                {
                    serialPort1.Read(ReceivedData, 0, ReceivedData.Length);//读取数据

                    if (ReceivedData.Length == 0)
                    {
                        return;
                    }
                    Log.LOGD("ReceivedData is = ", ReceivedData);
                    for (int i = 0; i < ReceivedData.Length; i++)
                    {
                        UartDataList.Add(ReceivedData[i]);

                    }
                    if (richTextBoxReceData.InvokeRequired)
                    {
                        // The display update is queued to the UI thread, and the hex or text view
                        // is chosen when the queued action runs.
                        if (act == null)
                            act = () =>
                            {
                                if (HexRadioButton2.Checked)
                                    richTextBoxReceData.AppendText(ReceivedData.ToArray().ByteTo16Str());//十六进制
                                else
                                    richTextBoxReceData.AppendText(Encoding.Default.GetString(ReceivedData.ToArray()));//string类型；
                            };
                        this.BeginInvoke(act);
                    }
                    else
                    {
                        if (HexRadioButton2.Checked)
                            richTextBoxReceData.AppendText(ReceivedData.ToArray().ByteTo16Str());//十六进制
                        else
                            richTextBoxReceData.AppendText(Encoding.Default.GetString(ReceivedData.ToArray()));//string类型；
                    }

                    if (textBoxRecCount.InvokeRequired)
                    {
                        Action<string, int> act2 = null;
                        if (act2 == null)
                            act2 = (x, y) =>
                            {
                                textBoxRecCount.Text = (Convert.ToInt32(x) + y).ToString();
                            };
                        // The counter text is read now and passed in, so the queued update adds
                        // this chunk's length to the value read at queue time.
                        this.BeginInvoke(act2, new object[] { textBoxRecCount.Text, ReceivedData.Length });
                    }
                    else
                    {
                        textBoxRecCount.Text = (Convert.ToInt32(textBoxRecCount.Text) + ReceivedData.Length).ToString();
                    }

                    if (UartDataList.Count != 0)
                    {

                        if (tempList != null && tempList.Count > 0)
                        {
                            // The older leftover bytes go in front of the bytes just read.
                            UartDataList.InsertRange(UartDataList.Count - ReceivedData.Length, tempList);
                            tempList.Clear();
                            Log.LOGD("tempList is = ", tempList.ToArray());
                        }

                        Log.LOGD("UartDataList after add ReceivedData is = ", UartDataList.ToArray());
                        // False leaves the bytes in UartDataList so an incomplete frame can be
                        // completed by the next event. The surplus after a complete frame comes
                        // back in tempList.
                        if (!dataReceiveOk(ref tempList))
                        {
                            Log.LOGD("dataReceiveOk is false");
                            return;
                        }
                        ReceResult = AnalysisData();
                        Log.LOGD("ReceResult = AnalysisData() ReceResult =" + Convert.ToString(ReceResult));
                        // Error replies are folded into 0, so the list is cleared below and
                        // UpdataResultInf keeps the error text.
                        if (ReceResult == CurrentIC.FrameErrHead)  //返回错误信号
                        {
                            ReceResult = 0;
                        }

                        if (ReceResult == 0)
                        {
                            // Only unrecognised or error frames are cleared here; recognised
                            // frames stay in UartDataList.
                            UartDataList.Clear();
                        }

                    }
                }
                catch (Exception exx)
                {
                    Log.LOGE(exx);
                    // Timeouts are rethrown to the outer catch, which shows them as a warning; all
                    // other exceptions are only logged.
                    if (exx is TimeoutException) throw;
                }

            }
            catch (TimeoutException ToutEx)
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, ToutEx.Message.ToString());
            }
        }

        /// <summary>
        /// 运行弹出显示函数
        /// </summary>
        private void PrintfReceData()
        {
            //显示数据主循环
            while (true)
            {
                // This loop never returns. It polls every millisecond and appends at most one
                // queued chunk per pass, in hex or as text depending on the radio button.
                Thread.Sleep(1);

                if (UartBuff.Count != 0)
                {
                    //判断当前串口显示方式
                    if (HexRadioButton2.Checked)
                    {
                        richTextBoxReceData.AppendText((UartBuff.Dequeue()).ByteTo16Str());//十六进制
                    }
                    else
                    {
                        richTextBoxReceData.AppendText(Encoding.Default.GetString(UartBuff.Dequeue()));//string类型；

                    }
                }
            }
        }

        //将信息帧的堆叠进行删除，方便下次数据写入
        private void DataPackSendOne(byte[] hexBytes, int i, int datalength)
        {
        }

        //打包发送
        private void DataPackSend()
        {
            tbSendDataStr = richTextBoxCode.Text;

            // Newlines become spaces so the multi-line hex dump turns into one space-separated hex
            // string before conversion.
            string tbSendDataStr1 = tbSendDataStr.Replace("\n", " ");
            tbSendDataStr1.Trim();
            byte[] hexBuff = tbSendDataStr1._16strToHex();

            try
            {

            }
            catch (Exception ex)
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, ex.Message.ToString());
            }
        }

        //密码对比函数
        private bool PasswordEquals(byte[] b1, byte[] b2)
        {
            // True when b2 is a prefix of b1. Example: {1,2,3} against {1,2} is true, {1,2}
            // against {1,2,3} is false, and an empty b2 always matches a non-null b1.
            if (b1 == null || b2 == null) return false;
            if (b1.Length >= b2.Length)
            {
                for (int i = 0; i < b2.Length; i++)
                    if (b1[i] != b2[i])
                        return false;
            }
            else
            {
                return false;
            }
            return true;
        }


        //获取区域可显示的行
        private int GetLineNoVscroll(RichTextBox rtb)
        {
            // Finds the character at the control's AutoScrollOffset point and returns its line,
            // which is used as the first visible line.
            Point myPoint = rtb.AutoScrollOffset;//获取当前文本偏移用
            int j = rtb.GetCharIndexFromPosition(myPoint);
            int myLineNo = rtb.GetLineFromCharIndex(j);
            return myLineNo;
        }
        //通过指定可显行来实现关联显示
        private void TrunRowsId(int iCodeRowsID, RichTextBox rtb)
        {
            try
            {
                // A line past the end gives -1 here, and a negative SelectionStart throws into the
                // warning below.
                rtb.SelectionStart = rtb.GetFirstCharIndexFromLine(iCodeRowsID);
                rtb.SelectionLength = 0;
                rtb.ScrollToCaret(); //滚动到控件光标处
                rtb.ScrollToCaret();

            }
            catch
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, "无效的操作!");
            }

        }

        private void richTextBoxCode_VScroll(object sender, EventArgs e)
        {
            // Keeps the address column scrolled with the code column; this works because both
            // boxes hold one line per 16-byte row.
            int CodeRowsID = GetLineNoVscroll(richTextBoxCode);
            TrunRowsId(CodeRowsID, richTextBoxAddr);
        }            
        /// <summary>
        /// 草草的flash加密算法
        /// </summary>
        /// <param name="firstChunk"></param>
        /// <param name="secondChunk"></param>
        void Encrypt(ref byte firstChunk0,
             ref byte firstChunk1,
             ref byte secondChunk0,
             ref byte secondChunk1,
             ushort[] key)
        {
            // Packs each byte pair high byte first into a 16-bit word and runs 32 rounds in which
            // each word is updated from the other word, the running sum and key. It writes both
            // words back high byte first. key must have at least 4 elements.
            ushort i;
            ushort temp1 = Convert.ToUInt16((firstChunk0 << 8) + firstChunk1);
            ushort temp2 = Convert.ToUInt16((secondChunk0 << 8) + secondChunk1);
            ushort sum = 0x0;
            ushort delta = 40503;

            for (i = 0; i < 32; i++)              /* basic cycle start */
            {
                // All arithmetic stays 16-bit: ushort compound assignment truncates, so sum and
                // both words wrap modulo 65536.
                sum += delta;
                temp1 += (ushort)(((temp2 << 4) + key[0]) ^ (temp2 + sum) ^ (temp2 + key[1]));
                temp2 += (ushort)((temp1 + key[2]) ^ (temp1 + sum) ^ ((temp1 >> 5) + key[3]));  /* basic cycle end	*/
            }
            // The results overwrite the four caller bytes through ref, so the chunks are encrypted
            // in place.
            firstChunk0 = (byte)(temp1 >> 8);
            firstChunk1 = (byte)(temp1);
            secondChunk0 = (byte)(temp2 >> 8);
            secondChunk1 = (byte)(temp2);
        }
        #endregion
    }
}
