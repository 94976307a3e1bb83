/*
 * Drives the main window's menu jobs through their real menu items and private handlers, in the
 * program folder that ProgramFolder provides. Results are checked on disk or in the controls: log
 * files, the saved profile, the library database and the help document. Field and Call reach
 * private members by reflection, and Dialogs.Answer answers the message boxes a handler raises.
 * Tests that edit shared files or static state put them back in finally, so later tests in the
 * Program collection find them unchanged.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BaseLib;
using log4net;
using Xunit;

namespace JalvoDex.Tests
{
    /// <summary>
    /// The menu jobs of the main window: about, log level and cleanup, language, help, exit.
    /// </summary>
    [Collection("Program")]
    public class MenuTests
    {
        readonly ProgramFolder folder;
        public MenuTests(ProgramFolder folder) { this.folder = folder; }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// Only non-public instance methods; this lets a test call an event handler such as
        /// MainForm_FormClosing directly with event args it builds itself.
        /// </summary>
        static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }

        /// <summary>
        /// Shows the form and pumps 100 ms so Load has run before the test goes on.
        /// </summary>
        static MainForm Shown()
        {
            var form = new MainForm();
            form.Show();
            Dialogs.Pump(100);
            return form;
        }

        static string LogText()
        {
            // Flushes every file appender, waiting up to 1000 ms each, so lines just logged are on
            // disk, then joins the text of all .log files in LOG_DIR.
            LogManager.GetRepository().GetAppenders().OfType<log4net.Appender.FileAppender>().ToList().ForEach(a => a.Flush(1000));
            return string.Concat(Directory.GetFiles(BaseAtt.LOG_DIR, "*.log").Select(f =>
            {
                // FileShare.ReadWrite lets the file be read while log4net still holds it open for
                // writing.
                using (var r = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    return r.ReadToEnd();
            }));
        }

        [Fact]
        public void The_log_level_menu_stops_and_starts_writing()
        {
            ProgramFolder.StartLog();
            try
            {
                using (var form = Shown())
                {
                    // The unique id keeps lines from other tests or runs in the same log files
                    // from passing or spoiling the checks.
                    string id = Guid.NewGuid().ToString("N");
                    // At the 关闭 setting, even an error line must not be written.
                    Field<ToolStripMenuItem>(form, "关闭ToolStripMenuItem").PerformClick();
                    Log.LOGE("off " + id);
                    Field<ToolStripMenuItem>(form, "信息ToolStripMenuItem").PerformClick();
                    Log.LOGI("info " + id);
                    // At the 信息 setting, info lines pass and debug lines are dropped.
                    Log.LOGD("debug " + id);
                    Assert.True(Field<ToolStripMenuItem>(form, "信息ToolStripMenuItem").Checked);
                    Assert.False(Field<ToolStripMenuItem>(form, "关闭ToolStripMenuItem").Checked);
                    string text = LogText();
                    Assert.DoesNotContain("off " + id, text);
                    Assert.Contains("info " + id, text);
                    Assert.DoesNotContain("debug " + id, text);
                }
            }
            finally
            {
                LogManager.ResetConfiguration();
            }
        }

        [Fact]
        public void Logs_older_than_the_kept_days_are_removed_at_load()
        {
            Directory.CreateDirectory(BaseAtt.LOG_DIR);
            string old = Path.Combine(BaseAtt.LOG_DIR, "old.log"), recent = Path.Combine(BaseAtt.LOG_DIR, "recent.log");
            File.WriteAllText(old, "");
            File.WriteAllText(recent, "");
            // One day past KEEP_DAYS; recent keeps the current time and must survive.
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-Log.KEEP_DAYS - 1));
            using (var form = Shown())
            {
                // Deletion is polled for up to 1 s (50 × 20 ms), since it may finish after Show
                // returns.
                for (int i = 0; i < 50 && File.Exists(old); i++) Dialogs.Pump(20);
                Assert.False(File.Exists(old));
                Assert.True(File.Exists(recent));
            }
            File.Delete(recent);
        }

        [Fact]
        public void The_language_chosen_before_the_restart_is_used_at_the_next_start()
        {
            string cfg = folder.PathOf("CFG/user_profile.ini");
            // The raw bytes are kept so finally can restore the profile exactly.
            byte[] saved = File.ReadAllBytes(cfg);
            try
            {
                using (var form = new MainForm())
                {
                    // OK answers the prompt that LanguageSwitching raises, after which isRestart
                    // must be set.
                    Dialogs.Answer(DialogResult.OK, () => form.LanguageSwitching(LANGUAGE.ENGLISH));
                    Assert.True(form.isRestart);
                    var args = new FormClosingEventArgs(CloseReason.ApplicationExitCall, false);
                    // Runs the closing handler as an application exit would; the next MainForm
                    // must start in English, so the choice has to reach the profile here.
                    Call(form, "MainForm_FormClosing", form, args);
                }
                using (var again = new MainForm())
                {
                    again.Show();
                    Dialogs.Pump(100);
                    Assert.Equal(LANGUAGE.ENGLISH, again.userConfig.Language);
                    // The menu text is translated at start, so it reads Settings.
                    Assert.Equal("Settings", Field<ToolStripMenuItem>(again, "toolStripMenuItem1").Text);
                }
            }
            finally
            {
                File.WriteAllBytes(cfg, saved);
                // iLG is static and is left at English by the switch, so it is set back for later
                // tests.
                TranslationUtile.iLG = LANGUAGE.CHINESE;
            }
        }

        [Fact]
        public void The_about_window_shows_the_last_library_edition()
        {
            string db = "Data Source=" + folder.PathOf("ISP/ISP_MCU_Lib.db");
            using (var c = new SQLiteConnection(db))
            {
                c.Open();
                // Parameters carry the edition values; the about window must then show this row in
                // labelLib.
                var cmd = new SQLiteCommand("insert into Lib_Edition values (@n, @e, @d)", c);
                cmd.Parameters.AddWithValue("@n", "9.8.7");
                cmd.Parameters.AddWithValue("@e", "more ICs");
                cmd.Parameters.AddWithValue("@d", "2030-01-02");
                cmd.ExecuteNonQuery();
            }
            try
            {
                using (var about = new about.AboutUs())
                {
                    about.Show();
                    Dialogs.Pump(100);
                    string lib = Field<Label>(about, "labelLib").Text;
                    Assert.Contains("9.8.7", lib);
                    Assert.Contains("2030-01-02", lib);
                    Assert.Equal(ToolInfo.socUrl, Field<LinkLabel>(about, "linkLabelWebSite").Text);
                }
            }
            finally
            {
                using (var c = new SQLiteConnection(db))
                {
                    c.Open();
                    // Removes only the inserted row, matched by its edition number.
                    new SQLiteCommand("delete from Lib_Edition where EditionNumber = '9.8.7'", c).ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void A_missing_help_document_gives_the_warning()
        {
            string pdf = folder.PathOf("HELP_DOCUMENT/Instructions_for_using_ISPTool_English.pdf");
            // Moved aside rather than deleted, so finally can put it back.
            File.Move(pdf, pdf + ".away");
            try
            {
                using (var form = Shown())
                {
                    // English makes the menu open the English PDF, which is the one moved away.
                    form.userConfig.Language = LANGUAGE.ENGLISH;
                    var seen = Dialogs.Answer(DialogResult.OK, () => Field<ToolStripMenuItem>(form, "iSP工具使用说明ToolStripMenuItem").PerformClick());
                    // Answer returns the texts of the boxes shown; one of them must be the
                    // missing-file warning.
                    Assert.Contains(seen, s => s.Contains("文件不存在，请联系软件提供商"));
                }
            }
            finally
            {
                File.Move(pdf + ".away", pdf);
            }
        }

        [Fact]
        public void Cancelling_the_exit_keeps_the_window_and_saves_nothing()
        {
            string cfg = folder.PathOf("CFG/user_profile.ini");
            DateTime before = File.GetLastWriteTime(cfg);
            using (var form = Shown())
            {
                var args = new FormClosingEventArgs(CloseReason.UserClosing, false);
                // Cancel answers the exit question, and the handler must then set args.Cancel.
                Dialogs.Answer(DialogResult.Cancel, () => Call(form, "MainForm_FormClosing", form, args));
                Assert.True(args.Cancel);
                Assert.True(form.Visible);
            }
            // An unchanged write time shows that the profile was not saved.
            Assert.Equal(before, File.GetLastWriteTime(cfg));
        }
    }
}
