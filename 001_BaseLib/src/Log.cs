using System;
using System.IO;
using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace BaseLib
{
    /// <summary>
    /// 日志: one log4net logger per level; the appenders and the starting level come from the
    /// log4net configuration that the program loads.
    /// </summary>
    public static class Log
    {
        public static readonly ILog logDebug = LogManager.GetLogger("logdebug");
        public static readonly ILog logInfo = LogManager.GetLogger("loginfo");
        public static readonly ILog logWarn = LogManager.GetLogger("logwarn");
        public static readonly ILog logError = LogManager.GetLogger("logerror");
        public static readonly ILog logFatal = LogManager.GetLogger("logfatal");

        // 日志保留天数
        public const int KEEP_DAYS = 30;

        public static void LOGD(string msg) { logDebug.Debug(msg); }
        public static void LOGI(string msg) { logInfo.Info(msg); }
        public static void LOGW(string msg) { logWarn.Warn(msg); }
        public static void LOGE(string msg) { logError.Error(msg); }
        public static void LOGE(Exception e) { logError.Error(e); }
        public static void LOGF(string msg) { logFatal.Fatal(msg); }

        /// <summary>
        /// 设置日志等级: messages below the level are no longer written; OFF writes none.
        /// </summary>
        public static void setLogeLevel(LOG_LEVEL level)
        {
            Level[] levels = { Level.Debug, Level.Info, Level.Warn, Level.Error, Level.Fatal, Level.Off };
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            hierarchy.Root.Level = levels[(int)level];
            hierarchy.RaiseConfigurationChanged(EventArgs.Empty);
        }

        /// <summary>
        /// 清理过期日志: deletes the files in dir last written more than KEEP_DAYS days ago.
        /// </summary>
        public static void clearExpireLog(string dir)
        {
            if (!Directory.Exists(dir)) return;
            foreach (string file in Directory.GetFiles(dir))
            {
                try
                {
                    if (File.GetLastWriteTime(file) < DateTime.Now.AddDays(-KEEP_DAYS))
                        File.Delete(file);
                }
                catch (Exception e)
                {
                    LOGE(e);
                }
            }
        }
    }
}
