using System;
namespace BaseLib
{
   /// <summary>
   /// Chip settings held as numbers; the same fields appear as strings in IspIcInfo.
   /// </summary>
   public class IC_Information
    {
        public string ICName; //IC名称
        public string ICType; //IC型号
        public string ICWafer; //IC的wafer
        public string ICIfbName; //IC归属的ifb
        public UInt32 ICFrequency; //IC频率 单位 HZ
        /// <summary>
        /// Address the chip's memory is mapped at.
        /// </summary>
        public UInt32 ICBaseAdress; // IC 映射地址默认为
        public UInt32 ICRomSize; // IC Rom大小
        /// <summary>
        /// The ROM size actually usable, kept apart from ICRomSize.
        /// </summary>
        public UInt32 RealICRomSize; //IC 可用的Rom大小
        public string ICCore; // IC 核心
        public string CRCFunction; //CRC 校验函数

        public byte FrameHead; //帧头
        public byte FrameTail;//帧尾
        public int DataLength; //目前默认为1281
        public string CheckType; // 默认都是Sum
        public UInt32 DefaultBaud; //默认升级波特率
        public int HandshakeTime; //设定设备握手到响应响应的时间
        public int OverTime; //超时时间 目前不用
    }
}
