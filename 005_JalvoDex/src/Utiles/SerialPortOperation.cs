/*
 * Moves bytes between one SerialPort and the burn logic of an ISP_BootLoaderUserControl. Incoming
 * data reaches serialPort1_DataReceived, which counts it, optionally waits, reads whatever is
 * buffered and passes it to the ISP handler or to the bootloader handler, depending on IspOrBoot.
 * Outgoing data goes through serialPortSend, which counts it, logs a hex dump and then writes it.
 * The two int flags are written with Interlocked.Exchange, so other threads can switch them while
 * the receive handler runs. The handler only runs after SerialUtile.SetPortProperty has subscribed
 * it to the port's DataReceived event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using TX.Framework.WindowUI.Forms;
using BaseLib;

namespace JalvoDex.Utiles {
    public class SerialPortOperation {
        /// <summary>
        /// 发送标志
        /// </summary>
        private int sendMsg =1;
        public int SendMsg {
            get { return sendMsg; }
            set {
                System.Threading.Interlocked.Exchange(ref sendMsg,value);
            }
        }
        private int ispOrBoot = 1;
        /// <summary>
        /// A value above 0 sends received bytes down the ISP path, and 0 or less sends them down
        /// the bootloader path. The field starts at 1, so ISP is the default.
        /// </summary>
        public int IspOrBoot {
            get { return ispOrBoot; }
            set {
                System.Threading.Interlocked.Exchange(ref ispOrBoot,value);
            }
        }

        /// <summary>
        /// 被操控的串口
        /// </summary>
        private System.IO.Ports.SerialPort serialPort1 = null;

        private ISP_BootLoaderUserControl control = null;

        public SerialPortOperation(System.IO.Ports.SerialPort serialPort1,ISP_BootLoaderUserControl control) {
            this.control = control;
            this.serialPort1 = serialPort1;
        }

        /// <summary>
        /// SerialPort raises DataReceived on a secondary thread, not the UI thread. Every exception
        /// in the body is logged and swallowed, so nothing is rethrown into the port's event
        /// machinery.
        /// </summary>
        public void serialPort1_DataReceived(object sender,System.IO.Ports.SerialDataReceivedEventArgs e) {
            try {
                if(!serialPort1.IsOpen)return;
                byte[] serialData = null;
                if(serialPort1.BytesToRead!=0) {
                    control.addReceiveMsgLen(serialPort1.BytesToRead);//记录统计收到的数据长度
                    //延时接收控件
                    if( Convert.ToUInt16(control.userConfig.DelayAwaitTime)>0) {
                        System.Threading.Thread.Sleep((int)Convert.ToUInt16(control.userConfig.DelayAwaitTime));
                    }
                    //处理 Isp 接收到的数据
                    if(ispOrBoot>0) {
                        // BytesToRead is read again here, after the optional sleep, so the array
                        // also takes in bytes that arrived during the wait. The count recorded by
                        // addReceiveMsgLen above was taken before the wait.
                        serialData = new byte[serialPort1.BytesToRead];
                        serialPort1.Read(serialData,0,serialData.Length);
                        // The open custom-send window shows what comes back.
                        Tool.IspCustomDataSend customSend = control.mForm.ispCustomDataSend;
                        if(null!=customSend && !customSend.IsDisposed) customSend.receiveMsg(serialData);
                        control.ispBurn.ispClass.serialPort1_DataReceived(serialData);
                    } else {
                        serialData = new byte[serialPort1.BytesToRead];
                        serialPort1.Read(serialData,0,serialData.Length);
                        control.bootLoaderBurn.BLC.serialPort1_DataReceived(serialData);
                    }
                }
            } catch(Exception exp) {
                BaseLib.Log.LOGE("[serialPort1_DataReceived]");
                BaseLib.Log.LOGE(exp);
            }
        }

        /// <summary>
        /// 串口发送数据
        /// </summary>
        /// <param name="buffer">发送数据 Byte[]</param>
        /// <param name="offset">发送数据起点</param>
        /// <param name="count">发送长度</param>
        public void serialPortSend(byte[] buffer,int offset,int count,int bagNum=-1) {
            // The byte count is recorded and the dump is logged before Write, so both show the
            // attempt even if Write throws. For buffer {0x7F,0x01}, offset 0 and count 2, the dump
            // is "7F 01 ". A bagNum other than -1 adds a package number to the log entry.
            control.addSendMsgLen(count);//统计发送数据
            StringBuilder msg = new StringBuilder();
            for(int j = offset;j<offset+count;j++) {
                msg.Append( buffer[j].ToString("X2")+" ");
            }
            if( -1!=bagNum )Log.OutPutLog.LOGD(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")+ "[Send:"+msg.ToString()+ "]\n[Package serial number:"+bagNum+ "]");
            else Log.OutPutLog.LOGD(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")+"[Send:"+msg.ToString()+"]");
            serialPort1.Write(buffer,offset,count);//串口发数据
        }

        /// <summary>
        /// 恢复串口属性到原始设置
        /// </summary>
        public void serialPortRecover() {
            // Mono implements no threshold (its getter and setter throw): there it is always 1.
            try { serialPort1.ReceivedBytesThreshold=1; } catch(NotImplementedException) { }
        }
        /// <summary>
        /// 读取设备端口
        /// </summary>
        /// <returns></returns>
        public static string[] GetComList() {
            // Lists Plug and Play devices through WMI and keeps those whose display name contains
            // "(COM", such as "USB Serial Device (COM3)". A WMI failure is swallowed and leaves
            // the list empty or partial. Sorting uses the whole display name, not the port number.
            List<string> res = new List<string>();
            try {
                using(System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("select * from Win32_PnPEntity")) {
                    System.Management.ManagementObjectCollection queryCollection = searcher.Get();
                    foreach(System.Management.ManagementBaseObject m in queryCollection) {
                        if( m.Properties[ "Name" ].Value!=null && m.Properties[ "Name" ].Value.ToString().Contains("(COM") )
                            res.Add(m.Properties[ "Name" ].Value.ToString());
                    }
                }
            } catch { }
            res.Sort();
            return res.ToArray();
        }
    }
}
