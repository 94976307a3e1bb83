namespace JalvoDex.set
{
    public class BootloaderBurnSet : TX.Framework.WindowUI.Forms.MainForm
    {
        public BootloaderBurnSet(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.Text = BaseLib.TranslationUtile.GetLanguage("烧录设置");
        }
    }
}
