/*
 * Input helpers: a character check for numeric text and a uint parse with a fallback.
 */
namespace JalvoDex.Utiles
{
    public class OtherUtile
    {
        /// <summary>
        /// 检测是否全是数字
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static bool DetectIsDigit(string text)
        {
            for(int i = 0; i < text.Length;++i)
            {
                char c = text[i];
                // Accepts digits, '.' and char 8 (backspace), so "1.2.3" passes; an empty string
                // also returns true.
                if((c < '0'&&c != (char)8 && c != '.') || c > '9')
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 将字符串转化为UINT
        /// </summary>
        /// <param name="convertData"></param>
        /// <param name="defaultReturnData"></param>
        /// <returns></returns>
        public static uint StringConvertUint(string convertData, uint defaultReturnData)
        {
            uint returnData = 0;
            // TryParse fails on null, empty, negative or too-large input, and the given default is
            // returned instead.
            if (uint.TryParse(convertData, out returnData))
                return returnData;
            return defaultReturnData;
        }
    }
}
