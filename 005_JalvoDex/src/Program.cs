/*
 * Application entry point. It installs handlers for UI-thread and other unhandled exceptions,
 * configures log4net from log4net.config beside the executable, and records the main thread id. It
 * then runs MainForm, passing the first command-line argument when one is given. glExitApp is set
 * once Application.Run returns, which releases any thread held in
 * CurrentDomain_UnhandledException.
 */
using System;
using System.Windows.Forms;
using log4net;
using log4net.Config;
using BaseLib;
using System.IO;
using System.Threading;

namespace JalvoDex
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] msg)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // CatchException sends UI-thread exceptions to Application_ThreadException instead of
            // ending the process. This must be set before any form is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            try
            {
                FileInfo file = new FileInfo(Path.Combine(Application.StartupPath, "log4net.config"));
                // LOG_DIR is set before ConfigureAndWatch so the config file can use it when
                // log4net reads the file.
                GlobalContext.Properties["LOG_DIR"] = BaseAtt.LOG_DIR;
                XmlConfigurator.ConfigureAndWatch(file);
                BaseAtt.mainThreadId = Thread.CurrentThread.ManagedThreadId;
                Log.LOGI("creat application now.");
                Log.LOGI("get main threadId is [" + BaseAtt.mainThreadId + "]");
            }
            catch (Exception ex)
            {
                // A logging set-up failure is only reported; start-up continues to the form.
                MessageBox.Show("日志组件初始化异常" + ex);
                Log.LOGE(ex);
            }

           
            if (msg.Length > 0)
            {
                // mForm is assigned before Run, so the exception handlers can marshal to its
                // thread.
                Application.Run(mForm = new MainForm(msg[0]));
            }
            else
                Application.Run(mForm = new MainForm());

            glExitApp = true;
            
        }

        private static bool glExitApp = false;
        private static MainForm mForm = null;

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exception = e.ExceptionObject as Exception;
            if (exception == null)
            {
                return;
            }
            PublishOnMainThread(exception);
            Log.LOGE(exception.ToString());
            Log.LOGE("IsTerminating : " + e.IsTerminating.ToString());
            MessageBox.Show("抱歉，您的操作没有能够完成，请再试一次或者联系软件提供商");
            // After reporting, this holds the failing thread, polling every 2 seconds until Main
            // sets glExitApp after the form closes.
            while(true)
            {
                if (glExitApp)
                {
                    Log.LOGE("ExitApp");
                    break;
                }
                Thread.Sleep(2000);
            
            }
        }
        delegate void ExceptionDelegate(Exception x);
        private static void PublishOnMainThread(Exception exception)
        {
            if (mForm.InvokeRequired)
            {
                // Invoke blocks until HandleException finishes on the form's thread, so the dialog
                // is shown before logging continues.
                mForm.Invoke(
                    new ExceptionDelegate(HandleException), exception);
            }
            else
            {
                HandleException(exception);
            }
        }
        private static void HandleException(Exception exception)
        {
            if (SystemInformation.UserInteractive)
            {
                // The dialog is shown only in an interactive session, and its result has no other
                // effect.
                using (var dialog = new ThreadExceptionDialog(exception))
                {
                    if (dialog.ShowDialog() == DialogResult.Cancel)
                        return;
                }
            }
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // The application keeps running after the message and the log entries.
            MessageBox.Show("抱歉，您的操作没有能够完成，请再试一次或者联系软件提供商");
            Log.LOGE("IsTerminating : " + e.Exception.Message);
            Log.LOGE(e.Exception);
        }
    }
}
