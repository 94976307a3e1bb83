/*
 * Static helpers that get a SerialPort ready: they list COM devices, cut a device display name
 * down to its port name, open and close the port, and copy user settings onto it. The pieces fit
 * together like this: GetComList gives display names, getFinaCom extracts the port name, and
 * SetPortProperty applies the configuration and attaches a SerialPortOperation's receive handler.
 * SetPortProperty must run before openSerial because SerialPort refuses a PortName change while
 * the port is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.IO.Ports;
using Disposition;
using BaseLib;

namespace JalvoDex.Utiles {
    /// <summary>
    /// 串口工具
    /// </summary>
    public class SerialUtile {
        /// <summary>
        /// Returns the text inside the last pair of parentheses, so "USB Serial Device (COM3)"
        /// gives "COM3". Null or empty input gives "". A name with no parentheses, or whose last
        /// ')' comes before its last '(', comes back unchanged.
        /// </summary>
        public static string getFinaCom(string com) {
            string str = com;
            if(string.IsNullOrEmpty(str))return "";
            else {
                if(str.Contains("(")&&str.Contains(")")) {//取出括号内部信息
                    int fi = str.LastIndexOf("(");
                    int li = str.LastIndexOf(")");
                    if(li>fi) {
                        str = str.Substring(fi+1,li-fi-1);
                    }
                }
                return str;
            }
        }
        /// <summary>
        /// 查看是否存在其他串口
        /// </summary>
        /// <param name="serialPort1"></param>
        public static String[] checkCom(System.IO.Ports.SerialPort serialPort1) {
            // An open port is closed first, so the list is read with this port released.
            if(serialPort1.IsOpen) closeSerialPort(serialPort1);
            return GetComList();
        }
        /// <summary>
        /// 关闭串口
        /// </summary>
        public static void closeSerialPort(System.IO.Ports.SerialPort serialPort1) {
            if(serialPort1!=null&&serialPort1.IsOpen) {
                serialPort1.Close();
            }
        }
        /// <summary>
        /// 获取串口
        /// </summary>
        /// <returns></returns>
        public static String[] GetComList() {
            // Same WMI query as SerialPortOperation.GetComList. Any exception leaves the list
            // empty or partial. Entries keep their full display names, so they need getFinaCom
            // before one can serve as a PortName.
            List<string> res = new List<string>();
            try {
                using(System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("select * from Win32_PnPEntity")) {
                    System.Management.ManagementObjectCollection queryCollection = searcher.Get();
                    foreach(System.Management.ManagementBaseObject m in queryCollection) {
                        if( m.Properties[ "Name" ].Value!=null && m.Properties[ "Name" ].Value.ToString().Contains("(COM") )
                            res.Add(m.Properties[ "Name" ].Value.ToString());
                    }
                }
            }
            catch(Exception) { }
            res.Sort();
            return res.ToArray();
        }
        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="serialPort1"></param>
        /// <param name="form"></param>
        /// <returns></returns>
        public static bool openSerial(System.IO.Ports.SerialPort serialPort1,MainForm form) {
            // Returns true both when this call opens the port and when it was already open. If
            // opening fails, for example because the port is missing or in use, it shows a warning
            // box and returns false instead of throwing.
            if(!serialPort1.IsOpen) {
                try {
                    serialPort1.Open();
                    return true;
                } catch(Exception) {
                    form.messageBoxShowStr(LOG_LEVEL.WARNING,"串口无效或已被占用！",true);
                    return false;
                }
            } else return true;
        }
        /// <summary>
        /// 串口参数设置
        /// </summary>
        /// <param name="serialPort1"></param>
        /// <param name="userConfig"></param>
        /// <param name="SPO"></param>
        public static void SetPortProperty(System.IO.Ports.SerialPort serialPort1,Disposition.DispositionFile.UserConfig userConfig,SerialPortOperation SPO) {
            // PortName cannot change on an open port, so the port must be closed here. BaudRate is
            // parsed with Convert.ToInt32, which throws on non-numeric text.
            serialPort1.PortName = userConfig.COMPort;//串口号
            serialPort1.BaudRate = Convert.ToInt32(userConfig.BaudRate);//波特率
                                                                        //定义串口停止位数
            switch(userConfig.StopBit.Trim()) {
                // Stop bit text other than "1.5" or "2", after trimming, falls back to one stop
                // bit.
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
            // The parity text is compared with the translated names for none, odd and even, so it
            // must match the current UI language. Any other text gives no parity.
            serialPort1.DataBits = Convert.ToInt16(userConfig.DataBit);//数据位
                                                                       //定义串口检验
            if(userConfig.ParityBit.Trim().Equals(TranslationUtile.GetLanguage("无"))) {
                //无检验位
                serialPort1.Parity = Parity.None;
            } else if(userConfig.ParityBit.Trim().Equals(TranslationUtile.GetLanguage("奇校验"))) {
                //奇校验
                serialPort1.Parity = Parity.Odd;
            } else if(userConfig.ParityBit.Trim().Equals(TranslationUtile.GetLanguage("偶校验"))) {
                //偶校验
                serialPort1.Parity = Parity.Even;
            } else serialPort1.Parity = Parity.None;

            // The read timeout is 3000 ms. The handler is removed and then added, so repeated
            // calls leave exactly one subscription for this SPO. A handler belonging to a
            // different SerialPortOperation instance is not removed.
            serialPort1.ReadTimeout = 3000;//串口读数超时时间
                                           //触发数据接收事件的侦听器
            serialPort1.DataReceived-=new SerialDataReceivedEventHandler(SPO.serialPort1_DataReceived);
            serialPort1.DataReceived+=new SerialDataReceivedEventHandler(SPO.serialPort1_DataReceived);
        }
    }
}
