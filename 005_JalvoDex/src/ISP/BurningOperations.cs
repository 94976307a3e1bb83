/*
 * Drives the serial bootloader burn of a target chip, with one blocking method per protocol step.
 * ISPBurn.UpdataWork calls them in order on its worker thread: reset via DTR/RTS, handshake, chip
 * type, baud rate, version, erase, base address, data frames, sum check, quit. Each step sets
 * ispClass.UpdataWorkStep, clears ispClass.ReceResult, sends a command through ispClass.SendOneCMD
 * and waits on ispClass.are for the reply code. Two timers run beside the steps: timer_Handshake
 * repeats command 0x01 during the handshake, and timer_OverTime, re-armed by the steps, ends the
 * whole burn through closeBurningMode when a step runs too long. A step that has used up its
 * retries blocks its thread until that timeout aborts it.
 */
using BaseLib;
using JalvoDex.Utiles;
using JalvoDex.Utiles.Log;
using JalvoDex.set;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Timers;

namespace JalvoDex.ISP
{
    /// <summary>
    /// 烧写类
    /// </summary>
    class BurningOperations
    {
        String baudRate = "";//波特率
        /// <summary>
        /// Shared state holder: the reply code, reply text, wait event, wait count and step number
        /// all live on ispClass.
        /// </summary>
        private Isp_Class ispClass = null;
        /// <summary>
        /// Taken from the static field on ISP_BootLoaderUserControl, and each step calls
        /// getCurrentIC when it runs, so OverTime, HandshakeTime, DataLength and the other settings
        /// come from the IC selected at that moment.
        /// </summary>
        private IspIcMessage ispIcMessage = null;
        /// <summary>
        /// Fires every 30 ms during shakeHands, each tick sending command 0x01 until the handshake
        /// count is reached.
        /// </summary>
        private System.Timers.Timer timer_Handshake = new System.Timers.Timer();  //握手时序定时器
        /// <summary>
        /// Its interval is the current IC's OverTime, or the handshake's seconds in shakeHands;
        /// when it elapses the burn is ended and the failing step is logged.
        /// </summary>
        private System.Timers.Timer timer_OverTime = new System.Timers.Timer();   //通讯响应超时定时器

        /// <summary>
        /// Chains to the parameterless constructor so both timer handlers are attached before any
        /// step can start a timer.
        /// </summary>
        public BurningOperations(Isp_Class ispClass)
            : this()
        {
            this.ispClass = ispClass;
            this.ispIcMessage = ISP_BootLoaderUserControl.ispIcMessage;
        }

        public BurningOperations()
        {
            this.timer_Handshake.Elapsed += new ElapsedEventHandler(this.timer_Handshake_Tick);
            this.timer_OverTime.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_OverTime_Tick);
        }

        /// <summary>
        /// 时序计时器
        /// </summary>
        private void timer_Handshake_Tick(object sender, System.EventArgs e)
        {
            #region 时序
            try
            {
                // Runs on a thread-pool thread each time the timer elapses, repeating the
                // handshake probe 0x01 until shakeHands stops the timer.
                ispClass.SendOneCMD(1, null);
            }
            catch (Exception ex)
            {
                OutPutLog.Messsge(LOG_LEVEL.ERROR, ex.Message.ToString(), ex);
                // A failing send stops the timer so the error is not logged again every 30 ms;
                // shakeHands keeps waiting and the overtime timer then ends the burn.
                if (null != timer_Handshake) timer_Handshake.Stop();
            }
            #endregion

        }
 
        /// <summary>
        /// 响应超时计时器
        /// </summary>
        private void timer_OverTime_Tick(object sender, System.EventArgs e)
        {
            #region 响应超时
            try
            {
                // closeBurningMode comes first: it stops both timers, releases the SendMsg busy
                // flag and aborts the burn thread, which may be blocked in a wait or in a one-hour
                // sleep.
                closeBurningMode();
                OutPutLog.LOGI(TranslationUtile.GetLanguage("通讯响应超时"));
                // UpdataWorkStep tells which step was running; values 1 to 9 are the ones the step
                // methods set, e.g. 5 while chipErase is retrying gives the erase-failure message,
                // and any other value adds no message.
                switch (ispClass.UpdataWorkStep)
                {
                    case 0x01: OutPutLog.LOGI(TranslationUtile.GetLanguage("与芯片连接失败")); break;
                    case 0x02: OutPutLog.LOGI(TranslationUtile.GetLanguage("波特率设置失败")); break;
                    case 0x03: OutPutLog.LOGI(TranslationUtile.GetLanguage("型号匹配失败")); break;
                    case 0x04: OutPutLog.LOGI(TranslationUtile.GetLanguage("读取固件版本号失败")); break;
                    case 0x05: OutPutLog.LOGI(TranslationUtile.GetLanguage("擦除失败")); break;
                    case 0x06: OutPutLog.LOGI(TranslationUtile.GetLanguage("基地址设置失败")); break;
                    case 0x07: OutPutLog.LOGI(TranslationUtile.GetLanguage("程序更新失败")); break;
                    case 0x08: OutPutLog.LOGI(TranslationUtile.GetLanguage("SUM校验失败")); break;
                    case 0x09: OutPutLog.LOGI(TranslationUtile.GetLanguage("退出烧写模式失败")); break;
                }
                this.ispClass.ISPBootLoaderUserControl.SPO.serialPortRecover();
                // The serial port is restored and the wait count cleared, since an aborted thread
                // can leave increments it never gave back.
                this.ispClass.isWaitThread = 0;
            }
            catch (Exception ex)
            {
                OutPutLog.Messsge(LOG_LEVEL.ERROR, ex.Message.ToString(), ex);
                throw ex;
            }
            #endregion
        }

        /// <summary>
        /// 重置通讯超时
        /// </summary>
        private void timer_OverTime_Reset()
        {
            // Close only drops the running countdown (Dispose, not Close, marks the timer
            // disposed), so the following lines can set its Interval and Start it again; the
            // restart clears any time already counted, so each step gets the full OverTime.
            this.timer_OverTime.Close();
            this.timer_OverTime.Enabled = false;
            this.timer_OverTime.Stop();
            // OverTime is used directly as milliseconds here, whereas shakeHands multiplies its
            // seconds argument by 1000.
            this.timer_OverTime.Interval = (this.ispIcMessage.getCurrentIC().OverTime);
            this.timer_OverTime.Start();
        }

        /// <summary>
        /// 等待接受数据
        /// </summary>
        private void WaitingReceive()
        {
            Interlocked.Increment(ref ispClass.isWaitThread);
            
            // Waits at most a third of OverTime, e.g. OverTime 3000 gives 1000 ms, so several
            // timed-out attempts fit inside one overtime window.
            ispClass.are.WaitOne((Int32)this.ispIcMessage.getCurrentIC().OverTime/3);
            // ReceResult still 0 means no reply arrived in time, because the callers clear it
            // before sending; it becomes 0xDF with a timeout text so the retry loops treat silence
            // like an error reply. The wait count is given back only on this path.
            if ((byte)0 == ispClass.ReceResult)
            {
                Interlocked.Decrement(ref ispClass.isWaitThread);
                this.ispClass.ReceResult = (byte)0xDF;
                this.ispClass.UpdataResultInf = TranslationUtile.GetLanguage("回应超时!");
            }
        }

        /// <summary>
        /// 连接串口成功后的几次机会发送DTR/RST指纹
        /// </summary>
        public void seriaOk(System.IO.Ports.SerialPort serialPort1)
        {
            // Resets the target first and gives it 150 ms before probing.
            setDtrAndRts(serialPort1);
            Thread.Sleep(150);
            Int32 count = 0;
            Int32 max = 10;
            // Sends at most 10 probes about 10 ms apart; the loop stops as soon as the receive
            // side changes BaseAtt.serialMode from TEST.
            while (count < max && BaseAtt.serialMode == SERIAL_TEST_MODE.TEST)
            {
                ispClass.SendOneCMD(0x01, null);
                Thread.Sleep(10);
                count++;
            }
        }

        /// <summary>
        /// 通过设置DTR和RTS强制复位目标IC
        /// </summary>
        public void setDtrAndRts(System.IO.Ports.SerialPort serialPort1)
        {
            // The prompt is logged even when the port is null or closed; in that case no line is
            // toggled.
            OutPutLog.LOGI(TranslationUtile.GetLanguage("开始连接IC...\n请复位目标IC..."));
            if (null == serialPort1 || !serialPort1.IsOpen)
            {
                return;
            }
            // Two high/low pulses on DTR and RTS, 20 ms per level, leaving both lines low at the
            // end.
            serialPort1.DtrEnable = true;
            serialPort1.RtsEnable = true;
            Thread.Sleep(20);
            serialPort1.DtrEnable = false;
            serialPort1.RtsEnable = false;
            Thread.Sleep(20);
            serialPort1.DtrEnable = true;
            serialPort1.RtsEnable = true;
            Thread.Sleep(20);
            serialPort1.DtrEnable = false;
            serialPort1.RtsEnable = false;
        }
  
        /// <summary>
        /// 微控制器握手应答
        /// </summary>
        public DateTime shakeHands(UInt32 overTime)
        {
            // Cleared so an earlier 0x9F is not counted as a handshake reply.
            ispClass.ReceResult = 0x00;
            this.timer_Handshake.Interval = 30;            //定时器间隔为30ms
            this.timer_Handshake.Start();                    //开启定时器
            // overTime is in seconds here, e.g. 5 gives a 5000 ms window for the whole handshake.
            this.timer_OverTime.Interval = (overTime * 1000);
            this.timer_OverTime.Start();

            Int32 index = 0;
            ispClass.UpdataWorkStep = 1;
            while (true)
            {
                if (index < ispIcMessage.getCurrentIC().HandshakeTime)
                {
                    Interlocked.Increment(ref ispClass.isWaitThread);
                    // Waits without a limit; a handshake that gets no replies ends only when the
                    // overtime timer aborts this thread.
                    ispClass.are.WaitOne();
                    // Only 0x9F replies count; HandshakeTime of them are needed, e.g. 3 means
                    // three acknowledged probes before success is logged.
                    if (0x9F == ispClass.ReceResult)
                    {
                        ispClass.ReceResult = (byte)0x00;
                        index++;
                    }
                }
                else
                {
                    this.timer_Handshake.Stop();                     //关闭定时器
                    OutPutLog.LOGI(TranslationUtile.GetLanguage("IC进入烧写模式成功"));
                    // The overtime timer keeps running and the next step re-arms it; the returned
                    // time is the start point for the duration logged by quitBurningMode.
                    return DateTime.Now;
                }
            }
        }

        /// <summary>
        /// 设置频率
        /// </summary>
        public void setBaudRate(String baudRate)
        {
            this.baudRate = baudRate;
            ispClass.UpdataWorkStep = 2;
            // The baud rate goes out as four big-endian bytes, e.g. 115200 = 0x0001C200 gives
            // 0x00, 0x01, 0xC2, 0x00.
            UInt32[] szDataBuff = new UInt32[4];

            //设置波特率
            szDataBuff[0] = (byte)(Convert.ToUInt32(baudRate) / (16777216) % (256));
            szDataBuff[1] = (byte)(Convert.ToUInt32(baudRate) / (65536) % (256));
            szDataBuff[2] = (byte)(Convert.ToUInt32(baudRate) / (256) % (256));
            szDataBuff[3] = (byte)(Convert.ToUInt32(baudRate) % (256));
           
            Thread.Sleep(20);
            Int32 count = 0;
            this.timer_OverTime_Reset();

            // Command 0x35 announces the new rate; its reply is awaited with no time limit and its
            // code is not checked, so only the overtime timer guards this wait.
            ispClass.SendOneCMD(0x35, szDataBuff);
            Interlocked.Increment(ref ispClass.isWaitThread);
            ispClass.are.WaitOne();

            szDataBuff = new UInt32[2];
            // The next command carries the clock divisor ICFrequency / baud as two bytes, high
            // then low, e.g. 24000000 / 115200 = 208 (fraction dropped) gives 0x00, 0xD0.
            szDataBuff[0] = (byte)(ispIcMessage.getCurrentIC().ICFrequency / Convert.ToUInt32(baudRate) / 256);
            szDataBuff[1] = (byte)(ispIcMessage.getCurrentIC().ICFrequency / Convert.ToUInt32(baudRate) % 256);
            count = 0;
            // One overtime window covers all attempts of command 0x25, not each attempt.
            this.timer_OverTime_Reset();
            while (true)
            {
                ispClass.ReceResult = 0x00;
                ispClass.SendOneCMD(0x25, szDataBuff);
                WaitingReceive();

                // count tallies 0xDF results. After the third, the next pass still sends once more
                // and then sleeps an hour, so the thread waits for the overtime handler to abort
                // it. A reply that is neither 0xDF nor 0x9F is resent without counting. checkType,
                // readVersionNum, chipErase, sendBaseAddress, verifyCRC and quitBurningMode retry
                // the same way.
                if (count < 3)
                {
                    if (ispClass.ReceResult == 0xDF)
                    {
                        count++;
                        OutPutLog.LOGI(ispClass.UpdataResultInf + "\n" + //时钟校验错误，正在重发初始化时钟
                            TranslationUtile.GetLanguage("再次尝试设置波特率"));
                    }
                    else if (ispClass.ReceResult == 0x9F)
                    {
                        OutPutLog.LOGI(TranslationUtile.GetLanguage("波特率设置成功"));
                        return;
                    }
                }
                else
                {
                    Thread.Sleep(3600000);
                }
            }
        }
  
        /// <summary>
        /// 读取微控制器型号
        /// </summary>
        public void checkType()
        {
            Int32 count = 0;
            ispClass.UpdataWorkStep = 3;
            // One overtime window covers all attempts of the model query.
            this.timer_OverTime_Reset();
            while (true)
            {
                ispClass.ReceResult = 0x00;
                ispClass.SendOneCMD(0x03, null);
                WaitingReceive();

                if (count < 3)
                {
                    if (ispClass.ReceResult == 0xDF)
                    {
                        count++;
                        OutPutLog.LOGI(ispClass.UpdataResultInf + "\n" +
                            TranslationUtile.GetLanguage("再次尝试读取芯片型号"));
                    }
                    else if (ispClass.ReceResult == 0xA3)
                    {
                        // 0xA3 carries the model text in UpdataResultInf; an empty text falls back
                        // to the configured ICName.
                        String type = ispClass.UpdataResultInf;
                        if (String.IsNullOrEmpty(type))
                        {
                            type = ispIcMessage.getCurrentIC().ICName;
                        }
                        OutPutLog.LOGI(TranslationUtile.GetLanguage("芯片型号:") + type);
                        // The comparison is against ICIfbName, not ICName, so the fallback passes
                        // only when the two names are equal; a mismatch blocks the thread until
                        // the overtime timer ends the burn.
                        if (!type.Equals(ispIcMessage.getCurrentIC().ICIfbName))
                        {
                            OutPutLog.LOGI(TranslationUtile.GetLanguage("芯片型号选择错误"));
                            Thread.Sleep(3600000);
                        }
                        return;
                    }
                }
                else
                {
                    Thread.Sleep(3600000);
                }
            }
        }

        /// <summary>
        /// 读取固件版本号
        /// </summary>
        public void readVersionNum()
        {
            Int32 count = 0;
            ispClass.UpdataWorkStep = 4;
            this.timer_OverTime_Reset();
            while (true)
            {
                ispClass.ReceResult = 0x00;
                // 0xA4 is the version reply; its text is only logged.
                ispClass.SendOneCMD(0x04, null);
                WaitingReceive();

                if (count < 3)
                {
                    if (ispClass.ReceResult == 0xDF)
                    {
                        count++;
                        OutPutLog.LOGI(ispClass.UpdataResultInf + "\n" +
                            TranslationUtile.GetLanguage("再次尝试读取固件版本号"));
                    }
                    else if (ispClass.ReceResult == 0xA4)
                    {
                        OutPutLog.LOGI(TranslationUtile.GetLanguage("固件版本号:") + ispClass.UpdataResultInf);
                        return;
                    }
                }
                else
                {
                    Thread.Sleep(3600000);
                }
            }
        }

        /// <summary>
        /// 清除FLASH
        /// </summary>
        /// <param name="startAddress"></param>
        /// <param name="endAddress"></param>
        public void chipErase(UInt32 startAddress, UInt32 endAddress)
        {
            ispClass.UpdataWorkStep = 5;
            Int32 count = 0;
            UInt32[] szDataBuff = new UInt32[2];
            szDataBuff[0] = startAddress;
            szDataBuff[1] = endAddress;
            while (true)
            {
                // Re-armed on every attempt, so each erase try gets a full OverTime window.
                this.timer_OverTime_Reset();
                ispClass.ReceResult = 0x00;
                // With BurnConfig.Erase set, command 0x06 goes out without a range; otherwise 0x05
                // carries start and end address as whole 32-bit values, not split into bytes like
                // the other buffers.
                if (BurnConfig.Erase)
                {
                      ispClass.SendOneCMD(0x06, null);
                }
                else
                {
                     ispClass.SendOneCMD(0x05, szDataBuff);
                }
           
                WaitingReceive();

                if (count < 3)
                {
                    if (ispClass.ReceResult == 0xDF)
                    {
                        count++;
                        OutPutLog.LOGI(ispClass.UpdataResultInf + "\n" + //擦除失败，芯片是否加密
                            TranslationUtile.GetLanguage("芯片是否加密\n再次尝试擦除"));
                    }
                    else if (ispClass.ReceResult == 0x9F)
                    {
                        OutPutLog.LOGI(TranslationUtile.GetLanguage("擦除成功"));
                        return;
                    }
                }
                else
                {
                    Thread.Sleep(3600000);
                }
            }
        }

        /// <summary>
        /// 写入基地址
        /// </summary>
        public void sendBaseAddress(UInt32 startAddress)
        {
            Int32 count = 0;
            this.timer_OverTime_Reset();
            // Big-endian bytes of the address, e.g. 0x08001000 gives 0x08, 0x00, 0x10, 0x00; each
            // part is below 256, so Convert.ToByte cannot overflow.
            UInt32[] szDataBuff = new UInt32[] 
            {   
                Convert.ToByte(startAddress / (65536) / 256), 
                Convert.ToByte(startAddress / (65536) % (256)),
                Convert.ToByte(startAddress % (65536) / 256), 
                Convert.ToByte(startAddress % (65536) % 256), 
            };
            ispClass.UpdataWorkStep = 6;
            while (true)
            {
                ispClass.ReceResult = 0x00;
                ispClass.SendOneCMD(0x30, szDataBuff);
                WaitingReceive();

                // Logged on every attempt, before the result is looked at.
                OutPutLog.LOGI(TranslationUtile.GetLanguage("设置基地址:") + startAddress.ToString("X"));
                if (count < 3)
                {
                    if (ispClass.ReceResult == 0xDF)
                    {
                        count++;
                        OutPutLog.LOGI(ispClass.UpdataResultInf + "\n" +
                            TranslationUtile.GetLanguage("再次设置基地址"));
                    }
                    else if (ispClass.ReceResult == 0x9F)
                    {
                        OutPutLog.LOGI(ispClass.UpdataResultInf + TranslationUtile.GetLanguage("基地址设置成功"));
                        return;
                    }
                }
                else
                {
                    Thread.Sleep(3600000);
                }
            }
        }
    
        /// <summary>
        /// 发送烧写数据
        /// </summary>
        public void sendMsg(List<Byte> CodeHex)
        {
            ispClass.UpdataWorkStep = 7;
            Int32 count = 0;
            Int32 index = 0;
            // finishIndex is the last byte position, so the bytes still to send are finishIndex -
            // index + 1.
            Int32 finishIndex = CodeHex.ToArray().Length - 1;
            while (true)
            {
                // Re-armed per frame, so a long image is not bound by a single OverTime window.
                this.timer_OverTime_Reset();
                ispClass.ReceResult = 0x00;//设置缓冲区为没有数据接收
                // A full frame of DataLength bytes goes out while more than DataLength remain,
                // else the rest goes as the last frame. E.g. 1000 bytes with DataLength 256 give
                // frames at 0, 256, 512 and a last 232-byte frame at 768; with exactly 512 bytes
                // the second 256-byte frame is already the last.
                if (finishIndex - index + 1 > ispIcMessage.getCurrentIC().DataLength)   //发送数据
                {
                    UInt32[] szDataBuff = new UInt32[ispIcMessage.getCurrentIC().DataLength];

                    for (Int32 i = 0; i < szDataBuff.Length; i++)
                    {
                        szDataBuff[i] = CodeHex[index + i];
                    }
                    ispClass.SendOneCMD(0x22, szDataBuff);   //发送当前长度为Data_Length
                }
                else        //发送数据                     
                {
                    UInt32[] szDataBuff = new UInt32[(finishIndex - index + 1)];

                    for (Int32 i = 0; i < szDataBuff.Length; i++)  //发送最后剩余的数据
                    {
                        szDataBuff[i] = CodeHex[index + i];
                    }
                    ispClass.SendOneCMD(0x22, szDataBuff);    //发送当前长度为(Code_Finish - Code_Index +1)
                }

                WaitingReceive();
                if (count < 3)
                {
                    if (ispClass.ReceResult == 0x9F)
                    {
                        // On 0x9F the progress bar moves one frame and count starts again, so the
                        // three-retry limit applies per frame.
                        this.ispClass.ISPBootLoaderUserControl.updateProgressBar();
                        count = 0;
                        if (finishIndex - index + 1 > ispIcMessage.getCurrentIC().DataLength)   //发送数据
                        {
                            index = index + ispIcMessage.getCurrentIC().DataLength; //跳转到下一帧数据
                        }
                        else
                        {
                            // After the last frame the step number moves on to 8.
                            ispClass.UpdataWorkStep++;
                            return;
                        }
                    }
                    else if (ispClass.ReceResult == 0xDF)
                    {
                        // 0xDF resends the same frame, as index is left unchanged.
                        count++;
                        OutPutLog.LOGI(ispClass.UpdataResultInf + "\n" +
                            TranslationUtile.GetLanguage("发送失败，重发此帧数据:") + Convert.ToString(index, 16));
                    }

                }
                else
                {
                    Thread.Sleep(3600000);
                }
            }
        }

        /// <summary>
        /// 校验码
        /// </summary>
        public void verifyCRC(List<Byte> CodeHex)
        {
            ispClass.UpdataWorkStep = 8;
            // The check runs only when CRCFunction is exactly the string "true"; otherwise the
            // step number is set and nothing is sent.
            if (ispIcMessage.getCurrentIC().CRCFunction == "true")
            {
                Int32 count = 0;
                UInt32 sumCheck = 0;
                for (Int32 x = 0; x < CodeHex.Count; x++)
                {
                    sumCheck += ((List<Byte>)CodeHex)[x];
                }
                // 1 + ~sum is the two's-complement negation of the byte sum, e.g. bytes 0x01 and
                // 0x02 sum to 3 and give 0xFFFFFFFD, sent as four big-endian bytes.
                sumCheck = (1 + ~sumCheck);
                UInt32[] szDataBuff = new UInt32[4];
                szDataBuff[0] = (byte)(sumCheck / 16777216 % 256);
                szDataBuff[1] = (byte)(sumCheck / 65536 % 256);
                szDataBuff[2] = (byte)(sumCheck / 256 % 256);
                szDataBuff[3] = (byte)(sumCheck % 256);

                OutPutLog.LOGI(TranslationUtile.GetLanguage("正确SUMCHECK校验结果:") + Convert.ToString(sumCheck, 16));

                this.timer_OverTime_Reset();
                while (true)
                {
                    ispClass.ReceResult = (byte)0x00;
                    // Command 0x07 goes out after the result is cleared, again on each retry.
                    ispClass.SendOneCMD(0x07, szDataBuff);
                    WaitingReceive();

                    if (count < 3)
                    {
                        if (ispClass.ReceResult == 0xDF)
                        {
                            count++;
                            OutPutLog.LOGI(ispClass.UpdataResultInf + "\n" +
                                TranslationUtile.GetLanguage("再次尝试校验SUMCHECK"));
                        }
                        else if (ispClass.ReceResult == 0xA7)
                        {
                            OutPutLog.LOGI(TranslationUtile.GetLanguage("SUMCHECK校验结果:") + ispClass.UpdataResultInf);
                            // 0xA7 carries the chip's sum as hex text. A match ends the loop; a
                            // mismatch blocks until the overtime timer ends the burn. Text that is
                            // not hex throws out to the catch in UpdataWork.
                            if (Convert.ToUInt32(ispClass.UpdataResultInf, 16) == sumCheck)
                            {
                                break;
                            }
                            else
                            {
                                OutPutLog.LOGI(TranslationUtile.GetLanguage("SUMCHECK校验错误"));
                                Thread.Sleep(3600000);
                            }
                        }
                    }
                    else
                    {
                        Thread.Sleep(3600000);
                    }
                }
            }
        }

        /// <summary>
        /// 退出烧写模式
        /// </summary>
        /// <param name="Time_UpdateBefore"></param>
        /// <param name="CodeHex"></param>
        public void quitBurningMode(DateTime Time_UpdateBefore, List<Byte> CodeHex)
        {
            Int32 count = 0;
            ispClass.UpdataWorkStep = 9;
            this.timer_OverTime_Reset();
            while (true)
            {
                ispClass.ReceResult = 0x00;
                ispClass.SendOneCMD(0x0F, null);
                WaitingReceive();

                if (count < 3)
                {
                    if (ispClass.ReceResult == 0xDF)
                    {
                        count++;
                        OutPutLog.LOGI(ispClass.UpdataResultInf + "\n" +
                            TranslationUtile.GetLanguage("再次尝试退出烧写模式"));
                    }
                    else if (ispClass.ReceResult == 0x9F)
                    {
                        // Restoring the button and stopping both timers keeps the overtime handler
                        // from ending a finished burn; UpdataWork's finally releases the busy
                        // flag.
                        this.ispClass.ISPBootLoaderUserControl.updataButtonToUpdataBackColor(SystemColors.Control);
                        this.timer_Handshake.Stop();			 //关闭定时器
                        this.timer_OverTime.Stop();

                        OutPutLog.LOGI(TranslationUtile.GetLanguage("更新成功"));
                        // The duration counts from the end of the handshake, the time shakeHands
                        // returned.
                        TimeSpan sp = System.DateTime.Now.Subtract(Time_UpdateBefore);
                        OutPutLog.LOGI(TranslationUtile.GetLanguage("更新耗时:") + sp.ToString());
                        OutPutLog.LOGI(TranslationUtile.GetLanguage("更新代码量:") + (CodeHex.ToArray().Length).ToString() + "Byte");
                        return;
                    }
                }
                else
                {
                    Thread.Sleep(3600000);
                }
            }
        }

        /// <summary>
        /// 关闭烧录,功能按钮改为烧写
        /// </summary>
        public void closeBurningMode()
        {
            // Reached from the overtime handler and from ISPBurn.updateApp(false); it reaches the
            // control through ispBurn.
            this.ispClass.ispBurn.ISPBootLoaderUserControl.updataButtonToUpdataBackColor(SystemColors.Control);
            if (null != timer_Handshake) timer_Handshake.Stop();             //关闭定时器
            if (null != timer_OverTime) timer_OverTime.Stop();
            if (null != timer_OverTime)
            {
                this.timer_OverTime.Enabled = false;
                this.timer_OverTime.Close();
            }

            // Setting SendMsg to 1 frees the busy flag that UpdataWork took, so a new burn can
            // start.
            this.ispClass.ispBurn.ISPBootLoaderUserControl.SPO.SendMsg = 1;
            // Aborting ends a burn thread that is blocked in a wait or sleep; UpdataWork's finally
            // still runs.
            if (ispClass.ispBurn.UpdataThread.IsAlive) ispClass.ispBurn.UpdataThread.Abort();
        }

    }
}
