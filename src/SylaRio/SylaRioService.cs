/*
 * Runs the watch folders as a Windows service. OnStart loads the settings, points the PrisaVel log
 * at the configured server and level, and prepares one FolderHandler for the working folder and
 * Alchemy licence. It then starts a one-shot timer, and each OnTimer pass walks the folders in
 * their saved order and re-arms the timer at its end. OnStop sets m_bStopped, so a running pass
 * stops before its next folder and no further pass is scheduled.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;

namespace SylaRio
{
    /// <summary>
    /// The service: every nTimer seconds it hands each enabled watch folder to the FolderHandler,
    /// one pass at a time.
    /// </summary>
    public class SylaRioService : ServiceBase
    {
        private ApplicationData m_Application = new ApplicationData();
        private List<FolderData> m_aFolders = new List<FolderData>();
        private FolderHandler m_FolderHandler = null;
        private System.Timers.Timer m_Timer = null;
        /// <summary>
        /// Written by OnStop on the service thread and read by OnTimer on a timer thread; volatile
        /// makes the reads see the latest value.
        /// </summary>
        private volatile bool m_bStopped = false;

        public SylaRioService()
        {
            ServiceName = "SylaRio";
        }

        protected override void OnStart(string[] args)
        {
            ImportFunctions.LoadSettings(ref m_Application, ref m_aFolders);

            PrisaVel.Log.m_sLogServer_IP = m_Application.sLogServer_IP;
            int nPort;
            // A port that does not parse as an integer leaves the log's port as it was.
            if (int.TryParse(m_Application.sLogServer_Port, out nPort)) PrisaVel.Log.m_nLogServer_Port = nPort;
            PrisaVel.Log.m_sLogServer_Name = m_Application.sLogServer_Name;
            PrisaVel.Log.m_sApplication = "SylaRio";
            PrisaVel.Log.SetLogLevel(m_Application.eLogServer_Level);
            PrisaVel.Log.WriteLog(LogServer.eLogType.Information, "SylaRio service started with " + m_aFolders.Count + " watch folders");

            m_FolderHandler = new FolderHandler();
            m_FolderHandler.m_sWorkingFolder = m_Application.sWorkingFolder;
            m_FolderHandler.Init(m_Application.eAlchemyLicense);

            m_bStopped = false;
            // AutoReset is off and the timer is started again after each pass, so two passes never run at once.
            m_Timer = new System.Timers.Timer(m_Application.nTimer * 1000);
            m_Timer.AutoReset = false;
            m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimer);
            m_Timer.Start();
        }

        private void OnTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                foreach (FolderData Data in m_aFolders)
                {
                    // Checked before each folder, so stopping lets the folder in progress finish
                    // and skips the rest.
                    if (m_bStopped) break;
                    if (Data.bEnabled) m_FolderHandler.HandleFolder(Data);
                }
            }
            catch (Exception oExc)
            {
                // An exception ends the pass at that folder; the next pass starts again from the
                // first folder.
                PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error handling the watch folders: " + oExc.Message);
            }
            finally
            {
                // Re-armed in finally, so a pass that failed is still followed by another unless
                // the service is stopping.
                if (!m_bStopped) m_Timer.Start();
            }
        }

        protected override void OnStop()
        {
            m_bStopped = true;
            if (m_Timer != null) m_Timer.Stop();
            PrisaVel.Log.WriteLog(LogServer.eLogType.Information, "SylaRio service stopped");
        }
    }
}
