using System;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;

namespace JalvoDex
{
    public class Controller
    {
        /// <summary>
        /// The toast shown last; the next one releases it, so one tip at most is kept.
        /// </summary>
        private static System.Windows.Forms.ToolTip toast = null;
        /// <summary>
        /// 在控件上显示提示信息
        /// </summary>
        /// <param name="str">提示内容</param>
        /// <param name="ctl">显示提示的控件</param>
        /// <param name="p">显示位置</param>
        /// <param name="misec">显示时长（毫秒）</param>
        public static void showToast(string str,Control ctl,Point p,int misec) 
        {
            // A zero or negative coordinate suppresses the toast entirely instead of clamping, so
            // a point at the control's left or top edge shows nothing.
            if (String.IsNullOrEmpty(str) || ctl==null || p.X<= 0 || p.Y <= 0 ) return;
            // Zero or negative duration falls back to two seconds.
            if ( misec <= 0) misec = 2000;//默认显示2秒钟
            if (null != toast) toast.Dispose();
            toast = new System.Windows.Forms.ToolTip();
            toast.Show(str, ctl, p, misec);
        }
        public static void showToast(Control ctl, Control ctl2, Point p, int misec = 1500, string str = "保存成功")
        {
            if (ctl == null || ctl2 == null) return;
            // Example: p=(100,50) and ctl2 is 80x30 gives (120,35), about the horizontal middle of
            // ctl2 and half its height above p.
            int x = p.X + ctl2.Width / 2 - 20;
            int y = p.Y - ctl2.Height / 2;
            Point pp = new Point(x, y);
            //显示提示框
            if (null != toast) toast.Dispose();
            toast = new System.Windows.Forms.ToolTip();
            toast.Show(str, ctl, pp, misec);
        }

            /// <summary>
            /// Static and shared by every caller in the process.
            /// </summary>
            public static bool CanUpdate = true;//true表示可以下载，false表示死循环中不可下载
    }
}
