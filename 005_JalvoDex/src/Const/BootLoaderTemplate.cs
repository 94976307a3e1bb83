/*
 * Gathers the fixed names a bootloader tool uses for its chip series, burn modes and OTA
 * templates, and the paths of the INI template files that go with them. Private constants hold the
 * untranslated keys, and the public properties pass those keys through
 * TranslationUtile.GetLanguage, so the text follows the current language on each read. The
 * template paths are built once from BaseAtt.cfgFolderPath. Two lazily filled arrays supply the
 * entries for the RDSList and SOCList selection lists.
 */
using BaseLib;

namespace JalvoDex.Const
{
    public class BootLoaderTemplate
    {
        /// <summary>
        /// The first seven of these values are translation keys read by the properties below; the
        /// three after them are used as they are.
        /// </summary>
        public const string sOC_R8 = "SOC_R8系列";
        public const string sOC_95 = "SOC_51系列硬件BootLoader";
        public const string sOC_92 = "SOC_51系列软件BootLoader";
        public const string sOC_ARM = "SOC_32系列BootLoader";
        public const string bootLoader_Burning = "BootLoader烧录";
        public const string customization = "自定义";
        public const string iSP_Burning = "ISP烧录";
        public const string Xiaomi_OTA = "Xiaomi_OTA";
        public const string TuYa_OTA = "Tuya_OTA";
        public const string Dalbera = "Dalbera";

        //小米的模板文件属性
        public const string templateName_Xiaomi = "Xiaomi";//文件协议模板的属性
        /// <summary>
        /// The processTemplateTableName_ values double as the INI file names in the paths below;
        /// the templateName_ values are kept apart because for the OTA entries they differ from the
        /// table name.
        /// </summary>
        public const string processTemplateTableName_Xiaomi = "Xiaomi_OTA";

        //涂鸦的模板文件属性
        public const string templateName_Tuya = "Tuya";//文件协议模板的属性
        public const string processTemplateTableName_Tuya = "TuYa_OTA";

        //SOC_92的模板文件属性
        public const string templateName_SOC_92 = "SOC_92";//文件协议模板的属性
        public const string processTemplateTableName_SOC_92 = "SOC_92";

        //SOC_95的模板文件属性
        public const string templateName_SOC_95 = "SOC_95";//文件协议模板的属性
        public const string processTemplateTableName_SOC_95 = "SOC_95";

        //SOC_ARM的模板文件属性
        public const string templateName_SOC_ARM = "SOC_ARM";//文件协议模板的属性
        public const string processTemplateTableName_SOC_ARM = "SOC_ARM";

        //SOC_R8的模板文件属性
        public const string templateName_SOC_R8 = "SOC_R8";//文件协议模板的属性
        public const string processTemplateTableName_SOC_R8 = "SOC_R8";

        //美的的模板文件属性
        public const string templateName_Dalbera = "Dalbera";//文件协议模板的属性
        public const string processTemplateTableName_Dalbera = "Dalbera";

        /// <summary>
        /// Static initializers run once, when the class is first used, so each path keeps the
        /// BaseAtt.cfgFolderPath value of that moment; with the folder "C:/Tool", the SOC_92 path
        /// becomes "C:/Tool/CFG/TemplateFile/SOC_92.ini".
        /// </summary>
        public static string templateAddress_Xiaomi = BaseAtt.cfgFolderPath + "/CFG/TemplateFile/" + processTemplateTableName_Xiaomi + ".ini";

        public static string templateAddress_Tuya = BaseAtt.cfgFolderPath + "/CFG/TemplateFile/" + processTemplateTableName_Tuya + ".ini";

        public static string templateAddress_SOC_92 = BaseAtt.cfgFolderPath + "/CFG/TemplateFile/" + processTemplateTableName_SOC_92 + ".ini";

        public static string templateAddress_SOC_95 = BaseAtt.cfgFolderPath + "/CFG/TemplateFile/" + processTemplateTableName_SOC_95 + ".ini";

        public static string templateAddress_SOC_ARM = BaseAtt.cfgFolderPath + "/CFG/TemplateFile/" + processTemplateTableName_SOC_ARM + ".ini";

        public static string templateAddress_SOC_R8 = BaseAtt.cfgFolderPath + "/CFG/TemplateFile/" + processTemplateTableName_SOC_R8 + ".ini";

        public static string templateAddress_Dalbera = BaseAtt.cfgFolderPath + "/CFG/TemplateFile/" + processTemplateTableName_Dalbera + ".ini";

        /// <summary>
        /// Unlike the other paths, this file sits directly under CFG as user_profile.ini, not in
        /// TemplateFile.
        /// </summary>
        public static string templateAddress_Customization = BaseAtt.cfgFolderPath + "/CFG/" + "user_profile.ini";



        /// <summary>
        /// Caches for the two list properties below; they stay null until their first read.
        /// </summary>
        private static string[] rDSList;
        private static string[] sOCList;

        /// <summary>
        /// Translated anew on every read, unlike the cached arrays further down.
        /// </summary>
        public static string SOC_R8
        {
            get
            {
                return TranslationUtile.GetLanguage(BootLoaderTemplate.sOC_R8);
            }
        }
        public static string SOC_95
        {
            get
            {
                return TranslationUtile.GetLanguage(BootLoaderTemplate.sOC_95);
            }
        }
        public static string SOC_92
        {
            get
            {
                return TranslationUtile.GetLanguage(BootLoaderTemplate.sOC_92);
            }
        }
        public static string SOC_ARM
        {
            get
            {
                return TranslationUtile.GetLanguage(BootLoaderTemplate.sOC_ARM);
            }
        }
        public static string BootLoader_Burning
        {
            get
            {
                return TranslationUtile.GetLanguage(BootLoaderTemplate.bootLoader_Burning);
            }
        }
        public static string Customization
        {
            get
            {
                return TranslationUtile.GetLanguage(BootLoaderTemplate.customization);
            }
        }
        public static string ISP_Burning
        {
            get
            {
                return TranslationUtile.GetLanguage(BootLoaderTemplate.iSP_Burning);
            }
        }

        public static string[] RDSList
        {
            get
            {
                // Built on first read and reused after that, so the entries keep the language that
                // was active at that moment; callers receive the shared array itself.
                if (rDSList == null)
                {
                    // The OTA entries and Dalbera are raw constants, not translated, so they show
                    // the same text in every language.
                    rDSList = new string[] { BootLoaderTemplate.SOC_R8, BootLoaderTemplate.Xiaomi_OTA, BootLoaderTemplate.TuYa_OTA, BootLoaderTemplate.Dalbera, BootLoaderTemplate.Customization };
                }
                return rDSList;
            }
        }

        public static string[] SOCList
        {
            get
            {
                if (sOCList == null)
                {
                    // Same caching as RDSList. This list replaces SOC_R8 with the three SOC
                    // series, giving seven entries instead of five.
                    sOCList = new string[] { BootLoaderTemplate.SOC_92, BootLoaderTemplate.SOC_95, BootLoaderTemplate.SOC_ARM, BootLoaderTemplate.Xiaomi_OTA, BootLoaderTemplate.TuYa_OTA, BootLoaderTemplate.Dalbera, BootLoaderTemplate.Customization };
                }
                return sOCList;
            }
        }
    }
}
