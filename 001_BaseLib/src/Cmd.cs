/*
 * Starts cmd.exe or another program as a hidden child process and feeds it lines on standard
 * input. It can also bring an already running application's main window to the front. RunCmd and
 * RunCmd1 share the one Process object created in the constructor and reconfigure its StartInfo on
 * every call. RunProgram uses a Process of its own.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace BaseLib
{
    public class Cmd
    {
        [DllImport("user32.dll", EntryPoint = "SwitchToThisWindow")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool isRestore);
        #region CMD操作
        Process proc = null;
        
        public Cmd()
        {
            proc = new Process();
        }
        /// <summary>
        /// 执行cmd指令
        /// </summary>
        /// <param name="cmd">传入指令</param>
        /// <param name="path">需要切换路径</param>
        /// <returns></returns>
        public string RunCmd(string cmd,string path="")
        {
            // Starting cmd.exe with stdin redirected makes it read and run the lines written
            // below, one at a time.
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.FileName = "cmd.exe";
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardError = false;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.Start();
            if (!string.IsNullOrEmpty(path))
            {
                // cd /d changes the drive as well as the directory, so a path on another drive
                // takes effect.
                path="cd /d "+path;
                proc.StandardInput.WriteLine(path);
            }
            proc.StandardInput.WriteLine(cmd);
            // exit ends the cmd session, which closes stdout; without it, ReadToEnd would keep
            // waiting.
            proc.StandardInput.WriteLine("exit");
            // Only stdout is read; stderr is not redirected, so error text cannot fill an
            // undrained pipe and stall the command.
            string strRst=proc.StandardOutput.ReadToEnd();
            // The returned text is everything cmd wrote to stdout during the session, not only the
            // output of the command itself.
            proc.Close();
            return strRst;
        }
        /// <summary>
        /// 执行cmd指令  不需要返回信息使用
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="path"></param>
        public void RunCmd1(string cmd, string path = "")
        {
        
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.FileName = "cmd.exe";
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.Start();
            if (!string.IsNullOrEmpty(path))
            {
                path = "cd /d " + path;
                proc.StandardInput.WriteLine(path);
            }
            proc.StandardInput.WriteLine(cmd);
            proc.StandardInput.WriteLine("exit");
            // Returns right after writing the lines, without waiting; Close releases this object's
            // resources but does not end the child, so the command keeps running.
            proc.Close();
        }
        /// <summary>
        /// 启动程序
        /// </summary>
        /// <param name="programName">程序名称 含后缀名</param>
        public void RunProgram(string programName, string cmd)
        {
            // A local Process, separate from the field, so this call leaves the object used by
            // RunCmd untouched.
            Process proc = new Process();
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.FileName = programName;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;

            proc.Start();
            // A non-empty cmd is sent as one input line; an empty string sends nothing, and a null
            // cmd throws here.
            if (cmd.Length != 0)
            {
                proc.StandardInput.WriteLine(cmd);
            }
            proc.Close();
        }
        public void RunProgram(string programName)
        {
            this.RunProgram(programName, "");
        }

        /// <summary>
        /// 寻找应用程序窗口
        /// </summary>
        /// <param name="appName">应用程序名称</param>
        public static bool sendAppInfort(string appName)
        {
            bool sendResult = false;
            // Names are matched without the .exe extension. Processes whose main window handle is
            // 0 are skipped, and the first process that has a window is switched to.
            Process[] target = Process.GetProcessesByName(appName);
            
            if (null == target || target.Length == 0)
                return false;
            
            for (int i = 0; i < target.Length; i++)
            {
                IntPtr hWnd = target[i].MainWindowHandle;
                if (0 == hWnd.ToInt32())
                    continue;
                SwitchToThisWindow(hWnd, true);
                sendResult = true;
                break;
            }
            // True only when a window was switched to; false when no process matched or none had a
            // main window.
            return sendResult;
        }

        #endregion
    }
}
