namespace JalvoDex.Tool
{
    public class HexFileMerge : TX.Framework.WindowUI.Forms.MainForm
    {
        public HexFileMerge(MainForm mForm)
        {
            this.Text = BaseLib.TranslationUtile.GetLanguage("Hex文件合并工具");
        }
    }
}
