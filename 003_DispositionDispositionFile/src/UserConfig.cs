/*
 * Holds a serializable set of serial-port, file, burn and signal settings, together with DataFrame
 * records describing frames to send. UserConfig.Equals compares every setting, comparing the
 * custom-signal table cell by cell and the frame list in order, and Clone copies another
 * instance's values into this one. Several string settings go through TranslationUtile.GetLanguage
 * when read, so comparisons and copies see translated text. Lazy getters swap zero timing values
 * for defaults, and they create an empty table or list on first access, so those reads never give
 * zero or null.
 */
using BaseLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Disposition.DispositionFile
{

    [Serializable]
    public class DataFrame
    {
        private string name;
        private int len;
        private string data;

        public DataFrame() { }
        public DataFrame(string name)
        {
            this.name = name;
        }
        public DataFrame(string name, int len, string data)
        {
            this.name = name;
            this.len = len;
            this.data = data;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Len
        {
            get { return len; }
            set { len = value; }
        }

        public string Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// UserConfig.Equals calls this for each SendDataFrame entry, pairing the two lists by
        /// position.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is DataFrame)) return false;
            if (obj == this) return true;

            DataFrame d = obj as DataFrame;
            // Frames are equal only when name, length and data all match; an unset name or data
            // equals only an unset one.
            if (!string.Equals(name, d.Name) || len != d.Len || !string.Equals(data, d.Data)) return false;

            return true;
        }
    }

    [Serializable]
    public class UserConfig
    {
        public string COMPort = "";                 //串口
        public string BaudRate = "";                //波特率
        public string StopBit = "1";                //停止位
        public string DataBit = "8";                //数据位
        private string parityBit = "无";             //校验位

        public string FilePath = "";                //文件路径
        public string FileType = "";                //文件类型名称
        public string HexRadio = "";                //进制
        public UInt32 RSTTimeWait = 0;              //RST等待
        public UInt32 DelayAwaitTime = 0;           //延时等待
        
        private UInt32 signalAwaitTime = 0;         //读取数据每次接收间隔时间（单位:毫秒）
        private UInt32 signalAwaitTimes = 0;        //读取数据重试次数

        /// <summary>
        /// The getter translates, and the setter translates too, so the stored value is already
        /// translated and is translated again on each read; Equals and Clone both go through this
        /// property.
        /// </summary>
        public string ParityBit
        {
            get
            {
                return TranslationUtile.GetLanguage(parityBit);
            }
            set
            {
                parityBit = TranslationUtile.GetLanguage(value);
            }
        }

        /// <summary>
        /// A stored zero is replaced by 1500 on read and written back to the field, so this getter
        /// never returns 0. Assigning 0 just restores 1500 on the next read.
        /// </summary>
        public UInt32 SignalAwaitTime
        {
            get
            {
                if (signalAwaitTime == 0)
                    signalAwaitTime = 1500;
                return signalAwaitTime;
            }
            set
            {
                signalAwaitTime = value;
            }
        }
        /// <summary>
        /// Works like SignalAwaitTime: a stored zero becomes 3 on read and is kept, so assigning 0
        /// resets the retry count to 3.
        /// </summary>
        public UInt32 SignalAwaitTimes
        {
            get
            {
                if (signalAwaitTimes == 0)
                    signalAwaitTimes = 3;
                return signalAwaitTimes;
            }
            set
            {
                signalAwaitTimes = value;
            }
        }

        public string CRCLoadFile = "";             //装载文件CRC
        public string CRCLoadSize = "";             //文件读取长度CRC
        private string burnTool = "";               //烧录工具
        public string ICType = "";                  //IC信息
        public string AutoBurn = "";                //自动烧录   
               
        private string signalType = "";              //信号类型
        /// <summary>
        /// Unlike ParityBit, only the getter translates; the setter stores the raw value.
        /// </summary>
        public string BurnTool
        {
            get
            {
                return TranslationUtile.GetLanguage(burnTool);
            }
            set
            {
                burnTool = value;
            }
        }
        /// <summary>
        /// Translated on read only, like BurnTool.
        /// </summary>
        public string SignalType
        {
            get
            {
                return TranslationUtile.GetLanguage(signalType);
            }
            set
            {
                signalType=value;
            }
        }

        private DataTable customSignal = null;      //自定义信号

        public string FactoryType = "";             //厂家类型

        private List<DataFrame> sendDataFrame = null;
        /// <summary>
        /// The first read of a null table creates one with four string columns: Id, SignalName,
        /// SendMsg and ReceiverMsg. The setter does not check columns, and assigning null makes the
        /// next read build a fresh empty table.
        /// </summary>
        public DataTable CustomSignal              //自定义信号
        {
            get
            {
                if (customSignal == null)
                {
                    customSignal = new DataTable();
                    customSignal.Columns.Add(
                        new DataColumn("Id", System.Type.GetType("System.String")));
                    customSignal.Columns.Add(
                        new DataColumn("SignalName", System.Type.GetType("System.String")));
                    customSignal.Columns.Add(
                        new DataColumn("SendMsg", System.Type.GetType("System.String")));
                    customSignal.Columns.Add(
                        new DataColumn("ReceiverMsg", System.Type.GetType("System.String")));
                }
                return customSignal;
            }
            set
            {
                customSignal = value;
            }
        }
        /// <summary>
        /// Created empty on first read, so callers and Equals can use Count without a null check.
        /// </summary>
        public List<DataFrame> SendDataFrame
        {
            get
            {
                if (null == sendDataFrame)
                    sendDataFrame = new List<DataFrame>();
                return sendDataFrame;
            }
            set
            {
                sendDataFrame = value;
            }
        }

        public byte[] FillData = null;
        public string TemplateName = "";            //当前选中模板名称

        public UInt32 BeginAddress = 0;            //起始地址
        public UInt32 EndAddress = 0;              //结尾地址
        public Boolean CoiledSend = false;         //循环发送
        public Boolean Padding = false;            //填补
        public LANGUAGE Language = LANGUAGE.ENGLISH;    //语言
        /// <summary>
        /// Values are read through properties, so defaults and translation apply: a SignalAwaitTime
        /// of 0 on one side equals 1500 on the other. The public string fields are dereferenced
        /// with Equals, so they must not be null. Language is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is UserConfig)) return false;
            if (obj == this) return true;

            UserConfig c = obj as UserConfig;
            if (!COMPort.Equals(c.COMPort)) return false;
            if (!BaudRate.Equals(c.BaudRate)) return false;
            if (!StopBit.Equals(c.StopBit)) return false;
            if (!DataBit.Equals(c.DataBit)) return false;
            if (!ParityBit.Equals(c.ParityBit)) return false;
            if (!FilePath.Equals(c.FilePath)) return false;
            if (!FileType.Equals(c.FileType)) return false;
            if (!HexRadio.Equals(c.HexRadio)) return false;
            if (!RSTTimeWait.Equals(c.RSTTimeWait)) return false;
            if (!DelayAwaitTime.Equals(c.DelayAwaitTime)) return false;
            // Reading this property on both objects can also write the default into their private
            // fields.
            if (!SignalAwaitTime.Equals(c.SignalAwaitTime)) return false;
            if (!SignalAwaitTimes.Equals(c.SignalAwaitTimes)) return false;
            if (!CRCLoadFile.Equals(c.CRCLoadFile)) return false;
            if (!CRCLoadSize.Equals(c.CRCLoadSize)) return false;
            if (!BurnTool.Equals(c.BurnTool)) return false;
            if (!ICType.Equals(c.ICType)) return false;
            if (!AutoBurn.Equals(c.AutoBurn)) return false;
            if (!SignalType.Equals(c.SignalType)) return false;
            if (!FactoryType.Equals(c.FactoryType)) return false;
            if (!TemplateName.Equals(c.TemplateName)) return false;
            if (BeginAddress != c.BeginAddress) return false;
            if (EndAddress != c.EndAddress) return false;
            if (CoiledSend != c.CoiledSend) return false;
            if (Padding != c.Padding) return false;
            // Both getters create a table when none exists, so dataTableEqual always receives two
            // tables from this call.
            if (!dataTableEqual(CustomSignal, c.CustomSignal)) return false;

            // Frames are compared in order, so the same frames in a different order make the
            // configs unequal.
            if (SendDataFrame.Count != c.SendDataFrame.Count) return false;
            for(int i=0;i< SendDataFrame.Count;i++)
            {
                if (!SendDataFrame[i].Equals(c.SendDataFrame[i])) return false;
            }

            // If both arrays are null, the configs are equal here; if only one is null, they are
            // not; otherwise the bytes are compared one by one.
            if (FillData == null || c.FillData == null)
            {
                if (FillData != c.FillData) return false;
            }
            else if (!FillData.SequenceEqual(c.FillData)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Returns false if either table is null or if the row counts differ. Columns are counted
        /// from d1 and matched by position, so d2 needs at least as many columns. Each cell is
        /// turned into a string and translated before comparing, so two cells whose translations
        /// match count as equal.
        /// </summary>
        private Boolean dataTableEqual(DataTable d1, DataTable d2)
        {
            if (d1 == null || null == d2) return false;
            if (d1.Rows.Count != d2.Rows.Count) return false;

            for (int i = 0; i < d1.Rows.Count; i++)
            {
                for (int j = 0; j < d1.Columns.Count; j++)
                {
                    string s1 = TranslationUtile.GetLanguage(d1.Rows[i][j].ToString());
                    string s2 = TranslationUtile.GetLanguage(d2.Rows[i][j].ToString());
                    if (!s1.Equals(s2))return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies values from obj into this instance instead of creating a new one; a null obj or
        /// this same instance leaves everything unchanged. Values are read through the getters, so
        /// zero timings arrive as 1500 and 3, and the translated strings are what gets stored.
        /// Language is not copied.
        /// </summary>
        public void Clone(UserConfig obj)
        {
            
            if (null == obj) return;
            if (obj == this) return;
            COMPort = obj.COMPort;
            BaudRate = obj.BaudRate;
            StopBit = obj.StopBit;
            DataBit = obj.DataBit;
            // The setter translates the getter's already-translated value once more before storing
            // it.
            ParityBit = obj.ParityBit;
            FilePath = obj.FilePath;
            FileType = obj.FileType;
            HexRadio = obj.HexRadio;
            RSTTimeWait = obj.RSTTimeWait;
            DelayAwaitTime = obj.DelayAwaitTime;
            SignalAwaitTime = obj.SignalAwaitTime;
            SignalAwaitTimes = obj.SignalAwaitTimes;
            CRCLoadFile = obj.CRCLoadFile;
            CRCLoadSize = obj.CRCLoadSize;
            BurnTool = obj.BurnTool;
            ICType = obj.ICType;
            AutoBurn = obj.AutoBurn;
            SignalType = obj.SignalType;
            FactoryType = obj.FactoryType;
            TemplateName = obj.TemplateName;
            BeginAddress = obj.BeginAddress;
            EndAddress = obj.EndAddress;
            CoiledSend = obj.CoiledSend;
            Padding = obj.Padding;
            // Reading obj.CustomSignal creates a table on obj if it had none. The table, the frame
            // list and FillData are then shared by reference, so changing them through either
            // instance affects both.
            customSignal = obj.CustomSignal;
            sendDataFrame = obj.SendDataFrame;
            FillData = obj.FillData;
         }
    }
}
