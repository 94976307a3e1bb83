namespace BaseLib
{
    /// <summary>
    /// QUERY is 0, so a default STATUS means query; ADD, REMOVE, EDIT follow as 1 to 3.
    /// </summary>
    public enum STATUS
    {
        // 操作模式

        // 查询
        QUERY = 0,

        // 增加
        ADD,

        // 删除
        REMOVE,

        // 修改
        EDIT
    }
}
