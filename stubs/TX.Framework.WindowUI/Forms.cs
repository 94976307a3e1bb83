// Stand-in for TX.Framework.WindowUI (a third-party WinForms skin library that cannot be had here):
// the skinned base form with its message boxes, reduced to what this project calls.
using System.Drawing;
using System.Windows.Forms;

namespace TX.Framework.WindowUI.Forms
{
    public class MainForm : Form
    {
        /// <summary>
        /// The skin draws its own caption on a borderless form; this stand-in draws none, so the
        /// window keeps the system caption and the value is only stored.
        /// </summary>
        public new FormBorderStyle FormBorderStyle { get; set; }

        public DialogResult Info(string caption, string text, string okText, string cancelText) { return Box(caption, text, okText, null); }
        public DialogResult Warning(string caption, string text, string okText, string cancelText) { return Box(caption, text, okText, null); }
        public DialogResult Error(string caption, string text, string okText, string cancelText) { return Box(caption, text, okText, null); }
        public DialogResult Question(string caption, string text, bool playSound, string okText, string cancelText) { return Box(caption, text, okText, cancelText); }
        public DialogResult Info(string caption, string text) { return Box(caption, text, "OK", null); }
        public DialogResult Warning(string caption, string text) { return Box(caption, text, "OK", null); }
        public DialogResult Error(string caption, string text) { return Box(caption, text, "OK", null); }
        public DialogResult Question(string caption, string text) { return Box(caption, text, "OK", "Cancel"); }

        /// <summary>
        /// A modal box with the caption, the text and an OK button (and a cancel button when
        /// cancelText is given); closing it any other way answers Cancel.
        /// </summary>
        private DialogResult Box(string caption, string text, string okText, string cancelText)
        {
            using (Form box = new Form())
            {
                box.Text = caption;
                box.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                box.StartPosition = FormStartPosition.CenterParent;
                box.MinimizeBox = box.MaximizeBox = box.ShowInTaskbar = false;
                box.ClientSize = new Size(360, 140);
                Label label = new Label { Text = text, Location = new Point(12, 12), Size = new Size(336, 80) };
                Button ok = new Button { Text = okText, DialogResult = DialogResult.OK, Location = new Point(180, 104) };
                box.Controls.Add(label);
                box.Controls.Add(ok);
                box.AcceptButton = ok;
                if (cancelText != null)
                {
                    Button cancel = new Button { Text = cancelText, DialogResult = DialogResult.Cancel, Location = new Point(268, 104) };
                    box.Controls.Add(cancel);
                    box.CancelButton = cancel;
                }
                else
                    ok.Location = new Point(268, 104);
                return box.ShowDialog(Visible ? this : null) == DialogResult.OK ? DialogResult.OK : DialogResult.Cancel;
            }
        }
    }
}
