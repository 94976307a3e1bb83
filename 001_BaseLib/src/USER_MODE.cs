/*
 * Defines two user modes as integer-backed enum values.
 */
namespace BaseLib
{
    /// <summary>
    /// CUSTOM implicitly takes 1, following STANDARD at 0.
    /// </summary>
    public enum USER_MODE
    {
        // 标准模式
        STANDARD = 0,

        // 自定义
        CUSTOM
    }
}
