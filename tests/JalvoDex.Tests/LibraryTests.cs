/*
 * Checks the shared helper classes one call at a time: text, hex and number conversion, HEX
 * parsing, encoding detection, running commands, translation lookup, the SQLite helpers,
 * UserConfig and DataFrame equality, and CRC calculation, plus the older BaseLibrary copies of
 * some of these. TempFile gives temporary paths, and Exec builds SQLite tables on the spot, so no
 * test needs a prepared database. Tests that change process-wide state, such as PATH or
 * TranslationUtile's static fields, restore it in finally.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Text;
using BaseLib;
using Disposition.DispositionFile;
using Xunit;

namespace JalvoDex.Tests
{
    public class LibraryTests
    {
        /// <summary>
        /// Only builds a unique path in the temp folder; nothing is created.
        /// </summary>
        static string TempFile(string ext) => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ext);

        /// <summary>
        /// Runs the statements in order on one connection, which is closed when the using block
        /// ends.
        /// </summary>
        static void Exec(string db, params string[] sql)
        {
            using (var c = new SQLiteConnection("Data Source=" + db + ";Version=3;"))
            {
                c.Open();
                foreach (var s in sql) new SQLiteCommand(s, c).ExecuteNonQuery();
            }
        }

        [Fact]
        public void TypeConversion_converts_between_text_hex_and_numbers()
        {
            // The space between the pairs is skipped.
            Assert.Equal(new byte[] { 0x12, 0xAB }, TypeConversion.StrToHexByte("12 AB"));
            Assert.Equal(new byte[] { 0x01, 0xFF }, TypeConversion._16strToHex("01 ff"));
            Assert.Equal(0x5A, TypeConversion.strToHexByte1("5A"));
            // Odd-length text has its leading zero left off; a character gives its own code.
            Assert.Equal(new byte[] { 0x01, 0x23 }, TypeConversion.StrToHexByte("123"));
            Assert.Equal(0x0A, TypeConversion.strToHexByte1("a"));
            Assert.Equal(new byte[] { 0x0A }, TypeConversion.decimalIntlToByteArr(10));
            // 1234 is 0x04D2, so the bytes come out big-endian as 04 D2.
            Assert.Equal(new byte[] { 0x04, 0xD2 }, TypeConversion.decimalStrlToByteArr("1234"));
            Assert.Equal(new byte[] { 0x02 }, TypeConversion.charToByte("\x02"));
            Assert.Equal(new byte[] { 0x41 }, TypeConversion.charToByte("A"));
            Assert.Equal("255", TypeConversion.HexadecimalTodecimal("FF"));
            Assert.Equal("ff", TypeConversion.decimalStrToHexStr("255"));
            // A negative number gives an empty string.
            Assert.Equal("", TypeConversion.decimalStrToHexStr("-3"));
            // Empty text gives -1 rather than an exception.
            Assert.Equal(-1, TypeConversion.strToint(""));
            Assert.Equal(new byte[] { 3, 2, 1 }, TypeConversion.ReverseArray(new byte[] { 1, 2, 3 }));
            Assert.Equal(65, TypeConversion.Asc("A"));
            Assert.Equal("A", TypeConversion.Chr(65));
            // Each baud byte gives two hex digits: 01 02 is 0x0102 hundreds.
            Assert.Equal(25800, TypeConversion.getBaudRate(new System.Collections.Generic.List<byte> { 0x01, 0x02 }));
        }

        [Fact]
        public void BaseLibrary_type_conversion_pads_hex_text_and_maps_letters()
        {
            // The older copy in 002_BaseLibrary: odd-length text takes a leading zero, a character
            // gives its own code, each baud byte gives two digits, and only 1 to 26 are letters.
            Assert.Equal(new byte[] { 0x01, 0x23 }, BaseLibrary.TypeConversion.StrToHexByte("12 3"));
            // A lone character gives its own value: "a" is 0x0A.
            Assert.Equal(0x0A, BaseLibrary.TypeConversion.strToHexByte1("a"));
            Assert.Equal(new byte[] { 0x41 }, BaseLibrary.TypeConversion.charToByte("A"));
            // 24 00 is read as the hex digits 2400, so 0x2400 = 9216 hundreds, that is 921600.
            Assert.Equal(921600, BaseLibrary.TypeConversion.getBaudRate(new System.Collections.Generic.List<byte> { 0x24, 0x00 }));
            Assert.Equal("Z", BaseLibrary.TypeConversion.NunberToChar(26));
            // 27 is out of range and comes back as a message string, not an exception.
            Assert.Equal("数字不在转换范围内", BaseLibrary.TypeConversion.NunberToChar(27));
        }

        [Fact]
        public void BaseLibrary_files_and_commands_report_what_happened()
        {
            string gap = TempFile(".hex"), marker = TempFile(".txt");
            File.WriteAllText(gap, ":020000040000FA\n:02080200AABB8F\n:02080600CCDD47\n:00000001FF\n");
            // The BaseLibrary parser must fill the same way as HexParse below: 0xFF before 0x0802
            // and in the gap.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xAA, 0xBB, 0xFF, 0xFF, 0xCC, 0xDD }, BaseLibrary.HexParse.ParseHex(gap).MyHexData);

            // The parent folder of a.bin does not exist (TempFile("") is only a name), so the
            // write fails with an IOException subtype such as DirectoryNotFoundException.
            Assert.ThrowsAny<IOException>(() => BaseLibrary.FileControl.byteToBin(new byte[] { 1 }, Path.Combine(TempFile(""), "a.bin")));

            // The program is started and reads the line written to it.
            new BaseLibrary.Cmd().RunProgram("/bin/sh", "touch '" + marker + "'; exit");
            // The program runs on its own, so the file is polled for up to 5 s (100 × 50 ms).
            for (int i = 0; i < 100 && !File.Exists(marker); i++) System.Threading.Thread.Sleep(50);
            Assert.True(File.Exists(marker));

            // Much error text (past a pipe's 64 KB) no longer stalls the command.
            string root = AppDomain.CurrentDomain.BaseDirectory, path = Environment.GetEnvironmentVariable("PATH");
            while (!Directory.Exists(Path.Combine(root, "stubs", "cmd"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            // Puts stubs/cmd in front of PATH so the shell that Cmd starts is found there; finally
            // restores the old PATH.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs", "cmd") + ":" + path);
            try
            {
                string output = null;
                // seq 30000 writes 168,894 bytes to stderr (9×2 + 90×3 + 900×4 + 9000×5 +
                // 20001×6), far past 64 KB; the thread is a background thread, so a stalled
                // command cannot keep the test process alive.
                var run = new System.Threading.Thread(() => output = new BaseLibrary.Cmd().RunCmd("seq 30000 >&2; echo done")) { IsBackground = true };
                run.Start();
                // The 20 s limit turns a stall into a failure instead of a hang.
                Assert.True(run.Join(20000));
                // Only stdout comes back; the stderr text is not part of the result.
                Assert.Equal("done\n", output);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void HexParse_reads_a_good_file_and_names_the_line_with_a_bad_checksum()
        {
            string good = TempFile(".hex"), bad = TempFile(".hex"), gap = TempFile(".hex");
            File.WriteAllText(good, ":020000040000FA\n:0400000001020304F2\n:00000001FF\n");
            // Two bytes at 0x0802 and two at 0x0806: the fill from 0x0800 and the gap hold 0xFF.
            File.WriteAllText(gap, ":020000040000FA\n:02080200AABB8F\n:02080600CCDD47\n:00000001FF\n");
            File.WriteAllText(bad, ":020000040000FA\n:0400000001020304F3\n:00000001FF\n");

            // The extended address record gives address 0, so the four data bytes start there.
            MyHex hex = HexParse.ParseHex(good);
            Assert.True(hex.bCorrectness);
            Assert.Equal(0u, hex.StartAddr);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, hex.MyHexData);

            MyHex filled = HexParse.ParseHex(gap);
            Assert.True(filled.bCorrectness);
            // StartAddr is 0x800 while the first byte is at 0x0802, which is why MyHexData starts
            // with two fill bytes.
            Assert.Equal(0x800u, filled.StartAddr);
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xAA, 0xBB, 0xFF, 0xFF, 0xCC, 0xDD }, filled.MyHexData);

            MyHex wrong = HexParse.ParseHex(bad);
            Assert.False(wrong.bCorrectness);
            Assert.Contains("2", wrong.strFault);
        }

        [Fact]
        public void GetFileType_reads_a_byte_order_mark_and_takes_a_cut_off_file_as_default()
        {
            string le = TempFile(".txt"), be = TempFile(".txt"), cut = TempFile(".txt");
            File.WriteAllBytes(le, new byte[] { 0xFF, 0xFE, 0x2D, 0x4E });
            File.WriteAllBytes(be, new byte[] { 0xFE, 0xFF, 0x4E, 0x2D });
            // Text whose last byte starts a two-byte character.
            File.WriteAllBytes(cut, new byte[] { 0x61, 0x62, 0xC4 });
            // FF FE is the UTF-16 little-endian mark and FE FF the big-endian one.
            Assert.Equal(Encoding.Unicode, BaseAtt.GetFileType(le));
            Assert.Equal(Encoding.BigEndianUnicode, BaseAtt.GetFileType(be));
            // Assert.Same demands the very Encoding.Default instance for the file with no mark.
            Assert.Same(Encoding.Default, BaseAtt.GetFileType(cut));
        }

        [Fact]
        public void RunCmd_returns_the_output_of_a_command_that_writes_much_to_stderr()
        {
            // cmd.exe is stubs/cmd, as for the file encryption's >64K output.
            string stubs = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(stubs, "stubs", "cmd"))) stubs = Path.GetDirectoryName(stubs.TrimEnd('/'));
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "stubs", "cmd") + ":" + path);
            try
            {
                var cmd = new Cmd();
                // Writes 200,000 bytes of x to stderr, about three times a 64 KB pipe; Task.Run
                // with Wait(30000) turns a stall into a failure.
                var run = System.Threading.Tasks.Task.Run(() => cmd.RunCmd("head -c 200000 /dev/zero | tr '\\0' x >&2; echo done"));
                Assert.True(run.Wait(30000));
                Assert.Equal("done\n", run.Result);
                // The same Cmd instance must run a second command, so the first run left it
                // usable.
                Assert.Equal("again\n", cmd.RunCmd("echo again"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void TranslationUtile_looks_up_english_text_by_chinese_key()
        {
            string db = TempFile(".db");
            Exec(db, "create table Language_Table (CN text, EN text)", "insert into Language_Table values ('设置', 'Settings')");
            try
            {
                // iLG and dtLanguage are static, so the finally block resets both for the other
                // tests.
                TranslationUtile.iLG = LANGUAGE.ENGLISH;
                TranslationUtile.LoadLanguageTable(db, "Language_Table");
                Assert.Equal("Settings", TranslationUtile.GetLanguage("设置"));
                // Text on each side of the colon is looked up on its own.
                Assert.Equal("Settings:Settings", TranslationUtile.GetLanguage("设置:设置"));
                // A key with no row comes back unchanged.
                Assert.Equal("未知", TranslationUtile.GetLanguage("未知"));
            }
            finally
            {
                TranslationUtile.iLG = LANGUAGE.CHINESE;
                TranslationUtile.dtLanguage = null;
            }
            // After the reset, Chinese mode gives back the key itself without any table.
            Assert.Equal("设置", TranslationUtile.GetLanguage("设置"));
        }

        [Fact]
        public void SqlController_reads_users_and_ics_and_SQLiteSimpleHelp_edits_user_info()
        {
            string db = TempFile(".db");
            Exec(db, "create table user_info (UserName text, PassWord text)",
                "create table ISP_IC_INF (ICName text)", "insert into ISP_IC_INF values ('SIM51')");
            SQLiteSimpleHelp.operationDb(db, new UserInfo { UserName = "amy", PassWord = "p1" }, STATUS.ADD);
            Assert.Equal("p1", SqlController.getUserInfoByReadDb(db, SQLiteSimpleHelp.CMD_STR, "amy").PassWord);

            SQLiteSimpleHelp.operationDb(db, new UserInfo { UserName = "amy", PassWord = "p2" }, STATUS.EDIT);
            Assert.Equal("p2", SqlController.getUserInfoByReadDb(db, SQLiteSimpleHelp.CMD_STR, "amy").PassWord);

            SQLiteSimpleHelp.operationDb(db, new UserInfo { UserName = "amy" }, STATUS.REMOVE);
            // Once the row is removed, the lookup gives null rather than an empty user.
            Assert.Null(SqlController.getUserInfoByReadDb(db, SQLiteSimpleHelp.CMD_STR, "amy"));

            // Returns the ICName values the query reads, here the single SIM51 row.
            Assert.Equal(new[] { "SIM51" }, SqlController.readDataFromDb(db, SqlController.SOC_CMD_STR, "ICName"));

            string auto = TempFile(".sqlite");
            // The file does not exist yet and no table was made, so insertDataIntoDB has to create
            // what it writes into.
            SQLiteSimpleHelp.insertDataIntoDB(auto, "bob", "hash");
            Assert.Equal("bob", SQLiteSimpleHelp.getUserDb(auto).UserName);
        }

        [Fact]
        public void UserConfig_equals_compares_values_and_clone_copies_them()
        {
            var a = new UserConfig { COMPort = "COM7", BaudRate = "115200", BeginAddress = 0x100, FillData = new byte[] { 0xFF } };
            a.SendDataFrame.Add(new DataFrame("帧头", 1, "55"));
            a.CustomSignal.Rows.Add("1", "握手", "55", "AA");

            var b = new UserConfig();
            Assert.False(a.Equals(b));
            // The argument is the source: Clone copies a's values into b.
            b.Clone(a);
            Assert.True(a.Equals(b));
            // Neither object set SignalAwaitTime, so 1500 is the value it holds when left unset.
            Assert.Equal(1500u, b.SignalAwaitTime);

            // The new list's frame holds other data, and Equals turns false, so frames are
            // compared by content.
            b.SendDataFrame = new System.Collections.Generic.List<DataFrame> { new DataFrame("帧头", 1, "AA") };
            Assert.False(a.Equals(b));

            // A frame with no data yet, or another kind of object, compares without a fault.
            Assert.True(new DataFrame("帧头").Equals(new DataFrame("帧头")));
            Assert.False(new DataFrame().Equals(new DataFrame("帧头")));
            Assert.False(new DataFrame("帧头").Equals("帧头"));
            // Comparing with a string gives false rather than an exception.
            Assert.False(a.Equals("COM7"));
        }

        [Fact]
        public void EvveLor_crc_functions_match_known_check_values()
        {
            var calc = new EvveLor.EvveLorCalculation();
            // "123456789" is the usual check input for CRC algorithms.
            byte[] check = Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(0x0376E6E7u, calc.CRC32_MSB(check));
            Assert.Equal(0x0376E6E7u, calc.CRC32_MSB(check, 0x04C11DB7));
            Assert.Equal(0x340BC6D9u, calc.CRC32_LSB(check, 0x04C11DB7));
            // The 3 and 0 arguments must treat the single byte like 31 00 00, that is, the data
            // extended to three bytes with zeros.
            Assert.Equal(calc.CRC32_MSB(new byte[] { 0x31, 0, 0 }), calc.CRC32_MSB(new byte[] { 0x31 }, 0x04C11DB7, 3, 0));
        }
    }
}
