using System;
using BaseLib;
using Disposition.LoadDisposition;

namespace JalvoDex.set
{
    /// <summary>
    /// ISP烧录配置: Erase picks the whole-chip erase (0x06) over the range erase (0x05), and
    /// Alignment keeps the frames' multi-byte fields big-endian (false reverses them).
    /// UserConfig has no field for them, so they are kept in their own file under CFG.
    /// </summary>
    public static class BurnConfig
    {
        public static bool Erase = true;
        public static bool Alignment = true;

        [Serializable]
        private class Saved
        {
            public bool Erase = true;
            public bool Alignment = true;
        }

        public static string FilePath
        {
            get { return BaseAtt.cfgFolderPath + "/CFG/burn_config.ini"; }
        }

        /// <summary>
        /// 读取烧录配置; a missing or unreadable file keeps the current values.
        /// </summary>
        public static void Load()
        {
            Saved saved = OperateDispositionFile.fileToClass(FilePath) as Saved;
            if (null == saved)
                return;
            Erase = saved.Erase;
            Alignment = saved.Alignment;
        }

        /// <summary>
        /// 保存烧录配置
        /// </summary>
        public static void Save()
        {
            OperateDispositionFile.classToFile(FilePath, new Saved { Erase = Erase, Alignment = Alignment });
        }
    }
}
