/*
 * Lets the user encrypt or decrypt an imported hex or bin firmware image with a key of up to 64
 * bits given as hex, and saves the result as an Intel HEX file. Importing parses the chosen file
 * into the shared pfd field. The key is typed in, generated from random bytes, or loaded from a
 * KEY= file. Both cipher buttons zero-pad the code bytes to a multiple of four, transform each
 * 4-byte block with a 32-round cipher keyed by four 16-bit words, and regroup the bytes 16 per
 * line. Encryption writes through srec_cat or directly, as BaseAtt.appDLen selects, while
 * decryption always writes records directly from pfd.startAddress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using BaseLib;
using System.Drawing;
using log4net;
using log4net.Config;

using Newtonsoft.Json.Linq;
using JalvoDex.Utiles;
namespace JalvoDex.Tool
{
    /// <summary>
    /// Translated captions are applied on Load, and every error or result is reported through the
    /// mForm of the control given to the constructor.
    /// </summary>
    public class EncryAndDecry : TX.Framework.WindowUI.Forms.MainForm
    {
        // 工具页面类
        ISP_BootLoaderUserControl ISPBootLoaderUserControl = null;
        /// <summary>
        /// Read once when the form is constructed, so winInScreenCenter uses the working area as it
        /// was at that moment.
        /// </summary>
        private int ScreenH = System.Windows.Forms.SystemInformation.WorkingArea.Height;//屏幕可视区域
        private int ScreenW = System.Windows.Forms.SystemInformation.WorkingArea.Width;
        /// <summary>
        /// Parsed image shared by importFile and both cipher handlers: null until an import
        /// succeeds, reset to null when parsing throws, and left unchanged when the open dialog is
        /// cancelled.
        /// </summary>
        private ParseFileData pfd = null;
        /// <summary>
        /// The control is kept for its mForm, through which every message of this form is shown, so
        /// a null control would make any message call throw.
        /// </summary>
        public EncryAndDecry(ISP_BootLoaderUserControl ISPBootLoaderUserControl)
        {
            if (null == this.ISPBootLoaderUserControl)
                this.ISPBootLoaderUserControl = ISPBootLoaderUserControl;
            InitializeComponent();
            // Runs after InitializeComponent so that this.Size already holds the designer size.
            winInScreenCenter();
        }

        // 窗体加载
        private void EncryAndDecry_Load(object sender, EventArgs e)
        {
            // Replaces the designer's Chinese captions with the text TranslationUtile.GetLanguage
            // returns for each of them.
            LanguageSwitch();
        }
        // 语言切换
        public void LanguageSwitch()
        {

            this.Text = TranslationUtile.GetLanguage("文件加密、解密");
            label4.Text = TranslationUtile.GetLanguage("密钥");
            txButton2.Text = TranslationUtile.GetLanguage("生成随机密钥");
            txButton3.Text = TranslationUtile.GetLanguage("保存密钥");
            txButton4.Text = TranslationUtile.GetLanguage("导入密钥");
            txButton7.Text = TranslationUtile.GetLanguage("导入文件");
            txButton6.Text = TranslationUtile.GetLanguage("加密文件");
            txButton5.Text = TranslationUtile.GetLanguage("解密文件");
        }
        // 窗体居中
        private void winInScreenCenter()
        {
            // Example: a working area of 1920x1040 and a form size of 668x494 give left
            // 960-334=626 and top 520-247=273; integer division drops odd halves.
            int y = this.Size.Height;
            int x = this.Size.Width;
            int left = ScreenW / 2 - x / 2;
            int top = ScreenH / 2 - y / 2;
            this.SetDesktopLocation(left, top);
        }
        // 导入app
        private string importFile()
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Title = TranslationUtile.GetLanguage("请选择要打开的文件");
            fileDialog.Multiselect = true;
            // Filter order matters: index 1 is hex and index 2 is bin, and the branch below reads
            // FilterIndex back after the dialog to pick the parser.
            fileDialog.Filter = TranslationUtile.GetLanguage("hex文件") + "|*.hex|" + TranslationUtile.GetLanguage("bin文件") + "|*.bin";
            fileDialog.FilterIndex = 1;
            fileDialog.RestoreDirectory = true;  //记忆上次打开的文件路径
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // Multiselect is on, but only FileName, the first selection, is used.
                string filePath = fileDialog.FileName;
                string fileName = fileDialog.SafeFileName;

                System.IO.FileStream fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                // The catch swallows the exception, so the stream is closed after it whether or
                // not parsing threw.
                try
                {
                    // pfd is passed by ref so the parser can replace the shared image that the
                    // encrypt and decrypt handlers read.
                    if (fileDialog.FilterIndex == 2)
                    {
                        // bin
                        parseFile.ReadBinFile(fileStream, ref pfd);
                    }
                    else if (fileDialog.FilterIndex == 1)
                    {
                        // hex
                        parseFile.ReadHexFile(fileStream, false, ref pfd);
                    }
                }
                catch (Exception ex)
                {
                    // Clearing pfd makes both cipher handlers refuse to run, even though the path
                    // is still returned and shown.
                    pfd = null;
                    ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.ERROR, ex.Message.ToString(), true);
                }
                fileStream.Close();
                return filePath;
            }
            else
            {
                // Cancel returns an empty path, which the cipher handlers treat as no file
                // imported, while pfd keeps any earlier import.
                return "";
            }

        }
        // 生成随机密钥
        private void txButton2_Click(object sender, EventArgs e)
        {
            // Eight random bytes give a 64-bit key; BitConverter prints them as uppercase pairs
            // joined by dashes, so removing the dashes yields exactly 16 hex digits, e.g. 01-A2
            // becomes 01A2.
            byte[] key = new byte[8];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(key);
            }
            txTextBox3.Text = BitConverter.ToString(key).Replace("-", "");
        }
        // 保存密钥
        private void txButton3_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txTextBox3.Text))
            {
                ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.ERROR, TranslationUtile.GetLanguage("密钥不能为空!"), true);
                return;
            }
            string path = "";
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();//实例化 SaveFileDialog 类的新实例
            saveFileDialog1.Filter = TranslationUtile.GetLanguage("保存密钥") + "|*.k";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;//表示该对话框在关闭之前还原当前目录（在默认情况下此属性的值是false）

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                path = saveFileDialog1.FileName.ToString();
                string filepath = path.Substring(path.LastIndexOf("\\") + 1);
                try
                {

                    // Overwrites the file with a single KEY=<text> line, the format
                    // txButton4_Click reads back.
                    using (StreamWriter sw = new StreamWriter(path, false))
                    {
                        //写出文件内容
                        sw.WriteLine("KEY=" + txTextBox3.Text);
                    }
                }
                catch (Exception ex)
                {

                    ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.ERROR, ex.Message.ToString(), true);
                }

            }
        }
        // 导入密钥
        private void txButton4_Click(object sender, EventArgs e)
        {
            //显示选择文件对话框
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Title = TranslationUtile.GetLanguage("请选择要打开的文件");
            fileDialog.Multiselect = true;
            fileDialog.Filter = TranslationUtile.GetLanguage("导入密钥") + "|*.k";
            fileDialog.FilterIndex = 1;
            fileDialog.RestoreDirectory = true;  //记忆上次打开的文件路径
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                string filePath = fileDialog.FileName;
                string fileName = fileDialog.SafeFileName;
                // Collects every name=value line of the file; only the KEY entry is used
                // afterwards.
                Hashtable myHashtable = new Hashtable();
                if (File.Exists(filePath))
                {
                    try
                    {
                        string line = "";
                        string[] strArr2 = new string[2] { "", "" };
                        using (StreamReader sr = new StreamReader(filePath))
                        {
                            //从第一行开始读取内容
                            line = sr.ReadLine();
                            while (line != null)
                            {
                                // Only the part between the first and second '=' is kept, so
                                // KEY=AB=CD yields AB. A line without '=' throws
                                // IndexOutOfRangeException and a repeated name throws from
                                // Hashtable.Add; the catch reports either, and entries added
                                // before the bad line are still used below.
                                strArr2 = line.Split('=');
                                myHashtable.Add(strArr2[0], strArr2[1]);
                                //继续到下一行
                                line = sr.ReadLine();
                            }

                        }
                    }
                    catch (Exception ex)
                    {

                        ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.ERROR, ex.Message.ToString(), true);
                    }
                    // Runs even after a read error, so the key box is cleared when no KEY line was
                    // read before the failure.
                    if (myHashtable.ContainsKey("KEY"))
                        txTextBox3.Text = myHashtable["KEY"].ToString();
                    else
                        txTextBox3.Text = "";
                }
            }
        }
        // 导入文件
        private void txButton7_Click(object sender, EventArgs e)
        {
            // Shows the chosen path; the empty result of a cancel makes both cipher handlers ask
            // for a file.
            txTextBox4.Text = importFile();
        }
        // 加密文件
        private void txButton6_Click(object sender, EventArgs e)
        {
            // Both guards must pass before the save dialog opens: a non-blank key, and a parsed
            // image whose path is shown.
            if (string.IsNullOrEmpty(txTextBox3.Text.Trim()))
            {
                ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("密钥不能为空!"), true);
                return;
            }
            if (null == pfd || string.IsNullOrEmpty(txTextBox4.Text.Trim()))
            {
                ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("请导入文件"), true);
                return;
            }

            //保存hex文件
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();//实例化 SaveFileDialog 类的新实例
            saveFileDialog1.Filter = TranslationUtile.GetLanguage("生成密文") + "|*.hex";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;//表示该对话框在关闭之前还原当前目录（在默认情况下此属性的值是false）

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Copies the parsed bytes into a new list so the padding below does not change
                // pfd.CodeHex.
                List<byte> hexData = pfd.CodeHex;
                List<byte> b = new List<byte>();
                for (int i = 0; i < hexData.Count; i++)
                {
                    b.Add(hexData[i]);
                }
                // Example: 10 bytes give 4 - 2 = 2 zero bytes, making 12; a length already
                // divisible by four gives 4, which the check skips. An empty image stays empty.
                int fillNum = 4 - hexData.Count % 4;    // 补位到4的整数
                if (fillNum != 4)
                {
                    for (int i = 0; i < fillNum; i++)
                    {
                        b.Add(0x00);
                    }
                }
                byte[] buffer = b.ToArray();
                ushort[] key = new ushort[4];
                string aesKey = txTextBox3.Text;
                // 先将字符串头部的“0”去掉(全为“0”时留一个),这样避免当字符串长度大于16时convert会报错
                string desString = Regex.Replace(aesKey, @"^0*(?=.)", "");
                UInt64 temp = 0;
                try
                {
                    // Base-16 conversion throws on any non-hex character or on more than 16
                    // significant digits; the catch turns either case into a warning and stops
                    // before anything is written.
                    temp = Convert.ToUInt64(desString, 16);
                }
                catch (Exception)
                {
                    ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("请输入合法的16进制数"), true);
                    return;
                }
                for (int i = 0; i < 4; i++)
                {
                    // Splits the 64-bit value into four 16-bit words, most significant first:
                    // 0x0123456789ABCDEF gives key = {0x0123, 0x4567, 0x89AB, 0xCDEF}.
                    key[i] = (ushort)(temp >> (16 * (3 - i)));
                }
                // Padding makes buffer.Length a multiple of four, so every byte belongs to a block
                // that is transformed in place through the ref arguments.
                int len = buffer.Length / 4;
                for (int i = 0; i < len; i++)
                {
                    Encrypt(ref buffer[i * 4], ref buffer[1 + i * 4], ref buffer[2 + i * 4], ref buffer[3 + i * 4], key);
                }
                StringBuilder hexString = new StringBuilder(65536);
                // Lays the bytes out as text, 16 per line separated by spaces; a final partial
                // line holds the leftover bytes, each followed by a space. Example: 20 bytes give
                // one full line and a line of 4 bytes.
                int a = buffer.Length / 16;
                for (int i = 0; i < a; i++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        hexString.Append(buffer[j + 16 * i].ToString("X2"));
                        if (j == 15)
                        {
                            hexString.Append('\n');
                        }
                        else
                        {
                            hexString.Append(' ');
                        }
                    }
                }
                int b1 = buffer.Length - a * 16;
                for (int i = 0; i < b1; i++)
                {
                    hexString.Append(buffer[i + 16 * a].ToString("X2"));
                    hexString.Append(' ');
                }

                string cryptoPath = hexString.ToString();
                string path = "";
                // Trim removes the trailing newline left when the length is a multiple of 16, or
                // the trailing space after a partial line, so Split yields one entry per output
                // record.
                string[] hexBuff = cryptoPath.Trim('\n').Trim(' ').Split('\n');
                path = saveFileDialog1.FileName.ToString();
                // The name alone: srec_cat works on it inside tool\.
                String filepath = Path.GetFileName(path);

                // This branch does not use hexBuff or pfd.startAddress: srec_cat converts the raw
                // buffer from offset 0 into Intel HEX with 16-byte records.
                if (BaseAtt.appDLen == UPGRADE_DATA_LEN.HIGH64)
                {
                    try
                    {
                        // 确定bin文件存放路径位置
                        string AppPath = System.AppDomain.CurrentDomain.BaseDirectory.ToString();
                        // Drops the extension so the .bin and .hex files share one base name
                        // inside tool\; a name without a dot makes Remove throw, which the catch
                        // below reports.
                        filepath = filepath.Remove(filepath.LastIndexOf("."));
                        string exePath = AppPath + "tool\\srec_cat.exe";
                        string binPath = AppPath + "tool\\" + filepath + ".bin";
                        string hexPath = AppPath + "tool\\" + filepath + ".hex";
                        string toolPath = AppPath + "tool\\";
                        string command = "srec_cat.exe \"" + filepath + ".bin\" -binary -offset -0x00000000 -o \"" + filepath + ".hex\" -intel -Output_Block_Size 16";
                        FileControl.byteToBin(buffer, binPath);
                        Cmd cmd = new Cmd();
                        cmd.RunCmd(command, AppPath + "tool\\");
                        // On success the generated hex replaces any file at the chosen path and
                        // the temporary bin is removed; if any step throws, the handler returns
                        // before the success message.
                        if (System.IO.File.Exists(path))
                            System.IO.File.Delete(path);
                        System.IO.File.Move(@hexPath, @path);
                        System.IO.File.Delete(binPath);
                    }
                    catch (Exception ex)
                    {
                        ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.ERROR, "文件解析失败，请联系软件提供商" + ex, true);
                        return;
                    }
                }
                else if (BaseAtt.appDLen == UPGRADE_DATA_LEN.LOW64)
                {
                    // 根据APP数据代码byte文件的长度生成新的hex
                    StreamWriter hexFile = new StreamWriter(path, false);
                    try
                    {
                        string Extaddr = "";// 地址的高16位
                        // Writes one data record per entry of hexBuff at startAddress + 16*i. When
                        // the upper four hex digits of that address differ from the last extended
                        // linear address, a type 04 record is written and i is decremented so the
                        // same entry is written on the next pass. Example: startAddress 0x0800FFF0
                        // gives :020000040800F2, the data at FFF0, then :020000040801F1 before the
                        // entry at 0x08010000.
                        for (int i = 0; i < hexBuff.Length; i++)
                        {
                            // X8 zero-pads to eight digits, so the first four digits are address
                            // bits 31-16 and the last four are bits 15-0.
                            string taddr1 = (pfd.startAddress + 16 * (uint)i).ToString("X8").Substring(0, 4).ToString();
                            string taddr2 = (pfd.startAddress + 16 * (uint)i).ToString("X8").Substring(4).ToString();
                            if (!Extaddr.Equals(taddr1))
                            {
                                hexFile.WriteLine(":02000004" + taddr1 + getChecksum("02000004" + taddr1));
                                Extaddr = taddr1;
                                i--;
                            }
                            else
                            {
                                string hex = HexValueDeal(hexBuff[i], taddr2);
                                if (hex != "")
                                {
                                    hexFile.WriteLine(hex);
                                }
                            }
                        }
                        // Intel HEX end-of-file record.
                        hexFile.WriteLine(":00000001FF");

                    }
                    finally
                    {
                        // Disposing flushes and closes the writer even when writing a record
                        // throws.
                        if (hexFile != null) hexFile.Dispose();
                    }
                }
                ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("加密成功!"), true);
            }


        }
        // 解密文件
        private void txButton5_Click(object sender, EventArgs e)
        {
            // Follows the same steps as txButton6_Click, but uses Decrypt and has no srec_cat
            // path: output always goes through the direct Intel HEX writer.
            if (string.IsNullOrEmpty(txTextBox3.Text.Trim()))
            {
                ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("密钥不能为空!"), true);
                return;
            }
            if (null == pfd || string.IsNullOrEmpty(txTextBox4.Text.Trim()))
            {
                ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("请导入文件"), true);
                return;
            }

            //保存hex文件
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();//实例化 SaveFileDialog 类的新实例
            saveFileDialog1.Filter = TranslationUtile.GetLanguage("生成明文") + "|*.hex";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;//表示该对话框在关闭之前还原当前目录（在默认情况下此属性的值是false）

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                List<byte> hexData = pfd.CodeHex;
                List<byte> b = new List<byte>();
                for (int i = 0; i < hexData.Count; i++)
                {
                    b.Add(hexData[i]);
                }
                int fillNum = 4 - hexData.Count % 4;    // 补位到4的整数
                if (fillNum != 4)
                {
                    for (int i = 0; i < fillNum; i++)
                    {
                        b.Add(0x00);
                    }
                }
                byte[] buffer = b.ToArray();

                ushort[] key = new ushort[4];
                string aesKey = txTextBox3.Text;
                // 先将字符串头部的“0”去掉(全为“0”时留一个),这样避免当字符串长度大于16时convert会报错
                string desString = Regex.Replace(aesKey, @"^0*(?=.)", "");
                UInt64 temp = 0;
                try
                {
                    temp = Convert.ToUInt64(desString, 16);
                }
                catch (Exception)
                {
                    ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("请输入合法的16进制数"), true);
                    return;
                }
                for (int i = 0; i < 4; i++)
                {
                    key[i] = (ushort)(temp >> (16 * (3 - i)));
                }
                int len = buffer.Length / 4;
                for (int i = 0; i < len; i++)
                {
                    // A block is restored only when the same four key words were used by Encrypt.
                    Decrypt(ref buffer[i * 4], ref buffer[1 + i * 4], ref buffer[2 + i * 4], ref buffer[3 + i * 4], key);
                }
                StringBuilder hexString = new StringBuilder(65536);
                int a = buffer.Length / 16;
                for (int i = 0; i < a; i++)
                {
                    for (int j = 0; j < 16; j++)
                    {
                        hexString.Append(buffer[j + 16 * i].ToString("X2"));
                        if (j == 15)
                        {
                            hexString.Append('\n');
                        }
                        else
                        {
                            hexString.Append(' ');
                        }
                    }
                }
                int b1 = buffer.Length - a * 16;
                for (int i = 0; i < b1; i++)
                {
                    hexString.Append(buffer[i + 16 * a].ToString("X2"));
                    hexString.Append(' ');
                }

                string cryptoPath = hexString.ToString();
                string path = "";
                string[] hexBuff = cryptoPath.Trim('\n').Trim(' ').Split('\n');
                path = saveFileDialog1.FileName.ToString();
                String filepath = path.Substring(path.LastIndexOf("\\") + 1);

                // 根据APP数据代码byte文件的长度生成新的hex
                StreamWriter hexFile = new StreamWriter(path, false);
                try
                {
                    string Extaddr = "";// 地址的高16位
                    // Same record layout as the encrypt path: a type 04 record comes before the
                    // first entry and wherever the address crosses into a new 64 KiB region.
                    for (int i = 0; i < hexBuff.Length; i++)
                    {
                        string taddr1 = (pfd.startAddress + 16 * (uint)i).ToString("X8").Substring(0, 4).ToString();
                        string taddr2 = (pfd.startAddress + 16 * (uint)i).ToString("X8").Substring(4).ToString();
                        if (!Extaddr.Equals(taddr1))
                        {
                            hexFile.WriteLine(":02000004" + taddr1 + getChecksum("02000004" + taddr1));
                            Extaddr = taddr1;
                            i--;
                        }
                        else
                        {
                            string hex = HexValueDeal(hexBuff[i], taddr2);
                            if (hex != "")
                            {
                                hexFile.WriteLine(hex);
                            }
                        }
                    }
                    hexFile.WriteLine(":00000001FF");

                }
                finally
                {
                    if (hexFile != null) hexFile.Dispose();
                }
                ISPBootLoaderUserControl.mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("解密成功!"), true);
            }
        }
        /// <summary>
        /// Inverts Encrypt for one 4-byte block. sum starts at result &lt;&lt; 5 truncated to 16
        /// bits, which equals result added 32 times modulo 65536, the value Encrypt ends with. Each
        /// round then undoes one Encrypt round, v2 first and then v1, and steps sum back down.
        /// </summary>
        private void Decrypt(ref byte firstChunk0, ref byte firstChunk1, ref byte secondChunk0, ref byte secondChunk1, ushort[] key)
        {
            ushort result = 0x9E37;
            ushort v1 = Convert.ToUInt16((firstChunk0 << 8) + firstChunk1);
            ushort v2 = Convert.ToUInt16((secondChunk0 << 8) + secondChunk1);
            ushort sum = (ushort)(result << 5);
            for (ushort i = 0; i < 32; i++)
            {
                // The ushort casts and compound assignments make all arithmetic wrap modulo 65536,
                // so each subtraction cancels Encrypt's addition exactly.
                v2 -= (ushort)((v1 + key[2]) ^ (v1 + sum) ^ ((v1 >> 5) + key[3]));
                v1 -= (ushort)(((v2 << 4) + key[0]) ^ (v2 + sum) ^ (v2 + key[1]));
                sum -= result;
            }
            firstChunk0 = (byte)(v1 >> 8);
            firstChunk1 = (byte)v1;
            secondChunk0 = (byte)(v2 >> 8);
            secondChunk1 = (byte)v2;
        }
        /// <summary>
        /// Reads the four bytes as two big-endian 16-bit halves, e.g. 12 34 56 78 gives v1 = 0x1234
        /// and v2 = 0x5678. It runs 32 rounds in which sum grows by result and each half is mixed
        /// with the other half, sum and two key words, then writes the halves back in the same byte
        /// order.
        /// </summary>
        private void Encrypt(ref byte firstChunk0, ref byte firstChunk1, ref byte secondChunk0, ref byte secondChunk1, ushort[] key)
        {
            ushort result = 0x9E37;
            ushort v1 = Convert.ToUInt16((firstChunk0 << 8) + firstChunk1);
            ushort v2 = Convert.ToUInt16((secondChunk0 << 8) + secondChunk1);
            ushort sum = 0x0000;
            for (ushort i = 0; i < 32; i++)
            {
                sum += result;
                v1 += (ushort)((((v2 << 4) + key[0]) ^ (v2 + sum) ^ (v2 + key[1])));
                // v2's update uses the v1 just computed, so the order of these two lines is part
                // of the cipher and must stay the reverse of Decrypt's order.
                v2 += (ushort)(((v1 + key[2]) ^ (v1 + sum) ^ ((v1 >> 5) + key[3])));
            }
            firstChunk0 = (byte)(v1 >> 8);
            firstChunk1 = (byte)v1;
            secondChunk0 = (byte)(v2 >> 8);
            secondChunk1 = (byte)v2;
        }

      
        // hex文件的值处理
        private string HexValueDeal(string HexBuff, string HexAddr)
        {
            // Builds one Intel HEX data record: colon, byte count as two hex digits, the
            // four-digit address, record type 00, the data bytes without spaces, then the checksum
            // over everything after the colon. Example: "01 02" at 0000 gives :020000000102FB.
            HexBuff = HexBuff.Trim();
            String[] tempArr = HexBuff.Split(' ');
            // The byte count is the number of space-separated tokens, so a full line of 16 bytes
            // gives 10.
            HexBuff = ":" + tempArr.Length.ToString("X2") + HexAddr + "00";
            int Length = 0;
            for (int i = 0; i < tempArr.Length; i++)
            {
                HexBuff += tempArr[i];
            }
            HexBuff += getChecksum(HexBuff.Substring(1));
            return HexBuff;
        }
        // hex文件的每一行的校验值
        private string getChecksum(string HexBuff)
        {
            int sum = 0;
            // Adds up the string two characters at a time as bytes, so HexBuff must have even
            // length; TrimStart turns "00" into an empty string, which is skipped because it adds
            // nothing.
            for (int i = 0; i < HexBuff.Length; i += 2)
            {
                string tempHex = HexBuff.Substring(i, 2).TrimStart('0');
                if (!string.IsNullOrEmpty(tempHex)) sum += Convert.ToInt32(tempHex, 16);
            }
            // Keeps the low byte of the sum and takes its two's complement, so all record bytes
            // plus the checksum add to 0 mod 256. Example: 02 00 00 04 08 00 sums to 0x0E, giving
            // F2; a low byte of 0 gives 0x100, which the byte cast turns into 00.
            sum = (byte)(0x100 - ((byte)sum));
            return sum.ToString("X2");
        }

        private TX.Framework.WindowUI.Controls.TXPanel txPanel6;
        private TX.Framework.WindowUI.Controls.TXButton txButton4;
        private TX.Framework.WindowUI.Controls.TXButton txButton3;
        private TX.Framework.WindowUI.Controls.TXButton txButton2;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Holds the key as hex text; every cipher click parses it again, so edits take effect
        /// without saving.
        /// </summary>
        private TX.Framework.WindowUI.Controls.TXTextBox txTextBox3;
        private TX.Framework.WindowUI.Controls.TXPanel txPanel7;
        private TX.Framework.WindowUI.Controls.TXButton txButton5;
        private TX.Framework.WindowUI.Controls.TXButton txButton6;
        private TX.Framework.WindowUI.Controls.TXButton txButton7;
        /// <summary>
        /// Shows the imported path; both cipher handlers require it to be non-blank as well as pfd
        /// to be set.
        /// </summary>
        private TX.Framework.WindowUI.Controls.TXTextBox txTextBox4;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two 642x180 panels, with the key row on top and the file row below. It wires each
        /// button's Click and the form's Load to their handlers, and pins the window at 668x494
        /// through equal minimum and maximum sizes.
        /// </summary>
        private void InitializeComponent()
        {
            this.txPanel6 = new TX.Framework.WindowUI.Controls.TXPanel();
            this.txButton4 = new TX.Framework.WindowUI.Controls.TXButton();
            this.txButton3 = new TX.Framework.WindowUI.Controls.TXButton();
            this.txButton2 = new TX.Framework.WindowUI.Controls.TXButton();
            this.label4 = new System.Windows.Forms.Label();
            this.txTextBox3 = new TX.Framework.WindowUI.Controls.TXTextBox();
            this.txPanel7 = new TX.Framework.WindowUI.Controls.TXPanel();
            this.txButton5 = new TX.Framework.WindowUI.Controls.TXButton();
            this.txButton6 = new TX.Framework.WindowUI.Controls.TXButton();
            this.txButton7 = new TX.Framework.WindowUI.Controls.TXButton();
            this.txTextBox4 = new TX.Framework.WindowUI.Controls.TXTextBox();
            this.txPanel6.SuspendLayout();
            this.txPanel7.SuspendLayout();
            this.SuspendLayout();
            // txPanel6
            this.txPanel6.BackColor = System.Drawing.Color.Transparent;
            this.txPanel6.BorderColor = System.Drawing.Color.FromArgb(182, 168, 192);
            this.txPanel6.Controls.Add(this.txButton4);
            this.txPanel6.Controls.Add(this.txButton3);
            this.txPanel6.Controls.Add(this.txButton2);
            this.txPanel6.Controls.Add(this.label4);
            this.txPanel6.Controls.Add(this.txTextBox3);
            this.txPanel6.Location = new System.Drawing.Point(6, 63);
            this.txPanel6.Name = "txPanel6";
            this.txPanel6.Size = new System.Drawing.Size(642, 180);
            this.txPanel6.TabIndex = 7;
            // txButton4
            this.txButton4.Image = null;
            this.txButton4.Location = new System.Drawing.Point(491, 112);
            this.txButton4.Name = "txButton4";
            this.txButton4.Size = new System.Drawing.Size(100, 28);
            this.txButton4.TabIndex = 9;
            this.txButton4.Text = "导入密钥";
            this.txButton4.UseVisualStyleBackColor = true;
            this.txButton4.Click += new System.EventHandler(this.txButton4_Click);
            // txButton3
            this.txButton3.Image = null;
            this.txButton3.Location = new System.Drawing.Point(264, 112);
            this.txButton3.Name = "txButton3";
            this.txButton3.Size = new System.Drawing.Size(100, 28);
            this.txButton3.TabIndex = 8;
            this.txButton3.Text = "保存密钥";
            this.txButton3.UseVisualStyleBackColor = true;
            this.txButton3.Click += new System.EventHandler(this.txButton3_Click);
            // txButton2
            this.txButton2.AutoSize = true;
            this.txButton2.Image = null;
            this.txButton2.Location = new System.Drawing.Point(42, 112);
            this.txButton2.Name = "txButton2";
            this.txButton2.Size = new System.Drawing.Size(100, 28);
            this.txButton2.TabIndex = 7;
            this.txButton2.Text = "生成随机密钥";
            this.txButton2.UseVisualStyleBackColor = true;
            this.txButton2.Click += new System.EventHandler(this.txButton2_Click);
            // label4
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(80, 28);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "密钥:";
            // txTextBox3
            this.txTextBox3.BackColor = System.Drawing.Color.Transparent;
            this.txTextBox3.BorderColor = System.Drawing.Color.FromArgb(182, 168, 192);
            this.txTextBox3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txTextBox3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txTextBox3.HeightLightBolorColor = System.Drawing.Color.FromArgb(140, 67, 165, 220);
            this.txTextBox3.Image = null;
            this.txTextBox3.ImageSize = new System.Drawing.Size(0, 0);
            this.txTextBox3.Location = new System.Drawing.Point(314, 18);
            this.txTextBox3.Name = "txTextBox3";
            this.txTextBox3.Padding = new System.Windows.Forms.Padding(2);
            this.txTextBox3.PasswordChar = '\0';
            this.txTextBox3.Required = false;
            this.txTextBox3.Size = new System.Drawing.Size(289, 33);
            this.txTextBox3.TabIndex = 6;
            // txPanel7
            this.txPanel7.BackColor = System.Drawing.Color.Transparent;
            this.txPanel7.BorderColor = System.Drawing.Color.FromArgb(182, 168, 192);
            this.txPanel7.Controls.Add(this.txButton5);
            this.txPanel7.Controls.Add(this.txButton6);
            this.txPanel7.Controls.Add(this.txButton7);
            this.txPanel7.Controls.Add(this.txTextBox4);
            this.txPanel7.Location = new System.Drawing.Point(6, 278);
            this.txPanel7.Name = "txPanel7";
            this.txPanel7.Size = new System.Drawing.Size(642, 180);
            this.txPanel7.TabIndex = 8;
            // txButton5
            this.txButton5.Image = null;
            this.txButton5.Location = new System.Drawing.Point(491, 112);
            this.txButton5.Name = "txButton5";
            this.txButton5.Size = new System.Drawing.Size(100, 28);
            this.txButton5.TabIndex = 9;
            this.txButton5.Text = "解密文件";
            this.txButton5.UseVisualStyleBackColor = true;
            this.txButton5.Click += new System.EventHandler(this.txButton5_Click);
            // txButton6
            this.txButton6.Image = null;
            this.txButton6.Location = new System.Drawing.Point(42, 112);
            this.txButton6.Name = "txButton6";
            this.txButton6.Size = new System.Drawing.Size(100, 28);
            this.txButton6.TabIndex = 8;
            this.txButton6.Text = "加密文件";
            this.txButton6.UseVisualStyleBackColor = true;
            this.txButton6.Click += new System.EventHandler(this.txButton6_Click);
            // txButton7
            this.txButton7.Image = null;
            this.txButton7.Location = new System.Drawing.Point(42, 23);
            this.txButton7.Name = "txButton7";
            this.txButton7.Size = new System.Drawing.Size(100, 28);
            this.txButton7.TabIndex = 7;
            this.txButton7.Text = "导入文件";
            this.txButton7.UseVisualStyleBackColor = true;
            this.txButton7.Click += new System.EventHandler(this.txButton7_Click);
            // txTextBox4
            this.txTextBox4.BackColor = System.Drawing.Color.Transparent;
            this.txTextBox4.BorderColor = System.Drawing.Color.FromArgb(182, 168, 192);
            this.txTextBox4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txTextBox4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txTextBox4.HeightLightBolorColor = System.Drawing.Color.FromArgb(140, 67, 165, 220);
            this.txTextBox4.Image = null;
            this.txTextBox4.ImageSize = new System.Drawing.Size(0, 0);
            this.txTextBox4.Location = new System.Drawing.Point(256, 23);
            this.txTextBox4.Name = "txTextBox4";
            this.txTextBox4.Padding = new System.Windows.Forms.Padding(2);
            this.txTextBox4.PasswordChar = '\0';
            this.txTextBox4.Required = false;
            this.txTextBox4.Size = new System.Drawing.Size(347, 28);
            this.txTextBox4.TabIndex = 6;
            // EncryAndDecry
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(668, 494);
            this.Controls.Add(this.txPanel7);
            this.Controls.Add(this.txPanel6);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximumSize = new System.Drawing.Size(668, 494);
            this.MinimumSize = new System.Drawing.Size(668, 494);
            this.Name = "EncryAndDecry";
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
            this.Text = "文件加密、解密";
            this.Load += new System.EventHandler(this.EncryAndDecry_Load);
            this.txPanel6.ResumeLayout(false);
            this.txPanel6.PerformLayout();
            this.txPanel7.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
