using System.Windows.Forms;

namespace JalvoDex
{
    /// <summary>
    /// 用户管理页面: MainForm keeps a field for it; its menu item is hidden and nothing creates it.
    /// </summary>
    public class UserManageUserControl : UserControl
    {
    }
}
