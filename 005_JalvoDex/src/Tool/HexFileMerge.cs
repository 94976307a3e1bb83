/*
 * A dialog loads a code image and a data image from HEX or BIN files, shows each as an address
 * column beside a hex column, embeds the data into the code and saves the result. Loading code
 * fills pfd, copies its bytes into pfd.RestoreCodeHex as a snapshot, and parses the first address
 * row into CodeBaseAddr; loading data fills dataPfd. Embedding passes both byte lists and
 * CodeBaseAddr to OperateFile.embedFile, and Restore copies the snapshot back and redraws the code
 * views. Saving as HEX rebuilds records from the code text box, while saving as BIN writes
 * pfd.CodeHex directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BaseLib;
using JalvoDex.Utiles;

namespace JalvoDex.Tool
{
    /// <summary>
    /// Hex文件合并工具: a code file with one or more data files embedded at chosen addresses,
    /// written out as one HEX or BIN file.
    /// </summary>
    public partial class HexFileMerge : TX.Framework.WindowUI.Forms.MainForm
    {
        /// <summary>
        /// Owning main form, used here for message boxes and passed on to embedFile.
        /// </summary>
        private MainForm mForm = null;
        /// <summary>
        /// Code image: CodeHex is the working copy that embedding edits, and RestoreCodeHex keeps
        /// the bytes as loaded.
        /// </summary>
        private ParseFileData pfd = new ParseFileData();
        /// <summary>
        /// Data image to embed; only its CodeHex is used.
        /// </summary>
        private ParseFileData dataPfd = new ParseFileData();
        /// <summary>
        /// Address of the first code row, parsed from the address view; it is the base for redrawn
        /// addresses and is passed to embedFile.
        /// </summary>
        private uint CodeBaseAddr = 0;
        /// <summary>
        /// Side result of HexValueDeal, set to true when the line it last formatted held sixteen
        /// "00" bytes; the HEX writer reads it to drop such lines.
        /// </summary>
        private bool HexIs_00_Flag = false;

        public HexFileMerge(MainForm mForm)
        {
            this.mForm = mForm;
            InitializeComponent();
            BaseAtt.winInScreenCenter(this);
        }

        private void HexFileMerge_Load(object sender, EventArgs e)
        {
            LanguageSwitch();
        }

        public void LanguageSwitch()
        {
            this.Text = TranslationUtile.GetLanguage("Hex文件合并工具");
            button1.Text = TranslationUtile.GetLanguage("导入文件");
            button2.Text = TranslationUtile.GetLanguage("导入数据文件");
            labelDataBaseAddr.Text = TranslationUtile.GetLanguage("嵌入地址(HEX)");
            buttonBeginInsertData.Text = TranslationUtile.GetLanguage("开始嵌入");
            buttonForRestoreCode.Text = TranslationUtile.GetLanguage("还原");
            buttonOutPutHexFile.Text = TranslationUtile.GetLanguage("输出文件");
        }

        /// <summary>
        /// 查找代码起始地址
        /// </summary>
        /// <param name="a"></param>
        private uint FindMinAddr(string a)
        {
            // Address rows look like "XXXXXXXX:" plus a newline, so splitting on ":\n" leaves the
            // first address in element 0, e.g. "00000800:\n00000810:" gives "00000800", which is
            // 0x800.
            string[] semiSplit = Regex.Split(a, ":\n", RegexOptions.IgnoreCase);
            //处理最后一行数据，去掉冒号
            if (semiSplit.Length == 1)
            {
                // Text with no ":\n" is not split at all, so its colon is stripped here, e.g.
                // "00000800:" becomes "00000800".
                semiSplit[0] = Regex.Replace(semiSplit[0], @"\:", "");
            }
            // A parse failure here throws; button1_Click catches it and shows its error message.
            CodeBaseAddr = Convert.ToUInt32(semiSplit[0], 16);
            return CodeBaseAddr;
        }
        //恢复 代码
        private void RestoreCodeHexRead()
        {
            // Copies the snapshot into the working list byte by byte, so later edits to CodeHex
            // leave RestoreCodeHex unchanged.
            pfd.CodeHex.Clear();
            foreach (byte tmpbyte in pfd.RestoreCodeHex)
            {
                pfd.CodeHex.Add(tmpbyte);
            }
        }
        private void RestoreCodeHexWrite()
        {
            // Called only right after a code load, so the snapshot always holds the file as read.
            pfd.RestoreCodeHex.Clear();
            foreach (byte tmpbyte in pfd.CodeHex)
            {
                pfd.RestoreCodeHex.Add(tmpbyte);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = TranslationUtile.GetLanguage("请选择要打开的文件");
            ofd.Multiselect = true;
            //过滤就是设置扩展名
            //设置为可以多选文件类型
            ofd.Filter = TranslationUtile.GetLanguage("hex文件") + "|*.hex|" + TranslationUtile.GetLanguage("bin文件") + "|*.bin";
            ofd.FilterIndex = 1;
            ofd.RestoreDirectory = true;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Both code views are cleared before parsing, so a failed parse leaves them empty
                // or partly filled.
                richTextBoxCode.Text = "";
                richTextBoxAddr.Text = "";

                string strPath = ofd.FileName;//HEX文件路径
                richTextBoxFilePath.Text = strPath;
                // The stream is closed after the try/catch, whether parsing succeeded or failed.
                FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read);
                try
                {
                    // The filter chosen in the dialog, not the file extension, picks the parser:
                    // index 2 means BIN and index 1 means HEX.
                    if (2 == ofd.FilterIndex)//bin
                    {
                        parseFile.ReadBinFile(fs, richTextBoxAddr, richTextBoxCode, ref pfd);
                        RestoreCodeHexWrite();
                    }
                    else if (1 == ofd.FilterIndex)//hex
                    {
                        parseFile.ReadHexFile(fs, richTextBoxAddr, richTextBoxCode, false, ref pfd);
                        RestoreCodeHexWrite();
                    }
                    // Runs after either parser, so the base address comes from the freshly filled
                    // address view.
                    FindMinAddr(richTextBoxAddr.Text);
                }
                catch (Exception ex)
                {
                    mForm.messageBoxShowStr(LOG_LEVEL.ERROR, TranslationUtile.GetLanguage("文件解析失败") + ": " + ex.Message, true);
                }
                fs.Close();
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = TranslationUtile.GetLanguage("请选择要导入的文件");
            ofd.Multiselect = true;//为true表示可以选择多个文件，默认为false
            ofd.Filter = TranslationUtile.GetLanguage("hex文件") + "|*.hex|" + TranslationUtile.GetLanguage("bin文件") + "|*.bin";
            ofd.FilterIndex = 1;
            ofd.RestoreDirectory = true;
            if (DialogResult.OK == ofd.ShowDialog())
            {
                richTextBoxForListData.Text = "";
                richTextBoxForListAddr.Text = "";
                string filePath = ofd.FileName; //可选择多个文件
                richTextBoxDataFilePath.Text = filePath;
                FileStream Fs = new FileStream(filePath, FileMode.Open,
                    FileAccess.Read);
                try
                {
                    // Uses the same filter-based choice as the code loader, but writes into
                    // dataPfd and the right-hand views, takes no snapshot and reads no base
                    // address.
                    if (ofd.FilterIndex == 2)
                    {
                        parseFile.ReadBinFile(Fs, richTextBoxForListAddr, richTextBoxForListData, ref dataPfd);
                    }
                    else if (ofd.FilterIndex == 1)
                    {
                        parseFile.ReadHexFile(Fs, richTextBoxForListAddr, richTextBoxForListData, false, ref dataPfd);
                    }
                }
                catch (Exception ex)
                {
                    mForm.messageBoxShowStr(LOG_LEVEL.ERROR, TranslationUtile.GetLanguage("文件解析失败") + ": " + ex.Message, true);
                }
                Fs.Close();

            }
        }

        /// <summary>
        /// Embeds the data file into the code at the hex address typed by the user (an offset from
        /// the code's start; empty means 0), redraws the hex and address views and marks the
        /// embedded block in red (OperateFile.embedFile).
        /// </summary>
        private void buttonBeginInsertData_Click(object sender, EventArgs e)
        {
            // Empty text means offset 0; otherwise the text must parse as hex, e.g. "1A0" gives
            // 416, or the method stops with a message.
            uint insertAddr = 0;
            if (richTextBoxForDataBaseAddr.Text == "")
            {
                insertAddr = 0;
            }
            else
            {
                try
                {
                    insertAddr = Convert.ToUInt32(richTextBoxForDataBaseAddr.Text, 16);
                }
                catch
                {
                    mForm.messageBoxShowStr(LOG_LEVEL.INFO, TranslationUtile.GetLanguage("请输入合法的16进制数"), true);
                    return;
                }


            }

            // The check is on the data view's text, so a data file must have been loaded through
            // button2 first.
            if (richTextBoxForListData.Text == "")
            {
                mForm.messageBoxShowStr(LOG_LEVEL.INFO, TranslationUtile.GetLanguage("请导入数据文件!"), true);
                return;
            }
            // embedFile edits pfd.CodeHex and redraws the code views; RestoreCodeHex is not passed
            // in, so Restore returns to the file as loaded even after several embeds.
            OperateFile.embedFile(pfd.CodeHex, dataPfd.CodeHex, (int)insertAddr, CodeBaseAddr, mForm, richTextBoxCode, richTextBoxAddr);
        }

        /// <summary>
        /// Puts back the code as it was loaded, without the embedded data.
        /// </summary>
        private void buttonForRestoreCode_Click(object sender, EventArgs e)
        {
            RestoreCodeHexRead();

            // sb collects the hex bytes and sb1 the matching address rows, in the "XXXXXXXX:"
            // format that FindMinAddr parses.
            StringBuilder sb = new StringBuilder();
            StringBuilder sb1 = new StringBuilder();
            int sLen = pfd.CodeHex.ToArray().Length;
            sb1.Append(CodeBaseAddr.ToString("X8") + ":\n");
            for (int i = 0; i < sLen; i++)
            {
                sb.Append(pfd.CodeHex[i].ToString("X2"));
                // A new row starts after every sixteenth byte unless that byte is the last one;
                // e.g. 20 bytes from 0x800 give rows 00000800 and 00000810, the second holding 4
                // bytes.
                if (((i + 1) % 16) == 0)
                {
                    if (i + 1 != sLen)
                    {
                        sb.Append("\n");
                        sb1.Append((CodeBaseAddr + (i + 1)).ToString("X8"));
                        sb1.Append(":\n");
                    }
                }
                else
                {
                    // Bytes within a row are separated by a space, so the last row of a
                    // non-multiple of 16 ends with a space.
                    sb.Append(" ");
                }
            }
            richTextBoxAddr.Text = sb1.ToString();
            richTextBoxCode.Text = sb.ToString();
            mForm.messageBoxShowStr(LOG_LEVEL.INFO, TranslationUtile.GetLanguage("还原完成!"), true);
        }

        private void buttonOutPutHexFile_Click(object sender, EventArgs e)
        {
            // The HEX output is built from the text box, not from pfd.CodeHex, so it writes what
            // the view shows.
            if (string.IsNullOrEmpty(richTextBoxCode.Text.Trim()))
            {
                mForm.messageBoxShowStr(LOG_LEVEL.WARNING, TranslationUtile.GetLanguage("请导入文件"), true);
                return;
            }
            string openFileName = "";
            string[] Lines = richTextBoxCode.Text.Trim().Split('\n');
            int CodeLen = 0;

            // Byte count is full rows × 16 plus the bytes in the last row; the Trim above drops
            // that row's trailing space, so 3 lines with 5 bytes in the last give 37.
            if (Lines.Length > 1)
            {
                int val = Lines.Length - 1;
                string code = Lines[Lines.Length - 1];
                CodeLen = ((Lines.Length - 1) * 16 + code.Split(' ').Length);
            }
            else
            {
                string code = Lines[Lines.Length - 1];
                CodeLen = ((code.Split(' ')).Length);
            }

            SaveFileDialog openDialog = new SaveFileDialog();
            openDialog.Filter = TranslationUtile.GetLanguage("hex文件") + "|*.hex|" + TranslationUtile.GetLanguage("bin文件") + "|*.bin";

            openDialog.FilterIndex = 1;
            openDialog.RestoreDirectory = true;

            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                openFileName = openDialog.FileName.ToString();
                string openFileTitle = openFileName.Substring(openFileName.LastIndexOf("\\") + 1);

                if (openDialog.FilterIndex == 1)
                {
                    // Up to 65536 bytes fit one 16-bit offset range, so no extended address record
                    // is written; record offsets are i*16 counted from 0000.
                    if (CodeLen <= 65536)
                    {
                        using (StreamWriter outputFile = new StreamWriter(openFileName, false))
                        {
                            for (int i = 0; i < Lines.Length; i++)
                            {
                                if (i == Lines.Length - 1)
                                {
                                    // The last line is always written; earlier lines are formatted
                                    // once to set HexIs_00_Flag and written only when they are not
                                    // all zeros.
                                    outputFile.WriteLine(HexValueDeal(Lines[i], ((i * 16).ToString("X4"))));
                                }
                                else
                                {
                                    HexValueDeal(Lines[i], ((i * 16).ToString("X4")));
                                    if (!HexIs_00_Flag)
                                    {
                                        outputFile.WriteLine(HexValueDeal(Lines[i], ((i * 16).ToString("X4"))));

                                    }
                                }
                            }
                            // Intel HEX end-of-file record.
                            outputFile.WriteLine(":00000001FF");
                        }
                    }
                    else
                    {
                        using (StreamWriter outputFile = new StreamWriter(openFileName, false))
                        {

                            // Larger images are split into 64 KB segments, each preceded by an
                            // extended linear address record carrying j; (CodeLen + 65535) / 65536
                            // rounds up, so 70000 bytes give 2 segments.
                            for (int j = 0; j < (CodeLen + 65535) / 65536; j++)
                            {
                                outputFile.WriteLine(HexExplandAddrDeal(j));

                                // The final segment writes (rest + 15) / 16 lines, e.g. 70000 −
                                // 65536 = 4464 bytes give 279 lines; full segments write 4096
                                // lines of 16 bytes each.
                                if ((CodeLen - 65536 * j) <= 65536)
                                {
                                    for (int i = 0; i < (CodeLen - 65536 * j + 15) / 16; i++)
                                    {
                                        if (i == ((CodeLen - 65536 * j + 15) / 16) - 1)
                                        {
                                            outputFile.WriteLine(HexValueDeal(Lines[i + 4096 * j], ((i * 16).ToString("X4"))));
                                        }
                                        else
                                        {
                                            HexValueDeal(Lines[i + 4096 * j], ((i * 16).ToString("X4")));
                                            if (!HexIs_00_Flag)
                                            {
                                                outputFile.WriteLine(HexValueDeal(Lines[i + 4096 * j], ((i * 16).ToString("X4"))));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < 4096; i++)
                                    {
                                        HexValueDeal(Lines[i + 4096 * j], ((i * 16).ToString("X4")));
                                        if (!HexIs_00_Flag)
                                        {
                                            outputFile.WriteLine(HexValueDeal(Lines[i + 4096 * j], ((i * 16).ToString("X4"))));
                                        }
                                    }
                                }
                            }
                            outputFile.WriteLine(":00000001FF");
                        }
                    }
                }
                else if (openDialog.FilterIndex == 2)
                {
                    // BIN output writes pfd.CodeHex unchanged, with no addresses and no skipping
                    // of zero lines.
                    BinaryWriter sw = new BinaryWriter(new FileStream(openFileName, FileMode.Create));
                    sw.Write(pfd.CodeHex.ToArray());
                    sw.Close();
                }

                mForm.messageBoxShowStr(LOG_LEVEL.INFO, TranslationUtile.GetLanguage("输出完成!"), true);


            }
        }


        /// <summary>
        /// Builds an extended linear address record from ":02000004", the segment as four hex
        /// digits and a checksum; 0x06 is the count 02 plus the type 04.
        /// </summary>
        private string HexExplandAddrDeal(int HexAddr)
        {
            string HexAddrStr = ":02000004";
            int HexExplandAddrSUM = 0x06;

            HexAddrStr += HexAddr.ToString("X4");
            HexExplandAddrSUM += (UInt16)HexAddr / 256;
            HexExplandAddrSUM += (UInt16)HexAddr % 256;

            // Two's complement of the low byte of the sum; for segment 1 the sum is 7 and the
            // checksum is F9, giving ":020000040001F9".
            HexExplandAddrSUM = (byte)(256 - (byte)HexExplandAddrSUM);
            HexAddrStr += HexExplandAddrSUM.ToString("X2");

            return HexAddrStr;
        }

        /// <summary>
        /// Turns one view line into a data record of ":" + byte count + four-digit offset + type 00
        /// + the bytes + checksum, and resets then possibly sets HexIs_00_Flag.
        /// </summary>
        private string HexValueDeal(string HexBuff, string HexAddr)
        {
            HexIs_00_Flag = false;
            HexBuff = HexBuff.Trim();
            string[] StrBuff = HexBuff.Split(' ');
            HexBuff = ":" + StrBuff.Length.ToString("X2") + HexAddr + "00";//"10060000"
            int Hex_00_Count = 0;
            int SUM = 0;
            // The checksum starts from the count and both offset bytes; type 00 adds nothing to
            // it.
            SUM = SUM + StrBuff.Length + Convert.ToInt32(HexAddr, 16) / 256 + Convert.ToInt32(HexAddr, 16) % 256;
            for (int i = 0; i < StrBuff.Length; i++)
            {
                if (StrBuff[i] != "00")
                {
                    // TrimStart('0') is applied only to non-"00" bytes, so the string never
                    // becomes empty, e.g. "0A" becomes "A", which is 10.
                    SUM = SUM + Convert.ToInt32(StrBuff[i].TrimStart('0'), 16);
                }
                HexBuff += StrBuff[i];
                if (StrBuff[i] == "00")
                {
                    Hex_00_Count++;
                    if (Hex_00_Count == 16)
                    {
                        HexIs_00_Flag = true;
                    }
                }
            }
            // Example: line "01 02" at offset 0010 sums to 2 + 0 + 0x10 + 1 + 2 = 0x15, so the
            // checksum is 0xEB and the record is ":020010000102EB".
            SUM = (byte)(256 - (byte)SUM);
            HexBuff += SUM.ToString("X2");
            return HexBuff;
        }
    }
}
