/*
 * Turns Intel HEX or raw binary firmware files into a ParseFileData. That holds per-record
 * addresses, lengths and bytes, plus CodeHex, one contiguous byte image from startAddress up to
 * endAddress. Both readers also store the object in the static field pfd. array_show_data and
 * RestoreCodeHexRead read that field rather than a parameter, so they reflect whichever file was
 * read last. The overloads that take RichTextBoxes parse first and then render the image as
 * 16-byte rows with their addresses. RestoreCodeHexWrite takes a snapshot of CodeHex so that it
 * can be put back later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using JalvoDex.Const;
using JalvoDex.Tool;
using BaseLib;

namespace JalvoDex.Utiles {
    /// <summary>
    /// 解析Hex文件，Bin文件
    /// </summary>
    public class parseFile {
        /// <summary>
        /// 文本类型，.Hex读取
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="b"></param>
        /// <param name="pfd"></param>
        private static ParseFileData pfd = null;
        /// <summary>
        /// Parses records of the form ':LLAAAATT&lt;data&gt;CC'. The checksum is dropped, not
        /// checked. Data records are gathered into three hex strings, converted to arrays and laid
        /// into a zero-filled image. Gaps between records therefore read as 0, and a later record
        /// overwrites an earlier one at the same address. When b is true, reading stops at the
        /// first data record whose full address is above 08C00000 hex. Malformed hex digits make
        /// Parse throw FormatException.
        /// </summary>
        public static bool ReadHexFile(FileStream fs, bool b, ref ParseFileData pfd) {
            if(pfd==null)pfd = new ParseFileData();
            parseFile.pfd = pfd;
            string stringLine = "";//行字符串
            StringBuilder readDataStr = new StringBuilder();//数据
            StringBuilder readAddressStr = new StringBuilder();//地址
            StringBuilder readDataLenStr = new StringBuilder();
            // Holds the upper four address digits from the last extended-address record. They are
            // prefixed to each record's four-digit address to form an eight-digit address.
            string str = "0000";//字符串，地址字节扩展
            BaseLib.Log.LOGI("start read hex file");
            using(StreamReader sr = new StreamReader(fs)) {
                while( (stringLine=sr.ReadLine())!=null) {//读文件
                    // Lines not starting with ':' (blank lines too) are skipped. A record line
                    // shorter than 9 characters throws from Substring.
                    if(stringLine.StartsWith(":")) {//解析文件开头
                        if(stringLine.Substring(1,8).Equals("00000001")) {//解析文件结尾
                            break;
                        }
                        // Character 8 is the low digit of the record type, so records whose type
                        // ends in 0 or 1 are collected. For
                        // ':10010000214601360121470136007EFE09D2190140' with str "0000", the data
                        // is 32 hex characters (line length 43 minus 11 for the prefix and the
                        // checksum), the address is "00000100" and the length is "10".
                        if(stringLine.Substring(8,1).Equals("0")||stringLine.Substring(8,1).Equals("1")) {
                            if(b&& uint.Parse(str+stringLine.Substring(3,4),System.Globalization.NumberStyles.HexNumber)>uint.Parse("08C00000",System.Globalization.NumberStyles.HexNumber)) {
                                break;
                            }
                            readDataStr.Append(stringLine.Substring(9,stringLine.Length-11));//读取的数据字符串
                            readAddressStr.Append(str+stringLine.Substring(3,4));//读出来的所有的地址
                            readDataLenStr.Append(stringLine.Substring(1,2));//读出来的所有的数据长度
                        }
                        if(stringLine.Substring(8,1).Equals("4")) {
                            // In a record whose type ends in 4, the first four data digits become
                            // the new upper address half.
                            str=stringLine.Substring(9,4);//获取扩展地址
                        }
                    }
                }
                //字符串转化为数组
                int totalDataLen = readDataStr.Length;
                // Each pair of hex digits becomes one byte, with records concatenated in file
                // order. address and length, built next, hold one entry per collected record.
                pfd.data = new Byte[totalDataLen/2];
                int j=0;
                string s = readDataStr.ToString();
                for(int i=0; i<totalDataLen; i=i+2) {
                    pfd.data[j]=(Byte)ushort.Parse(s.Substring(i,2),System.Globalization.NumberStyles.HexNumber);
                    j++;
                }
                int lastIndex = 0;
                pfd.endAddress = 0;//获取当前地址的最大地址
                pfd.startAddress = uint.MaxValue;
                //字符串转化为数组
                j=0;
                totalDataLen = readAddressStr.Length;
                pfd.address = new UInt32[totalDataLen/8];
                s = readAddressStr.ToString();
                for(int i=0; i<totalDataLen; i=i+8) {
                    pfd.address[j]=uint.Parse(s.Substring(i,8),System.Globalization.NumberStyles.HexNumber);
                    // Tracks the lowest address and the index of the highest one. The length of
                    // that highest record is added afterwards to get an exclusive end address.
                    if(pfd.endAddress<pfd.address[j]) {
                        pfd.endAddress=pfd.address[j];
                        lastIndex = j;
                    }
                    pfd.startAddress=pfd.startAddress<pfd.address[j]?pfd.startAddress:pfd.address[j];
                    j++;
                }
                j=0;
                totalDataLen = readDataLenStr.Length;
                pfd.length = new Byte[totalDataLen/2];
                s = readDataLenStr.ToString();
                for(int i=0; i<totalDataLen; i=i+2) {
                    pfd.length[j]=(Byte)int.Parse(s.Substring(i,2),System.Globalization.NumberStyles.HexNumber);
                    j++;
                }
                // Example: records at 08000000 (16 bytes) and 08000010 (8 bytes) give endAddress
                // 08000018, fileLen 24 and a 24-byte image.
                pfd.endAddress += pfd.length[lastIndex];
                pfd.fileLen = (int)(pfd.endAddress-pfd.startAddress);
                Byte[] codeHex = new byte[pfd.endAddress-pfd.startAddress];
                int index = 0;
                // index is the offset of record i's bytes in pfd.data, which is the sum of all
                // earlier lengths, because data was concatenated without gaps.
                for(int i = 0; i<pfd.address.Length; i++) {
                    if(i>=1) {
                        index+=pfd.length[i-1];
                    }
                    for(int k = 0; k<pfd.length[i]; k++) {
                        codeHex[pfd.address[i]-pfd.startAddress+k]=pfd.data[index+k];
                    }
                }
                // CodeHex is replaced by a new list here, whereas ReadBinFile clears and refills
                // the existing one.
                pfd.CodeHex = new List<byte>(codeHex);
            }
            BaseLib.Log.LOGI("read hex file end.");
            return true;
        }

        /// <summary>
        /// .hex 文件
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="AddrBox"></param>
        /// <param name="CodeBox"></param>
        /// <param name="b"></param>
        public static void ReadHexFile(FileStream fs,RichTextBox AddrBox,RichTextBox CodeBox,bool b,ref ParseFileData pfd) {
            ReadHexFile(fs,b,ref pfd);
            array_show_data(AddrBox,CodeBox);
        }

        /// <summary>
        /// 在页面上显示地址与数据
        /// </summary>
        /// <param name="AddrBox"></param>
        /// <param name="CodeBox"></param>
        public static void array_show_data(RichTextBox AddrBox,RichTextBox CodeBox) {
            // Builds 16-byte rows from the shared static pfd, which is set by the last ReadHexFile
            // or ReadBinFile call. It counts down a copy of pfd.fileLen, which stays as parsed.
            int fileLen = pfd.fileLen;
            // Example: fileLen 40 and startAddress 08000000 give rows of 16, 16 and 8 bytes,
            // labelled 08000000:, 08000010: and 08000020:. A newline is appended only while bytes
            // remain, so the text has no trailing newline. A null box is simply not filled.
            int line = 0;
            int location2 = 0;
            int show_bits = 0;
            StringBuilder text_value = new StringBuilder();
            StringBuilder text_address = new StringBuilder();
            while(fileLen>0) {
                if(fileLen/16>0) show_bits = 16;
                else show_bits = fileLen%16;
                location2 = line*16;
                text_address.Append(Convert.ToString((pfd.startAddress+location2),16).PadLeft(8,'0').ToUpper()+":");
                fileLen -= show_bits;
                for(int i = 0; i<show_bits; i++) {
                    text_value.Append(Convert.ToString(pfd.CodeHex[location2+i],16).PadLeft(2,'0').ToUpper()+" ");
                }
                if(fileLen/16>0) {
                    text_value.Append("\n");
                    text_address.Append("\n");
                } else if(fileLen%16>0) {
                    text_value.Append("\n");
                    text_address.Append("\n");
                }
                line++;
            }
            if(!(null==CodeBox)) {
                CodeBox.Text=text_value.ToString();
            }
            if(!(null==AddrBox)) {
                AddrBox.Text=text_address.ToString();
            }
            BaseLib.Log.LOGI("sort app data end.");
        }

        /// <summary>
        /// 读取bin文件
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="pfd"></param>
        public static void ReadBinFile(FileStream fs,ref ParseFileData pfd) { //读取Bin文件
            // Reads the file in 16-byte rows starting at address 0. Row i has address i*16 and
            // length 16, except for a shorter final row. Its bytes go into pfd.data and onto
            // CodeHex, which is cleared first. A 40-byte file gives 3 rows with lengths 16, 16 and
            // 8, and endAddress and fileLen of 40.
            if(pfd==null)pfd = new ParseFileData();
            parseFile.pfd = pfd;
            pfd.CodeHex.Clear();
            BaseLib.Log.LOGI("read bin file is called.");
            int fileLen;
            byte show_bits;
            BinaryReader binaryReader = new BinaryReader(fs);
            try {
                byte[] temp=new byte[0];
                fileLen = (int)fs.Length;
                int count = fileLen%16==0?fileLen/16:fileLen/16+1;
                pfd.address = new uint[count];//每一行内存
                pfd.length = new byte[count];
                pfd.data = new byte[fileLen];
                for(int i = 0; i<count; i++) {
                    pfd.address[i] = (uint)(i*16);//往上推的字节数
                    if(fileLen/16>0) show_bits = 16;//读取16个字节
                    else show_bits = (byte)(fileLen%16);//剩下的余数
                    // ReadBytes can return fewer bytes at the end of the stream, so the row length
                    // is taken from what was actually read.
                    temp = binaryReader.ReadBytes(show_bits);
                    pfd.length[i] = (byte)temp.Length;
                    for(int j = 0; j<temp.Length; j++) {
                        pfd.data[(i)*16+j] = temp[j];
                        pfd.CodeHex.Add(temp[j]);
                    }
                    fileLen-=show_bits;
                }
            } finally {
                if(binaryReader!=null) binaryReader.Dispose();
            }
            pfd.endAddress = pfd.address[pfd.address.Length-1]+pfd.length[pfd.length.Length-1];//总的长度
            pfd.startAddress = pfd.address[0];//起始地址
            pfd.fileLen = (int)(pfd.endAddress-pfd.startAddress);
            BaseLib.Log.LOGI("read bin file end.");
        }
        /// <summary>
        /// 在页面上显示数据
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="AddrBox"></param>
        /// <param name="CodeBox"></param>
        /// <param name="pfd"></param>
        public static void ReadBinFile(FileStream fs,RichTextBox AddrBox,RichTextBox CodeBox,ref ParseFileData pfd) {
            ReadBinFile(fs,ref pfd);
            array_show_data(AddrBox,CodeBox);
        }

        /// <summary>
        /// 数据复原
        /// </summary>
        /// <param name="parseFileData"></param>
        public static void RestoreCodeHexRead(ref ParseFileData parseFileData) {
            // Copies from the RestoreCodeHex of the static pfd, not from parseFileData's own, into
            // parseFileData.CodeHex. When both are the same object, this undoes the edits made
            // since RestoreCodeHexWrite.
            parseFileData.CodeHex.Clear();
            foreach(Byte b in pfd.RestoreCodeHex) {
                parseFileData.CodeHex.Add(b);
            }
        }
        /// <summary>
        /// 数据复原
        /// </summary>
        /// <param name="parseFileData"></param>
        public static void RestoreCodeHexWrite(ref ParseFileData parseFileData) {
            // Null input is ignored. Otherwise RestoreCodeHex becomes a byte-for-byte copy of the
            // current CodeHex.
            if(null==parseFileData)return;
            parseFileData.RestoreCodeHex.Clear();
            foreach(Byte b in parseFileData.CodeHex) {
                parseFileData.RestoreCodeHex.Add(b);
            }
        }
    }

    /// <summary>
    /// 解析后的文件数据
    /// </summary>
    public class ParseFileData {
        /// <summary>
        /// address and length hold one entry per record, or per 16-byte row for binary files. data
        /// holds all record bytes back to back, and CodeHex is the image indexed from startAddress.
        /// </summary>
        public uint[] address = null;//每一行的地址
        public byte[] data = null;//数据
        public byte[] length = null;//每一行的数据长度
        public List<byte> CodeHex = new List<byte>();
        public List<byte> RestoreCodeHex = new List<byte>();
        /// <summary>
        /// startAddress starts at uint.MaxValue and endAddress at 0, so the first address read
        /// replaces both. After a read, endAddress is exclusive and fileLen equals endAddress minus
        /// startAddress.
        /// </summary>
        public uint startAddress = uint.MaxValue;
        public uint endAddress = 0;
        public int fileLen = 0;
    }
}
