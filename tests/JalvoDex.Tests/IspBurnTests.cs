/*
 * Drives ISP burns end to end. MainForm hosts an ISP_BootLoaderUserControl panel, which is pointed
 * at COM7, a generated Intel HEX file and the SIM51 IC type. The tests then check the panel's run
 * log, button colour, busy flag and progress bar, along with the bytes the device process dumped.
 * Private controls are read by reflection through Field. The burn runs on its own thread, so
 * WaitLog is the sync point: it pumps the message loop until a log line appears. Static settings
 * the tests change (AutoBurn, BurnConfig.Alignment, log4net, cross-thread checking) are set back
 * in finally blocks or in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using log4net;
using Xunit;

namespace JalvoDex.Tests
{
    /// <summary>
    /// ISP burns through the panel into the device stand-in (stubs/device/device.py): a chip on a pty
    /// linked as COM7 in the working directory, where Mono opens the port "COM7" and the WMI stand-in
    /// finds it. The test host preloads the pty shim (see the test project). The burn steps write to the
    /// run log through log4net's levels, so log4net is set up as the program does at start.
    /// </summary>
    [Collection("Program")]
    public class IspBurnTests : IDisposable
    {
        public IspBurnTests()
        {
            ProgramFolder.StartLog();
            Control.CheckForIllegalCrossThreadCalls = true; // the burn thread leaves the window's controls to it
        }

        public void Dispose()
        {
            // Undoes the constructor's process-wide settings; ResetConfiguration drops the log4net
            // appenders that StartLog set up.
            Control.CheckForIllegalCrossThreadCalls = false;
            LogManager.ResetConfiguration();
        }

        // 300 bytes at 0x0100: two data frames of the SIM51 row (DataLength 256)
        static readonly byte[] Code = Enumerable.Range(0, 300).Select(i => (byte)(i * 7 + 1)).ToArray();

        /// <summary>
        /// Reads an instance field, public or not, by name from the object's runtime type; a wrong
        /// name makes GetField return null and the call throw NullReferenceException.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// Writes Code as an Intel HEX file: 16-byte data records from 0x0100, with the last
        /// holding the remaining 12 bytes (300 = 18 × 16 + 12), then the end-of-file record. It
        /// returns the temp path, which the caller deletes.
        /// </summary>
        static string HexFile()
        {
            var text = new StringBuilder();
            for (int i = 0; i < Code.Length; i += 16)
            {
                int address = 0x100 + i;
                // Record header: byte count, address high byte, address low byte and record type
                // 0; for i = 16 this is 10 01 10 00.
                var record = new List<byte> { (byte)Math.Min(16, Code.Length - i), (byte)(address >> 8), (byte)address, 0 };
                record.AddRange(Code.Skip(i).Take(16));
                // The checksum is the two's complement of the sum of the record bytes, cut to its
                // low byte by the cast, so the whole record sums to 0 mod 256.
                record.Add((byte)(-record.Sum(b => b)));
                // BitConverter.ToString gives uppercase pairs joined by dashes, such as
                // "10-01-00-00"; dropping the dashes gives the record's hex text.
                text.Append(':').Append(BitConverter.ToString(record.ToArray()).Replace("-", "")).Append('\n');
            }
            string path = Path.Combine(Path.GetTempPath(), "JalvoDexApp." + Guid.NewGuid().ToString("N") + ".hex");
            File.WriteAllText(path, text + ":00000001FF\n");
            return path;
        }

        /// <summary>Pumps until the panel's run log holds the text (or 15 s pass); returns the log.</summary>
        static string WaitLog(ISP_BootLoaderUserControl panel, string text)
        {
            var log = Field<RichTextBox>(panel, "richTextBoxLog");
            // Pumps in 50 ms steps while the text is missing and the deadline has not passed; it
            // returns either way, so the callers' Contains checks do the failing.
            for (var until = DateTime.Now.AddSeconds(15); !log.Text.Contains(text) && DateTime.Now < until; ) Dialogs.Pump(50);
            // A further 200 ms lets lines written just after the awaited text reach the box before
            // it is read.
            Dialogs.Pump(200);
            return log.Text;
        }

        /// <summary>
        /// Returns the main form's panel with its config pointed at COM7, the hex file and SIM51.
        /// </summary>
        static ISP_BootLoaderUserControl Panel(MainForm form, string hex)
        {
            var panel = form.ISPBootLoaderUserControl;
            panel.userConfig.COMPort = "COM7";
            panel.userConfig.FilePath = hex;
            panel.userConfig.ICType = "SIM51";
            panel.SetPortProperty("", "");
            return panel;
        }

        [Fact]
        public void A_hex_file_burns_through_the_panel_into_the_chip_and_fills_the_progress_bar()
        {
            string hex = HexFile();
            using (var device = new Device(Environment.CurrentDirectory))
            using (var form = new MainForm())
            {
                form.Show();
                Dialogs.Pump(200);
                var panel = Panel(form, hex);
                var button = Field<Button>(panel, "buttonBurn");
                // The button must already be red when ispUpdateApp returns, before any reply
                // arrives, and must be back to SystemColors.Control after the burn.
                panel.ispUpdateApp();
                Assert.Equal(Color.Red, button.BackColor);
                // Waits for this line, then expects the success and sum-check lines to be in the
                // log already.
                string log = WaitLog(panel, "更新代码量");
                Assert.Contains("更新成功", log);
                Assert.Contains("SUMCHECK校验结果:", log);
                // device.Dump holds what the chip received, which must be exactly the 300 source
                // bytes.
                Assert.Equal(Code, File.ReadAllBytes(device.Dump));
                var bar = Field<ToolStripProgressBar>(form, "toolStripProgressBar1");
                // Two frames of 256 bytes cover 300 bytes (256 + 44), so the bar's maximum and
                // final value are both 2.
                Assert.Equal(2, bar.Maximum);
                Assert.Equal(2, bar.Value);
                Assert.Equal(SystemColors.Control, button.BackColor);
                Assert.False(panel.burning);
                // Releases COM7 before the device and the form are disposed.
                panel.closeSerialPort();
            }
            File.Delete(hex);
        }

        [Fact]
        public void Auto_burn_from_the_json_parameter_probes_the_ports_and_burns_into_the_one_that_answers()
        {
            string hex = HexFile();
            try
            {
                using (var device = new Device(Environment.CurrentDirectory))
                using (var form = new MainForm("{\"BurnInfo\":{\"FilePath\":\"" + hex + "\",\"ICType\":\"SIM51\",\"AutoBurn\":true},\"Language\":0}"))
                {
                    // With the port cleared, the auto-burn has to find the port by probing; the
                    // later COMPort check shows that it chose COM7, the one that answers.
                    form.userConfig.COMPort = "";
                    form.Show(); // Load starts the auto-burn
                    string log = WaitLog(form.ISPBootLoaderUserControl, "更新代码量");
                    Assert.Contains("更新成功", log);
                    Assert.Equal("COM7", form.userConfig.COMPort);
                    Assert.Equal(Code, File.ReadAllBytes(device.Dump));
                    form.ISPBootLoaderUserControl.closeSerialPort();
                }
            }
            finally
            {
                // AutoBurn is static, so it is reset even when the test fails; otherwise later
                // forms would start burns on Load.
                BaseLib.BaseAtt.AutoBurn = false;
                File.Delete(hex);
            }
        }

        [Fact]
        public void A_second_start_while_a_burn_runs_leaves_the_busy_flag_to_that_burn()
        {
            string hex = HexFile();
            using (var device = new Device(Environment.CurrentDirectory))
            using (var form = new MainForm())
            {
                form.Show();
                Dialogs.Pump(200);
                var panel = Panel(form, hex);
                panel.ispUpdateApp();
                // Waits up to 5 s for the first burn to take the busy flag before the second
                // start.
                for (var until = DateTime.Now.AddSeconds(5); !panel.burning && DateTime.Now < until; ) System.Threading.Thread.Sleep(1);
                panel.ispBurn.updateApp(true); // its thread finds the flag taken and returns
                // Join waits for the second thread to finish; the flag must still be set
                // afterwards, so that thread left the first burn's flag alone.
                panel.ispBurn.UpdataThread.Join();
                Assert.True(panel.burning);
                string log = WaitLog(panel, "更新代码量");
                Assert.Contains("更新成功", log);
                Assert.Equal(Code, File.ReadAllBytes(device.Dump));
                Assert.False(panel.burning);
                panel.closeSerialPort();
            }
            File.Delete(hex);
        }

        [Fact]
        public void Auto_burn_passes_over_a_port_whose_device_answers_in_another_frame()
        {
            string hex = HexFile();
            try
            {
                // This device's replies (55 9F 00 00 F4 16) share bytes with the boot reply 68 9F 00 00 07 16.
                using (var device = new Device(Environment.CurrentDirectory, "--head 55"))
                using (var form = new MainForm("{\"BurnInfo\":{\"FilePath\":\"" + hex + "\",\"ICType\":\"SIM51\",\"AutoBurn\":true},\"Language\":0}"))
                {
                    form.userConfig.COMPort = "";
                    form.Show();
                    // Gives the probe 300 ms, during which no burn may start on a port whose
                    // replies come in the other frame; this is shown by the busy flag and by the
                    // missing 文件: line.
                    Dialogs.Pump(300);
                    Assert.False(form.ISPBootLoaderUserControl.burning);
                    Assert.DoesNotContain("文件:", Field<RichTextBox>(form.ISPBootLoaderUserControl, "richTextBoxLog").Text);
                    form.ISPBootLoaderUserControl.closeSerialPort();
                }
            }
            finally
            {
                BaseLib.BaseAtt.AutoBurn = false;
                File.Delete(hex);
            }
        }

        [Fact]
        public void A_little_endian_address_sent_again_goes_out_in_the_same_byte_order()
        {
            using (var form = new MainForm())
            {
                form.Show();
                Dialogs.Pump(200);
                var panel = form.ISPBootLoaderUserControl;
                // DEBUG makes SendOneCMD log the [Send: ...] lines checked below.
                form.setLogLeve(BaseLib.LOG_LEVEL.DEBUG);
                // Alignment false selects the little-endian address order; it is static, so
                // finally sets it back.
                JalvoDex.set.BurnConfig.Alignment = false;
                try
                {
                    // As sendBaseAddress sends it again after a failed reply; the port is closed, so the
                    // frame is logged and then the write throws.
                    var address = new uint[] { 0x00, 0x00, 0x01, 0x00 };
                    Assert.Throws<InvalidOperationException>(() => panel.ispBurn.ispClass.SendOneCMD(0x30, address));
                    Assert.Throws<InvalidOperationException>(() => panel.ispBurn.ispClass.SendOneCMD(0x30, address));
                    Dialogs.Pump(200);
                    var sent = Field<RichTextBox>(panel, "richTextBoxLog").Lines.Where(l => l.Contains("[Send:")).ToArray();
                    Assert.Equal(2, sent.Length);
                    // The address 00 00 01 00 must go out as 00 01 00 00 both times; had the first
                    // call reversed the caller's array in place, the second frame would carry 00
                    // 00 01 00. 9D is the low byte of 68 + 30 + 00 + 04 + 00 + 01 + 00 + 00.
                    Assert.All(sent, l => Assert.EndsWith("[Send:68 30 00 04 00 01 00 00 9D 16 ]", l));
                }
                finally
                {
                    JalvoDex.set.BurnConfig.Alignment = true;
                }
            }
        }

        [Fact]
        public void A_wrong_checksum_reply_ends_the_burn_at_the_time_limit_with_the_sum_check_error()
        {
            string hex = HexFile();
            using (var device = new Device(Environment.CurrentDirectory, "--bad-checksum"))
            using (var form = new MainForm())
            {
                form.Show();
                Dialogs.Pump(200);
                var panel = Panel(form, hex);
                string log = null;
                // Runs the action, answering any message box with OK, and returns what the boxes
                // said; Empty means the failure was reported only in the log.
                var boxes = Dialogs.Answer(DialogResult.OK, () =>
                {
                    panel.ispUpdateApp();
                    log = WaitLog(panel, "SUM校验失败"); // written when OverTime (3 s) runs out
                });
                Assert.Empty(boxes);
                Assert.Contains("SUMCHECK校验错误", log);
                Assert.Contains("通讯响应超时", log);
                Assert.DoesNotContain("更新成功", log);
                // After the time limit ends the burn, the button and the busy flag must be back as
                // they are after a successful burn.
                Assert.Equal(SystemColors.Control, Field<Button>(panel, "buttonBurn").BackColor);
                Assert.False(panel.burning);
                panel.closeSerialPort();
            }
            File.Delete(hex);
        }
    }
}
