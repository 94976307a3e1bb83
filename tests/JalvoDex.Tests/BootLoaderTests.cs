/*
 * Drives the main form's BootLoader panel end to end, reading private controls and counters
 * through Field. The burning tests start a Device process and point the panel at a COM7 entry in
 * the data folder. Burn is their shared path: test edits to userConfig come after the template has
 * loaded, and it pumps messages until the burn button is back to its normal colour and burning is
 * false, then closes the port. Dialogs.Answer answers the modal boxes that a click raises and
 * returns them, so an empty result means none appeared. The "Program" collection keeps these tests
 * from running in parallel over the shared folder, where each test rewrites app.bin.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Disposition.DispositionFile;
using JalvoDex.BootLoader.OrderFig;
using JalvoDex.Const;
using Xunit;

namespace JalvoDex.Tests
{
    /// <summary>
    /// BootLoader burning through the panel against the device stand-in (stubs/device/device.py
    /// --bootloader), which answers a template's signals and stores its data frames.
    /// </summary>
    [Collection("Program")]
    public class BootLoaderTests
    {
        readonly ProgramFolder folder;
        public BootLoaderTests(ProgramFolder folder) { this.folder = folder; }

        /// <summary>
        /// Reads a field by name, public or not. GetType().GetField does not return a private field
        /// declared on a base class, and the null FieldInfo then throws on GetValue.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// Sets the port and the file, picks BootLoader burning and the template, presses burn and
        /// waits until the burn has ended.
        /// </summary>
        static ISP_BootLoaderUserControl Burn(MainForm form, string port, string file, string template, Action<UserConfig> edit)
        {
            var panel = form.ISPBootLoaderUserControl;
            panel.SetPortProperty(port, "");
            form.userConfig.FilePath = file;
            // Index 1 is BootLoader burning. It is set before loadTemplate.
            Field<ComboBox>(panel, "comboBoxTool").SelectedIndex = 1;
            panel.loadTemplate(template);
            // Edits come after loadTemplate, so they override what the template has just put into
            // userConfig.
            edit(form.userConfig);
            var button = Field<Button>(panel, "buttonBurn");
            // No box may appear on pressing burn. An unexpected one is answered OK and fails the
            // test.
            Assert.Empty(Dialogs.Answer(DialogResult.OK, () => button.PerformClick()));
            // Red right after the click shows the burn has started.
            Assert.Equal(Color.Red, button.BackColor);
            var until = DateTime.Now.AddSeconds(30);
            // Waits up to 30 seconds for both conditions. A timeout does not fail here; the
            // caller's asserts do.
            while ((button.BackColor != SystemColors.Control || panel.burning) && DateTime.Now < until)
                Dialogs.Pump(20);
            Dialogs.Pump(100);
            // Closed so a second Burn on the same form, as in the little-endian test, opens the
            // port afresh against the next Device.
            panel.closeSerialPort();
            return panel;
        }

        static Color StepColor(ISP_BootLoaderUserControl panel, int step)
        {
            // Searches every flow-chart row and returns the first OrderFigLabel with that Id. No
            // match throws, so a missing step is never read as a colour.
            foreach (Control row in Field<Panel>(panel, "panelFig").Controls)
                foreach (Control c in row.Controls)
                    if (c is OrderFigLabel && ((OrderFigLabel)c).Id == step) return c.BackColor;
            throw new InvalidOperationException("no step " + step);
        }

        [Fact]
        public void A_file_is_burnt_with_the_tuya_template_and_the_device_holds_its_bytes()
        {
            string file = folder.PathOf("app.bin");
            var data = new byte[1000];
            // A fixed seed gives the same 1000 bytes on each run, so a failure can be repeated.
            new Random(6).NextBytes(data);
            File.WriteAllBytes(file, data);
            using (var device = new Device(folder.Data, "--bootloader \"" + folder.PathOf("CFG/TemplateFile/TuYa_OTA.ini") + "\""))
            {
                using (var form = new MainForm())
                {
                    form.Show();
                    Dialogs.Pump(200);
                    var panel = Burn(form, Path.Combine(folder.Data, "COM7"), file, BootLoaderTemplate.TuYa_OTA, c => { });
                    // The device process writes the data frames it receives to Dump, which must
                    // hold exactly the file's bytes.
                    Assert.Equal(data, File.ReadAllBytes(device.Dump));
                    Assert.Equal(2 + 4, form.toolStripProgressBar1.Maximum);
                    // The progress bar must end full.
                    Assert.Equal(form.toolStripProgressBar1.Maximum, form.toolStripProgressBar1.Value);
                    Assert.Equal(FlowChartColor.UncheckedColor, StepColor(panel, 2));
                    Assert.Equal(BootLoaderTemplate.TuYa_OTA, form.userConfig.TemplateName);
                }
            }
        }

        [Fact]
        public void A_start_and_end_address_send_that_range_and_log_its_size()
        {
            string file = folder.PathOf("app.bin");
            var data = new byte[1500];
            new Random(13).NextBytes(data);
            File.WriteAllBytes(file, data);
            // Paired with ResetConfiguration at the end of the test.
            ProgramFolder.StartLog();
            using (var device = new Device(folder.Data, "--bootloader \"" + folder.PathOf("CFG/TemplateFile/SOC_92.ini") + "\""))
            {
                using (var form = new MainForm())
                {
                    form.Show();
                    Dialogs.Pump(200);
                    var panel = Burn(form, Path.Combine(folder.Data, "COM7"), file, BootLoaderTemplate.sOC_92, c =>
                    {
                        // Trace: 0x140 - 0x40 = 0x100 = 256 bytes, taken from offset 64 of the
                        // 1500-byte file. The dump and the 更新代码量:256Byte line are checked against
                        // this, so the byte at EndAddress is not included.
                        c.BeginAddress = 0x40;
                        c.EndAddress = 0x140;
                    });
                    Assert.Equal(data.Skip(0x40).Take(0x100).ToArray(), File.ReadAllBytes(device.Dump));
                    var log = Field<RichTextBox>(panel, "richTextBoxLog");
                    // The log is polled for up to 5 seconds before the assert, since the line can
                    // still be arriving after Burn returns.
                    for (var until = DateTime.Now.AddSeconds(5); !log.Text.Contains("更新代码量") && DateTime.Now < until; ) Dialogs.Pump(50);
                    Assert.Contains("更新代码量:256Byte", log.Text);
                }
            }
            log4net.LogManager.ResetConfiguration();
        }

        [Fact]
        public void A_little_endian_data_length_burns_and_padding_without_fill_data_stops_the_burn()
        {
            string file = folder.PathOf("app.bin");
            var data = new byte[1000]; // 7 frames of 0x80 bytes and one of 0x68, each length written "80 00", "68 00"
            new Random(95).NextBytes(data);
            File.WriteAllBytes(file, data);
            string template = "--bootloader \"" + folder.PathOf("CFG/TemplateFile/SOC_95.ini") + "\"";
            ProgramFolder.StartLog();
            // One form serves both burns. Each Device is disposed before the next starts, so only
            // one answers at a time.
            using (var form = new MainForm())
            {
                form.Show();
                Dialogs.Pump(200);
                using (var device = new Device(folder.Data, template))
                {
                    Burn(form, Path.Combine(folder.Data, "COM7"), file, BootLoaderTemplate.SOC_95, c => { });
                    Assert.Equal(data, File.ReadAllBytes(device.Dump));
                }
                // The second Device's dump is not checked, so it is not kept.
                using (new Device(folder.Data, template))
                {
                    var panel = Burn(form, Path.Combine(folder.Data, "COM7"), file, BootLoaderTemplate.SOC_95, c =>
                    {
                        // Padding with an empty FillData is the failing case. The burn ends with
                        // burning false, and the log shows the format error and the failure line.
                        c.Padding = true;
                        c.FillData = new byte[0];
                    });
                    Assert.False(panel.burning);
                    var log = Field<RichTextBox>(panel, "richTextBoxLog");
                    for (var until = DateTime.Now.AddSeconds(5); !log.Text.Contains("程序更新失败") && DateTime.Now < until; ) Dialogs.Pump(50);
                    Assert.Contains("填充数据格式错误!", log.Text);
                    Assert.Contains("程序更新失败", log.Text);
                }
            }
            log4net.LogManager.ResetConfiguration();
        }

        [Fact]
        public void A_step_chosen_in_the_flow_chart_is_the_signal_that_is_deleted()
        {
            using (var form = new MainForm())
            {
                form.Show();
                Dialogs.Pump(200);
                var panel = form.ISPBootLoaderUserControl;
                Field<ComboBox>(panel, "comboBoxTool").SelectedIndex = 1;
                panel.loadTemplate(BootLoaderTemplate.sOC_92);
                Dialogs.Pump(300);
                // Takes the Id 1 label across all rows; Single fails if there is none or more than
                // one.
                var step = Field<Panel>(panel, "panelFig").Controls.Cast<Control>().SelectMany(r => r.Controls.Cast<Control>())
                    .OfType<OrderFigLabel>().Single(l => l.Id == 1);
                // OnClick is protected, so it is invoked through reflection to select the step
                // before the delete item is pressed.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(step, new object[] { EventArgs.Empty });
                Field<ToolStripMenuItem>(panel, "deleteSignalToolStripMenuItem").PerformClick();
                // The remaining three names keep their template order.
                Assert.Equal(new[] { "握手", "发送数据", "复位运行" },
                    form.userConfig.CustomSignal.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["SignalName"]).ToArray());
            }
        }

        [Fact]
        public void A_signal_the_device_does_not_answer_ends_the_burn_after_its_tries()
        {
            string file = folder.PathOf("app.bin");
            File.WriteAllBytes(file, new byte[300]);
            using (new Device(folder.Data, "--bootloader \"" + folder.PathOf("CFG/TemplateFile/SOC_ARM.ini") + "\""))
            {
                using (var form = new MainForm())
                {
                    form.Show();
                    Dialogs.Pump(200);
                    var watch = Stopwatch.StartNew();
                    var panel = Burn(form, Path.Combine(folder.Data, "COM7"), file, BootLoaderTemplate.SOC_ARM, c =>
                    {
                        c.SignalAwaitTime = 300;
                        c.SignalAwaitTimes = 2;
                        // Gives the second signal a message the device process leaves unanswered.
                        c.CustomSignal.Rows[1]["SendMsg"] = "A5 7F";
                    });
                    // The handshake (2 bytes) is answered, then "A5 7F" is sent twice and the burn stops there.
                    Assert.Equal(2 + 2 * 2, Field<int>(panel, "sendCount"));
                    Assert.Equal(3, Field<int>(panel, "receiveCount"));
                    // Lower bound: 2 tries × 300 ms = 600 ms must have passed. The 10 seconds only
                    // bounds a hang.
                    Assert.InRange(watch.ElapsedMilliseconds, 2 * 300, 10000);
                    // The unanswered step stays in the executing colour, and the progress bar has
                    // moved one step.
                    Assert.Equal(FlowChartColor.ExecutingColor, StepColor(panel, 1));
                    Assert.Equal(1, form.toolStripProgressBar1.Value);
                }
            }
        }

        [Fact]
        public void The_dalbera_template_waits_for_a_login_that_checks_the_password()
        {
            // Builds a stored hash in the form Validate reads: base64 of the salt, a colon, then
            // base64 of SHA-512 over the salt followed by the UTF-8 password.
            var salt = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
            string hash = Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(
                SHA512.Create().ComputeHash(salt.Concat(Encoding.UTF8.GetBytes("right")).ToArray()));
            using (var c = new SQLiteConnection("Data Source=" + folder.PathOf("DB/tool.db") + ";Version=3;"))
            {
                c.Open();
                var cmd = new SQLiteCommand("insert into user_info values (@u, @p)", c);
                cmd.Parameters.AddWithValue("@u", "tester");
                cmd.Parameters.AddWithValue("@p", hash);
                cmd.ExecuteNonQuery();
            }
            using (var form = new MainForm())
            {
                form.Show();
                Dialogs.Pump(200);
                var panel = form.ISPBootLoaderUserControl;
                Assert.False(panel.DalberaLogin);
                panel.loadTemplate(BootLoaderTemplate.Dalbera);
                Dialogs.Pump(200);
                // Without a login the Dalbera template is not loaded, and the login form is shown
                // instead.
                Assert.NotEqual(BootLoaderTemplate.Dalbera, form.userConfig.TemplateName);
                var login = form.userLogin;
                Assert.True(login.Visible);

                Field<Control>(login, "txNameTextBox").Text = "tester";
                Field<Control>(login, "txPwdTextBox").Text = "wrong";
                var boxes = Dialogs.Answer(DialogResult.OK, () => Field<Button>(login, "txLoginButton").PerformClick());
                // A wrong password raises exactly one box and leaves DalberaLogin false.
                Assert.Equal(new[] { "登陆失败|OK" }, boxes);
                Assert.False(panel.DalberaLogin);

                Field<Control>(login, "txPwdTextBox").Text = "right";
                Dialogs.Answer(DialogResult.OK, () => Field<Button>(login, "txLoginButton").PerformClick());
                Assert.True(panel.DalberaLogin);
                // Once logged in, the template loads, and its first signal's SendMsg is "AA 01".
                panel.loadTemplate(BootLoaderTemplate.Dalbera);
                Assert.Equal(BootLoaderTemplate.Dalbera, form.userConfig.TemplateName);
                Assert.Equal("AA 01", form.userConfig.CustomSignal.Rows[0]["SendMsg"]);

                // This toolbar button ends the login.
                form.ToolStripButton1.PerformClick();
                Assert.False(panel.DalberaLogin);
                // bootLoaderUpdateApp is private. Invoked after logout, it must not start a burn,
                // and the login form must still be undisposed.
                panel.GetType().GetMethod("bootLoaderUpdateApp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(panel, null);
                Assert.False(panel.burning);
                Assert.False(form.userLogin.IsDisposed);
            }
        }
    }
}
