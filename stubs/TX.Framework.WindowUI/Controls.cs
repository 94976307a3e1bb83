// Stand-in for TX.Framework.WindowUI (a third-party WinForms skin library that cannot be had here):
// its controls are the plain WinForms controls; the skin colours are stored and not drawn.
using System.Drawing;
using System.Windows.Forms;

namespace TX.Framework.WindowUI.Controls
{
    public class TXToolStrip : ToolStrip
    {
        public Color BeginBackColor { get; set; }
        public Color EndBackColor { get; set; }
    }

    public class TXMenuStrip : MenuStrip
    {
        public Color BeginBackColor { get; set; }
        public Color EndBackColor { get; set; }
    }

    public class TXStatusStrip : StatusStrip
    {
        public Color BeginBackColor { get; set; }
        public Color EndBackColor { get; set; }
    }

    public class TXPanel : Panel
    {
        public Color BackBeginColor { get; set; }
        public Color BackEndColor { get; set; }
        public Color BorderColor { get; set; }
    }

    public class TXButton : Button { }

    public class TXCheckBox : CheckBox { }

    /// <summary>
    /// A bordered box that hosts a real TextBox: Text, PasswordChar and Focus pass through to it.
    /// </summary>
    public class TXTextBox : UserControl
    {
        private readonly TextBox textBox = new TextBox { BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };

        public TXTextBox()
        {
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(textBox);
        }

        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        public char PasswordChar
        {
            get { return textBox.PasswordChar; }
            set { textBox.PasswordChar = value; }
        }

        public new bool Focus() { return textBox.Focus(); }

        public Color BorderColor { get; set; }
        public Color HeightLightBolorColor { get; set; }
        public Image Image { get; set; }
        public Size ImageSize { get; set; }
        public bool Required { get; set; }
    }
}
