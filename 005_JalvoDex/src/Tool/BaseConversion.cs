namespace JalvoDex.Tool
{
    public class BaseConversion : TX.Framework.WindowUI.Forms.MainForm
    {
        public BaseConversion(MainForm mForm)
        {
            this.Text = BaseLib.TranslationUtile.GetLanguage("ASCII转换");
        }
    }
}
