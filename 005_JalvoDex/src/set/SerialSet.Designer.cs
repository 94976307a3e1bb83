namespace JalvoDex.set
{
    partial class SerialSet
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
            this.labelCOMx = new System.Windows.Forms.Label();
            this.comboBoxCOMx = new System.Windows.Forms.ComboBox();
            this.labelSeriaBaud = new System.Windows.Forms.Label();
            this.comboBoxSeriaBaud = new System.Windows.Forms.ComboBox();
            this.labelStopBit = new System.Windows.Forms.Label();
            this.comboBoxStopBit = new System.Windows.Forms.ComboBox();
            this.labelDataBit = new System.Windows.Forms.Label();
            this.comboBoxDataBit = new System.Windows.Forms.ComboBox();
            this.labelParityCheck = new System.Windows.Forms.Label();
            this.comboBoxParityCheck = new System.Windows.Forms.ComboBox();
            this.button_CheckSerial = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // labelCOMx
            this.labelCOMx.Location = new System.Drawing.Point(20, 23);
            this.labelCOMx.Name = "labelCOMx";
            this.labelCOMx.Size = new System.Drawing.Size(90, 20);
            this.labelCOMx.Text = "串口号";
            // comboBoxCOMx: editable, a port name may be typed
            this.comboBoxCOMx.Location = new System.Drawing.Point(115, 20);
            this.comboBoxCOMx.Name = "comboBoxCOMx";
            this.comboBoxCOMx.Size = new System.Drawing.Size(180, 21);
            this.comboBoxCOMx.TabIndex = 0;
            // labelSeriaBaud
            this.labelSeriaBaud.Location = new System.Drawing.Point(20, 58);
            this.labelSeriaBaud.Name = "labelSeriaBaud";
            this.labelSeriaBaud.Size = new System.Drawing.Size(90, 20);
            this.labelSeriaBaud.Text = "波特率";
            // comboBoxSeriaBaud
            this.comboBoxSeriaBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSeriaBaud.Location = new System.Drawing.Point(115, 55);
            this.comboBoxSeriaBaud.Name = "comboBoxSeriaBaud";
            this.comboBoxSeriaBaud.Size = new System.Drawing.Size(180, 21);
            this.comboBoxSeriaBaud.TabIndex = 1;
            // labelStopBit
            this.labelStopBit.Location = new System.Drawing.Point(20, 93);
            this.labelStopBit.Name = "labelStopBit";
            this.labelStopBit.Size = new System.Drawing.Size(90, 20);
            this.labelStopBit.Text = "停止位";
            // comboBoxStopBit
            this.comboBoxStopBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStopBit.Items.AddRange(new object[] { "1", "1.5", "2" });
            this.comboBoxStopBit.Location = new System.Drawing.Point(115, 90);
            this.comboBoxStopBit.Name = "comboBoxStopBit";
            this.comboBoxStopBit.Size = new System.Drawing.Size(180, 21);
            this.comboBoxStopBit.TabIndex = 2;
            // labelDataBit
            this.labelDataBit.Location = new System.Drawing.Point(20, 128);
            this.labelDataBit.Name = "labelDataBit";
            this.labelDataBit.Size = new System.Drawing.Size(90, 20);
            this.labelDataBit.Text = "数据位";
            // comboBoxDataBit
            this.comboBoxDataBit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataBit.Items.AddRange(new object[] { "5", "6", "7", "8" });
            this.comboBoxDataBit.Location = new System.Drawing.Point(115, 125);
            this.comboBoxDataBit.Name = "comboBoxDataBit";
            this.comboBoxDataBit.Size = new System.Drawing.Size(180, 21);
            this.comboBoxDataBit.TabIndex = 3;
            // labelParityCheck
            this.labelParityCheck.Location = new System.Drawing.Point(20, 163);
            this.labelParityCheck.Name = "labelParityCheck";
            this.labelParityCheck.Size = new System.Drawing.Size(90, 20);
            this.labelParityCheck.Text = "校验位";
            // comboBoxParityCheck
            this.comboBoxParityCheck.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParityCheck.Location = new System.Drawing.Point(115, 160);
            this.comboBoxParityCheck.Name = "comboBoxParityCheck";
            this.comboBoxParityCheck.Size = new System.Drawing.Size(180, 21);
            this.comboBoxParityCheck.TabIndex = 4;
            // button_CheckSerial
            this.button_CheckSerial.Location = new System.Drawing.Point(20, 205);
            this.button_CheckSerial.Name = "button_CheckSerial";
            this.button_CheckSerial.Size = new System.Drawing.Size(100, 28);
            this.button_CheckSerial.TabIndex = 5;
            this.button_CheckSerial.Text = "刷新";
            this.button_CheckSerial.Click += new System.EventHandler(this.button_CheckSerial_Click);
            // buttonOK
            this.buttonOK.Location = new System.Drawing.Point(195, 205);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 28);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "确定";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // SerialSet
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 255);
            this.Controls.Add(this.labelCOMx);
            this.Controls.Add(this.comboBoxCOMx);
            this.Controls.Add(this.labelSeriaBaud);
            this.Controls.Add(this.comboBoxSeriaBaud);
            this.Controls.Add(this.labelStopBit);
            this.Controls.Add(this.comboBoxStopBit);
            this.Controls.Add(this.labelDataBit);
            this.Controls.Add(this.comboBoxDataBit);
            this.Controls.Add(this.labelParityCheck);
            this.Controls.Add(this.comboBoxParityCheck);
            this.Controls.Add(this.button_CheckSerial);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.Name = "SerialSet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "串口设置";
            this.Load += new System.EventHandler(this.SerialSet_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelCOMx;
        private System.Windows.Forms.ComboBox comboBoxCOMx;
        private System.Windows.Forms.Label labelSeriaBaud;
        private System.Windows.Forms.ComboBox comboBoxSeriaBaud;
        private System.Windows.Forms.Label labelStopBit;
        private System.Windows.Forms.ComboBox comboBoxStopBit;
        private System.Windows.Forms.Label labelDataBit;
        private System.Windows.Forms.ComboBox comboBoxDataBit;
        private System.Windows.Forms.Label labelParityCheck;
        private System.Windows.Forms.ComboBox comboBoxParityCheck;
        private System.Windows.Forms.Button button_CheckSerial;
        private System.Windows.Forms.Button buttonOK;
    }
}
