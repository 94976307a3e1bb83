namespace JalvoDex.set
{
    public class FrameDataSet : TX.Framework.WindowUI.Forms.MainForm
    {
        public FrameDataSet(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.Text = BaseLib.TranslationUtile.GetLanguage("帧数据结构设置");
        }
    }
}
