/*
 * Shared background colors for checked, unchecked and executing flowchart labels.
 */
using System.Drawing;

namespace JalvoDex.BootLoader.OrderFig
{
    public class FlowChartColor
    {
        public static Color CheckedColor = Color.Yellow;
        public static Color UncheckedColor = Color.Transparent;
        public static Color ExecutingColor = Color.Blue;
    }
}
