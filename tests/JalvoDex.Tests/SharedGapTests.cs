/*
 * Checks two shared library pieces without any form. One is the Log wrapper over log4net, writing
 * into a temporary folder. The other is OperateDispositionFile, saving a UserConfig as a file and
 * loading it back. Each test works in its own GUID-named temporary folder and deletes it at the
 * end.
 */
using System;
using System.IO;
using BaseLib;
using Disposition.DispositionFile;
using Disposition.LoadDisposition;
using log4net;
using log4net.Config;
using Xunit;

namespace JalvoDex.Tests
{
    public class SharedGapTests
    {
        [Fact]
        public void Log_writes_at_its_level_stops_at_off_and_clears_expired_files()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // LOG_DIR is set before Configure, because the configuration is read at that call. The
            // new folder then receives the log file.
            GlobalContext.Properties["LOG_DIR"] = dir;
            XmlConfigurator.Configure(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config")));
            try
            {
                // The configured level lets LOGI through but drops LOGD. After setLogeLevel(OFF),
                // even LOGE is dropped.
                Log.LOGI("written at info");
                Log.LOGD("not written at info");
                Log.setLogeLevel(LOG_LEVEL.OFF);
                Log.LOGE("not written when off");
                // Shutdown flushes and closes the appenders, so the file is complete and can be
                // read.
                LogManager.GetRepository().Shutdown();
                string text = File.ReadAllText(Directory.GetFiles(dir)[0]);
                Assert.Contains("written at info", text);
                Assert.DoesNotContain("not written", text);

                string old = Path.Combine(dir, "2000-01-01.log");
                File.WriteAllText(old, "");
                // Dating the file KEEP_DAYS + 1 days back puts it one day past the keep window, so
                // clearExpireLog must remove it.
                File.SetLastWriteTime(old, DateTime.Now.AddDays(-Log.KEEP_DAYS - 1));
                Log.clearExpireLog(dir);
                Assert.False(File.Exists(old));
                // Only the current run's log file is left.
                Assert.Single(Directory.GetFiles(dir));
            }
            finally
            {
                // Resetting the configuration releases the log file, so the folder can be deleted.
                LogManager.ResetConfiguration();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void OperateDispositionFile_round_trips_a_config_and_gives_null_for_a_missing_or_bad_file()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string path = Path.Combine(dir, "CFG", "user_profile.ini");
            // Several fields get non-default values, plus one CustomSignal row and one frame
            // entry, so Equals compares more than the defaults.
            var config = new UserConfig { COMPort = "COM7", ParityBit = "偶校验", BurnTool = "BootLoader烧录", FillData = new byte[] { 0xFF } };
            config.CustomSignal.Rows.Add("1", "握手", "55 AA", "AA 55");
            config.SendDataFrame.Add(new DataFrame("帧头", 1, "55"));

            OperateDispositionFile.classToFile(path, config);
            var back = OperateDispositionFile.fileToClass(path) as UserConfig;
            Assert.True(config.Equals(back));
            Assert.Equal("BootLoader烧录", back.BurnTool);

            var empty = new UserConfig();
            // Clear removes the table's rows but not its columns. The reloaded config must still
            // have all 4 columns.
            empty.CustomSignal.Clear();
            OperateDispositionFile.classToFile(path, empty);
            Assert.Equal(4, (OperateDispositionFile.fileToClass(path) as UserConfig).CustomSignal.Columns.Count);

            // A missing file and a file that is not JSON both give null rather than an exception.
            Assert.Null(OperateDispositionFile.fileToClass(Path.Combine(dir, "missing.ini")));
            File.WriteAllText(path, "not json");
            Assert.Null(OperateDispositionFile.fileToClass(path));
            Directory.Delete(dir, true);
        }
    }
}
