using System;
using System.IO;
using System.Web;

namespace PrisaVel
{
    public class Log
    {
        public static string m_sLogServer_IP = "";
        public static int m_nLogServer_Port = 5050;
        public static string m_sLogServer_Name = "";
        public static string m_sApplication = "";
        public static string m_sUser = "";

        static string sFilename = "";
        static readonly object m_Lock = new object();
        static int nSizeCounter = 0;

        //Sets the loglevel of this application
        public static bool SetLogLevel(LogServer.eLogType eLogLevel)
        {
            if (string.IsNullOrEmpty(sFilename) == true)
            {
                string sDllFilename, sDllFolder;

                sDllFilename = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                sDllFolder = Path.GetDirectoryName(sDllFilename);

                sFilename = Path.Combine(sDllFolder, Path.GetFileNameWithoutExtension(sDllFilename) + ".log");
                // CodeBase is a file: URI, so this strips the prefix that Path.GetDirectoryName
                // leaves behind: "file:\" on Windows, "file:" before the rooted path under Mono.
                sFilename = sFilename.Replace(@"file:\", "").Replace("file:", ""); //handle link/UNC
            }

            return LogServer.ClientLogServer.SetLogLevel(eLogLevel);
        }

        public static bool WriteLog(LogServer.eLogType MessageType, string sMessage)
        {
            string sError;
            sError = "";

            return WriteLog(MessageType, m_sUser, sMessage, ref sError);
        }

        public static bool WriteLog(LogServer.eLogType MessageType, string sUser, string sMessage, ref string sError)
        {
            bool bRes;
            try
            {
                // All writers are serialised through this one lock.
                lock (m_Lock)
                {
                    // An empty server IP means logging goes to the local file; otherwise every
                    // message is sent to the log server, and the size limit does not apply.
                    if (string.IsNullOrEmpty(m_sLogServer_IP) == true)
                    {
                        //Writing log to file
                        if (LogServer.ClientLogServer.GetLogLevel() > MessageType)
                        {
                            return true;
                        }

                        // The file size is checked only about once every 51 writes to avoid a disk
                        // stat on each line. When the file is over 10 MB it is renamed to .bak,
                        // replacing any earlier .bak, so at most two files are kept.
                        if (nSizeCounter <= 0)
                        {
                            //Move if file is too big
                            if (File.Exists(sFilename) == true)
                            {
                                FileInfo oFileInfo = new FileInfo(sFilename);
                                if (oFileInfo.Length > 10 * 1024 * 1024)
                                {
                                    if (File.Exists(sFilename + ".bak") == true) File.Delete(sFilename + ".bak");
                                    File.Move(sFilename, sFilename + ".bak");
                                }
                            }
                            nSizeCounter = 50;
                        }
                        else
                        {
                            nSizeCounter--;
                        }

                        // Each line is written as "date;type;user;\"message\"". User and message
                        // are HTML-encoded, and line endings in the message are turned into spaces so
                        // every entry stays on one line.
                        string sLogMessage = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + ";" + MessageType.ToString() + ";" +
                                             HttpUtility.HtmlEncode(sUser) + ";\"" + HttpUtility.HtmlEncode(sMessage.Replace("\r\n", " ").Replace("\n", " ")) + "\"" + "\r\n";
                        File.AppendAllText(sFilename, sLogMessage);

                        bRes = true;
                    }
                    else
                    {
                        bRes = LogServer.ClientLogServer.LogMessage(m_sLogServer_IP, m_nLogServer_Port, m_sLogServer_Name,
                                                                    MessageType, m_sApplication, sUser, sMessage, ref sError);
                    }
                }
            }
            catch (Exception oExc)
            {
                sError = oExc.Message;
                bRes = false;
            }
            return bRes;
        }
    }
}
