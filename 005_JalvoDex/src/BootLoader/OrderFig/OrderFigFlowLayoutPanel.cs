using System.Windows.Forms;

namespace JalvoDex.BootLoader.OrderFig
{
    /// <summary>
    /// One row of the flowchart; Id is the row number, -1 for the connector between rows.
    /// </summary>
    public class OrderFigFlowLayoutPanel : FlowLayoutPanel
    {
        public int Id { get; set; }

        public OrderFigFlowLayoutPanel(int id)
        {
            Id = id;
        }
    }
}
