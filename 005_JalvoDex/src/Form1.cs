/*
 * When Windows reports a device change, the form checks whether the serial port it opened still
 * appears among the system's port names. If the port is gone, it closes it, clears the stored name
 * and the opened flag, and resets the button label and the shown state. The two fields
 * isSetProperty and COM_NAME, set elsewhere when the port opens, decide whether this check runs at
 * all.
 */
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

        private int IsNumeric(string str)
        {
            // Returns the parsed value for an optional minus sign followed by digits, else -1:
            // "12" gives 12, "1a" gives -1.
            return (str != null) && Regex.IsMatch(str, @"^-?\d+$") ? int.Parse(str) : -1;
        }

        /// <summary>
        /// 重设关闭按键及串口状态信息
        /// </summary>
        private void reset_button_openSerial()
        {
            try
            {
                serialPort1.Close(); //关闭串口
                // Clearing the flag and name keeps later device-change messages from resetting
                // again.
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
            // A port that is open but no longer listed counts as unplugged.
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
                case 0x0219: //DBT_DEVICECHANGE 
                    // Every device-change message runs the port check.
                    GetSerialLstTbl();
                    break;

                case 0x8000: //DBT_DEVICEARRIVAL
                    break;

                case 0x8004: //DBT_DEVICEREMOVECOMPLETE
                    break;
            }

            // Passing the message on keeps the form's default handling.
            base.WndProc(ref m); //将消息交给基类进行默认操作
        }
    }
}
