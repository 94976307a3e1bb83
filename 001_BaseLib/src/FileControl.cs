using System; 
using System.IO;

namespace BaseLib
{
    public class FileControl
    {
        /// <summary>
        /// Writes bt to path, replacing any existing file; a null array writes nothing, and write
        /// errors are swallowed, so the caller is not told of failure.
        /// </summary>
        public static void byteToBin(byte[] bt, string path)
        {
            if(null == bt)
                return;

            FileStream fs = null;
            try
            {                
                fs = new FileStream(path, FileMode.Create);
                fs.Write(bt, 0, bt.Length);
            }
            catch (Exception)
            {
            }
            finally
            {
                if(null != fs)
                    fs.Close();
            }
        }
    }
}
