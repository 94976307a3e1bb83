/*
 * Carries one user name and password between the SQLite helpers.
 */
namespace BaseLib
{
    public class UserInfo
    {
        public string UserName;
        public string PassWord;
    }
}
