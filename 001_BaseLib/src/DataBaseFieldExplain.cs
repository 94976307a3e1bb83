/*
 * Maps lowercase text codes for company and language to the COMPANY_NAME and LANGUAGE_TYPE enums
 * through two static sorted lists, which the static constructor fills before first use. Each init
 * method clears its list before adding, so calling it again rebuilds the list instead of throwing
 * on duplicate keys.
 */
using System.Collections.Generic;

namespace BaseLib
{
    public class DataBaseFieldExplain
    {
        public static SortedList<string, COMPANY_NAME> companySL = null;
        public static SortedList<string, LANGUAGE_TYPE> languageSL = null;

        public const string COMPANY = "company";
        public const string LANGUAGE = "language";

        static DataBaseFieldExplain()
        {
            initCompanySL();
            initLanguageSL();
        }

        public static void initCompanySL()
        {
            if (null == companySL)
                companySL = new SortedList<string, COMPANY_NAME>();
            companySL.Clear();
            companySL.Add("soc", COMPANY_NAME.SOC);
            companySL.Add("rds", COMPANY_NAME.RDS);
        }

        public static void initLanguageSL()
        {
            if (null == languageSL)
                languageSL = new SortedList<string, LANGUAGE_TYPE>();
            languageSL.Clear();
            languageSL.Add("chinese_simple", LANGUAGE_TYPE.CHINESE_SIMPLE);
            languageSL.Add("chinese_tra", LANGUAGE_TYPE.CHINESE_TRADITIONAL);
            languageSL.Add("english", LANGUAGE_TYPE.ENGLISH);
        }
    }
}
