using System.Windows.Forms;

namespace JalvoDex.BootLoader.OrderFig
{
    /// <summary>
    /// One step of the flowchart; Id is the row of the signal table it stands for.
    /// </summary>
    public class OrderFigLabel : Label
    {
        public int Id { get; set; }

        public OrderFigLabel(int id)
        {
            Id = id;
        }
    }
}
