/*
 * Drives the settings windows of the 设置 menu on a shown MainForm through their private handlers
 * and fields. It then checks that what was entered reaches the burn panel, userConfig, static
 * settings or the bytes sent. Each test builds its own form with Start and opens a window with
 * Menu, which leaves the window in a MainForm field such as serialSet. Controls are found by field
 * name with Field, and OK is pressed through Ok, which answers any message box and returns its
 * text. Refused input shows up as an expected message among those texts, with the window left
 * undisposed. Static state touched here (BurnConfig, BaseAtt.appDLen, log levels, translated
 * lists) is put back in finally blocks, so later tests in the collection see the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BaseLib;
using JalvoDex.Const;
using JalvoDex.set;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Xunit;

namespace JalvoDex.Tests
{
    /// <summary>
    /// Joining the Program collection means the ProgramFolder fixture has linked the data folders
    /// beside Application.StartupPath before any form is built. These tests also do not run
    /// alongside the others that share that folder.
    /// </summary>
    [Collection("Program")]
    public class SettingsWindowTests
    {
        /// <summary>
        /// Reads an instance field by name, public or not, and casts it. A misspelt name makes
        /// GetField return null, so the call fails with a NullReferenceException rather than a
        /// clear message.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// Showing the form and pumping messages for 100 ms lets its Load handler and queued
        /// BeginInvoke work finish before a test touches the panel or the menus.
        /// </summary>
        static MainForm Start(MainForm form = null)
        {
            form = form ?? new MainForm();
            form.Show();
            Dialogs.Pump(100);
            return form;
        }

        /// <summary>
        /// Clicks a 设置 menu item as the user does (the handler refreshes userConfig, then opens the window).
        /// </summary>
        static void Menu(MainForm form, string item)
        {
            // The handler is private, so it is looked up by name: the item text followed by
            // ToolStripMenuItem_Click. It is called with a null sender and empty event args.
            typeof(MainForm).GetMethod(item + "ToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            // The pump lets the opened window finish showing before its fields are set.
            Dialogs.Pump(100);
        }

        static List<string> Ok(Form window)
        {
            // OK is clicked while Dialogs.Answer polls for modal boxes, so a refusal message is
            // closed with OK instead of blocking the thread. The list holds each box's title and
            // control texts, and it is empty when the input was accepted.
            return Dialogs.Answer(DialogResult.OK, () => Field<Button>(window, "buttonOK").PerformClick());
        }

        /// <summary>
        /// Only the part of the combo text in parentheses, COM9, is expected to become the port
        /// name. Parity index 2 is expected to give both Parity.Even on the port and the stored
        /// text 偶校验.
        /// </summary>
        [Fact]
        public void Serial_settings_reach_the_panel_port_and_userConfig()
        {
            using (var form = Start())
            {
                Menu(form, "串口设置");
                var win = form.serialSet;
                Assert.Equal("串口设置", win.Text);
                Field<ComboBox>(win, "comboBoxCOMx").Text = "USB Serial (COM9)";
                Field<ComboBox>(win, "comboBoxSeriaBaud").SelectedItem = "115200";
                Field<ComboBox>(win, "comboBoxStopBit").SelectedItem = "2";
                Field<ComboBox>(win, "comboBoxParityCheck").SelectedIndex = 2;
                Ok(win);
                // The settings must land on the panel's own SerialPort object, not only in
                // userConfig, so a later open uses them.
                var port = form.ISPBootLoaderUserControl.getSerialPort();
                Assert.Equal("COM9", port.PortName);
                Assert.Equal(115200, port.BaudRate);
                Assert.Equal(StopBits.Two, port.StopBits);
                Assert.Equal(Parity.Even, port.Parity);
                Assert.Equal("COM9", form.userConfig.COMPort);
                Assert.Equal("115200", form.userConfig.BaudRate);
                Assert.Equal("偶校验", form.userConfig.ParityBit);
                // Accepted input closes and disposes the window.
                Assert.True(win.IsDisposed);
            }
        }

        [Fact]
        public void Isp_burn_settings_refuse_an_rst_time_of_0()
        {
            using (var form = Start())
            {
                Menu(form, "烧录设置");
                var win = form.ispBurnSet;
                // The earlier value is kept so the test can show that a refused RST time of 0
                // leaves userConfig unchanged.
                uint before = form.userConfig.RSTTimeWait;
                Field<TextBox>(win, "textBoxForTimeWait").Text = "0";
                Assert.Contains(Ok(win), s => s.Contains("RST时间设置不正确"));
                Assert.Equal(before, form.userConfig.RSTTimeWait);
                // A refused entry leaves the window open, so the test disposes it itself.
                Assert.False(win.IsDisposed);
                win.Dispose();
            }
        }

        [Fact]
        public void Isp_burn_settings_survive_a_restart()
        {
            // Both start as null, so the finally block rewrites the template file only if it was
            // actually read.
            string profile = null, saved = null;
            try
            {
                using (var form = Start())
                {
                    // The closing handler rewrites the customization template file, so its text is
                    // kept here and written back in finally, leaving the shared data folder as it
                    // was.
                    profile = BootLoaderTemplate.templateAddress_Customization;
                    saved = File.ReadAllText(profile);
                    Menu(form, "烧录设置");
                    var win = form.ispBurnSet;
                    Field<TextBox>(win, "textBoxForTimeWait").Text = "20";
                    Field<ComboBox>(win, "comboBoxErase").SelectedIndex = 1;
                    Field<ComboBox>(win, "comboBoxAlignment").SelectedIndex = 1;
                    Ok(win);
                    var closing = typeof(MainForm).GetMethod("MainForm_FormClosing", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Running the private FormClosing handler saves settings as a user close
                    // would, and any confirm box it raises is answered OK.
                    Dialogs.Answer(DialogResult.OK, () => closing.Invoke(form, new object[] { form, new FormClosingEventArgs(CloseReason.UserClosing, false) }));
                }
                // BurnConfig's flags are static and still hold the values just saved, so they are
                // set back to true before the restart. The asserts below then pass only if the new
                // form reads false back from BurnConfig.FilePath.
                BurnConfig.Erase = BurnConfig.Alignment = true;
                using (var again = Start())
                {
                    Assert.Equal(20u, again.userConfig.RSTTimeWait);
                    Assert.False(BurnConfig.Erase);
                    Assert.False(BurnConfig.Alignment);
                }
            }
            finally
            {
                if (null != saved)
                    File.WriteAllText(profile, saved);
                // Deleting the saved burn-config file and resetting the flags keeps this test's
                // choices from reaching later tests.
                File.Delete(BurnConfig.FilePath);
                BurnConfig.Erase = BurnConfig.Alignment = true;
            }
        }

        [Fact]
        public void Bootloader_burn_settings_check_the_addresses_and_reach_userConfig()
        {
            try
            {
                using (var form = Start())
                {
                    // With BurnTool set to the bootloader value, the same 烧录设置 item opens
                    // bootLoaderBurnSet instead of ispBurnSet.
                    form.userConfig.BurnTool = BootLoaderTemplate.bootLoader_Burning;
                    Menu(form, "烧录设置");
                    var win = form.bootLoaderBurnSet;
                    Field<ComboBox>(win, "comboBoxForType").SelectedIndex = 0;
                    // Setting SelectedIndex in code does not raise SelectionChangeCommitted. The
                    // handler is therefore invoked directly, and it fills CustomSignal with the
                    // first template's signal rows.
                    win.GetType().GetMethod("comboBoxForType_SelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(win, new object[] { win, EventArgs.Empty });
                    Assert.NotEqual(0, form.userConfig.CustomSignal.Rows.Count);
                    Field<TextBox>(win, "textBoxAddBegin").Text = "500";
                    // The address boxes are read as hex, so 500 and 1000 later become 0x500 and
                    // 0x1000. An end of 400 lies below the start and must be refused.
                    Field<TextBox>(win, "textBoxAddEnd").Text = "400";
                    Assert.Contains(Ok(win), s => s.Contains("结束地址不可小于等于起始地址"));
                    Field<TextBox>(win, "textBoxAddEnd").Text = "1000";
                    Field<NumericUpDown>(win, "numericSignalAwaitTimes").Value = 5;
                    Field<CheckBox>(win, "checkBoxPadding").Checked = true;
                    // "0G" is not a hex byte, so the fill data is refused. The later "FF 00"
                    // yields the bytes {0xFF, 0x00}.
                    Field<TextBox>(win, "textBoxFillData").Text = "FF 0G";
                    Assert.Contains(Ok(win), s => s.Contains("填充数据格式错误"));
                    Field<TextBox>(win, "textBoxFillData").Text = "FF 00";
                    // Index 0 of the upgrade-file-length list is expected to set the static
                    // BaseAtt.appDLen to HIGH64.
                    Field<ComboBox>(win, "upgradeFileLenComboBox").SelectedIndex = 0;
                    Ok(win);
                    Assert.True(win.IsDisposed);
                    Assert.Equal(BootLoaderTemplate.SOCList[0], form.userConfig.TemplateName);
                    Assert.Equal(0x500u, form.userConfig.BeginAddress);
                    Assert.Equal(0x1000u, form.userConfig.EndAddress);
                    Assert.Equal(5u, form.userConfig.SignalAwaitTimes);
                    Assert.True(form.userConfig.Padding);
                    Assert.Equal(new byte[] { 0xFF, 0x00 }, form.userConfig.FillData);
                    Assert.Equal(UPGRADE_DATA_LEN.HIGH64, BaseAtt.appDLen);
                }
            }
            finally
            {
                // appDLen is static and read by other tests, so it goes back to LOW64 even when an
                // assert fails.
                BaseAtt.appDLen = UPGRADE_DATA_LEN.LOW64;
            }
        }

        [Fact]
        public void The_frame_made_in_the_window_is_what_DataPackSendOne_sends()
        {
            // The root level is saved and a MemoryAppender is added, so the bytes logged on send
            // can be read back. Both changes are undone in finally.
            var root = ((Hierarchy)LogManager.GetRepository()).Root;
            var level = root.Level;
            var memory = new MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(memory);
            try
            {
                using (var form = Start())
                {
                    Menu(form, "帧数据结构设置");
                    var win = form.frameDataSet;
                    var grid = Field<DataGridView>(win, "dataGridViewFrame");
                    // For each row, buttonAdd appends a grid row. Cells 0–3 then get the name, the
                    // length, the data and, for combo-cell rows only, the chosen option.
                    Action<string, string, string, string> row = (name, len, data, choice) =>
                    {
                        Field<Button>(win, "buttonAdd").PerformClick();
                        var cells = grid.Rows[grid.Rows.Count - 1].Cells;
                        cells[0].Value = name;
                        cells[1].Value = len;
                        cells[2].Value = data;
                        if (null != choice)
                            cells[3].Value = choice;
                    };
                    // The rows are a header of 55, serial 1, a four-byte data field, a checksum
                    // and a two-byte big-endian length, so the checksum is not last yet.
                    row(FrameDataConst.FrameHeader, "1", "55", null);
                    row(FrameDataConst.PackageSerialNumber, "1", "1", null);
                    row(FrameDataConst.Data, "4", "", null);
                    row(FrameDataConst.CheckSum, "1", "", "数据累加和校验");
                    row(FrameDataConst.DataLen, "2", "", "大端");
                    // This order is refused because the checksum row is not the last one.
                    Assert.Contains(Ok(win), s => s.Contains("校验和必须放在最后!"));
                    // With the checksum row (index 3) current, buttonDown moves it below the
                    // length row. The length becomes entry 3 and the checksum entry 4.
                    grid.CurrentCell = grid.Rows[3].Cells[0];
                    Field<Button>(win, "buttonDown").PerformClick();
                    Ok(win);
                    Assert.True(win.IsDisposed);
                    Assert.Equal(FrameDataConst.DataLen, form.userConfig.SendDataFrame[3].Name);
                    Assert.Equal("大端", form.userConfig.SendDataFrame[3].Data);

                    var panel = form.ISPBootLoaderUserControl;
                    // The four code bytes 1, 2, 3, 4 fill the four-byte data field exactly.
                    panel.pfd.CodeHex = new List<byte> { 1, 2, 3, 4 };
                    // At DEBUG level the send path logs the frame it builds.
                    form.setLogLeve(LOG_LEVEL.DEBUG);
                    // The port is not open here: serialPortSend logs the bytes, then the write throws.
                    var send = new JalvoDex.BootLoader.OperateMsg(panel.bootLoaderBurn.BLC);
                    // The send reaches the port write and throws there because the port is closed,
                    // but the frame has already been logged.
                    Assert.Throws<InvalidOperationException>(() => send.DataPackSendOne(0, 4, 0));
                    string sent = memory.GetEvents().Select(e => e.RenderedMessage).Last(m => m.Contains("[Send:"));
                    // Traced: header 55, serial 01, data 01 02 03 04, length 00 04 (4,
                    // big-endian), then 0A = 1+2+3+4. The additive checksum therefore covers only
                    // the data bytes.
                    Assert.Contains("[Send:55 01 01 02 03 04 00 04 0A ]", sent);
                }
            }
            finally
            {
                root.RemoveAppender(memory);
                root.Level = level;
            }
        }

        [Fact]
        public void Each_settings_window_opens_in_english()
        {
            try
            {
                // Language 1 in the JSON start parameter opens the form in English.
                using (var form = Start(new MainForm("{\"Language\":1}")))
                {
                    Menu(form, "串口设置");
                    Assert.Equal("Serial port", form.serialSet.Text);
                    Assert.Equal("Baud rate", Field<Label>(form.serialSet, "labelSeriaBaud").Text);
                    Menu(form, "烧录设置");
                    Assert.Equal("Erase", Field<Label>(form.ispBurnSet, "labelErase").Text);
                    // Switching BurnTool makes the second click on 烧录设置 open the bootloader window
                    // instead.
                    form.userConfig.BurnTool = BootLoaderTemplate.bootLoader_Burning;
                    Menu(form, "烧录设置");
                    Assert.Equal("Template", Field<Label>(form.bootLoaderBurnSet, "labelForType").Text);
                    Menu(form, "帧数据结构设置");
                    Assert.Equal("Frame structure", form.frameDataSet.Text);
                    Assert.Equal("Header", Field<DataGridViewComboBoxColumn>(form.frameDataSet, "ColumnName").Items[0]);
                }
            }
            finally
            {
                // The pick lists are translated once and kept: the other tests run in Chinese.
                TranslationUtile.iLG = LANGUAGE.CHINESE;
                // Each named field must exist: otherwise GetField returns null and SetValue throws
                // inside this finally block. Setting each field to null drops the English lists
                // cached during this test.
                foreach (var f in new[] { typeof(BootLoaderTemplate).GetField("sOCList", BindingFlags.Static | BindingFlags.NonPublic),
                    typeof(BootLoaderTemplate).GetField("rDSList", BindingFlags.Static | BindingFlags.NonPublic),
                    typeof(FrameDataConst).GetField("dataLen_List", BindingFlags.Static | BindingFlags.NonPublic),
                    typeof(FrameDataConst).GetField("checkSum_List", BindingFlags.Static | BindingFlags.NonPublic) })
                    f.SetValue(null, null);
            }
        }
    }
}
