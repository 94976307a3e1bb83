/*
 * Opens a PDF help document in the chosen language from BaseAtt.HelpDocumentPath by starting it as
 * a process. Both methods share one static process handle, so opening any document first kills a
 * viewer this class started earlier that is still running. When the file is missing, each method
 * returns false without touching that earlier viewer.
 */
using System.Diagnostics;
using System.IO;
using BaseLib;

namespace JalvoDex.Utiles
{
    public class HelpDocument
    {
        /// <summary>
        /// Last process started by either method; null until the first successful open.
        /// </summary>
        static Process OpenSaveFileProc;
        /// <summary>
        /// 打开isp通讯帮助文档
        /// </summary>
        /// <param name="Language"></param>
        /// <returns></returns>
        public static bool openIspToolHelpDocument(LANGUAGE Language)
        {
            // A language other than CHINESE or ENGLISH leaves the path empty, File.Exists fails and the
            // method returns false.
            string filepath = "";

            if (Language == LANGUAGE.CHINESE)
            {
                filepath = BaseAtt.HelpDocumentPath + "\\Instructions_for_using_ISPTool.pdf";
            }
            else if (Language == LANGUAGE.ENGLISH)
            {
                filepath = BaseAtt.HelpDocumentPath + "\\Instructions_for_using_ISPTool_English.pdf";
            }

            if (!File.Exists(filepath))
            {
                return false;
            }

            // Kills only a process that exists and has not exited; Process.Start can return null
            // when no new process is started, and the null check covers that on the next call.
            if (null != OpenSaveFileProc && true != OpenSaveFileProc.HasExited) OpenSaveFileProc.Kill();
            OpenSaveFileProc = Process.Start(filepath);
            return true;
        }
        /// <summary>
        /// 打开ota开发工具帮助文档
        /// </summary>
        /// <param name="Language"></param>
        /// <returns></returns>
        public static bool openOtaHelpDocument(LANGUAGE Language)
        {
            // Same language choice and missing-file rule as the ISP method, with the OTA tool's
            // file names.
            string filepath = "";

            if (Language == LANGUAGE.CHINESE)
            {
                filepath = BaseAtt.HelpDocumentPath + "\\Instructions_for_using_Mimedor_OTA_development_tool.pdf";
            }
            else if (Language == LANGUAGE.ENGLISH)
            {
                filepath = BaseAtt.HelpDocumentPath + "\\Instructions_for_using_Mimedor_OTA_development_tool_English.pdf";
            }

            if (!File.Exists(filepath))
            {
                return false;
            }

            if (null != OpenSaveFileProc && true != OpenSaveFileProc.HasExited) OpenSaveFileProc.Kill();
            OpenSaveFileProc = Process.Start(filepath);
            return true;
        }
    }

}
