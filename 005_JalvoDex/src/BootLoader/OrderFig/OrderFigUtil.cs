/*
 * Draws the step list as a serpentine flowchart of labels inside a container and keeps it in step
 * with the step table. addControl builds rows of up to newLen labels joined by arrow images. Rows
 * alternate left-to-right and right-to-left, with a down-arrow panel between rows, and getWide
 * picks newLen from the container width. addFigLabel, removeFigLabel, Reset and UpdataFigLabel
 * then change the chart one label at a time, deferring to
 * ISPBootLoaderUserControl.flushFigTimerMethod when the count hits appearRollNumSteps. Each
 * label's Id is its step index, which the click, drag-and-drop and highlight handlers pass to
 * ISPBootLoaderUserControl to select or reorder table rows.
 */
using System.Drawing;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using JalvoDex.Properties;

namespace JalvoDex.BootLoader.OrderFig
{
    public class OrderFigUtil
    {
        private enum OrderFigData
        {
            ArrowheadH = 35,
            OrderFigFlowLayoutPanelH = 40,
            ArrowheadDownW = 31,
            ArrowheadDownH = 35,

        }
        private ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        /// <summary>
        /// Labels in step order; a position in this list is what ChosenFigLabel, UpdataFigLabel,
        /// Reset and moveFig index by.
        /// </summary>
        private List<OrderFigLabel> orderFigLabelList = new List<OrderFigLabel>();
        /// <summary>
        /// Row panels and the down-arrow link panels between them, in top-to-bottom order.
        /// </summary>
        private List<OrderFigFlowLayoutPanel> listOrderFigFlowLayoutPanel = new List<OrderFigFlowLayoutPanel>();
        /// <summary>
        /// Labels per row, set by getWide.
        /// </summary>
        private int newLen = 10;
        /// <summary>
        /// Label count at which adding or removing defers to flushFigTimerMethod; getWide sets it
        /// to three rows' worth.
        /// </summary>
        private int appearRollNumSteps = 30;
        /// <summary>
        /// Width in pixels of each horizontal arrow between labels.
        /// </summary>
        private int newWlen = 20;
        /// <summary>
        /// Flow direction of the current last row: true is left-to-right.
        /// </summary>
        private bool direction = true;
        private int flowLayoutPanelNum = 0;
        /// <summary>
        /// Id of the label being dragged, -1 when no drag is pending.
        /// </summary>
        private int indexOfItemUnderMouseToDrag = -1;
        private int indexOfItemUnderMouseToDrop = -1;
        /// <summary>
        /// Id of the label drawn with the red drop-target border, -1 for none.
        /// </summary>
        private int indexOfItemUnderMouseOver = -1;
        /// <summary>
        /// Area around the mouse-down point that the pointer must leave before a drag begins.
        /// </summary>
        private Rectangle dragBoxFromMouseDown = Rectangle.Empty;
        /// <summary>
        /// Label on which the mouse was last pressed, used as the drag source.
        /// </summary>
        private OrderFigLabel orderFigLabel = null;
        public OrderFigUtil(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            if (null == this.ISPBootLoaderUserControl)
                this.ISPBootLoaderUserControl = ISPBootLoaderUserControl;
        }
        /// <summary>
        /// Lays out list into control1, each string becoming a label whose Id is its index.
        /// </summary>
        public void addControl(Control control1, bool longOrShort, List<string> list)
        {
            int width = control1.Width - 10;
            int num = list.Count;
            int vScrollBarW = 0;
            // More than 30 steps reserves 5 extra pixels of width, passed to getWide.
            if (num > 30)
                vScrollBarW = 5;
            // Reset to 10 so getWide can search downward again after an earlier call lowered it.
            newLen = 10;
            getWide(width, vScrollBarW);
            // Only the bookkeeping lists are cleared here; panels already in control1 are not
            // removed.
            listOrderFigFlowLayoutPanel.Clear();
            orderFigLabelList.Clear();
            direction = true;
            for (int i = 0; i < num; i++)
            {
                FlowDirection flowDirection = direction ? FlowDirection.LeftToRight : FlowDirection.RightToLeft;
                OrderFigFlowLayoutPanel orderFigFlowLayoutPanel = null;
                // Every row after the first flips direction and is preceded by a panel holding
                // only the down arrow; these link panels get id -1.
                if (i > 0)
                {
                    direction = !direction;
                    flowDirection = direction ? FlowDirection.LeftToRight : FlowDirection.RightToLeft;
                    orderFigFlowLayoutPanel = getOrderFigFlowLayoutPanel(flowDirection, "FlowLayoutPanel" + -1, new Size(50, 40), -1);
                    orderFigFlowLayoutPanel.Controls.Add(
                            (getOrderFigPictureBox(
                                "FlowLayoutPanel_PictureBoxDown" + i,
                                Resources.arrowdown,
                                new Size(31, 35)
                                ))
                            );
                    listOrderFigFlowLayoutPanel.Add(orderFigFlowLayoutPanel);
                }
                orderFigFlowLayoutPanel = getOrderFigFlowLayoutPanel(flowDirection, "FlowLayoutPanel" + flowLayoutPanelNum, new Size(50, 40), flowLayoutPanelNum);
                flowLayoutPanelNum++;
                // i also advances inside this loop: each label except a row's last is followed by
                // an arrow and i++. The break leaves i on the row's last label, so the outer i++
                // starts the next row; e.g. 12 steps with newLen 9 give row 0–8, a link panel,
                // then a reversed row 9–11.
                for (int j = 0; i < num && j < newLen; j++)
                {
                    OrderFigLabel orderFigLabel = null;
                    orderFigLabel = getOrderFigLabel(
                        "FlowLayoutPanel_TXTextBox" + i,
                        list[i],
                        i
                        );
                    orderFigFlowLayoutPanel.Controls.Add(orderFigLabel);
                    orderFigLabelList.Add(orderFigLabel);
                    if (j == newLen - 1 || i == num - 1)
                        break;
                    Image image2 = direction ? Resources.arrow : Resources.arrowleft;
                    orderFigFlowLayoutPanel.Controls.Add(
                        (getOrderFigPictureBox(
                        "FlowLayoutPanel_PictureBox" + i,
                        image2,
                        new Size(newWlen, 35)
                        ))
                        );
                    i++;
                }
                listOrderFigFlowLayoutPanel.Add(orderFigFlowLayoutPanel);
            }
            // Panels are added last row first; with Dock = Top this puts the first row at the top.
            for (int i = 0, j = listOrderFigFlowLayoutPanel.Count - 1; i < listOrderFigFlowLayoutPanel.Count; i++)
            {
                ControlsAdd(control1, listOrderFigFlowLayoutPanel[j - i]);
            }
        }
        /// <summary>
        /// Finds the largest newLen, from its current value down, whose arrows come out wider than
        /// 20 pixels, recursing one label lower each time. E.g. width 600 with no scroll bar:
        /// newLen 10 gives (600-10-310-120)/9 = 17, too small; newLen 9 gives (600-10-279-108)/8 =
        /// 25, so 9 per row and appearRollNumSteps 27.
        /// </summary>
        public void getWide(int width, int scrollBarW)
        {
            // One label per row has no arrows and the formula would divide by zero, so the search
            // stops here without recomputing.
            if (1 == newLen)
                return;
            newWlen = (width - 10 - newLen * 31 - 12 * newLen - scrollBarW) / (newLen - 1);
            appearRollNumSteps = newLen * 3;
            if (newWlen > 20)
            { }
            else
            {
                newLen--;
                getWide(width, scrollBarW);
            }
        }
        /// <summary>
        /// Dock = Top stacks the panels vertically, one per row.
        /// </summary>
        public OrderFigFlowLayoutPanel getOrderFigFlowLayoutPanel(FlowDirection flowDirection, String name, Size size, int id)
        {
            return new OrderFigFlowLayoutPanel(id)
            {
                Dock = DockStyle.Top,
                FlowDirection = flowDirection,
                Location = new Point(0, 10),
                Name = name,
                Padding = new Padding(0, 0, 0, 0),
                Size = size,
                TabIndex = 259
            };
        }
        public OrderFigLabel getOrderFigLabel(String name, String text, int id)
        {
            OrderFigLabel orderFigLabel1 = new OrderFigLabel(id);
            orderFigLabel1.AllowDrop = true;
            orderFigLabel1.Anchor = AnchorStyles.None;
            orderFigLabel1.BackColor = Color.Transparent;
            orderFigLabel1.BorderStyle = BorderStyle.FixedSingle;
            // SimSun face with character set 134 (GB2312), so Chinese text renders.
            orderFigLabel1.Font = new Font("宋体", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            orderFigLabel1.Location = new Point(891, 3);
            orderFigLabel1.Name = name;
            orderFigLabel1.Size = new Size(31, 40);
            orderFigLabel1.TabIndex = 234;
            orderFigLabel1.Text = text;
            orderFigLabel1.TextAlign = ContentAlignment.MiddleCenter;
            orderFigLabel1.Click += new EventHandler(OrderFigLabel_Click);
            orderFigLabel1.ContextMenuStrip = ISPBootLoaderUserControl.getContextMenuStrip2();
            orderFigLabel1.DragDrop += new DragEventHandler(OrderFigLabel_DragDrop);
            orderFigLabel1.DragOver += new DragEventHandler(OrderFigLabel_DragOver);
            orderFigLabel1.MouseDown += new MouseEventHandler(OrderFigLabel_MouseDown);
            orderFigLabel1.MouseMove += new MouseEventHandler(OrderFigLabel_MouseMove);
            orderFigLabel1.MouseUp += new MouseEventHandler(OrderFigLabel_MouseUp);
            orderFigLabel1.Paint += new PaintEventHandler(OrderFigLabel_Paint);
            orderFigLabel1.DoubleClick += new EventHandler(orderFigLabel_DoubleClick);
            return orderFigLabel1;
        }
        public OrderFigPictureBox getOrderFigPictureBox(String name, Image image, Size size)
        {
            return new OrderFigPictureBox()
            {
                Image = image,
                Location = new Point(904, 3),
                Name = name,
                Size = size,
                SizeMode = PictureBoxSizeMode.StretchImage,
                TabIndex = 233,
                TabStop = false
            };
        }
        public void ControlsAdd(Control control1, Control control2)
        {
            control1.Controls.Add(control2);
        }
        /// <summary>
        /// Highlights the label at position index and resets every other one to the unchecked
        /// color; an index outside the list clears all highlights.
        /// </summary>
        public void ChosenFigLabel(int index, Color color)
        {
            for (int i = 0; i < orderFigLabelList.Count; i++)
            {
                if (i == index)
                    orderFigLabelList[i].BackColor = color;
                else
                    orderFigLabelList[i].BackColor = FlowChartColor.UncheckedColor;
            }
        }
        /// <summary>
        /// Selects the matching table row, then marks this label as checked.
        /// </summary>
        private void OrderFigLabel_Click(object sender, EventArgs e)
        {
            int tableOfNum = ((OrderFigLabel)sender).Id;
            ISPBootLoaderUserControl.ChosenDataGridView(tableOfNum);
            ChosenFigLabel(tableOfNum, FlowChartColor.CheckedColor);
        }
        /// <summary>
        /// index is a list position; for labels built by addControl it equals the Id.
        /// </summary>
        public void UpdataFigLabel(int index, String msg)
        {
            orderFigLabelList[index].Text = msg;
        }
        /// <summary>
        /// Appends one empty label with Id equal to the current count and places it in the chart;
        /// Reset then rewrites texts from index on with list.
        /// </summary>
        public void addFigLabel(Control control1, List<string> list, int index)
        {
            int num = orderFigLabelList.Count;
            OrderFigLabel orderFigLabel = null;
            orderFigLabel = getOrderFigLabel(
                "FlowLayoutPanel_TXTextBox" + num,
                "",
                num
                );
            orderFigLabelList.Add(orderFigLabel);
            // A non-zero count that is a multiple of newLen means the new label starts a row; e.g.
            // with newLen 9, the tenth label (num 9) opens row two.
            if (num != 0 && num % newLen == 0)
            {
                // At appearRollNumSteps the label is already in orderFigLabelList but in no panel,
                // and Reset is not run; flushFigTimerMethod takes over.
                if (num == appearRollNumSteps)
                {
                    ISPBootLoaderUserControl.flushFigTimerMethod();
                    return;
                }
                direction = !direction;
                FlowDirection flowDirection = direction ? FlowDirection.LeftToRight : FlowDirection.RightToLeft;
                OrderFigFlowLayoutPanel orderFigFlowLayoutPanel = getOrderFigFlowLayoutPanel(flowDirection, "FlowLayoutPanel" + num, new Size(50, 40), -1);
                orderFigFlowLayoutPanel.Controls.Add(
                        (getOrderFigPictureBox(
                            "FlowLayoutPanel_PictureBoxDown" + -1,
                            Resources.arrowdown,
                            new Size(31, 35)
                            ))
                        );
                listOrderFigFlowLayoutPanel.Add(orderFigFlowLayoutPanel);
                orderFigFlowLayoutPanel = getOrderFigFlowLayoutPanel(flowDirection, "FlowLayoutPanel" + flowLayoutPanelNum, new Size(50, 40), -1);
                orderFigFlowLayoutPanel.Controls.Add(orderFigLabel);
                listOrderFigFlowLayoutPanel.Add(orderFigFlowLayoutPanel);
                // Every panel is added again, last first, so the new link and row panels dock
                // below the existing ones.
                for (int i = 0, j = listOrderFigFlowLayoutPanel.Count - 1; i < listOrderFigFlowLayoutPanel.Count; i++)
                {
                    ControlsAdd(control1, listOrderFigFlowLayoutPanel[j - i]);
                }
            }
            else
            {
                // The first label of an empty chart gets a new left-to-right panel, which is shown
                // at once.
                if (listOrderFigFlowLayoutPanel.Count == 0)
                {
                    OrderFigFlowLayoutPanel orderFigFlowLayoutPanel = getOrderFigFlowLayoutPanel(FlowDirection.LeftToRight, "FlowLayoutPanel" + flowLayoutPanelNum, new Size(50, 40), flowLayoutPanelNum);
                    listOrderFigFlowLayoutPanel.Add(orderFigFlowLayoutPanel);
                    orderFigFlowLayoutPanel.Controls.Add(orderFigLabel);
                    ControlsAdd(control1, listOrderFigFlowLayoutPanel[0]);
                }
                else
                {
                    // Otherwise the label joins the last row after an arrow pointing that row's
                    // way.
                    OrderFigFlowLayoutPanel orderFigFlowLayoutPanel = listOrderFigFlowLayoutPanel[listOrderFigFlowLayoutPanel.Count - 1];
                    Image image2 = direction ? Resources.arrow : Resources.arrowleft;
                    orderFigFlowLayoutPanel.Controls.Add(
                            (getOrderFigPictureBox(
                                "FlowLayoutPanel_PictureBox" + num,
                                image2,
                                new Size(newWlen, 35)
                                ))
                            );
                    orderFigFlowLayoutPanel.Controls.Add(orderFigLabel);
                }
            }
            Reset(index, list);
        }
        /// <summary>
        /// Writes list[i] into the label at index + i; index + list.Count must not exceed the label
        /// count or the list access throws.
        /// </summary>
        public void Reset(int index, List<string> list)
        {
            if (null == list)
                return;
            for (int i = 0; i < list.Count; i++)
            {
                orderFigLabelList[index + i].Text = list[i];
            }
        }
        /// <summary>
        /// Removes the last label (num is the count before removal), then rewrites texts from index
        /// with list.
        /// </summary>
        public void removeFigLabel(List<string> list, int index, Control control1)
        {
            int num = orderFigLabelList.Count;
            // Removing the only label clears control1 and both lists.
            if (num - 1 == 0)
            {
                control1.Controls.Clear();
                listOrderFigFlowLayoutPanel.Clear();
                orderFigLabelList.Clear();
            }
            else if (num - 1 == appearRollNumSteps)
            {
                // When the count after removal would equal appearRollNumSteps, nothing is removed
                // here; flushFigTimerMethod takes over.
                ISPBootLoaderUserControl.flushFigTimerMethod();
            }
            else
            {
                // The last label was alone in its row, so that row panel and its link panel go.
                // Panels are added last first, so they sit at Controls positions 0 and 1;
                // direction reverts to the previous row's.
                if ((num - 1) % newLen == 0)
                {
                    control1.Controls.RemoveAt(0);
                    control1.Controls.RemoveAt(0);
                    listOrderFigFlowLayoutPanel.RemoveAt(listOrderFigFlowLayoutPanel.Count - 1);
                    listOrderFigFlowLayoutPanel.RemoveAt(listOrderFigFlowLayoutPanel.Count - 1);
                    direction = !direction;
                }
                else
                {
                    // Otherwise the last two controls of the last row, the label and the arrow
                    // before it, are removed.
                    OrderFigFlowLayoutPanel orderFigFlowLayoutPanel = listOrderFigFlowLayoutPanel[listOrderFigFlowLayoutPanel.Count - 1];
                    orderFigFlowLayoutPanel.Controls.RemoveAt(orderFigFlowLayoutPanel.Controls.Count - 1);
                    orderFigFlowLayoutPanel.Controls.RemoveAt(orderFigFlowLayoutPanel.Controls.Count - 1);
                }
                orderFigLabelList.RemoveAt(orderFigLabelList.Count - 1);
                Reset(index, list);
            }
        }
        /// <summary>
        /// Only a label whose text equals ISPBootLoaderUserControl.sendData opens the frame-data
        /// settings on double-click.
        /// </summary>
        private void orderFigLabel_DoubleClick(object sender, EventArgs e)
        {
            OrderFigLabel orderFigLabel = (OrderFigLabel)sender;
            if (orderFigLabel.Text.Equals(ISPBootLoaderUserControl.sendData))
            {
                ISPBootLoaderUserControl.openSetFrameData();
            }
        }

        private void OrderFigLabel_MouseDown(object sender, MouseEventArgs e)
        {
            orderFigLabel = (OrderFigLabel)sender;
            indexOfItemUnderMouseToDrag = orderFigLabel.Id;
            if (indexOfItemUnderMouseToDrag > -1)
            {
                // A SystemInformation.DragSize box centred on the press point; MouseMove starts a
                // drag only after the pointer leaves it, so plain clicks stay clicks.
                Size dragSize = SystemInformation.DragSize;
                dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
            }
            else
                dragBoxFromMouseDown = Rectangle.Empty;
        }
        /// <summary>
        /// Releasing the button before a drag starts cancels the pending drag.
        /// </summary>
        private void OrderFigLabel_MouseUp(object sender, MouseEventArgs e)
        {
            dragBoxFromMouseDown = Rectangle.Empty;
            indexOfItemUnderMouseToDrag = -1;
        }
        private void OrderFigLabel_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag needs the left button held, a recorded press and the pointer outside the drag
            // box.
            if ((e.Button & MouseButtons.Left) != MouseButtons.Left)
                return;
            if (dragBoxFromMouseDown == Rectangle.Empty || dragBoxFromMouseDown.Contains(e.X, e.Y))
                return;
            if (indexOfItemUnderMouseToDrag < 0)
                return;
            String str = orderFigLabel.Text;
            // The dragged data is the label's text. DoDragDrop returns when the drag ends, after
            // any DragDrop handler has run, and then the drag state and red highlight are cleared.
            DragDropEffects dropEffect = orderFigLabel.DoDragDrop(str, DragDropEffects.All);
            indexOfItemUnderMouseToDrag = -1;
            OnRowDragOver(-1);
        }
        private void OrderFigLabel_DragOver(object sender, DragEventArgs e)
        {
            OrderFigLabel orderFigLabel1 = (OrderFigLabel)sender;
            int num = orderFigLabel1.Id;
            // A drop onto the dragged label itself, or of a drag that no label here started, is
            // refused and the highlight is cleared.
            if (indexOfItemUnderMouseToDrag < 0 || orderFigLabel.Id == orderFigLabel1.Id)
            {
                e.Effect = DragDropEffects.None;
                OnRowDragOver(-1);
            }
            else
            {
                // Any other label accepts a move and is highlighted as the drop target.
                e.Effect = DragDropEffects.Move;
                OnRowDragOver(num);
            }
        }
        private void OrderFigLabel_DragDrop(object sender, DragEventArgs e)
        {
            // Chart texts are rotated first, then the same move is made in the table.
            indexOfItemUnderMouseToDrop = ((OrderFigLabel)sender).Id;
            moveFig(indexOfItemUnderMouseToDrag, indexOfItemUnderMouseToDrop);
            // Moving down passes endIndex + 1; e.g. dropping label 1 onto label 3 calls
            // moveTable(1, 4).
            if (indexOfItemUnderMouseToDrag < indexOfItemUnderMouseToDrop) //       ↓解决修改的行向下拖动的问题
                ISPBootLoaderUserControl.moveTable(indexOfItemUnderMouseToDrag, indexOfItemUnderMouseToDrop + 1);
            else
                ISPBootLoaderUserControl.moveTable(indexOfItemUnderMouseToDrag, indexOfItemUnderMouseToDrop);
        }
        /// <summary>
        /// Highlighted label gets the red border; all others get their single border back.
        /// </summary>
        private void OrderFigLabel_Paint(object sender, PaintEventArgs e)
        {

            OrderFigLabel orderFigLabel1 = (OrderFigLabel)sender;
            int num = orderFigLabel1.Id;
            if (num == indexOfItemUnderMouseOver)
                DrawBorder(orderFigLabel1, e.Graphics, Color.Red, orderFigLabel1.Width, orderFigLabel1.Height);
            else
            {
                orderFigLabel1.BorderStyle = BorderStyle.FixedSingle;
            }
        }
        /// <summary>
        /// Stores the new target, then invalidates only the previous and new target labels, found
        /// by Id, so each repaints its border; repeating the current index does nothing.
        /// </summary>
        private void OnRowDragOver(int rowIndex)
        {
            if (indexOfItemUnderMouseOver == rowIndex)
                return;
            int num1 = indexOfItemUnderMouseOver;
            indexOfItemUnderMouseOver = rowIndex;
            if (num1 > -1)
            {
                for (int i = 0; i < orderFigLabelList.Count; i++)
                {
                    if (orderFigLabelList[i].Id == num1)
                    {
                        orderFigLabelList[i].Invalidate();
                        break;
                    }
                }
            }
            if (rowIndex > -1)
            {
                for (int i = 0; i < orderFigLabelList.Count; i++)
                {
                    if (orderFigLabelList[i].Id == rowIndex)
                    {
                        orderFigLabelList[i].Invalidate();
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Turns off the label's own border and draws a solid border in color around its full width
        /// x and height y.
        /// </summary>
        private void DrawBorder(OrderFigLabel label1, Graphics g, Color color, int x, int y)
        {
            SolidBrush brush = new SolidBrush(color);
            Pen pen = new Pen(brush, 1.0f);
            label1.BorderStyle = BorderStyle.None;
            pen.Color = System.Drawing.Color.White;
            Rectangle drawRect = new Rectangle(0, 0, x, y);//Rectangle（起点x坐标，y坐标，长，宽）
            ControlPaint.DrawBorder(g, drawRect, color, ButtonBorderStyle.Solid);
        }
        /// <summary>
        /// Moves the text at startIndex to endIndex and shifts the texts in between by one place;
        /// Ids and controls stay put. Moving up, A B C D with start 3, end 1 becomes A D B C;
        /// moving down, start 1, end 3 turns A B C D into A C D B; equal indexes change nothing.
        /// </summary>
        public void moveFig(int startIndex, int endIndex)
        {
            if (startIndex > endIndex)
            {
                string temp1 = orderFigLabelList[endIndex].Text;
                string temp2 = "";
                for (int i = endIndex + 1; i < startIndex + 1; i++)
                {
                    temp2 = orderFigLabelList[i].Text;
                    orderFigLabelList[i].Text = temp1;
                    temp1 = temp2;
                }
                orderFigLabelList[endIndex].Text = temp1;
            }
            else
            {
                string temp1 = orderFigLabelList[startIndex].Text;
                string temp2 = "";
                for (int i = endIndex; i >= startIndex; i--)
                {
                    temp2 = orderFigLabelList[i].Text;
                    orderFigLabelList[i].Text = temp1;
                    temp1 = temp2;
                }
            }
        }
    }
}
