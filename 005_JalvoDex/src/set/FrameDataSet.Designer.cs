namespace JalvoDex.set
{
    partial class FrameDataSet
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
            this.dataGridViewFrame = new System.Windows.Forms.DataGridView();
            this.ColumnName = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnLen = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnData = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnChoice = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnMsg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFrame)).BeginInit();
            this.SuspendLayout();
            // dataGridViewFrame
            this.dataGridViewFrame.AllowUserToAddRows = false;
            this.dataGridViewFrame.AllowUserToDeleteRows = false;
            this.dataGridViewFrame.AllowUserToResizeRows = false;
            this.dataGridViewFrame.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewFrame.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnName,
            this.ColumnLen,
            this.ColumnData,
            this.ColumnChoice,
            this.ColumnMsg});
            this.dataGridViewFrame.Location = new System.Drawing.Point(12, 12);
            this.dataGridViewFrame.MultiSelect = false;
            this.dataGridViewFrame.Name = "dataGridViewFrame";
            this.dataGridViewFrame.RowHeadersWidth = 25;
            this.dataGridViewFrame.Size = new System.Drawing.Size(696, 280);
            this.dataGridViewFrame.TabIndex = 0;
            this.dataGridViewFrame.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewFrame_CellValueChanged);
            this.dataGridViewFrame.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridViewFrame_CurrentCellDirtyStateChanged);
            this.dataGridViewFrame.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewFrame_EditingControlShowing);
            // ColumnName
            this.ColumnName.HeaderText = "名称";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.Width = 130;
            // ColumnLen
            this.ColumnLen.HeaderText = "长度";
            this.ColumnLen.Name = "ColumnLen";
            this.ColumnLen.Width = 60;
            // ColumnData
            this.ColumnData.HeaderText = "数据";
            this.ColumnData.Name = "ColumnData";
            this.ColumnData.Width = 150;
            // ColumnChoice
            this.ColumnChoice.HeaderText = "选项";
            this.ColumnChoice.Name = "ColumnChoice";
            this.ColumnChoice.Width = 150;
            // ColumnMsg
            this.ColumnMsg.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnMsg.HeaderText = "说明";
            this.ColumnMsg.Name = "ColumnMsg";
            this.ColumnMsg.ReadOnly = true;
            // buttonAdd
            this.buttonAdd.Location = new System.Drawing.Point(12, 305);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(90, 28);
            this.buttonAdd.TabIndex = 1;
            this.buttonAdd.Text = "添加";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // buttonDelete
            this.buttonDelete.Location = new System.Drawing.Point(112, 305);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(90, 28);
            this.buttonDelete.TabIndex = 2;
            this.buttonDelete.Text = "删除";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // buttonUp
            this.buttonUp.Location = new System.Drawing.Point(212, 305);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(90, 28);
            this.buttonUp.TabIndex = 3;
            this.buttonUp.Text = "上移";
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // buttonDown
            this.buttonDown.Location = new System.Drawing.Point(312, 305);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(90, 28);
            this.buttonDown.TabIndex = 4;
            this.buttonDown.Text = "下移";
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // buttonOK
            this.buttonOK.Location = new System.Drawing.Point(608, 305);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 28);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "确定";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // FrameDataSet
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(720, 345);
            this.Controls.Add(this.dataGridViewFrame);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.Name = "FrameDataSet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "帧数据结构设置";
            this.Load += new System.EventHandler(this.FrameDataSet_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewFrame)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dataGridViewFrame;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLen;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnData;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnChoice;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMsg;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonOK;
    }
}
