using BaseLib;
using Disposition.DispositionFile;
using JalvoDex.Const;
using JalvoDex.Utiles;
using JalvoDex.Utiles.Log;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;

namespace JalvoDex.BootLoader
{
    /// <summary>
    /// BootLoader烧录类: owns the burn thread that runs the signal sequence.
    /// </summary>
    public class BootLoaderBurn
    {
        public ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        public BootLoader_Class BLC = null;
        public Thread UpdataThread = null;
        private MainForm form = null;
        private ParseFileData pfd = null;
        /// <summary>
        /// The signal table as it was when the burn started: name, send text, reply text.
        /// </summary>
        private List<string[]> signals = new List<string[]>();

        public BootLoaderBurn(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.ISPBootLoaderUserControl = ISPBootLoaderUserControl;
            this.BLC = new BootLoader_Class(ISPBootLoaderUserControl);
            this.form = ISPBootLoaderUserControl.mForm;
            this.pfd = ISPBootLoaderUserControl.pfd;
        }

        private UserConfig userConfig
        {
            get { return BLC.userConfig; }
        }

        /// <summary>
        /// 启动或关闭烧写
        /// </summary>
        public void updateApp(bool b)
        {
            if (b)
            {
                if (!checkConfigAndFile()) return;
                signals = new List<string[]>();
                foreach (DataRow row in userConfig.CustomSignal.Rows)
                    signals.Add(new string[] { row["SignalName"].ToString(), row["SendMsg"].ToString(), row["ReceiverMsg"].ToString() });
                BLC.isWaitThread = 0;
                BLC.are.Reset();
                this.ISPBootLoaderUserControl.updataButtonToUpdataBackColor(Color.Red);
                this.UpdataThread = new Thread(this.UpdataWork);
                this.UpdataThread.Start();
            }
            else
            {
                closeBurningMode();
            }
        }

        /// <summary>
        /// 检查配置和文件: the data to send runs from BeginAddress to EndAddress of the file (an end
        /// of 0 means the end of the file).
        /// </summary>
        private bool checkConfigAndFile()
        {
            if (0 == pfd.CodeHex.Count)
            {
                form.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("文件读取失败或文件为空!!!"), true);
                return false;
            }

            long addr_end;
            if (0 == userConfig.EndAddress)//如果结束地址为空(默认不设配置结束地址)
            {
                addr_end = pfd.CodeHex.Count;
            }
            else
            {
                if (userConfig.EndAddress > userConfig.BeginAddress)
                {
                    addr_end = userConfig.EndAddress;
                }
                else
                {
                    form.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("结束地址不可小于等于起始地址！"), true);
                    return false;
                }
            }

            // A start address past the end of the file leaves nothing to send.
            if (addr_end - userConfig.BeginAddress <= 0)
            {
                form.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("数据异常，请检查导入文件是否有误或起始地址配置有误"), true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 烧写流程: each signal in table order; CoiledSend runs the table again until it is
        /// stopped or a signal fails.
        /// </summary>
        private void UpdataWork()
        {
            // SendMsg works as a busy flag: a burn started while another is running returns at
            // once; this burn's finally block releases it.
            if (ISPBootLoaderUserControl.SPO.SendMsg > 0)
            {
                ISPBootLoaderUserControl.SPO.IspOrBoot = 0;
                ISPBootLoaderUserControl.SPO.SendMsg = 0;
            }
            else
            {
                return;
            }
            int failed = -1;
            try
            {
                DateTime timeUpdateBefore = DateTime.Now;
                int steps = 0;
                foreach (string[] s in signals)
                    steps += s[0].Equals(ISPBootLoaderUserControl.sendData) ? packCount() : 1;
                do
                {
                    ISPBootLoaderUserControl.BeginInvoke(new Action(() => form.initializeProgressBar(steps)));
                    for (int i = 0; i < signals.Count && failed < 0; i++)
                    {
                        ISPBootLoaderUserControl.runningFigLabel(i);
                        if (signals[i][0].Equals(ISPBootLoaderUserControl.sendData))
                        {
                            if (!DataPackSend(Methods._16strToHex(signals[i][2])))
                                failed = i;
                        }
                        else
                        {
                            byte[] msg = Methods._16strToHex(signals[i][1]);
                            if (sendAndWait(signals[i][0], () => BLC.OMsg.serialPort1SendMsg(msg, 0, msg.Length), Methods._16strToHex(signals[i][2])))
                                ISPBootLoaderUserControl.updateProgressBar();
                            else
                                failed = i;
                        }
                    }
                } while (userConfig.CoiledSend && failed < 0);

                if (failed < 0)
                {
                    ISPBootLoaderUserControl.runningFigLabel(-1);
                    OutPutLog.LOGI(TranslationUtile.GetLanguage("更新成功"));
                    TimeSpan sp = DateTime.Now.Subtract(timeUpdateBefore);
                    OutPutLog.LOGI(TranslationUtile.GetLanguage("更新耗时:") + sp.ToString());
                    OutPutLog.LOGI(TranslationUtile.GetLanguage("更新代码量:") + (dataEnd() - userConfig.BeginAddress).ToString() + "Byte");
                }
                else
                {
                    OutPutLog.LOGI(signals[failed][0] + ": " + TranslationUtile.GetLanguage("通讯响应超时"));
                    OutPutLog.LOGI(TranslationUtile.GetLanguage("程序更新失败"));
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                Log.LOGE(ex);
                OutPutLog.LOGE(ex.Message);
                OutPutLog.LOGI(TranslationUtile.GetLanguage("程序更新失败"));
            }
            finally
            {
                ISPBootLoaderUserControl.updataButtonToUpdataBackColor(SystemColors.Control);
                ISPBootLoaderUserControl.SPO.SendMsg = 1;
            }
        }

        /// <summary>
        /// 发送并等待回复: up to SignalAwaitTimes tries; each waits SignalAwaitTime ms for a reply
        /// that starts with answer (other replies in that time are passed over).
        /// </summary>
        private bool sendAndWait(string name, Action send, byte[] answer)
        {
            for (int count = 0; count < userConfig.SignalAwaitTimes; count++)
            {
                DateTime end = DateTime.Now.AddMilliseconds(userConfig.SignalAwaitTime);
                BLC.are.Reset();
                Interlocked.Exchange(ref BLC.isWaitThread, 1);
                send();
                while (true)
                {
                    int left = (int)(end - DateTime.Now).TotalMilliseconds;
                    if (left <= 0 || !BLC.are.WaitOne(left))
                        break;
                    if (Methods.PasswordEquals(BLC.ReceAnswer, answer))
                        return true;
                    Interlocked.Exchange(ref BLC.isWaitThread, 1);
                }
                Interlocked.Exchange(ref BLC.isWaitThread, 0);
                OutPutLog.LOGI(name + ": " + TranslationUtile.GetLanguage("回应超时!"));
            }
            return false;
        }

        /// <summary>
        /// 数据的结束位置: EndAddress, or the end of the file when it is 0.
        /// </summary>
        private uint dataEnd()
        {
            return 0 == userConfig.EndAddress ? (uint)pfd.CodeHex.Count : userConfig.EndAddress;
        }

        /// <summary>
        /// 每包数据长度: the Len of the frame's data field.
        /// </summary>
        private uint packDataLen()
        {
            foreach (DataFrame frame in userConfig.SendDataFrame)
            {
                if (frame.Name.Equals(FrameDataConst.Data))
                    return (uint)frame.Len;
            }
            return 0;
        }

        /// <summary>
        /// 包数: full packets plus one for the rest; a data length of 0 throws.
        /// </summary>
        private int packCount()
        {
            uint len = dataEnd() - userConfig.BeginAddress;
            return (int)(len / packDataLen() + (len % packDataLen() > 0 ? 1 : 0));
        }

        /// <summary>
        /// 数据包发送: the file from BeginAddress in frames of the data field's Len, each frame
        /// acknowledged by answer before the next; the last frame carries the rest, or a full
        /// frame filled with FillData when Padding is set.
        /// </summary>
        private bool DataPackSend(byte[] answer)
        {
            uint dat_per_pack = packDataLen();
            uint total = dataEnd() - userConfig.BeginAddress;
            int packNum = packCount();
            for (int bagNum = 0; bagNum < packNum; bagNum++)
            {
                uint num = userConfig.BeginAddress + (uint)bagNum * dat_per_pack;
                uint dataLen = (bagNum < packNum - 1 || userConfig.Padding) ? dat_per_pack : total - (uint)bagNum * dat_per_pack;
                int bag = bagNum;
                if (!sendAndWait(ISPBootLoaderUserControl.sendData + " 0x" + num.ToString("X"), () => BLC.OMsg.DataPackSendOne(num, dataLen, bag), answer))
                    return false;
                ISPBootLoaderUserControl.updateProgressBar();
            }
            return true;
        }

        /// <summary>
        /// 关闭烧录,功能按钮改为烧写
        /// </summary>
        public void closeBurningMode()
        {
            this.ISPBootLoaderUserControl.updataButtonToUpdataBackColor(SystemColors.Control);
            // Thread.Abort ends the wait; UpdataWork's finally releases SendMsg.
            if (null != UpdataThread && UpdataThread.IsAlive) UpdataThread.Abort();
        }
    }
}
