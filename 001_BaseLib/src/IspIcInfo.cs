namespace BaseLib
{
    /// <summary>
    /// String form of IC_Information's settings, without RealICRomSize; values stay unconverted
    /// until needed.
    /// </summary>
    public class IspIcInfo
    {
        public string ICName; //IC名称
        public string ICType; //IC型号
        public string ICWafer; //IC的wafer
        public string ICIfbName; //IC归属的ifb
        public string ICFrequency; //IC频率 单位 HZ
        public string ICBaseAdress; // IC 映射地址默认为
        public string ICRomSize; // IC Rom大小
        public string ICCore; // IC 核心 Hi3516/Hi3518
        /// <summary>
        /// Frame head and tail are kept as text, where IC_Information holds them as bytes.
        /// </summary>
        public string FrameHead; //帧头
        public string FrameTail;//帧尾
        public string DataLength; //目前默认为1281
        public string CheckType; // 默认都是Sum
        public string DefaultBaud; //默认升级波特率
        public string HandshakeTime; //设定设备握手到响应响应的时间
        public string OverTime; //超时时间 目前不用
        public string CRCFunction; //CRC 校验函数
    }
}
