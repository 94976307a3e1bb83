/*
 * Edits the bootloader burn settings held in the panel's userConfig. Load fills the template list
 * for the company, copies userConfig into the controls, then selects the upgrade-length entry from
 * BaseAtt.appDLen. Choosing a template makes the panel apply it and reloads every field. The other
 * fields reach userConfig only when OK passes its checks, while the upgrade length is written to
 * BaseAtt.appDLen as soon as the selection changes.
 */
using System;
using System.Windows.Forms;
using BaseLib;
using Disposition.DispositionFile;
using JalvoDex.Const;

namespace JalvoDex.set
{
    /// <summary>
    /// 烧录设置 (BootLoader): the template name, the hex begin/end addresses (an empty end address
    /// is stored as 0, not set), the reply wait time and retries, the receive delay, loop send,
    /// padding with its fill bytes, and the upgrade file length (BaseAtt.appDLen, set on change).
    /// Choosing a template has the panel apply it; the fields then show its values.
    /// </summary>
    public partial class BootloaderBurnSet : TX.Framework.WindowUI.Forms.MainForm
    {
        /// <summary>
        /// The panel owns userConfig, mForm and loadTemplate; this form reads and writes its
        /// settings straight through that object.
        /// </summary>
        private ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;

        public BootloaderBurnSet(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.ISPBootLoaderUserControl = ISPBootLoaderUserControl;
            InitializeComponent();
            BaseAtt.winInScreenCenter(this);
        }

        private void BootloaderBurnSet_Load(object sender, EventArgs e)
        {
            // LanguageSwitch must run first because it adds the two upgrade-length items; setting
            // SelectedIndex on the still-empty combo would throw.
            LanguageSwitch();
            comboBoxForType.Items.AddRange(Tool_Field.Company == COMPANY_NAME.RDS ? BootLoaderTemplate.RDSList : BootLoaderTemplate.SOCList);
            showConfig();
            // HIGH64 selects index 0 ("大于64K") and any other value selects index 1. The change
            // event that follows writes the same value back to appDLen.
            upgradeFileLenComboBox.SelectedIndex = UPGRADE_DATA_LEN.HIGH64 == BaseAtt.appDLen ? 0 : 1;
        }

        /// <summary>
        /// 显示配置: the template and the fields as userConfig holds them.
        /// </summary>
        private void showConfig()
        {
            UserConfig userConfig = ISPBootLoaderUserControl.userConfig;
            // The item is matched against the translated template name.
            comboBoxForType.SelectedItem = TranslationUtile.GetLanguage(userConfig.TemplateName);
            textBoxAddBegin.Text = userConfig.BeginAddress.ToString("X");
            // An end address of 0 shows as an empty box, the reverse of OK, which stores an empty
            // box as 0.
            textBoxAddEnd.Text = 0 == userConfig.EndAddress ? "" : userConfig.EndAddress.ToString("X");
            // NumericUpDown throws when a value is outside its range; these two maximums are
            // uint.MaxValue, so any stored uint fits.
            numericSignalAwaitTime.Value = userConfig.SignalAwaitTime;
            numericSignalAwaitTimes.Value = userConfig.SignalAwaitTimes;
            // The delay control stops at 65535, so larger stored values are clamped. For example,
            // 70000 shows as 65535, and OK would then save 65535.
            numericDelayAwaitTime.Value = Math.Min(userConfig.DelayAwaitTime, numericDelayAwaitTime.Maximum);
            checkBoxCoiledSend.Checked = userConfig.CoiledSend;
            checkBoxPadding.Checked = userConfig.Padding;
            // A null FillData shows as an empty box; otherwise the bytes are shown as a hex
            // string.
            textBoxFillData.Text = null == userConfig.FillData ? "" : Methods.ByteTo16Str(userConfig.FillData).Trim();
        }

        /// <summary>
        /// 选择模板: the panel applies it (a template that needs a login asks for it first).
        /// </summary>
        private void comboBoxForType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires only on a user choice, not when showConfig sets
            // SelectedItem, so this cannot loop.
            ISPBootLoaderUserControl.loadTemplate(comboBoxForType.Text);
            // The refresh replaces any unsaved edits in the other fields with the template's
            // values.
            showConfig();
        }

        /// <summary>
        /// 语言切换
        /// </summary>
        public void LanguageSwitch()
        {
            this.Text = TranslationUtile.GetLanguage("烧录设置");
            labelForType.Text = TranslationUtile.GetLanguage("模板");
            labelAddBegin.Text = TranslationUtile.GetLanguage("起始地址");
            labelAddEnd.Text = TranslationUtile.GetLanguage("结束地址");
            labelSignalAwaitTime.Text = TranslationUtile.GetLanguage("信号等待时间(ms)");
            labelSignalAwaitTimes.Text = TranslationUtile.GetLanguage("信号重试次数");
            labelDelayAwaitTime.Text = TranslationUtile.GetLanguage("延时等待(ms)");
            checkBoxCoiledSend.Text = TranslationUtile.GetLanguage("循环发送");
            checkBoxPadding.Text = TranslationUtile.GetLanguage("填补");
            labelFillData.Text = TranslationUtile.GetLanguage("填充数据");
            labelUpgradeFileLen.Text = TranslationUtile.GetLanguage("升级文件长度");
            buttonOK.Text = TranslationUtile.GetLanguage("确定");
            // Clearing first stops repeated calls from doubling the entries, but it also drops the
            // current selection.
            upgradeFileLenComboBox.Items.Clear();
            upgradeFileLenComboBox.Items.AddRange(new object[] { TranslationUtile.GetLanguage("大于64K"), TranslationUtile.GetLanguage("小于64K") });
        }

        /// <summary>
        /// 将字符串按十六进制转换为十进制整数，无法转换时返回-1
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private int IsNumeric(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return -1;
            }
            try
            {
                // The text is converted to a decimal string; any conversion exception counts as
                // invalid. For example, "1F" becomes "31" and then 31.
                str = BaseLib.TypeConversion.HexadecimalTodecimal(str);
            }
            catch(Exception)
            {
                return -1;
            }
            // Because -1 is the failure signal, a value that parses to -1 is also rejected.
            if (System.Text.RegularExpressions.Regex.IsMatch(str, @"^-?\d+$"))
            {
                return int.Parse(str);
            }
            else
            {
                return -1;
            }
        }

        private void upgradeFileLenComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string str = this.upgradeFileLenComboBox.Text;
            // The match is on translated text, so it must equal what LanguageSwitch added; other
            // text leaves appDLen unchanged.
            if (str.Equals(TranslationUtile.GetLanguage("大于64K")))
                BaseAtt.appDLen = UPGRADE_DATA_LEN.HIGH64;
            else if (str.Equals(TranslationUtile.GetLanguage("小于64K")))
                BaseAtt.appDLen = UPGRADE_DATA_LEN.LOW64;
        }

        /// <summary>
        /// 确定: checks the addresses and the fill bytes (padding repeats them, so it needs at
        /// least one), then stores everything in userConfig.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            MainForm mForm = ISPBootLoaderUserControl.mForm;
            int begin = IsNumeric(textBoxAddBegin.Text.Trim());
            if (-1 == begin)
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("起始地址配置错误!!!"));
                return;
            }
            // 0 stands for "no end address" when the box is empty.
            int end = 0;
            if (textBoxAddEnd.Text.Trim() != "")
            {
                end = IsNumeric(textBoxAddEnd.Text.Trim());
                if (-1 == end)
                {
                    mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("结束地址配置错误!!!"));
                    return;
                }
                // The two addresses are compared as unsigned, as they are stored. An end equal to
                // the begin is refused: begin 1000 with end 1000 fails, and so does end FFF.
                if ((uint)end <= (uint)begin)
                {
                    mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("结束地址不可小于等于起始地址！"));
                    return;
                }
            }
            byte[] fillData = Methods._16strToHex(textBoxFillData.Text);
            // A null result means the hex text is malformed. An empty result is allowed only when
            // padding is off.
            if (null == fillData || (checkBoxPadding.Checked && 0 == fillData.Length))
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("填充数据格式错误!"));
                return;
            }
            UserConfig userConfig = ISPBootLoaderUserControl.userConfig;
            userConfig.BeginAddress = (uint)begin;
            userConfig.EndAddress = (uint)end;
            // The controls keep their default minimum of 0, so these casts to uint see no
            // negatives.
            userConfig.SignalAwaitTime = (uint)numericSignalAwaitTime.Value;
            userConfig.SignalAwaitTimes = (uint)numericSignalAwaitTimes.Value;
            userConfig.DelayAwaitTime = (uint)numericDelayAwaitTime.Value;
            userConfig.CoiledSend = checkBoxCoiledSend.Checked;
            userConfig.Padding = checkBoxPadding.Checked;
            // No fill bytes are stored as null, which showConfig turns back into an empty box.
            userConfig.FillData = 0 == fillData.Length ? null : fillData;
            // The form closes only after everything is stored; each earlier return keeps it open
            // with nothing saved.
            Close();
        }
    }
}
