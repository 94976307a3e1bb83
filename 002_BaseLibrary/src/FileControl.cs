/*
 * Writes a byte array to a file, creating it or replacing any existing one. A null array returns
 * at once and leaves any file untouched. Any I/O error is rethrown to the caller after the stream
 * is closed.
 */
using System;
using System.IO;

namespace BaseLibrary
{
    public class FileControl
    {
        /// <summary>
        /// 将二进制转换成二进制文本文件
        /// </summary>
        /// <param name="bt">二进制字节</param>
        /// <param name="path">bin文件路径</param>
        static public void byteToBin(byte[] bt, string path)
        {
            if (null == bt) return;
            FileStream fs = null;
            try
            {
                fs = new FileStream(path, FileMode.Create);
                fs.Write(bt, 0, bt.Length);
            }
            catch (System.Exception)
            {
                throw;
            }
            finally
            {
                if (null != fs) fs.Close();
            }
        }
    }
}
