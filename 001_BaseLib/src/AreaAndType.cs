/*
 * Plain data holders with get and set properties and no checks: NetInfo carries a MAC and an IP
 * address as strings, and NotifyInfo adds a name, type, enable flag, font color, Chinese and
 * English text, and an area.
 */
namespace BaseLib
{
    public class NetInfo
    {
        private string _MAC;
        public string MAC
        {
            get { return this._MAC; }
            set { this._MAC = value; }
        }

        private string _IPAddr;
        public string IPAddr
        {
            get { return this._IPAddr; }
            set { this._IPAddr = value; }
        }
    }

    /// <summary>
    /// Inheriting from NetInfo means one NotifyInfo carries both the network address and the notice
    /// settings.
    /// </summary>
    public class NotifyInfo : NetInfo
    {
        private string _Name;
        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }

        private string _Type;
        public string Type
        {
            get { return this._Type; }
            set { this._Type = value; }
        }

        /// <summary>
        /// Enable is a string, so no value is parsed or checked here.
        /// </summary>
        private string _Enable;
        public string Enable
        {
            get { return this._Enable; }
            set { this._Enable = value; }
        }

        private string _FontColor;
        public string FontColor
        {
            get { return this._FontColor; }
            set { this._FontColor = value; }
        }

        private string _ChineseData;
        public string ChineseData
        {
            get { return this._ChineseData; }
            set { this._ChineseData = value; }
        }
        
        private string _EnglishData;
        public string EnglishData
        {
            get { return this._EnglishData; }
            set { this._EnglishData = value; }
        }

        private string _Area; //预留属性定义
        public string Area
        {
            get { return this._Area; }
            set { this._Area = value; }
        }        
    }
}
