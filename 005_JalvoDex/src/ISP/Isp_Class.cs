/*
 * Holds the state that the burn thread and the reply path share, and forwards every call to one of
 * two helpers created on first use: OperateMsg gets the commands to send and the received bytes,
 * BurningOperations runs the burn steps. A step clears ReceResult, sends through SendOneCMD,
 * counts itself in isWaitThread and waits on are, then reads ReceResult and UpdataResultInf.
 * Keeping one BurningOperations per instance means every step shares the same two timers.
 */
using BaseLib;
using JalvoDex.Utiles;
using System;
using System.Collections.Generic;
using System.Threading;

namespace JalvoDex.ISP
{
    /// <summary>
    /// 串口通讯类
    /// </summary>
    public class Isp_Class
    {
        /// <summary>
        /// Text of the last reply, such as model, version or sum in hex, or the timeout text set by
        /// WaitingReceive.
        /// </summary>
        public String UpdataResultInf = "";//单帧回复的信息
        /// <summary>
        /// Reply code of the last frame as the steps read it: 0 means none yet, 0x9F success, 0xDF
        /// failure or timeout, while 0xA3, 0xA4 and 0xA7 carry model, version and sum.
        /// </summary>
        public Byte ReceResult = 0;//单帧回复错误码
        /// <summary>
        /// Auto-reset, so each Set releases one waiting step and the event closes again.
        /// </summary>
        public AutoResetEvent are = new AutoResetEvent(false);//包含一个布尔（true、false）变量 
        /// <summary>
        /// Raised before each wait by the steps and cleared to 0 by the overtime handler.
        /// </summary>
        public Int32 isWaitThread = 0;//等待信号数
        public ISPBurn ispBurn = null;//ISP类
        private OperateMsg oMsg = null;//指令类
        private BurningOperations bOperations = null;//烧录操作类
        public List<Byte> tempList = new List<Byte>();//临时储存数据的括帧数据
        public ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        /// <summary>
        /// Set from 1 to 9 by the current step and read by the overtime handler to name the
        /// failure.
        /// </summary>
        public Int32 UpdataWorkStep = 0;

        public Isp_Class(ISPBurn ispBurn)
        {
            this.ispBurn = ispBurn;
            this.ISPBootLoaderUserControl = ispBurn.ISPBootLoaderUserControl;
        }

        public Isp_Class()
        {

        }

        /// <summary>
        /// 对象存在性判断
        /// </summary>
        private void bOperationsIsExist()
        {
            // Created once and reused, so the timers and their handlers are not duplicated across
            // steps.
            if (null == this.bOperations)
            {
                this.bOperations = new BurningOperations(this);
            }
        }

        /// <summary>
        /// 对象存在性判断
        /// </summary>
        private void oMsgIsExist()
        {
            if (null == this.oMsg)
            {
                this.oMsg = new OperateMsg(this);
            }
        }

        /// <summary>
        /// 发送一条指令
        /// </summary>
        public void SendOneCMD(UInt32 CMD, UInt32[] DataBuff)
        {
            oMsgIsExist();
            oMsg.SendOneCMD(CMD, DataBuff);
        }

        /// <summary>
        /// 解析的回复的指令
        /// </summary>
        public void serialPort1_DataReceived(Byte[] ReceivedData)
        {
            oMsgIsExist();
            oMsg.serialPort1_DataReceived(ReceivedData);
        }

        
        /// <summary>
        /// 连接串口成功后的几次机会发送DTR/RST指纹
        /// </summary>
        public void seriaOk(System.IO.Ports.SerialPort serialPort1)
        {
            bOperationsIsExist();
            this.bOperations.seriaOk(serialPort1);
        }


        /// <summary>
        /// 通过设置DTR和RTS强制复位目标IC
        /// </summary>
        public void setDtrAndRts(System.IO.Ports.SerialPort serialPort1)
        {
            bOperationsIsExist();
            bOperations.setDtrAndRts(serialPort1);
        }

        /// <summary>
        /// 微控制器握手应答
        /// </summary>
        public DateTime shakeHands(UInt32 overTime)
        {
            bOperationsIsExist();
            return bOperations.shakeHands(overTime);
        }

        /// <summary>
        /// 设置频率
        /// </summary>
        public void setBaudRate(String baudRate)
        {
            bOperationsIsExist();
            bOperations.setBaudRate(baudRate);
        }

        /// <summary>
        /// 读取微控制器型号
        /// </summary>
        public void checkType()
        {
            bOperationsIsExist();
            bOperations.checkType();
        }

        /// <summary>
        /// 读取固件版本号
        /// </summary>
        public void readVersionNum()
        {
            bOperationsIsExist();
            bOperations.readVersionNum();
        }

        /// <summary>
        /// 清除FLASH
        /// </summary>
        public void chipErase(UInt32 startAddress, UInt32 endAddress)
        {
            bOperationsIsExist();
            bOperations.chipErase(startAddress, endAddress);
        }

        /// <summary>
        /// 写入基地址
        /// </summary>
        public void sendBaseAddress(UInt32 startAddress)
        {
            bOperationsIsExist();
            bOperations.sendBaseAddress(startAddress);
        }

        /// <summary>
        /// 发送烧写数据
        /// </summary>
        public void sendMsg(List<Byte> CodeHex)
        {
            bOperationsIsExist();
            bOperations.sendMsg(CodeHex);
        }

        /// <summary>
        /// 校验
        /// </summary>
        public void verifyCRC(List<Byte> CodeHex)
        {
            bOperationsIsExist();
            bOperations.verifyCRC(CodeHex);
        }

        /// <summary>
        /// 退出烧写模式
        /// </summary>
        public void quitBurningMode(DateTime Time_UpdateBefore, List<Byte> CodeHex)
        {
            bOperationsIsExist();
            bOperations.quitBurningMode(Time_UpdateBefore, CodeHex);
        }

        /// <summary>
        /// 关闭烧写模式
        /// </summary>
        public void closeBurningMode()
        {
            // Creates BurningOperations here if no step has run yet.
            bOperationsIsExist();
            bOperations.closeBurningMode();
        }
    }

}
