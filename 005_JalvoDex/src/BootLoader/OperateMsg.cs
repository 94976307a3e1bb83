/*
 * Builds one bootloader frame, sends it over the serial port and handles the reply.
 * DataPackSendOne walks the user-configured frame layout in order. It turns each field (header,
 * serial number and its complement, offset, length, payload, checksum, literal bytes) into bytes
 * in DataBuff, inserts the checksum and sends the frame. Sending clears BLC.ReceAnswer first.
 * serialPort1_DataReceived later stores the reply there, logs it, and sets BLC.are when
 * BLC.isWaitThread shows a waiter. The shared BootLoader_Class object carries the reply, the wait
 * counter, the user settings and the firmware bytes.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using BaseLib;
using JalvoDex.Const;
using System.Collections.Generic;
using JalvoDex.Utiles;
using JalvoDex.Utiles.Log;

namespace JalvoDex.BootLoader
{
    public class OperateMsg
    {
        /// <summary>
        /// Shared BootLoader_Class instance holding the settings, firmware bytes, reply slot and
        /// wait signal used below.
        /// </summary>
        private BootLoader_Class BLC;
        /// <summary>
        /// Frame under construction; DataPackSendOne replaces it with a new list on each call.
        /// </summary>
        private List<byte> DataBuff = null;
        public OperateMsg(BootLoader_Class BLC)
        {
            this.BLC = BLC;
        }
        /// <summary>
        /// Each received block replaces BLC.ReceAnswer rather than being appended to it.
        /// </summary>
        public void serialPort1_DataReceived(byte[] ReceivedData)
        {
            try
            {
                BLC.ReceAnswer = ReceivedData;
                string HexsData = "";
                // Only the log text depends on the hex/text choice; ReceAnswer always keeps the
                // raw bytes.
                if (BLC.ISPBootLoaderUserControl.ReceiveMsgIsHex())
                    HexsData = Methods.ByteTo16Str(ReceivedData.ToArray());
                else
                    HexsData = System.Text.Encoding.Default.GetString(ReceivedData.ToArray());
                OutPutLog.LOGD("[Receive:" + HexsData + "]");
                // Signals only when isWaitThread shows a registered waiter, and each received
                // block consumes one; data arriving with no waiter is stored but signals nothing.
                if (BLC.isWaitThread > 0)
                {
                  Interlocked.Decrement(ref BLC.isWaitThread);
                    BLC.are.Set();
                }
            }
            catch (TimeoutException ex)
            {
                OutPutLog.Messsge(BaseLib.LOG_LEVEL.ERROR, ex.Message.ToString(), ex);
            }
        }

        public void serialPort1SendMsg(byte[] buffer, int offset, int count)
        {
            // Cleared before sending so that a null ReceAnswer means no reply to this frame has
            // arrived yet.
            BLC.ReceAnswer = null;
            // This overload passes -1 as the package number; the other passes the caller's value.
            BLC.ISPBootLoaderUserControl.SPO.serialPortSend(buffer, offset, count,-1);   
        }
        public void serialPort1SendMsg(byte[] buffer, int offset, int count,int bagNum)
        {
            BLC.ReceAnswer = null;
            BLC.ISPBootLoaderUserControl.SPO.serialPortSend(buffer, offset, count, bagNum);
        }
        /// <summary>
        /// num is the start offset into the firmware bytes (pfd.CodeHex), dataLen the payload
        /// length in bytes, and bagNum the package index added to the configured serial-number
        /// base.
        /// </summary>
        public void DataPackSendOne(uint num,  uint dataLen, int bagNum)
        {
            DataBuff = new List<byte>();
            // Payload copy fed to the payload-only checksums; positions left unfilled stay zero.
            byte[] senDataBuff = new byte[dataLen];
            uint check = 0;
            // Index of the checksum field in SendDataFrame, -1 when the layout has none.
            int chenckIndex = -1;
            byte[] temp = null;
            int packageSerialNumber = 0;
            // Position in DataBuff where the checksum bytes are inserted.
            int tempChenckIndex = -1;
            for (int i = 0; i < BLC.userConfig.SendDataFrame.Count; i++)
            {
                // Fixed fields: Data holds hex text whose byte count must equal Len, otherwise an
                // exception ends the call before anything is sent.
                if (BLC.userConfig.SendDataFrame[i].Name.Equals(FrameDataConst.FrameHeader) || BLC.userConfig.SendDataFrame[i].Name.Equals(FrameDataConst.Version) || BLC.userConfig.SendDataFrame[i].Name.Equals(FrameDataConst.Command))
                {
                    temp = Methods._16strToHex(BLC.userConfig.SendDataFrame[i].Data);
                    if (BLC.userConfig.SendDataFrame[i].Len != temp.Length)
                    {
                        throw new Exception(BLC.userConfig.SendDataFrame[i].Name + TranslationUtile.GetLanguage("设置的长度和数据不匹配!"));
                    }
                    if (BLC.userConfig.SendDataFrame[i].Data.Length != 0)
                    {
                        DataBuff.AddRange(Methods._16strToHex(BLC.userConfig.SendDataFrame[i].Data));
                    }
                }
                else if (BLC.userConfig.SendDataFrame[i].Name.Equals(FrameDataConst.PackageSerialNumber))
                {
                    // Data is the hex base of the serial number; e.g. Data "01" with bagNum 4
                    // gives 5.
                    packageSerialNumber = Convert.ToInt32(BLC.userConfig.SendDataFrame[i].Data, 16)+bagNum;
                    if (BLC.userConfig.SendDataFrame[i].Len > 0)
                    {
                        temp = Methods.IntToHex((uint)packageSerialNumber);
                        // A value shorter than Len is left-padded with zeros; a longer one is cut
                        // to its last Len bytes, emitted last byte first (if IntToHex gave
                        // {A,B,C,D}, Len 2 yields D, C).
                        if (BLC.userConfig.SendDataFrame[i].Len >= temp.Length)
                        {
                            for (int j = 0, k = BLC.userConfig.SendDataFrame[i].Len - temp.Length; j < k; j++)
                            {
                                DataBuff.Add(0);
                            }
                            DataBuff.AddRange(temp);
                        }
                        else
                        {
                            for (int j = 0; j < BLC.userConfig.SendDataFrame[i].Len; j++)
                            {
                                DataBuff.Add(temp[temp.Length - 1 - j]);
                            }
                        }
                    }
                    else
                        throw new Exception(TranslationUtile.GetLanguage("包序列号的长度设置错误!"));
                }
                else if (BLC.userConfig.SendDataFrame[i].Name.Equals(FrameDataConst.PackageSerialNumberReverse))
                {
                    // Same layout as the serial number, but of its bitwise complement; e.g. base 0
                    // and bagNum 1 give ~1 = -2, which is cast to the uint 0xFFFFFFFE and then
                    // padded or cut.
                    packageSerialNumber = ~(Convert.ToInt32(BLC.userConfig.SendDataFrame[i].Data, 16) + bagNum);
                    if (BLC.userConfig.SendDataFrame[i].Len > 0)
                    {
                        temp = Methods.IntToHex((uint)packageSerialNumber);
                        if (BLC.userConfig.SendDataFrame[i].Len >= temp.Length)
                        {
                            for (int j = 0, k = BLC.userConfig.SendDataFrame[i].Len - temp.Length; j < k; j++)
                            {
                                DataBuff.Add(0);
                            }
                            DataBuff.AddRange(temp);
                        }
                        else
                        {
                            for (int j = 0; j < BLC.userConfig.SendDataFrame[i].Len; j++)
                            {
                                DataBuff.Add(temp[temp.Length - 1 - j]);
                            }
                        }
                    }
                    else
                        throw new Exception(TranslationUtile.GetLanguage("包序列号反码的长度设置错误!"));
                }
                else if (BLC.userConfig.SendDataFrame[i].Name.Equals(FrameDataConst.PackageOffset))
                {
                    if (BLC.userConfig.SendDataFrame[i].Len > 0)
                    {
                        // Offset = hex base plus num; unlike the serial number it is never cut, so
                        // a value needing more bytes than Len throws.
                        packageSerialNumber = Convert.ToInt32(BLC.userConfig.SendDataFrame[i].Data, 16) + (int)num;
                        temp = Methods.IntToHex((uint)packageSerialNumber);
                        if (BLC.userConfig.SendDataFrame[i].Len >= temp.Length)
                        {
                            for (int j = 0, k = BLC.userConfig.SendDataFrame[i].Len - temp.Length; j < k; j++)
                            {
                                DataBuff.Add(0);
                            }
                            DataBuff.AddRange(temp);
                        }
                        else
                        {
                            throw new Exception(TranslationUtile.GetLanguage("设置的包偏移量长度小于实际发送的包偏移量长度!"));
                        }
                    }
                    else
                        throw new Exception(TranslationUtile.GetLanguage("包偏移量的长度设置错误!"));
                }
                else if (BLC.userConfig.SendDataFrame[i].Name.Equals(FrameDataConst.DataLen))
                {
                    if (BLC.userConfig.SendDataFrame[i].Len > 0)
                    {
                        string tempOrderDataLen = "";
                        uint tempLen = 0;
                        // Data is either a byte-order label alone or "extra+label", where extra is
                        // hex added to dataLen; e.g. "2+" followed by the big-endian label, with
                        // dataLen 0x80, sends 0x82.
                        if (BLC.userConfig.SendDataFrame[i].Data.Contains("+"))
                        {
                            tempLen = Convert.ToUInt32(BLC.userConfig.SendDataFrame[i].Data.Split('+')[0], 16);
                            tempOrderDataLen = BLC.userConfig.SendDataFrame[i].Data.Split('+')[1];
                        }
                        else
                            tempOrderDataLen = BLC.userConfig.SendDataFrame[i].Data;
                        temp = Methods.IntToHex(dataLen + tempLen);
                        if (BLC.userConfig.SendDataFrame[i].Len >= temp.Length)
                        {
                            for (int j = 0, k = BLC.userConfig.SendDataFrame[i].Len - temp.Length; j < k; j++)
                            {
                                DataBuff.Add(0);
                            }
                            // The setting is compared with the translated big-endian text, so it
                            // must use the current language's wording; any other text gives
                            // little-endian.
                            if (tempOrderDataLen.Equals(TranslationUtile.GetLanguage("大端")))
                                DataBuff.AddRange(temp);
                            else
                            {
                                // Little-endian: the value's bytes lowest first, before the zero padding.
                                DataBuff.InsertRange(DataBuff.Count - (BLC.userConfig.SendDataFrame[i].Len - temp.Length), Enumerable.Reverse(temp));
                            }
                        }
                        else
                        {
                            throw new Exception(TranslationUtile.GetLanguage("设置的数据长度小于实际发送的数据长度!"));
                        }
                    }
                    else
                        throw new Exception(TranslationUtile.GetLanguage("数据长度的长度设置错误!"));
                }
                else if (BLC.userConfig.SendDataFrame[i].Name.Equals(FrameDataConst.Data))
                {
                    int j = 0;
                    // Copies dataLen bytes starting at firmware offset num into both the frame and
                    // the payload copy.
                    while (j < dataLen)
                    {
                        if (num + j < BLC.ISPBootLoaderUserControl.pfd.CodeHex.Count)
                        {
                            DataBuff.Add(BLC.ISPBootLoaderUserControl.pfd.CodeHex[(int)(num + j)]);
                            senDataBuff[j] = BLC.ISPBootLoaderUserControl.pfd.CodeHex[(int)(num + j)];
                        }
                        else
                        {
                            // Past the end of the firmware, Padding repeats the FillData bytes in
                            // order until dataLen is reached, e.g. FillData {FF} and 3 missing
                            // bytes give FF FF FF; continue skips the j++ below because the inner
                            // loop already advanced j.
                            if (BLC.userConfig.Padding)
                            {
                                // Padding needs fill bytes (the settings keep none as null); with none j never reaches dataLen.
                                if (null == BLC.userConfig.FillData || 0 == BLC.userConfig.FillData.Length)
                                    throw new Exception(TranslationUtile.GetLanguage("填充数据格式错误!"));
                                for (int k = 0; k < BLC.userConfig.FillData.Length && j < dataLen; k++, j++)
                                {
                                    DataBuff.Add(BLC.userConfig.FillData[k]);
                                    senDataBuff[j] = BLC.userConfig.FillData[k];
                                }
                                continue;
                            }
                        }
                        // Without Padding the missing positions are skipped: the frame gets fewer
                        // than dataLen bytes while senDataBuff keeps zeros there.
                        j++;
                    }
                }
                else if (BLC.userConfig.SendDataFrame[i].Name.Equals(FrameDataConst.CheckSum))
                {
                    // The loop stops at the checksum field, so fields configured after it are
                    // never sent; with nothing following, the later insert at this position
                    // amounts to an append.
                    chenckIndex = i;
                    tempChenckIndex = DataBuff.Count;
                    break;
                }
                else
                {
                    temp = Methods._16strToHex(BLC.userConfig.SendDataFrame[i].Data);
                    if (BLC.userConfig.SendDataFrame[i].Len != temp.Length)
                    {
                        throw new Exception(BLC.userConfig.SendDataFrame[i].Name + TranslationUtile.GetLanguage("设置的长度和数据不匹配!"));
                    }
                    if (BLC.userConfig.SendDataFrame[i].Data.Length != 0)
                    {
                        DataBuff.AddRange(Methods._16strToHex(BLC.userConfig.SendDataFrame[i].Data));
                    }
                }
            }
            if (chenckIndex != -1)
            {
                int checkLen = BLC.userConfig.SendDataFrame[chenckIndex].Len;
                // A checksum field with Len 0 adds no bytes.
                if (checkLen != 0)
                {
                    // The algorithm is chosen by its translated label. Add-sum, CRC16-XMODEM and
                    // CRC32 cover only the payload (senDataBuff), while the remainder sum covers
                    // every frame byte built so far. An unmatched label leaves check at 0.
                    if (BLC.userConfig.SendDataFrame[chenckIndex].Data.Equals(TranslationUtile.GetLanguage("数据累加和校验")))
                    {
                        check = CheckSum.addCheck(senDataBuff);
                    }
                    else if (BLC.userConfig.SendDataFrame[chenckIndex].Data.Equals(TranslationUtile.GetLanguage("数据CRC16-XMODEM")))
                    {
                        check = (uint)CheckSum.getCRC16_XMODEM(senDataBuff);                    
                    }
                    else if (BLC.userConfig.SendDataFrame[chenckIndex].Data.Equals(TranslationUtile.GetLanguage("帧数据累加求余校验")))
                    {
                        check = CheckSum.addRemainderCheck(DataBuff.ToArray());
                    }
                    else if (BLC.userConfig.SendDataFrame[chenckIndex].Data.Equals(TranslationUtile.GetLanguage("CRC32校验")))
                    {
                        check = CheckSum.getCRC32Check(senDataBuff);
                    }
                    temp = Methods.IntToHex(check);
                    byte[] temp2 = new byte[checkLen];
                    int lenD2 = 0;
                    // Fits the checksum to checkLen: longer values keep their last checkLen bytes
                    // and shorter ones get leading zeros; e.g. if IntToHex gave {00,00,12,34},
                    // checkLen 2 yields 12 34.
                    if (temp.Length >= checkLen)
                    {
                        lenD2 = temp.Length - checkLen;
                        for (int i = 0; i < checkLen; i++)
                        {
                            temp2[i] = temp[i + lenD2];
                        }
                    }
                    else
                    {
                        lenD2 = checkLen - temp.Length;
                        for (int i = 0; i < checkLen; i++)
                        {
                            if (i < lenD2)
                                temp2[i] = 0;
                            else
                            {
                                temp2[i] = temp[i - lenD2];
                            }
                        }
                    }
                    DataBuff.InsertRange(tempChenckIndex, temp2);
                }
            }
            // ++bagNum changes only the local copy, so serialPortSend receives bagNum + 1 and the
            // caller's value is untouched.
            serialPort1SendMsg(DataBuff.ToArray(), 0, DataBuff.Count, ++bagNum);
        }
    }
}
