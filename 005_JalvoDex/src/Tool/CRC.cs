namespace JalvoDex.Tool
{
    public class CRC : TX.Framework.WindowUI.Forms.MainForm
    {
        public CRC(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.Text = BaseLib.TranslationUtile.GetLanguage("CRC");
        }
    }
}
