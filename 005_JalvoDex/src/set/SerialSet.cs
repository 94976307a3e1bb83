namespace JalvoDex.set
{
    public class SerialSet : TX.Framework.WindowUI.Forms.MainForm
    {
        public SerialSet(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.Text = BaseLib.TranslationUtile.GetLanguage("串口设置");
        }
    }
}
