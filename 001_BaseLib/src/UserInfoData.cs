using System.Collections.Generic;
namespace BaseLib
{
    /// <summary>
    /// 用户信息系统
    /// </summary>
    public class UserInfoData
    {
        /// <summary>
        /// 用来查找曾经登陆过的账户
        /// </summary>
        public static SortedList<string, UserInfo> userInfoList = null;
        /// <summary>
        /// Null until assigned. It is static, so it is shared across the whole process.
        /// </summary>
        public static UserInfo userInfo = null;// 临时存储用户信息，同时只能存在一个用户在线
    }
}
