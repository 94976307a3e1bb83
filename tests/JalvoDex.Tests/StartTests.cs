/*
 * Checks MainForm at construction and start. It covers the burn panel and menus after Show, the
 * JSON start parameter, the reaction to a device-removal message, and settings carried from one
 * close to the next start. Forms are built directly, and private members are reached by
 * reflection. The Program collection fixture supplies the data folders the form reads.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace JalvoDex.Tests
{
    [Collection("Program")]
    public class StartTests
    {
        /// <summary>
        /// Reads an instance field of any visibility by name; an unknown name ends in a
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        [Fact]
        public void The_start_shows_the_burn_panel_with_chinese_menus()
        {
            using (var form = new MainForm())
            {
                form.Show();
                // Pumping for 200 ms lets the form's start-up work finish before the panel is
                // inspected.
                Dialogs.Pump(200);
                Assert.NotNull(form.ISPBootLoaderUserControl);
                // The panel and the form hold one and the same userConfig object, so an edit
                // through either is seen by both.
                Assert.Same(form.userConfig, form.ISPBootLoaderUserControl.userConfig);
                // The panel must be hosted inside userControlTxPanel, not just created.
                Assert.Contains(form.ISPBootLoaderUserControl, Field<Control>(form, "userControlTxPanel").Controls.Cast<Control>());
                Assert.Equal("设置", Field<ToolStripMenuItem>(form, "toolStripMenuItem1").Text);
                Assert.NotNull(form.RefreshUsableSp);
            }
        }

        [Fact]
        public void The_json_parameter_sets_the_file_and_the_ic_or_names_a_template()
        {
            using (var form = new MainForm("{\"BurnInfo\":{\"FilePath\":\"/tmp/app.hex\",\"ICType\":\"SIM51\",\"AutoBurn\":false},\"Language\":0}"))
            {
                // BurnInfo fills in the hex path and the IC type, and the RST wait is expected to
                // be 5 with this parameter.
                Assert.Equal("/tmp/app.hex", form.userConfig.FilePath);
                Assert.Equal("SIM51", form.userConfig.ICType);
                Assert.Equal(5u, form.userConfig.RSTTimeWait);
            }
            // A TemplateOTA name loads that template's signal rows, and the first row's SendMsg is
            // compared.
            using (var form = new MainForm("{\"TemplateOTA\":{\"TemplateName\":\"SOC_92\"},\"Language\":0}"))
                Assert.Equal("5A A5 01", form.userConfig.CustomSignal.Rows[0]["SendMsg"]);
        }

        [Fact]
        public void A_device_removal_message_closes_the_port_whose_device_is_gone()
        {
            // WndProc is protected, so it is called by reflection with a hand-made message.
            var wndProc = typeof(MainForm).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            using (var form = new MainForm())
            {
                form.Show();
                Dialogs.Pump(100);
                // The same WM_DEVICECHANGE / DBT_DEVICEREMOVECOMPLETE message is sent twice: once
                // with the device present and once after it is gone.
                var removed = new object[] { Message.Create(form.Handle, MainForm.WM_DEVICECHANGE, (IntPtr)MainForm.DBT_DEVICEREMOVECOMPLETE, IntPtr.Zero) };
                var port = form.ISPBootLoaderUserControl.getSerialPort();
                // The device links COM7 into the current directory, which is where the bare name
                // COM7 given below is opened.
                using (new Device(Environment.CurrentDirectory))
                {
                    form.ISPBootLoaderUserControl.SetPortProperty("COM7", "9600");
                    Assert.True(form.ISPBootLoaderUserControl.openSerial());
                    wndProc.Invoke(form, removed);
                    Dialogs.Pump(300);
                    // While the device still exists, a removal message must leave the open port
                    // alone.
                    Assert.True(port.IsOpen);
                }
                wndProc.Invoke(form, removed);
                // Once Dispose has ended the device and removed its link, the same message must
                // close the port. The loop polls up to 100 × 20 ms in case the close runs from the
                // message queue rather than at once.
                for (int i = 0; i < 100 && port.IsOpen; i++) Dialogs.Pump(20);
                Assert.False(port.IsOpen);
            }
        }

        [Fact]
        public void Settings_saved_on_close_are_read_at_the_next_start()
        {
            using (var form = new MainForm())
            {
                form.Show();
                Dialogs.Pump(100);
                form.userConfig.COMPort = "COM9";
                var closing = typeof(MainForm).GetMethod("MainForm_FormClosing", BindingFlags.Instance | BindingFlags.NonPublic);
                var args = new FormClosingEventArgs(CloseReason.UserClosing, false);
                Dialogs.Answer(DialogResult.OK, () => closing.Invoke(form, new object[] { form, args }));
                // The closing handler must not cancel the close; its confirm box is answered OK.
                Assert.False(args.Cancel);
            }
            // A fresh form must read back the COM9 saved by the previous close.
            using (var again = new MainForm())
                Assert.Equal("COM9", again.userConfig.COMPort);
        }
    }
}
