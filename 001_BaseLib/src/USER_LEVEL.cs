namespace BaseLib
{
    /// <summary>
    /// Starts at 1, so zero is no named level; ADMIN 1, MANAGE 2, USER 3.
    /// </summary>
    public enum USER_LEVEL
    {
        // 管理员
        ADMIN = 1,

        // 操作人员
        MANAGE,

        // 普通用户
        USER
    }
}
