/*
 * Writes a data block into a code image at a given offset, growing the image with zeros when the
 * block runs past its end, then redraws the image in two text boxes and highlights the block in
 * red. The code box shows 16 bytes per line as two-digit hex, and the address box shows one
 * eight-digit address per line, counted from CodeBaseAddr. Each byte takes three characters, which
 * the highlight arithmetic depends on.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BaseLib;

namespace JalvoDex.Utiles
{
    public class OperateFile
    {
        /// <summary>
        /// baseAddr is an offset from the code's start (CodeBaseAddr): an index into CodeHex, in the
        /// fit test as in the writes.
        /// </summary>
        public static void embedFile(System.Collections.Generic.List<byte> CodeHex, System.Collections.Generic.List<byte> DataHex, int baseAddr, uint CodeBaseAddr, MainForm mForm, RichTextBox richTextBoxCode, RichTextBox richTextBoxAddr)
        {
            // One-entry lists of highlight start and length; the loop below finds each length
            // through IndexOf.
            System.Collections.Generic.List<int> selectIndex = new System.Collections.Generic.List<int>();
            System.Collections.Generic.List<int> selectLen = new System.Collections.Generic.List<int>();
            selectIndex.Add(baseAddr);
            selectLen.Add(DataHex.ToArray().Length);
            // Fits when the block ends at or before the image end; the bytes are then overwritten
            // in place with no growth.
            if (baseAddr + DataHex.ToArray().Length <= CodeHex.ToArray().Length)
            {
                for (uint i = 0; i < DataHex.ToArray().Length; ++i)
                {
                    CodeHex[(int)(i + baseAddr)] = DataHex[(int)i];
                }
            }
            else
            {
                // Grows CodeHex with zeros by as much as the data reaches past the end of the
                // code, e.g. offset 0x10 and 0x20 data bytes against 0x18 code bytes adds 0x18.
                int noAddLen = (int)((baseAddr + DataHex.ToArray().Length) - CodeHex.ToArray().Length);
                for (uint i = 0; i < noAddLen; ++i)
                {
                    CodeHex.Add((byte)0);
                }

                for (uint i = 0; i < DataHex.ToArray().Length; ++i)
                {
                    CodeHex[(int)(i + baseAddr)] = DataHex[(int)i];
                }
            }
            StringBuilder sb = new StringBuilder();
            StringBuilder sbAddr = new StringBuilder();

            int CodeHexLen = (int)CodeHex.ToArray().Length;
            for (var i = 0; i < CodeHexLen; ++i)
            {
                sb.Append(CodeHex[i].ToString("X2"));
                // Every 16th byte ends its line with a newline instead of a space, except the last
                // byte, so no empty line trails.
                if (0 == (i + 1) % 16)
                {
                    if (0 != CodeHexLen - (i + 1))
                    {
                        sb.Append("\n");
                    }
                }
                else
                {
                    sb.Append(" ");
                }
            }

            for (uint i = 0; i < CodeHex.ToArray().Length; i += 16)
            {
                sbAddr.Append((i + CodeBaseAddr).ToString("X8"));
                sbAddr.Append(":\n");
            }

            richTextBoxCode.Text = sb.ToString();
            richTextBoxAddr.Text = sbAddr.ToString();
            foreach (int index in selectIndex)
            {
                // Byte n starts at character n*3 because each byte is two digits plus a space or
                // newline; e.g. offset 0x10 with 4 bytes selects characters 48 to 59.
                richTextBoxCode.Select(index * 3, selectLen[selectIndex.IndexOf(index)] * 3);
                richTextBoxCode.SelectionColor = Color.Red;
            }
            mForm.messageBoxShowStr(LOG_LEVEL.INFO, "嵌入完成!", true);
        }
    }
}
