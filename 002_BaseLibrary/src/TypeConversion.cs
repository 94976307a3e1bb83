/*
 * Static helpers that convert between numbers, ASCII characters, hex text and byte arrays, plus
 * reversing and chunking of arrays. Many return "", -1, 0 or null on bad input, but some throw:
 * Chr, Asc, strToAsc and ascToStr throw on out-of-range input, and the hex parsers let Convert
 * exceptions pass. Several build on each other: charToByte and decIntToHexByte go through
 * StrToHexByte, decimalStrToHexStr through strToint, getBaudRate through HexadecimalTodecimal, and
 * NumberToChar through NunToChar and NunberToChar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace BaseLibrary
{
    public class TypeConversion
    {
        /// <summary>
        /// 根据ASCII码返回对应字母
        /// </summary>
        /// <param name="asciiCode">ASCII码</param>
        /// <returns></returns>
        public static string Chr(int asciiCode)
        {
            // Codes 128 to 255 are accepted but lie outside ASCII, so ASCIIEncoding decodes them
            // to "?" instead of an accented letter.
            if (asciiCode >= 0 && asciiCode <= 255)
            {
                ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)asciiCode };
                string strCharacter = asciiEncoding.GetString(byteArray);
                return (strCharacter);
            }
            else
            {
                throw new Exception("ASCII Code is not valid.");
            }
        }

        /// <summary>
        /// 将字符串倒序
        /// </summary>
        /// <param name="original">字符串</param>
        /// <returns></returns>
        public static string ReverseStr(string original)
        {
            // Null and empty input come back unchanged; any other string is reversed char by char.
            if (string.IsNullOrEmpty(original)) return original;
            char[] rev = original.ToCharArray();
            Array.Reverse(rev);
            return new string(rev);
        }

        /// <summary>
        /// 十进制字符转0xXX格式字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string decimalStrToHexStr(string str)
        {
            string retstr = "";
            try
            {
                if (string.IsNullOrEmpty(str)) return "";
                // A negative number gives ""; text that does not parse comes back from strToint as
                // 0 and so gives "0". For example, "255" gives "ff", in lower case with no 0x
                // prefix.
                int ndate = strToint(str);
                if (ndate < 0) return "";
                retstr = Convert.ToString(ndate, 16);
            }
            catch (Exception)
            {
                return "";
            }
            return retstr;
        }

        /// <summary>
        /// 字符串转换为int
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int strToint(string str)
        {
            if (string.IsNullOrEmpty(str)) return -1;
            int ninvale = -1;
            // TryParse sets ninvale to 0 when parsing fails, so "abc" returns 0, and only null or
            // empty input returns -1.
            int.TryParse(str, out ninvale);
            return ninvale;
        }

        /// <summary>
        /// 整型10进制数转hexByte，只处理一位
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static byte decIntToHexByte(int i)
        {
            // Zero and negatives give 0. The "x2" format gives two digits for 1 to 255, so 200
            // gives "c8" and the byte 0xC8. Values of 256 and up give more than one byte and
            // return 0.
            if (i <= 0) return (byte)0;
            string temp = i.ToString("x2");
            byte[] c = TypeConversion.StrToHexByte(temp);
            if (c == null || c.Length != 1) return 0;
            return c[0];
        }

        /// <summary>
        /// 16进制转10进制
        /// </summary>
        /// <param name="str">16进制字符</param>
        /// <returns></returns>
        public static string HexadecimalTodecimal(string str)
        {
            if (string.IsNullOrEmpty(str)) return "";
            // Convert.ToInt32 throws on non-hex text or more than eight digits; eight digits with
            // the top bit set come back negative, so "FFFFFFFF" gives "-1".
            return Convert.ToInt32(str, 16).ToString();
        }

        /// <summary>
        /// 根据字母返回ASCII码
        /// </summary>
        /// <param name="character">字母</param>
        /// <returns></returns>
        public static int Asc(string character)
        {
            int asciiCode = -1;
            // A non-ASCII character encodes to "?" and returns 63; a string of any other length
            // throws, and null throws when Length is read.
            if (character.Length == 1)
            {
                ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                asciiCode = (int)asciiEncoding.GetBytes(character)[0];
                return (asciiCode);
            }
            else
            {
                throw new Exception("Character is not valid.");
            }
        }

        /// <summary>
        /// 将字符转换为Byte
        /// </summary>
        /// <param name="bt">字符</param>
        /// <returns></returns>
        public static byte[] charToByte(string character)
        {
            byte[] bt = null;
            // Null or empty input returns null, and a string longer than one character throws from
            // Asc.
            if (string.IsNullOrEmpty(character)) return bt;
            // The ASCII code is written as hex text first. Example: "A" gives 65, which becomes
            // "41" and the byte 0x41.
            bt = StrToHexByte(Asc(character).ToString("x"));
            return bt;
        }

        /// <summary>
        /// 数组倒序
        /// </summary>
        /// <param name="array">数组</param>
        /// <returns></returns>
        public static byte[] ReverseArray(byte[] array)
        {
            byte temp;
            int len = array.Length;
            // The array is swapped in place and the same array is returned, so the caller's array
            // changes; with an odd length the middle element stays where it is.
            for (int i = 0; i < (len / 2); i++)
            {
                temp = array[len - 1 - i];
                array[len - 1 - i] = array[i];
                array[i] = temp;
            }
            return array;
        }

        /// <summary>
        /// Hex字节转换为16进制进制字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string byteTo_16Str(byte[] bt)
        {
            if (null == bt) return "";
            try
            {
                List<string> strList = new List<string>();
                foreach (byte n in bt)
                {
                    // For a byte, Convert.ToString gives one or two digits, and ToUpper also
                    // raises the prefix, so {0x0A, 0xFF} gives "0X0A,0XFF".
                    string temp = Convert.ToString(n, 16);
                    if (temp.Length == 0) return "";
                    if (temp.Length == 1) temp = temp.Insert(0, "0x0").ToUpper();
                    else if (temp.Length == 2) temp = temp.Insert(0, "0x").ToUpper();
                    strList.Add(temp);
                }
                // 将数组元素链接起来，并插入“,”作为分隔符
                string hexStr = string.Join(",", strList.ToArray());
                return hexStr;
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Hex字节转换为16进制进制字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string byteTo_16StrWithOut0X(byte[] bt)
        {
            if (null == bt) return "";
            try
            {
                List<string> strList = new List<string>();
                foreach (byte n in bt)
                {
                    string temp2 = Convert.ToString(n, 16);
                    // For example, {0x0A, 0xFF} gives "0A,FF"; an empty array gives an empty
                    // string.
                    temp2 = temp2.PadLeft(2, '0');
                    strList.Add(temp2.ToUpper());
                }
                // 将数组元素链接起来，并插入“,”作为分隔符
                string hexStr = string.Join(",", strList.ToArray());
                return hexStr;
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Reads the list as one big-endian hex number and returns it times 100.
        /// </summary>
        public static int getBaudRate(List<byte> bt)
        {
            int nRtn = -1;
            int nBaseRate = 100;
            string strTemp = "";
            if (null == bt) return nRtn;
            try
            {
                foreach (byte n in bt)
                {
                    // Each byte gives two digits, so {0x01,0x02} becomes "0102" (= 258 decimal).
                    // The result is scaled by 100, so 258 gives 25800.
                    strTemp += Convert.ToString(n, 16).PadLeft(2, '0');
                }
                // An empty list leaves strTemp empty, so HexadecimalTodecimal returns "" and
                // TryParse gives 0, and the result is 0. Five or more bytes overflow
                // Convert.ToInt32 and return -1 through the catch.
                int.TryParse(HexadecimalTodecimal(strTemp), out nRtn);
                nRtn = nBaseRate * nRtn;
            }
            catch (System.Exception)
            {
                return -1;
            }
            return nRtn;
        }

        /// <summary>
        /// Hex字符串转换为Hex字节数组
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] _16strToHex(string strValues)
        {
            strValues = strValues.Trim();
            if (strValues != "")
            {
                // 分割字符串
                string[] strings = strValues.Split(' ');
                byte[] bytes = new byte[strings.Length];
                for (int i = 0; i < strings.Length; i++)
                {
                    bytes[i] = Convert.ToByte(strings[i], 16); // 转换为 Byte 类型
                }
                return bytes;
            }
            else
            {
                // Blank input has length 0 after Trim, so an empty array is returned.
                byte[] bytes = new byte[strValues.Length];
                return bytes;
            }
        }

        /// <summary>
        /// String转换为Hex字节
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] StrToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            // Spaces are removed first, and an odd count of digits gets a leading zero, so "ABC"
            // becomes "0ABC" and then {0x0A, 0xBC}.
            if ((hexString.Length % 2) != 0)
                hexString = "0" + hexString;
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }

        /// <summary>
        /// String转换为Hex字节
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte strToHexByte1(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString = "0" + hexString;
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            // Only the first byte is returned, so "1234" gives 0x12; an empty or all-space string
            // leaves the array empty, and indexing it throws.
            return returnBytes[0];
        }

        /// <summary>
        /// Splits the list into consecutive groups of size items in their original order. Null
        /// input or a size of 0 or less returns null, and an empty list returns an empty result.
        /// </summary>
        public static List<List<byte>> GroupListBySize(List<byte> list, int size)
        {
            if (list == null || size <= 0)
            {
                return null;
            }
            List<List<byte>> result = new List<List<byte>>();
            try
            {
                // count is the ceiling of Count / size; for example, 10 items in groups of 4 give
                // 3 groups holding 4, 4 and 2.
                int count = (list.Count() % size == 0) ? (list.Count() / size) : ((list.Count() / size) + 1);

                for (int i = 0; i < count; i++)
                {
                    List<byte> lstTemp = new List<byte>();
                    for (int j = i * size; j <= size * (i + 1) - 1; j++)
                    {
                        // Indexes past the end are skipped, so only the last group can be shorter
                        // than size.
                        if (j > list.Count() - 1)
                        {
                            continue;
                        }
                        lstTemp.Add(list[j]);
                    }
                    result.Add(lstTemp);
                }
            }
            catch (System.Exception)
            {
                ;
            }
            return result;
        }

        /// <summary>
        /// 字节数组转16进制字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ByteArrayToHexString(byte[] data)
        {
            if (null == data) return "";
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, ' '));
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// 将数字转换为26字母
        /// </summary>
        /// <param name="number">65-90的数字</param>
        /// <returns></returns>
        public static string NunToChar(int number)
        {
            // Only codes 65 to 90, the letters A to Z, are converted; any other value returns a
            // fixed message text and does not throw.
            if (number >= 65 && number <= 90)
            {
                ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)number };
                return asciiEncoding.GetString(byteArray);
            }
            else
                return "数字不在转换范围内";
        }

        /// <summary>
        /// 将数字转换为字母
        /// </summary>
        /// <param name="number">1-26数字</param>
        /// <returns></returns>
        public static string NunberToChar(int number)
        {
            // 1 to 26 map to A to Z.
            if (number >= 1 && number <= 26)
            {
                // Out-of-range values get the same fixed message as NunToChar.
                int aa = number + 64;
                ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)aa };
                return asciiEncoding.GetString(byteArray);
            }
            else
                return "数字不在转换范围内";
        }

        /// <summary>
        /// 根据字母返回ASCII码
        /// </summary>
        /// <param name="character">字母</param>
        /// <returns></returns>
        public static int strToAsc(string character)
        {
            // Works like Asc: a single non-ASCII character gives 63, and any other length throws.
            if (character.Length == 1)
            {
                ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                int intAsciiCode = (int)asciiEncoding.GetBytes(character)[0];
                return (intAsciiCode);
            }
            else
            {
                throw new Exception("Character is not valid.");
            }
        }

        /// <summary>
        /// 根据ASCII码返回对应字母
        /// </summary>
        /// <param name="asciiCode">ASCII码</param>
        /// <returns></returns>
        public static string ascToStr(int asciiCode)
        {
            // Works like Chr: codes 128 to 255 decode to "?", and values outside 0 to 255 throw.
            if (asciiCode >= 0 && asciiCode <= 255)
            {
                ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)asciiCode };
                string strCharacter = asciiEncoding.GetString(byteArray);
                return (strCharacter);
            }
            else
            {
                throw new Exception("ASCII Code is not valid.");
            }
        }

        /// <summary>
        /// 数字转26字母
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private static string NumberToChar(int i)
        {
            string str = "";
            // Values from 65 to 90 are read as ASCII codes and values from 1 to 26 as positions in
            // the alphabet. Any other value returns an empty string.
            if (i < 65 || i > 90)

            {
                // Both helpers are reached only with values in their own range, so their message
                // text never comes back from this method.
                if (i >= 1 && i <= 26)
                    str = NunberToChar(i);
            }
            else
                str = NunToChar(i);
            return str;
        }
    }
}
