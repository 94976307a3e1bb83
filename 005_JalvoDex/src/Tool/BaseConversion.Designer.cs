namespace JalvoDex.Tool
{
    partial class BaseConversion
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelAscii = new System.Windows.Forms.Label();
            this.richTextBoxAscii = new System.Windows.Forms.RichTextBox();
            this.labelHex = new System.Windows.Forms.Label();
            this.richTextBoxHex = new System.Windows.Forms.RichTextBox();
            this.buttonToHex = new TX.Framework.WindowUI.Controls.TXButton();
            this.buttonToAscii = new TX.Framework.WindowUI.Controls.TXButton();
            this.SuspendLayout();
            // labelAscii
            this.labelAscii.AutoSize = true;
            this.labelAscii.Location = new System.Drawing.Point(12, 12);
            this.labelAscii.Name = "labelAscii";
            this.labelAscii.Text = "ASCII";
            // richTextBoxAscii
            this.richTextBoxAscii.Location = new System.Drawing.Point(12, 32);
            this.richTextBoxAscii.Name = "richTextBoxAscii";
            this.richTextBoxAscii.Size = new System.Drawing.Size(460, 110);
            this.richTextBoxAscii.TabIndex = 0;
            this.richTextBoxAscii.Text = "";
            // buttonToHex
            this.buttonToHex.Location = new System.Drawing.Point(92, 152);
            this.buttonToHex.Name = "buttonToHex";
            this.buttonToHex.Size = new System.Drawing.Size(130, 28);
            this.buttonToHex.TabIndex = 1;
            this.buttonToHex.Text = "ASCII转十六进制";
            this.buttonToHex.UseVisualStyleBackColor = true;
            this.buttonToHex.Click += new System.EventHandler(this.buttonToHex_Click);
            // buttonToAscii
            this.buttonToAscii.Location = new System.Drawing.Point(262, 152);
            this.buttonToAscii.Name = "buttonToAscii";
            this.buttonToAscii.Size = new System.Drawing.Size(130, 28);
            this.buttonToAscii.TabIndex = 2;
            this.buttonToAscii.Text = "十六进制转ASCII";
            this.buttonToAscii.UseVisualStyleBackColor = true;
            this.buttonToAscii.Click += new System.EventHandler(this.buttonToAscii_Click);
            // labelHex
            this.labelHex.AutoSize = true;
            this.labelHex.Location = new System.Drawing.Point(12, 190);
            this.labelHex.Name = "labelHex";
            this.labelHex.Text = "十六进制";
            // richTextBoxHex
            this.richTextBoxHex.Location = new System.Drawing.Point(12, 210);
            this.richTextBoxHex.Name = "richTextBoxHex";
            this.richTextBoxHex.Size = new System.Drawing.Size(460, 110);
            this.richTextBoxHex.TabIndex = 3;
            this.richTextBoxHex.Text = "";
            // BaseConversion
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 332);
            this.Controls.Add(this.labelAscii);
            this.Controls.Add(this.richTextBoxAscii);
            this.Controls.Add(this.buttonToHex);
            this.Controls.Add(this.buttonToAscii);
            this.Controls.Add(this.labelHex);
            this.Controls.Add(this.richTextBoxHex);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MaximizeBox = false;
            this.Name = "BaseConversion";
            this.Text = "ASCII转换";
            this.Load += new System.EventHandler(this.BaseConversion_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelAscii;
        private System.Windows.Forms.RichTextBox richTextBoxAscii;
        private System.Windows.Forms.Label labelHex;
        private System.Windows.Forms.RichTextBox richTextBoxHex;
        private TX.Framework.WindowUI.Controls.TXButton buttonToHex;
        private TX.Framework.WindowUI.Controls.TXButton buttonToAscii;
    }
}
