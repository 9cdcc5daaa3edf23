using System.Diagnostics;

namespace EventViewer
{
    public class EventLogger
    {
        const string m_sSource = "SylaRio";

        /// <summary>
        /// Writes the message to the Application event log under the source "SylaRio", creating
        /// the source when it is missing. Never throws; returns false when nothing could be written.
        /// </summary>
        public static bool LogEvent(string sMessage, EventLogEntryType eType)
        {
            try
            {
                if (!EventLog.SourceExists(m_sSource))
                {
                    EventLog.CreateEventSource(m_sSource, "Application");
                }
                EventLog.WriteEntry(m_sSource, sMessage, eType);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
