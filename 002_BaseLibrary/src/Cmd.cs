/*
 * Runs text commands through a hidden cmd.exe session, or starts another program and passes it one
 * line of input. RunCmd reuses the single Process object made in the constructor. Each call writes
 * an optional directory change, the command and an exit line, then returns everything the shell
 * printed. RunProgram makes a new Process on each call and returns without reading any output.
 */
using System;
using System.Diagnostics;

namespace BaseLibrary
{
    public class Cmd
    {
        /// <summary>
        /// cmd对象
        /// </summary>
        private Process proc = null;

        public Cmd()
        {
            proc = new Process();
        }

        /// <summary>
        /// 运行cmd命令
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public string RunCmd(string cmd, string path = "")
        {
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.FileName = "cmd.exe";
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardError = false;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.Start();

            if (!string.IsNullOrEmpty(path))
            {
                // Quotes around the path are trimmed and added back, so a path with spaces stays
                // one argument; /d also switches the drive, for example from C: to D:.
                path = "cd /d \"" + path.Trim('"') + "\"";
                proc.StandardInput.WriteLine(path);
            }
            proc.StandardInput.WriteLine(cmd);
            // Writing exit ends the shell, so ReadToEnd below returns when the command finishes
            // instead of waiting on an open session.
            proc.StandardInput.WriteLine("exit");
            // Only standard output is read; standard error is not redirected, so error text
            // cannot fill an undrained pipe and stall the command.
            string strRst = proc.StandardOutput.ReadToEnd();
            // Close frees the resources held by proc; the same object is configured and started
            // again on the next call.
            proc.Close();
            return strRst;
        }

        /// <summary>
        /// 运行txt程序
        /// </summary>
        /// <param name="programName"></param>
        public void RunProgram(string programName, string cmd)
        {
            Process proc = new Process();
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.FileName = programName;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.Start();
            // An empty cmd sends nothing; cmd must not be null, because Length is read directly.
            if (cmd.Length != 0)
            {
                proc.StandardInput.WriteLine(cmd);
            }
            // The process is closed right after the write, without waiting for it to exit; Close
            // releases the handle but does not stop the program.
            proc.Close();
        }

        /// <summary>
        /// 运行txt程序
        /// </summary>
        /// <param name="programName"></param>
        public void RunProgram(string programName)
        {
            RunProgram(programName, "");
        }
    }
}
