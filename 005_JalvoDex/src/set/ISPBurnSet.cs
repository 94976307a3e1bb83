namespace JalvoDex.set
{
    public class ISPBurnSet : TX.Framework.WindowUI.Forms.MainForm
    {
        public ISPBurnSet(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.Text = BaseLib.TranslationUtile.GetLanguage("烧录设置");
        }
    }
}
