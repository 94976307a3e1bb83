/*
 * Forwards log messages to BaseLib.Log and to two static callbacks set by the host. Each LOG
 * method returns early when its level is disabled; otherwise it writes to BaseLib and then invokes
 * aMsg asynchronously with a trailing newline. Messsge raises msgBoxShow the same way. Both
 * callbacks must be assigned before use, since BeginInvoke on a null delegate throws.
 */
using System;
using BaseLib;

namespace JalvoDex.Utiles.Log
{
    public class OutPutLog
    {
        public delegate void addMsg(string s);
        public static addMsg aMsg;//添加日志消息回调

        public delegate void messageBoxShow(LOG_LEVEL ll, string ex);//对话框
        public static messageBoxShow msgBoxShow;

        public static void LOGD(string msg)//添加调试信息
        {
            if (!BaseLib.Log.logDebug.IsDebugEnabled) return;

            BaseLib.Log.LOGD(msg);
            // BeginInvoke runs the callback on a thread-pool thread, so a handler that touches
            // controls must marshal to the UI thread itself.
            aMsg.BeginInvoke(msg + "\n", null, aMsg);
        }

        public static void LOGE(string msg)//添加错误信息跟踪
        {
            if (!BaseLib.Log.logError.IsErrorEnabled) return;

            BaseLib.Log.LOGE(msg);
            aMsg.BeginInvoke(msg + "\n", null, aMsg);
        }

        public static void LOGE(Exception e)
        {
            if (!BaseLib.Log.logError.IsErrorEnabled) return;

            BaseLib.Log.LOGE(e);
            // Prefixes the exception text so it stands out in the displayed log.
            aMsg.BeginInvoke("TRIGGER EXCEPTION!!! :" + e.ToString() + "\n", null, aMsg);
        }

        public static void LOGF(string msg)//添加致命信息
        {
            if (!BaseLib.Log.logFatal.IsFatalEnabled) return;

            BaseLib.Log.LOGF(msg);
            aMsg.BeginInvoke(msg + "\n", null, aMsg);
        }

        public static void LOGI(string msg)//打印日志信息
        {
            if (!BaseLib.Log.logInfo.IsInfoEnabled) return;

            BaseLib.Log.LOGI(msg);
            aMsg.BeginInvoke(msg + "\n", null, aMsg);
        }

        public static void LOGW(string msg)//添加警告日志
        {
            if (!BaseLib.Log.logWarn.IsWarnEnabled) return;

            BaseLib.Log.LOGW(msg);
            aMsg.BeginInvoke(msg + "\n", null, aMsg);
        }

        public static void Messsge(LOG_LEVEL l, string msg, Exception e)//消息对话框
        {
            // Logs e at error level whatever l is, before showing the dialog.
            BaseLib.Log.LOGE(e);
            msgBoxShow.BeginInvoke(l, msg, null, msgBoxShow);
        }

        public static void Messsge(LOG_LEVEL l, string msg)//消息对话框
        {
            msgBoxShow.BeginInvoke(l, msg, null, msgBoxShow);
        }
    }
}
