/*
 * Converts between integers, decimal and hexadecimal text, ASCII characters and byte arrays for
 * protocol data. Most byte results come from StrToHexByte, which turns a hex string into bytes two
 * digits at a time, and parsing goes through strToint and HexadecimalTodecimal. The methods keep
 * no state, so call order does not matter. Failure handling varies: some methods return empty,
 * null or sentinel values, while others throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using log4net;
using System.Windows.Forms;

using System.Data;

namespace BaseLib
{
    public class TypeConversion
    {
        /// <summary>
        /// Chr(65)将返回字符A,Chr(97)返回字符a,
        /// 只能用于8位的ASCII字符.
        /// </summary>
        /// <param name="asciiCode"></param>
        /// <returns></returns>
        public static string Chr(int asciiCode)
        {
            // Codes outside 0–255 throw; inside the range the single byte is decoded with
            // ASCIIEncoding, e.g. 65 gives "A".
            if (asciiCode >= 0 && asciiCode <= 255)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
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
        /// 反转字符串
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static string ReverseStr(string original)
        {
            // Null and empty input are returned as given; otherwise e.g. "abc" becomes "cba".
            if (string.IsNullOrEmpty(original))
                return original;

            // 将字符串转为字符数组
            char[] originCharArray = original.ToCharArray();
            // 反转字符数组
            Array.Reverse(originCharArray);
            // 将字符数组转回字符串
            return new string(originCharArray);
        }

        /// <summary>
        /// 十进制转换为二进制字节
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static byte[] decimalIntlToByteArr(int i)
        {
            // Goes through decimal text, then hex, then big-endian bytes: 300 → "300" → "12c" →
            // padded "012c" → {0x01, 0x2C}. Negative input yields an empty array, because the hex
            // step returns "".
            return decimalStrlToByteArr(i.ToString());
        }

        /// <summary>
        /// 传入字符串，将内容转换为16进制表示（16进制用于数据发送）
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] decimalStrlToByteArr(string str)
        {
            string hexStr = decimalStrToHexStr(str);
            return StrToHexByte(hexStr);
        }
        /// <summary>
        /// 将十进制字符串转换为十六进制字符串
        /// 传进来的字符串必须表示为非负整数
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string decimalStrToHexStr(string str)
        {
            // Returns lowercase hex without padding, e.g. "255" → "ff". Null, empty or negative
            // input gives "". Text that int.TryParse rejects becomes 0 inside strToint, so it
            // gives "0".
            string hexStr = "";
            try
            {
                if (string.IsNullOrEmpty(str))
                    return "";

                int i_value = strToint(str);
                if (i_value < 0)
                    return "";
                hexStr = Convert.ToString(i_value, 16);
            }
            catch (Exception ex)
            {
                return "";
            }
            return hexStr;
        }


        /// <summary>
        /// 字符转换为整数
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int strToint(string str)
        {
            // Null or empty gives -1. Any other text that int.TryParse rejects gives 0, since
            // TryParse sets its out value to 0 on failure.
            if (string.IsNullOrEmpty(str))
                return -1;

            int i = -1;
            int.TryParse(str, out i);
            return i;
        }
        public static byte decIntToHexByte(int i)
        {
            // Returns the byte equal to i for 1–255, e.g. 26 → "1a" → 0x1A. Zero and negatives
            // give 0. Any i above 255 also gives 0, because "x2" then yields three or more digits
            // and the array has two bytes.
            if (i <= 0)
                return 0;

            string hex = i.ToString("x2");
            byte[] digtArr = StrToHexByte(hex);

            if (null == digtArr || digtArr.Length != 1)
                return 0;

            return digtArr[0];
        }

        /// <summary>
        /// 16进制转换为10进制(输入的字符串类型)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string HexadecimalTodecimal(string str)
        {
            // Null or empty gives ""; otherwise e.g. "1A" → "26". Convert.ToInt32 with base 16
            // throws on non-hex text or values beyond 32 bits. Eight digits with the top bit set
            // come out negative, e.g. "FFFFFFFF" → "-1".
            if (string.IsNullOrEmpty(str))
                return "";
            return Convert.ToInt32(str, 16).ToString();
        }

        /// <summary>
        /// 返回字符串 的 ASCII码值
        /// 1.只能用于8位的ASCII字符.
        /// 2.只能用于单字符
        /// </summary>
        /// <param name="character"></param>
        /// <returns></returns>
        public static int Asc(string character)
        {
            // Exactly one character is accepted, else it throws; a null string throws on Length. A
            // character outside ASCII is encoded by ASCIIEncoding's replacement fallback as '?',
            // giving 63.
            int ascIIEncoding = -1;
            if (character.Length == 1)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                ascIIEncoding = (int)asciiEncoding.GetBytes(character)[0];
                return (ascIIEncoding);
            }
            else
            {
                throw new Exception("Character is not valid.");
            }
        }

        /// <summary>
        /// 字符转换为byte, 参照协议中的典型16进制数， 如STX=02H
        /// </summary>
        /// <param name="character"></param>
        /// <returns></returns>
        public static byte[] charToByte(string character)
        {
            // Maps one character to its code as bytes, e.g. "A" → 65 → "41" → {0x41}. A one-digit
            // code such as 2 is padded to "02" by StrToHexByte. Null or empty gives null, and
            // longer text throws from Asc.
            byte[] bt = null;
            if (string.IsNullOrEmpty(character))
                return bt;
            bt = StrToHexByte(Asc(character).ToString("x"));
            return bt;
        }

        /// <summary>
        /// 反转字节数组
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
        public static byte[] ReverseArray(byte[] array)
        {
            // Reverses in place and returns the same array, so the caller's array changes too.
            // With an odd length the middle byte stays put. Null throws.
            byte b;
            int num = array.Length;
            for (int i = 0; i < (num / 2); i++)
            {
                b = array[(num - 1) - i];
                array[(num - 1) - i] = array[i];
                array[i] = b;
            }
            return array;
        }
        /// <summary>
        ///  数值转换为16进制字符串 
        /// </summary>
        /// <param name="bt"></param>
        /// <returns></returns>
        public static string byteTo_16Str(byte[] bt)
        {
            // Each byte becomes a prefixed two-digit hex token, and the tokens are joined by
            // commas. ToUpper runs over the prefix too, so {0x0F, 0xA0} gives "0X0F,0XA0". Null
            // and an empty array both give "".
            if (null == bt)
                return "";
            try
            {
                List<string> al = new List<string>();
                foreach (byte b in bt)
                {
                    string hex = Convert.ToString(b, 16);
                    if (hex.Length == 0) return "";
                    if (hex.Length == 1) hex = hex.Insert(0, "0x0").ToUpper();
                    else if (hex.Length == 2) hex = hex.Insert(0, "0x").ToUpper();
                    al.Add(hex);
                }
                return String.Join(",", al.ToArray());
            }
            catch (Exception ex)
            {

                return "";
            }
        }

        public static string byteTo_16StrWithOut0X(byte[] bt)
        {
            // Builds the same comma-joined list without a prefix, e.g. {0x0F, 0xA0} → "0F,A0".
            int count = 0;
            if (null == bt)
                return "";
            try
            {
                List<string> al = new List<string>();
                foreach (byte b in bt)
                {
                    count++;
                    string hex = Convert.ToString(b, 16);
                    hex = hex.PadLeft(2, '0');
                    al.Add(hex.ToUpper());
                }
                return String.Join(",", al.ToArray());
            }
            catch (Exception ex)
            {

                return "";
            }
        }

        /// <summary>
        /// 取波特率值
        /// </summary>
        /// <param name="bt"></param>
        /// <returns></returns>
        public static int getBaudRate(List<byte> bt)
        {
            // Reads the bytes as one big-endian hex number and multiplies it by 100: {0x00, 0x60}
            // → "0060" → 96 → 9600. Null gives -1 and an empty list gives 0. A value too large for
            // Convert.ToInt32 returns -1 through the catch.
            int baud = -1;
            int semibreve = 100;
            string content = "";
            if (null == bt)
                return baud;
            try
            {
                foreach (byte b in bt)
                    content += Convert.ToString(b, 16).PadLeft(2, '0');
                int.TryParse(HexadecimalTodecimal(content), out baud);
                baud = semibreve * baud;
            }
            catch (Exception ex)
            {
                return -1;
            }
            return baud;
        }

        /// <summary>
        /// 16进制字符串转换为16进制ASCII字{向下兼容}
        /// </summary>
        /// <param name="strValues"></param>
        /// <returns></returns>
        public static byte[] _16strToHex(string strValues)
        {
            // Expects tokens separated by single spaces, e.g. "0A 1B" → {0x0A, 0x1B}. Each token
            // is parsed as one hex byte, so a token above FF throws. Blank input gives an empty
            // array; null throws on Trim.
            strValues = strValues.Trim();
            if (strValues != "")
            {
                string[] strArray = strValues.Split(' ');
                byte[] hexArray = new byte[strArray.Length];
                for (int i = 0; i < strArray.Length; i++)
                {
                    hexArray[i] = Convert.ToByte(strArray[i], 16);
                }
                return hexArray;
            }
            else
            {
                byte[] hexArray = new byte[strValues.Length];
                return hexArray;
            }
        }



        /// <summary>
        /// 字符串转换为16进制ASCII字[建议使用]
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static byte[] StrToHexByte(string hexString)
        {
            // Spaces are dropped and an odd digit count gets a leading zero, then pairs are
            // parsed: "A 1B" → "A1B" → "0A1B" → {0x0A, 0x1B}. Empty input gives an empty array;
            // non-hex digits throw.
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString = "0" + hexString;
            byte[] returnBytes = new byte[hexString.Length / 2];

            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }


        /// <summary>
        /// 将传进来的字符串返回其值
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static byte strToHexByte1(string hexString)
        {
            // Parses the same way as StrToHexByte but returns only the first byte, e.g. "1234" →
            // 0x12. Empty or all-space input has no bytes and throws on the index.
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString = "0" + hexString;
            byte[] returnBytes = new byte[hexString.Length / 2];

            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes[0];
        }

        /// <summary>
        /// 将list根据size 分割为多个子列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static List<List<byte>> GroupListBySize(List<byte> list, int size)
        {
            // A null list or a size of 0 or less gives null; an empty list gives an empty outer
            // list.
            if (list == null || size <= 0)
                return null;
            List<List<byte>> retlist = new List<List<byte>>();
            try
            {
                // The chunk count is the list count divided by size, rounded up: 10 bytes with
                // size 4 give 3 chunks holding 4, 4 and 2 bytes.
                int mod = list.Count() % size == 0 ? list.Count() / size : list.Count() / size + 1;
                for (int i = 0; i < mod; i++)
                {
                    List<byte> tl = new List<byte>();
                    for (int j = i * size; j <= (size * (i + 1) - 1); j++)
                    {
                        if (j <= list.Count() - 1)
                        {
                            tl.Add(list[j]);
                        }
                    }
                    retlist.Add(tl);
                }
            }
            catch (Exception ex)
            {
            }
            return retlist;
        }

        /// <summary>
        /// 字节数组转码为16进制字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ByteArrayToHexString(byte[] data)
        {
            if (null == data)
            {
                return "";
            }
            // Each byte takes three characters, two hex digits and a space, so {0x0A, 0xFF} → "0A
            // FF " with a trailing space. Null gives "".
            StringBuilder sb = new StringBuilder(data.Length * 3);
            foreach (byte b in data)
                sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, ' '));
            return sb.ToString().ToUpper();
        }

        public static string NunToChar(int number)
        {
            // Only codes 65–90, 'A' to 'Z', convert. Anything else returns a fixed Chinese message
            // rather than throwing, so the result is not always one letter.
            if (65 <= number && number <= 90)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)number };
                return asciiEncoding.GetString(byteArray);
            }
            return "数字不在转换范围内";
        }

        /// <summary>
        /// 存储MCU  扇区必须用大写
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static string NunberToChar(int number)
        {
            // Maps 1–26 onto 'A'–'Z' by adding 64, e.g. 3 → 67 → "C". Other numbers return the
            // same fixed message as NunToChar.
            if (1 <= number && number <= 26)
            {
                int conver_number = number + 64;
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)(conver_number) };
                return asciiEncoding.GetString(byteArray);
            }
            return "数字不在转换范围内";
        }
        public static int strToAsc(string character)
        {
            // Follows the same rule as Asc: exactly one character, else an exception.
            if (character.Length == 1)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                int intAsciiCode = (int)asciiEncoding.GetBytes(character)[0];
                return (intAsciiCode);
            }
            else
            {
                throw new Exception("Character is not valid.");
            }
        }
        public static string ascToStr(int asciiCode)
        {
            // Follows the same range rule as Chr: 0–255 decode as one byte, and other values
            // throw.
            if (asciiCode >= 0 && asciiCode <= 255)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)asciiCode };
                string strCharacter = asciiEncoding.GetString(byteArray);
                return (strCharacter);
            }
            else
            {
                throw new Exception("ASCII Code is not valid.");
            }
        }
        private static string NumberToChar(int i)
        {
            // The two ranges do not overlap, so 65–90 go to NunToChar and 1–26 to NunberToChar.
            // Any other number gives "" instead of the message.
            string ch = "";
            if (i >= 65 && i <= 90)
                ch = NunToChar(i);
            else if (i >= 1 && i <= 26)
                ch = NunberToChar(i);
            return ch;
        }
    }

}
