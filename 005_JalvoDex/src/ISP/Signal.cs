/*
 * Byte constants of the serial bootloader protocol. They cover the frame head and tail, the
 * command codes SendOneCMD puts in a frame's second byte, the reply codes AnalysisData reads from
 * that same position, and the error codes carried in the first data byte of a DEAL_FAIL reply.
 */
namespace JalvoDex.ISP
{
    public class Signal
    {
        public const byte CommunicationCommandHeader = 0x68;  //PC机通讯指令头
        public const byte CommunicationCommandEnd = 0x16;  //PC机通讯指令尾

        public const byte ENTER_BOOTMODE = 0x01;
        //Bootloader模式
        public const byte ENTER_APPMODE = 0x0f; //运行代码模式
        public const byte WRITE_FLASH = 0x22; //写flash
        public const byte SET_ADDRESS = 0x30; //设置地址
        public const byte SET_BAUD = 0x25;  //设置波特率
        public const byte SET_BAUD_SCLINK = 0x35;//设置波特率
        public const byte READ_IC_INF = 0x03; //读ICInformation命令
        public const byte READ_BOOT_CODE_INF = 0x04;  //读取bootcode 信息
        public const byte EARSE_ALL = 0x06;  //擦除所有
        public const byte EARSE_PART = 0x05; //擦除扇区
        public const byte READ_CHECK_CRC = 0x07; //读取CRC
        /*************接收*****************************/
        public const byte DEAL_SUCCESS=0x9f;
        public const byte DEAL_FAIL=0xdf;
        public const byte RETURN_IC_INF=0xa3;
        public const byte RETURN_BOOT_CODE_INF=0xa4;
        public const byte RETURN_CHECK_CRC=0xa7;
        public const byte ERROR_CHECK_FAIL=0x01;
        public const byte ERROR_BURN_FAIL=0x02;
        public const byte ERROR_CMD_FAIL=0x04;
        /// <summary>
        /// Zero also serves as AnalysisData's result when no reply is recognised.
        /// </summary>
        public const byte NO_CMD=0x00;
    }
}
