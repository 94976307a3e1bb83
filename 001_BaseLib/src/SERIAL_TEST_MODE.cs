namespace BaseLib
{
    /// <summary>
    /// Values run 0 to 3 in order; TEST_OK and TEST_ERR are results, not modes.
    /// </summary>
    public enum SERIAL_TEST_MODE
    {
        // 烧录模式

        // 测试模式
        TEST = 0,

        // 非测试模式
        UN_TEST,

        // 测试通过
        TEST_OK,

        // 测试失败
        TEST_ERR
    }
}
