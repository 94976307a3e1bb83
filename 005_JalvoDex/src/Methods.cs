/*
 * Static helpers for listing serial ports, converting between hex text and bytes or characters,
 * and comparing byte arrays and DataTables. The hex parsers (_16strToHex, StrToHex) return null
 * instead of throwing on bad input, and an empty string gives an empty array. IntToHex builds on
 * StrToHex; the other helpers stand alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace JalvoDex
{
       internal class Methods
    {
        /// <summary>
        /// 获取所有可用串口
        /// </summary>
        /// <returns></returns>
        public static string[] ActivePorts()
        {
            // Port numbers come from the text after the first three characters ("COM"). A name
            // with a non-integer suffix makes Convert.ToInt32 throw out of this method.
            System.Collections.ArrayList portnum = new System.Collections.ArrayList();
            foreach (string PortName in SerialPort.GetPortNames())
            {
                int PortNum = Convert.ToInt32(PortName.Substring(3));
                portnum.Add(Convert.ToInt32(PortName.Substring(3)));
            }
            // The sort is numeric, so COM10 comes after COM2 rather than before it, as text order
            // would put it.
            portnum.Sort();

            string[] opencomports = new string[portnum.Count];
            int z = 0;
            foreach (int i in portnum)
            {
                opencomports[z++] = "COM" + i.ToString();
            }

            // Removes repeated names. E.g. {"COM10","COM3","COM3"} sorts to 3,3,10 and becomes
            // {"COM3","COM10"}.
            List<string> tmpFileList = new List<string>();
            if (opencomports != null && opencomports.Length > 0)
            {
                foreach (string s in opencomports)
                {
                    if (!tmpFileList.Contains(s))
                        tmpFileList.Add(s);
                }
                opencomports = tmpFileList.ToArray();
            }

            return opencomports;

        }

        /// <summary>
        /// 16进制格式的字符串转换为16进制字节,每两位以空格相隔
        /// </summary>
        /// <param name="strValues"></param>
        /// <returns></returns>
        public static byte[] _16strToHex(string strValues)
        {
            byte[] buffer = null;
            try
            {
                strValues = strValues.Trim();
                if (strValues != "")
                {
                    // Splits on single spaces, so "0A FF 1" gives {0x0A,0xFF,0x01}. A token
                    // Convert cannot read as one base-16 byte, such as "1G" or "100", makes the
                    // catch return null, as does null input.
                    string[] substr = strValues.Split(' ');
                    buffer = new byte[substr.Length];
                    for (int i = 0; i < substr.Length; i++)
                    {
                        buffer[i] = Convert.ToByte(substr[i], 16);
                    }
                }
                else
                {
                    // strValues is empty here, so this yields a zero-length array, not null.
                    buffer = new byte[strValues.Length];
                }
            }
            catch (Exception exception)
            {
                buffer = null;
            }
            return buffer;
        }

        /// <summary> 
        /// 十六进制字符串转字符串 
        /// </summary> 
        /// <param name="strValues">要转换的十六进制字符串</param> 
        /// <returns></returns> 
        public static string _16strToAscii(string strValues)
        {
            Regex reg = new Regex("([0-9A-F]{2})", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Each two-hex-digit pair, scanned left to right, becomes the character with that
            // code; other characters stay. E.g. "4142" gives "AB", "41 42" gives "A B", and "414"
            // gives "A4".
            return reg.Replace(strValues, m => Convert.ToChar(Convert.ToUInt16(m.Result("$1"), 16)).ToString());
        }

        /// <summary>
        /// 将十六进制字符串转换为十六进制字节
        /// </summary>
        /// <param name="strValues">字符串为十六进制,每两位一个字节,无分隔符:例如"0090ff44"</param>
        /// <returns></returns>
        public static byte[] StrToHex(string strValues)
        {
            byte[] buffer = null;
            try
            {
                strValues = strValues.Trim();
                if (strValues != "")
                {
                    // An odd length gets a leading zero, so "abc" becomes "0abc" and gives
                    // {0x0A,0xBC}.
                    if (strValues.Length % 2 != 0) strValues = "0" + strValues;
                    buffer = new byte[strValues.Length / 2];
                    for (int i = 0, j = 0; i < strValues.Length; i += 2, j++)
                    {
                        buffer[j] = Convert.ToByte(strValues.Substring(i, 2), 16);
                    }
                }
                else
                {
                    buffer = new byte[strValues.Length];
                }
            }
            catch
            {
                buffer = null;
            }
            return buffer;
        }

        /// <summary>
        /// 将uint类型的数字转成16进制的16进制的byte[]
        /// </summary>
        /// <param name="intValues"></param>
        /// <returns></returns>
        public static byte[] IntToHex(uint intValues)
        {
            // The result is big-endian and of minimal length. E.g. 0x1234 gives "1234", then
            // {0x12,0x34}; 5 gives "5", padded to "05", then {0x05}; 0 gives {0x00}.
            return StrToHex(intValues.ToString("x"));
        }

        /// <summary>
        /// 将byte数组转换为16进制格式的字符串
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ByteTo16Str(byte[] bytes)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (byte num in bytes)
                stringBuilder.Append(num.ToString("X2")+" ");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// 字符串转16进制ascii格式字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string stringToHex(string str)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                int c = str[i];
                // Works per UTF-16 char in lowercase. "AB" gives "41 42 ", and a char above 0xFF
                // gives more than two digits, e.g. 0x4E2D gives "4e2d ".
                sb.Append(c.ToString("x2") + " ");
            }
            return sb.ToString();
        }
               

        /// <summary>
        /// 判断两个byte数组是否相等
        /// </summary>
        /// <param name="b1"></param>
        /// <param name="b2"></param>
        /// <returns></returns>
        public static bool PasswordEquals(byte[] b1, byte[] b2)
        {
            if (b1 == null || b2 == null)
                return false;
            else
            {
                // Returns true when b2 matches the start of b1. {1,2,3} with {1,2} is true, {1,2}
                // with {1,2,3} is false, and an empty b2 is always true.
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
            }
            return true;
        }
        /// <summary>
        /// 对比数据报表是否相等
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public static bool dataTableEqual(DataTable d1,DataTable d2)
        {
            if (d1==null||null== d2)
                return false;
            if (d1.Rows.Count != d2.Rows.Count)
                return false;
            // Only row counts are compared up front. Cells are read over d1's column count, so
            // extra columns in d2 are ignored, while fewer columns in d2 make indexing throw.
            for (int i = 0; i < d1.Rows.Count; i++)
            {
                for (int j = 0; j < d1.Columns.Count; j++)
                {
                    var tmp = d1.Rows[i][j];
                    var tmp2 = d2.Rows[i][j];
                    // Values are compared as text, so the int 1 equals the string "1", and DBNull
                    // equals an empty string.
                    if (!(d1.Rows[i][j].ToString().Equals(d2.Rows[i][j].ToString())))
                        return false;
                }
            }
            return true;
        }
    }
}
