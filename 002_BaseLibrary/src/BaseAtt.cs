/*
 * Process-wide settings kept in static fields that any code can read or overwrite: a root folder
 * path, the upgrade data length choice, which starts as LOW64, and the user mode, which starts as
 * STANDARD.
 */
namespace BaseLibrary
{
    #region /*---------------------------枚举-------------------------------*/
    public enum UPGRADE_DATA_LEN
    {
        HIGH64,
        LOW64
    }

    public enum USER_MODE
    {
        STANDARD,
        CUSTOM
    }
    #endregion
    public class BaseAtt
    {
        #region /*---------------------------属性-------------------------------*/
        //文件根目录
        public static string cfgFolderPath = "";
        //升级包长
        public static UPGRADE_DATA_LEN appDLen = UPGRADE_DATA_LEN.LOW64;
        //用户模式
        public static USER_MODE userMode = USER_MODE.STANDARD;
        #endregion
    }
}
