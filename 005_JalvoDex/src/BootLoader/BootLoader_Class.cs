using System.Threading;
using Disposition.DispositionFile;

namespace JalvoDex.BootLoader
{
    /// <summary>
    /// BootLoader通讯类: the state shared by the burn thread and the receive side.
    /// </summary>
    public class BootLoader_Class
    {
        public byte[] ReceAnswer = null;//最近一次回复
        public int isWaitThread = 0;//等待信号数
        public AutoResetEvent are = new AutoResetEvent(false);
        public ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        public UserConfig userConfig = null;
        private OperateMsg oMsg = null;//指令类

        public BootLoader_Class(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.ISPBootLoaderUserControl = ISPBootLoaderUserControl;
            this.userConfig = ISPBootLoaderUserControl.userConfig;
        }

        /// <summary>
        /// One OperateMsg per instance, shared by sending and receiving.
        /// </summary>
        public OperateMsg OMsg
        {
            get
            {
                if (null == oMsg)
                    oMsg = new OperateMsg(this);
                return oMsg;
            }
        }

        /// <summary>
        /// 解析回复
        /// </summary>
        public void serialPort1_DataReceived(byte[] ReceivedData)
        {
            OMsg.serialPort1_DataReceived(ReceivedData);
        }
    }
}
