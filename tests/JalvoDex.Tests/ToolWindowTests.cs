/*
 * Test inputs are written into a per-test temporary folder: Hex builds Intel HEX files from App
 * and Data, and Read parses a file back into an image. Each test starts a form, opens a tool
 * window with Open, sets private controls through Get and invokes private handlers through Call.
 * Handlers that raise file dialogs or message boxes run inside Run. Its timer types queued paths
 * into file dialogs and confirms message boxes, returning the message texts that tests search for
 * results or errors. Dispose puts the language back to Chinese and removes the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BaseLib;
using Disposition.DispositionFile;
using JalvoDex.Utiles;
using Xunit;

namespace JalvoDex.Tests
{
    /// <summary>
    /// The windows of the 工具 menu, opened through their menu items and used through their own
    /// handlers, on files made here.
    /// </summary>
    [Collection("Program")]
    public class ToolWindowTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder, created by
        /// the constructor and deleted by Dispose.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "JalvoDexTools." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// These are 100 (0x64) bytes of i*7+3, kept to a byte: 03, 0A, 11, and so on. At i=40 the
        /// value 283 is stored as 0x1B.
        /// </summary>
        static readonly byte[] App = Enumerable.Range(0, 100).Select(i => (byte)(i * 7 + 3)).ToArray();
        static readonly byte[] Data = { 0xDE, 0xAD, 0xBE, 0xEF, 1, 2, 3, 4 };

        public ToolWindowTests() { Directory.CreateDirectory(dir); }

        public void Dispose()
        {
            // A test that starts in English leaves TranslationUtile.iLG changed, so it is set back
            // before the next test.
            TranslationUtile.iLG = LANGUAGE.CHINESE;
            Directory.Delete(dir, true);
        }

        /// <summary>An Intel HEX file of records of size bytes at addr.</summary>
        string Hex(string name, int addr, byte[] data, int size = 16)
        {
            // The first line is an extended linear address record of 0, so the 16-bit addresses
            // below are full addresses and addr + data.Length must stay within 0x10000.
            var lines = new List<string> { ":020000040000FA" };
            for (int i = 0; i < data.Length; i += size)
            {
                // Each record holds a length, the address high and low bytes, and type 00. The
                // last record may be short: 100 bytes in 16-byte records leave 4 for the seventh.
                var rec = new List<byte> { (byte)Math.Min(size, data.Length - i), (byte)((addr + i) >> 8), (byte)(addr + i), 0 };
                rec.AddRange(data.Skip(i).Take(size));
                // The checksum is the negated byte sum, so all bytes of a record add up to 0 mod
                // 256. The end record :00000001FF shows this: 01 + FF = 0x100.
                rec.Add((byte)-rec.Sum(b => b));
                lines.Add(":" + BitConverter.ToString(rec.ToArray()).Replace("-", ""));
            }
            lines.Add(":00000001FF");
            string path = Path.Combine(dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        static List<byte> Read(string path)
        {
            var pfd = new ParseFileData();
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                parseFile.ReadHexFile(fs, false, ref pfd);
            // Tests compare this parsed image rather than file text, so the record size and layout
            // of an output do not matter.
            return pfd.CodeHex;
        }

        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static void Call(object o, string handler)
        {
            o.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        static IEnumerable<Control> All(Control c)
        {
            // Walks every descendant depth-first, each control before its children, so nested
            // labels and buttons are found.
            foreach (Control k in c.Controls)
            {
                yield return k;
                foreach (Control d in All(k)) yield return d;
            }
        }

        /// <summary>
        /// Runs action; file dialogs get the given paths in turn, message boxes OK. Returns the
        /// message boxes' texts.
        /// </summary>
        static List<string> Run(Action action, params string[] files)
        {
            var seen = new List<string>();
            var queue = new Queue<string>(files);
            var done = new HashSet<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        // Setting DialogResult closes the form only after the tick returns, so a
                        // later tick could meet the same form again. The done set makes each form
                        // get handled once.
                        if (!f.Modal || done.Contains(f)) continue;
                        done.Add(f);
                        var all = All(f).ToList();
                        // A file dialog is recognised by a plain ComboBox (not a subclass) with
                        // DropDown style, its file-name box. Every other modal form is treated as
                        // a message box.
                        var name = all.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                        if (name != null)
                        {
                            // Paths are used in the order given. Dequeue throws if more file
                            // dialogs appear than paths were passed.
                            name.Text = queue.Dequeue();
                            // The button labelled Open or Save confirms the typed path.
                            all.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
                        }
                        else
                        {
                            // A message box's texts are kept joined with "|", so tests can search
                            // for an expected phrase.
                            seen.Add(string.Join("|", all.Select(c => c.Text)));
                            f.DialogResult = DialogResult.OK;
                        }
                        // Only one form is handled per tick; a second box is met on a later tick.
                        break;
                    }
                };
                timer.Start();
                action();
            }
            return seen;
        }

        static MainForm Start(string json = null)
        {
            var form = json == null ? new MainForm() : new MainForm(json);
            form.Show();
            Dialogs.Pump(200);
            return form;
        }

        static Form Open(MainForm form, string menuItem, string window)
        {
            // PerformClick runs the item's Click handlers as a user click would. The window is
            // then read from its MainForm field.
            Get<ToolStripMenuItem>(form, menuItem).PerformClick();
            Dialogs.Pump(100);
            return Get<Form>(form, window);
        }

        [Fact]
        public void Every_tool_window_opens_from_its_menu_in_english()
        {
            // The array is in triples: the menu item field, the window field, and the expected
            // English title.
            var titles = new[] {
                "cRCToolStripMenuItem", "crc", "CRC", "文件加密解密ToolStripMenuItem", "encryAndDecry", "File encryption",
                "自定义发送数据ToolStripMenuItem", "ispCustomDataSend", "Custom data send", "进制转换ToolStripMenuItem", "baseConversion", "ASCII conversion",
                "包序列号地址转换ToolStripMenuItem", "packeTranslation", "Packet number / address conversion", "hex文件合并工具ToolStripMenuItem", "hexFileMerge", "Hex file merge" };
            using (var form = Start("{\"BurnInfo\":{\"FilePath\":\"\",\"ICType\":\"SIM51\",\"AutoBurn\":false},\"Language\":1}"))
            {
                Assert.Equal("Hex file merge", Get<ToolStripMenuItem>(form, "hex文件合并工具ToolStripMenuItem").Text);
                for (int i = 0; i < titles.Length; i += 3)
                {
                    using (Form w = Open(form, titles[i], titles[i + 1]))
                    {
                        Assert.Equal(titles[i + 2], w.Text);
                        // No control text may hold a character in U+4E00–U+9FFF, so a Chinese
                        // label left untranslated in any nested control fails the test.
                        Assert.DoesNotContain(All(w), c => c.Text.Any(ch => ch >= '\u4e00' && ch <= '\u9fff'));
                    }
                }
            }
        }

        [Fact]
        public void Crc_covers_the_loaded_image_over_the_chosen_range_and_keeps_the_choice()
        {
            File.WriteAllBytes(Path.Combine(dir, "app.bin"), App);
            using (var form = Start())
            {
                // The two -1024 settings together take 2048 off the 65536-byte ROM, so the first
                // CRC runs over 63488 bytes.
                form.userConfig.ICType = "SIM51"; // ROM 65536
                form.userConfig.CRCLoadFile = "ROM-1024";
                form.userConfig.CRCLoadSize = "-1024";
                // With the panel's file box empty, the CRC button reports a missing file instead
                // of computing anything.
                Get<Control>(form.ISPBootLoaderUserControl, "textBoxFile").Text = "";
                Form crc = Open(form, "cRCToolStripMenuItem", "crc");
                Assert.Contains(Run(() => Call(crc, "buttonForCRCLoadFile_Click")), m => m.Contains("文件不存在"));

                Get<Control>(form.ISPBootLoaderUserControl, "textBoxFile").Text = Path.Combine(dir, "app.bin");
                // updateConfig carries the new path from the panel, so the CRC window finds the
                // file on the next click.
                form.ISPBootLoaderUserControl.updateConfig();
                Call(crc, "buttonForCRCLoadFile_Click");
                // CRC-32, polynomial 04C11DB7 MSB first, of the image zero-padded to 65536-2048 bytes
                Assert.Equal("EA73FA82", Get<RichTextBox>(crc, "richTextBoxForCRCResult").Text);

                Get<ComboBox>(crc, "comboBoxForCRCLoadSize").SelectedIndex = 0; // the whole ROM
                // Changing the range clears the earlier result, so a stale value is not shown next
                // to the new choice.
                Assert.Equal("", Get<RichTextBox>(crc, "richTextBoxForCRCResult").Text);
                Call(crc, "buttonForCRCLoadFile_Click");
                Assert.Equal("A1E64B07", Get<RichTextBox>(crc, "richTextBoxForCRCResult").Text);
                // Only the size choice is written back to userConfig; the file choice keeps
                // ROM-1024.
                Assert.Equal("ROM-1024", form.userConfig.CRCLoadFile);
                Assert.Equal("ROM", form.userConfig.CRCLoadSize);
                crc.Dispose();
            }
        }

        [Fact]
        public void Encryption_then_decryption_gives_the_file_back_and_so_does_the_64k_output()
        {
            string app = Hex("app.hex", 0, App), enc = Path.Combine(dir, "enc.hex"), dec = Path.Combine(dir, "dec.hex"), enc64 = Path.Combine(dir, "enc64.hex");
            using (var form = Start())
            using (Form w = Open(form, "文件加密解密ToolStripMenuItem", "encryAndDecry"))
            {
                // Without a key, encryption stops with a message before any dialog opens.
                Assert.Contains(Run(() => Call(w, "txButton6_Click")), m => m.Contains("密钥不能为空!"));
                Get<Control>(w, "txTextBox3").Text = "0123456789ABCDEF";
                // The load button's open dialog receives app, which makes it the loaded file.
                Run(() => Call(w, "txButton7_Click"), app);
                Assert.Contains(Run(() => Call(w, "txButton6_Click"), enc), m => m.Contains("加密成功!"));
                // The encrypted image must differ from the plain one, yet decrypt back to it.
                Assert.NotEqual(App, Read(enc).ToArray());
                Run(() => Call(w, "txButton7_Click"), enc);
                Assert.Contains(Run(() => Call(w, "txButton5_Click"), dec), m => m.Contains("解密成功!"));
                Assert.Equal(App, Read(dec).ToArray());

                // Past 64K the file is written by srec_cat run through cmd.exe in tool\ (stubs/cmd).
                // The folder is named as the code names it: the test host's base folder has no
                // trailing separator.
                string tool = AppDomain.CurrentDomain.BaseDirectory + "tool";
                string stubs = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(stubs, "stubs", "cmd"))) stubs = Path.GetDirectoryName(stubs.TrimEnd('/'));
                string path = Environment.GetEnvironmentVariable("PATH");
                Directory.CreateDirectory(tool);
                // Putting stubs/cmd first on PATH, with ':' as the separator, makes the program's
                // cmd.exe call resolve to the script there.
                Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "stubs", "cmd") + ":" + path);
                // HIGH64 selects the output path for images past 64K.
                BaseAtt.appDLen = UPGRADE_DATA_LEN.HIGH64;
                try
                {
                    Run(() => Call(w, "txButton7_Click"), app);
                    Assert.Contains(Run(() => Call(w, "txButton6_Click"), enc64), m => m.Contains("加密成功!"));
                }
                finally
                {
                    // The static length, PATH and the tool folder are put back even when the
                    // encryption fails.
                    BaseAtt.appDLen = UPGRADE_DATA_LEN.LOW64;
                    Environment.SetEnvironmentVariable("PATH", path);
                    Directory.Delete(tool, true);
                }
                // Both output paths must yield the same encrypted image.
                Assert.Equal(Read(enc), Read(enc64));
                string dec64 = Path.Combine(dir, "dec64.hex");
                Run(() => Call(w, "txButton7_Click"), enc64);
                Assert.Contains(Run(() => Call(w, "txButton5_Click"), dec64), m => m.Contains("解密成功!"));
                Assert.Equal(App, Read(dec64).ToArray());
            }
        }

        [Fact]
        public void Encryption_asks_for_a_loaded_file_and_a_hex_key_and_takes_an_all_zero_key()
        {
            string app = Hex("app.hex", 0, App), bad = Path.Combine(dir, "bad.hex"), enc = Path.Combine(dir, "enc.hex"), dec = Path.Combine(dir, "dec.hex");
            // This line holds non-hex digits and a malformed record, so the load fails.
            File.WriteAllLines(bad, new[] { ":0400000012345G78XX", ":00000001FF" });
            using (var form = Start())
            using (Form w = Open(form, "文件加密解密ToolStripMenuItem", "encryAndDecry"))
            {
                Get<Control>(w, "txTextBox3").Text = "0123456789ABCDEF";
                // Typing a path only fills the box. A file counts as loaded only after the load
                // button's dialog.
                Get<Control>(w, "txTextBox4").Text = app; // typed, not loaded
                Assert.Contains(Run(() => Call(w, "txButton6_Click"), enc), m => m.Contains("请导入文件"));
                Assert.Contains(Run(() => Call(w, "txButton5_Click"), dec), m => m.Contains("请导入文件"));
                // A failed load reports its error and leaves nothing loaded, so the next
                // encryption is still refused.
                Assert.NotEmpty(Run(() => Call(w, "txButton7_Click"), bad)); // the parse error
                Assert.Contains(Run(() => Call(w, "txButton6_Click"), enc), m => m.Contains("请导入文件"));

                Run(() => Call(w, "txButton7_Click"), app);
                Get<Control>(w, "txTextBox3").Text = "12G4";
                Assert.Contains(Run(() => Call(w, "txButton6_Click"), enc), m => m.Contains("请输入合法的16进制数"));
                // A key with a non-hex digit is refused before any output file is written.
                Assert.False(File.Exists(enc));

                Get<Control>(w, "txTextBox3").Text = "0000000000000000";
                Assert.Contains(Run(() => Call(w, "txButton6_Click"), enc), m => m.Contains("加密成功!"));
                Run(() => Call(w, "txButton7_Click"), enc);
                Assert.Contains(Run(() => Call(w, "txButton5_Click"), dec), m => m.Contains("解密成功!"));
                // A key of zeros is accepted, and the round trip still returns the original bytes.
                Assert.Equal(App, Read(dec).ToArray());
            }
        }

        [Fact]
        public void A_file_of_32_byte_records_is_encrypted_and_decrypted_whole()
        {
            // 32-byte records from 0x100 give 100 bytes in four records: 32, 32, 32 and 4.
            string app = Hex("app32.hex", 0x100, App, 32), enc = Path.Combine(dir, "enc.hex"), dec = Path.Combine(dir, "dec.hex");
            using (var form = Start())
            using (Form w = Open(form, "文件加密解密ToolStripMenuItem", "encryAndDecry"))
            {
                Get<Control>(w, "txTextBox3").Text = "0123456789ABCDEF";
                Run(() => Call(w, "txButton7_Click"), app);
                Assert.Contains(Run(() => Call(w, "txButton6_Click"), enc), m => m.Contains("加密成功!"));
                Run(() => Call(w, "txButton7_Click"), enc);
                Assert.Contains(Run(() => Call(w, "txButton5_Click"), dec), m => m.Contains("解密成功!"));
                // The parsed images are compared because the output uses a different record size
                // from the input.
                Assert.Equal(Read(app), Read(dec));
                Assert.StartsWith(":10010000", File.ReadAllLines(dec)[1]);
            }
        }

        [Fact]
        public void Ascii_conversion_and_its_reverse_and_a_bad_hex_text()
        {
            using (var form = Start())
            using (Form w = Open(form, "进制转换ToolStripMenuItem", "baseConversion"))
            {
                Get<RichTextBox>(w, "richTextBoxAscii").Text = "Hello 123";
                Call(w, "buttonToHex_Click");
                // Each character becomes its two-digit ASCII code, separated by spaces: 'H' is 48,
                // the space 20 and '1' 31.
                Assert.Equal("48 65 6C 6C 6F 20 31 32 33", Get<RichTextBox>(w, "richTextBoxHex").Text);
                // Clearing the ASCII box first proves the reverse conversion refills it from the
                // hex box.
                Get<RichTextBox>(w, "richTextBoxAscii").Text = "";
                Call(w, "buttonToAscii_Click");
                Assert.Equal("Hello 123", Get<RichTextBox>(w, "richTextBoxAscii").Text);

                Get<RichTextBox>(w, "richTextBoxHex").Text = "4G";
                Assert.Contains(Run(() => Call(w, "buttonToAscii_Click")), m => m.Contains("存在非法的HEX值"));
                // A refused conversion leaves the ASCII box as it was.
                Assert.Equal("Hello 123", Get<RichTextBox>(w, "richTextBoxAscii").Text);
            }
        }

        [Fact]
        public void Packet_number_gives_its_offset_and_back_from_the_frame_structure()
        {
            using (var form = Start())
            {
                // The serial number starts at 10, the offset at 1000 and the data field is 0x80
                // long. The window reads all of these as hex.
                form.userConfig.SendDataFrame = new List<DataFrame> {
                    new DataFrame("包序列号", 1, "10"), new DataFrame("包偏移量", 4, "1000"), new DataFrame("数据", 0x80, "") };
                using (Form w = Open(form, "包序列号地址转换ToolStripMenuItem", "packeTranslation"))
                {
                    Get<TextBox>(w, "textBoxSerial").Text = "15";
                    Call(w, "buttonToAddress_Click");
                    // In hex, 0x15 − 0x10 = 5 and 5 × 0x80 = 0x280, so the packet starts at 0x1000
                    // + 0x280.
                    Assert.Equal("1280", Get<TextBox>(w, "textBoxAddress").Text); // 1000 + (15 - 10) * 80
                    Get<TextBox>(w, "textBoxAddress").Text = "12FF";
                    // The reverse is (0x12FF − 0x1000) / 0x80 = 0x2FF / 0x80 = 5 with the
                    // remainder dropped, plus 0x10, giving 15. Any address inside a packet maps to
                    // that packet.
                    Call(w, "buttonToSerial_Click");
                    Assert.Equal("15", Get<TextBox>(w, "textBoxSerial").Text);

                    Get<TextBox>(w, "textBoxSerial").Text = "F";
                    // Both "F" and "xyz" are refused with the same hex message.
                    Assert.Contains(Run(() => Call(w, "buttonToAddress_Click")), m => m.Contains("请输入合法的16进制数"));
                    Get<TextBox>(w, "textBoxAddress").Text = "xyz";
                    Assert.Contains(Run(() => Call(w, "buttonToSerial_Click")), m => m.Contains("请输入合法的16进制数"));
                }
            }
        }

        [Fact]
        public void A_merge_of_two_hex_files_holds_both()
        {
            string app = Hex("app.hex", 0, App), data = Hex("data.hex", 0x100, Data), merged = Path.Combine(dir, "merged.hex");
            using (var form = Start())
            using (Form w = Open(form, "hex文件合并工具ToolStripMenuItem", "hexFileMerge"))
            {
                // Output before any file is loaded is refused.
                Assert.Contains(Run(() => Call(w, "buttonOutPutHexFile_Click")), m => m.Contains("请导入文件"));
                Run(() => Call(w, "button1_Click"), app);
                Run(() => Call(w, "button2_Click"), data);
                Get<RichTextBox>(w, "richTextBoxForDataBaseAddr").Text = "1G0";
                // The base address "1G0" is refused before anything is embedded.
                Assert.Contains(Run(() => Call(w, "buttonBeginInsertData_Click")), m => m.Contains("请输入合法的16进制数"));
                Get<RichTextBox>(w, "richTextBoxForDataBaseAddr").Text = "100";
                Assert.Contains(Run(() => Call(w, "buttonBeginInsertData_Click")), m => m.Contains("嵌入完成!"));
                Assert.Contains(Run(() => Call(w, "buttonOutPutHexFile_Click"), merged), m => m.Contains("输出完成!"));

                List<byte> code = Read(merged);
                // The result is 0x100 + 8 = 0x108 bytes: the app's 0x64 bytes, a gap up to 0x100,
                // then Data. The gap's contents are not checked.
                Assert.Equal(0x108, code.Count);
                Assert.Equal(App, code.Take(App.Length).ToArray());
                Assert.Equal(Data, code.Skip(0x100).ToArray());
            }
        }

        [Fact]
        public void Data_embedded_at_and_past_the_end_of_code_that_starts_above_0_extends_the_code()
        {
            // The data file sits at address 0. Only its bytes and its length, a fileLen of 8,
            // matter for embedding.
            string app = Hex("app.hex", 0x100, App), data = Hex("data.hex", 0, Data);
            using (var form = Start())
            using (Form w = Open(form, "hex文件合并工具ToolStripMenuItem", "hexFileMerge"))
            {
                Run(() => Call(w, "button1_Click"), app);
                Run(() => Call(w, "button2_Click"), data);
                Assert.Equal(Data.Length, Get<ParseFileData>(w, "dataPfd").fileLen);
                // This is the window's live CodeHex list, so later inserts and the restore are
                // seen through it.
                List<byte> code = Get<ParseFileData>(w, "pfd").CodeHex;
                var box = Get<RichTextBox>(w, "richTextBoxForDataBaseAddr");
                box.Text = "60"; // offsets from the code's start: 0x60 + 8 reaches past its 0x64 bytes
                Assert.Contains(Run(() => Call(w, "buttonBeginInsertData_Click")), m => m.Contains("嵌入完成!"));
                // Embedding at 0x60 overwrites the app's last four bytes and adds four more, so
                // the image grows from 0x64 to 0x68 bytes.
                Assert.Equal(0x68, code.Count);
                Assert.Equal(Data, code.Skip(0x60).ToArray());
                // The restore returns the code to the loaded image before the second insert.
                Assert.Contains(Run(() => Call(w, "buttonForRestoreCode_Click")), m => m.Contains("还原完成!"));
                box.Text = "200";
                Assert.Contains(Run(() => Call(w, "buttonBeginInsertData_Click")), m => m.Contains("嵌入完成!"));
                // The result is 0x200 + 8 = 0x208 bytes. The app stays intact in front, and the
                // bytes between 0x64 and 0x200 are added to reach the offset.
                Assert.Equal(0x208, code.Count);
                Assert.Equal(App, code.Take(App.Length).ToArray());
                Assert.Equal(Data, code.Skip(0x200).ToArray());
            }
        }

        [Fact]
        public void Custom_send_goes_through_the_panel_port_to_the_device_and_shows_its_reply()
        {
            // The device creates COM7 inside dir, and the config names that link by its full path.
            using (new Device(dir))
            {
                using (var form = Start())
                {
                    form.userConfig.COMPort = Path.Combine(dir, "COM7");
                    form.userConfig.BaudRate = "9600";
                    Form w = Open(form, "自定义发送数据ToolStripMenuItem", "ispCustomDataSend");
                    RichTextBox send = Get<RichTextBox>(w, "richTextBoxForSendTest"), received = Get<RichTextBox>(w, "richTextBoxReceData");
                    send.Text = "6G";
                    Assert.Contains(Run(() => Call(w, "buttonForSendTest_Click")), m => m.Contains("存在非法的HEX值"));
                    // A refused send counts no bytes.
                    Assert.Equal("0", Get<Label>(w, "textBoxSendCount").Text);
                    // Switching to ASCII mode converts the box's hex first. "6G" fails that
                    // conversion, so the message shows and the text is kept.
                    Assert.Contains(Run(() => Get<RadioButton>(w, "AscIItxRadioButton").Checked = true), m => m.Contains("存在非法的HEX值"));
                    Assert.Equal("6G", send.Text); // kept as text
                    Get<RadioButton>(w, "HextxRadioButton").Checked = true;

                    send.Text = "680100006916"; // handshake frame: 68 CMD LenH LenL SUM 16
                    Call(w, "buttonForSendTest_Click");
                    // The test waits up to 100 × 20 ms for 18 characters: six bytes shown as "XX "
                    // each.
                    for (int i = 0; i < 100 && received.Text.Length < 18; i++) Dialogs.Pump(20);
                    // The checksum is the byte sum before it, kept to one byte: 0x68+0x9F = 0x107
                    // gives 07, just as 0x68+0x01 gave the 69 sent.
                    Assert.Equal("68 9F 00 00 07 16 ", received.Text); // the device's OK reply
                    Assert.Equal("6", Get<Label>(w, "textBoxSendCount").Text);
                    Assert.Equal("6", Get<Label>(w, "textBoxRecCount").Text);

                    Get<CheckBox>(w, "checkBoxForCMD1").Checked = true; // repeated, every 100 ms
                    Get<RichTextBox>(w, "richTextBoxForDLY").Text = "100";
                    Call(w, "buttonForSendTest_Click");
                    // While repeating, the button reads 结束. A second click stops the sends and
                    // restores 发送数据.
                    Assert.Equal("结束", Get<Button>(w, "buttonForSendTest").Text);
                    // Pumping 450 ms at a 100 ms interval leaves room for several frames.
                    Dialogs.Pump(450);
                    Call(w, "buttonForSendTest_Click");
                    Dialogs.Pump(200);
                    Assert.Equal("发送数据", Get<Button>(w, "buttonForSendTest").Text);
                    // At least 18 bytes means at least three 6-byte replies. Equal counts show one
                    // reply arrived for each frame sent.
                    Assert.True(int.Parse(Get<Label>(w, "textBoxRecCount").Text) >= 18);
                    Assert.Equal(Get<Label>(w, "textBoxSendCount").Text, Get<Label>(w, "textBoxRecCount").Text);
                    w.Dispose();
                    // The window sent through the panel's port, so that port is closed here before
                    // the device is disposed.
                    form.ISPBootLoaderUserControl.closeSerialPort();
                }
            }
        }
    }
}
