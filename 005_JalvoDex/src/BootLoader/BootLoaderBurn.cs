using System.Threading;

namespace JalvoDex.BootLoader
{
    /// <summary>
    /// BootLoader烧录类: owns the burn thread that runs the signal sequence.
    /// </summary>
    public class BootLoaderBurn
    {
        public ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        public BootLoader_Class BLC = null;
        public Thread UpdataThread = null;

        public BootLoaderBurn(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.ISPBootLoaderUserControl = ISPBootLoaderUserControl;
            this.BLC = new BootLoader_Class(ISPBootLoaderUserControl);
        }

        /// <summary>
        /// 启动或关闭烧写
        /// </summary>
        public void updateApp(bool b)
        {
        }
    }
}
