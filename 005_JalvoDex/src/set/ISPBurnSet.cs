/*
 * Edits three burn settings: the RST wait time in the control's userConfig, and the erase mode and
 * byte order in the static BurnConfig. In both combo boxes index 0 stands for true, which load and
 * OK rely on, so LanguageSwitch must add the items in that order. OK checks the time, writes all
 * three values, saves BurnConfig to its file and closes; if the time is rejected, nothing changes.
 */
using System;
using System.Windows.Forms;
using BaseLib;

namespace JalvoDex.set
{
    /// <summary>
    /// 烧录设置 (ISP): the RST wait time (userConfig.RSTTimeWait, seconds), the erase mode and the
    /// byte order (BurnConfig, saved to its own file at once).
    /// </summary>
    public partial class ISPBurnSet : TX.Framework.WindowUI.Forms.MainForm
    {
        private ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;

        public ISPBurnSet(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.ISPBootLoaderUserControl = ISPBootLoaderUserControl;
            InitializeComponent();
            BaseAtt.winInScreenCenter(this);
        }

        private void ISPBurnSet_Load(object sender, EventArgs e)
        {
            // Fills the combo boxes; setting SelectedIndex on an empty box would throw.
            LanguageSwitch();
            textBoxForTimeWait.Text = ISPBootLoaderUserControl.userConfig.RSTTimeWait.ToString();
            // Index 0 is whole-chip erase and big-endian, matching the order of the items added in
            // LanguageSwitch.
            comboBoxErase.SelectedIndex = BurnConfig.Erase ? 0 : 1;
            comboBoxAlignment.SelectedIndex = BurnConfig.Alignment ? 0 : 1;
        }

        /// <summary>
        /// 语言切换
        /// </summary>
        public void LanguageSwitch()
        {
            this.Text = TranslationUtile.GetLanguage("烧录设置");
            labelForRST.Text = TranslationUtile.GetLanguage("RST等待时间(秒)");
            labelErase.Text = TranslationUtile.GetLanguage("擦除方式");
            labelAlignment.Text = TranslationUtile.GetLanguage("字节序");
            buttonOK.Text = TranslationUtile.GetLanguage("确定");
            // Clearing resets the selection to -1, so a call after load must be followed by
            // setting SelectedIndex again.
            comboBoxErase.Items.Clear();
            comboBoxErase.Items.AddRange(new object[] { TranslationUtile.GetLanguage("全片擦除"), TranslationUtile.GetLanguage("按地址擦除") });
            comboBoxAlignment.Items.Clear();
            comboBoxAlignment.Items.AddRange(new object[] { TranslationUtile.GetLanguage("大端"), TranslationUtile.GetLanguage("小端") });
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            MainForm mForm = ISPBootLoaderUserControl.mForm;
            int time = 0;
            if (String.IsNullOrEmpty(textBoxForTimeWait.Text))
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("未设置RST时间"));
                return;
            }
            else
            {
                // Text that does not parse leaves time at 0, so it fails the range check below;
                // only 1 to 1000 is accepted.
                int.TryParse(textBoxForTimeWait.Text, out time);
                if (time <= 0 || time > 1000)
                {
                    mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("RST时间设置不正确，建议设置在0-1000之间"));
                    return;
                }
            }
            // Here time is between 1 and 1000, so the uint cast keeps its value.
            ISPBootLoaderUserControl.userConfig.RSTTimeWait = (uint)time;
            BurnConfig.Erase = 0 == comboBoxErase.SelectedIndex;
            BurnConfig.Alignment = 0 == comboBoxAlignment.SelectedIndex;
            // Only BurnConfig is written to a file here; the RST time stays in userConfig in
            // memory.
            BurnConfig.Save();
            Close();
        }
    }
}
