/*
 * Starts and runs a burn of the loaded image pfd.CodeHex on a worker thread, and can find the
 * target's serial port on its own. updateApp(true) checks the image size against the current IC's
 * ROM size, turns the button red and starts UpdataThread on UpdataWork. UpdataWork calls the
 * Isp_Class steps in protocol order. updateApp(false) ends a running burn through
 * closeBurningMode. SPO.SendMsg serves as a busy flag shared with closeBurningMode. autoBurn tries
 * each serial port at 9600 baud with a reset and probes, and when one answers it starts the burn
 * through the control.
 */
using BaseLib;
using JalvoDex.Utiles;
using JalvoDex.set;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace JalvoDex.ISP
{
    /// <summary>
    /// 烧录类
    /// </summary>
    public class ISPBurn
    {
        public ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        public Isp_Class ispClass = null;
        public ParseFileData pfd = null;
        private TEXT_RUN_INFO runInfo = TEXT_RUN_INFO.CLOSE;
        public Thread UpdataThread = null;
        private MainForm form = null;

        public ISPBurn(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            if(null == this.ISPBootLoaderUserControl) this.ISPBootLoaderUserControl = ISPBootLoaderUserControl;
            // The control must be assigned first, because the Isp_Class constructor reads it from
            // this object.
            if (null == this.ispClass) this.ispClass =new Isp_Class(this);
            if (null == form) form = ISPBootLoaderUserControl.mForm;
            if (null == pfd) pfd = ISPBootLoaderUserControl.pfd;
            // The erase mode and byte order chosen in the ISP burn settings are read at start.
            BurnConfig.Load();
        }

        /// <summary>
        /// 计算CRC并转文件大小与IC型号匹配
        /// </summary>
        private Boolean ProgramCRCCalculat()
        {
            Boolean flag = true;

            //程序CRC
            Int32 codesize = pfd.CodeHex.ToArray().Length;
            Int32 romsize = Convert.ToInt32(ISP_BootLoaderUserControl.ispIcMessage.getCurrentIC().ICRomSize);
    
            if (codesize > romsize)
            {
                form.messageBoxShowStr(LOG_LEVEL.ERROR, TranslationUtile.GetLanguage("CODE长度：【")
                    + codesize + TranslationUtile.GetLanguage("】 ,超出ICRoom阈值：【") + romsize
                    + TranslationUtile.GetLanguage("】，请检查升级程序与IC型号是否匹配。"), true);
                return false;
            }

            // The CRC helper's return value is not used here; any exception it throws is reported
            // with the same size message and makes the check fail.
            try
            {
                CrcUtile.getCRC(pfd.CodeHex, romsize);
            }
            catch (Exception ex)
            {
                flag = false;
                Log.LOGE("ProgramCRCCalculat " + ex);
               form.messageBoxShowStr(LOG_LEVEL.ERROR, TranslationUtile.GetLanguage("CODE长度：【")
                    + codesize + TranslationUtile.GetLanguage("】 ,超出ICRoom阈值：【") + romsize
                    + TranslationUtile.GetLanguage("】，请检查升级程序与IC型号是否匹配。"), true);
                
            }

            return flag;

        }

        /// <summary>
        /// 启动或关闭烧写
        /// </summary>
        public void updateApp(Boolean b)
        {

            if (b)
            {

                if (!ProgramCRCCalculat()) return;
                if (pfd.CodeHex.ToArray().Length > ISP_BootLoaderUserControl.ispIcMessage.getCurrentIC().ICRomSize)
                {
                    System.Windows.Forms.MessageBox.Show(TranslationUtile.GetLanguage("导入的代码程序超过了IC的ROM的大小"));
                    this.form.messageBoxShowStr(LOG_LEVEL.INFO, TranslationUtile.GetLanguage("导入的代码程序超过了IC的ROM的大小"),true);
                    return;
                }

                this.ISPBootLoaderUserControl.updataButtonToUpdataBackColor(Color.Red);
                // The burn runs on its own thread so the UI stays free; closeBurningMode aborts
                // this thread to stop it.
                this.UpdataThread = new Thread(this.UpdataWork);
                this.UpdataThread.Start();
            }
            else
            {
                ispClass.closeBurningMode();
            }
        }

        /// <summary>
        /// 烧写流程
        /// </summary>
        private void UpdataWork()
        {
            bool busy = false;
            try
            {
                runInfo = TEXT_RUN_INFO.CLOSE;
                // Partial frame bytes left from an earlier run are dropped before new traffic.
                if (null != ispClass.tempList) ispClass.tempList.Clear();
                // SendMsg works as a busy flag: a burn started while another is running returns at
                // once and leaves it set; the finally block of the burn that took it releases it.
                if (ISPBootLoaderUserControl.SPO.SendMsg > 0)
                {
                    ISPBootLoaderUserControl.SPO.IspOrBoot = 1;
                    ISPBootLoaderUserControl.SPO.SendMsg = 0;
                }
                else
                {
                    busy = true;
                    return;
                }

                //计算帧数
                Int32 frameCount = 0;
                // The frame count is the code length divided by DataLength, rounded up, matching
                // the frames sendMsg sends: 1000 bytes with DataLength 256 give 3 remainder 232,
                // so 4 frames.
                if (pfd.CodeHex.ToArray().Length % ISP_BootLoaderUserControl.ispIcMessage.getCurrentIC().DataLength == 0)
                {
                    frameCount = pfd.CodeHex.ToArray().Length / ISP_BootLoaderUserControl.ispIcMessage.getCurrentIC().DataLength;
                }
                else
                {
                    frameCount = pfd.CodeHex.ToArray().Length / ISP_BootLoaderUserControl.ispIcMessage.getCurrentIC().DataLength + 1;
                }
                // BeginInvoke because this runs on the worker thread while the progress bar
                // belongs to the UI thread.
                ISPBootLoaderUserControl.BeginInvoke(new Action(() => form.initializeProgressBar(frameCount)));

                ispClass.setDtrAndRts(ISPBootLoaderUserControl.getSerialPort());
                // Handshake and model check run at the IC's DefaultBaud; the port moves to the
                // user's rate only after setBaudRate has had the chip acknowledge it.
                ISPBootLoaderUserControl.getSerialPort().BaudRate = Convert.ToInt32(ISP_BootLoaderUserControl.ispIcMessage.getCurrentIC().DefaultBaud);
                // RSTTimeWait is taken as seconds for the handshake timeout.
                DateTime timeUpdateBefore = ispClass.shakeHands(ISPBootLoaderUserControl.userConfig.RSTTimeWait);
                ispClass.checkType();
                ispClass.setBaudRate(ISPBootLoaderUserControl.userConfig.BaudRate);
                ISPBootLoaderUserControl.getSerialPort().BaudRate = Convert.ToInt32(ISPBootLoaderUserControl.userConfig.BaudRate);
                ispClass.readVersionNum();
                ispClass.chipErase(pfd.startAddress, pfd.endAddress);
                ispClass.sendBaseAddress(pfd.startAddress);
                ispClass.sendMsg(pfd.CodeHex);
                ispClass.verifyCRC(pfd.CodeHex);
                ispClass.quitBurningMode(timeUpdateBefore, pfd.CodeHex);
            }
            catch (Exception ex)
            {
                // An exception from any step ends the burn here and is only logged.
                Log.LOGE(ex);
            }
            finally
            {
                // Only the run that took the flag gives it back.
                if (!busy) ISPBootLoaderUserControl.SPO.SendMsg = 1;
            }
        }

        /// <summary>
        /// 串口自动连接，发送进入烧录模式指纹后自动烧录
        /// </summary>
        public void initCfgAndAutoBurn()
        {
            runInfo = TEXT_RUN_INFO.SHOW;
            autoBurn();
        }

     
        /// <summary>
        /// 自动烧录
        /// </summary>
        private void autoBurn()
        {
            if (!BaseAtt.AutoBurn) return;

            // seriaOk keeps probing only while serialMode stays TEST.
            BaseAtt.serialMode = SERIAL_TEST_MODE.TEST;

            try
            {
                #region  串口自动连接

                String[] coms = JalvoDex.Utiles.SerialUtile.checkCom(ISPBootLoaderUserControl.getSerialPort());

                if (null == coms || 0 == coms.Length)
                {
                    runInfo = TEXT_RUN_INFO.CLOSE;
                    form.bringToFornt();
                    return;
                }

                String myselfComFlag = "";

                // Each port is closed, set to 9600 baud, opened, reset and probed; exceptions from
                // one port are swallowed so the next is tried.
                foreach (String s in coms)
                {
                    this.ISPBootLoaderUserControl.closeSerialPort();
                    this.ISPBootLoaderUserControl.SetPortProperty(s, "9600");
                    try
                    {
                        this.ISPBootLoaderUserControl.openSerial();
                        ispClass.seriaOk(this.ISPBootLoaderUserControl.getSerialPort());
                         // delay pumps UI messages for 20 ms so a late reply can still change
                         // serialMode before it is checked.
                         delay(20);
                        if (BaseAtt.serialMode == SERIAL_TEST_MODE.TEST_OK)
                        {
                            myselfComFlag = s;
             
                            // Breaking leaves the control set up for this COM name, which the
                            // openSerial call below reuses.
                            break;
                        }
                    }
                    catch(Exception ex)
                    {
                    }
                }
                

                if (String.IsNullOrEmpty(myselfComFlag))
                {
                    runInfo = TEXT_RUN_INFO.CLOSE;
                    form.bringToFornt();
                    return;
                }

                 // UN_TEST is set before the burn starts, and again in finally, so probing state
                 // never carries over into later receives.
                 BaseAtt.serialMode = SERIAL_TEST_MODE.UN_TEST;

                 if (this.ISPBootLoaderUserControl.openSerial())
                 {
                     delay(30);
                     this.ISPBootLoaderUserControl.ispUpdateApp();
                 }
                 else
                 {
                     form.bringToFornt();
                     runInfo = TEXT_RUN_INFO.CLOSE;
                 }
                
                #endregion


            }
            catch (Exception ex)
            {

            }
            finally
            {
                BaseAtt.serialMode = SERIAL_TEST_MODE.UN_TEST;
            }

        }

        /// <summary>
        /// 延时
        /// </summary>
        public static void delay(UInt32 ms)
        {
            // Busy-waits while calling Application.DoEvents, so messages on the calling thread
            // keep being handled; the loop ends once the timestamp has advanced by ms.
            Int64 myselfCount = TimeUtile.getTimestamp();
            while (TimeUtile.getTimestamp() - myselfCount < ms)
            {
                Application.DoEvents();
            }
            
        }

        private enum TEXT_RUN_INFO
        {
            SHOW, WAIT, CLOSE
        }
    }
}
