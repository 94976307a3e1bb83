namespace JalvoDex.about
{
    public class AboutUs : TX.Framework.WindowUI.Forms.MainForm
    {
        public AboutUs()
        {
            this.Text = BaseLib.TranslationUtile.GetLanguage("关于");
        }
    }
}
