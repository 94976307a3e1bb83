/*
 * Runs FtpController's static and instance calls against a real FTP server process, started once
 * per test class by the FtpServer fixture, and checks their effects directly in the server's
 * folder on disk. Every test gets its own GUID-named subfolder under the shared root, so tests in
 * the class never see each other's files. Put and OnServer turn a file name into its ftp URL or
 * its disk path in that subfolder. Files are seeded by writing to disk rather than over FTP, so
 * only the call under test goes through the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BaseLib;
using Xunit;

namespace JalvoDex.Tests
{
    // pyftpdlib (Debian's python3-pyftpdlib, so run by /usr/bin/python3) on 127.0.0.1, a free port
    // and a temporary folder.
    // Its one user is FtpController's own user and password: GetFileStr, GetXmlData and the
    // folder check in UploadFile always log in with those.
    public sealed class FtpServer : IDisposable
    {
        /// <summary>
        /// Unique per fixture instance, so folders from other runs never collide with it; Dispose
        /// deletes it with everything under it.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ftp" + Guid.NewGuid().ToString("N"));
        public readonly string Host;
        readonly Process server;

        public FtpServer()
        {
            Directory.CreateDirectory(Root);
            // Binding to port 0 lets the OS pick a free loopback port; the listener is stopped at
            // once so pyftpdlib can bind the same number.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Host = "127.0.0.1:" + port;
            // Falls back to whatever python3 the PATH resolves when the Debian path is absent.
            string python = File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3";
            // -w gives the user write access, which the upload, folder, rename and delete tests
            // need; -d serves Root as the FTP root, so an ftp path /x is Root/x on disk.
            server = Process.Start(new ProcessStartInfo(python, $"-m pyftpdlib -i 127.0.0.1 -p {port} -d {Root} -w -u {FtpController.FTP_USER_NAME} -P {FtpController.FTP_PWD}")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Both streams are redirected and read asynchronously into empty handlers so the
            // server's output keeps draining; a process writing to a full pipe would block.
            server.OutputDataReceived += (s, e) => { };
            server.ErrorDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            // Polls until a TCP connect succeeds: up to 100 retries 100 ms apart, about 10 s. Once
            // that runs out, or the server has exited, the SocketException escapes and the fixture
            // fails instead of hanging.
            for (int i = 0; ; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); return; }
                catch (SocketException) when (i < 100 && !server.HasExited) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            if (!server.HasExited) server.Kill();
            // Lets the process end before Root is deleted with everything in it.
            server.WaitForExit();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// IClassFixture shares one FtpServer among every test in this class, while xUnit builds a new
    /// FtpControllerTests for each test, so the constructor below runs once per test.
    /// </summary>
    public class FtpControllerTests : IClassFixture<FtpServer>
    {
        const string U = FtpController.FTP_USER_NAME, P = FtpController.FTP_PWD;
        readonly FtpServer ftp;
        readonly string dir;

        public FtpControllerTests(FtpServer ftp)
        {
            this.ftp = ftp;
            // A fresh subfolder per test keeps checks such as Assert.Empty and Assert.Single on
            // the folder's contents independent of the other tests.
            dir = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(ftp.Root, dir));
        }

        string Put(string name, string text)
        {
            File.WriteAllText(Path.Combine(ftp.Root, dir, name), text);
            return $"ftp://{ftp.Host}/{dir}/{name}";
        }

        /// <summary>
        /// OnServer("") is the test's own subfolder.
        /// </summary>
        string OnServer(string name) => Path.Combine(ftp.Root, dir, name);

        [Fact]
        public void ListDirectory_lists_a_folder()
        {
            Put("a.txt", "1");
            Put("b.xml", "2");
            var names = FtpController.ListDirectory(dir, ftp.Host, U, P, "");
            // The server's listing order is not fixed, so the names are sorted before comparing.
            names.Sort();
            Assert.Equal(new[] { "a.txt", "b.xml" }, names);
        }

        [Fact]
        public void GetFileStr_reads_a_file_as_text()
        {
            // The CRLF inside the content must come back unchanged.
            Assert.Equal("COM3\r\n115200", FtpController.GetFileStr(Put("cfg.txt", "COM3\r\n115200")));
        }

        [Fact]
        public void GetFileStr_gives_null_for_a_missing_file()
        {
            // A missing remote file gives null rather than an exception.
            Assert.Null(FtpController.GetFileStr($"ftp://{ftp.Host}/{dir}/none.txt"));
        }

        [Fact]
        public void GetXmlData_reads_the_notice_messages()
        {
            string url = Put("notice.xml", "<Messages><m name='n1' type='t' enable='1'><fontColor>red</fontColor>" +
                "<chineseData>你好</chineseData><englishData>hello</englishData><mac>AA</mac><area>CN</area></m></Messages>");
            // Assert.Single fails unless exactly one notice is parsed and returns it; each
            // attribute and child element of m must land in its own property, compared as one
            // array.
            var n = Assert.Single(FtpController.GetXmlData(url));
            Assert.Equal(new[] { "n1", "t", "1", "red", "你好", "hello", "AA", "CN" },
                new[] { n.Name, n.Type, n.Enable, n.FontColor, n.ChineseData, n.EnglishData, n.MAC, n.Area });
        }

        // UploadFile puts a stamped copy in a month folder it makes and deletes the local file;
        // DownloadFile fetches it into a local folder and deletes the server copy.
        [Fact]
        public void UploadFile_then_DownloadFile()
        {
            string local = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(local);
            File.WriteAllText(Path.Combine(local, "log.txt"), "payload");
            FtpController.UploadFile(new FileInfo(Path.Combine(local, "log.txt")), "/" + dir + "/", ftp.Host, U, P);
            Assert.False(File.Exists(Path.Combine(local, "log.txt")));
            // The month folder must be the only entry the upload made in the test folder, and the
            // stamped file the only one inside it.
            string month = Path.GetFileName(Assert.Single(Directory.GetDirectories(OnServer(""))));
            string sent = Path.GetFileName(Assert.Single(Directory.GetFiles(OnServer(month))));
            // Four digits, an underscore and two digits; the sent file keeps its base name and
            // extension with 14 digits between them.
            Assert.Matches(@"^\d{4}_\d{2}$", month);
            Assert.Matches(@"^log\d{14}\.txt$", sent);

            // The remote folder is given here without a leading slash, unlike the upload call, and
            // the file name is the stamped one.
            FtpController.DownloadFile(local, dir + "/" + month, sent, ftp.Host, U, P);
            // The local folder must hold only the downloaded file, which also shows that the
            // upload removed log.txt.
            Assert.Equal(new[] { Path.Combine(local, sent) }, Directory.GetFiles(local));
            Assert.Equal("payload", File.ReadAllText(Path.Combine(local, sent)));
            Assert.Empty(Directory.GetFiles(OnServer(month)));
            Directory.Delete(local, true);
        }

        // The month folder cannot be made in a folder the server lacks, so the upload fails: the
        // error reaches the caller and the local file stays.
        [Fact]
        public void A_failed_UploadFile_keeps_the_local_file()
        {
            string local = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(local, "payload");
            Assert.ThrowsAny<WebException>(() => FtpController.UploadFile(new FileInfo(local), "/" + dir + "/none/", ftp.Host, U, P));
            Assert.Equal("payload", File.ReadAllText(local));
            // Not even a partial folder or file may be left in the test folder.
            Assert.Empty(Directory.GetFileSystemEntries(OnServer("")));
            File.Delete(local);
        }

        [Fact]
        public void MakeDir_and_delDir_make_and_remove_a_folder()
        {
            var c = new FtpController();
            // Paths are relative to the FTP root, so dir + "/sub" is Root/dir/sub on disk.
            c.MakeDir(dir + "/sub", ftp.Host, U, P);
            Assert.True(Directory.Exists(OnServer("sub")));
            c.delDir(dir + "/sub", ftp.Host, U, P);
            Assert.False(Directory.Exists(OnServer("sub")));
        }

        [Fact]
        public void Rename_renames_a_file_at_the_root()
        {
            // Placed at the root under the test's GUID, so it cannot clash with other tests and
            // Rename gets paths with no folder part.
            File.WriteAllText(Path.Combine(ftp.Root, dir + ".txt"), "x");
            new FtpController().Rename(dir + ".txt", dir + ".bak", ftp.Host, U, P);
            Assert.False(File.Exists(Path.Combine(ftp.Root, dir + ".txt")));
            Assert.Equal("x", File.ReadAllText(Path.Combine(ftp.Root, dir + ".bak")));
        }
    }
}
