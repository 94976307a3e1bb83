/*
 * Builds bootloader command frames for the serial link and parses the replies that come back.
 * SendOneCMD writes head, command, two length bytes, payload, checksum and tail, then hands the
 * buffer to the control's serial sender. For the erase commands, getSector turns a ROM size or an
 * address range into counts of 512-byte units. Incoming chunks enter serialPort1_DataReceived,
 * which joins them with bytes left over in ispClass.tempList and asks dataReceiveOk for a whole
 * checked frame. AnalysisData then stores the reply code in ispClass.ReceResult and any text in
 * ispClass.UpdataResultInf before a waiting thread is woken through ispClass.are.
 */
using BaseLib;
using JalvoDex.Utiles;
using JalvoDex.Utiles.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace JalvoDex.ISP
{
    /// <summary>
    /// No partial frame is kept between calls in this class itself; unfinished bytes are carried in
    /// ispClass.tempList, which clearTempList also empties.
    /// </summary>
    class OperateMsg
    {
        /// <summary>
        /// 串口测试时的 log请求指令
        /// 示例值： 68 9f 00 00 07 16。
        /// </summary>

        private static readonly byte[] ispInRecBoot = { //68 9f 00 00 07 16 
                  Signal.CommunicationCommandHeader,//frame head
                  Signal.DEAL_SUCCESS,
                  0x00,// length
                  0x00,// length
                  0x07,
                  Signal.CommunicationCommandEnd
              };

        /// <summary>
        /// Scratch buffer for each received chunk: it is cleared first, then filled with
        /// carried-over bytes and then the new chunk.
        /// </summary>
        private List<byte> UartDataList = new List<byte>();
        private Isp_Class ispClass = null;
        private IspIcMessage ispIcMessage = null;
        private static ISP_BootLoaderUserControl.Delegate ac;
        public OperateMsg(Isp_Class ispClass)
        {
            this.ispClass = ispClass;
            // The IC message object is read once from the control's static field. getCurrentIC()
            // is called again on every use, so a change of the selected IC is seen, but a later
            // replacement of the static field is not.
            this.ispIcMessage = ISP_BootLoaderUserControl.ispIcMessage;
        }

        /// <summary>
        /// 发送通讯命令
        /// </summary>
        public void SendOneCMD(uint CMD, uint[] DataBuff)
        {
            // errInfo stays empty unless getSector fails; a non-empty value stops the send below.
            string errInfo = "";
            uint CheckSum = 0;
            List<byte> ListUart = new List<byte>();
            // Frame layout: head, command, length high byte, length low byte, payload, checksum,
            // tail.
            ListUart.Add(Signal.CommunicationCommandHeader);
            // A CMD with no case here goes out as head, checksum and tail only.
            switch (CMD)
            {
                case Signal.ENTER_BOOTMODE:
                    ListUart.Add(Signal.ENTER_BOOTMODE);
                    ListUart.Add(0x00);
                    ListUart.Add(0x00);

                    break;
                case Signal.ENTER_APPMODE:
                    ListUart.Add(Signal.ENTER_APPMODE);
                    ListUart.Add(0x00);
                    ListUart.Add(0x00);
                    break;
                case Signal.WRITE_FLASH:
                    ListUart.Add(Signal.WRITE_FLASH);
                    // The payload length is split into a high and a low byte; 300 values give 0x01
                    // then 0x2C.
                    ListUart.Add(Convert.ToByte(DataBuff.Length / 256));
                    ListUart.Add(Convert.ToByte(DataBuff.Length % 256));
                    try
                    {
                        for (uint i = 0; i < DataBuff.Length; i++)
                        {
                            ListUart.Add(Convert.ToByte(DataBuff[i]));
                        }
                    } catch 
                    {

                    }
                    break;
                case Signal.SET_ADDRESS:
                    ListUart.Add(Signal.SET_ADDRESS);
                    ListUart.Add(0x00);
                    ListUart.Add(0x04);
                    // When Alignment is off a reversed copy is sent, so the caller's array stays as
                    // it was and a retry sends the same bytes.
                    if (!JalvoDex.set.BurnConfig.Alignment)
                        DataBuff = Enumerable.Reverse(DataBuff).ToArray();

                    // Four elements are required. With Alignment off, {0x08,0x00,0x10,0x00} goes
                    // out as 00 10 00 08.
                    ListUart.Add(Convert.ToByte(DataBuff[0]));
                    ListUart.Add(Convert.ToByte(DataBuff[1]));
                    ListUart.Add(Convert.ToByte(DataBuff[2]));
                    ListUart.Add(Convert.ToByte(DataBuff[3]));
                    break;
                case Signal.SET_BAUD:
                    ListUart.Add(Signal.SET_BAUD);
                    ListUart.Add(0x00);
                    ListUart.Add(0x02);
                    // The whole array is reversed, so with Alignment off the two bytes sent are
                    // its last two in reverse order. The (byte) casts keep only the low 8 bits
                    // instead of throwing.
                    if (!JalvoDex.set.BurnConfig.Alignment)
                        DataBuff = Enumerable.Reverse(DataBuff).ToArray();
                    ListUart.Add((byte)DataBuff[0]);
                    ListUart.Add((byte)DataBuff[1]);
                    break;
                case Signal.SET_BAUD_SCLINK:
                    ListUart.Add(Signal.SET_BAUD_SCLINK);
                    ListUart.Add(0x00);
                    ListUart.Add(0x04);
                    // Sent in the caller's order whatever Alignment says; the casts truncate each
                    // value to 8 bits.
                    ListUart.Add((byte)DataBuff[0]);
                    ListUart.Add((byte)DataBuff[1]);
                    ListUart.Add((byte)DataBuff[2]);
                    ListUart.Add((byte)DataBuff[3]);
                    break;
                case Signal.READ_IC_INF:
                    ListUart.Add(Signal.READ_IC_INF);
                    ListUart.Add(0x00);
                    ListUart.Add(0x00);
                    break;
                case Signal.READ_BOOT_CODE_INF:
                    ListUart.Add(Signal.READ_BOOT_CODE_INF);
                    ListUart.Add(0x00);
                    ListUart.Add(0x00);
                    break;
                case Signal.EARSE_ALL:
                    ListUart.Add(Signal.EARSE_ALL);
                    ListUart.Add(0x00);
                    ListUart.Add(0x02);
                    // The payload is whatever getSector returns for addresses 0 and 0. A null
                    // result leaves errInfo set, and the frame is dropped below.
                    byte[] getRes1 = getSector(ref errInfo, 0, 0);
                    if (null != getRes1)
                    {
                        foreach (byte temp in getRes1)
                        {
                            byte bytes = (byte)(temp);
                            ListUart.Add(bytes);
                        }
                    }
                    break;
                case Signal.EARSE_PART:
                    ListUart.Add(Signal.EARSE_PART);
                    ListUart.Add(0x00);
                    ListUart.Add(0x04);
                    // DataBuff[0] and DataBuff[1] carry full start and end addresses; getSector
                    // turns them into 512-byte unit offsets.
                    int startAddress = (int)DataBuff[0];
                    int endAddress = (int)DataBuff[1];
                    byte[] getRes2 = getSector(ref errInfo, startAddress, endAddress);
                    if (null != getRes2)
                    {
                        foreach (byte temp in getRes2)
                        {
                            byte bytes = (byte)(temp);
                            ListUart.Add(bytes);
                        }
                    }
                    break;
                case Signal.READ_CHECK_CRC:
                    ListUart.Add(Signal.READ_CHECK_CRC);
                    ListUart.Add(0x00);
                    ListUart.Add(0x04);
                    if (DataBuff != null)
                    {
                        // Uses the same reversal rule as SET_ADDRESS.
                        if (!JalvoDex.set.BurnConfig.Alignment)
                            DataBuff = Enumerable.Reverse(DataBuff).ToArray();
                        ListUart.Add(Convert.ToByte(DataBuff[0]));
                        ListUart.Add(Convert.ToByte(DataBuff[1]));
                        ListUart.Add(Convert.ToByte(DataBuff[2]));
                        ListUart.Add(Convert.ToByte(DataBuff[3]));
                    }
                   
                    break;
            }

            // A getSector failure is logged, and the method returns before sending, without
            // throwing.
            if (!string.IsNullOrEmpty(errInfo))
            {
                OutPutLog.LOGI(errInfo);
                return;
            }

            // The checksum is the low byte of the sum of every byte so far, head included.
            // ENTER_BOOTMODE sums 0x68 + 0x01 = 0x69, so its frame is 68 01 00 00 69 16.
            foreach (byte temp in ListUart)
            {
                byte Checksum = (byte)(temp);
                CheckSum += Checksum;
            }
            ListUart.Add((byte) CheckSum);
            ListUart.Add(Signal.CommunicationCommandEnd);
            byte[] SendBuffer = ListUart.ToArray();
            try
            {
                // Any exception from the serial send is passed on to the caller.
                ispClass.ISPBootLoaderUserControl.SPO.serialPortSend(SendBuffer, 0, SendBuffer.Length, -1);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds the erase payload. With BurnConfig.Erase on, it returns two bytes holding the ROM
        /// size in 512-byte units and ignores the address arguments. Otherwise it returns four
        /// bytes holding the start and end offsets in the same units. It returns null and sets
        /// errInfo when a value can't be encoded.
        /// </summary>
        private byte[] getSector(ref string errInfo, int startAddress, int endAddress)
        {



            // Each value is written as four hex digits, so anything needing more than four digits
            // is rejected.
            int highNumBit = 4;  //高位数据位数
            int numBitEarse = 512;
            byte[] buffer = null;
            // ICRomSize is handled through its string form. An empty form, a value that doesn't
            // parse, or a value at or below zero each set errInfo and return null.
            if (string.IsNullOrEmpty(ispIcMessage.getCurrentIC().ICRomSize.ToString()))
            {
                errInfo = TranslationUtile.GetLanguage("未查询到rom信息，请更新工具数据库文件");
                return null;
            }
            int totalSize = 0;
            int.TryParse(ispIcMessage.getCurrentIC().ICRomSize.ToString(), out totalSize);
            if (!(totalSize > 0))
            {
                errInfo = TranslationUtile.GetLanguage("rom信息设置错误");
                return null;
            }

           
            if (JalvoDex.set.BurnConfig.Erase)
            {
                int eraseCount = 0;
                buffer = new byte[2];
                // Rounded up: a 1000-byte ROM is one full unit plus a remainder, so the count is
                // 2.
                eraseCount = totalSize / numBitEarse;
                if (totalSize % numBitEarse > 0)
                    eraseCount++;
                String hexValue = Convert.ToString(eraseCount, 16);// 取整段rom的大小（单位512msb）
                //不能太长并且不能为0
                if (hexValue.Length == 0 || hexValue.Length >highNumBit)
                {
                    errInfo = TranslationUtile.GetLanguage("读取数据库rom信息存在非法值");
                    buffer = null;
                    return buffer;
                }
                // Example: 65536 bytes give 128, hex 80, padded to 0080, so the bytes are 00 80;
                // they are swapped to 80 00 when Alignment is off.
                hexValue = hexValue.PadLeft(highNumBit, '0');
                buffer[0] = TypeConversion.strToHexByte1(hexValue.Substring(0, 2));
                buffer[1] = TypeConversion.strToHexByte1(hexValue.Substring(2));

                if (!JalvoDex.set.BurnConfig.Alignment)
                    Array.Reverse(buffer);
                errInfo = "";
            }
            else
            {
                buffer = new byte[4];
                // On cores other than "51", the base 0x08000000 is subtracted from each address;
                // for core "51", addresses are used as they are.
                int ramAddr = !"51".Equals(ispIcMessage.getCurrentIC().ICCore) ? Convert.ToInt32("08000000", 16) : Convert.ToInt32("00000000", 16);
                  // Division truncates, so an address inside a 512-byte unit maps to that unit's
                  // start. For example, 0x08010000 on a non-51 core gives 0x10000 / 512 = 128. An
                  // address below the base gives a negative offset, whose hex form has eight
                  // digits and is rejected below.
                  int startVal = (startAddress - ramAddr) / numBitEarse;
                int endVal = (endAddress - ramAddr) / numBitEarse;
                String hexValue = Convert.ToString(startVal, 16);// 起始地址偏移(例：0x08000000-0x08010000  小端模式，去掉地址 转为 0000上 -0010上（0代表没数据，上代表值是上上512byte为一递增单位）) word 4byte
                //不能太长并且不能为0
                if (hexValue.Length == 0 || hexValue.Length > highNumBit)
                {
                    errInfo = TranslationUtile.GetLanguage("读取Hex文件rom信息存在非法值");
                    buffer = null;
                    return buffer;
                }
                hexValue = hexValue.PadLeft(highNumBit, '0');

                // With Alignment, each offset is written high byte then low byte; without it, low
                // then high. Start always stays in buffer[0..1] and end in buffer[2..3]. For
                // 0x08000000 to 0x08010000 that gives 00 00 00 80 or 00 00 80 00.
                if (JalvoDex.set.BurnConfig.Alignment)
                {
                    buffer[0] = TypeConversion.strToHexByte1(hexValue.Substring(0,2));
                    buffer[1] = TypeConversion.strToHexByte1(hexValue.Substring(2,2));
                }

                else
                {
                    buffer[0] = TypeConversion.strToHexByte1(hexValue.Substring(2, 2));
                    buffer[1] = TypeConversion.strToHexByte1(hexValue.Substring(0, 2));
                }


                // The end offset is checked and encoded the same way as the start.
                hexValue = Convert.ToString(endVal, 16);
                //不能太长并且不能为0
                if (hexValue.Length == 0 || hexValue.Length > highNumBit)
                {
                    errInfo = TranslationUtile.GetLanguage("读取Hex文件rom信息存在非法值");
                    buffer = null;
                    return buffer;
                }
                hexValue = hexValue.PadLeft(highNumBit, '0');

                if (JalvoDex.set.BurnConfig.Alignment)
                {
                    buffer[2] = TypeConversion.strToHexByte1(hexValue.Substring(0, 2));
                    buffer[3] = TypeConversion.strToHexByte1(hexValue.Substring(2, 2));
                }

                else
                {
                    buffer[2] = TypeConversion.strToHexByte1(hexValue.Substring(2, 2));
                    buffer[3] = TypeConversion.strToHexByte1(hexValue.Substring(0, 2));
                }


            }
            return buffer;
        }
        /// <summary>
        /// 清除临时变量
        /// </summary>
        public void clearTempList()
        {
            // Drops any partial frame carried between chunks, so the next reply is parsed from
            // fresh bytes only.
            if (null != ispClass.tempList)
                ispClass.tempList.Clear();
        }
       
        /// <summary>
        /// 串口Data 接收响应函数
        /// </summary>
        public void serialPort1_DataReceived(byte[] ReceivedData)
        {
            // Cleared on each call; bytes from earlier chunks come only from ispClass.tempList.
            UartDataList.Clear();
            // In TEST mode a chunk is only searched for the test reply. Once the mode is TEST_OK,
            // chunks are dropped without logging or parsing.
            if (BaseAtt.serialMode == SERIAL_TEST_MODE.TEST)
            {

                handTestMode(UartDataList,ReceivedData);
                return;
            }
            else if (BaseAtt.serialMode == SERIAL_TEST_MODE.TEST_OK)
            {//只有接受数据，无发送数据 
                return;
            }
            try
            {
                



                string strRec = "";
                // The log shows the raw chunk as hex, or as text in the system default code page,
                // as the control's setting says.
                if (ispClass.ISPBootLoaderUserControl.ReceiveMsgIsHex())
                    strRec = Methods.ByteTo16Str(ReceivedData.ToArray());
                else
                    strRec = Encoding.Default.GetString(ReceivedData.ToArray());

                OutPutLog.LOGI("[Receive:" + strRec + "]");

                if (ReceivedData.Length != 0)
                {
                    // Leftover bytes go first so that a frame split across chunks is put back
                    // together. tempList is emptied because dataReceiveOk refills it.
                    if (null != ispClass.tempList && ispClass.tempList.Count > 0)
                    {
                        for (int i = 0; i < ispClass.tempList.Count; i++)
                        {
                            UartDataList.Add(ispClass.tempList[i]);
                        }
                        ispClass.tempList.Clear();
                    }
                    for (int i = 0; i < ReceivedData.Length; i++)
                    {
                        UartDataList.Add(ReceivedData[i]);
                    }
                    strRec = Methods.ByteTo16Str(ispClass.tempList.ToArray());

                    // dataReceiveOk replaces tempList with the bytes to keep for the next chunk.
                    // When no whole frame with a matching checksum is found, processing stops here
                    // until more data arrives.
                    if (!dataReceiveOk(ref ispClass.tempList, UartDataList))
                    {
                        return;
                    }

                    // ReceResult and UpdataResultInf are both set here before the waiting thread
                    // is woken.
                    ispClass.ReceResult = AnalysisData(UartDataList);
                    if (ispClass.ReceResult == Signal.NO_CMD)
                    {
                        String strUartData = Methods.ByteTo16Str(UartDataList.ToArray());
                        AnalysisData(UartDataList);
                    }
                    // When isWaitThread is nonzero, ispClass.are is set and the count is lowered
                    // by one atomically. With zero, nothing is signalled and the parsed result
                    // just stays in ispClass.
                    if (ispClass.isWaitThread != Signal.NO_CMD)
                    {
                        ispClass.are.Set();
                        Interlocked.Decrement(ref ispClass.isWaitThread);
                    }
                }

            }
            catch (TimeoutException ex)
            {
                // Only TimeoutException is caught here; other exceptions reach the caller.
                OutPutLog.Messsge(LOG_LEVEL.ERROR, ex.Message.ToString(), ex);
            }

        }
        /// <summary>
        /// Looks for the test-mode reply. It succeeds only when the chunk holds the expected reply's
        /// bytes in order.
        /// </summary>
        private void handTestMode(List<byte> UartDataList,byte[] ReceivedData)
        {
            if (ReceivedData.Length == 0)
                return;
            // The list is the caller's freshly cleared buffer, so only the current chunk is
            // searched; a reply split over two chunks is not matched.
            for (int j = 0; j < ReceivedData.Length; j++)
            {
                UartDataList.Add(ReceivedData[j]);
            }
            // Fewer than six bytes can't hold the reply.
            if (UartDataList.Count < ispInRecBoot.Length)
                return;
            var targetBytes = UartDataList.ToArray();

            // Both sides are compared as hex strings, so the reply may sit anywhere in the chunk.
            if (Methods.ByteTo16Str(targetBytes).Contains(Methods.ByteTo16Str(ispInRecBoot)))
            {
                // The mode switch runs on the UI thread through BeginInvoke, which returns at
                // once, so chunks arriving before it runs still take the test path.
                ispClass.ISPBootLoaderUserControl.BeginInvoke(new ISP_BootLoaderUserControl.Delegate(() => {
                    BaseAtt.serialMode = SERIAL_TEST_MODE.TEST_OK;
                }));

              
            }


        }
    
   
     


        /// <summary>
        /// Checks whether the buffer holds a whole frame and decides which bytes to carry over in
        /// list. It scans each FrameHead of the current IC, and the first head followed by the
        /// right tail ends the scan; the result is true only when that frame's checksum matches.
        /// Bytes after that frame are kept in list, or bytes from the last head examined when no
        /// frame is complete. With no head at all, list is left unchanged.
        /// </summary>
        private bool dataReceiveOk(ref List<byte> list, List<byte> UartDataList)
        {
            bool receiveOkFlag = false;
            if (UartDataList == null || UartDataList.Count == 0)
            {
                return false;
            }
            try
            {
                int rest = -1;
                int headIndex = 0;
                int headIndex1 = -1;
                int tailIndex1 = -1;
                int UartDataLength = UartDataList.Count;
                headIndex1 = UartDataList.IndexOf(ispIcMessage.getCurrentIC().FrameHead, headIndex);
                while (headIndex1 >= 0)
                {
                    rest = headIndex1;
                    int LEN = -1;
                    // If the data between 0x68 and 0x16 has error value,
                    // such as LEN is error value except 0x68。
                    // We need to find next 0x68.
                    if ((headIndex1 + 3) < UartDataLength)
                    {
                        // Only the low length byte is used. For n data bytes, the tail sits at
                        // head + 5 + n: head, command, two length bytes, data, checksum. For 68 9f
                        // 00 00 07 16, n is 0, so the tail is at index 5.
                        LEN = 5 + UartDataList[headIndex1 + 3];
                        // A head whose tail position is past the data, or doesn't hold FrameTail,
                        // is skipped and the next head is tried.
                        if (((headIndex1 + LEN) < UartDataLength) && (UartDataList[headIndex1 + LEN] == ispIcMessage.getCurrentIC().FrameTail))
                        {
                            tailIndex1 = headIndex1 + LEN;
                            rest = tailIndex1 + 1;
                            int SUM = 0;
                            int i;
                            // Sums from the head through the last data byte; the loop leaves i on
                            // the checksum. In the example, 0x68 + 0x9F = 0x107, whose low byte
                            // 0x07 matches.
                            for (i = headIndex1; i < tailIndex1 - 1; i++)
                            {
                                unchecked
                                {
                                    SUM += UartDataList[i];
                                }
                            }
                            if (unchecked((byte) SUM) == UartDataList[i])
                            {
                                receiveOkFlag = true;
                                break;
                            }
                            else
                            {
                                // A bad checksum also ends the scan. The frame's bytes are not
                                // carried over, since rest already points past its tail.
                                receiveOkFlag = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A head without its length byte yet means more data must arrive; rest
                        // stays at this head, so it is kept.
                        receiveOkFlag = false;
                        break;
                    }
                    headIndex1 = UartDataList.IndexOf(ispIcMessage.getCurrentIC().FrameHead, headIndex1 + 1);
                }
                if (rest >= 0)
                {
                    list = new List<byte>();
                    for (int j = rest; j < UartDataList.Count; j++)
                        list.Add(UartDataList[j]);
                }
            }
            catch (Exception ex)
            {
                // Any exception counts as no complete frame.
                return false;
            }
            return receiveOkFlag;
        }

        //分析接收到的数据，返回一个
        private byte AnalysisData(List<byte> UartDataList)
        {
            // Decodes the first frame in the list and returns its reply code. It returns NO_CMD
            // when the code is not recognised or indexing fails.
            int HeadIndx = 0;
            int TailIndx = 0;
            uint i = 0;
            List<byte> DecodeList = new List<byte>();
            if (UartDataList == null || UartDataList.Count == 0)
            {
                return Signal.NO_CMD;
            }
            try
            {
                // If no FrameHead is present, HeadIndx ends at Count and the indexing below
                // throws, which the catch turns into NO_CMD.
                foreach (byte temp in UartDataList)
                {
                    if (temp == ispIcMessage.getCurrentIC().FrameHead)
                    {
                        break;
                    }
                    else
                    {
                        HeadIndx++;
                    }
                }
                // A zero length is treated as one, so the copy below still reaches the checksum;
                // DecodeList holds head through checksum, without the tail. For 68 9f 00 00 07 16,
                // TailIndx is 6 and DecodeList is 68 9f 00 00 07.
                int DataLen;
                if (UartDataList[HeadIndx + 3] != 0)
                    DataLen = UartDataList[HeadIndx + 3];
                else
                    DataLen = 1;
                TailIndx = 4 + DataLen + 1 + HeadIndx;
                for (i = (uint) HeadIndx; i < TailIndx; i++)
                {
                    DecodeList.Add(UartDataList[(int) i]);
                }
                if (DecodeList[1] == Signal.DEAL_SUCCESS)
                {
                    return Signal.DEAL_SUCCESS;
                }
                else if (DecodeList[1] == Signal.DEAL_FAIL)
                {
                    // The error code is the first data byte. Codes other than 0x01, 0x02 and 0x04
                    // leave UpdataResultInf unchanged.
                    byte ErrorCode = DecodeList[4];
                    switch (ErrorCode)
                    {
                        case 0x01: ispClass.UpdataResultInf = TranslationUtile.GetLanguage("通讯校验失败");
                            break;
                        case 0x02: ispClass.UpdataResultInf = TranslationUtile.GetLanguage("烧写校验错误");
                            break;
                        case 0x04: ispClass.UpdataResultInf = TranslationUtile.GetLanguage("命令错误");
                            break;
                        default: break;
                    }
                    return Signal.DEAL_FAIL;
                }
                else if (DecodeList[1] == Signal.RETURN_IC_INF)
                {
                    string ICTemp = "";
                    // DecodeList[3], the low length byte, sets how many data bytes become the hex
                    // string with spaces removed.
                    byte[] ICInfo = new byte[(int) DecodeList[3]];
                    for (int index = 0; index < DecodeList[3]; index++)
                    {
                        ICInfo[index] = DecodeList[index + 4];
                    }
                    ICTemp = Methods.ByteTo16Str(ICInfo);
                    ispClass.UpdataResultInf = ICTemp.Replace(" ", "");
                    return Signal.RETURN_IC_INF;
                }
                else if (DecodeList[1] == Signal.RETURN_BOOT_CODE_INF)
                {
                    string bootCodeInfo = "";
                    for (int index = 0; index < DecodeList[3]; index++)
                    {
                        // Each byte becomes the char with the same code, with no encoding step.
                        bootCodeInfo += (char) DecodeList[index + 4];
                    }
                    ispClass.UpdataResultInf = bootCodeInfo;
                    return Signal.RETURN_BOOT_CODE_INF;
                }
                else if (DecodeList[1] == Signal.RETURN_CHECK_CRC)
                {
                    string crcInfo = "";
                    byte[] returnData = new byte[(int) DecodeList[3]];
                    for (int index = 0; index < DecodeList[3]; index++)
                    {
                        returnData[index] = DecodeList[index + 4];
                    }

                    // CRC bytes are reversed when Alignment is off, matching how SendOneCMD
                    // reverses outgoing addresses.
                    if (!JalvoDex.set.BurnConfig.Alignment)
                    {
                        Array.Reverse(returnData);
                    }
                    crcInfo = Methods.ByteTo16Str(returnData);
                    ispClass.UpdataResultInf = crcInfo.Replace(" ", "");
                    return Signal.RETURN_CHECK_CRC;
                }
                else
                {
                    // Any other reply code clears UpdataResultInf and returns NO_CMD.
                    ispClass.UpdataResultInf = "";
                    return Signal.NO_CMD;
                }
            }
            catch
            {
                return Signal.NO_CMD;
            }
        }



    }
}
