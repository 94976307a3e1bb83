namespace JalvoDex.set
{
    partial class ISPBurnSet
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
            this.labelForRST = new System.Windows.Forms.Label();
            this.textBoxForTimeWait = new System.Windows.Forms.TextBox();
            this.labelErase = new System.Windows.Forms.Label();
            this.comboBoxErase = new System.Windows.Forms.ComboBox();
            this.labelAlignment = new System.Windows.Forms.Label();
            this.comboBoxAlignment = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // labelForRST
            this.labelForRST.Location = new System.Drawing.Point(20, 23);
            this.labelForRST.Name = "labelForRST";
            this.labelForRST.Size = new System.Drawing.Size(130, 20);
            this.labelForRST.Text = "RST等待时间(秒)";
            // textBoxForTimeWait
            this.textBoxForTimeWait.Location = new System.Drawing.Point(155, 20);
            this.textBoxForTimeWait.Name = "textBoxForTimeWait";
            this.textBoxForTimeWait.Size = new System.Drawing.Size(150, 21);
            this.textBoxForTimeWait.TabIndex = 0;
            // labelErase
            this.labelErase.Location = new System.Drawing.Point(20, 58);
            this.labelErase.Name = "labelErase";
            this.labelErase.Size = new System.Drawing.Size(130, 20);
            this.labelErase.Text = "擦除方式";
            // comboBoxErase
            this.comboBoxErase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxErase.Location = new System.Drawing.Point(155, 55);
            this.comboBoxErase.Name = "comboBoxErase";
            this.comboBoxErase.Size = new System.Drawing.Size(150, 21);
            this.comboBoxErase.TabIndex = 1;
            // labelAlignment
            this.labelAlignment.Location = new System.Drawing.Point(20, 93);
            this.labelAlignment.Name = "labelAlignment";
            this.labelAlignment.Size = new System.Drawing.Size(130, 20);
            this.labelAlignment.Text = "字节序";
            // comboBoxAlignment
            this.comboBoxAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAlignment.Location = new System.Drawing.Point(155, 90);
            this.comboBoxAlignment.Name = "comboBoxAlignment";
            this.comboBoxAlignment.Size = new System.Drawing.Size(150, 21);
            this.comboBoxAlignment.TabIndex = 2;
            // buttonOK
            this.buttonOK.Location = new System.Drawing.Point(205, 135);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 28);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "确定";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // ISPBurnSet
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 185);
            this.Controls.Add(this.labelForRST);
            this.Controls.Add(this.textBoxForTimeWait);
            this.Controls.Add(this.labelErase);
            this.Controls.Add(this.comboBoxErase);
            this.Controls.Add(this.labelAlignment);
            this.Controls.Add(this.comboBoxAlignment);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.Name = "ISPBurnSet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "烧录设置";
            this.Load += new System.EventHandler(this.ISPBurnSet_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelForRST;
        private System.Windows.Forms.TextBox textBoxForTimeWait;
        private System.Windows.Forms.Label labelErase;
        private System.Windows.Forms.ComboBox comboBoxErase;
        private System.Windows.Forms.Label labelAlignment;
        private System.Windows.Forms.ComboBox comboBoxAlignment;
        private System.Windows.Forms.Button buttonOK;
    }
}
