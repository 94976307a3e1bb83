using System;
using System.Text.RegularExpressions;
using BaseLib;

namespace JalvoDex.Tool
{
    /// <summary>
    /// ASCII转换: ASCII text to hex bytes and back.
    /// </summary>
    public partial class BaseConversion : TX.Framework.WindowUI.Forms.MainForm
    {
        private MainForm mForm = null;

        public BaseConversion(MainForm mForm)
        {
            this.mForm = mForm;
            InitializeComponent();
            BaseAtt.winInScreenCenter(this);
        }

        private void BaseConversion_Load(object sender, EventArgs e)
        {
            LanguageSwitch();
        }

        public void LanguageSwitch()
        {
            this.Text = TranslationUtile.GetLanguage("ASCII转换");
            labelHex.Text = TranslationUtile.GetLanguage("十六进制");
            buttonToHex.Text = TranslationUtile.GetLanguage("ASCII转十六进制");
            buttonToAscii.Text = TranslationUtile.GetLanguage("十六进制转ASCII");
        }

        /// <summary>
        /// Each character becomes its code in two hex digits, separated by spaces: "AB" gives "41 42".
        /// </summary>
        private void buttonToHex_Click(object sender, EventArgs e)
        {
            richTextBoxHex.Text = Methods.stringToHex(richTextBoxAscii.Text).Trim().ToUpper();
        }

        /// <summary>
        /// White space between the digits is dropped; anything else that is not a hex digit, or an
        /// odd digit count, is refused.
        /// </summary>
        private void buttonToAscii_Click(object sender, EventArgs e)
        {
            string hex = Regex.Replace(richTextBoxHex.Text, @"\s", "");
            if (Regex.IsMatch(hex, @"[^\da-fA-F]") || hex.Length % 2 != 0)
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("存在非法的HEX值"), true);
                return;
            }
            richTextBoxAscii.Text = Methods._16strToAscii(hex);
        }
    }
}
