namespace JalvoDex.Tool
{
    partial class PackeTranslation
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
            this.labelSerialBase = new System.Windows.Forms.Label();
            this.textBoxSerialBase = new System.Windows.Forms.TextBox();
            this.labelOffsetBase = new System.Windows.Forms.Label();
            this.textBoxOffsetBase = new System.Windows.Forms.TextBox();
            this.labelDataLen = new System.Windows.Forms.Label();
            this.textBoxDataLen = new System.Windows.Forms.TextBox();
            this.labelSerial = new System.Windows.Forms.Label();
            this.textBoxSerial = new System.Windows.Forms.TextBox();
            this.labelAddress = new System.Windows.Forms.Label();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.buttonToAddress = new TX.Framework.WindowUI.Controls.TXButton();
            this.buttonToSerial = new TX.Framework.WindowUI.Controls.TXButton();
            this.SuspendLayout();
            // labelSerialBase
            this.labelSerialBase.AutoSize = true;
            this.labelSerialBase.Location = new System.Drawing.Point(20, 24);
            this.labelSerialBase.Name = "labelSerialBase";
            this.labelSerialBase.Text = "包序列号起始值";
            // textBoxSerialBase
            this.textBoxSerialBase.Location = new System.Drawing.Point(180, 20);
            this.textBoxSerialBase.Name = "textBoxSerialBase";
            this.textBoxSerialBase.Size = new System.Drawing.Size(160, 21);
            this.textBoxSerialBase.TabIndex = 0;
            // labelOffsetBase
            this.labelOffsetBase.AutoSize = true;
            this.labelOffsetBase.Location = new System.Drawing.Point(20, 60);
            this.labelOffsetBase.Name = "labelOffsetBase";
            this.labelOffsetBase.Text = "包偏移量起始值";
            // textBoxOffsetBase
            this.textBoxOffsetBase.Location = new System.Drawing.Point(180, 56);
            this.textBoxOffsetBase.Name = "textBoxOffsetBase";
            this.textBoxOffsetBase.Size = new System.Drawing.Size(160, 21);
            this.textBoxOffsetBase.TabIndex = 1;
            // labelDataLen
            this.labelDataLen.AutoSize = true;
            this.labelDataLen.Location = new System.Drawing.Point(20, 96);
            this.labelDataLen.Name = "labelDataLen";
            this.labelDataLen.Text = "每包数据长度";
            // textBoxDataLen
            this.textBoxDataLen.Location = new System.Drawing.Point(180, 92);
            this.textBoxDataLen.Name = "textBoxDataLen";
            this.textBoxDataLen.Size = new System.Drawing.Size(160, 21);
            this.textBoxDataLen.TabIndex = 2;
            // labelSerial
            this.labelSerial.AutoSize = true;
            this.labelSerial.Location = new System.Drawing.Point(20, 146);
            this.labelSerial.Name = "labelSerial";
            this.labelSerial.Text = "包序列号";
            // textBoxSerial
            this.textBoxSerial.Location = new System.Drawing.Point(180, 142);
            this.textBoxSerial.Name = "textBoxSerial";
            this.textBoxSerial.Size = new System.Drawing.Size(160, 21);
            this.textBoxSerial.TabIndex = 3;
            // labelAddress
            this.labelAddress.AutoSize = true;
            this.labelAddress.Location = new System.Drawing.Point(20, 182);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Text = "地址";
            // textBoxAddress
            this.textBoxAddress.Location = new System.Drawing.Point(180, 178);
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new System.Drawing.Size(160, 21);
            this.textBoxAddress.TabIndex = 4;
            // buttonToAddress
            this.buttonToAddress.Location = new System.Drawing.Point(40, 214);
            this.buttonToAddress.Name = "buttonToAddress";
            this.buttonToAddress.Size = new System.Drawing.Size(140, 28);
            this.buttonToAddress.TabIndex = 5;
            this.buttonToAddress.Text = "包序列号转地址";
            this.buttonToAddress.UseVisualStyleBackColor = true;
            this.buttonToAddress.Click += new System.EventHandler(this.buttonToAddress_Click);
            // buttonToSerial
            this.buttonToSerial.Location = new System.Drawing.Point(200, 214);
            this.buttonToSerial.Name = "buttonToSerial";
            this.buttonToSerial.Size = new System.Drawing.Size(140, 28);
            this.buttonToSerial.TabIndex = 6;
            this.buttonToSerial.Text = "地址转包序列号";
            this.buttonToSerial.UseVisualStyleBackColor = true;
            this.buttonToSerial.Click += new System.EventHandler(this.buttonToSerial_Click);
            // PackeTranslation
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 262);
            this.Controls.Add(this.labelSerialBase);
            this.Controls.Add(this.textBoxSerialBase);
            this.Controls.Add(this.labelOffsetBase);
            this.Controls.Add(this.textBoxOffsetBase);
            this.Controls.Add(this.labelDataLen);
            this.Controls.Add(this.textBoxDataLen);
            this.Controls.Add(this.labelSerial);
            this.Controls.Add(this.textBoxSerial);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.textBoxAddress);
            this.Controls.Add(this.buttonToAddress);
            this.Controls.Add(this.buttonToSerial);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MaximizeBox = false;
            this.Name = "PackeTranslation";
            this.Text = "包序列号、地址转换";
            this.Load += new System.EventHandler(this.PackeTranslation_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelSerialBase;
        private System.Windows.Forms.TextBox textBoxSerialBase;
        private System.Windows.Forms.Label labelOffsetBase;
        private System.Windows.Forms.TextBox textBoxOffsetBase;
        private System.Windows.Forms.Label labelDataLen;
        private System.Windows.Forms.TextBox textBoxDataLen;
        private System.Windows.Forms.Label labelSerial;
        private System.Windows.Forms.TextBox textBoxSerial;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.TextBox textBoxAddress;
        private TX.Framework.WindowUI.Controls.TXButton buttonToAddress;
        private TX.Framework.WindowUI.Controls.TXButton buttonToSerial;
    }
}
