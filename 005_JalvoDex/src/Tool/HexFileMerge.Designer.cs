namespace JalvoDex.Tool
{
    partial class HexFileMerge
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
            this.button1 = new TX.Framework.WindowUI.Controls.TXButton();
            this.richTextBoxFilePath = new System.Windows.Forms.RichTextBox();
            this.richTextBoxAddr = new System.Windows.Forms.RichTextBox();
            this.richTextBoxCode = new System.Windows.Forms.RichTextBox();
            this.button2 = new TX.Framework.WindowUI.Controls.TXButton();
            this.richTextBoxDataFilePath = new System.Windows.Forms.RichTextBox();
            this.richTextBoxForListAddr = new System.Windows.Forms.RichTextBox();
            this.richTextBoxForListData = new System.Windows.Forms.RichTextBox();
            this.labelDataBaseAddr = new System.Windows.Forms.Label();
            this.richTextBoxForDataBaseAddr = new System.Windows.Forms.RichTextBox();
            this.buttonBeginInsertData = new TX.Framework.WindowUI.Controls.TXButton();
            this.buttonForRestoreCode = new TX.Framework.WindowUI.Controls.TXButton();
            this.buttonOutPutHexFile = new TX.Framework.WindowUI.Controls.TXButton();
            this.SuspendLayout();
            // button1
            this.button1.Location = new System.Drawing.Point(12, 12);
            this.button1.Size = new System.Drawing.Size(110, 28);
            this.button1.Text = "导入文件";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.button1.Name = "button1";
            this.button1.TabIndex = 0;
            // richTextBoxFilePath
            this.richTextBoxFilePath.Location = new System.Drawing.Point(132, 14);
            this.richTextBoxFilePath.Size = new System.Drawing.Size(324, 24);
            this.richTextBoxFilePath.Text = "";
            this.richTextBoxFilePath.Multiline = false;
            this.richTextBoxFilePath.ReadOnly = true;
            this.richTextBoxFilePath.Name = "richTextBoxFilePath";
            this.richTextBoxFilePath.TabIndex = 1;
            // richTextBoxAddr
            this.richTextBoxAddr.Location = new System.Drawing.Point(12, 48);
            this.richTextBoxAddr.Size = new System.Drawing.Size(84, 400);
            this.richTextBoxAddr.Text = "";
            this.richTextBoxAddr.ReadOnly = true;
            this.richTextBoxAddr.WordWrap = false;
            this.richTextBoxAddr.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.richTextBoxAddr.Name = "richTextBoxAddr";
            this.richTextBoxAddr.TabIndex = 2;
            // richTextBoxCode
            this.richTextBoxCode.Location = new System.Drawing.Point(100, 48);
            this.richTextBoxCode.Size = new System.Drawing.Size(356, 400);
            this.richTextBoxCode.Text = "";
            this.richTextBoxCode.ReadOnly = true;
            this.richTextBoxCode.WordWrap = false;
            this.richTextBoxCode.Name = "richTextBoxCode";
            this.richTextBoxCode.TabIndex = 3;
            // button2
            this.button2.Location = new System.Drawing.Point(468, 12);
            this.button2.Size = new System.Drawing.Size(110, 28);
            this.button2.Text = "导入数据文件";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.button2.Name = "button2";
            this.button2.TabIndex = 4;
            // richTextBoxDataFilePath
            this.richTextBoxDataFilePath.Location = new System.Drawing.Point(588, 14);
            this.richTextBoxDataFilePath.Size = new System.Drawing.Size(324, 24);
            this.richTextBoxDataFilePath.Text = "";
            this.richTextBoxDataFilePath.Multiline = false;
            this.richTextBoxDataFilePath.ReadOnly = true;
            this.richTextBoxDataFilePath.Name = "richTextBoxDataFilePath";
            this.richTextBoxDataFilePath.TabIndex = 5;
            // richTextBoxForListAddr
            this.richTextBoxForListAddr.Location = new System.Drawing.Point(468, 48);
            this.richTextBoxForListAddr.Size = new System.Drawing.Size(84, 400);
            this.richTextBoxForListAddr.Text = "";
            this.richTextBoxForListAddr.ReadOnly = true;
            this.richTextBoxForListAddr.WordWrap = false;
            this.richTextBoxForListAddr.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.richTextBoxForListAddr.Name = "richTextBoxForListAddr";
            this.richTextBoxForListAddr.TabIndex = 6;
            // richTextBoxForListData
            this.richTextBoxForListData.Location = new System.Drawing.Point(556, 48);
            this.richTextBoxForListData.Size = new System.Drawing.Size(356, 400);
            this.richTextBoxForListData.Text = "";
            this.richTextBoxForListData.ReadOnly = true;
            this.richTextBoxForListData.WordWrap = false;
            this.richTextBoxForListData.Name = "richTextBoxForListData";
            this.richTextBoxForListData.TabIndex = 7;
            // labelDataBaseAddr
            this.labelDataBaseAddr.AutoSize = true;
            this.labelDataBaseAddr.Location = new System.Drawing.Point(12, 466);
            this.labelDataBaseAddr.Text = "嵌入地址(HEX)";
            this.labelDataBaseAddr.Name = "labelDataBaseAddr";
            this.labelDataBaseAddr.TabIndex = 8;
            // richTextBoxForDataBaseAddr
            this.richTextBoxForDataBaseAddr.Location = new System.Drawing.Point(132, 461);
            this.richTextBoxForDataBaseAddr.Size = new System.Drawing.Size(120, 24);
            this.richTextBoxForDataBaseAddr.Text = "";
            this.richTextBoxForDataBaseAddr.Multiline = false;
            this.richTextBoxForDataBaseAddr.Name = "richTextBoxForDataBaseAddr";
            this.richTextBoxForDataBaseAddr.TabIndex = 9;
            // buttonBeginInsertData
            this.buttonBeginInsertData.Location = new System.Drawing.Point(468, 460);
            this.buttonBeginInsertData.Size = new System.Drawing.Size(110, 28);
            this.buttonBeginInsertData.Text = "开始嵌入";
            this.buttonBeginInsertData.UseVisualStyleBackColor = true;
            this.buttonBeginInsertData.Click += new System.EventHandler(this.buttonBeginInsertData_Click);
            this.buttonBeginInsertData.Name = "buttonBeginInsertData";
            this.buttonBeginInsertData.TabIndex = 10;
            // buttonForRestoreCode
            this.buttonForRestoreCode.Location = new System.Drawing.Point(602, 460);
            this.buttonForRestoreCode.Size = new System.Drawing.Size(110, 28);
            this.buttonForRestoreCode.Text = "还原";
            this.buttonForRestoreCode.UseVisualStyleBackColor = true;
            this.buttonForRestoreCode.Click += new System.EventHandler(this.buttonForRestoreCode_Click);
            this.buttonForRestoreCode.Name = "buttonForRestoreCode";
            this.buttonForRestoreCode.TabIndex = 11;
            // buttonOutPutHexFile
            this.buttonOutPutHexFile.Location = new System.Drawing.Point(736, 460);
            this.buttonOutPutHexFile.Size = new System.Drawing.Size(110, 28);
            this.buttonOutPutHexFile.Text = "输出文件";
            this.buttonOutPutHexFile.UseVisualStyleBackColor = true;
            this.buttonOutPutHexFile.Click += new System.EventHandler(this.buttonOutPutHexFile_Click);
            this.buttonOutPutHexFile.Name = "buttonOutPutHexFile";
            this.buttonOutPutHexFile.TabIndex = 12;
            // HexFileMerge
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(924, 502);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.richTextBoxFilePath);
            this.Controls.Add(this.richTextBoxAddr);
            this.Controls.Add(this.richTextBoxCode);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.richTextBoxDataFilePath);
            this.Controls.Add(this.richTextBoxForListAddr);
            this.Controls.Add(this.richTextBoxForListData);
            this.Controls.Add(this.labelDataBaseAddr);
            this.Controls.Add(this.richTextBoxForDataBaseAddr);
            this.Controls.Add(this.buttonBeginInsertData);
            this.Controls.Add(this.buttonForRestoreCode);
            this.Controls.Add(this.buttonOutPutHexFile);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MaximizeBox = false;
            this.Name = "HexFileMerge";
            this.Text = "Hex文件合并工具";
            this.Load += new System.EventHandler(this.HexFileMerge_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private TX.Framework.WindowUI.Controls.TXButton button1;
        private System.Windows.Forms.RichTextBox richTextBoxFilePath;
        private System.Windows.Forms.RichTextBox richTextBoxAddr;
        private System.Windows.Forms.RichTextBox richTextBoxCode;
        private TX.Framework.WindowUI.Controls.TXButton button2;
        private System.Windows.Forms.RichTextBox richTextBoxDataFilePath;
        private System.Windows.Forms.RichTextBox richTextBoxForListAddr;
        private System.Windows.Forms.RichTextBox richTextBoxForListData;
        private System.Windows.Forms.Label labelDataBaseAddr;
        private System.Windows.Forms.RichTextBox richTextBoxForDataBaseAddr;
        private TX.Framework.WindowUI.Controls.TXButton buttonBeginInsertData;
        private TX.Framework.WindowUI.Controls.TXButton buttonForRestoreCode;
        private TX.Framework.WindowUI.Controls.TXButton buttonOutPutHexFile;
    }
}
