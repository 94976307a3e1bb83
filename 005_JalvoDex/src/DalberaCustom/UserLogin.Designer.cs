namespace JalvoDex.DalberaCustom {
    partial class UserLogin {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
        this.txNameTextBox = new TX.Framework.WindowUI.Controls.TXTextBox();
        this.txLoginButton = new TX.Framework.WindowUI.Controls.TXButton();
        this.txAutoLoginCheckBox = new TX.Framework.WindowUI.Controls.TXCheckBox();
        this.autoLoginCheckBox = new TX.Framework.WindowUI.Controls.TXCheckBox();
        this.txPwdTextBox = new TX.Framework.WindowUI.Controls.TXTextBox();
        this.labelPwd = new System.Windows.Forms.Label();
        this.labelName = new System.Windows.Forms.Label();
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.tableLayoutPanel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // txNameTextBox
        // 
        this.txNameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.txNameTextBox.BackColor = System.Drawing.Color.Transparent;
        this.txNameTextBox.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(182)))), ((int)(((byte)(168)))), ((int)(((byte)(192)))));
        this.txNameTextBox.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.txNameTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
        this.txNameTextBox.HeightLightBolorColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(67)))), ((int)(((byte)(165)))), ((int)(((byte)(220)))));
        this.txNameTextBox.Image = null;
        this.txNameTextBox.ImageSize = new System.Drawing.Size(0, 0);
        this.txNameTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.txNameTextBox.Location = new System.Drawing.Point(134, 9);
        this.txNameTextBox.Name = "txNameTextBox";
        this.txNameTextBox.Padding = new System.Windows.Forms.Padding(2);
        this.txNameTextBox.PasswordChar = '\0';
        this.txNameTextBox.Required = false;
        this.txNameTextBox.Size = new System.Drawing.Size(220, 28);
        this.txNameTextBox.TabIndex = 8;
        // 
        // txLoginButton
        // 
        this.txLoginButton.Image = null;
        this.txLoginButton.Location = new System.Drawing.Point(83, 169);
        this.txLoginButton.Name = "txLoginButton";
        this.txLoginButton.Size = new System.Drawing.Size(274, 25);
        this.txLoginButton.TabIndex = 13;
        this.txLoginButton.Text = "登 录";
        this.txLoginButton.UseVisualStyleBackColor = true;
        this.txLoginButton.Click += new System.EventHandler(this.txLoginButton_Click);
        // 
        // txAutoLoginCheckBox
        // 
        this.txAutoLoginCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.txAutoLoginCheckBox.AutoSize = true;
        this.txAutoLoginCheckBox.BackColor = System.Drawing.Color.Transparent;
        this.txAutoLoginCheckBox.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.txAutoLoginCheckBox.Location = new System.Drawing.Point(271, 129);
        this.txAutoLoginCheckBox.MinimumSize = new System.Drawing.Size(20, 20);
        this.txAutoLoginCheckBox.Name = "txAutoLoginCheckBox";
        this.txAutoLoginCheckBox.Size = new System.Drawing.Size(72, 20);
        this.txAutoLoginCheckBox.TabIndex = 12;
        this.txAutoLoginCheckBox.Text = "明文密码";
        this.txAutoLoginCheckBox.UseVisualStyleBackColor = false;
        this.txAutoLoginCheckBox.CheckedChanged += new System.EventHandler(this.txAutoLoginCheckBox_CheckedChanged);
        // 
        // autoLoginCheckBox
        // 
        this.autoLoginCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
        this.autoLoginCheckBox.AutoSize = true;
        this.autoLoginCheckBox.BackColor = System.Drawing.Color.Transparent;
        this.autoLoginCheckBox.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.autoLoginCheckBox.Location = new System.Drawing.Point(109, 129);
        this.autoLoginCheckBox.MinimumSize = new System.Drawing.Size(20, 20);
        this.autoLoginCheckBox.Name = "autoLoginCheckBox";
        this.autoLoginCheckBox.Size = new System.Drawing.Size(72, 20);
        this.autoLoginCheckBox.TabIndex = 11;
        this.autoLoginCheckBox.Text = "自动登录";
        this.autoLoginCheckBox.UseVisualStyleBackColor = false;
        // 
        // txPwdTextBox
        // 
        this.txPwdTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.txPwdTextBox.BackColor = System.Drawing.Color.Transparent;
        this.txPwdTextBox.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(182)))), ((int)(((byte)(168)))), ((int)(((byte)(192)))));
        this.txPwdTextBox.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.txPwdTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
        this.txPwdTextBox.HeightLightBolorColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(67)))), ((int)(((byte)(165)))), ((int)(((byte)(220)))));
        this.txPwdTextBox.Image = null;
        this.txPwdTextBox.ImageSize = new System.Drawing.Size(0, 0);
        this.txPwdTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.txPwdTextBox.Location = new System.Drawing.Point(134, 55);
        this.txPwdTextBox.Name = "txPwdTextBox";
        this.txPwdTextBox.Padding = new System.Windows.Forms.Padding(2);
        this.txPwdTextBox.PasswordChar = '*';
        this.txPwdTextBox.Required = false;
        this.txPwdTextBox.Size = new System.Drawing.Size(220, 28);
        this.txPwdTextBox.TabIndex = 10;
        // 
        // labelPwd
        // 
        this.labelPwd.Anchor = System.Windows.Forms.AnchorStyles.Right;
        this.labelPwd.AutoSize = true;
        this.labelPwd.BackColor = System.Drawing.Color.Transparent;
        this.labelPwd.Location = new System.Drawing.Point(87, 63);
        this.labelPwd.Name = "labelPwd";
        this.labelPwd.Size = new System.Drawing.Size(41, 12);
        this.labelPwd.TabIndex = 9;
        this.labelPwd.Text = "密码：";
        // 
        // labelName
        // 
        this.labelName.Anchor = System.Windows.Forms.AnchorStyles.Right;
        this.labelName.AutoSize = true;
        this.labelName.BackColor = System.Drawing.Color.Transparent;
        this.labelName.Location = new System.Drawing.Point(87, 17);
        this.labelName.Name = "labelName";
        this.labelName.Size = new System.Drawing.Size(41, 12);
        this.labelName.TabIndex = 7;
        this.labelName.Text = "账号：";
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
        this.tableLayoutPanel1.ColumnCount = 2;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31.42857F));
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 68.57143F));
        this.tableLayoutPanel1.Controls.Add(this.txNameTextBox, 1, 0);
        this.tableLayoutPanel1.Controls.Add(this.labelName, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.txPwdTextBox, 1, 1);
        this.tableLayoutPanel1.Controls.Add(this.labelPwd, 0, 1);
        this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
        this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 31);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 2;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50.60241F));
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 49.39759F));
        this.tableLayoutPanel1.Size = new System.Drawing.Size(420, 92);
        this.tableLayoutPanel1.TabIndex = 14;
        // 
        // UserLogin
        // 
        this.ClientSize = new System.Drawing.Size(426, 218);
        this.Controls.Add(this.tableLayoutPanel1);
        this.Controls.Add(this.txLoginButton);
        this.Controls.Add(this.txAutoLoginCheckBox);
        this.Controls.Add(this.autoLoginCheckBox);
        this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.Location = new System.Drawing.Point(0, 0);
        this.MaximumSize = new System.Drawing.Size(426, 218);
        this.MinimumSize = new System.Drawing.Size(426, 218);
        this.Name = "UserLogin";
        this.Text = "登录界面";
        this.Load += new System.EventHandler(this.UserLogin_Load);
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

        }

        #endregion

        private TX.Framework.WindowUI.Controls.TXTextBox txNameTextBox;
        private TX.Framework.WindowUI.Controls.TXButton txLoginButton;
        private TX.Framework.WindowUI.Controls.TXCheckBox txAutoLoginCheckBox;
        private TX.Framework.WindowUI.Controls.TXCheckBox autoLoginCheckBox;
        private TX.Framework.WindowUI.Controls.TXTextBox txPwdTextBox;
        private System.Windows.Forms.Label labelPwd;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
