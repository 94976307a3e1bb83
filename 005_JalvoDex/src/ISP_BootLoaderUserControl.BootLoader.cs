using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BaseLib;
using JalvoDex.BootLoader.OrderFig;

namespace JalvoDex
{
    /// <summary>
    /// BootLoader部分: the signal table bound to userConfig.CustomSignal and its flowchart.
    /// </summary>
    public partial class ISP_BootLoaderUserControl
    {
        private OrderFigUtil orderFigUtil = null;

        /// <summary>
        /// 发送数据: the signal name of the step that sends the file.
        /// </summary>
        public string sendData
        {
            get { return TranslationUtile.GetLanguage("发送数据"); }
        }

        private void LanguageSwitchBootLoader()
        {
            addSignalToolStripMenuItem.Text = TranslationUtile.GetLanguage("添加信号");
            deleteSignalToolStripMenuItem.Text = TranslationUtile.GetLanguage("删除信号");
        }

        private void initBootLoaderView()
        {
            orderFigUtil = new OrderFigUtil(this);
            dataGridViewSignal.DataSource = userConfig.CustomSignal;
            panelBootLoader.Visible = isBootLoader();
            flushFigTimerMethod();
        }

        /// <summary>
        /// BootLoader烧录: starts the signal sequence, or stops the running one.
        /// </summary>
        private void bootLoaderUpdateApp()
        {
            bootLoaderBurn.updateApp(!burning);
        }

        public ContextMenuStrip getContextMenuStrip2()
        {
            return contextMenuStrip2;
        }

        /// <summary>
        /// 选中信号表的一行
        /// </summary>
        public void ChosenDataGridView(int row)
        {
            dataGridViewSignal.ClearSelection();
            if (row >= 0 && row < dataGridViewSignal.Rows.Count)
                dataGridViewSignal.Rows[row].Selected = true;
        }

        /// <summary>
        /// 取消信号表和流程图的选中
        /// </summary>
        public void UncheckedRow()
        {
            dataGridViewSignal.ClearSelection();
            orderFigUtil.ChosenFigLabel(-1, FlowChartColor.UncheckedColor);
        }

        /// <summary>
        /// 重画流程图
        /// </summary>
        public void flushFigTimerMethod()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Delegate(flushFigTimerMethod));
                return;
            }
            List<string> names = new List<string>();
            foreach (DataRow row in userConfig.CustomSignal.Rows)
                names.Add(row["SignalName"].ToString());
            panelFig.Controls.Clear();
            orderFigUtil.addControl(panelFig, true, names);
        }

        /// <summary>
        /// 移动信号: moves row from to position to (to counts the row itself when moving down).
        /// </summary>
        public void moveTable(int from, int to)
        {
            DataTable table = userConfig.CustomSignal;
            if (from < 0 || from >= table.Rows.Count)
                return;
            object[] values = table.Rows[from].ItemArray;
            DataRow row = table.NewRow();
            row.ItemArray = values;
            table.Rows.InsertAt(row, Math.Min(to, table.Rows.Count));
            table.Rows.RemoveAt(from < to ? from : from + 1);
        }

        public void openSetFrameData()
        {
            mForm.setFrameDataWin();
        }

        private void addSignalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            userConfig.CustomSignal.Rows.Add((userConfig.CustomSignal.Rows.Count + 1).ToString(), "", "", "");
            flushFigTimerMethod();
        }

        private void deleteSignalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (null == dataGridViewSignal.CurrentRow || dataGridViewSignal.CurrentRow.Index >= userConfig.CustomSignal.Rows.Count)
                return;
            userConfig.CustomSignal.Rows.RemoveAt(dataGridViewSignal.CurrentRow.Index);
            flushFigTimerMethod();
        }
    }
}
