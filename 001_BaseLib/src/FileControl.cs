using System; 
using System.IO;

namespace BaseLib
{
    public class FileControl
    {
        /// <summary>
        /// Writes bt to path, replacing any existing file; a null array writes nothing, and a write
        /// error goes to the caller.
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
                throw;
            }
            finally
            {
                if(null != fs)
                    fs.Close();
            }
        }
    }
}
