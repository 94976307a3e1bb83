using System.Windows.Forms;

namespace JalvoDex
{
    /// <summary>
    /// 页面基类: the pages shown in MainForm's panel.
    /// </summary>
    public class BaseUserControl : UserControl
    {
        public delegate void InvokeDelegate();
    }
}
