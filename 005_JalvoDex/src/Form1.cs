using System;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace JalvoDex
{
    public partial class Form1 : Form
    {
        #region 传参变量

        private enum PortState
        {
            打开,
            关闭

        };

        #endregion

        /// <summary>
        /// Returns the parsed value for an optionally signed decimal integer, otherwise -1, so -1
        /// also stands for a literal "-1" entry; int.Parse still throws if the digits overflow
        /// Int32.
        /// </summary>
        private int IsNumeric(string str)
        {
            return (str != null) && Regex.IsMatch(str, @"^-?\d+$") ? int.Parse(str) : -1;
        }

        private bool checkConfigAndFile()
        {
            if (string.IsNullOrEmpty(richTextBoxCode.Text))
            {
                MessageBox.Show(@"文件读取失败或文件为空!!!", @"警告");
                return false;
            }
            
            if (IsNumeric(textBoxAddBegin.Text) == -1)
            {
                MessageBox.Show(@"起始地址配置错误!!!", @"警告");
                return false;
            }

            var strCode = richTextBoxCode.Text;
            var strCode1 = strCode.Replace("\n", " ").Trim();
            var arrCode = Methods._16strToHex(strCode1);//arrCode存储了richTextBoxCode的16进制数据,数组格式为byte[]

            try
            {
                int addr_end;
                if (textBoxAddEnd.Text == "")//如果结束地址为空(默认不设配置结束地址)
                {
                    // With no end address, the end defaults to the byte count, e.g. 1000 bytes
                    // from start 0x100 gives 1000 - 256 = 744 bytes to send.
                    addr_end = arrCode.Length;
                }
                else
                {
                    // Both addresses are read as hexadecimal Int16, so values above 7FFF throw and
                    // fall into the empty catch, which lets the check pass.
                    if (Convert.ToInt16(textBoxAddEnd.Text, 16) > Convert.ToInt16(textBoxAddBegin.Text, 16))
                    {
                        addr_end = Convert.ToInt16(textBoxAddEnd.Text, 16);
                    }
                    else
                    {
                        MessageBox.Show(@"结束地址不可小于等于起始地址！", @"警告");
                        return false;
                    }
                }

                var dat_per_pack = Convert.ToInt32(textBoxDataLength.Text);
                // With 744 bytes and 128 per packet: 5 full packets and 104 bytes left for the
                // last one. A zero packet size throws and is swallowed by the catch.
                var packNum = (addr_end - Convert.ToInt16(textBoxAddBegin.Text, 16)) / dat_per_pack;
                var lastPackDataNum = (addr_end - Convert.ToInt16(textBoxAddBegin.Text, 16)) % dat_per_pack;
                // A start address past the end makes both values negative, and this is the only
                // place that catches it.
                if (packNum < 0 || lastPackDataNum < 0)
                {
                    MessageBox.Show(@"数据异常，请检查导入文件是否有误或起始地址配置有误", @"警告");
                    return false;
                }
                
            }
            catch (Exception)
                {
                }

            return true;

        }

        /// <summary>
        /// 重设关闭按键及串口状态信息
        /// </summary>
        private void reset_button_openSerial()
        {
            try
            {
                serialPort1.Close(); //关闭串口
                isSetProperty = false;
                COM_NAME = "";
                button_OpenSerial.Text = @"打开串口";
                DisplayPortState(PortState.关闭);
            }
            catch (Exception)
            {
                MessageBox.Show(@"关闭串口时发生错误", @"错误提示");
            }
        }

        /// <summary>
        /// 串口状态改变后，获取系统串口配置及判断当前紧急关闭处理
        /// </summary>
        private void GetSerialLstTbl()
        {
            var portslit = SerialPort.GetPortNames();
            //串口被更改后 假设原来的串口断开
            var serialPort1i = serialPort1.PortName;
            // Only a port this form opened and recorded in COM_NAME is checked; when that name has
            // dropped out of the system list, the port is closed and the controls are reset.
            if (isSetProperty && !string.IsNullOrEmpty(COM_NAME))
                if (!portslit.Contains(COM_NAME))
                {
                    reset_button_openSerial();
                }
        }

        /// <summary>
        /// 串口状态下相关操作的事件
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // Every device change re-checks the port list; arrival and removal codes need no
                // extra handling here.
                case 0x0219: //DBT_DEVICECHANGE 
                    GetSerialLstTbl();
                    break;

                case 0x8000: //DBT_DEVICEARRIVAL
                    break;

                case 0x8004: //DBT_DEVICEREMOVECOMPLETE
                    break;
            }

            // Passing every message on keeps the form's normal message handling in place.
            base.WndProc(ref m); //将消息交给基类进行默认操作
        }
    }
}
