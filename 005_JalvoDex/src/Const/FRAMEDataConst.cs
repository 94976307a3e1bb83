/*
 * Defines the fields of a data-frame layout used by the frame protocol. Each field has a pair of
 * translation keys, one for its label and one for its description, plus a public length constant.
 * Every label and description property hands its private key to TranslationUtile.GetLanguage on
 * each read, so the text follows the current language. The data-length and checksum regions also
 * offer option lists for byte order and checksum method, built on first read and then cached.
 */
using System;
using BaseLib;

/*
 * 帧协议校验头的数据定义值
 */
namespace JalvoDex.Const
{
    public class FrameDataConst
    {
        #region 帧头（起始符）
        /// <summary>
        /// The private constant is the source-language key; the FrameHeader property below turns it
        /// into display text.
        /// </summary>
        private const string frameHeader = "帧头";
        private const string frameHeaderMsg = "数据帧头部信息";
        /// <summary>
        /// 起始符长度
        /// </summary>
        public const int FrameHeader_Len = 1;
        /// <summary>
        /// Read anew each time rather than cached, so a language switch shows up on the next read.
        /// </summary>
        public static string FrameHeader
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.frameHeader);
            }
        }

        public static string FrameHeaderMsg
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.frameHeaderMsg);
            }
        }
        #endregion

        #region 版本
        /// <summary>
        /// Each region from here on repeats the same pattern: a label key, a description key, a
        /// length constant and two translating properties.
        /// </summary>
        private const string version = "版本";
        private const string version_Msg = "升级扩展时版本信息";
        /// <summary>
        /// 版本信息长度
        /// </summary>
        public const int Version_Len = 1;
        public static string Version
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.version);
            }
        }
        public static string Version_Msg
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.version_Msg);
            }
        }
        #endregion

        #region 命令
        private const string command = "命令";
        private const string command_Msg = "具体帧类型";
        /// <summary>
        /// 命令长度
        /// </summary>
        public const int Command_Len = 1;


        public static string Command
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.command);
            }
        }
        public static string Command_Msg
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.command_Msg);
            }
        }
        #endregion

        #region 数据
        private const string data = "数据";
        private const string data_Msg = "数据";
        /// <summary>
        /// 数据长度
        /// </summary>
        public const int Data_Len = 8;


        public static string Data
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.data);
            }
        }
        public static string Data_Msg
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.data);
            }
        }
        #endregion

        #region 包序列号
        private const string packageSerialNumber = "包序列号";
        private const string packageSerialNumber_Msg = "发送数据时携带的标识";
        /// <summary>
        /// 包序列号长度
        /// </summary>
        public const int PackageSerialNumber_Len = 1;

        public static string PackageSerialNumber
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.packageSerialNumber);
            }
        }
        public static string PackageSerialNumber_Msg
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.packageSerialNumber_Msg);
            }
        }
        #endregion

        #region 包序列号反码
        private const string packageSerialNumberReverse = "包序列号反码";
        /// <summary>
        /// Same text as packageSerialNumber_Msg, so both description properties return the same
        /// translation.
        /// </summary>
        private const string packageSerialNumberComplement_Msg = "发送数据时携带的标识";
        /// <summary>
        /// 包序列号长度
        /// </summary>
        public const int PackageSerialNumberComplement_Len = 1;

        /// <summary>
        /// Label for the complement field; its description property uses the Complement name, but
        /// both belong to this one region.
        /// </summary>
        public static string PackageSerialNumberReverse
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.packageSerialNumberReverse);
            }
        }

        public static string PackageSerialNumberComplement_Msg
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.packageSerialNumberComplement_Msg);
            }
        }
        #endregion

        #region 偏移量
        private const string packageOffset = "包偏移量";
        private const string packageOffset_Msg = "显示数据在源数据上的位置信息";
        /// <summary>
        /// 偏移量长度
        /// </summary>
        public const int PackageOffset_Len = 4;

        public static string PackageOffset
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.packageOffset);
            }
        }
        public static string PackageOffset_Msg
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.packageOffset_Msg);
            }
        }
        #endregion

        #region 数据长度
        private const string dataLen = "数据长度";
        private const string dataLen_Msg = "一帧中数据的长度";
        /// <summary>
        /// 数据长度长度
        /// </summary>
        public const int DataLen_Len = 8;

        public static string DataLen
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.dataLen);
            }
        }
        public static string DataLen_Msg
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.dataLen_Msg);
            }
        }
        /// <summary>
        /// Cache for DataLen_List; null until its first read.
        /// </summary>
        private static string[] dataLen_List;
        /// <summary>
        /// Filled once with the two byte-order choices in the order shown, so index 0 is big-endian
        /// and index 1 is little-endian; the labels keep the language active at first read, and
        /// every caller gets the same array.
        /// </summary>
        public static string[] DataLen_List
        {
            get
            {
                if (null == dataLen_List)
                    dataLen_List = new string[]
                    {
                        TranslationUtile.GetLanguage("大端"),
                        TranslationUtile.GetLanguage("小端")
                    };
                return dataLen_List;
            }
        }
        #endregion

        #region 校验和
        private const string checkSum = "校验和";
        private const string checkSum_Msg = "用于校验数据的完整性";
        /// <summary>
        /// 校验序列长度
        /// </summary>
        public const int CheckSum_Len = 1;

        public static string CheckSum
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.checkSum);
            }
        }
        public static string CheckSum_Msg
        {
            get
            {
                return TranslationUtile.GetLanguage(FrameDataConst.checkSum_Msg);
            }
        }


        /// <summary>
        /// Cache for CheckSum_List; null until its first read.
        /// </summary>
        private static string[] checkSum_List;
        /// <summary>
        /// Holds four checksum methods in this order: a sum over the data, CRC16-XMODEM, a
        /// frame-data sum taken with a remainder, and CRC32. Like DataLen_List, it is built once,
        /// so its labels keep the language active on first read.
        /// </summary>
        public static string[] CheckSum_List
        {
            get
            {
                if (null == checkSum_List)
                    checkSum_List = new string[]
                    {
                        TranslationUtile.GetLanguage("数据累加和校验"),
                        TranslationUtile.GetLanguage("数据CRC16-XMODEM"),
                        TranslationUtile.GetLanguage("帧数据累加求余校验"),
                        TranslationUtile.GetLanguage("CRC32校验")
                    };
                return checkSum_List;
            }
        }
        #endregion
    }
}
