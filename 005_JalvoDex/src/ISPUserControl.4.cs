/*
 * Event handlers and helpers for the ISP control, built on the control's shared fields. They open
 * the help file, compute a CRC over the chip's ROM, and forward baud changes to another window.
 * They also filter the IC type list. The run-result text box drives a debounce: each text change
 * while runInfo is SHOW restarts runTextChangeTimer, and its tick saves the text to
 * IspBurnInfo.ini and then sends message 16410 to the window named by BaseAtt.EASY_CODE_CUBE_NAME.
 * Message boxes are closed by finding their window by caption and posting it a close message.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ZalmeNex_PortCom;
using BaseLib;
using ZalmeNexTool;
using System.Linq;
using ZalmeNexSys.apis;
using TX.Framework.WindowUI.Controls;

namespace JalvoDex
{
    public partial class ISPUserControl : BaseUserControl
    {
        #region 按键响应函数

        public void buttonForHelp_Click(object sender, EventArgs e)
        {
            string file = BaseLib.BaseAtt.IspPath + "\\ISP工具使用说明.chm";
            if (!File.Exists(file))
            {
                mForm.messageBoxShowStr(LOG_LEVEL.LOG_WARN, "文件不存在，请联系软件提供商");
                return;
            }
            // OpenSaveFileProc holds the last process started here; a running one is killed first
            // so only one is left open from this handler.
            if (OpenSaveFileProc != null && !OpenSaveFileProc.HasExited) OpenSaveFileProc.Kill();
            OpenSaveFileProc = Process.Start(file);
        }


        /// <summary>
        /// CRC over the whole ROM size of the chip: the image is copied in (cut at the ROM size)
        /// and the rest is zero-filled, so the result depends on the chip's ROM size as well as
        /// the image.
        /// </summary>
        private void ProgramCRCCalculat()
        {
            int dataLength = CodeHex.ToArray().Length;

            int scanRange = (int)CurrentIC.ICRomSize;
            // Clamps the copy to the ROM size; for example, a 20000-byte image on a 16384-byte ROM
            // has only its first 16384 bytes checked.
            if (dataLength > scanRange) dataLength = scanRange;
            byte[] CrCArray = new byte[scanRange];
            for (int i = 0; i < dataLength; i++)
            {
                CrCArray[i] = CodeHex[i];
            }
            // A short image is padded with zeros to the ROM size, so a 1000-byte image on a
            // 16384-byte ROM gets 15384 zero bytes.
            for (int i = dataLength; i < scanRange; i++)
            {
                CrCArray[i] = 0x00;
            }
            // Uses the standard CRC-32 polynomial, fed MSB-first with an initial value of 0.
            ProgramCRC = CRC32Calculation.CRC32_MSB(CrCArray, 0x04C11DB7, scanRange, 0);
            Log.LOGI("ProgramCRC is [" + ProgramCRC + "]");
        }

        private void ISPUserControl_Resize(object sender, EventArgs e)
        {

        }

        private void AscIItxRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            TXRadioButton rb = sender as TXRadioButton;
            if (null == rb) return;
            // This event fires on both checking and unchecking, so typeChange gets true whenever
            // this radio button becomes unchecked.
            typeChange(!rb.Checked);
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is one-shot: it disables itself before auto-burn starts, so it does not
            // fire again during the burn.
            if (null != timer1) timer1.Enabled = false;
            if (BaseAtt.AutoBurn) autoBurn();
        }

        private void updateToolStripLabel_Click(object sender, EventArgs e)
        {
            this.upadteApp();
        }

        private void updateApptxButton_Click(object sender, EventArgs e)
        {
            Log.LOGI("update app will called.");
            // Setting runInfo to CLOSE stops the TextChanged handler from arming the save timer
            // while the update runs.
            this.runInfo = TEXT_RUN_INFO.CLOSE;
            if (null != this.tempList) this.tempList.Clear();
            this.upadteApp();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            this.initCfgAndAutoBurn();
        }
        private void initTimer()
        {
            // The timer is created once; later calls stop it and restart the 600 ms countdown, so
            // saving waits until the text has stayed unchanged for that long.
            if (null == this.runTextChangeTimer)
            {
                this.runTextChangeTimer = new System.Windows.Forms.Timer(this.components);
                this.runTextChangeTimer.Tick += new EventHandler(runTextChangeTimer_Tick);
            }
            else this.runTextChangeTimer.Stop();
            int _500MS = 600;
            this.runTextChangeTimer.Interval = _500MS;
            this.runTextChangeTimer.Enabled = true;
            this.runTextChangeTimer.Start();
        }
        private void richTextBoxRunResult_TextChanged(object sender, EventArgs e)
        {
            if (this.runInfo != TEXT_RUN_INFO.SHOW) return;
            initTimer();
        }

        private void runTextChangeTimer_Tick(object sender, EventArgs e)
        {
            // Disabled first so that each burst of text changes leads to only one save and notify.
            this.runTextChangeTimer.Enabled = false;
            saveBurnInfo();
            BaseAtt.Send(BaseAtt.EASY_CODE_CUBE_NAME, 16410, "");
        }

        private void saveBurnInfo()
        {
            string fileName = BaseAtt.IspPath + "\\IspBurnInfo.ini";
            try
            {
                // The false argument overwrites the file, so it holds only the latest run-result
                // text.
                using (StreamWriter sw = new StreamWriter(fileName, false))
                {
                    sw.WriteLine(this.richTextBoxRunResult.Text);
                }
            }
            catch (Exception exc)
            {
                mForm.messageBoxShowStr(BaseLib.LOG_LEVEL.LOG_ERROR, exc.Message.ToString());
            }
        }

        private void KillMessageBox()
        {
            IntPtr ptr = FindWindow(null, this._caption);
            if (ptr != IntPtr.Zero)
            {
                // Message 16 is WM_CLOSE in Win32; it is posted, so this call does not wait for
                // the box to close.
                PostMessage(ptr, 16, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private void postMessageBox()
        {
            IntPtr ptr = FindWindow(null, this._caption);
            if (ptr != IntPtr.Zero)
            {
                PostMessage(ptr, 16, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private void comboBoxSeriaBaud_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The baud rate is forwarded only in auto-burn mode and only when the target window
            // exists.
            if (!BaseAtt.AutoBurn) return;
            IntPtr ptr = FindWindow(null, BaseAtt.EASY_CODE_CUBE_NAME);
            if (ptr != IntPtr.Zero)
            {
                int newBaud = 9600;
                // If the text does not parse, TryParse sets newBaud to 0, not 9600, and 0 is what
                // gets posted.
                int.TryParse(this.comboBoxSeriaBaud.Text, out newBaud);
                PostMessage(ptr, 16426, IntPtr.Zero, new IntPtr(newBaud));
            }
        }

        private void comboBoxForICType_TextUpdate(object sender, EventArgs e)
        {
            this.comboBoxForICType.Items.Clear();
            listNew.Clear();

            if (null == listOnit) return;
            // The list is rebuilt from listOnit with a case-insensitive substring match; for
            // example, typing "ab" keeps "XAB12".
            foreach (string item in listOnit)
            {
                if (item.ToUpper().Contains(this.comboBoxForICType.Text.ToUpper()))
                {
                    listNew.Add(item);
                }
            }
            this.comboBoxForICType.Items.AddRange(listNew.ToArray());
            // Moves the caret to the end of the text so typing continues after the list is
            // refilled.
            this.comboBoxForICType.SelectionStart = this.comboBoxForICType.Text.Length;
            this.Cursor = Cursors.Default;
            this.comboBoxForICType.DroppedDown = true;
        }
#endregion

        /// <summary>
        /// 释放所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
