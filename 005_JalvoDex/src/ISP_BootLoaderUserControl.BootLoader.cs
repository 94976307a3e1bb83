using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using BaseLib;
using Disposition.DispositionFile;
using Disposition.LoadDisposition;
using JalvoDex.BootLoader.OrderFig;
using JalvoDex.Const;

namespace JalvoDex
{
    /// <summary>
    /// BootLoader部分: the signal table bound to userConfig.CustomSignal and its flowchart.
    /// </summary>
    public partial class ISP_BootLoaderUserControl
    {
        private OrderFigUtil orderFigUtil = null;
        private string OldStr = "";//编辑前的十六进制文本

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
            // The rows of the chart depend on its width, which is known only once the panel is laid out.
            panelFig.SizeChanged += (s, e) => flushFigTimerMethod();
        }

        /// <summary>
        /// BootLoader烧录: starts the signal sequence, or stops the running one.
        /// </summary>
        private void bootLoaderUpdateApp()
        {
            // The Dalbera template burns only while its user is logged in.
            if (!burning && BootLoaderTemplate.Dalbera.Equals(userConfig.TemplateName) && !DalberaLogin)
            {
                mForm.UserLoginWin();
                return;
            }
            if (!burning && (!openSerial() || !loadFile(userConfig.FilePath)))
                return;
            bootLoaderBurn.updateApp(!burning);
        }

        /// <summary>
        /// 流程图标出正在执行的信号; -1 clears it.
        /// </summary>
        public void runningFigLabel(int row)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Delegate(() => runningFigLabel(row)));
                return;
            }
            orderFigUtil.ChosenFigLabel(row, FlowChartColor.ExecutingColor);
        }

        /// <summary>
        /// 载入模板: applies the template whose display text (BootLoaderTemplate.RDSList/SOCList) is
        /// templateName to userConfig: signals, frame structure, waits, addresses, loop and
        /// padding. The custom template keeps the table as it is. Dalbera needs a login first.
        /// </summary>
        public void loadTemplate(string templateName)
        {
            if (BootLoaderTemplate.Dalbera.Equals(templateName) && !DalberaLogin)
            {
                mForm.UserLoginWin();
                return;
            }
            string path = templatePath(templateName);
            if (null != path)
            {
                UserConfig template = OperateDispositionFile.fileToClass(path) as UserConfig;
                if (null == template)
                {
                    mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("文件不存在") + ": " + path, true);
                    return;
                }
                userConfig.CustomSignal = template.CustomSignal;
                userConfig.SendDataFrame = template.SendDataFrame;
                userConfig.SignalAwaitTime = template.SignalAwaitTime;
                userConfig.SignalAwaitTimes = template.SignalAwaitTimes;
                userConfig.DelayAwaitTime = template.DelayAwaitTime;
                userConfig.BeginAddress = template.BeginAddress;
                userConfig.EndAddress = template.EndAddress;
                userConfig.CoiledSend = template.CoiledSend;
                userConfig.Padding = template.Padding;
                userConfig.FillData = template.FillData;
            }
            userConfig.TemplateName = templateName;
            dataGridViewSignal.DataSource = userConfig.CustomSignal;
            flushFigTimerMethod();
        }

        /// <summary>
        /// 模板文件; null for the custom template.
        /// </summary>
        private static string templatePath(string templateName)
        {
            if (BootLoaderTemplate.SOC_R8.Equals(templateName)) return BootLoaderTemplate.templateAddress_SOC_R8;
            if (BootLoaderTemplate.SOC_95.Equals(templateName)) return BootLoaderTemplate.templateAddress_SOC_95;
            if (BootLoaderTemplate.SOC_92.Equals(templateName)) return BootLoaderTemplate.templateAddress_SOC_92;
            if (BootLoaderTemplate.SOC_ARM.Equals(templateName)) return BootLoaderTemplate.templateAddress_SOC_ARM;
            if (BootLoaderTemplate.Xiaomi_OTA.Equals(templateName)) return BootLoaderTemplate.templateAddress_Xiaomi;
            if (BootLoaderTemplate.TuYa_OTA.Equals(templateName)) return BootLoaderTemplate.templateAddress_Tuya;
            if (BootLoaderTemplate.Dalbera.Equals(templateName)) return BootLoaderTemplate.templateAddress_Dalbera;
            return null;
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
            {
                dataGridViewSignal.CurrentCell = dataGridViewSignal.Rows[row].Cells[0];
                dataGridViewSignal.Rows[row].Selected = true;
            }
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

        private void dataGridViewSignal_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            OldStr = dataGridViewSignal.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
        }

        /// <summary>
        /// An edited signal is redrawn in the flowchart; the send and reply texts are hex.
        /// </summary>
        private void dataGridViewSignal_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            string column = dataGridViewSignal.Columns[e.ColumnIndex].DataPropertyName;
            if ("SendMsg".Equals(column) || "ReceiverMsg".Equals(column))
                CheckTextSend(dataGridViewSignal.Rows[e.RowIndex].Cells[e.ColumnIndex]);
            flushFigTimerMethod();
        }

        private void CheckTextSend(DataGridViewCell x)
        {
            // Only text made of hex digits and spaces is accepted into OldStr, with the spaces
            // stripped. Any other input is replaced below by the last accepted value, which
            // rejects the edit.
            if (System.Text.RegularExpressions.Regex.Match(x.Value.ToString(), @"^[1234567890abcdefABCDEF ]*$").Success)
            {
                OldStr = new System.Text.RegularExpressions.Regex("[\\s]+").Replace(x.Value.ToString(), "");
            }
            else
            {
                OldStr = new System.Text.RegularExpressions.Regex("[\\s]+").Replace(OldStr, "");
            }
            char[] a = OldStr.ToCharArray();
            string bb = "";
            // Rebuilds the text as pairs, each followed by a space. For example, "ABCDE"
            // becomes "AB CD E".
            for (int i1 = 0; i1 < a.Length; i1++)
            {
                if (i1 == 0)
                {
                    bb = Convert.ToString(a[i1]);
                }
                else if (i1 % 2 == 1)
                {
                    bb += Convert.ToString(a[i1]) + " ";
                }
                else
                {
                    bb += Convert.ToString(a[i1]);
                }
            }
            x.Value = bb.Trim();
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
