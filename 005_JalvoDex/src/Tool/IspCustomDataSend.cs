namespace JalvoDex.Tool
{
    public class IspCustomDataSend : TX.Framework.WindowUI.Forms.MainForm
    {
        public IspCustomDataSend(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.Text = BaseLib.TranslationUtile.GetLanguage("自定义数据发送");
        }
    }
}
