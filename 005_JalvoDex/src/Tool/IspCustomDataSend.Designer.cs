namespace JalvoDex.Tool
{
    partial class IspCustomDataSend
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
            this.components = new System.ComponentModel.Container();
            this.richTextBoxForSendTest = new System.Windows.Forms.RichTextBox();
            this.HextxRadioButton = new System.Windows.Forms.RadioButton();
            this.AscIItxRadioButton = new System.Windows.Forms.RadioButton();
            this.checkBoxForCMD1 = new TX.Framework.WindowUI.Controls.TXCheckBox();
            this.labelDLY = new System.Windows.Forms.Label();
            this.richTextBoxForDLY = new System.Windows.Forms.RichTextBox();
            this.buttonForSendTest = new TX.Framework.WindowUI.Controls.TXButton();
            this.richTextBoxReceData = new System.Windows.Forms.RichTextBox();
            this.labelSendCount = new System.Windows.Forms.Label();
            this.textBoxSendCount = new System.Windows.Forms.Label();
            this.labelRecCount = new System.Windows.Forms.Label();
            this.textBoxRecCount = new System.Windows.Forms.Label();
            this.buttonCleanCount = new TX.Framework.WindowUI.Controls.TXButton();
            this.buttonCleanRece = new TX.Framework.WindowUI.Controls.TXButton();
            this.timer_ContinuousSend = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // richTextBoxReceData
            this.richTextBoxReceData.Location = new System.Drawing.Point(12, 12);
            this.richTextBoxReceData.Name = "richTextBoxReceData";
            this.richTextBoxReceData.ReadOnly = true;
            this.richTextBoxReceData.Size = new System.Drawing.Size(560, 200);
            this.richTextBoxReceData.TabIndex = 9;
            this.richTextBoxReceData.Text = "";
            this.richTextBoxReceData.TextChanged += new System.EventHandler(this.richTextBoxReceData_TextChanged);
            // labelSendCount
            this.labelSendCount.AutoSize = true;
            this.labelSendCount.Location = new System.Drawing.Point(12, 224);
            this.labelSendCount.Name = "labelSendCount";
            this.labelSendCount.Text = "发送";
            // textBoxSendCount
            this.textBoxSendCount.Location = new System.Drawing.Point(80, 224);
            this.textBoxSendCount.Name = "textBoxSendCount";
            this.textBoxSendCount.Size = new System.Drawing.Size(80, 16);
            this.textBoxSendCount.Text = "0";
            // labelRecCount
            this.labelRecCount.AutoSize = true;
            this.labelRecCount.Location = new System.Drawing.Point(170, 224);
            this.labelRecCount.Name = "labelRecCount";
            this.labelRecCount.Text = "接收";
            // textBoxRecCount
            this.textBoxRecCount.Location = new System.Drawing.Point(238, 224);
            this.textBoxRecCount.Name = "textBoxRecCount";
            this.textBoxRecCount.Size = new System.Drawing.Size(80, 16);
            this.textBoxRecCount.Text = "0";
            // buttonCleanCount
            this.buttonCleanCount.Location = new System.Drawing.Point(352, 218);
            this.buttonCleanCount.Name = "buttonCleanCount";
            this.buttonCleanCount.Size = new System.Drawing.Size(100, 28);
            this.buttonCleanCount.TabIndex = 7;
            this.buttonCleanCount.Text = "清零";
            this.buttonCleanCount.UseVisualStyleBackColor = true;
            this.buttonCleanCount.Click += new System.EventHandler(this.buttonCleanCount_Click);
            // buttonCleanRece
            this.buttonCleanRece.Location = new System.Drawing.Point(472, 218);
            this.buttonCleanRece.Name = "buttonCleanRece";
            this.buttonCleanRece.Size = new System.Drawing.Size(100, 28);
            this.buttonCleanRece.TabIndex = 8;
            this.buttonCleanRece.Text = "清空接收";
            this.buttonCleanRece.UseVisualStyleBackColor = true;
            this.buttonCleanRece.Click += new System.EventHandler(this.buttonCleanRece_Click);
            // richTextBoxForSendTest
            this.richTextBoxForSendTest.Location = new System.Drawing.Point(12, 258);
            this.richTextBoxForSendTest.Name = "richTextBoxForSendTest";
            this.richTextBoxForSendTest.Size = new System.Drawing.Size(560, 90);
            this.richTextBoxForSendTest.TabIndex = 0;
            this.richTextBoxForSendTest.Text = "";
            this.richTextBoxForSendTest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextBoxForSendTest_KeyDown);
            // HextxRadioButton
            this.HextxRadioButton.Checked = true;
            this.HextxRadioButton.Location = new System.Drawing.Point(12, 358);
            this.HextxRadioButton.Name = "HextxRadioButton";
            this.HextxRadioButton.Size = new System.Drawing.Size(90, 24);
            this.HextxRadioButton.TabIndex = 1;
            this.HextxRadioButton.TabStop = true;
            this.HextxRadioButton.Text = "十六进制";
            this.HextxRadioButton.CheckedChanged += new System.EventHandler(this.HextxRadioButton_CheckedChanged);
            // AscIItxRadioButton
            this.AscIItxRadioButton.Location = new System.Drawing.Point(106, 358);
            this.AscIItxRadioButton.Name = "AscIItxRadioButton";
            this.AscIItxRadioButton.Size = new System.Drawing.Size(80, 24);
            this.AscIItxRadioButton.TabIndex = 2;
            this.AscIItxRadioButton.Text = "文本";
            // checkBoxForCMD1
            this.checkBoxForCMD1.Location = new System.Drawing.Point(190, 358);
            this.checkBoxForCMD1.Name = "checkBoxForCMD1";
            this.checkBoxForCMD1.Size = new System.Drawing.Size(92, 24);
            this.checkBoxForCMD1.TabIndex = 3;
            this.checkBoxForCMD1.Text = "循环发送";
            this.checkBoxForCMD1.UseVisualStyleBackColor = true;
            // labelDLY
            this.labelDLY.AutoSize = true;
            this.labelDLY.Location = new System.Drawing.Point(300, 365);
            this.labelDLY.Name = "labelDLY";
            this.labelDLY.Text = "间隔(ms)";
            // richTextBoxForDLY
            this.richTextBoxForDLY.Location = new System.Drawing.Point(380, 360);
            this.richTextBoxForDLY.Multiline = false;
            this.richTextBoxForDLY.Name = "richTextBoxForDLY";
            this.richTextBoxForDLY.Size = new System.Drawing.Size(70, 22);
            this.richTextBoxForDLY.TabIndex = 4;
            this.richTextBoxForDLY.Text = "1000";
            // buttonForSendTest
            this.buttonForSendTest.Location = new System.Drawing.Point(472, 356);
            this.buttonForSendTest.Name = "buttonForSendTest";
            this.buttonForSendTest.Size = new System.Drawing.Size(100, 28);
            this.buttonForSendTest.TabIndex = 5;
            this.buttonForSendTest.Text = "发送数据";
            this.buttonForSendTest.UseVisualStyleBackColor = true;
            this.buttonForSendTest.Click += new System.EventHandler(this.buttonForSendTest_Click);
            // timer_ContinuousSend
            this.timer_ContinuousSend.Interval = 1000;
            this.timer_ContinuousSend.Tick += new System.EventHandler(this.timer_ContinuousSend_Tick);
            // IspCustomDataSend
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 396);
            this.Controls.Add(this.richTextBoxReceData);
            this.Controls.Add(this.labelSendCount);
            this.Controls.Add(this.textBoxSendCount);
            this.Controls.Add(this.labelRecCount);
            this.Controls.Add(this.textBoxRecCount);
            this.Controls.Add(this.buttonCleanCount);
            this.Controls.Add(this.buttonCleanRece);
            this.Controls.Add(this.richTextBoxForSendTest);
            this.Controls.Add(this.HextxRadioButton);
            this.Controls.Add(this.AscIItxRadioButton);
            this.Controls.Add(this.checkBoxForCMD1);
            this.Controls.Add(this.labelDLY);
            this.Controls.Add(this.richTextBoxForDLY);
            this.Controls.Add(this.buttonForSendTest);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MaximizeBox = false;
            this.Name = "IspCustomDataSend";
            this.Text = "自定义数据发送";
            this.Load += new System.EventHandler(this.IspCustomDataSend_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RichTextBox richTextBoxForSendTest;
        private System.Windows.Forms.RadioButton HextxRadioButton;
        private System.Windows.Forms.RadioButton AscIItxRadioButton;
        private TX.Framework.WindowUI.Controls.TXCheckBox checkBoxForCMD1;
        private System.Windows.Forms.Label labelDLY;
        private System.Windows.Forms.RichTextBox richTextBoxForDLY;
        private TX.Framework.WindowUI.Controls.TXButton buttonForSendTest;
        private System.Windows.Forms.RichTextBox richTextBoxReceData;
        private System.Windows.Forms.Label labelSendCount;
        private System.Windows.Forms.Label textBoxSendCount;
        private System.Windows.Forms.Label labelRecCount;
        private System.Windows.Forms.Label textBoxRecCount;
        private TX.Framework.WindowUI.Controls.TXButton buttonCleanCount;
        private TX.Framework.WindowUI.Controls.TXButton buttonCleanRece;
        private System.Windows.Forms.Timer timer_ContinuousSend;
    }
}
