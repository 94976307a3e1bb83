/*
 * PictureBox subtype for the flowchart's arrow images, adding nothing of its own.
 */
using System.Windows.Forms;

namespace JalvoDex.BootLoader.OrderFig
{
    public class OrderFigPictureBox : PictureBox
    {
    }
}
