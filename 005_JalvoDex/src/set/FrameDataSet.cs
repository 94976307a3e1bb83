/*
 * Loads the owner control's send frame into a grid with one row per field, lets the user add,
 * delete, reorder and edit rows, and on OK rebuilds the frame from the grid. Picking a name
 * refills that row's length, description and option list from the arrays names(), lens and msgs(),
 * which are read by one shared index. On load the stored data-length text is split into the data
 * and choice cells, and on OK it is joined again. OK checks the rows from top to bottom; the first
 * failing row is selected, a warning is shown and nothing is replaced.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BaseLib;
using Disposition.DispositionFile;
using JalvoDex.Const;

namespace JalvoDex.set
{
    /// <summary>
    /// 帧数据结构设置: edits userConfig.SendDataFrame, one row a field in sending order. Names,
    /// default lengths and descriptions come from FrameDataConst; the choice column holds the data
    /// length's byte order and the checksum kind, which DataPackSendOne compares as translated
    /// text. 确定 refuses a frame DataPackSendOne would refuse or cut short.
    /// </summary>
    public partial class FrameDataSet : TX.Framework.WindowUI.Forms.MainForm
    {
        /// <summary>
        /// Owner control: its userConfig.SendDataFrame is read on load and replaced on OK, and its
        /// mForm shows the messages.
        /// </summary>
        private ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        /// <summary>
        /// Column indexes; they follow the order in which the designer adds the five columns, so
        /// moving a column means changing these.
        /// </summary>
        private const int NAME = 0, LEN = 1, DATA = 2, CHOICE = 3, MSG = 4;
        /// <summary>
        /// Default lengths indexed like names() and msgs(): entry k belongs to the k-th name, so a
        /// new field must go in at the same position in all three.
        /// </summary>
        private static readonly int[] lens = { FrameDataConst.FrameHeader_Len, FrameDataConst.Version_Len, FrameDataConst.Command_Len,
            FrameDataConst.PackageSerialNumber_Len, FrameDataConst.PackageSerialNumberComplement_Len, FrameDataConst.PackageOffset_Len,
            FrameDataConst.DataLen_Len, FrameDataConst.Data_Len, FrameDataConst.CheckSum_Len };

        public FrameDataSet(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            this.ISPBootLoaderUserControl = ISPBootLoaderUserControl;
            InitializeComponent();
            BaseAtt.winInScreenCenter(this);
        }

        /// <summary>
        /// A new array on each call; its order must match lens and msgs.
        /// </summary>
        private static string[] names()
        {
            return new string[] { FrameDataConst.FrameHeader, FrameDataConst.Version, FrameDataConst.Command,
                FrameDataConst.PackageSerialNumber, FrameDataConst.PackageSerialNumberReverse, FrameDataConst.PackageOffset,
                FrameDataConst.DataLen, FrameDataConst.Data, FrameDataConst.CheckSum };
        }

        /// <summary>
        /// Descriptions in the same order as names(); they are shown in the read-only MSG column.
        /// </summary>
        private static string[] msgs()
        {
            return new string[] { FrameDataConst.FrameHeaderMsg, FrameDataConst.Version_Msg, FrameDataConst.Command_Msg,
                FrameDataConst.PackageSerialNumber_Msg, FrameDataConst.PackageSerialNumberComplement_Msg, FrameDataConst.PackageOffset_Msg,
                FrameDataConst.DataLen_Msg, FrameDataConst.Data_Msg, FrameDataConst.CheckSum_Msg };
        }

        private void FrameDataSet_Load(object sender, EventArgs e)
        {
            // Must run before any row is added, because it fills the name column's list that
            // addRow checks.
            LanguageSwitch();
            // A frame saved in Chinese is shown, and saved again, in the current language.
            foreach (DataFrame frame in ISPBootLoaderUserControl.userConfig.SendDataFrame)
            {
                // Translating first lets the DataLen and CheckSum comparisons below match names
                // stored in another language.
                string name = TranslationUtile.GetLanguage(frame.Name);
                // Setting the name raises CellValueChanged, which fills in the default length,
                // description and options; the stored values are written afterwards so that they
                // replace those defaults.
                DataGridViewRow row = addRow(name);
                row.Cells[LEN].Value = frame.Len.ToString();
                // A null Data is treated as empty so that IndexOf and Substring below do not fail.
                string data = null == frame.Data ? "" : frame.Data;
                int plus = data.IndexOf('+');
                if (FrameDataConst.DataLen.Equals(name))
                {
                    // "base+order", or the order alone
                    setChoice(row, TranslationUtile.GetLanguage(data.Substring(plus + 1)));
                    // For "10+X", plus is 2, so the choice is "X" and the base is "10"; with no
                    // '+', plus is -1, so the whole text becomes the choice and the base stays
                    // empty.
                    row.Cells[DATA].Value = plus < 0 ? "" : data.Substring(0, plus);
                }
                else if (FrameDataConst.CheckSum.Equals(name))
                    setChoice(row, TranslationUtile.GetLanguage(data));
                else
                    row.Cells[DATA].Value = data;
            }
        }

        /// <summary>
        /// 语言切换
        /// </summary>
        public void LanguageSwitch()
        {
            this.Text = TranslationUtile.GetLanguage("帧数据结构设置");
            ColumnName.HeaderText = TranslationUtile.GetLanguage("名称");
            ColumnLen.HeaderText = TranslationUtile.GetLanguage("长度");
            ColumnData.HeaderText = TranslationUtile.GetLanguage("数据");
            ColumnChoice.HeaderText = TranslationUtile.GetLanguage("选项");
            ColumnMsg.HeaderText = TranslationUtile.GetLanguage("说明");
            buttonAdd.Text = TranslationUtile.GetLanguage("添加");
            buttonDelete.Text = TranslationUtile.GetLanguage("删除");
            buttonUp.Text = TranslationUtile.GetLanguage("上移");
            buttonDown.Text = TranslationUtile.GetLanguage("下移");
            buttonOK.Text = TranslationUtile.GetLanguage("确定");
            // Clearing before AddRange keeps repeated calls from listing the names twice.
            ColumnName.Items.Clear();
            ColumnName.Items.AddRange(names());
        }

        /// <summary>
        /// Adds a field row; a name not in the list (another language's, or a field of the user's
        /// own, which DataPackSendOne sends like the header) is added to that row's list.
        /// </summary>
        private DataGridViewRow addRow(string name)
        {
            // Rows.Add() returns the new row's index; the row starts empty and gets its name
            // below.
            DataGridViewRow row = dataGridViewFrame.Rows[dataGridViewFrame.Rows.Add()];
            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)row.Cells[NAME];
            // A combo cell whose value is not in its item list fails to display, so names the list
            // lacks are added to this row only.
            if (!cell.Items.Contains(name))
                cell.Items.Add(name);
            cell.Value = name;
            return row;
        }

        /// <summary>
        /// Does the same for the option cell; on load, a stored choice in another language may not
        /// be one of the options.
        /// </summary>
        private static void setChoice(DataGridViewRow row, string choice)
        {
            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)row.Cells[CHOICE];
            if (!cell.Items.Contains(choice))
                cell.Items.Add(choice);
            cell.Value = choice;
        }

        /// <summary>
        /// A new name brings its default length, its description and its choices.
        /// </summary>
        private void dataGridViewFrame_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Reacts only to the name column of data rows, so editing a length or data cell never
            // resets the row.
            if (e.RowIndex < 0 || NAME != e.ColumnIndex)
                return;
            DataGridViewRow row = dataGridViewFrame.Rows[e.RowIndex];
            string name = Convert.ToString(row.Cells[NAME].Value);
            // k is -1 for a name that is not in the list; such a row keeps its length and gets an
            // empty description and no options.
            int k = Array.IndexOf(names(), name);
            if (k >= 0)
                row.Cells[LEN].Value = lens[k].ToString();
            row.Cells[MSG].Value = k < 0 ? "" : msgs()[k];
            DataGridViewComboBoxCell choice = (DataGridViewComboBoxCell)row.Cells[CHOICE];
            // The value is cleared before the items so that the cell never holds a value missing
            // from its list.
            choice.Value = null;
            choice.Items.Clear();
            if (FrameDataConst.DataLen.Equals(name))
                choice.Items.AddRange(FrameDataConst.DataLen_List);
            else if (FrameDataConst.CheckSum.Equals(name))
                choice.Items.AddRange(FrameDataConst.CheckSum_List);
            // A field without options gets a read-only option cell; the others start at their
            // first option.
            choice.ReadOnly = 0 == choice.Items.Count;
            if (choice.Items.Count > 0)
                choice.Value = choice.Items[0];
            // DataPackSendOne takes the data field's bytes from the file and ignores the checksum's.
            row.Cells[DATA].ReadOnly = FrameDataConst.Data.Equals(name) || FrameDataConst.CheckSum.Equals(name);
        }

        private void dataGridViewFrame_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A list choice takes effect at once, not when the cell is left.
            if (dataGridViewFrame.CurrentCell is DataGridViewComboBoxCell)
                dataGridViewFrame.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void dataGridViewFrame_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The same editing box serves the length and the data columns.
            e.Control.KeyPress -= textBoxRun1_KeyPress;
            // Only the length column gets the digit filter; data text is checked on OK instead.
            if (LEN == dataGridViewFrame.CurrentCell.ColumnIndex)
                e.Control.KeyPress += textBoxRun1_KeyPress;
        }

        private void textBoxRun1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allows only digits and backspace, so the length cells hold numbers.
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') ||
                e.KeyChar == (char)8)
            {
                e.Handled = false;
            }
            else
            {
                // Setting Handled drops the key, and a message is shown for each rejected key.
                e.Handled = true;
                ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.ERROR, TranslationUtile.GetLanguage("请输入数字！"), true);
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // A new row is named as the frame header and so gets its default length and
            // description; focus moves to its name so it can be changed at once.
            dataGridViewFrame.CurrentCell = addRow(FrameDataConst.FrameHeader).Cells[NAME];
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid has no rows.
            if (null != dataGridViewFrame.CurrentRow)
                dataGridViewFrame.Rows.Remove(dataGridViewFrame.CurrentRow);
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            moveRow(-1);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            moveRow(1);
        }

        private void moveRow(int step)
        {
            DataGridViewRow row = dataGridViewFrame.CurrentRow;
            // Moving the first row up or the last row down does nothing.
            if (null == row || row.Index + step < 0 || row.Index + step >= dataGridViewFrame.Rows.Count)
                return;
            // The target is taken before Remove, because a removed row no longer has its old
            // index; for example, moving row 2 down gives 3, which puts it after the row that
            // followed it.
            int to = row.Index + step;
            dataGridViewFrame.Rows.Remove(row);
            dataGridViewFrame.Rows.Insert(to, row);
            // Reselecting the moved row lets repeated presses keep moving it.
            dataGridViewFrame.CurrentCell = row.Cells[NAME];
        }

        private static string cellText(DataGridViewRow row, int column)
        {
            // Convert.ToString gives "" for a null value, so empty cells read as "" and Trim is
            // always called on a string.
            return Convert.ToString(row.Cells[column].Value).Trim();
        }

        /// <summary>
        /// The serial number, its complement, the offset and the data length's base are hex numbers.
        /// </summary>
        private static string hexError(string name, string data)
        {
            try
            {
                // The parsed value is only used as a check: empty text, non-hex text or a value
                // beyond 32 bits throws and is reported.
                Convert.ToInt32(data, 16);
                return null;
            }
            catch (Exception)
            {
                return name + TranslationUtile.GetLanguage("的数据不是十六进制数!");
            }
        }

        /// <summary>
        /// 确定: checks each row by DataPackSendOne's rules, then replaces userConfig.SendDataFrame.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Commits a cell that is still being edited, so that its text is read below.
            dataGridViewFrame.EndEdit();
            List<DataFrame> frames = new List<DataFrame>();
            for (int i = 0; i < dataGridViewFrame.Rows.Count; i++)
            {
                DataGridViewRow row = dataGridViewFrame.Rows[i];
                string name = cellText(row, NAME), data = cellText(row, DATA), choice = cellText(row, CHOICE);
                string error = null;
                int len = 0;
                // The length must be a non-negative integer; an empty cell, or a number too large
                // for int, still reaches this check despite the key filter.
                if (!int.TryParse(cellText(row, LEN), out len) || len < 0)
                    error = TranslationUtile.GetLanguage("请输入数字！");
                else if (FrameDataConst.PackageSerialNumber.Equals(name))
                    error = 0 == len ? TranslationUtile.GetLanguage("包序列号的长度设置错误!") : hexError(name, data);
                else if (FrameDataConst.PackageSerialNumberReverse.Equals(name))
                    error = 0 == len ? TranslationUtile.GetLanguage("包序列号反码的长度设置错误!") : hexError(name, data);
                else if (FrameDataConst.PackageOffset.Equals(name))
                    error = 0 == len ? TranslationUtile.GetLanguage("包偏移量的长度设置错误!") : hexError(name, data);
                else if (FrameDataConst.DataLen.Equals(name))
                {
                    // The data-length field needs a non-zero length; its base may be empty, but if
                    // given it must be hex.
                    error = 0 == len ? TranslationUtile.GetLanguage("数据长度的长度设置错误!") : ("" == data ? null : hexError(name, data));
                    // Base "10" with choice "X" is stored as "10+X", and an empty base is stored
                    // as "X"; these are the two forms that Load splits.
                    data = "" == data ? choice : data + "+" + choice;
                }
                else if (FrameDataConst.CheckSum.Equals(name))
                {
                    // DataPackSendOne stops at the checksum: a field after it would not be sent.
                    data = choice;
                    // The checksum row must be the last row in the grid.
                    if (i != dataGridViewFrame.Rows.Count - 1)
                        error = TranslationUtile.GetLanguage("校验和必须放在最后!");
                }
                else if (!FrameDataConst.Data.Equals(name))
                {
                    // Any other field, including the header and names the user added, must give
                    // exactly len bytes from its hex text; the data field is not checked.
                    byte[] bytes = Methods._16strToHex(data);
                    if (null == bytes || bytes.Length != len)
                        error = name + TranslationUtile.GetLanguage("设置的长度和数据不匹配!");
                }
                if (null != error)
                {
                    // Selects the failing row so that the user can see which field the warning
                    // refers to.
                    dataGridViewFrame.CurrentCell = row.Cells[NAME];
                    ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, error);
                    return;
                }
                frames.Add(new DataFrame(name, len, data));
            }
            // The same list object is cleared and refilled, so every holder of a reference to it
            // sees the new frame; an empty grid leaves it empty.
            ISPBootLoaderUserControl.userConfig.SendDataFrame.Clear();
            ISPBootLoaderUserControl.userConfig.SendDataFrame.AddRange(frames);
            Close();
        }
    }
}
