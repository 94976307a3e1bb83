using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalvoDex.Tests
{
    /// <summary>
    /// The program reads its data (DB, ISP, CFG, HELP_DOCUMENT) beside Application.StartupPath,
    /// which in a test run is the test host's folder. This puts links there to a fresh copy of the
    /// data the build copied next to the tests, and removes them afterwards.
    /// </summary>
    public sealed class ProgramFolder : IDisposable
    {
        public static readonly string[] Folders = { "DB", "ISP", "CFG", "HELP_DOCUMENT" };
        public readonly string Data = Path.Combine(Path.GetTempPath(), "JalvoDex." + Guid.NewGuid().ToString("N"));

        public ProgramFolder()
        {
            string built = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string f in Folders)
            {
                Copy(Path.Combine(built, f), Path.Combine(Data, f));
                Run("ln", "-sfn", Path.Combine(Data, f), Path.Combine(Application.StartupPath, f));
            }
        }

        public string PathOf(string relative) { return Path.Combine(Data, relative); }

        /// <summary>The run log goes through log4net's levels: this sets it up as the program does at start.</summary>
        public static void StartLog()
        {
            log4net.GlobalContext.Properties["LOG_DIR"] = BaseLib.BaseAtt.LOG_DIR;
            log4net.Config.XmlConfigurator.Configure(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config")));
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            if (!Directory.Exists(from)) return;
            foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }

        static void Run(string exe, params string[] args)
        {
            var p = Process.Start(new ProcessStartInfo(exe, string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\""))) { UseShellExecute = false });
            p.WaitForExit();
        }

        public void Dispose()
        {
            foreach (string f in Folders) File.Delete(Path.Combine(Application.StartupPath, f));
            Directory.Delete(Data, true);
        }
    }

    /// <summary>
    /// The device stand-in (stubs/device/device.py): a chip on a pty linked as COM7 in dir, keeping
    /// what is burnt in Dump; the test host preloads the pty shim (see the test project).
    /// </summary>
    public sealed class Device : IDisposable
    {
        readonly Process process;
        public readonly string Dump = Path.Combine(Path.GetTempPath(), "JalvoDexChip." + Guid.NewGuid().ToString("N"));

        public Device(string dir, string options = "")
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "device", "device.py"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "device", "device.py") + "\" --quiet --dir \""
                + dir + "\" --dump \"" + Dump + "\" " + options) { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.StartsWith("READY COM7", process.StandardOutput.ReadLine());
        }

        [System.Runtime.InteropServices.DllImport("libc")]
        static extern int kill(int pid, int signal);

        public void Dispose()
        {
            kill(process.Id, 15); // SIGTERM: the device removes its link
            process.WaitForExit();
            File.Delete(Dump);
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFolder> { }

    /// <summary>
    /// Answers the program's modal boxes while an action runs on this thread, and keeps their texts.
    /// </summary>
    public static class Dialogs
    {
        public static System.Collections.Generic.List<string> Answer(DialogResult answer, Action action)
        {
            var seen = new System.Collections.Generic.List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        if (!f.Modal) continue;
                        string text = f.Text;
                        foreach (Control c in f.Controls) text += "|" + c.Text;
                        seen.Add(text);
                        f.DialogResult = answer;
                        break;
                    }
                };
                timer.Start();
                action();
            }
            return seen;
        }

        /// <summary>
        /// Lets queued window messages and BeginInvoke calls run for a while.
        /// </summary>
        public static void Pump(int ms)
        {
            var until = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }
    }
}
