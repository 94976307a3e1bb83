/*
 * Holds two static web address strings as public, writable fields.
 */
namespace BaseLib
{
    public static class ToolInfo
    {
        public static string socUrl = "http://www.mcu-vendor-one.example/cn/";
        public static string rdUrl = "https://www.mcu-vendor-two.example/shop/#/";
    }
}
