/*
 * Holds the window-message hook and two small helper types for a bootloader user control. One
 * static bootloader object is shared by every instance of the control. Device-change notifications
 * from Windows reach WndProc, which reacts to the device-change message and then passes every
 * message on to the base control. ProgressFormShower shows a progress form that its creator must
 * assign first. UsableRefresher carries an owner and a status so that a refresh can be queued onto
 * the owner's UI thread.
 */
using CommunicationHandler;
using BaseLib;
using JalvoDex.BootLoader;
using JalvoDex.DataHelper;
using JalvoDex.SubForm;
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TX_WindowUI.Data;
using JalvoDex.TreeView;
using JalvoDex.Models;
using JalvoDex.Node;
using JalvoDex.PublicData;
using TX_WindowUI;
using JalvoDex.Node.InfoNode;
using JalvoDex.Node.BootLoaderNode;
using JalvoDex.Const;
using BaseLib.Model.ChipModel;
using FlashAlgorithmDll;
using JalvoDex.MethodOper;
using System.Security.Cryptography;
using BaseLib.Model;
using BaseLib.Model.Security;
using System.Timers;
using log4net;
using System.Security.Policy;
using BaseLib.Communication;
using System.Data.SQLite;

using System.Management;
using TX.Framework.WindowUI;
using System.Runtime.InteropServices.ComTypes;
using Disposition;
using ISPTool.Models;
using ISPTool.DataHelper;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;


namespace JalvoDex
{
    public partial class BootLoadUserControl : BaseUserControl
    {
        /// <summary>
        /// Static, so every instance of the control sees the same object; it stays null until other
        /// code assigns it.
        /// </summary>
        public static JalvoDex.BootLoader.BootLoader_Class BLC = null;

        /// <summary>
        /// Win32 message number broadcast when devices are added or removed; the two DBT_ values
        /// below are the standard device-event codes for arrival and removal.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        enum PortState
        {
            打开,
            关闭
        }
        /// <summary>
        /// 启动后需要重置的参数
        /// </summary>
        private void reset_button_openSerial()
        {
        }
        private void GetSerialLstTbl()
        {
        }
        private sealed class ProgressFormShower
        {
            /// <summary>
            /// The constructor leaves this null, so the creator must set it before calling Show.
            /// </summary>
            public Form2 frmProgessBar;

            public ProgressFormShower()
            {
            }

            public void Show()
            {
                this.frmProgessBar.Show();
            }
        }
        private sealed class UsableRefresher
        {
            public BootLoadUserControl owner;
            public DEVICE_UPDATE_STATUS status;

            public UsableRefresher()
            {
            }

            public void PostRefresh()
            {
                // BeginInvoke queues Refresh on the owner's UI thread and returns at once, so this
                // can be called from a worker thread; owner and status must be set before the
                // call.
                this.owner.BeginInvoke(new InvokeDelegate(this.Refresh));
            }

            public void Refresh()
            {
                this.owner.RefreshUsable(this.status);
            }
        }
        #region 系统通知消息
        /// <summary>
        /// 系统通知消息
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_DEVICECHANGE:
                    GetSerialLstTbl();
                   
                    break;
                case DBT_DEVICEARRIVAL:
                    break;
                case DBT_DEVICEREMOVECOMPLETE:
                    break;
            }
            base.WndProc(ref m);
        }
        #endregion
    }
}
