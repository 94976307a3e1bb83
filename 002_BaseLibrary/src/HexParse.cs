/*
 * Turns an Intel HEX text file into one flat byte image. ParseHex reads the file twice. The first
 * pass runs CheckCorrectness on every line, rejecting bad syntax, lengths and checksums, and
 * records in a MyHex the lowest and highest addresses seen. MyHex.InitMyHex then sizes a
 * 0xFF-filled buffer from those bounds, and the second pass runs ParseCell to copy each data byte
 * into place. Errors come back through bCorrectness and the strFault text; none are thrown to the
 * caller.
 */
using System;
using System.IO;
using System.Collections;


namespace BaseLibrary
{
    public class HexParse
    {
        //此行包含数据
        public const byte DataRecord = 0;
        //指示文件的结束
        public const byte EndOfFileRecord = 1;
        //在下一个数据记录中会指示扩展段的地址。
        //在80x86体系结构上，扩展段地址应该乘以16(左移4位)，然后与地址偏移量相加来得到数据的绝对地址。
        public const byte ExtendedSegmentAddressRecord = 2;
        //对于80x86体系结构上的应用程序，CS:IP寄存器的初始值在该记录中指定。
        public const byte StartSegmentAddressRecord = 3;
        //类型4，此所定义的字段代表了所要设置的得Hex记录的带有32个字节长度的偏移量。
        public const byte ExtendedLinearAddressRecord = 4;
        //对于80386以及更高CPU上的应用程序，EIP寄存器的启动值在该记录中设置
        public const byte StartLinearAddressRecord = 5;
        //未知无效记录
        public const byte Unknown = 6;

        /// <summary>
        /// 解析HEX文件
        /// </summary>
        /// <param name="strPath">HEX文件路径</param>
        /// <returns>HEX文件矩阵字节</returns>
        public static MyHex ParseHex(string strPath)
        {
            StreamReader sr = null;
            MyHex HEX = new MyHex();
            try
            {
                sr = new StreamReader(strPath);
                string s = "";
                int nCount = 0;
                // The loop counts lines, and nCount ends one past the real count because it is
                // also incremented on the final null read.
                for (s = ""; ; )
                {
                    s = sr.ReadLine();
                    nCount++;
                    if (s == null)
                    {
                        break;
                    }
                    // Checking stops at the first bad line, so MyHexData stays unallocated and
                    // strFault names that line.
                    if (CheckCorrectness(HEX, s, nCount) == false)
                    {
                        HEX.bCorrectness = false;
                        return HEX;
                    }
                }
                // InitMyHex must run only after every line has been checked, because it reads the
                // bounds that CheckCorrectness collected.
                HEX.InitMyHex();
                sr.BaseStream.Position = 0; //重定位到流的开始位置
                // nCount - 1 is the exact number of lines, since the first loop also counted the
                // null read at the end.
                for (int i = 0; i < nCount - 1; i++)
                {
                    string strText = sr.ReadLine();
                    ParseCell(HEX, strText);
                }
                HEX.bCorrectness = true;
                return HEX;
            }
            catch (Exception)
            {
                // Any exception lands here, including an unreadable file or a data byte whose
                // index falls outside MyHexData in ParseCell, and the result is marked incorrect.
                HEX.bCorrectness = false;
                return HEX;
            }
            finally
            {
                if (null != sr) sr.Close();
            }
        }

        /// <summary>
        /// 判断每行Hex文本格式是否正确
        /// </summary>
        /// <param name="HEX"></param>
        /// <param name="strText">每行Hex文本数据</param>
        /// <returns>是否正确的Hex格式文本</returns>
        static private bool CheckCorrectness(MyHex HEX, String strText, int ncount)
        {
            try
            {
                // Every record must start with ':'; an empty line makes Substring throw, and the
                // catch reports it as a format error.
                if (strText.Substring(0, 1) != ":")
                {
                    HEX.strFault = "第" + ncount.ToString() + "行起始非引号";
                    return false;
                }

                byte nLen = Convert.ToByte(strText.Substring(1, 2), 16);
                // The fixed overhead is 11 characters: ':', two each for length, type and
                // checksum, and four for the address. For example, :020000040800F2 is 15
                // characters, and 15 - 11 = 4 = 2 × 2 data bytes.
                if (nLen * 2 != strText.Length - 1 - 2 - 4 - 2 - 2)
                {
                    HEX.strFault = "第" + ncount.ToString() + "行长度与格式不匹配";
                    return false;
                }
                uint nChecksum = 0;
                // (Length-1)/2 pairs cover the length, address, type, data and checksum bytes, and
                // a valid record sums to a multiple of 256; for :020000040800F2, 0x02 + 0x04 +
                // 0x08 + 0xF2 = 0x100.
                for (int all = 0; all < (strText.Length - 1) / 2; ++all)
                {
                    nChecksum = nChecksum + Convert.ToByte(strText.Substring(1 + 2 * all, 2), 16);
                }

                if (nChecksum % 256 != 0)
                {
                    HEX.strFault = "第" + ncount.ToString() + "行校验错误";
                    return false;
                }

                byte nRecordType = Convert.ToByte(strText.Substring(7, 2), 16);

                // The first line must be a type 04 record of length 2, so the image always starts
                // from a known upper address.
                if (ncount == 1)
                {
                    if (nRecordType != 4 || nLen != 2)
                    {
                        HEX.strFault = "第" + ncount.ToString() + "行不是扩展线性地址记录";
                        return false;
                     }
                }

                switch (nRecordType)
                {
                    case HexParse.DataRecord:
                        if (ncount == 2)
                        {
                            HEX.MinOffsetAddress = Convert.ToUInt16(strText.Substring(3, 4), 16);
                        }
                       
                        // bBigger is true while the latest 04 record is at or above the highest
                        // one so far. Each data record under it overwrites MaxStartAddrs and
                        // MaxLenth, so the last such record marks where the image ends.
                        if (HEX.bBigger == true)
                        {
                            HEX.MaxStartAddrs = Convert.ToUInt16(strText.Substring(3, 4), 16);
                            HEX.MaxLenth = nLen;
                        }
                        else
                        {
                            // After a 04 record below the maximum, only the first data record
                            // under it sets the minimum offset; the flag is then cleared.
                            if (HEX.bNewExtendedLinearAddressRecord == true)
                            {
                                HEX.MinOffsetAddress = Convert.ToUInt16(strText.Substring(3, 4), 16);
                                HEX.bNewExtendedLinearAddressRecord = false;
                            }
                        }
                        return true;
                    case HexParse.EndOfFileRecord:
                        // Only this exact end record is accepted, so lower-case hex or trailing
                        // spaces fail the check.
                        if (strText != ":00000001FF")
                        {
                            HEX.strFault = "第" + ncount.ToString() + "行不是正确文件结束记录";
                            return false;
                        }
                        return true;
                    case HexParse.ExtendedLinearAddressRecord:

                        if (nLen != 2)
                        {
                            HEX.strFault = "第" + ncount.ToString() + "行是扩展线性地址的记录(04)，但长度不是2";
                            return false;
                        }

                        // The first line seeds both the minimum and the maximum with the same
                        // upper address, and MaxLenth starts at 0.
                        if (ncount == 1)
                        {
                            HEX.MinExtendedLinearAddress = Convert.ToUInt16(strText.Substring(9, 4), 16);
                            HEX.MinOffsetAddress = Convert.ToUInt16(strText.Substring(3, 4), 16);

                            HEX.MaxExtendedLinearAddress = Convert.ToUInt16(strText.Substring(9, 4), 16);
                            HEX.MaxStartAddrs = Convert.ToUInt16(strText.Substring(3, 4), 16);
                            HEX.MaxLenth = 0;
                        }
                        else
                        {
                            // An upper address equal to or above the current maximum becomes the
                            // new maximum. Any lower one replaces the minimum upper address and
                            // waits for its first data record to set the minimum offset.
                            if (HEX.MaxExtendedLinearAddress <= Convert.ToUInt16(strText.Substring(9, 4), 16))//1、文件乱排
                            {
                                HEX.bBigger = true;
                                HEX.MaxExtendedLinearAddress = Convert.ToUInt16(strText.Substring(9, 4), 16);
                                HEX.MaxStartAddrs = Convert.ToUInt16(strText.Substring(3, 4), 16);

                                HEX.MaxLenth = 0;
                                HEX.bNewExtendedLinearAddressRecord = false;
                            }
                            else//2、文件按顺序排
                            {
                                HEX.bBigger = false;
                                HEX.MinExtendedLinearAddress = Convert.ToUInt16(strText.Substring(9, 4), 16);
                                HEX.MinOffsetAddress = Convert.ToUInt16(strText.Substring(3, 4), 16);

                                HEX.bNewExtendedLinearAddressRecord = true;
                            }
                        }
                        return true;
                    // Types 02, 03 and 05 pass the check but change no bounds; ParseCell ignores
                    // them too.
                    case HexParse.ExtendedSegmentAddressRecord:
                        return true;
                    case HexParse.StartSegmentAddressRecord:
                        return true;
                    case HexParse.StartLinearAddressRecord:
                        return true;
                    default:
                        HEX.strFault = "第" + ncount.ToString() + "行是未知无效记录";
                        return false;
                }
            }
            catch
            {
                HEX.strFault = "第" + ncount.ToString() + "行格式错误";
                return false;
            }
        }

        /// <summary>
        /// 将每行Hex文本转换数据
        /// </summary>
        /// <param name="HEX"></param>
        /// <param name="strText">每行Hex文本数据</param>
        static private void ParseCell(MyHex HEX, String strText)
        {
            // Lines that reach this point have already passed CheckCorrectness, so the fields are
            // parsed without further checks.
            byte nLen = Convert.ToByte(strText.Substring(1, 2), 16);
            UInt16 nOffsetAddr = Convert.ToUInt16(strText.Substring(3, 4), 16);
            byte nRecordType = Convert.ToByte(strText.Substring(7, 2), 16);
            switch (nRecordType)
            {
                case HexParse.DataRecord:
                    for (int j = 0; j < nLen; ++j)
                    {
                        // The index is the full linear address minus the rounded StartAddr. For
                        // example, upper 0x0800, offset 0x0010, StartAddr 0x08000000 and j = 3
                        // give index 0x13.
                        long nTemp = (long)HEX.NowExtendedLinearAddress * 0x10000 + nOffsetAddr - HEX.StartAddr + j;
                        HEX.MyHexData[nTemp] = Convert.ToByte(strText.Substring(9 + j * 2, 2), 16);
                    }
                    break;
                case HexParse.EndOfFileRecord:
                    break;
                case HexParse.ExtendedLinearAddressRecord:
                    // Every later data record is placed under this upper address; the first line
                    // is always a 04 record, so it is set before any data arrives.
                    HEX.NowExtendedLinearAddress = Convert.ToUInt16(strText.Substring(9, 4), 16);
                    break;
                case HexParse.ExtendedSegmentAddressRecord:
                    break;
                case HexParse.StartSegmentAddressRecord:
                    break;
                case HexParse.StartLinearAddressRecord:
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Holds the parse result together with the state that CheckCorrectness carries from line to
    /// line; the address bounds are valid only after every line has been checked.
    /// </summary>
    public class MyHex
    {
        /// <summary>
        /// Hex文件格式是否正确
        /// </summary>
        public bool bCorrectness;

        /// <summary>
        /// 解析后数据
        /// </summary>
        public byte[] MyHexData;

        /// <summary>
        /// Hex文件中起始扩展线性地址
        /// </summary>
        public UInt16 MinExtendedLinearAddress;

        /// <summary>
        /// Hex文件中起始扩展线性地址下的最小偏移量
        /// </summary>
        public UInt16 MinOffsetAddress;

        /// <summary>
        /// 包含扩展地址的Hex文件起始真实线性地址
        /// </summary>
        public UInt32 StartAddr;

        /// <summary>
        /// Hex文件中最高扩展线性地址
        /// </summary>
        public UInt16 MaxExtendedLinearAddress;

        /// <summary>
        /// Hex文件中最高扩展线性地址下的偏移量
        /// </summary>
        public UInt16 MaxStartAddrs;
        /// <summary>
        /// Byte count of the last data record seen under the highest upper address; it is added to
        /// give the end of the image.
        /// </summary>
        public UInt16 MaxLenth;

        /// <summary>
        /// 不正确的Hex格式提示信息
        /// </summary>
        public string strFault;

        /// <summary>
        /// 包含扩展地址的Hex文件数据长度
        /// </summary>
        public UInt32 DataLenth;

        /// <summary>
        /// 刚解析的的Hex扩展地址
        /// </summary>
        public UInt16 NowExtendedLinearAddress;

        /// <summary>
        /// 哈稀表
        /// </summary>
        public Hashtable m_hashTable;

        //初始化感兴趣数据
        public void InitMyHex()
        {
            // Example: upper 0x0800 and offset 0x0123 give 0x08000123, which is rounded down to
            // 0x08000000. Bytes before the first data record and in the gaps hold 0xFF, the erased
            // value of flash.
            StartAddr = (uint)(MinExtendedLinearAddress * 0x10000 + MinOffsetAddress);

            UInt32 nMod = StartAddr % 2048;
            StartAddr = StartAddr - nMod;
            // The length runs from the rounded start to the end of the last data record under the
            // highest upper address. For example, max 0x0800, offset 0x1FF0, length 16 and start
            // 0x08000000 give 0x2000 bytes.
            DataLenth = (uint)(MaxExtendedLinearAddress * 0x10000 + MaxStartAddrs - StartAddr + MaxLenth);

            m_hashTable = new Hashtable();
            MyHexData = new byte[DataLenth];
            for (int i = 0; i < MyHexData.Length; i++)
                MyHexData[i] = 0xFF;
        }

        /// <summary>
        /// 新的扩展地址行
        /// </summary>
        public bool bNewExtendedLinearAddressRecord = false;

        /// <summary>
        /// 后续文件总体趋势是否一致,文件排列是否乱排
        /// </summary>
        public bool bBigger = true;
    }
}
