using System;
using System.Net.Sockets;

namespace LogServer
{
    public static class ClientLogServer
    {
        static eLogType m_eLogLevel = eLogType.Debug;

        //Sets the level below which PrisaVel.Log writes nothing to its file
        public static bool SetLogLevel(eLogType eLogLevel)
        {
            m_eLogLevel = eLogLevel;
            return true;
        }

        public static eLogType GetLogLevel()
        {
            return m_eLogLevel;
        }

        /// <summary>
        /// Sends one message to the log server at sIP:nPort as one line of text over TCP:
        /// "logname;date;type;application;user;"message"". Returns false with sError set when the
        /// server can't be reached.
        /// </summary>
        public static bool LogMessage(string sIP, int nPort, string sLogServerName, eLogType eType, string sApplication,
                                      string sUser, string sMessage, ref string sError)
        {
            try
            {
                string sLine = sLogServerName + ";" + DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + ";" + eType.ToString() + ";" +
                               sApplication + ";" + sUser + ";\"" + sMessage.Replace("\r", " ").Replace("\n", " ") + "\"\n";
                byte[] aData = System.Text.Encoding.UTF8.GetBytes(sLine);

                using (TcpClient oClient = new TcpClient(sIP, nPort))
                {
                    oClient.GetStream().Write(aData, 0, aData.Length);
                }
                return true;
            }
            catch (Exception oExc)
            {
                sError = "Error sending to log server " + sIP + ":" + nPort + ": " + oExc.Message;
                return false;
            }
        }
    }
}
