using System;

namespace JalvoDex.Utiles
{
    /// <summary>
    /// 时间工具设置
    /// </summary>
    public class TimeUtile {
        /// <summary>
        /// 获取当前时间戳
        /// </summary>
        /// <returns></returns>
        public static Int64 getTimestamp() {
            // Milliseconds since 1970-01-01 are measured from local time, not UTC, so the value is
            // offset by the machine's time zone.
            return Convert.ToInt64((DateTime.Now-new DateTime(1970,1,1,0,0,0,0)).TotalMilliseconds);
        }
    }
}
