namespace JalvoDex
{
    partial class ISP_BootLoaderUserControl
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
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelFile = new System.Windows.Forms.Label();
            this.textBoxFile = new System.Windows.Forms.TextBox();
            this.buttonOpenFile = new System.Windows.Forms.Button();
            this.labelIC = new System.Windows.Forms.Label();
            this.comboBoxIC = new System.Windows.Forms.ComboBox();
            this.labelTool = new System.Windows.Forms.Label();
            this.comboBoxTool = new System.Windows.Forms.ComboBox();
            this.buttonOpenPort = new System.Windows.Forms.Button();
            this.buttonBurn = new System.Windows.Forms.Button();
            this.labelSend = new System.Windows.Forms.Label();
            this.labelSendCount = new System.Windows.Forms.Label();
            this.labelReceive = new System.Windows.Forms.Label();
            this.labelReceiveCount = new System.Windows.Forms.Label();
            this.buttonClearCount = new System.Windows.Forms.Button();
            this.radioHex = new System.Windows.Forms.RadioButton();
            this.radioText = new System.Windows.Forms.RadioButton();
            this.buttonClearLog = new System.Windows.Forms.Button();
            this.panelBootLoader = new System.Windows.Forms.Panel();
            this.dataGridViewSignal = new System.Windows.Forms.DataGridView();
            this.panelFig = new System.Windows.Forms.Panel();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addSignalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteSignalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.richTextBoxLog = new System.Windows.Forms.RichTextBox();
            this.panelTop.SuspendLayout();
            this.panelBootLoader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSignal)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelFile);
            this.panelTop.Controls.Add(this.textBoxFile);
            this.panelTop.Controls.Add(this.buttonOpenFile);
            this.panelTop.Controls.Add(this.labelIC);
            this.panelTop.Controls.Add(this.comboBoxIC);
            this.panelTop.Controls.Add(this.labelTool);
            this.panelTop.Controls.Add(this.comboBoxTool);
            this.panelTop.Controls.Add(this.buttonOpenPort);
            this.panelTop.Controls.Add(this.buttonBurn);
            this.panelTop.Controls.Add(this.labelSend);
            this.panelTop.Controls.Add(this.labelSendCount);
            this.panelTop.Controls.Add(this.labelReceive);
            this.panelTop.Controls.Add(this.labelReceiveCount);
            this.panelTop.Controls.Add(this.buttonClearCount);
            this.panelTop.Controls.Add(this.radioHex);
            this.panelTop.Controls.Add(this.radioText);
            this.panelTop.Controls.Add(this.buttonClearLog);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1000, 80);
            // 
            // labelFile
            // 
            this.labelFile.Location = new System.Drawing.Point(10, 12);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new System.Drawing.Size(80, 20);
            this.labelFile.Text = "文件:";
            // 
            // textBoxFile
            // 
            this.textBoxFile.Location = new System.Drawing.Point(95, 10);
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.ReadOnly = true;
            this.textBoxFile.Size = new System.Drawing.Size(520, 21);
            // 
            // buttonOpenFile
            // 
            this.buttonOpenFile.Location = new System.Drawing.Point(625, 8);
            this.buttonOpenFile.Name = "buttonOpenFile";
            this.buttonOpenFile.Size = new System.Drawing.Size(100, 25);
            this.buttonOpenFile.Text = "打开文件";
            this.buttonOpenFile.Click += new System.EventHandler(this.buttonOpenFile_Click);
            // 
            // labelIC
            // 
            this.labelIC.Location = new System.Drawing.Point(740, 12);
            this.labelIC.Name = "labelIC";
            this.labelIC.Size = new System.Drawing.Size(80, 20);
            this.labelIC.Text = "芯片型号:";
            // 
            // comboBoxIC
            // 
            this.comboBoxIC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxIC.Location = new System.Drawing.Point(825, 10);
            this.comboBoxIC.Name = "comboBoxIC";
            this.comboBoxIC.Size = new System.Drawing.Size(160, 21);
            this.comboBoxIC.SelectedIndexChanged += new System.EventHandler(this.comboBoxIC_SelectedIndexChanged);
            // 
            // labelTool
            // 
            this.labelTool.Location = new System.Drawing.Point(10, 47);
            this.labelTool.Name = "labelTool";
            this.labelTool.Size = new System.Drawing.Size(80, 20);
            this.labelTool.Text = "烧录工具:";
            // 
            // comboBoxTool
            // 
            this.comboBoxTool.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTool.Location = new System.Drawing.Point(95, 45);
            this.comboBoxTool.Name = "comboBoxTool";
            this.comboBoxTool.Size = new System.Drawing.Size(160, 21);
            this.comboBoxTool.SelectedIndexChanged += new System.EventHandler(this.comboBoxTool_SelectedIndexChanged);
            // 
            // buttonOpenPort
            // 
            this.buttonOpenPort.Location = new System.Drawing.Point(270, 43);
            this.buttonOpenPort.Name = "buttonOpenPort";
            this.buttonOpenPort.Size = new System.Drawing.Size(100, 25);
            this.buttonOpenPort.Text = "打开串口";
            this.buttonOpenPort.Click += new System.EventHandler(this.buttonOpenPort_Click);
            // 
            // buttonBurn
            // 
            this.buttonBurn.BackColor = System.Drawing.SystemColors.Control;
            this.buttonBurn.Location = new System.Drawing.Point(380, 43);
            this.buttonBurn.Name = "buttonBurn";
            this.buttonBurn.Size = new System.Drawing.Size(100, 25);
            this.buttonBurn.Text = "烧录";
            this.buttonBurn.UseVisualStyleBackColor = false;
            this.buttonBurn.Click += new System.EventHandler(this.buttonBurn_Click);
            // 
            // labelSend
            // 
            this.labelSend.Location = new System.Drawing.Point(500, 47);
            this.labelSend.Name = "labelSend";
            this.labelSend.Size = new System.Drawing.Size(60, 20);
            this.labelSend.Text = "发送:";
            // 
            // labelSendCount
            // 
            this.labelSendCount.Location = new System.Drawing.Point(560, 47);
            this.labelSendCount.Name = "labelSendCount";
            this.labelSendCount.Size = new System.Drawing.Size(70, 20);
            this.labelSendCount.Text = "0";
            // 
            // labelReceive
            // 
            this.labelReceive.Location = new System.Drawing.Point(635, 47);
            this.labelReceive.Name = "labelReceive";
            this.labelReceive.Size = new System.Drawing.Size(60, 20);
            this.labelReceive.Text = "接收:";
            // 
            // labelReceiveCount
            // 
            this.labelReceiveCount.Location = new System.Drawing.Point(695, 47);
            this.labelReceiveCount.Name = "labelReceiveCount";
            this.labelReceiveCount.Size = new System.Drawing.Size(70, 20);
            this.labelReceiveCount.Text = "0";
            // 
            // buttonClearCount
            // 
            this.buttonClearCount.Location = new System.Drawing.Point(770, 43);
            this.buttonClearCount.Name = "buttonClearCount";
            this.buttonClearCount.Size = new System.Drawing.Size(60, 25);
            this.buttonClearCount.Text = "清零";
            this.buttonClearCount.Click += new System.EventHandler(this.buttonClearCount_Click);
            // 
            // radioHex
            // 
            this.radioHex.Location = new System.Drawing.Point(845, 45);
            this.radioHex.Name = "radioHex";
            this.radioHex.Size = new System.Drawing.Size(90, 22);
            this.radioHex.Text = "十六进制";
            this.radioHex.CheckedChanged += new System.EventHandler(this.radioHex_CheckedChanged);
            // 
            // radioText
            // 
            this.radioText.Location = new System.Drawing.Point(940, 45);
            this.radioText.Name = "radioText";
            this.radioText.Size = new System.Drawing.Size(70, 22);
            this.radioText.Text = "文本";
            // 
            // buttonClearLog
            // 
            this.buttonClearLog.Location = new System.Drawing.Point(1020, 43);
            this.buttonClearLog.Name = "buttonClearLog";
            this.buttonClearLog.Size = new System.Drawing.Size(90, 25);
            this.buttonClearLog.Text = "清空日志";
            this.buttonClearLog.Click += new System.EventHandler(this.buttonClearLog_Click);
            // 
            // panelBootLoader
            // 
            this.panelBootLoader.Controls.Add(this.panelFig);
            this.panelBootLoader.Controls.Add(this.dataGridViewSignal);
            this.panelBootLoader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBootLoader.Name = "panelBootLoader";
            this.panelBootLoader.Size = new System.Drawing.Size(1000, 300);
            // 
            // dataGridViewSignal
            // 
            this.dataGridViewSignal.AllowUserToAddRows = false;
            this.dataGridViewSignal.ContextMenuStrip = this.contextMenuStrip2;
            this.dataGridViewSignal.Dock = System.Windows.Forms.DockStyle.Left;
            this.dataGridViewSignal.Name = "dataGridViewSignal";
            this.dataGridViewSignal.Size = new System.Drawing.Size(560, 300);
            this.dataGridViewSignal.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridViewSignal_CellBeginEdit);
            this.dataGridViewSignal.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSignal_CellEndEdit);
            // 
            // panelFig
            // 
            this.panelFig.AutoScroll = true;
            this.panelFig.ContextMenuStrip = this.contextMenuStrip2;
            this.panelFig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFig.Name = "panelFig";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addSignalToolStripMenuItem,
            this.deleteSignalToolStripMenuItem});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            // 
            // addSignalToolStripMenuItem
            // 
            this.addSignalToolStripMenuItem.Name = "addSignalToolStripMenuItem";
            this.addSignalToolStripMenuItem.Text = "添加信号";
            this.addSignalToolStripMenuItem.Click += new System.EventHandler(this.addSignalToolStripMenuItem_Click);
            // 
            // deleteSignalToolStripMenuItem
            // 
            this.deleteSignalToolStripMenuItem.Name = "deleteSignalToolStripMenuItem";
            this.deleteSignalToolStripMenuItem.Text = "删除信号";
            this.deleteSignalToolStripMenuItem.Click += new System.EventHandler(this.deleteSignalToolStripMenuItem_Click);
            // 
            // richTextBoxLog
            // 
            this.richTextBoxLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxLog.Name = "richTextBoxLog";
            this.richTextBoxLog.ReadOnly = true;
            // 
            // ISP_BootLoaderUserControl
            // 
            this.Controls.Add(this.richTextBoxLog);
            this.Controls.Add(this.panelBootLoader);
            this.Controls.Add(this.panelTop);
            this.Name = "ISP_BootLoaderUserControl";
            this.Size = new System.Drawing.Size(1200, 800);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelBootLoader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSignal)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.TextBox textBoxFile;
        private System.Windows.Forms.Button buttonOpenFile;
        private System.Windows.Forms.Label labelIC;
        private System.Windows.Forms.ComboBox comboBoxIC;
        private System.Windows.Forms.Label labelTool;
        private System.Windows.Forms.ComboBox comboBoxTool;
        private System.Windows.Forms.Button buttonOpenPort;
        private System.Windows.Forms.Button buttonBurn;
        private System.Windows.Forms.Label labelSend;
        private System.Windows.Forms.Label labelSendCount;
        private System.Windows.Forms.Label labelReceive;
        private System.Windows.Forms.Label labelReceiveCount;
        private System.Windows.Forms.Button buttonClearCount;
        private System.Windows.Forms.RadioButton radioHex;
        private System.Windows.Forms.RadioButton radioText;
        private System.Windows.Forms.Button buttonClearLog;
        private System.Windows.Forms.Panel panelBootLoader;
        private System.Windows.Forms.DataGridView dataGridViewSignal;
        private System.Windows.Forms.Panel panelFig;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem addSignalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteSignalToolStripMenuItem;
        private System.Windows.Forms.RichTextBox richTextBoxLog;
    }
}
