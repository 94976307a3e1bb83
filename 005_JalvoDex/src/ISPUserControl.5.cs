/*
 * Holds shared static data for the ISP control: a fixed byte sequence, a string list shared by
 * every instance, and small enums for port state and text-run status.
 */
using PubFunc;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;
using BaseLib;
using Methods = PubFunc.Methods;
using Timer = System.Threading.Timer;

namespace JalvoDex
{
    public partial class ISPUserControl : BaseUserControl
    {
        /// <summary>
        /// Readonly fixes only the array reference, so its elements can still be changed.
        /// </summary>
        private static readonly byte[] ispInRecBoot = { 0x68, 0x9F, 0x00, 0x00, 0x07, 0x16 };

        public static List<string> listOnit = new List<string>();

        private enum PortState
        {
            打开 = 0,
            关闭 = 1,
        }
    }

    internal enum TEXT_RUN_INFO
    {
        SHOW = 0,
        WAIT = 1,
        CLOSE = 2,
    }
}
