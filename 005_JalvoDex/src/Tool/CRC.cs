/*
 * A dialog computes a checksum over the program image held by the ISP bootloader panel passed to
 * its constructor. On load it translates its captions and restores the two range choices from the
 * panel's userConfig. Changing either choice blanks the result and writes both choices back to
 * userConfig. Pressing the button reloads the panel's file, looks up the selected chip in the MCU
 * database, turns the two choices into a byte count based on the chip's ROM size, and shows
 * CrcUtile.getCRC over that count of pfd.CodeHex as eight hex digits.
 */
using System;
using System.Data;
using System.Windows.Forms;
using BaseLib;
using JalvoDex.Utiles;

namespace JalvoDex.Tool
{
    /// <summary>
    /// CRC: CRC-32 of the loaded image over the range chosen from the IC's ROM size; the two
    /// choices are kept in userConfig.CRCLoadFile and CRCLoadSize.
    /// </summary>
    public partial class CRC : TX.Framework.WindowUI.Forms.MainForm
    {
        /// <summary>
        /// Shared panel whose userConfig, loaded file data (pfd) and owning form (mForm) this
        /// dialog reads and writes; set once in the constructor.
        /// </summary>
        ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        /// <summary>
        /// Last computed checksum; written only by the button handler and shown right away.
        /// </summary>
        private uint ProgramCRC = 0;

        public CRC(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.ISPBootLoaderUserControl = ISPBootLoaderUserControl;
            InitializeComponent();
            BaseAtt.winInScreenCenter(this);
        }

        private void CRC_Load(object sender, EventArgs e)
        {
            LanguageSwitch();
            // Runs after the captions are set; setting the selections here fires the shared change
            // handler, which blanks the result and writes both choices back.
            UserConfig_Disposition();
        }

        public void LanguageSwitch()
        {
            this.Text = TranslationUtile.GetLanguage("CRC");
            labelLoadFile.Text = TranslationUtile.GetLanguage("IAP区域");
            labelLoadSize.Text = TranslationUtile.GetLanguage("文件读取长度");
            labelResult.Text = TranslationUtile.GetLanguage("CRC结果");
            buttonForCRCLoadFile.Text = TranslationUtile.GetLanguage("计算");
        }

        /// <summary>
        /// The kept choices are item texts; an empty or unknown one selects the whole ROM.
        /// </summary>
        private void UserConfig_Disposition()
        {
            // Read before any selection is made, because selecting the area item fires the change
            // handler, which stores the still-empty size box text into userConfig.CRCLoadSize.
            string loadSize = ISPBootLoaderUserControl.userConfig.CRCLoadSize;
            comboBoxForCRCLoadFile.SelectedItem = ISPBootLoaderUserControl.userConfig.CRCLoadFile;
            if (comboBoxForCRCLoadFile.SelectedIndex < 0) comboBoxForCRCLoadFile.SelectedIndex = 0;
            comboBoxForCRCLoadSize.SelectedItem = loadSize;
            if (comboBoxForCRCLoadSize.SelectedIndex < 0) comboBoxForCRCLoadSize.SelectedIndex = 0;
        }

        /// <summary>
        /// The image is the panel's file, read again as the burn does, and the ROM size is the
        /// chosen IC's.
        /// </summary>
        private IC_Information currentIC()
        {
            // A false return from loadFile ends the calculation with null, which the button
            // handler treats as "do nothing".
            if (!ISPBootLoaderUserControl.loadFile(ISPBootLoaderUserControl.userConfig.FilePath))
                return null;
            DataSet ds = null;
            try
            {
                // A database failure is only logged; ds stays null and falls into the
                // chip-selection warning below.
                ds = SqlUtile.getDataSet(BaseAtt.IspPath, "ISP_MCU_Lib.db", BaseAtt.IspDbTableName);
            }
            catch (Exception ex)
            {
                Log.LOGE(ex);
            }
            // getCurrentIC is read only after SelectNewIC has succeeded with the stored chip type.
            if (null == ds || !ISP_BootLoaderUserControl.ispIcMessage.SelectNewIC(ISPBootLoaderUserControl.userConfig.ICType, ds))
            {
                ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("请选择芯片型号"), true);
                return null;
            }
            return ISP_BootLoaderUserControl.ispIcMessage.getCurrentIC();
        }

        private void buttonForCRCLoadFile_Click(object sender, EventArgs e)
        {
            IC_Information CurrentIC = currentIC();
            if (null == CurrentIC)
                return;
            // Starting value only; area items 0–4 each replace it.
            int CurrentICRangeCode = 4096;

            // Area items map to ROM size minus 0, 512, 1024, 2048 and 0 bytes; with a 16384-byte
            // ROM, "ROM-1024" gives 15360.
            switch (comboBoxForCRCLoadFile.SelectedIndex)
            {
                case 0:
                    CurrentICRangeCode = (int)CurrentIC.ICRomSize;
                    break;
                case 1:
                    CurrentICRangeCode = (int)CurrentIC.ICRomSize - 512;
                    break;
                case 2:
                    CurrentICRangeCode = (int)CurrentIC.ICRomSize - 1024;
                    break;
                case 3:
                    CurrentICRangeCode = (int)CurrentIC.ICRomSize - 2048;
                    break;
                case 4:
                    CurrentICRangeCode = (int)CurrentIC.ICRomSize - 0;
                    break;
                default:
                    ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.ERROR, TranslationUtile.GetLanguage("无效的IAP Range"), true);
                    break;
            }

            // The size list then adjusts that count: item 0 resets it to the full ROM size
            // whatever the area choice, and items 1–3 subtract 1024, 2048 or 4096. For example,
            // ROM-1024 then -2048 on 16384 bytes gives 12288.
            switch (comboBoxForCRCLoadSize.SelectedIndex)
            {
                case 0:
                    CurrentICRangeCode = (int)CurrentIC.ICRomSize;
                    break;
                case 1:
                    CurrentICRangeCode -= 1024;
                    break;
                case 2:
                    CurrentICRangeCode -= 2048;
                    break;
                case 3:
                    CurrentICRangeCode -= 4096;
                    break;
                default:
                    ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.ERROR, TranslationUtile.GetLanguage("无效的选项"), true);
                    break;
            }

            // The image bytes and the computed length go to getCRC; "X8" pads the result to eight
            // upper-case hex digits.
            ProgramCRC = CrcUtile.getCRC(ISPBootLoaderUserControl.pfd.CodeHex, CurrentICRangeCode);
            richTextBoxForCRCResult.Text = ProgramCRC.ToString("X8");
        }

        /// <summary>
        /// Clears the shown CRC result so it does not stay visible after the range selection
        /// changes; the choices are kept in userConfig.
        /// </summary>
        private void comboBoxForCRCLoadFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            richTextBoxForCRCResult.Text = "";
            // Each box's item text is stored, which is what UserConfig_Disposition later matches
            // against SelectedItem.
            ISPBootLoaderUserControl.userConfig.CRCLoadFile = comboBoxForCRCLoadFile.Text;
            ISPBootLoaderUserControl.userConfig.CRCLoadSize = comboBoxForCRCLoadSize.Text;
        }
    }
}
