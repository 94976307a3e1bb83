namespace JalvoDex.set
{
    partial class BootloaderBurnSet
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
            this.labelForType = new System.Windows.Forms.Label();
            this.comboBoxForType = new System.Windows.Forms.ComboBox();
            this.labelAddBegin = new System.Windows.Forms.Label();
            this.textBoxAddBegin = new System.Windows.Forms.TextBox();
            this.labelAddEnd = new System.Windows.Forms.Label();
            this.textBoxAddEnd = new System.Windows.Forms.TextBox();
            this.labelSignalAwaitTime = new System.Windows.Forms.Label();
            this.numericSignalAwaitTime = new System.Windows.Forms.NumericUpDown();
            this.labelSignalAwaitTimes = new System.Windows.Forms.Label();
            this.numericSignalAwaitTimes = new System.Windows.Forms.NumericUpDown();
            this.labelDelayAwaitTime = new System.Windows.Forms.Label();
            this.numericDelayAwaitTime = new System.Windows.Forms.NumericUpDown();
            this.labelFillData = new System.Windows.Forms.Label();
            this.textBoxFillData = new System.Windows.Forms.TextBox();
            this.labelUpgradeFileLen = new System.Windows.Forms.Label();
            this.upgradeFileLenComboBox = new System.Windows.Forms.ComboBox();
            this.checkBoxCoiledSend = new System.Windows.Forms.CheckBox();
            this.checkBoxPadding = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericSignalAwaitTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSignalAwaitTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericDelayAwaitTime)).BeginInit();
            this.SuspendLayout();
            // labelForType
            this.labelForType.Location = new System.Drawing.Point(20, 23);
            this.labelForType.Name = "labelForType";
            this.labelForType.Size = new System.Drawing.Size(130, 20);
            this.labelForType.Text = "模板";
            // comboBoxForType
            this.comboBoxForType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxForType.Location = new System.Drawing.Point(155, 20);
            this.comboBoxForType.Name = "comboBoxForType";
            this.comboBoxForType.Size = new System.Drawing.Size(200, 21);
            this.comboBoxForType.TabIndex = 0;
            this.comboBoxForType.SelectionChangeCommitted += new System.EventHandler(this.comboBoxForType_SelectionChangeCommitted);
            // labelAddBegin
            this.labelAddBegin.Location = new System.Drawing.Point(20, 58);
            this.labelAddBegin.Name = "labelAddBegin";
            this.labelAddBegin.Size = new System.Drawing.Size(130, 20);
            this.labelAddBegin.Text = "起始地址";
            // textBoxAddBegin
            this.textBoxAddBegin.Location = new System.Drawing.Point(155, 55);
            this.textBoxAddBegin.Name = "textBoxAddBegin";
            this.textBoxAddBegin.Size = new System.Drawing.Size(200, 21);
            this.textBoxAddBegin.TabIndex = 1;
            // labelAddEnd
            this.labelAddEnd.Location = new System.Drawing.Point(20, 93);
            this.labelAddEnd.Name = "labelAddEnd";
            this.labelAddEnd.Size = new System.Drawing.Size(130, 20);
            this.labelAddEnd.Text = "结束地址";
            // textBoxAddEnd
            this.textBoxAddEnd.Location = new System.Drawing.Point(155, 90);
            this.textBoxAddEnd.Name = "textBoxAddEnd";
            this.textBoxAddEnd.Size = new System.Drawing.Size(200, 21);
            this.textBoxAddEnd.TabIndex = 2;
            // labelSignalAwaitTime
            this.labelSignalAwaitTime.Location = new System.Drawing.Point(20, 128);
            this.labelSignalAwaitTime.Name = "labelSignalAwaitTime";
            this.labelSignalAwaitTime.Size = new System.Drawing.Size(130, 20);
            this.labelSignalAwaitTime.Text = "信号等待时间(ms)";
            // numericSignalAwaitTime
            this.numericSignalAwaitTime.Maximum = new decimal(uint.MaxValue);
            this.numericSignalAwaitTime.Location = new System.Drawing.Point(155, 125);
            this.numericSignalAwaitTime.Name = "numericSignalAwaitTime";
            this.numericSignalAwaitTime.Size = new System.Drawing.Size(200, 21);
            this.numericSignalAwaitTime.TabIndex = 3;
            // labelSignalAwaitTimes
            this.labelSignalAwaitTimes.Location = new System.Drawing.Point(20, 163);
            this.labelSignalAwaitTimes.Name = "labelSignalAwaitTimes";
            this.labelSignalAwaitTimes.Size = new System.Drawing.Size(130, 20);
            this.labelSignalAwaitTimes.Text = "信号重试次数";
            // numericSignalAwaitTimes
            this.numericSignalAwaitTimes.Maximum = new decimal(uint.MaxValue);
            this.numericSignalAwaitTimes.Location = new System.Drawing.Point(155, 160);
            this.numericSignalAwaitTimes.Name = "numericSignalAwaitTimes";
            this.numericSignalAwaitTimes.Size = new System.Drawing.Size(200, 21);
            this.numericSignalAwaitTimes.TabIndex = 4;
            // labelDelayAwaitTime
            this.labelDelayAwaitTime.Location = new System.Drawing.Point(20, 198);
            this.labelDelayAwaitTime.Name = "labelDelayAwaitTime";
            this.labelDelayAwaitTime.Size = new System.Drawing.Size(130, 20);
            this.labelDelayAwaitTime.Text = "延时等待(ms)";
            // numericDelayAwaitTime
            // The receive side reads it as a UInt16.
            this.numericDelayAwaitTime.Maximum = new decimal(ushort.MaxValue);
            this.numericDelayAwaitTime.Location = new System.Drawing.Point(155, 195);
            this.numericDelayAwaitTime.Name = "numericDelayAwaitTime";
            this.numericDelayAwaitTime.Size = new System.Drawing.Size(200, 21);
            this.numericDelayAwaitTime.TabIndex = 5;
            // checkBoxCoiledSend
            this.checkBoxCoiledSend.Location = new System.Drawing.Point(20, 230);
            this.checkBoxCoiledSend.Name = "checkBoxCoiledSend";
            this.checkBoxCoiledSend.Size = new System.Drawing.Size(130, 20);
            this.checkBoxCoiledSend.TabIndex = 6;
            this.checkBoxCoiledSend.Text = "循环发送";
            // checkBoxPadding
            this.checkBoxPadding.Location = new System.Drawing.Point(160, 230);
            this.checkBoxPadding.Name = "checkBoxPadding";
            this.checkBoxPadding.Size = new System.Drawing.Size(130, 20);
            this.checkBoxPadding.TabIndex = 7;
            this.checkBoxPadding.Text = "填补";
            // labelFillData
            this.labelFillData.Location = new System.Drawing.Point(20, 268);
            this.labelFillData.Name = "labelFillData";
            this.labelFillData.Size = new System.Drawing.Size(130, 20);
            this.labelFillData.Text = "填充数据";
            // textBoxFillData
            this.textBoxFillData.Location = new System.Drawing.Point(155, 265);
            this.textBoxFillData.Name = "textBoxFillData";
            this.textBoxFillData.Size = new System.Drawing.Size(200, 21);
            this.textBoxFillData.TabIndex = 8;
            // labelUpgradeFileLen
            this.labelUpgradeFileLen.Location = new System.Drawing.Point(20, 303);
            this.labelUpgradeFileLen.Name = "labelUpgradeFileLen";
            this.labelUpgradeFileLen.Size = new System.Drawing.Size(130, 20);
            this.labelUpgradeFileLen.Text = "升级文件长度";
            // upgradeFileLenComboBox
            this.upgradeFileLenComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.upgradeFileLenComboBox.SelectedIndexChanged += new System.EventHandler(this.upgradeFileLenComboBox_SelectedIndexChanged);
            this.upgradeFileLenComboBox.Location = new System.Drawing.Point(155, 300);
            this.upgradeFileLenComboBox.Name = "upgradeFileLenComboBox";
            this.upgradeFileLenComboBox.Size = new System.Drawing.Size(200, 21);
            this.upgradeFileLenComboBox.TabIndex = 9;
            // buttonOK
            this.buttonOK.Location = new System.Drawing.Point(255, 345);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 28);
            this.buttonOK.TabIndex = 10;
            this.buttonOK.Text = "确定";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // BootloaderBurnSet
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 395);
            this.Controls.Add(this.labelForType);
            this.Controls.Add(this.comboBoxForType);
            this.Controls.Add(this.labelAddBegin);
            this.Controls.Add(this.textBoxAddBegin);
            this.Controls.Add(this.labelAddEnd);
            this.Controls.Add(this.textBoxAddEnd);
            this.Controls.Add(this.labelSignalAwaitTime);
            this.Controls.Add(this.numericSignalAwaitTime);
            this.Controls.Add(this.labelSignalAwaitTimes);
            this.Controls.Add(this.numericSignalAwaitTimes);
            this.Controls.Add(this.labelDelayAwaitTime);
            this.Controls.Add(this.numericDelayAwaitTime);
            this.Controls.Add(this.checkBoxCoiledSend);
            this.Controls.Add(this.checkBoxPadding);
            this.Controls.Add(this.labelFillData);
            this.Controls.Add(this.textBoxFillData);
            this.Controls.Add(this.labelUpgradeFileLen);
            this.Controls.Add(this.upgradeFileLenComboBox);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.Name = "BootloaderBurnSet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "烧录设置";
            this.Load += new System.EventHandler(this.BootloaderBurnSet_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericSignalAwaitTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSignalAwaitTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericDelayAwaitTime)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelForType;
        private System.Windows.Forms.ComboBox comboBoxForType;
        private System.Windows.Forms.Label labelAddBegin;
        private System.Windows.Forms.TextBox textBoxAddBegin;
        private System.Windows.Forms.Label labelAddEnd;
        private System.Windows.Forms.TextBox textBoxAddEnd;
        private System.Windows.Forms.Label labelSignalAwaitTime;
        private System.Windows.Forms.NumericUpDown numericSignalAwaitTime;
        private System.Windows.Forms.Label labelSignalAwaitTimes;
        private System.Windows.Forms.NumericUpDown numericSignalAwaitTimes;
        private System.Windows.Forms.Label labelDelayAwaitTime;
        private System.Windows.Forms.NumericUpDown numericDelayAwaitTime;
        private System.Windows.Forms.Label labelFillData;
        private System.Windows.Forms.TextBox textBoxFillData;
        private System.Windows.Forms.Label labelUpgradeFileLen;
        private System.Windows.Forms.ComboBox upgradeFileLenComboBox;
        private System.Windows.Forms.CheckBox checkBoxCoiledSend;
        private System.Windows.Forms.CheckBox checkBoxPadding;
        private System.Windows.Forms.Button buttonOK;
    }
}
