/*
 * Carries search state as public fields that callers read and write directly; every string starts
 * empty and every number starts at zero.
 */
namespace Diagram.NET
{
    public class SearchData
    {
        /** 目标代码行 */
        public int line = 0;

        /** 开始选择的位置 */
        public int select = 0;

        /** 搜索关键字内容 */
        public string key = "";

        /** ctrl选中的内容 */
        public string ctrlLineData = "";

        /** 快速定位的起始与结束内容 */
        public string showData = "";

        public SearchData()
        {
            
        }

        /// <summary>
        /// Sets only the keyword; the other fields keep their defaults.
        /// </summary>
        public SearchData(string key)
        {
            this.key = key;
        }
    }
}
