namespace JalvoDex.Const
{
    /// <summary>
    /// 芯片信息校验对象类型
    /// </summary>
    public enum VerifyMsgEnum {
        /// <summary>
        /// The numeric values are fixed explicitly, so they can be stored or compared as integers.
        /// </summary>
        ORDINARY_MSG_VERIFY = 0,//普通MCU芯片信息比对
        DALBERA_MSG_VERIFY = 1,//特定客户MCU芯片信息比对
    }
}
