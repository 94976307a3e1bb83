namespace BaseLib
{
    /// <summary>
    /// HIGH64 is 0, so a default value selects the high 64 bytes first.
    /// </summary>
    public enum UPGRADE_DATA_LEN
    {
        // 传输类型

        // 高64字节
        HIGH64 = 0,

        // 低64字节
        LOW64
    }
}
