/*
 * Reads an Intel HEX file in two passes and builds one flat byte image of it. ParseHex first runs
 * CheckCorrectness on every line, which checks syntax and checksum and records in a MyHex the
 * lowest and highest extended linear address, their offsets and the closing record length. The
 * first failure stops parsing with bCorrectness false and strFault naming the line. InitMyHex then
 * sizes and fills the buffer from those bounds, and ParseHex reads the lines again through
 * ParseCell, which copies each data byte to its absolute address minus StartAddr.
 */
using System;
using System.IO;
using System.Collections;

namespace BaseLib
{
    public class HexParse
    {
        public const byte DataRecord = 0; //           Data Record

        public const byte EndOfFileRecord = 1;//       End Of File Record

        public const byte ExtendedSegmentAddressRecord = 2;//     Extended Segment Address Record

        public const byte StartSegmentAddressRecord = 3;//      Start Segment Address Record

        public const byte ExtendedLinearAddressRecord = 4;//     Extended Linear Address Record

        public const byte StartLinearAddressRecord = 5;//      Start Linear Address Record

        public const byte Unknown = 6;                         //unknown record

        /// <summary>
        ///解析十六进制Hex文件
        /// </summary>
        /// <param name="strPath">Hex文件路径</param>
        /// <returns></returns>
        public static MyHex ParseHex(string strPath)
        {
            StreamReader ParseHexData = null;
            // The same MyHex gathers the bounds in the first pass and the data in the second, and
            // is returned on failure too, so callers must test bCorrectness.
            MyHex HEX = new MyHex();
            try
            {
                ParseHexData = new StreamReader(strPath);
                string strText = "";
                int ncount = 0;
                do
                {
                    strText = ParseHexData.ReadLine();
                    // ncount rises before the null test, so after the loop it is one more than the
                    // line count: a five-line file leaves 6, and the second loop reads 5 lines.
                    ncount++;
                    if (strText == null)
                    {
                        break;
                    }
                    else
                    {                        
                        if (!CheckCorrectness(HEX, strText, ncount))
                        {
                            HEX.bCorrectness = false;
                            return HEX;
                        }
                    }
                } while (strText != null);//文件结束记录行

                // InitMyHex needs the final minimum and maximum addresses to size MyHexData, so it
                // runs only after every line has passed.
                HEX.InitMyHex();
                ParseHexData.BaseStream.Position = 0;
                for (int ii = 0; ii < ncount - 1; ii++)
                {
                    ParseCell(HEX, ParseHexData.ReadLine());
                }
                HEX.bCorrectness = true;
                return HEX;
            }
            catch (Exception)
            {
                // Any exception, such as a missing file or an index outside MyHexData in
                // ParseCell, lands here; strFault is set only when CheckCorrectness reported the
                // fault.
                HEX.bCorrectness = false;
                return HEX;
            }
            finally
            {
                if (null != ParseHexData)
                {
                    ParseHexData.Close();
                }
            }

        }
        /// <summary>
        /// 检查一行记录的正确性
        /// </summary>
        /// <param name="HEX"></param>
        /// <param name="strText"></param>
        /// <param name="ncount"></param>
        /// <returns></returns>
        private static bool CheckCorrectness(MyHex HEX, string strText, int ncount)
        {
            // A line is read as ':' followed by two hex digits of byte count, four of address, two
            // of type, the data and two of checksum.
            try
            {
                //第零步：其开头是否是：
                if (strText.Substring(0, 1) != ":")
                {
                    HEX.strFault = "第" + ncount + "行起始非引号";
                    return false;
                }

                //第一步：该行长度是否符合数量规范Byte
                byte lenth = Convert.ToByte(strText.Substring(1, 2), 16);//arg2代表此处是16进制转为10进制
                //该行长度-1：去冒号，再减去长度、地址、类型、CheckSum的字符数=数据长
                if ((lenth * 2) != ((strText.Length) - 1 - 2 - 4 - 2 - 2))
                {
                    HEX.strFault = "第" + ncount + "行长度与格式不匹配";
                    return false;
                }

                //第二步：校验码算法，从数据字节到数据尾字节相加总和除256结果为0
                uint lSum = 0;
                // (Length - 1) / 2 byte pairs after the colon are summed, checksum included, so a
                // valid line totals a multiple of 256; for ':00000001FF' the bytes 00+00+00+01+FF
                // give 0x100.
                for (int i = 0; i < (strText.Length - 1) / 2; i++)//-1为去掉冒号
                {
                    lSum += Convert.ToByte(strText.Substring(1 + 2 * i, 2), 16);//arg2代表是16进制转为10进制
                }
                if (lSum % 256 != 0)
                {
                    HEX.strFault = "第" + ncount + "行校验错误";
                    return false; //说明校验错误
                }

                //第三步：是文件结束的条件是 类型为 01 第一行是04第一行地址固定为0000
                byte cSym = Convert.ToByte(strText.Substring(7, 2), 16); //arg2代表此处是16进制转为10进制
                // The first line must be an extended linear address record (type 04) with two data
                // bytes, so every later data record has a known upper address half.
                if (ncount == 1)
                {//第一行固定：扩展线性地址记录直接给出高16位，该地址是该HEX文件的起始位置
                    if (cSym != 4 || lenth != 2)
                    {
                        HEX.strFault = "第" + ncount + "行不是扩展线性地址记录";
                        return false; //不是扩展线性记录
                    }
                }

                switch (cSym)
                {
                    case DataRecord:
                        // The second line's address field seeds MinOffsetAddress, as it is the
                        // first data record after the opening 04 record.
                        if (ncount == 2)
                        {//文件记录的大小默认为0x800，所以根据起始地址计算出其二进制数据缓冲在小于0x800的偏移地址
                            //文件第二行即为起始地址记录行，由它决定了每0x10000（64k）地址内必须默认加0xff的个数
                            HEX.MinOffsetAddress = Convert.ToUInt16(strText.Substring(3, 4), 16);//arg2代表此处是16进制转为10进制
                        }
                        // While bBigger holds, data records belong to the highest extended address
                        // seen so far, and each overwrites MaxStartAddrs and MaxLenth, so the last
                        // such record marks the end of the image.
                        if (HEX.bBigger)
                        {
                            HEX.MaxStartAddrs = Convert.ToUInt16(strText.Substring(3, 4), 16);//arg2代表此处是16进制转为10进制
                            HEX.MaxLenth = lenth;
                        }
                        else
                        {
                            // After a new lowest extended address, the first data record that
                            // follows replaces the offset taken from the 04 record's own address
                            // field.
                            if (HEX.bNewExtendedLinearAddressRecord)
                            {//如果这是新的扩展线性记录地址，则获取其第一个记录的地址
                                HEX.MinOffsetAddress = Convert.ToUInt16(strText.Substring(3, 4), 16);//arg2代表此处是16进制转为10进制
                                HEX.bNewExtendedLinearAddressRecord = false;
                            }
                           
                        }
                        return true; //文件数据记录，继续判断下一行
                    case EndOfFileRecord:
                        // The end record is compared as exact text, so lowercase hex or trailing
                        // spaces make it fail.
                        if (strText != ":00000001FF")
                        {
                            HEX.strFault = "第" + ncount + "行不是正确文件结束记录";
                            return false;//不是正确文件结束记录
                        }
                        return true; //是文件结束记录
                    case ExtendedLinearAddressRecord:
                        if (lenth != 2)
                        {
                            HEX.strFault = "第" + ncount + "行是扩展线性地址的记录(04)，但长度不是2";
                            return false;//不是正确扩展线性地址记录
                        }
                        if (ncount == 1)
                        {
                            // In a 04 record, characters 9 to 12 hold the upper 16 address bits
                            // and characters 3 to 6 the record's address field; the first line
                            // sets both minimum and maximum from it.
                            HEX.MinExtendedLinearAddress = Convert.ToUInt16(strText.Substring(9, 4), 16);//arg2代表此处是16进制转为10进制，整段代表地址最小的在MyHex中的数据
                            HEX.MinOffsetAddress = Convert.ToUInt16(strText.Substring(3, 4), 16);
                            HEX.MaxExtendedLinearAddress = Convert.ToUInt16(strText.Substring(9, 4), 16);
                            HEX.MaxStartAddrs = Convert.ToUInt16(strText.Substring(3, 4), 16);
                            HEX.MaxLenth = 0;
                        }
                        else
                        {   //不是第一行，由它确定
                            // An extended address below the lowest seen becomes the new minimum;
                            // one between the lowest and the highest changes neither; an equal or
                            // higher one becomes the new maximum and resets MaxLenth until its data
                            // records arrive.
                            if (HEX.MaxExtendedLinearAddress > Convert.ToUInt16(strText.Substring(9, 4), 16))
                            {
                                // Clearing bBigger stops the data records of this lower segment
                                // from moving the end of the image.
                                HEX.bBigger = false;
                                if (HEX.MinExtendedLinearAddress > Convert.ToUInt16(strText.Substring(9, 4), 16))
                                {
                                    HEX.MinExtendedLinearAddress = Convert.ToUInt16(strText.Substring(9, 4), 16);//arg2代表此处是16进制转为10进制，整段代表地址最小的在MyHex中的数据
                                    HEX.MinOffsetAddress = Convert.ToUInt16(strText.Substring(3, 4), 16);
                                    HEX.bNewExtendedLinearAddressRecord = true;
                                }
                            }
                            else
                            {
                                HEX.bBigger = true;
                                HEX.MaxExtendedLinearAddress = Convert.ToUInt16(strText.Substring(9, 4), 16);//arg2代表此处是16进制转为10进制
                                HEX.MaxStartAddrs = Convert.ToUInt16(strText.Substring(3, 4), 16);
                                HEX.MaxLenth = 0;
                                HEX.bNewExtendedLinearAddressRecord = false;
                            }
                        }
                        return true; //扩展线性地址记录，继续判断下一行
                    // Types 02, 03 and 05 pass the check but add nothing to the image, and
                    // ParseCell skips them too.
                    case ExtendedSegmentAddressRecord:          //无此项出现
                        return true;
                    case StartSegmentAddressRecord:             //无此项出现
                        return true;
                    case StartLinearAddressRecord:              //无此项出现
                        return true;
                    // Any type above 05 fails the file.
                    default:
                        HEX.strFault = "第" + ncount + "行是未知无效记录";
                        return false;
                }
            }
            catch
            {
                // Substring and Convert failures, such as a short line or a non-hex digit, end
                // here.
                HEX.strFault = "第" + ncount + "行格式错误";
                return false;
            }
        }

        /// <summary>
        ///解析十六进制Hex文件数据办
        /// </summary>
        /// <param name="HEX">Hex文件结构</param>
        /// <param name="strText">Hex文件中的每一行数据</param>
        private static void ParseCell(MyHex HEX, string strText)
        {
            //定义术语：一行数据长度
            byte lenth = Convert.ToByte(strText.Substring(1, 2), 16); //arg2代表此处是16进制转为10进制
            //有效偏移地址 
            ushort OffsetAddress = Convert.ToUInt16(strText.Substring(3, 4), 16);      //arg2代表此处是16进制转为10进制

            // Every line given here already passed CheckCorrectness, so no checks are repeated.
            byte cSym = Convert.ToByte(strText.Substring(7, 2), 16); ;
            switch (cSym)
            {
                case HexParse.DataRecord:
                    for (int ii = 0; ii < lenth; ii++)
                    { 
                        //此地址实际为  扩展地址*65536+有效偏移地址-起始地址
                        long rec = (long)HEX.NowExtendedLinearAddress * 65536 + OffsetAddress - HEX.StartAddr + ii;//rec为unit，长度长要用long保存
                        // With StartAddr 0x08001000, byte ii = 3 of a record at offset 0x1240
                        // under 04 value 0x0800 lands at 0x08001240 - 0x08001000 + 3 = 0x243.
                        HEX.MyHexData[rec] = Convert.ToByte(strText.Substring(9 + ii * 2, 2), 16); ;
                    }
                    break;
                case HexParse.EndOfFileRecord:
                    break;
                case HexParse.ExtendedLinearAddressRecord:
                    // Data records combine with the most recent 04 record above them; since the
                    // first line is a 04 record, this is set before any data arrives.
                    HEX.NowExtendedLinearAddress = Convert.ToUInt16(strText.Substring(9, 4), 16);//arg2代表此处是16进制转为10进制，整段代表地址最小的在MyHex中的数据
                    break;

                case HexParse.ExtendedSegmentAddressRecord:
                    break;
                case HexParse.StartSegmentAddressRecord:
                    break;
                case HexParse.StartLinearAddressRecord:
                    break;

                case HexParse.Unknown:
                    break;
            }
        }
    }

    /// <summary>
    /// Parse state and result for one file: the bounds gathered by CheckCorrectness, the buffer
    /// built by InitMyHex, and the fault text.
    /// </summary>
    public class MyHex
    { 
        /// <summary>
        /// 用于Hex文件解析
        /// </summary>
        public bool bCorrectness;//反应数据正确性
        /// <summary>
        /// Index 0 is address StartAddr; bytes no data record covers stay 0xFF.
        /// </summary>
        public byte[] MyHexData; //整段地址对应数据
         public ushort MinExtendedLinearAddress;//整段数据中地址最小的在MyHex中的地址高16位：扩展线性地址
         public ushort MinOffsetAddress;//整段数据中地址最小的在MyHex中的地址低16位：有效偏移地址
         /// <summary>
         /// Set by InitMyHex to the lowest data address rounded down to a multiple of 0x800.
         /// </summary>
         public uint StartAddr;

         /// <summary>
         /// With MaxStartAddrs and MaxLenth, the upper half, offset and length of the record that
         /// ends the image.
         /// </summary>
         public ushort MaxExtendedLinearAddress;
         public ushort MaxStartAddrs;
         public ushort MaxLenth;


         public string strFault;
         public UInt32 DataLenth; //对应ISP升级需要的数据长度 = 起始地址前补全的长度 + 有效数据长度
         /// <summary>
         /// Upper address half during the second pass, updated by each 04 record.
         /// </summary>
         public ushort NowExtendedLinearAddress;
         public Hashtable m_hashTable;

        public void InitMyHex()
        {//此时Min只存储了起始地址的高16位扩展线性地址，StartAddr则是MyData数组的起始地址
            StartAddr = (uint)MinExtendedLinearAddress * 65536 + (uint)MinOffsetAddress;
            uint LastBlockFill = StartAddr % 0x800; //开始地址前面要填充的0xFF在上一个块数据
            // Example: 0x0800 and 0x1234 give 0x08001234, the remainder 0x234 is removed and
            // StartAddr becomes 0x08001000; with maximum 0x0800, 0x1F00 and length 0x10, DataLenth
            // is 0x08001F00 - 0x08001000 + 0x10 = 0xF10.
            StartAddr -= LastBlockFill;

            //Data的长度 = 最大一行起始地址 - MyData的起始地址 + 最大一行的长度
            DataLenth = (uint)MaxExtendedLinearAddress * 65536 + (uint)MaxStartAddrs - StartAddr + MaxLenth;//注意点计算GB16部分的长度

            m_hashTable = new Hashtable();
            // The leading fill and the gaps between records hold 0xFF, the erased value of flash.
            MyHexData = new byte[DataLenth];
            for (int i = 0; i < MyHexData.Length; i++)
                MyHexData[i] = 0xFF;
        }

        /// <summary>
        /// Set when a 04 record lowers the minimum, cleared by the first data record after it.
        /// </summary>
        public bool bNewExtendedLinearAddressRecord = false;
        /// <summary>
        /// Starts true so data records after the opening 04 record update the end of the image.
        /// </summary>
        public bool bBigger = true;
    }
}
