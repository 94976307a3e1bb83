/*
 * Keeps the current language and company as static, process-wide settings, defaulting to
 * simplified Chinese and SOC; BaseAtt.IspDbTableName reads Company to choose its table.
 */
namespace BaseLib
{
    public class Tool_Field
    {
        //语言类型 默认简体中文
        private static LANGUAGE_TYPE language = LANGUAGE_TYPE.CHINESE_SIMPLE;
        public static LANGUAGE_TYPE Language
        {
            get { return BaseLib.Tool_Field.language; }
            set { BaseLib.Tool_Field.language = value; }
        }

        //公司类型 默认 soc
        private static COMPANY_NAME company = COMPANY_NAME.SOC;

        public static COMPANY_NAME Company
        {
            get { return company; }
            set { company = value; }
        }

    }
}
