/*
 * Plain data holders that bundle a burn request or an OTA template name with a language number and
 * a window handle, so these can be passed around as one object. Each ForeignGather constructor
 * fills only the parts it is given, and the part left out stays null.
 */
using System;

namespace JalvoDex.ForeignClass
{
    public class BurnInfo
    {
        public string ICType;//IC型号
        public bool AutoBurn;//自动烧录
        public string FilePath;//文件路径
        /// <summary>
        /// Leaves ICType and FilePath null and AutoBurn false; the fields are public, so they can
        /// be set afterwards.
        /// </summary>
        public BurnInfo()
        {

        }
        public BurnInfo(string FilePath, string ICType, bool AutoBurn)
        {
            this.FilePath = FilePath;
            this.ICType = ICType;
            this.AutoBurn = AutoBurn;
        }
    }

    public class TemplateOTA 
    {
        public string TemplateName;
        public TemplateOTA()
        {

        }
        public TemplateOTA(string TemplateName)
        {
            this.TemplateName = TemplateName;
        }
    }
    public class ForeignGather
    {
        public IntPtr Handle;
        public TemplateOTA TemplateOTA = null;
        public BurnInfo BurnInfo = null;
        public int Language;
        public ForeignGather(TemplateOTA TemplateOTA, int Language, IntPtr Handle)
        {
            this.TemplateOTA = TemplateOTA;
            this.Language = Language;
            this.Handle = Handle;
        }
        public ForeignGather(BurnInfo BurnInfo, int Language, IntPtr Handle)
        {
            this.BurnInfo = BurnInfo;
            this.Language = Language;
            this.Handle = Handle;
        }
        public ForeignGather(TemplateOTA TemplateOTA, BurnInfo BurnInfo, int Language, IntPtr Handle)
        {
            this.TemplateOTA = TemplateOTA;
            this.BurnInfo = BurnInfo;
            this.Language = Language;
            this.Handle = Handle;
        }
        /// <summary>
        /// Leaves both references null, Language at 0 and Handle at IntPtr.Zero.
        /// </summary>
        public ForeignGather() { }
    }
}
