namespace JalvoDex.Tool
{
    public class PackeTranslation : TX.Framework.WindowUI.Forms.MainForm
    {
        public PackeTranslation(MainForm mForm)
        {
            this.Text = BaseLib.TranslationUtile.GetLanguage("包序列号、地址转换");
        }
    }
}
