/*
 * Declares the enums shared across the library; the SQLite helpers and translation code read and
 * store COMPANY_NAME, LANGUAGE and LANGUAGE_TYPE values in static settings.
 */
using System.Windows.Forms;
using log4net;
using log4net.Repository.Hierarchy;
namespace BaseLib
{
    #region 使用的枚举类型
    /// <summary>
    /// 语言种类（表示列数）
    /// </summary>
    public enum LANGUAGE_TYPE
    {
        CHINESE_SIMPLE = 0,
        CHINESE_TRADITIONAL = 1,
        ENGLISH = 2
    }
    /// <summary>
    /// 公司分类种类
    /// </summary>
    public enum COMPANY_NAME
    {
        SOC = 0,
        RDS,
    }
    /// <summary>
    /// 语言类型（表示列数）
    /// </summary>
    public enum LANGUAGE
    {
        /// <summary>
        /// Cast to int and used as a column index into the translation table, so each value must
        /// match its column position.
        /// </summary>
        CHINESE = 0,
        ENGLISH,
    }
    public enum DEVICE_UPDATE_STATUS
    {
        ADD = 0,
        REMOVE,
        NOTHING,
    }
    // 五种日志级别， 反映了日志的严重性的递增顺序
    public enum LOG_LEVEL
    {
        DEBUG = 0,
        INFO,
        WARNING,
        ERROR,
        FALAT,
        OFF,
    }
    public enum SELECT_AREA
    {
        NO_SELECT = 0,
        LOCAL_CTRL,
        LOCAL_ROUTINE,
        ONLINE_CTRL,
        ONLINE_DRIVER,
        ONLINE_BSP,
        ONLIE_ROUTINE,
        UPDATE_ROUTINE
    }
    #endregion
}
