/*
 * Translates UI text from Chinese keys into the language held in the static iLG, using rows cached
 * in the static dtLanguage. LoadLanguageTable must run after iLG is set to a non-Chinese value, or
 * the cache stays empty and text comes back unchanged.
 */
using System.Windows;
using System;
using System.Linq;
using System.Text;
using System.Data;
using log4net;
using log4net.Repository.Hierarchy;


namespace BaseLib
{
    public class TranslationUtile
    {

        #region MyRegion
        /// <summary>
        /// 给文字添加语言支持
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string GetLanguage(string text)
        {
            // Splits on '*' and ':', translates each piece and keeps the separators, e.g. "Name:
            // Id" becomes the translation of "Name", then ":", then the translation of "Id". Only
            // the last piece is trimmed before its lookup, though every piece comes back trimmed.
            if (string.IsNullOrEmpty(text))
                return "";
            if (iLG == LANGUAGE.CHINESE)
                return text;

            char[] ch = { '*', ':' };

            if (text.Contains("*") || text.Contains(":"))
            {
                StringBuilder sb = new StringBuilder();
                StringBuilder ts = new StringBuilder();
                for (int i = 0; i < text.Length; i++)
                {
                    char c1 = text[i];
                    if (Array.IndexOf(ch, text[i]) >= 0)
                    {
                        sb.Append(GetLanguageInfor(ts.ToString()));
                        sb.Append(text[i]);
                        ts.Clear();
                    }
                    else
                    {
                        ts.Append(text[i]);
                    }
                }
                if (ts.Length > 0)
                {
                    string tmp = GetLanguageInfor(ts.ToString().Trim());
                    sb.Append(tmp);
                }

                return sb.ToString();
            }
            else
            {
                return GetLanguageInfor(text.Trim());
            }
        }
        //扫描语言表，根据传进来的参数，查找各国语言中对比的字符（中文为key）
        //若有，则返回对应的字符串
        //若没有，返回输入的值
        public static string GetLanguageInfor(String text)
        {
            // Linear scan: the first row whose Chinese column equals text exactly supplies column
            // (int)iLG. Unmatched text is returned as given, trimmed only when a table is loaded.
            string str = text;
            if (dtLanguage == null || string.IsNullOrEmpty(text))
                return str;
            for (int i = 0; i < dtLanguage.Rows.Count; i++)
            {
                string strCN = dtLanguage.Rows[i][(int)LANGUAGE.CHINESE].ToString();
                if (strCN == text)
                {
                    str = dtLanguage.Rows[i][(int)iLG].ToString();
                    break;
                }
            }
            return str.Trim();
        }


        public static void LoadLanguageTable(string path, string tableName)
        {
            if (iLG == LANGUAGE.CHINESE)
                return;
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(tableName))
            {
                return;
            }
            // Embedded double quotes are doubled so the name stays one quoted identifier, e.g.
            // my"tab gives "my""tab". A failed load stores null, discarding any earlier table.
            string cmdStr = "select * from \"" + tableName.Replace("\"", "\"\"") + "\"";
            dtLanguage = SqlController.SQLiteToDatatable(path, tableName, cmdStr);
        }

        #endregion
        public static LANGUAGE iLG = LANGUAGE.CHINESE;
        public static DataTable dtLanguage = null;
    }
}
