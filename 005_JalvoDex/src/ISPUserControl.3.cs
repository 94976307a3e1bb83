/*
 * Drives a serial-port in-system programming session from a WinForms control. A button handler
 * first reloads settings and the code file into CodeHex, checks the size against the ROM, and then
 * starts UpdataWork on a worker thread. UpdataWork walks numbered steps held in UpdataWorkStep:
 * handshake, baud, chip model, firmware version, erase, base address, chunked write, optional sum
 * check and exit. Each step sends one command and busy-waits until another thread or handler
 * changes the shared field ReceResult. The wait helpers arm a timer whose tick writes DEAL_FAIL to
 * release that wait, and a separate overtime timer aborts the thread and reports which step
 * failed.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Data.SQLite;
using System.IO;
using System.Timers;
using System.Management;
using System.Drawing;
using System.Security.Cryptography;
using CRC32ClassLibrary;
using TX.Framework.WindowUI.Controls;
using BaseLib;

namespace JalvoDex
{
    public partial class ISPUserControl : BaseUserControl
    {
        /// <summary>
        /// 烧写IC主操作流程函数
        /// </summary>
        private void UpdataWork()
        {
            // dtBegin is overwritten once the handshake succeeds, so the elapsed time reported at
            // the end counts from that point and not from the button press.
            DateTime dtBegin = DateTime.Now;
            DateTime dtEnd = DateTime.Now;
            try
            {
                // The precondition checks run on the worker thread, so any UI change, including
                // putting the button colour back to its idle value, goes through Invoke.
                if (!serialPort1.IsOpen)
                {
                    this.Invoke(new InvokeDelegate(delegate ()
                    {
                        mForm.messageBoxShowStr(LOG_LEVEL.INFO, "串口未打开!");
                        updateApptxButton.BackColor = SystemColors.Control;
                    }));
                    return;
                }
                // An empty code box is treated as "no file loaded", whatever CodeHex holds.
                if (richTextBoxCode.Text == "")
                {
                    this.Invoke(new InvokeDelegate(delegate ()
                    {
                        mForm.messageBoxShowStr(LOG_LEVEL.INFO, "请导入文件!");
                        updateApptxButton.BackColor = SystemColors.Control;
                    }));
                    return;
                }
                // The progress maximum is the number of frames step 7 will send. For example, 1000
                // bytes with DataLength 256 leaves a remainder, so the maximum is 1000/256 + 1 =
                // 4, while 768 bytes gives exactly 3.
                if (CodeHex.ToArray().Length % CurrentIC.DataLength == 0)
                {
                    this.Invoke(new InvokeDelegate(delegate ()
                    {
                        toolStripProgressBar1.Maximum = CodeHex.ToArray().Length / CurrentIC.DataLength;
                    }));
                }
                else
                {
                    this.Invoke(new InvokeDelegate(delegate ()
                    {
                        toolStripProgressBar1.Maximum = CodeHex.ToArray().Length / CurrentIC.DataLength + 1;
                    }));
                }

                // UpdataWorkStep is set inside the Invoke, so it is already 1 before the handshake
                // loop below tests it, because Invoke blocks until the delegate has run.
                this.Invoke(new InvokeDelegate(delegate ()
                {
                    toolStripProgressBar1.Step = 1;
                    toolStripProgressBar1.Value = 0;
                    UpdataWorkStep = 1;
                    richTextBoxRunResult.Text = "开始连接IC...\n";
                    richTextBoxRunResult.Text += "请复位目标IC...\n";
                }));
                // The port is opened at the chip's default baud for the handshake. The baud chosen
                // by the user is applied only in step 2.
                setDtrAndRts();
                serialPort1.BaudRate = (int)CurrentIC.DefaultBaud;
                UartDataList.Clear();
                //第一步握手
                timer_Handshake.Interval = 30;
                // While running, the handshake timer sends command 0x01 every 30 ms from
                // timer_Handshake_Tick. This loop only counts the replies.
                timer_Handshake.Start();
                ReSendTime = 0;
                // The overtime limit is read in seconds from a text box, so a non-numeric entry
                // throws here and ends the method through the catch below.
                timer_OverTime.Interval = Convert.ToInt32(richTextBoxForTimeWait.Text) * 1000;
                timer_OverTime.Start();
                // Each 0x9F reply seen by the inner spin counts as one handshake. After
                // CurrentIC.HandshakeTime of them, the timer stops and the step advances. If no
                // reply ever comes, only the overtime timer ends this wait.
                while (UpdataWorkStep == 1)
                {
                    if (ReSendTime < CurrentIC.HandshakeTime)
                    {
                        while (ReceResult != 0x9F)
                        {
                        }
                        ReceResult = 0;
                        UartDataList.Clear();
                        ReSendTime++;
                    }
                    else
                    {
                        // The handshake timer is stopped before step 2 so that its 0x01 frames do
                        // not mix with the baud commands.
                        timer_Handshake.Stop();
                        UpdataWorkStep++;
                        this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text = "IC进入烧写模式成功\n"; }));
                        dtBegin = DateTime.Now;//开始第一次握手时间
                        UartDataList.Clear();
                        ReceResult = 0;
                    }
                }
                //第二步发送波特率
                UpdataWorkStep = 1; delay_ms(20);
                // ReceResult and the receive list are cleared before and after command 0x35, so a
                // late handshake reply cannot be read as the answer to a later command.
                // UpdataWorkStep is held at 1 here, so an overtime in this window reports the
                // connection message.
                UartDataList.Clear();
                ReceResult = 0;
                timer_OverTime_Reset();
                SendOneCMD(0x35, null);
                delay_ms(50);
                UartDataList.Clear();
                ReceResult = 0;
                UpdataWorkStep = 2;
                timer_OverTime_Reset();
                ReSendTime = 0;
                // Command 0x25 is sent with up to three attempts. Each DEAL_FAIL from the wait
                // timer raises ReSendTime, and a 0x9F reply moves to step 3.
                while (UpdataWorkStep == 2)
                {
                    ReceResult = 0;
                    // The first two attempts run at the default baud. On the third (ReSendTime ==
                    // 2) the port switches to the baud selected in comboBoxSeriaBaud before
                    // sending.
                    if (ReSendTime == 2)
                    {
                        serialPort1.BaudRate = Convert.ToInt32(comboBoxSeriaBaud.Text);
                    }
                    SendOneCMD(0x25, null);
                    WaitingReceive();
                    if (ReSendTime < 3)
                    {
                        if (ReceResult == DEAL_FAIL)
                        {
                            ReSendTime++;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += UpdataResultInf + "\n"; }));
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "再次尝试设置波特率\n"; }));
                        }
                        else if (ReceResult == 0x9F)
                        {
                            UpdataWorkStep++;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "波特率设置成功\n"; }));
                            break;
                        }
                    }
                    else
                    {
                        Log.LOGW("UpdataWorkStep is [" + UpdataWorkStep + "] , wait timeout");
                        while (true)
                        {
                        }
                    }
                }
                // After step 2 the port is set to the selected baud whatever attempt succeeded, so
                // every later step talks at that rate.
                serialPort1.BaudRate = Convert.ToInt32(this.comboBoxSeriaBaud.Text);
                timer_OverTime_Reset();
                ReSendTime = 0;
                //第三步读芯片型号
                while (UpdataWorkStep == 3)
                {
                    // Each pass sends command 0x03 twice, with waits of 0.3 and 0.4 times
                    // CurrentIC.OverTime. The second reply decides the result, and this step
                    // allows up to five failed passes instead of three.
                    ReceResult = 0;
                    SendOneCMD(0x03, null);
                    WaitingReceiveSet(0.3);
                    timer_OverTime_Reset();
                    ReceResult = 0;
                    SendOneCMD(0x03, null);
                    WaitingReceiveSet(0.4);
                    if (ReSendTime < 5)
                    {
                        if (ReceResult == DEAL_FAIL)
                        {
                            ReSendTime++;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += UpdataResultInf + "\n"; }));
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "再次尝试读取芯片型号\n"; }));
                            timer_OverTime_Reset();
                        }
                        else if (ReceResult == 0xA3)
                        {
                            // The name shown to the user comes from m_ispIcInfo when it has one,
                            // otherwise from the combo box. The check below compares the reply
                            // text, not this name.
                            string icName = comboBoxForICType.Text;
                            if (this.m_ispIcInfo != null && !string.IsNullOrEmpty(this.m_ispIcInfo.ICName))
                                icName = m_ispIcInfo.ICName;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "芯片型号：" + icName + "\n"; }));
                            // UpdataResultInf holds the model string decoded from the 0xA3 reply.
                            // Only an exact match with CurrentIC.ICIfbName lets programming
                            // continue.
                            if (UpdataResultInf == CurrentIC.ICIfbName)
                            {
                                UpdataWorkStep++;
                                break;
                            }
                            else
                            {
                                this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "芯片型号选择错误\n"; }));
                                while (true)
                                {
                                }
                            }
                        }
                    }
                    else
                    {
                        Log.LOGW("UpdataWorkStep is [" + UpdataWorkStep + "] , wait timeout");
                        while (true)
                        {
                        }
                    }
                }
                timer_OverTime_Reset();
                ReSendTime = 0;
                //第四步读固件版本号
                while (UpdataWorkStep == 4)
                {
                    // Command 0x04 reads the firmware version. The version text from the 0xA4
                    // reply is only shown, and it is not compared with anything.
                    ReceResult = 0;
                    SendOneCMD(0x04, null);
                    WaitingReceive();
                    if (ReSendTime < 3)
                    {
                        if (ReceResult == DEAL_FAIL)
                        {
                            ReSendTime++;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += UpdataResultInf + "\n"; }));
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "再次尝试读取固件版本号\n"; }));
                        }
                        else if (ReceResult == 0xA4)
                        {
                            UpdataWorkStep++;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "固件版本号：" + UpdataResultInf + "\n"; }));
                            break;
                        }
                    }
                    else
                    {
                        while (true)
                        {
                        }
                    }

                }
                timer_OverTime_Reset();
                ReSendTime = 0;
                //第五步擦除命令
                while (UpdataWorkStep == 5)
                {
                    // The erase command 0x06 uses WaitingReceiveSet with 0.7 times
                    // CurrentIC.OverTime, so a chip that needs a longer erase can be given more
                    // time by raising OverTime.
                    ReceResult = 0;
                    SendOneCMD(0x06, null);
                    WaitingReceiveSet(0.7);
                    if (ReSendTime < 3)
                    {
                        if (ReceResult == DEAL_FAIL)
                        {
                            ReSendTime++;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += UpdataResultInf + "\n"; }));
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "再次尝试擦除\n"; }));
                        }
                        else if (ReceResult == 0x9F)
                        {
                            UpdataWorkStep++;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "擦除成功\n"; }));
                            break;
                        }
                    }
                    else
                    {
                        while (true)
                        {
                        }
                    }

                }
                timer_OverTime_Reset();
                ReSendTime = 0;
                //第六步基地址
                while (UpdataWorkStep == 6)
                {
                    // The data buffer is rebuilt on each retry from CodeHex_MinAddress, so every
                    // attempt sends the same four bytes.
                    ReceResult = 0;
                    byte[] Data = new byte[4];
                    // The address is split most significant byte first. For example, 0x12345678
                    // gives 0x12, 0x34, 0x56, 0x78.
                    Data[0] = Convert.ToByte((CodeHex_MinAddress / 65536 / 256) % 256);
                    Data[1] = Convert.ToByte((CodeHex_MinAddress / 65536) % 256);
                    Data[2] = Convert.ToByte((CodeHex_MinAddress % 65536 / 256) % 256);
                    Data[3] = Convert.ToByte((CodeHex_MinAddress % 65536) % 256);
                    SendOneCMD(0x30, Data);
                    WaitingReceive();
                    this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "设置基地址:" + CodeHex_MinAddress + "\n"; }));
                    if (ReSendTime < 3)
                    {
                        if (ReceResult == DEAL_FAIL)
                        {
                            ReSendTime++;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += UpdataResultInf + "\n"; }));
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "再次设置基地址\n"; }));
                        }
                        else if (ReceResult == 0x9F)
                        {
                            UpdataWorkStep++;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "基地址设置成功\n"; }));
                            break;
                        }
                    }
                    else
                    {
                        Log.LOGW("UpdataWorkStep is [" + UpdataWorkStep + "] , wait timeout");
                        while (true)
                        {
                        }
                    }

                }
                timer_OverTime_Reset();
                //第七步升级程序
                UpdataResultInf = "";
                ReSendTime = 0;
                // currentAddress is an index into CodeHex, not a chip address. The chip places the
                // data relative to the base address set in step 6.
                int currentAddress = 0;
                // AddressMax is the last valid index, so AddressMax - currentAddress + 1 is the
                // count of bytes still to send.
                int AddressMax = CodeHex.ToArray().Length - 1;
                int tempRes = AddressMax - currentAddress + 1;
                Log.LOGD("UpdataWorkStep = " + UpdataWorkStep + " " + "AddressMax - currentAddress + 1 = " + tempRes + " " + "CurrentIC.DataLength = " + CurrentIC.DataLength);
                // Each pass sends one frame with command 0x22 and waits for the reply. The loop
                // only moves to the next frame on 0x9F; otherwise it resends the same frame.
                while (UpdataWorkStep == 7)
                {
                    ReceResult = 0;
                    tempRes = AddressMax - currentAddress + 1;
                    Log.LOGD("AddressMax = " + AddressMax
                        + " currentAddress = " + currentAddress
                        + " CurrentIC.DataLength = " + CurrentIC.DataLength
                        + " tempRes = " + tempRes);
                    // A full frame of DataLength bytes is sent while more than DataLength bytes
                    // remain. The remainder, which is 1 to DataLength bytes, goes as the last
                    // frame. For 1000 bytes and DataLength 256, frames start at 0, 256 and 512,
                    // and the last one carries 232 bytes from 768.
                    if ((AddressMax - currentAddress + 1) > CurrentIC.DataLength)
                    {
                        byte[] temp_Data = new byte[CurrentIC.DataLength];
                        for (int i = 0; i < temp_Data.Length; i++)
                        {
                            temp_Data[i] = CodeHex[currentAddress + i];
                        }
                        // Stale receive bytes are cleared before full frames only. The last frame
                        // is sent without this clear.
                        UartDataList.Clear();
                        SendOneCMD(0x22, temp_Data);
                        Log.LOGD("UpdataWorkStep == 7   01");
                    }
                    else
                    {
                        byte[] temp_Data = new byte[AddressMax - currentAddress + 1];
                        for (int i = 0; i < temp_Data.Length; i++)
                        {
                            temp_Data[i] = CodeHex[currentAddress + i];
                        }
                        SendOneCMD(0x22, temp_Data);
                        Log.LOGD("UpdataWorkStep == 7   02");
                    }

                    WaitingReceive();
                    if (ReSendTime < 3)
                    {
                        if (ReceResult == 0x9F)
                        {
                            this.Invoke(new InvokeDelegate(delegate () { toolStripProgressBar1.PerformStep(); }));
                            // The retry count is reset on every acknowledged frame, so the limit
                            // of three failures applies per frame, not to the whole image.
                            ReSendTime = 0;
                            // This test uses the same remaining count as the send branch, so the
                            // frame just acknowledged decides whether to advance or to finish.
                            if ((AddressMax - currentAddress + 1) > CurrentIC.DataLength)
                            {
                                currentAddress += CurrentIC.DataLength;
                            }
                            else
                            {
                                UpdataWorkStep++;
                                break;
                            }

                        }
                        else if (ReceResult == DEAL_FAIL)
                        {
                            Log.LOGW("ReceResult == DEAL_FAIL ");
                            ReSendTime++;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += UpdataResultInf + "   "; }));
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "发送失败，重发此帧数据：" + Convert.ToString(currentAddress, 16) + "\n"; }));
                            Log.LOGW("UpdataWork err , the ReceResult = " + ReceResult);
                        }
                        else
                        {
                            ReSendTime++;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "    应答超时，重发此帧数据：" + Convert.ToString(currentAddress, 16) + "\n"; }));
                        }
                        timer_OverTime_Reset();
                    }
                    else
                    {
                        Log.LOGW("UpdataWorkStep is [" + UpdataWorkStep + "] , wait timeout");
                        while (true)
                        {
                        }
                    }
                }
                // CRCFunction is compared as the text "true". Any other value skips the sum check
                // and goes straight to step 9.
                if (CurrentIC.CRCFunction == "true")
                {
                    timer_OverTime_Reset();
                    ReSendTime = 0;
                    while (UpdataWorkStep == 8)
                    {
                        ReceResult = 0;
                        //计算升级代码的SUMCHECK作为CRC判据
                        SUMCheck = 0;
                        // The sum is recomputed on every retry over all of CodeHex, not per frame.
                        for (int i = 0; i < CodeHex.Count; i++)
                        {
                            SUMCheck += CodeHex[i];
                        }
                        // Negating the byte sum in two's complement means the sum plus SUMCheck is
                        // zero in the width of SUMCheck. The result is then sent as four bytes,
                        // most significant first, in the same way as the base address.
                        SUMCheck = ((~SUMCheck) + 1);
                        byte[] Data = new byte[4];
                        Data[0] = (byte)((SUMCheck / 16777216) % 256); Data[1] = (byte)((SUMCheck / 65536) % 256);
                        Data[2] = (byte)((SUMCheck / 256) % 256); Data[3] = (byte)((SUMCheck) % 256);
                        SendOneCMD(0x07, Data);
                        this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "正确SUMCHECK校验结果：" + Convert.ToString(SUMCheck, 16) + "\n"; }));
                        // The wait grows with the image size. See WaitingReceiveCRC for how
                        // CodeHex.Count scales the timeout.
                        WaitingReceiveCRC(CodeHex.Count);
                        if (ReSendTime < 3)
                        {
                            if (ReceResult == DEAL_FAIL)
                            {
                                ReSendTime++;
                                this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += UpdataResultInf + "\n"; }));
                                this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "再次尝试校验SUMCHECK\n"; }));
                            }
                            else if (ReceResult == 0xA7)
                            {
                                this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "SUMCHECK校验结果：" + UpdataResultInf + "\n"; }));
                                // The 0xA7 reply text is parsed as hexadecimal. Text that is not
                                // valid hexadecimal throws and ends the method through the outer
                                // catch.
                                if (Convert.ToUInt32(UpdataResultInf, 16) == SUMCheck)
                                {
                                    UpdataWorkStep++;
                                    break;
                                }
                                else
                                {
                                    this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "SUMCHECK校验错误\n"; }));
                                    while (true)
                                    {
                                    }
                                }
                            }
                        }
                        else
                        {
                            Log.LOGW("UpdataWorkStep is [" + UpdataWorkStep + "] , wait timeout");
                            while (true)
                            {
                            }
                        }

                    }
                }
                else
                {
                    // Without the sum check, the step moves from 8 to 9 here so that the exit loop
                    // below runs.
                    UpdataWorkStep++;
                }

                timer_OverTime_Reset();
                ReSendTime = 0;
                //第九步退出烧写模式
                while (UpdataWorkStep == 9)
                {
                    // Command 0x0F ends programming mode. Only a 0x9F reply to it counts as a
                    // successful update.
                    ReceResult = 0;
                    SendOneCMD(0x0F, null);
                    WaitingReceive();

                    if (ReSendTime < 3)
                    {
                        if (ReceResult == DEAL_FAIL)
                        {
                            ReSendTime++;
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += UpdataResultInf + "\n"; }));
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "再次尝试退出烧写模式\n"; }));
                        }
                        else if (ReceResult == 0x9F)
                        {
                            // On success, the button colour goes back to Control, which upadteApp
                            // reads as "idle". All timers are stopped so the overtime timer cannot
                            // report a failure afterwards.
                            UpdataWorkStep++;
                            this.Invoke(new InvokeDelegate(delegate () { updateApptxButton.BackColor = SystemColors.Control; }));
                            timer_AnalysisInterval.Stop();
                            timer_Handshake.Stop();
                            timer_OverTime.Stop();
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "更新成功\n"; }));
                            dtEnd = DateTime.Now;
                            // The time shown runs from the end of the handshake to now, and the
                            // size shown is the number of bytes in CodeHex.
                            TimeSpan eTime = dtEnd.Subtract(dtBegin);
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "更新耗时：" + eTime.ToString() + "\n"; }));
                            this.Invoke(new InvokeDelegate(delegate () { richTextBoxRunResult.Text += "更新代码量：" + CodeHex.ToArray().Length.ToString() + "Byte \n"; }));
                            break;
                        }
                    }
                    else
                    {
                        while (true)
                        {
                            Thread.Sleep(1);
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                Log.LOGE(ex);
            }
        }


        /// <summary>
        /// 握手
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Handshake_Tick(object sender, EventArgs e)
        {
            try
            {
                // Runs on each handshake timer tick and sends command 0x01 with no data. A send
                // error is shown to the user, and the timer keeps running.
                SendOneCMD(0x01, null);
            }
            catch (Exception ex)
            {
                mForm.messageBoxShowStr(LOG_LEVEL.ERROR, ex.Message.ToString());
            }

        }

        /// <summary>
        /// 超时计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_OverTime_Tick(object sender, EventArgs e)
        {
            try
            {
                // Fires when the whole session exceeds its time limit. It stops every timer,
                // aborts the worker thread if it is still running, and appends a message chosen by
                // the step that was active.
                updateApptxButton.BackColor = SystemColors.Control;
                if (null != timer_AnalysisInterval)
                    timer_AnalysisInterval.Stop();
                if (null != timer_Handshake)
                    timer_Handshake.Stop();
                if (null != timer_Handshake)
                    timer_OverTime.Stop();
                try
                {
                    if (null != timer_waitTime)
                        timer_waitTime.Stop();
                }
                catch { }
                if (null != timer_OverTime)
                {
                    timer_OverTime.Enabled = false;
                    timer_OverTime.Close();
                }
                // Thread.Abort is what ends a worker that is stuck in one of its spin loops, since
                // those loops have no exit of their own.
                if (UpdataThread.IsAlive)
                    UpdataThread.Abort();
                richTextBoxRunResult.Text += "通讯响应超时\n";
                // The message comes from UpdataWorkStep as left by the aborted thread. For
                // example, a timeout while frames are being written, at step 7, reports that the
                // program update failed.
                switch (UpdataWorkStep)
                {
                    case 1: richTextBoxRunResult.Text += "与芯片连接失败\n"; break;
                    case 2: richTextBoxRunResult.Text += "波特率设置失败\n"; break;
                    case 3: richTextBoxRunResult.Text += "型号匹配失败\n"; break;
                    case 4: richTextBoxRunResult.Text += "读取固件版本号失败\n"; break;
                    case 5: richTextBoxRunResult.Text += "擦除失败\n"; break;
                    case 6: richTextBoxRunResult.Text += "基地址设置失败\n"; break;
                    case 7: richTextBoxRunResult.Text += "程序更新失败\n"; break;
                    case 8: richTextBoxRunResult.Text += "SUM校验失败\n"; break;
                    case 9: richTextBoxRunResult.Text += "退出烧写模式失败\n"; break;
                    default: break;
                }
                // The receive threshold is set back to one byte so that the next session is handed
                // each incoming byte.
                serialPort1.ReceivedBytesThreshold = 1;

            }
            catch (Exception ex)
            {
                mForm.messageBoxShowStr(LOG_LEVEL.ERROR, ex.Message.ToString());
            }

        }

        /// <summary>
        /// 通讯间隔分析计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_AnalysisInterval_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// RST时间计时器回调函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_waitTime_Tick(object sender, EventArgs e)
        {
            // Writing DEAL_FAIL releases the spin in the waiting helpers, and the step loop then
            // counts it as a failed try. Once ReSendTime reaches 3 the tick writes nothing, so
            // only the overtime timer can end a wait that gets no reply.
            if (ReSendTime < 3)
            {
                Log.LOGW("timer_waitTime_Tick  ReSendTime = " + ReSendTime);
                ReceResult = DEAL_FAIL;
            }
        }

        /// <summary>
        /// 等待串口数据计时响应函数
        /// </summary>
        private void WaitingReceive()
        {
            // A new timer is created on each call, and timer_waitTime always refers to the latest
            // one, which is the one the stop code elsewhere reaches.
            timer_waitTime = new System.Timers.Timer();
            timer_waitTime.Elapsed += new System.Timers.ElapsedEventHandler(timer_waitTime_Tick);
            Log.LOGD("WaitingReceive is called.");
            //根据芯片及波特率，设定响应计时器时长
            if (CurrentIC.ICType == "92L")
            {
                // Chips whose type is "92L" get a fixed 400 ms reply window whatever the baud.
                timer_waitTime.Interval = 400;
            }
            else
            {
                //根据波特率计算理论时间1位=1/波特率==1/波特率*10-6*10位*10^3 +通讯响应时间
                if (Convert.ToInt32(comboBoxSeriaBaud.Text) >= 9600)
                {
                    // Integer arithmetic truncates at each step. At 9600 baud this is 1000000/9600
                    // = 104, times 100 = 10400, divided by 1000 = 10, plus 80 = 90 ms. At 115200
                    // it is 8, then 800, then 0, plus 80 = 80 ms, so faster rates fall back to the
                    // 80 ms margin.
                    timer_waitTime.Interval = 1000000 / Convert.ToInt32(comboBoxSeriaBaud.Text) * 10 * 10 / 1000 + 80;
                }
                else
                {
                    // Below 9600 baud a flat 350 ms window is used instead of the formula.
                    timer_waitTime.Interval = 350;
                }
            }

            // The spin below exits as soon as ReceResult is non-zero, whether a reply or this
            // timer's tick set it. The caller must clear ReceResult to 0 before calling, or the
            // wait ends at once.
            timer_waitTime.Start();
            timer_waitTime.Enabled = true;

            //等待通讯计时器计时完成
            while (ReceResult == 0)
            {

            }
            // Leftover bytes from the reply are dropped, so the next command starts with an empty
            // receive list. Any error from that clear is ignored.
            timer_waitTime.Enabled = false;
            timer_waitTime.Stop();
            try
            {
                if (UartDataList.ToArray().Length != 0)
                {
                    UartDataList.Clear();
                }
            }
            catch { }
        }
        /// <summary>
        /// 擦除IC独立计时
        /// </summary>
        /// <param name="size"></param>
        private void WaitingReceiveSet(double size)
        {
            // Works like WaitingReceive, but the window is CurrentIC.OverTime scaled by size for
            // every chip type and baud. For example, an OverTime of 1000 and a size of 0.7 give
            // 700 ms.
            timer_waitTime = new System.Timers.Timer();
            timer_waitTime.Elapsed += new System.Timers.ElapsedEventHandler(timer_waitTime_Tick);
            Log.LOGD("WaitingReceiveSet is called.");
            //根据芯片及波特率，设定响应计时器时长
            if (CurrentIC.ICType == "92L")
            {
                timer_waitTime.Interval = CurrentIC.OverTime * size;
            }
            else
            {
                //根据波特率计算理论时间1位=1/波特率==1/波特率*10-6*10位*10^3 +通讯响应时间
                if (Convert.ToInt32(comboBoxSeriaBaud.Text) < 9600)
                {
                    timer_waitTime.Interval = CurrentIC.OverTime * size;
                }
                else
                {
                    timer_waitTime.Interval = CurrentIC.OverTime * size;
                }
            }
            timer_waitTime.Start();
            timer_waitTime.Enabled = true;

            //等待通讯计数器计时完成
            while (ReceResult == 0)
            {

            }
            timer_waitTime.Enabled = false;
            timer_waitTime.Stop();
            try
            {
                if (UartDataList.ToArray().Length != 0)
                {
                    UartDataList.Clear();
                }
            }
            catch { }
        }/// <summary>
         /// 把CRC计时放到一个单独的函数里面去 区分升级数据大小，给以不同的等待校验时间
         /// </summary>
         /// <param name="count"></param>
        private void WaitingReceiveCRC(int count)
        {
            // The wait is scaled by one unit per 1280 bytes of image, with at least one unit. For
            // example, 6400 bytes gives 5 units, which at 115200 baud is 80 ms times 5 = 400 ms.
            // The 92L case is 400 ms times 5 = 2000 ms.
            count = count / 1280;
            if (count < 1)
                count = 1;
            timer_waitTime = new System.Timers.Timer();
            timer_waitTime.Elapsed += new System.Timers.ElapsedEventHandler(timer_waitTime_Tick);
            Log.LOGD("WaitingReceiveSet is called.");
            //根据芯片及波特率，设定响应计时器时长
            if (CurrentIC.ICType == "92L")
            {
                timer_waitTime.Interval = 400 * count;
            }
            else
            {
                //根据波特率计算理论时间1位=1/波特率==1/波特率*10-6*10位*10^3 +通讯响应时间
                if (Convert.ToInt32(comboBoxSeriaBaud.Text) >= 9600)
                {
                    // The base window uses the same baud formula as WaitingReceive, multiplied by
                    // the size units.
                    timer_waitTime.Interval = (1000000 / Convert.ToInt32(comboBoxSeriaBaud.Text) * 10 * 10 / 1000 + 80) * count;
                }
                else
                {
                    timer_waitTime.Interval = 350 * count;
                }
            }

            timer_waitTime.Start();
            timer_waitTime.Enabled = true;

            //等待通讯计时器计时完成
            while (ReceResult == 0)
            {

            }
            timer_waitTime.Enabled = false;
            timer_waitTime.Stop();
            try
            {
                if (UartDataList.ToArray().Length != 0)
                {
                    UartDataList.Clear();
                }
            }
            catch { }
        }
        #region 控件回调函数
        private void buttonToUpdata_Click(object sender, EventArgs e)
        {
            // The same handler both starts and stops a session. upadteApp chooses which one by the
            // button colour.
            upadteApp();
        }

        private void upadteApp()
        {
            Log.LOGI("update app is called.");
            #region 针对分频(芯片12M晶振)
            // The matching ICTypeSL entry is the first one whose key appears in the port combo box
            // text. Its OverTime replaces the current chip's value, which in turn sets the waits
            // in WaitingReceiveSet. With an empty port or no current chip the value is left
            // unchanged.
            string portShow = comboBoxCOMx.Text;
            if (!string.IsNullOrEmpty(portShow) && null != CurrentIC)
            {
                foreach (DictionaryEntry s in ICTypeSL)
                {
                    if (comboBoxCOMx.Text.Contains(s.Key.ToString()))
                    {
                        var item = s.Value as ICType;
                        if (null != item)
                        {
                            CurrentIC.OverTime = item.OverTime;
                        }
                        break;
                    }
                }
            }
            #endregion
            // ReceResult is cleared before a new worker starts, so the first wait is not ended by
            // a value left over from the last session.
            ReceResult = 0;
            //查询路径
            String path = BaseAtt.IspPath + "\\" + "用户配置" + ".ini";
            // The settings file is read as key=value lines. A duplicate key makes Hashtable.Add
            // throw, and a line without '=' makes strs[1] go out of range. Both errors are caught
            // and shown, and they can leave FilePath and FileType as they were.
            Hashtable ht = new Hashtable();
            if (System.IO.File.Exists(path))
            {
                try
                {
                    string line = "";
                    string[] strs = new string[2];
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(path))
                    {
                        line = sr.ReadLine();
                        while (line != null)
                        {
                            strs = line.Split('=');
                            ht.Add(strs[0], strs[1]);
                            line = sr.ReadLine();
                        }
                        // Without a FileOpenAddress entry the ISP folder itself is used as the
                        // path, and the File.Exists check below then fails, because it checks for
                        // a file and not a folder.
                        if (ht.ContainsKey("FileOpenAddress"))
                            FilePath = ht["FileOpenAddress"].ToString();
                        else
                            FilePath = BaseAtt.IspPath;
                        if (ht.ContainsKey("FileType"))
                            FileType = ht["FileType"].ToString();
                        else
                            FileType = "HEX";
                    }
                }
                catch (Exception ex)
                {
                    mForm.messageBoxShowStr(LOG_LEVEL.ERROR, ex.Message.ToString());
                }
            }
            else
            {
                // With no settings file, an empty one is created so that the next run takes the
                // read path; FilePath keeps the file loaded before.
                FileStream fs = System.IO.File.Create(path);
                fs.Close();
            }

            // The code boxes are cleared and CodeHex is refilled from the saved path on every
            // click, so the data written is whatever the file holds now. A FileType other than BIN
            // or HEX clears the boxes but leaves CodeHex unchanged.
            if (System.IO.File.Exists(FilePath))
            {
                richTextBoxCode.Text = "";
                richTextBoxAddr.Text = "";
                FileStream Fs = new FileStream(FilePath, FileMode.Open,
                FileAccess.Read);
                if (FileType == "BIN")
                {
                    ReadBinFile(Fs, richTextBoxAddr, richTextBoxCode, CodeHex);

                }
                else if (FileType == "HEX")
                {
                    ReadHexFile(Fs, richTextBoxAddr, richTextBoxCode, CodeHex);
                }
                Fs.Close();

            }
            ProgramCRCCalculat();
            //添加检测CurrentIC.ICRomSize与实际导入的程序大小
            if (CodeHex.ToArray().Length > CurrentIC.ICRomSize)
            {
                // An image larger than CurrentIC.ICRomSize is rejected before any thread starts,
                // whatever state the button is in.
                MessageBox.Show("导入的代码程序超过了IC的ROM的大小");
                mForm.messageBoxShowStr(LOG_LEVEL.INFO, "导入的代码程序超过了IC的ROM的大小");
            }
            else if (updateApptxButton.BackColor == SystemColors.Control)
            {
                Log.LOGI("update app thread is called.");
                // The button colour doubles as the run flag: Control means idle, so a new worker
                // starts and the button turns red.
                UpdataThread = new Thread(new ThreadStart(UpdataWork));
                updateApptxButton.BackColor = System.Drawing.Color.Red;
                UpdataThread.Start();
            }
            else
            {
                // A click while the button is red stops every timer and aborts a live worker. The
                // file has already been reloaded above before this happens.
                updateApptxButton.BackColor = SystemColors.Control;
                Log.LOGI("stop timer is called.");
                timer_AnalysisInterval.Stop();
                timer_Handshake.Stop();
                timer_OverTime.Stop();
                try
                {
                    timer_waitTime.Stop();
                }
                catch { }
                timer_OverTime.Enabled = false;
                timer_OverTime.Close();
                if (UpdataThread.IsAlive)
                    UpdataThread.Abort();
            }
        }


        private void comboBoxForICType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing another chip in the list reloads its settings through SelectNewIC.
            SelectNewIC();
        }
        #endregion
		#region 窗口事件
        private void buttonUpdateIClib_Click(object sender, EventArgs e)
        {
            // Multiselect is on, but only FileName, which is the first selection, is copied.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "请选择MCU库文件";
            ofd.Multiselect = true;//为true表示可以选择多个文件，默认为false
            ofd.Filter = "DB文件|*.db";
            ofd.FilterIndex = 1;
            ofd.RestoreDirectory = true;
            if (DialogResult.OK == ofd.ShowDialog())
            {
                string filePath = ofd.FileName; //可选择多个文件
                string fileName = ofd.SafeFileName;
                string Path = BaseAtt.IspPath + "\\ISP_MCU_Lib.db";
                // The chosen file overwrites ISP_MCU_Lib.db in the ISP folder, and the chip list
                // is then rebuilt from that copy, not from the file that was picked.
                System.IO.File.Copy(filePath, Path, true);
                String fileSite = "data source = " + BaseAtt.IspPath + "\\ISP_MCU_Lib.db";
                SQLiteConnection myConnect = new SQLiteConnection(fileSite);
                //打开数据库、获取全部数据
                myConnect.Open(); //打开数据库                    
                //建立命令对象解释一个SQL语句
                SQLiteCommand myCommand = myConnect.CreateCommand();
                //为命令对象设定要执行的SQL语句
                string commandtext = "select * from " + BaseAtt.IspDbTableName;
                myCommand.CommandText = commandtext;

                //建立SQLLite数据适配器对象解释命令对象的执行结果
                SQLiteDataAdapter adapter = new SQLiteDataAdapter();
                adapter.SelectCommand = myCommand;
                // ds is cleared before the fill, so rows from the old library do not stay next to
                // the new ones.
                ds.Clear();
                adapter.Fill(ds, BaseAtt.IspDbTableName);//在内存中建立一个数据集
                myConnect.Close();
                // Every row of every table in ds adds its ICName to the list, in the order the
                // tables and rows come back.
                comboBoxForICType.Items.Clear();
                foreach (DataTable table in ds.Tables)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        comboBoxForICType.Items.Add(row["ICName"].ToString());
                    }
                }
                // Setting the index to 0 raises SelectedIndexChanged, which selects the first
                // chip. An empty table makes this assignment throw.
                comboBoxForICType.SelectedIndex = 0;
                mForm.messageBoxShowStr(LOG_LEVEL.INFO, "库更新完成IC的ROM的大小");
            }

        }

        #endregion

        private void richTextBoxForListData_VScroll(object sender, EventArgs e)
        {
            // The address box scrolls to the first visible line of the data box, so each address
            // stays beside its data row.
            int firstLineId = GetLineNoVscroll(richTextBoxForListData);
            TrunRowsId(firstLineId, richTextBoxForListAddr);
        }
    }
}
