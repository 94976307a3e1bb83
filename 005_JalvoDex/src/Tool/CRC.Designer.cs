namespace JalvoDex.Tool
{
    partial class CRC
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
            this.labelLoadFile = new System.Windows.Forms.Label();
            this.comboBoxForCRCLoadFile = new System.Windows.Forms.ComboBox();
            this.labelLoadSize = new System.Windows.Forms.Label();
            this.comboBoxForCRCLoadSize = new System.Windows.Forms.ComboBox();
            this.labelResult = new System.Windows.Forms.Label();
            this.richTextBoxForCRCResult = new System.Windows.Forms.RichTextBox();
            this.buttonForCRCLoadFile = new TX.Framework.WindowUI.Controls.TXButton();
            this.SuspendLayout();
            // labelLoadFile
            this.labelLoadFile.AutoSize = true;
            this.labelLoadFile.Location = new System.Drawing.Point(24, 28);
            this.labelLoadFile.Name = "labelLoadFile";
            this.labelLoadFile.Text = "IAP区域";
            // comboBoxForCRCLoadFile
            this.comboBoxForCRCLoadFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxForCRCLoadFile.Items.AddRange(new object[] { "ROM", "ROM-512", "ROM-1024", "ROM-2048", "ROM-0" });
            this.comboBoxForCRCLoadFile.Location = new System.Drawing.Point(170, 24);
            this.comboBoxForCRCLoadFile.Name = "comboBoxForCRCLoadFile";
            this.comboBoxForCRCLoadFile.Size = new System.Drawing.Size(180, 20);
            this.comboBoxForCRCLoadFile.TabIndex = 0;
            this.comboBoxForCRCLoadFile.SelectedIndexChanged += new System.EventHandler(this.comboBoxForCRCLoadFile_SelectedIndexChanged);
            // labelLoadSize
            this.labelLoadSize.AutoSize = true;
            this.labelLoadSize.Location = new System.Drawing.Point(24, 68);
            this.labelLoadSize.Name = "labelLoadSize";
            this.labelLoadSize.Text = "文件读取长度";
            // comboBoxForCRCLoadSize
            this.comboBoxForCRCLoadSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxForCRCLoadSize.Items.AddRange(new object[] { "ROM", "-1024", "-2048", "-4096" });
            this.comboBoxForCRCLoadSize.Location = new System.Drawing.Point(170, 64);
            this.comboBoxForCRCLoadSize.Name = "comboBoxForCRCLoadSize";
            this.comboBoxForCRCLoadSize.Size = new System.Drawing.Size(180, 20);
            this.comboBoxForCRCLoadSize.TabIndex = 1;
            this.comboBoxForCRCLoadSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxForCRCLoadFile_SelectedIndexChanged);
            // labelResult
            this.labelResult.AutoSize = true;
            this.labelResult.Location = new System.Drawing.Point(24, 108);
            this.labelResult.Name = "labelResult";
            this.labelResult.Text = "CRC结果";
            // richTextBoxForCRCResult
            this.richTextBoxForCRCResult.Location = new System.Drawing.Point(170, 104);
            this.richTextBoxForCRCResult.Multiline = false;
            this.richTextBoxForCRCResult.Name = "richTextBoxForCRCResult";
            this.richTextBoxForCRCResult.ReadOnly = true;
            this.richTextBoxForCRCResult.Size = new System.Drawing.Size(180, 24);
            this.richTextBoxForCRCResult.TabIndex = 3;
            this.richTextBoxForCRCResult.Text = "";
            // buttonForCRCLoadFile
            this.buttonForCRCLoadFile.Location = new System.Drawing.Point(250, 146);
            this.buttonForCRCLoadFile.Name = "buttonForCRCLoadFile";
            this.buttonForCRCLoadFile.Size = new System.Drawing.Size(100, 28);
            this.buttonForCRCLoadFile.TabIndex = 2;
            this.buttonForCRCLoadFile.Text = "计算";
            this.buttonForCRCLoadFile.UseVisualStyleBackColor = true;
            this.buttonForCRCLoadFile.Click += new System.EventHandler(this.buttonForCRCLoadFile_Click);
            // CRC
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 196);
            this.Controls.Add(this.labelLoadFile);
            this.Controls.Add(this.comboBoxForCRCLoadFile);
            this.Controls.Add(this.labelLoadSize);
            this.Controls.Add(this.comboBoxForCRCLoadSize);
            this.Controls.Add(this.labelResult);
            this.Controls.Add(this.richTextBoxForCRCResult);
            this.Controls.Add(this.buttonForCRCLoadFile);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MaximizeBox = false;
            this.Name = "CRC";
            this.Text = "CRC";
            this.Load += new System.EventHandler(this.CRC_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelLoadFile;
        private System.Windows.Forms.ComboBox comboBoxForCRCLoadFile;
        private System.Windows.Forms.Label labelLoadSize;
        private System.Windows.Forms.ComboBox comboBoxForCRCLoadSize;
        private System.Windows.Forms.Label labelResult;
        private System.Windows.Forms.RichTextBox richTextBoxForCRCResult;
        private TX.Framework.WindowUI.Controls.TXButton buttonForCRCLoadFile;
    }
}
