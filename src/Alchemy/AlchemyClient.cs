/*
 * Wraps one AdvAlchemy server and a cache of opened databases behind calls that report failure
 * through a shared error text. Any call that takes a database name goes through SelectDatabase,
 * which loads the server on first use through CheckAlchemy(true) and then reuses the cached
 * Database for that name. Slash or backslash paths are split by SplitPath. AddItem uses the parts
 * to create missing folders, and NavigateToItem uses them to walk existing ones. m_sError is
 * written only on failure, so after later successes it still holds the last failure's text.
 * SetDefaultHomeServer must run before the first load, or LoadAlchemy passes "" to the server.
 */
using System;
using System.Collections.Generic;

namespace Alchemy
{
    /// <summary>
    /// SylaRio's client for the Alchemy server's API (AdvAlchemy). Every call returns false (or
    /// null) on failure and keeps the reason for GetError. sServer, sUser and sPassword are "" for
    /// the home server, the only server this client reaches.
    /// </summary>
    public class AlchemyClient
    {
        /// <summary>
        /// Used only in the text of a load failure.
        /// </summary>
        private Alchemy.auLicense m_eLicense;
        private string m_sHomeServer = "";
        private string m_sError = "";
        private AdvAlchemy.Server m_oServer = null;
        /// <summary>
        /// Keyed case-insensitively, so "Invoices" and "INVOICES" share one opened Database.
        /// </summary>
        private Dictionary<string, AdvAlchemy.Database> m_aDatabases = new Dictionary<string, AdvAlchemy.Database>(StringComparer.OrdinalIgnoreCase);

        public AlchemyClient(Alchemy.auLicense eLicense)
        {
            m_eLicense = eLicense;
        }

        //Points the client at the local home server
        public void SetDefaultHomeServer()
        {
            m_sHomeServer = AdvAlchemy.Server.DefaultHomeFolder();
        }

        public bool IsAlchemyLoaded()
        {
            return m_oServer != null;
        }

        public bool LoadAlchemy()
        {
            try
            {
                // A new Server replaces any earlier one but leaves m_aDatabases holding databases
                // opened from the old one.
                m_oServer = new AdvAlchemy.Server(m_sHomeServer);
                return true;
            }
            catch (Exception oExc)
            {
                m_sError = "Error loading Alchemy (" + m_eLicense.ToString() + " licence): " + oExc.Message;
                return false;
            }
        }

        //Checks that Alchemy is loaded, and loads it when bLoad is set
        public bool CheckAlchemy(bool bLoad)
        {
            // Checked first so that repeated calls never load the server twice.
            if (IsAlchemyLoaded()) return true;
            if (bLoad) return LoadAlchemy();

            m_sError = "Alchemy is not loaded";
            return false;
        }

        public string GetError()
        {
            return m_sError;
        }

        //Opens a database; it stays selected until DeselectDatabases
        public bool SelectDatabase(string sDatabase, ref AdvAlchemy.Database oDatabase)
        {
            try
            {
                if (!CheckAlchemy(true)) return false;

                // On a hit the cached object is handed back. On a miss TryGetValue sets oDatabase
                // to null and OpenDatabase fills it. If OpenDatabase throws, nothing is cached and
                // the next call tries again.
                if (!m_aDatabases.TryGetValue(sDatabase, out oDatabase))
                {
                    oDatabase = m_oServer.OpenDatabase(sDatabase);
                    m_aDatabases[sDatabase] = oDatabase;
                }
                return true;
            }
            catch (Exception oExc)
            {
                m_sError = oExc.Message;
                return false;
            }
        }

        public void DeselectDatabases()
        {
            // Only drops the cached references; the next SelectDatabase opens the database again.
            m_aDatabases.Clear();
        }

        /// <summary>
        /// Adds sFile as a document at sDBPath, such as \Invoices\2026\a.pdf (either separator),
        /// making the folders on its way, and hands back its ID. sProfile is not used by this client.
        /// </summary>
        public bool AddItem(string sDatabase, string sServer, string sUser, string sPassword, string sFile, string sDBPath,
                            string sDescription, ref int nID, string sProfile)
        {
            try
            {
                AdvAlchemy.Database oDatabase = null;
                if (!SelectDatabase(sDatabase, ref oDatabase)) return false;

                // "\Invoices\2026\a.pdf" gives ["Invoices", "2026", "a.pdf"]. Leading, trailing or
                // doubled separators add no empty parts, so a path of separators alone gives zero
                // parts.
                string[] aParts = SplitPath(sDBPath);
                if (aParts.Length == 0)
                {
                    m_sError = "No document name in path: " + sDBPath;
                    return false;
                }

                AdvAlchemy.Item oFolder = oDatabase.Root;
                // Every part but the last is a folder. A child found by FindChild is reused;
                // otherwise AddFolder makes it under the current folder. Folders made here stay
                // even if AddDocument then fails.
                for (int nIndex = 0; nIndex < aParts.Length - 1; nIndex++)
                {
                    AdvAlchemy.Item oChild = oFolder.FindChild(aParts[nIndex]);
                    oFolder = oChild != null ? oChild : oDatabase.AddFolder(oFolder, aParts[nIndex]);
                }

                // nID is written only when the document was added.
                nID = oDatabase.AddDocument(oFolder, aParts[aParts.Length - 1], sFile, sDescription).ID;
                return true;
            }
            catch (Exception oExc)
            {
                m_sError = oExc.Message;
                return false;
            }
        }

        public AdvAlchemy.Item GetItemByDatabaseAndID(string sDatabase, int nID)
        {
            AdvAlchemy.Database oDatabase = null;
            if (!SelectDatabase(sDatabase, ref oDatabase)) return null;

            AdvAlchemy.Item oItem = oDatabase.GetItem(nID);
            // The null is still returned, so callers must check it. Exceptions from GetItem are
            // not caught here.
            if (oItem == null) m_sError = "Item " + nID + " not found in database " + sDatabase;
            return oItem;
        }

        public bool PutFieldValue(ref AdvAlchemy.Item oItem, string sName, string sValue)
        {
            try
            {
                // oItem is passed by ref but never reassigned; the change is made on the item
                // itself.
                oItem.SetFieldValue(sName, sValue);
                return true;
            }
            catch (Exception oExc)
            {
                m_sError = "Error setting field " + sName + ": " + oExc.Message;
                return false;
            }
        }

        public bool OcrItem(ref AdvAlchemy.Item oItem)
        {
            try
            {
                oItem.Ocr();
                return true;
            }
            catch (Exception oExc)
            {
                m_sError = "Error OCR'ing item: " + oExc.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds the documents added or changed since the last build. The server builds at once,
        /// so nOptions and bWait change nothing here.
        /// </summary>
        public bool Build(string sDatabase, string sServer, string sUser, string sPassword, int nOptions, bool bWait)
        {
            try
            {
                AdvAlchemy.Database oDatabase = null;
                if (!SelectDatabase(sDatabase, ref oDatabase)) return false;

                oDatabase.Build();
                return true;
            }
            catch (Exception oExc)
            {
                m_sError = "Error building database " + sDatabase + ": " + oExc.Message;
                return false;
            }
        }

        public bool PurgeDatabase(string sDatabase, bool bBuildFiles, bool bScannedFiles, ref int nBuildFilesDeleted, ref double nBuildFilesSize,
                                  ref int nScannedFilesDeleted, ref double nScannedFilesSize)
        {
            try
            {
                AdvAlchemy.Database oDatabase = null;
                if (!SelectDatabase(sDatabase, ref oDatabase)) return false;

                long nBuildBytes, nScannedBytes;
                // The counts go straight into the caller's ints. The byte totals come back as long
                // and are copied into the double parameters unchanged, so 1048576 bytes becomes
                // 1048576.0 and is still in bytes.
                oDatabase.Purge(bBuildFiles, bScannedFiles, out nBuildFilesDeleted, out nBuildBytes, out nScannedFilesDeleted, out nScannedBytes);
                nBuildFilesSize = nBuildBytes;
                nScannedFilesSize = nScannedBytes;
                return true;
            }
            catch (Exception oExc)
            {
                m_sError = "Error purging database " + sDatabase + ": " + oExc.Message;
                return false;
            }
        }

        //Walks sPath, from its part nStartPart on, down from oItem
        public bool NavigateToItem(ref AdvAlchemy.Item oItem, string sPath, int nStartPart)
        {
            AdvAlchemy.Item oCurrent = oItem;
            string[] aParts = SplitPath(sPath);

            // Parts before nStartPart are skipped. For "\Invoices\2026\a.pdf" with nStartPart 1,
            // the walk looks up "2026" then "a.pdf" under oItem. When nStartPart is at or past the
            // part count, the loop does not run and the call succeeds with oItem unchanged.
            for (int nIndex = nStartPart; nIndex < aParts.Length; nIndex++)
            {
                oCurrent = oCurrent.FindChild(aParts[nIndex]);
                if (oCurrent == null)
                {
                    m_sError = "Item '" + aParts[nIndex] + "' not found in path " + sPath;
                    return false;
                }
            }
            // oItem is replaced only when every part was found, so on failure the caller keeps its
            // starting item.
            oItem = oCurrent;
            return true;
        }

        private static string[] SplitPath(string sPath)
        {
            // A null path is treated as empty and so yields no parts.
            return (sPath ?? "").Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
