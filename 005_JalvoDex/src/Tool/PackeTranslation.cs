using System;
using BaseLib;
using Disposition.DispositionFile;
using JalvoDex.Const;

namespace JalvoDex.Tool
{
    /// <summary>
    /// 包序列号、地址转换: a packet serial number to its offset and back, by the rules the
    /// bootloader frames use (BootLoader/OperateMsg.DataPackSendOne): the serial number field is
    /// its start value plus the packet count, the offset field its start value plus the packet's
    /// first byte, count × data length. All values are hex.
    /// </summary>
    public partial class PackeTranslation : TX.Framework.WindowUI.Forms.MainForm
    {
        private MainForm mForm = null;

        public PackeTranslation(MainForm mForm)
        {
            this.mForm = mForm;
            InitializeComponent();
            BaseAtt.winInScreenCenter(this);
        }

        private void PackeTranslation_Load(object sender, EventArgs e)
        {
            LanguageSwitch();
            UserConfig_Disposition();
        }

        public void LanguageSwitch()
        {
            this.Text = TranslationUtile.GetLanguage("包序列号、地址转换");
            labelSerialBase.Text = TranslationUtile.GetLanguage("包序列号起始值") + "(HEX)";
            labelOffsetBase.Text = TranslationUtile.GetLanguage("包偏移量起始值") + "(HEX)";
            labelDataLen.Text = TranslationUtile.GetLanguage("每包数据长度") + "(HEX)";
            labelSerial.Text = TranslationUtile.GetLanguage("包序列号") + "(HEX)";
            labelAddress.Text = TranslationUtile.GetLanguage("地址") + "(HEX)";
            buttonToAddress.Text = TranslationUtile.GetLanguage("包序列号转地址");
            buttonToSerial.Text = TranslationUtile.GetLanguage("地址转包序列号");
        }

        /// <summary>
        /// Start values and data length come from the frame structure when it has those fields.
        /// </summary>
        private void UserConfig_Disposition()
        {
            textBoxSerialBase.Text = "0";
            textBoxOffsetBase.Text = "0";
            textBoxDataLen.Text = FrameDataConst.Data_Len.ToString("X");
            foreach (DataFrame frame in mForm.userConfig.SendDataFrame)
            {
                if (frame.Name.Equals(FrameDataConst.PackageSerialNumber))
                    textBoxSerialBase.Text = frame.Data;
                else if (frame.Name.Equals(FrameDataConst.PackageOffset))
                    textBoxOffsetBase.Text = frame.Data;
                else if (frame.Name.Equals(FrameDataConst.Data))
                    textBoxDataLen.Text = frame.Len.ToString("X");
            }
        }

        /// <summary>
        /// A hex value, refused when it is below zero (as a difference can be).
        /// </summary>
        private long hexValue(string text)
        {
            return notNegative(Convert.ToInt64(text.Trim(), 16));
        }

        private long notNegative(long value)
        {
            if (value < 0)
                throw new FormatException();
            return value;
        }

        private void buttonToAddress_Click(object sender, EventArgs e)
        {
            try
            {
                long bagNum = hexValue(textBoxSerial.Text) - hexValue(textBoxSerialBase.Text);
                textBoxAddress.Text = (hexValue(textBoxOffsetBase.Text) + notNegative(bagNum) * hexValue(textBoxDataLen.Text)).ToString("X");
            }
            catch (Exception)
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("请输入合法的16进制数"), true);
            }
        }

        /// <summary>
        /// An address inside a packet gives that packet.
        /// </summary>
        private void buttonToSerial_Click(object sender, EventArgs e)
        {
            try
            {
                long offset = hexValue(textBoxAddress.Text) - hexValue(textBoxOffsetBase.Text);
                textBoxSerial.Text = (hexValue(textBoxSerialBase.Text) + notNegative(offset) / hexValue(textBoxDataLen.Text)).ToString("X");
            }
            catch (Exception)
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("请输入合法的16进制数"), true);
            }
        }
    }
}
