using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Xml;
using log4net;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace BaseLib
{
    /// <summary>
    /// Mixes static helpers with a few instance methods (the four-argument MakeDir, delDir, Rename,
    /// GetFileSystemInfos, ftpIsExistsFile), so the recursive folder upload needs an instance while
    /// everything else is called on the type.
    /// </summary>
    public class FtpController
    {
        /// <summary>
        /// Timeout in milliseconds that GetFile passes to GetFileList; the other methods take their
        /// own timeOut argument with the same 10000 default.
        /// </summary>
        private const int TIME_OUT = 10000;
        private const string TIME_OUT_PROMPT = "网络连接超时，请确认魔盒工具是否加入到防火墙的管理策略";
        /// <summary>
        /// Bare host name passed as the hostname argument by uploadFile, downLoadFile and the
        /// recursive upload; the request builders add the scheme and slashes around it.
        /// </summary>
        public const string FTP_SERVER_IP = "files.example";
        public const string FTP_SERVER_PORT = "21";
        /// <summary>
        /// Prefix ending in a slash that the older methods concatenate a relative path onto; a path
        /// that itself starts with a slash produces a doubled slash.
        /// </summary>
        public const string FTP_HOST_PATH = "ftp://files.example/";
        /// <summary>
        /// Account used by every request that does not take credentials as arguments; uploadFile
        /// and downLoadFile also pass these values into UploadFile and DownloadFile.
        /// </summary>
        public const string FTP_USER_NAME = "YOUR_FTP_USER";
        public const string FTP_PWD = "YOUR_FTP_PASSWORD";
        public const string CTRL_DIR = "/Control/";
        public const string BSP_DIR = "/Bsp/";
        public const string DRIVER_DIR = "/Driver/";
        public const string ROUTINE_DIR = "/Routine/";

        public const string RESOURCE_DIR = "/Resources/";
        /// <summary>
        /// Complete URIs, meant for the GetFileStr overloads, which take a full URI rather than a
        /// path relative to FTP_HOST_PATH.
        /// </summary>
        public const string RESOURCE_RD_ADDR_DIR = "ftp://files.example//Resources/RdAdr.cfg";
        public const string RESOURCE_SC_ADDR_DIR = "ftp://files.example//Resources/ScAdr.cfg";

        /// <summary>
        /// Maps from SELECT_AREA keys to server folders, kept sorted by enum value; filled once by
        /// the static constructor, the only place a readonly field may be passed by ref. uploadFile
        /// reads the first map, downLoadFile the second.
        /// </summary>
        public static readonly System.Collections.SortedList m_localSTList = null;
        public static readonly System.Collections.SortedList m_onLineSTList = null;
        /// <summary>
        /// Runs once before the first use of the type, so both maps are filled before any
        /// uploadFile or downLoadFile call can consult them.
        /// </summary>
        static FtpController()
        {
            //#1 本地存储文件包括Control,Routine
            initLocalSL(ref m_localSTList);
            //#2 ftp服务器上存储包括Bsp,Driver,Control,Routine
            initOnlineSL(ref m_onLineSTList);

        }
        /// <summary>
        /// Shared mutable static text; uploadFile clears it at the start of every call.
        /// </summary>
        public static string callConstructor = "";


        /// <summary>
        /// 在线下载文件列表
        /// </summary>
        /// <param name="dir">默认保存到FTP_HOST_PATH目录下的的文件列表</param>
        /// <returns>返回以\n分割的字符串</returns>
        public static string[] GetFileList(string dir, int timeOut = 10000)
        {
            string[] downloadFiles;
            StringBuilder result = null;
            FtpWebRequest ftpWebRequest = null;
            WebResponse response = null;
            StreamReader reader = null;
            try
            {
                result = new StringBuilder();
                // dir is appended straight after FTP_HOST_PATH, so it is relative to the login
                // root; GetFile relies on it ending in a slash because it later appends each name
                // without one.
                ftpWebRequest = (FtpWebRequest)WebRequest.Create(new Uri(FTP_HOST_PATH + dir));
                ftpWebRequest.UseBinary = true;
                ftpWebRequest.Credentials = new NetworkCredential(FTP_USER_NAME, FTP_PWD);
                // NLST returns bare names, one per line, without the size and date columns that
                // LIST adds.
                ftpWebRequest.Method = "NLST";
                ftpWebRequest.UseBinary = true;
                // Active mode: the server opens the data connection back to this machine, so a
                // firewall blocking inbound connections can make this call run into the timeout.
                ftpWebRequest.UsePassive = false; // data port will not be utilize in Passive mode  
                ftpWebRequest.KeepAlive = false; //在完成操作后立即关闭连接。 
                ftpWebRequest.Timeout = timeOut;
                response = ftpWebRequest.GetResponse();
                reader = new StreamReader(response.GetResponseStream());

                // Each name gets a trailing newline, so the split always ends with an empty
                // element: names a and b give "a\nb\n", which splits into a, b and an empty
                // string; an empty listing gives a single empty string.
                string file = reader.ReadLine();
                while (file != null)
                {
                    result.Append(file);
                    result.Append("\n");
                    file = reader.ReadLine();
                }
                downloadFiles = result.ToString().Split('\n');
            }
            catch (WebException)
            {
                // Any failure, network or otherwise, becomes a null result rather than an
                // exception.
                downloadFiles = null;
            }
            catch (Exception)
            {
                downloadFiles = null;
            }
            finally
            {
                if (null != result)
                {
                    // Trims the last newline from the builder; downloadFiles was already split
                    // before this runs, so the returned array keeps its trailing empty element and
                    // callers must skip it.
                    int len = result.ToString().LastIndexOf('\n');
                    if (len >= 0)
                        result.Remove(len, 1);
                }
                if (reader != null)
                    reader.Close();
                if (response != null)
                    response.Close();
                /*
                 * 应用程序应通过调用 FtpWebResponse::Close 或 WebResponse::Close 方法来始终关闭 FtpWebResponse 对象。如果 Close 没有被调用，程序将用完连接并将无法发出其他请求。
                 */
            }
            return downloadFiles;
        }
        /// <summary>
        /// 在线下载配置文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetFileStr(string fileName, int timeOut = 10000)
        {
            // fileName is a complete URI, not a path under FTP_HOST_PATH. The result is the whole
            // file as text, an empty string for an empty file, and null when any step fails.
            string file = "";

            FtpWebRequest reqFTP = null;
            FtpWebResponse ftpResponse = null;
            Stream ftpStream = null;
            StreamReader sr = null;

            try
            {

                //连接  
                reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(fileName));

                //下载文件. FTP读文件 二进制文件  

                reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;

                //读二进制文件时  
                reqFTP.UseBinary = true;

                //指定FTP用户名和密码  
                reqFTP.Credentials = new NetworkCredential(FTP_USER_NAME, FTP_PWD);
                // Active mode as in GetFileList; the timeout is in milliseconds and bounds the
                // request.
                reqFTP.UsePassive = false;
                reqFTP.KeepAlive = false;
                reqFTP.Timeout = timeOut;
                //响应  
                ftpResponse = (FtpWebResponse)reqFTP.GetResponse();

                //获得FTP服务器端的响应流
                ftpStream = ftpResponse.GetResponseStream();

                // StreamReader decodes as UTF-8 unless the data starts with a byte order mark for
                // another encoding, so text saved in another code page without a BOM comes out
                // garbled.
                sr = new StreamReader(ftpStream);
                file = sr.ReadToEnd();
            }
            catch (WebException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                // Closes reader, stream and response in that order; the returns inside the catch
                // blocks still run this finally.
                if (sr != null) sr.Close();
                if (ftpStream != null) ftpStream.Close();
                if (ftpResponse != null) ftpResponse.Close();
            }

            return file;
        }
        /// <summary>
        /// 在线下载配置文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static string GetFileStr(string fileName, string dir, int timeOut = 10000)
        {
            // Same steps and the same null-on-failure result as the one-argument overload, with
            // fileName again a complete URI.
            string file = "";

            FtpWebRequest reqFTP = null;
            FtpWebResponse ftpResponse = null;
            Stream ftpStream = null;
            StreamReader sr = null;

            try
            {

                //连接  
                reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(fileName));

                //下载文件. FTP读文件 二进制文件  

                reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;

                //读二进制文件时  
                reqFTP.UseBinary = true;

                //指定FTP用户名和密码  
                reqFTP.Credentials = new NetworkCredential(FTP_USER_NAME, FTP_PWD);
                reqFTP.UsePassive = false;
                reqFTP.KeepAlive = false;
                reqFTP.Timeout = timeOut;
                //响应  
                ftpResponse = (FtpWebResponse)reqFTP.GetResponse();

                //获得FTP服务器端的响应流
                ftpStream = ftpResponse.GetResponseStream();

                sr = new StreamReader(ftpStream);
                file = sr.ReadToEnd();
            }
            catch (WebException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (sr != null) sr.Close();
                if (ftpStream != null) ftpStream.Close();
                if (ftpResponse != null) ftpResponse.Close();
            }

            return file;
        }
        /// <summary>
        /// 解析本地的文件
        /// </summary>
        public static void ReadXml(string Path)
        {
            // No try block here, so a missing file, malformed XML, or a root not named resources
            // (SelectSingleNode then yields null) surfaces as an exception to the caller.
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities that the
            // document names.
            doc.XmlResolver = null;
            doc.Load(Path);

            XmlNode noNode = doc.SelectSingleNode("resources");
            //得到所有子节点列表  
            XmlNodeList resourcesNodeList = noNode.ChildNodes;

            List<string> culns = new List<string>();
            foreach (XmlNode xmlNode in resourcesNodeList)
            {
                string data = xmlNode.InnerText;
                // Only the text of children that lack the marker character is scanned by the
                // regex.
                int index = data.IndexOf("叕");
                if (index <= -1)
                {
                    Regex reg = new Regex(@"[一-龥]+");
                    MatchCollection mat = reg.Matches(data);
                }
            }
        }
        /// <summary>
        /// 解析Xml读取文件名
        /// </summary>
        /// <param name="fileName">带地址的文件名称</param>
        /// <returns></returns>
        public static List<NotifyInfo> GetXmlData(string fileName, int timeOut = 10000)
        {
            // Stays null until the first child is read, so an empty Messages element and every
            // failure both return null rather than an empty list.
            List<NotifyInfo> notifyInfos = null;
            string tag = "Messages";
            FtpWebRequest reqFTP = null;
            FtpWebResponse ftpResponse = null;
            Stream ftpStream = null;
            try
            {
                //连接  
                reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(fileName));

                //下载文件. FTP读文件 二进制文件  

                reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;

                //读二进制文件时  
                reqFTP.UseBinary = true;

                //指定FTP用户名和密码  
                reqFTP.Credentials = new NetworkCredential(FTP_USER_NAME, FTP_PWD);
                reqFTP.UsePassive = false;
                reqFTP.KeepAlive = false;
                reqFTP.Timeout = timeOut;
                //响应  
                ftpResponse = (FtpWebResponse)reqFTP.GetResponse();

                //获得FTP服务器端的响应流
                ftpStream = ftpResponse.GetResponseStream();

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // Parses straight from the network stream, so a broken transfer shows up as a
                // parse error and ends in the catch below.
                doc.Load(ftpStream);
                // The root must be named Messages; otherwise SelectSingleNode returns null,
                // ChildNodes throws, and the method returns null.
                XmlNode no = doc.SelectSingleNode(tag);
                XmlElement xmltag = (XmlElement)no;
                XmlNodeList childs = xmltag.ChildNodes;
                foreach (XmlNode xn in childs)
                {
                    NotifyInfo notifyInfo = new NotifyInfo();
                    // Every child of Messages is cast to XmlElement; a comment or text node there
                    // throws InvalidCastException, which the catch turns into a null result for
                    // the whole file.
                    XmlElement xe = (XmlElement)xn;
                    // GetAttribute yields an empty string, not null, when the attribute is absent.
                    notifyInfo.Name = xe.GetAttribute("name");
                    notifyInfo.Type = xe.GetAttribute("type");
                    notifyInfo.Enable = xe.GetAttribute("enable");
                    // Child elements are matched by exact, case-sensitive name. Unknown names are
                    // ignored, non-element nodes are skipped, and a repeated name overwrites the
                    // earlier value.
                    foreach (XmlNode xn1 in xe.ChildNodes)
                    {
                        XmlElement xe2 = xn1 as XmlElement;
                        if (null == xe2) continue;

                        if (xn1.Name.Equals("fontColor"))
                        {
                            notifyInfo.FontColor = xe2.InnerText;
                        }
                        else if (xn1.Name.Equals("chineseData"))
                        {
                            notifyInfo.ChineseData = xe2.InnerText;
                        }
                        else if (xn1.Name.Equals("englishData"))
                        {
                            notifyInfo.EnglishData = xe2.InnerText;
                        }
                        else if (xn1.Name.Equals("mac"))
                        {
                            notifyInfo.MAC = xe2.InnerText;
                        }
                        else if (xn1.Name.Equals("area"))
                        {
                            notifyInfo.Area = xe2.InnerText;
                        }
                    }
                    if (null == notifyInfos)
                        notifyInfos = new List<NotifyInfo>();
                    notifyInfos.Add(notifyInfo);
                }
            }
            catch (WebException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (ftpStream != null) ftpStream.Close();
                if (ftpResponse != null) ftpResponse.Close();
            }
            return notifyInfos;
        }

        /// <summary>
        /// 获取服务端的文件大小
        /// </summary>
        /// <param name="file"></param>
        public static int GetFileSize(string file)
        {
            StringBuilder result = new StringBuilder();
            try
            {
                // file is appended to FTP_HOST_PATH; no timeout is set here, so the request waits
                // as long as the library default allows.
                FtpWebRequest req = (FtpWebRequest)WebRequest.Create(new Uri(FTP_HOST_PATH + file));
                req.UseBinary = true;
                req.Credentials = new NetworkCredential(FTP_USER_NAME, FTP_PWD);
                req.Method = WebRequestMethods.Ftp.GetFileSize;
                WebResponse response = req.GetResponse();
                // ContentLength is a long; the cast to int in the default unchecked context wraps
                // sizes of 2 GiB or more. Any failure is printed to the console and returned as
                // -1.
                int contentlen = (int)response.ContentLength;
                response.Close();
                return contentlen;
            }
            catch (Exception ex)
            {
                Console.WriteLine("获取文件大小出错：" + ex.Message);
                return -1;
            }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        public static void FileUpLoad(string filePath, string objPath = "", int timeOut = 10000)
        {
            // An empty objPath uploads into the login root; otherwise objPath gets a slash
            // appended, so Bsp gives FTP_HOST_PATH + "Bsp/" + the local file name. The file keeps
            // its own name here, unlike in UploadFile.
            string targetDir = FTP_HOST_PATH;
            if (objPath != "")
                targetDir += objPath + "/";
            try
            {

                FtpWebRequest reqFTP;
                {
                    try
                    {
                        FileInfo fileInf = new FileInfo(filePath);
                        FileStream fs;
                        // The local file is opened before any request is built, so a missing file
                        // is caught below and only printed.
                        using (fs = fileInf.OpenRead())
                        {

                            long fileInfLen = fs.Length;
                            reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(targetDir + fileInf.Name));
                            reqFTP.Credentials = new NetworkCredential(FTP_USER_NAME, FTP_PWD);
                            reqFTP.KeepAlive = false;
                            reqFTP.Timeout = timeOut;
                            // UsePassive stays at its default of true here, unlike the active-mode
                            // downloads above.
                            reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
                            reqFTP.UseBinary = true;

                            using (Stream strm = reqFTP.GetRequestStream())
                            {
                                // Copies in 5 KiB chunks until Read returns 0. No response is
                                // read; the upload is finished by disposing the request stream.
                                int buffLength = 5 * 1024;
                                byte[] buff = new byte[buffLength];
                                int contentLen;
                                while ((contentLen = fs.Read(buff, 0, buffLength)) > 0)
                                {
                                    strm.Write(buff, 0, contentLen);
                                }
                                Console.WriteLine("上传文件成功");
                            }
                        }
                    }
                    catch (WebException)
                    {
                    }
                    catch (Exception ex)
                    {
                        // WebException is dropped by the empty catch above; only other errors,
                        // such as an unreadable local file, reach the console.
                        Console.WriteLine("上传文件失败错误为" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("上传文件失败错误为" + ex.Message);
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileName"></param>
        public static void DeleteFileName(string fileName, int timeOut = 10000)
        {
            try
            {
                FileInfo fileInf = new FileInfo(FTP_SERVER_IP + fileName);
                // fileName is relative to FTP_HOST_PATH. WebException is swallowed silently and
                // other errors are only printed, so callers cannot tell whether the file was
                // deleted.
                string uri = FTP_HOST_PATH + fileName;

                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(uri));

                reqFTP.UseBinary = true;
                reqFTP.Credentials = new NetworkCredential(FTP_USER_NAME, FTP_PWD);
                reqFTP.Timeout = timeOut;
                reqFTP.KeepAlive = false;
                reqFTP.Method = WebRequestMethods.Ftp.DeleteFile;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                response.Close();
            }
            catch (WebException)
            {
            }
            catch (Exception ex)
            {
                Console.WriteLine("删除文件出错：" + ex.Message);
            }
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="dirName"></param>
        public static void MakeDir(string dirName)
        {
            try
            {
                // dirName is relative to FTP_HOST_PATH; a refused request, for example for a
                // folder that already exists, only prints a console message.
                string uri = FTP_HOST_PATH + dirName;
                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(uri));
                reqFTP.UseBinary = true;
                reqFTP.Credentials = new NetworkCredential(FTP_USER_NAME, FTP_PWD);
                reqFTP.Method = WebRequestMethods.Ftp.MakeDirectory;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                response.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("创建目录出错：" + ex.Message);
            }
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="dirName"></param>
        public static void DelDir(string dirName)
        {
            try
            {
                // Same pattern as MakeDir with RemoveDirectory; whether a non-empty folder can be
                // removed is up to the server, and any error is only printed.
                string uri = FTP_HOST_PATH + dirName;
                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(uri));
                reqFTP.Credentials = new NetworkCredential(FTP_USER_NAME, FTP_PWD);
                reqFTP.Method = WebRequestMethods.Ftp.RemoveDirectory;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                response.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("删除目录出错：" + ex.Message);
            }
        }

        /// <summary>
        /// 名称+目录 判断文件夹是否存在
        /// </summary>
        /// <param name="RequedstPath"></param>
        /// <returns></returns>
        public static List<string> GetDirctory(string RequedstPath)
        {
            // Collects folder names from a LIST reply. On an error the catch falls through and
            // returns whatever was gathered so far, possibly an empty list.
            List<string> listDir = new List<string>();
            StreamReader reader = null;
            try
            {
                string uri = FTP_HOST_PATH + RequedstPath;
                FtpWebRequest reqFTP;
                reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(uri));
                reqFTP.Credentials = new NetworkCredential(FTP_USER_NAME, FTP_PWD);
                // LIST returns one line per entry in the server's own format; only the MS-DOS
                // style, where folders carry a <DIR> column, is recognised below.
                reqFTP.Method = WebRequestMethods.Ftp.ListDirectoryDetails;

                WebResponse response = reqFTP.GetResponse();
                reader = new StreamReader(response.GetResponseStream());
                string responseResult = reader.ReadLine();
                while (responseResult != null)
                {
                    if (responseResult.Contains("<DIR>"))
                    {
                        // The name is the text after the last <DIR> marker, trimmed: a line such
                        // as "...   <DIR>   Bsp" gives Bsp, and inner spaces survive because only
                        // the ends are trimmed.
                        string dir = responseResult.Substring(responseResult.LastIndexOf("<DIR>") + 5).Trim();
                        listDir.Add(dir);
                    }
                    responseResult = reader.ReadLine();
                }
                reader.Close();
                response.Close();
                return listDir;
            }
            catch (Exception ex)
            {
                Console.WriteLine("获取目录出错：" + ex.Message);
            }
            return listDir;
        }

        /// <summary>
        /// 获取FTP文件目录
        /// </summary>
        /// <param name="RequedstPath"></param>
        /// <returns>返回以 FTP_HOST_PATH + RequestPath + "/xxx" + serverFileName 格式的列表</returns>
        public static List<string> GetFile(string RequedstPath)
        {
            // Any name token containing this text counts as a match, so a.xml.bak is collected
            // too.
            string serverFileName = ".xml";
            StreamReader reader = null;
            WebResponse response = null;
            List<string> listFile = new List<string>();

            // First lists the entries under RequedstPath by name, then runs a LIST for each one.
            // RequedstPath must end with a slash, because each entry is appended without one.
            string[] downloadFiles = FtpController.GetFileList(RequedstPath, TIME_OUT);
            try
            {
                // A failed listing gives null; an empty listing yields one empty entry that the
                // loop skips, leaving an empty list.
                if (downloadFiles == null || downloadFiles.Length == 0)
                    return null;

                foreach (string str in downloadFiles)
                {
                    // Skips blank entries and entries made only of dots, such as the . and ..
                    // entries some servers list.
                    if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(str.Replace(".", "")))
                        continue;

                    string uri = FTP_HOST_PATH + RequedstPath + str;
                    FtpWebRequest reqFTP;
                    reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(uri));
                    reqFTP.Credentials = new NetworkCredential(FTP_USER_NAME, FTP_PWD);
                    reqFTP.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                    // Each LIST asks for details of one entry: for a folder that gives its
                    // contents, for a plain file its own line.
                    response = reqFTP.GetResponse();
                    reader = new StreamReader(response.GetResponseStream());
                    string line = reader.ReadLine();
                    while (line != null)
                    {
                        if (!line.Contains("<DIR>"))
                        {
                            // Splitting on single spaces keeps empty tokens between repeated
                            // spaces; each token is checked on its own, so the name column is
                            // found without knowing the layout.
                            string[] mm = line.Split(new string[] { " " }, StringSplitOptions.None);
                            if (mm == null || mm.Length == 0)
                                break;

                            // Each hit is stored as the entry URI plus a doubled slash and the
                            // token: RequedstPath Control/, entry A and token m.xml give
                            // FTP_HOST_PATH + "Control/A//m.xml".
                            for (int i = 0; i < mm.Length; i++)
                                if (mm[i].Contains(serverFileName))
                                    listFile.Add(uri + "//" + mm[i]);
                        }
                        line = reader.ReadLine();
                    }
                    reader.Close();
                    response.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("获取文件出错：" + ex.Message);
                // A failure on any entry discards everything collected and returns null.
                listFile = null;
            }
            finally
            {
                // Closes a reader and response left open when an exception interrupted the loop;
                // on the normal path they were already closed inside it.
                if (null != reader) reader.Close();
                if (null != response) response.Close();
            }
            return listFile;

        }

        #region New Fun
        /// <summary>
        /// Creates the list when given null and clears it otherwise, so a repeated call rebuilds
        /// rather than appends, which matters because SortedList.Add throws on a duplicate key.
        /// Only the two local areas are mapped, to the Control and Routine folders.
        /// </summary>
        public static void initLocalSL(ref System.Collections.SortedList sl)
        {
            if (null == sl)
                sl = new System.Collections.SortedList();
            sl.Clear();
            sl.Add(SELECT_AREA.LOCAL_CTRL, CTRL_DIR);
            sl.Add(SELECT_AREA.LOCAL_ROUTINE, ROUTINE_DIR);
        }
        /// <summary>
        /// Maps the four online areas to the Control, Driver, Bsp and Routine folders, so downloads
        /// can come from any of them while uploads are limited to the two local areas.
        /// </summary>
        public static void initOnlineSL(ref System.Collections.SortedList sl)
        {
            if (null == sl)
                sl = new System.Collections.SortedList();
            sl.Clear();
            sl.Add(SELECT_AREA.ONLINE_CTRL, CTRL_DIR);
            sl.Add(SELECT_AREA.ONLINE_DRIVER, DRIVER_DIR);
            sl.Add(SELECT_AREA.ONLINE_BSP, BSP_DIR);
            sl.Add(SELECT_AREA.ONLIE_ROUTINE, ROUTINE_DIR);
        }
        /// <summary>
        /// 根据select类型将指定路径的文件上传至不同的服务器端,Ftp上传的方法
        /// </summary>
        /// <param name="file">指定路径为绝对路径</param>
        /// <param name="sa">指定将file存储在的服务器子路径中</param>
        public static void uploadFile(string file, SELECT_AREA sa)
        {
            // Each early return below leaves without a message, so a missing file, an area outside
            // the local map or an empty folder entry all do nothing.
            callConstructor = "";
            if (string.IsNullOrEmpty(file) || !System.IO.File.Exists(file))
            {
                return;
            }

            if (null == m_localSTList || m_localSTList.Count == 0 || !m_localSTList.ContainsKey(sa))
                return;
            // The folder comes from the local map; LOCAL_CTRL gives /Control/, which UploadFile
            // places between the host and the month folder.
            string ftpHostPath = m_localSTList[sa] as string;
            if (string.IsNullOrEmpty(ftpHostPath))
            {
                return;
            }

            FileInfo fileinfo = new FileInfo(file);

            // UploadFile may throw and, on success, deletes the local file; neither outcome is
            // handled here.
            UploadFile(fileinfo, ftpHostPath, FTP_SERVER_IP, FTP_USER_NAME, FTP_PWD);

        }
        /// <summary>
        /// 根据select类型从服务器对应子路径下载文件
        /// </summary>
        /// <param name="localPath">保存文件的目录,文件以serverFileName命名</param>
        /// <param name="sa">下载目标目录</param>
        /// <param name="serverFileName"></param>
        public static void downLoadFile(string localPath, SELECT_AREA sa, string serverFileName)
        {
            // Looks the area up in the online map; an area that is not mapped returns silently.
            if (null == m_onLineSTList || m_onLineSTList.Count == 0
                || !m_onLineSTList.ContainsKey(sa))
                return;
            string ftpDir = m_onLineSTList[sa] as string;
            if (string.IsNullOrEmpty(ftpDir))
                return;

            if (string.IsNullOrEmpty(localPath) || string.IsNullOrEmpty(serverFileName)
                || string.IsNullOrEmpty(ftpDir))
            {
                return;
            }

            DownloadFile(localPath, ftpDir, serverFileName, FTP_SERVER_IP, FTP_USER_NAME, FTP_PWD);
        }
        #endregion

        #region New Code

        #region Upload

        /// <summary>
        /// 将本地文件上传至FTP,[速度略慢] //Ftp方法初始化上传代码
        /// </summary>
        /// <param name="fileinfo"></param>
        /// <param name="targetDir"></param>
        public static void UploadFile(FileInfo fileinfo, string targetDir, string hostname,
            string username, string password)
        {
            // targetDir must not be null, since Trim runs before the checks on fileinfo.
            if (targetDir.Trim() == "" || fileinfo == null 
                || string.IsNullOrEmpty(fileinfo.Name))
            {
                return;
            }
            // Files land in a folder named after the current year and month, under a name stamped
            // to the second, so repeated uploads of one file only collide when they fall in the
            // same second.
            string monthDir = DateTime.Now.ToString("yyyy_MM");
            string filename = updateFileName(fileinfo.Name);

            string target = "FTP://" + hostname + targetDir + monthDir + "/";
            string uri = target + filename;
            // A folder counts as present when a name listing of it succeeds. Otherwise a
            // MakeDirectory attempt follows whose errors are swallowed, so a folder that still
            // cannot be created surfaces as an upload error.
            if (!ftpIsExistsDir(target, FTP_SERVER_IP, FTP_USER_NAME, FTP_PWD))
                ftpMakeDir(target, FTP_SERVER_IP, FTP_USER_NAME, FTP_PWD);

            FtpWebRequest reqFTP = GetRequest(uri, username, password);
            reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
            // 指定数据传输类型
            reqFTP.UseBinary = true;
            // Passive mode: the client opens the data connection, unlike DownloadFile, which uses
            // active mode.
            reqFTP.UsePassive = true;
            // 上传文件时通知服务器文件的大小
            reqFTP.ContentLength = fileinfo.Length;
            // 缓冲大小设置为2kb
            int buffLength = 2048;
            byte[] buff = new byte[buffLength];
            // 打开一个文件流 (System.IO.FileStream) 去读上传的文件
            using (FileStream fs = fileinfo.OpenRead())
            {
                try
                {
                    // 把上传的文件写入流
                    using (Stream strm = reqFTP.GetRequestStream())
                    {
                        // 每次读文件流的2kb
                        int contentLen;
                        // Stops after the first read shorter than the buffer, writing that last
                        // part first: 5000 bytes go as 2048, 2048 and 904, and an empty file sends
                        // one zero-length write.
                        do
                        {
                            contentLen = fs.Read(buff, 0, buffLength);
                            // 把内容从file stream 写入 upload stream
                            strm.Write(buff, 0, contentLen);
                        } while (!(contentLen < buffLength));
                        strm.Close();
                    }
                }
                catch (Exception)
                {
                    // A failed transfer ends the upload here: the error goes to the caller and the
                    // local file is kept.
                    throw;
                }
                finally
                {
                    fs.Close();
                }
            }
            reqFTP = null;
            reqFTP = GetRequest(uri, username, password);
            // Renaming the file to the name it already has makes the server confirm that the
            // uploaded file is there. If that request fails, the remote copy is deleted and the
            // error is rethrown; should the delete fail as well, its exception is the one the
            // caller sees.
            reqFTP.Method = WebRequestMethods.Ftp.Rename;
            reqFTP.RenameTo = filename;
            try
            {
                reqFTP.GetResponse();
            }
            catch (Exception ex)
            {
                reqFTP = GetRequest(uri, username, password);
                reqFTP.Method = WebRequestMethods.Ftp.DeleteFile;
                reqFTP.GetResponse();
                throw ex;
            }
            // The local source file is deleted only after the server check has passed.
            fileinfo.Delete();
            reqFTP = null;
        }
        /// <summary>
        /// Inserts a yyyyMMddHHmmss stamp before the last dot: report.txt becomes
        /// report&lt;stamp&gt;.txt and a.tar.gz becomes a.tar&lt;stamp&gt;.gz. Names without a dot,
        /// null or empty come back unchanged.
        /// </summary>
        public static string updateFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return fileName;
            int index = fileName.LastIndexOf(".");
            if (index < 0)
                return fileName;
            else
                return fileName.Insert(index, DateTime.Now.ToString("yyyyMMddHHmmss"));
        }
        #endregion

        #region Download
        /// <summary>
        /// 将文件从FTP下载下来
        /// </summary>
        /// <param name="localDir">本地保存路径</param>
        /// <param name="FtpDir">FTP服务器上的目录</param>
        /// <param name="serverFileName">需从FTP服务器上下载的文件</param>
        /// <param name="hostname">本次将要链接的FTP服务器</param>
        /// <param name="username">服务器对应的用户名</param>
        /// <param name="password">服务器对应的密码</param>
        public static void DownloadFile(string localDir, string FtpDir, string serverFileName,
            string hostname, string username, string password)
        {
            // Adds a slash on each side of FtpDir, so folders that already carry slashes produce
            // doubled ones.
            string uri = "FTP://" + hostname + "/" + FtpDir + "/" + serverFileName;
            // The download goes to a temporary file in localDir, then is moved to its final name.
            string fileName = localDir + "\\" + serverFileName + ".tmp";

            FtpWebRequest reqFTP = GetRequest(uri, username, password);
            reqFTP.Method = WebRequestMethods.Ftp.DownloadFile;
            // 指定数据传输类型 
            reqFTP.UseBinary = true;
            // Active mode. The response is requested before the try, so a refused login or a
            // missing server file throws to the caller with nothing written locally.
            reqFTP.UsePassive = false;
            // 响应  
            FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
            // Inside this try the .tmp file is opened with CreateNew, which throws if a file of
            // that name is left from an earlier run; the finally still closes the response.
            try
            {
                // 获取从FTP服务器端返回的数据响应流 
                using (Stream ftpStream = response.GetResponseStream())
                {
                    // 打开一个本地文件流 
                    using (FileStream fileStream = new FileStream(fileName, FileMode.CreateNew))
                    {
                        try
                        {
                            //设置缓冲区大小
                            byte[] bufferSize = new byte[2048];
                            int readerLength = 0;
                            // Writes every chunk, including the final zero-length one, and stops
                            // when Read returns 0, which marks the end of the server data.
                            do
                            {   //从响应流中读取数据写入到本地文件流中
                                readerLength = ftpStream.Read(bufferSize, 0, bufferSize.Length);
                                fileStream.Write(bufferSize, 0, readerLength);
                            } while (readerLength != 0);
                            ftpStream.Close();
                            fileStream.Flush();
                            fileStream.Close();
                        }
                        catch (Exception)
                        {
                            // A failed copy removes the partial .tmp file before rethrowing, so no
                            // half-written file remains under either name.
                            fileStream.Close();
                            File.Delete(fileName);
                            throw;
                        }
                    }
                    ftpStream.Close();
                }
                response.Close();
            }
            finally
            {
                // Closing the response again is harmless and also covers the rethrow path above.
                response.Close();
            }
            try
            {
                // File.Delete does nothing when the target is absent, so the first download of a
                // name works and an existing local file is replaced.
                File.Delete(localDir + "\\" + serverFileName);
                File.Move(fileName, localDir + "\\" + serverFileName);

                reqFTP = null;
                // After the local move the server copy is deleted, so each successful download
                // consumes the file on the server.
                reqFTP = GetRequest(uri, username, password);
                reqFTP.Method = WebRequestMethods.Ftp.DeleteFile;
                reqFTP.GetResponse();
            }
            catch (Exception)
            {
                // Errors in the replace-and-delete step are swallowed. If the move worked but the
                // server delete failed, there is no .tmp left to delete, the local file stays, and
                // the server file remains for the next download.
                File.Delete(fileName);
            }
            reqFTP = null;
        }
        #endregion

        #region Order Tools

        /// <summary>
        /// 根据uri,serverPath获取服务器上存储的文件列表
        /// </summary>
        /// <param name="hostname"></param>
        /// <param name="targetDir">服务器上存储目录,与hostname一起构成完成路径</param>
        /// <param name="username">服务器访问时的登陆账号</param>
        /// <param name="password">服务器访问时的登陆密码</param>
        /// <param name="SearchPattern">指定搜寻的文件格式</param>
        /// <returns></returns>
        public static List<string> ListDirectory(string targetDir, string hostname, string username,
            string password, string SearchPattern)
        {
            // Returns names from an NLST of targetDir filtered by SearchPattern: an empty list
            // when nothing matches, and null on any failure, since the bare catch hides the
            // exception.
            List<string> result = new List<string>();
            try
            {
                // An empty SearchPattern leaves a trailing slash and lists the whole folder; a
                // pattern such as *.xml relies on the server to do the filtering.
                string target = "FTP://" + hostname + "/" + targetDir +
                   "/" + SearchPattern; //SearchPattern为指定需要寻找的文件，如果不指定则读取全部
                FtpWebRequest reqFTP = GetRequest(target, username, password);
                reqFTP.Method = WebRequestMethods.Ftp.ListDirectory;
                reqFTP.UsePassive = true;
                reqFTP.UseBinary = true;
                string content = GetStringResponse(reqFTP);
                // Line breaks are turned into \r before splitting: "a\r\nb\r\n" becomes a and b. A
                // reply ending in a lone \n, such as "a\nb\n", only becomes "a\rb\r" after the
                // trim has run, so the split yields a, b and an empty entry.
                content = content.Replace("\r\n", "\r").TrimEnd('\r');
                content = content.Replace("\n", "\r");
                if (content != string.Empty)
                {
                    result.AddRange(content.Split('\r'));
                }
                return result;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// 获取FTP目录下的文件以及目录列表
        /// </summary>
        /// <param name="ftp"></param>
        /// <returns></returns>
        private static string GetStringResponse(FtpWebRequest ftp)
        {
            // 定义变量
            string result = "";
            // 使用FTP处理文件
            using (FtpWebResponse response = (FtpWebResponse)ftp.GetResponse())
            {
                long size = response.ContentLength;
                using (Stream datastream = response.GetResponseStream())
                {
                    // Encoding.Default is the system ANSI code page on .NET Framework, so
                    // non-ASCII names decode correctly only if the server sends that code page.
                    using (StreamReader sr = new StreamReader(datastream, Encoding.Default))
                    {
                        result = sr.ReadToEnd();
                        sr.Close();
                    }
                    datastream.Close();
                }
                response.Close();
            }
            return result;
        }
        #endregion

        #region FtpMethod
        /// <summary>
        /// 在FTP服务器上面创建目录
        /// </summary>
        /// <param name="dirName">名称</param>
        /// <param name="ftpHostIP">IP</param>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        public void MakeDir(string dirName, string ftpHostIP, string username, string password)
        {
            // Instance overload: dirName is relative to the host root and every failure, including
            // an already existing folder, is swallowed. GetFileSystemInfos calls this one.
            try
            {
                //使用这个FTP URI 创建文件夹
                string Uri = "ftp://" + ftpHostIP + "/" + dirName;
                //构建链接
                FtpWebRequest Ftp = GetRequest(Uri, username, password);
                //指定这个是文件夹
                Ftp.Method = WebRequestMethods.Ftp.MakeDirectory;
                //释放
                FtpWebResponse FtpStreamResponse = (FtpWebResponse)Ftp.GetResponse();
                FtpStreamResponse.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 在FTP服务器上面创建目录
        /// </summary>
        /// <param name="dirName">名称</param>
        /// <param name="ftpHostIP">IP</param>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        public static void ftpMakeDir(string dirName, string ftpHostIP, string username, string password)
        {
            // Here dirName is the complete URI, as UploadFile passes it, and all errors are
            // swallowed.
            try
            {
                //构建链接
                FtpWebRequest Ftp = GetRequest(dirName, username, password);
                //指定这个是文件夹
                Ftp.Method = WebRequestMethods.Ftp.MakeDirectory;
                //释放
                FtpWebResponse FtpStreamResponse = (FtpWebResponse)Ftp.GetResponse();
                FtpStreamResponse.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 在FTP服务器上删除文件夹
        /// </summary>
        /// <param name="dirName">名称</param>
        /// <param name="ftpHostIP">IP</param>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        public void delDir(string dirName, string ftpHostIP, string username, string password)
        {
            // dirName is relative to the host root; errors are swallowed, so a refused removal
            // looks the same as success.
            try
            {
                //使用这个FTP URI 删除文件夹
                string Uri = "ftp://" + ftpHostIP + "/" + dirName;
                //构建链接
                FtpWebRequest Ftp = GetRequest(Uri, username, password);
                //指定这个是文件夹
                Ftp.Method = WebRequestMethods.Ftp.RemoveDirectory;
                //释放
                FtpWebResponse FtpStreamResponse = (FtpWebResponse)Ftp.GetResponse();
                FtpStreamResponse.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 重命名FTP服务器上面的文件
        /// </summary>
        /// <param name="currentFilename">名称+路径</param>
        /// <param name="newFilename">名称</param>
        /// <param name="ftpServerIP">IP</param>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        public void Rename(string currentFilename, string newFilename, string ftpServerIP, string username, string password)
        {
            // Only the file-name part of currentFilename is used, so the request targets the
            // server root: Control/a.xml renames /a.xml. Errors are swallowed.
            try
            {
                //建立基础类
                FileInfo fileInf = new FileInfo(currentFilename);
                //业务URI
                string uri = "ftp://" + ftpServerIP + "/" + fileInf.Name;
                //构建连接
                FtpWebRequest ftp = GetRequest(uri, username, password);
                //需要指定这个为重命名操作方法
                ftp.Method = WebRequestMethods.Ftp.Rename;
                //指定新的文件名称，此处文件名加路径和没加路径都可以
                ftp.RenameTo = newFilename;
                //指定操作
                FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();
                response.Close();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// 建立一个常规的FTP,该FTP只有基础属性
        /// </summary>
        /// <param name="URI"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        private static FtpWebRequest GetRequest(string URI, string username, string password)
        {
            //根据服务器信息FtpWebRequest创建类的对象
            FtpWebRequest result = (FtpWebRequest)WebRequest.Create(URI);
            //提供身份验证信息
            result.Credentials = new NetworkCredential(username, password);
            //设置请求完成之后是否保持到FTP服务器的控制连接，默认值为true
            result.KeepAlive = false;
            return result;
        }
        #region C#向FTP服务上传目录下的所有子目录和文件
        /// <summary>
        /// 获取文件信息,并将文件信息(包括底层目录)上传
        /// </summary>
        /// <param name="FileName"></param>
        private void GetFileSystemInfos(FileSystemInfo file, string FileName)
        {
            // Walks a local folder tree recursively, with FileName as the name of the top folder
            // that anchors every server path. The top folder is created on the server only when a
            // listing of its name fails.
            string FilePath = file.Name;
            if (!ftpIsExistsFile(FilePath, FTP_SERVER_IP, FTP_USER_NAME, FTP_PWD))
            {
                if (file.Name.Equals(FileName))
                {//如果文件服务器上没有该文件夹则创建目录
                    MakeDir(FilePath, FTP_SERVER_IP, FTP_USER_NAME, FTP_PWD);
                }
            }
            // Returns for a missing path and for plain files, so only folders are walked.
            if (!file.Exists)
                return;

            //当做目录处理
            var f = file as DirectoryInfo;
            if (null == f)
                return;

            //判断底目录还是存在的item获取值
            FileSystemInfo[] array = f.GetFileSystemInfos();
            System.Text.RegularExpressions.Match mc;
            DirectoryInfo dir;
            for (int i = 0; i < array.Length; i++)
            {
                var subFile = array[i] as FileInfo;
                if (subFile != null) //文件
                {
                    dir = subFile.Directory; //FileName ->目录名,str(value n-1)
                    string str = dir.Name;
                    // Files directly inside a folder named FileName go to a server folder named
                    // after that folder; UploadFile takes it as "/name/", after the host name.
                    if (FileName.Equals(str))
                    {
                        // UploadFile adds the month folder and timestamp and deletes each local
                        // file once it is uploaded, so the walk empties the local tree of files.
                        UploadFile(subFile, "/" + str + "/", FTP_SERVER_IP, FTP_USER_NAME, FTP_PWD);
                    }
                    else
                    {
                        // For deeper files the server folder is the part of the full path from
                        // FileName to the parent folder name: FileName Data and path
                        // C:\x\Data\sub\f.txt give Data\sub. The + repeats the last character of
                        // FileName and .* is greedy; FileName is read as a pattern, so a dot in it
                        // matches any character, and no match gives an empty folder.
                        mc = System.Text.RegularExpressions.Regex.Match(array[i].FullName, FileName + "+.*" + str);
                        UploadFile(subFile, "/" + mc.ToString() + "/", FTP_SERVER_IP, FTP_USER_NAME, FTP_PWD);
                    }
                }
                else //目录
                {
                    string[] strArray = array[i].FullName.Split('\\');
                    string subFilePath1 = array[i].Name;
                    // Each subfolder is created from the same matched path before recursing into
                    // it, so a folder request always precedes the uploads inside it.
                    mc = System.Text.RegularExpressions.Regex.Match(array[i].FullName, FileName + "+.*" + subFilePath1);
                    MakeDir(mc.ToString(), FTP_SERVER_IP, FTP_USER_NAME, FTP_PWD);
                    GetFileSystemInfos(array[i], FileName);
                }
            }
        }
        #endregion
        #region Judge
        private bool ftpIsExistsFile(string dirName, string ftpHostIP, string username, string password)
        {
            // A path counts as present when a name listing of it succeeds; any exception, not only
            // a missing path, gives false.
            bool flag = true;
            try
            {
                string Uri = "ftp://" + ftpHostIP + "/" + dirName;
                //构建链接
                FtpWebRequest ftp = GetRequest(Uri, username, password);
                ftp.Method = WebRequestMethods.Ftp.ListDirectory;
                //释放
                FtpWebResponse ftpStreamResponse = (FtpWebResponse)ftp.GetResponse();
                ftpStreamResponse.Close();
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        public static bool ftpIsExistsDir(string dirName, string ftpHostIP, string username, string password)
        {
            // Same test as ftpIsExistsFile, but dirName is a complete URI, as UploadFile passes
            // the month folder.
            bool flag = true;
            try
            {
                //构建链接
                FtpWebRequest ftp = GetRequest(dirName, username, password);
                ftp.Method = WebRequestMethods.Ftp.ListDirectory;
                //释放
                FtpWebResponse ftpStreamResponse = (FtpWebResponse)ftp.GetResponse();
                ftpStreamResponse.Close();
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }
        #endregion
        #endregion
    }
}
