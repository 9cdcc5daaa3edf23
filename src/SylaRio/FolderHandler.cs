/*
 * Moves files that match a filter out of a watch folder and feeds them into databases through one
 * shared static client, m_Alchemy. HandleFolder lists the matching files, creates a fresh
 * date-prefixed temp subfolder under the working folder, and moves each file into it. It then
 * dispatches on the watcher type: DoSimpleType adds the file as a single item, and
 * DoCommandFileType parses the file as XML and runs its import, build, purge or update commands.
 * Init must succeed first; it creates or reuses the client and sets the working folder. Client
 * calls are made while holding the static m_Lock, so all instances share one client and serialize
 * their database work.
 */
using System;
using System.Collections.Generic;

namespace SylaRio
{
    /// <summary>
    /// Each instance keeps its own init flag, working folder, license and list of leftover temp
    /// folders, while m_Lock and m_Alchemy are static and shared by every instance.
    /// </summary>
    class FolderHandler
    {
        /// <summary>
        /// Set only by a successful Init; HandleFolder refuses to process files it finds until
        /// then.
        /// </summary>
        private bool bInit = false;
        /// <summary>
        /// Can be set before Init; if still empty when Init runs, it becomes the system temp path.
        /// </summary>
        public string m_sWorkingFolder = "";

        /// <summary>
        /// Saved by Init so that the re-initialisation after repeated add failures reuses the same
        /// license.
        /// </summary>
        private Alchemy.auLicense m_License = Alchemy.auLicense.IndexStation;

        /// <summary>
        /// Paths of temp folders whose deletion threw an exception; CleanupOldTempFolders removes
        /// them later, and the Contains check before Add keeps entries unique.
        /// </summary>
        private System.Collections.ArrayList m_DeleteTempFolders = new System.Collections.ArrayList();

        public FolderHandler()
        {

        }

        /// <summary>
        /// Returns false when Init has not run, the client check fails, no temp folder can be
        /// created, or an exception escapes. Failures inside the type handlers are only logged, so
        /// the result stays true for them.
        /// </summary>
        public bool HandleFolder(FolderData Data)
        {

            try
            {

                // The list is a snapshot, so files that arrive later wait for the next call; a
                // missing watch folder throws here and ends up in the outer catch.
                string[] Files = System.IO.Directory.GetFiles(Data.sWatchFolder, Data.sFilter, Data.bSubDir ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly);

                string sTempFolder = "";

                // A temp folder is created only when there is work to do; an empty scan goes to
                // the cleanup branch instead.
                if (Files.Length > 0)
                {

                    // Because this check sits inside the non-empty branch, a scan that finds no
                    // files returns true even before Init has run.
                    if (!bInit)
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "FolderHandler::Init not called!");
                        return false;
                    }
                    lock (m_Lock)
                    {
                        if (!m_Alchemy.CheckAlchemy(true))
                        {
                            PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Alchemy not valid: " + m_Alchemy.GetError());
                            return false;
                        }
                    }

                    // Up to 10 attempts. Only an exception from CreateDirectory causes a retry,
                    // and each attempt draws a new random name.
                    bool bTempFolderCreated = false;
                    int nCount = 0;

                    do
                    {

                        nCount++;

                        // The name has the form yyyyMMdd_ followed by an 8.3 random name, placed
                        // directly under m_sWorkingFolder.
                        sTempFolder = System.IO.Path.Combine(m_sWorkingFolder, System.DateTime.Now.ToString("yyyyMMdd") + "_" + System.IO.Path.GetRandomFileName());
                        try
                        {
                            System.IO.Directory.CreateDirectory(sTempFolder);
                            bTempFolderCreated = true;
                        }
                        catch
                        {
                            
                        }

                        if (bTempFolderCreated) break;

                    } while (nCount < 10);

                    if (!bTempFolderCreated)
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error creating temp folder in working folder: " + m_sWorkingFolder);
                        return false;
                    }
                }
                else
                {
                    // Folders that failed to delete earlier are retried only on scans that find no
                    // files; the return value is ignored.
                    CleanupOldTempFolders();
                }



                // When no files were found, this loop does nothing and sTempFolder stays empty, so
                // the delete block below is skipped.
                foreach (string sFile in Files)
                {
                    // Skips any file that disappeared between the listing and now; nothing is
                    // logged for it.
                    if (System.IO.File.Exists(sFile))
                    {

                        string sNewFile = System.IO.Path.Combine(sTempFolder, System.IO.Path.GetFileName(sFile));

                        int nCnt = 0;
                        // With a subdirectory search, two files named a.pdf from different
                        // subfolders end up in the same temp folder. The second becomes a(1).pdf
                        // and a third becomes a(2).pdf.
                        while (System.IO.File.Exists(sNewFile))
                        {
                            nCnt++;
                            sNewFile = System.IO.Path.Combine(sTempFolder, System.IO.Path.GetFileNameWithoutExtension(sFile) + "(" + nCnt.ToString() + ")" + System.IO.Path.GetExtension(sFile));
                        }

                        PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Move file: " + sFile + " -> " + sNewFile);
                        // Moving the file takes it out of the watch folder, so the next scan does
                        // not pick it up again, even if the handler below fails.
                        System.IO.File.Move(sFile, sNewFile);

                        // Watcher types other than these two leave the moved file in the temp
                        // folder untouched.
                        switch (Data.Type)
                        {
                            case eWatcherType.Simple:
                                if (DoSimpleType(Data, sNewFile, sTempFolder))
                                {
                                    PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Imported successfully: " + sNewFile);
                                }
                                break;
                            case eWatcherType.CommandFile:
                                // The original path is passed along so that bare file names in
                                // import commands resolve against the folder the command file came
                                // from.
                                if (DoCommandFileType(Data, sFile, sNewFile, sTempFolder))
                                {
                                    PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Done successfull: " + sFile);
                                }
                                break;
                        }

                    }
                }

                if (!string.IsNullOrEmpty(sTempFolder))
                {
                    try
                    {
                        // Non-recursive delete: this throws while any file remains, such as a
                        // command file that failed or an import that was not marked for deletion.
                        System.IO.Directory.Delete(sTempFolder, false);
                    }
                    catch
                    {
                        try
                        {
                            // After a short pause, the folder is deleted only if its top level is
                            // empty. A folder that still holds files is left in place without
                            // being queued; only an exception here adds it to m_DeleteTempFolders.
                            System.Threading.Thread.Sleep(100);
                            string[] aTempFiles = System.IO.Directory.GetFiles(sTempFolder, "*.*", System.IO.SearchOption.TopDirectoryOnly);
                            if (aTempFiles != null && aTempFiles.Length == 0)
                                System.IO.Directory.Delete(sTempFolder, false);
                        }
                        catch (Exception e)
                        {
                            PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error deleting temp folder [" + sTempFolder + "]: " + e.Message);
                            if (!m_DeleteTempFolders.Contains(sTempFolder))
                                m_DeleteTempFolders.Add(sTempFolder);
                        }
                    }
                }
                                

                // True even when individual files failed in their handlers.
                return true;
            }
            catch (System.Exception ex)
            {
                PrisaVel.Log.WriteLog(LogServer.eLogType.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Retries each queued folder once per call. Entries whose folder no longer exists are
        /// dropped, and a delete that throws leaves its entry queued for the next call without
        /// logging.
        /// </summary>
        private bool CleanupOldTempFolders()
        {
            try
            {
                if (m_DeleteTempFolders.Count > 0)
                {
                    // Iterating from the end keeps RemoveAt from shifting entries not yet visited:
                    // with three entries, removing index 2 leaves indices 0 and 1 where they were.
                    for (int i = m_DeleteTempFolders.Count - 1; i >= 0; i--)
                    {
                        string sFolder = m_DeleteTempFolders[i].ToString();

                        if (!System.IO.Directory.Exists(sFolder))
                        {
                            m_DeleteTempFolders.RemoveAt(i);
                            continue;
                        }

                        try
                        {
                            System.IO.Directory.Delete(sFolder, false);
                            m_DeleteTempFolders.RemoveAt(i);
                        }
                        catch
                        {
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error in Cleanup Temp folders: " + e.Message);
                return false;
            }	
		}

        /// <summary>
        /// Static, so instances on different threads serialize every client call through this one
        /// lock.
        /// </summary>
        private static object m_Lock = new Object();

        /// <summary>
        /// Null until the first Init; the add-retry paths set it back to null so that Init builds a
        /// new client.
        /// </summary>
        public static Alchemy.AlchemyClient m_Alchemy = null;
        /// <summary>
        /// A later call updates m_License, but it reuses an existing client that was built with the
        /// earlier license; a new client is constructed only when m_Alchemy is null. On failure it
        /// returns false and leaves bInit as it was.
        /// </summary>
        public bool Init(Alchemy.auLicense eLicense)
        {
            try
            {
                lock (m_Lock)
                {
                    m_License = eLicense;

                    if (m_Alchemy == null)
                    {
                        m_Alchemy = new Alchemy.AlchemyClient(eLicense);
                    }

                    // Called on every Init, including when an existing client is reused.
                    m_Alchemy.SetDefaultHomeServer();

                    if (!m_Alchemy.IsAlchemyLoaded())
                    {
                        if (!m_Alchemy.LoadAlchemy())
                        {
                            PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error initializing Alchemy: " + m_Alchemy.GetError());
                            return false;
                        }
                    }
                        
                   

                    // Only fills in an empty value, so a folder set before Init is kept.
                    if (string.IsNullOrEmpty(m_sWorkingFolder))
                    {
                        m_sWorkingFolder = System.IO.Path.GetTempPath();
                    }

                    bInit = true;
                }

                return true;
            }
            catch (Exception ex)
            {
                PrisaVel.Log.WriteLog(LogServer.eLogType.Error, ex.Message);
                return false;
            }
        }

        /*Simple Type*/
        private bool DoSimpleType(FolderData Data, string sFile, string sTempFolder)
        {
            // Adds the file under a destination path built from the parsed DB folder plus the
            // file's name, with an empty description. The return value is true once the add
            // succeeds, even if OCR or build later fail.
            try
            {

                PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Start SimpleType for File: " + sFile);

                // The whole sequence holds the shared lock, including the retry sleeps, so other
                // instances wait up to about 11 seconds in the worst case.
                lock (m_Lock)
                {

                    int nID = -1;
                    bool bAdded = false;
                    int nTryCount = 0;

                    // Up to five attempts. After failed attempts 0 to 4, the sleeps are 100, 1100,
                    // 2100, 3100 and 4100 ms. After the fourth failure (nTryCount 3), the client
                    // is rebuilt before sleeping, so attempt 5 uses the new client.
                    do
                    {

                        if (!m_Alchemy.AddItem(Data.sDatabase, "", "", "", sFile, System.IO.Path.Combine(ParseFolder(Data.sDBFolder), System.IO.Path.GetFileName(sFile)), "", ref nID, null))
                        {

                            if (nTryCount == 3)
                            {
                                PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Re-Init Alchemy after multiple errors: " + m_Alchemy.GetError() + " File: " + sFile + " Database: " + Data.sDatabase);
                                m_Alchemy.DeselectDatabases();
                                // Nulling the static field makes Init construct a fresh client.
                                // The collection and the wait for finalizers run the old client's
                                // finalizers first. Init takes m_Lock again, which is fine because
                                // the same thread already holds it.
                                m_Alchemy = null;

                                GC.Collect();
                                GC.WaitForPendingFinalizers();

                                if (!Init(m_License))
                                {
                                    bAdded = false;
                                    break;
                                }
                            }

                            System.Threading.Thread.Sleep(100 + nTryCount * 1000);
                        }
                        else
                            bAdded = true;

                        nTryCount++;

                    } while (!bAdded && nTryCount < 5);

                    // Also treats a reported success as failure if no item ID came back.
                    if (!bAdded || nID == -1)
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error adding file to Alchemy database: " + m_Alchemy.GetError() + " File: " + sFile + " Database: " + Data.sDatabase);
                        return false;
                    }
                    else
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Information, "Imported File: " + System.IO.Path.GetFileName(sFile) + " Database: " + Data.sDatabase + " ItemID: " + nID);

                    // The item is fetched only when OCR is requested; OCR problems are logged but
                    // do not change the result.
                    if (bAdded && nID != -1 && Data.bOcrFiles)
                    {
                        AdvAlchemy.Item oItem = m_Alchemy.GetItemByDatabaseAndID(Data.sDatabase, nID);
                        if (null == oItem)
                        {
                            PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error getting Item from Alchemy database: " + m_Alchemy.GetError() + " File: " + sFile + " Database: " + Data.sDatabase + " Item ID: " + nID);
                        }
                        else
                        {
                            if (!m_Alchemy.OcrItem(ref oItem))
                            {
                                PrisaVel.Log.WriteLog(LogServer.eLogType.Error, m_Alchemy.GetError() + " Database: " + Data.sDatabase + " Item ID: " + nID);
                            }
                        }
                    }

                    bool bBuildSuccess = true;
                    // The final Build argument is false here, while the command-file handlers pass
                    // true.
                    if (Data.bBuildDatabase)
                    {
                        if (!m_Alchemy.Build(Data.sDatabase, "", "", "", 0, false))
                        {
                            PrisaVel.Log.WriteLog(LogServer.eLogType.Error, m_Alchemy.GetError() + " File: " + sFile);
                            bBuildSuccess = false;
                        }
                            
                    }


                    // The temp copy is deleted only when no build was requested or the build
                    // succeeded; otherwise it stays and keeps the temp folder from being deleted.
                    if (Data.bDeleteFiles)
                    {
                        if (bBuildSuccess)
                        {
                            try
                            {
                                System.IO.File.Delete(sFile);
                            }
                            catch (Exception e)
                            {
                                PrisaVel.Log.WriteLog(LogServer.eLogType.Error, e.Message + " File: " + sFile);
                            }
                        }
                    }


                }

                return true;
            }
            catch (Exception ex)
            {
                PrisaVel.Log.WriteLog(LogServer.eLogType.Error, ex.Message + " File: " + sFile);
                return false;
            }
        }

        /*Command File Type*/
        private bool DoCommandFileType(FolderData Data, string sOriginalFile, string sFile, string sTempFolder)
        {
            // Any exception, including one from loading XML that is not well-formed, returns false
            // and leaves the command file in the temp folder.
            try
            {
                PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Start CommandFileType for File: " + sFile);

                // With a subdirectory search, this is the subfolder the command file was found in,
                // not necessarily the watch folder root.
                string sSourceFolder = System.IO.Path.GetDirectoryName(sOriginalFile);

                System.Xml.XmlDocument oDoc = new System.Xml.XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                oDoc.XmlResolver = null;
                oDoc.Load(sFile);
                System.Xml.XmlElement oRoot = oDoc.DocumentElement;

                // The name is compared in lower case, so Commands and COMMANDS are both accepted.
                if (oRoot.Name.ToLower() != "commands")
                {
                    PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Invalid CommandFile: " + sFile + " 'Commands' expected!");
                    return false;
                }

                // Comment or text children also satisfy this check. If there are no Command
                // elements, nothing runs, bSuccess stays true and the file is deleted.
                if (!oRoot.HasChildNodes)
                {
                    PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Invalid CommandFile: " + sFile + " No commands specified!");
                    return false;
                }

                // The array is sized for all child nodes but filled only with Command elements.
                // For example, three children including one comment give nCommands 2, and the
                // resize below trims the array to 2.
                CommandFile.stCommand[] aCommands = new CommandFile.stCommand[oRoot.ChildNodes.Count];
                int nCommands = 0;

                for (int i = 0; i < oRoot.ChildNodes.Count; i++)
                {
                    try
                    {
                        System.Xml.XmlNode oNode = oRoot.ChildNodes[i];
                        if (null != oNode && oNode.Name.ToLower() == "command")
                        {
                            // One command that cannot be read aborts the whole file before any
                            // command runs.
                            if (!CommandFile.CommandFile.FillCommand(oNode, ref aCommands[nCommands]))
                                return false;
                            nCommands++;
                        }
                        else if (null == oNode)
                        {
                            PrisaVel.Log.WriteLog(LogServer.eLogType.Warning, "Invalid node in 'Commands' block. File: " + sFile + " 'Command' expected");
                        }
                        else
                        {
                            PrisaVel.Log.WriteLog(LogServer.eLogType.Warning, "Invalid node in 'Commands' block. File: " + sFile + " 'Command' expected, '" + oNode.Name + "' detected!");
                        }
                    }
                    catch (Exception e)
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Invalid CommandFile: " + e.Message);
                        return false;
                    }
                }


                System.Array.Resize(ref aCommands, nCommands);
                bool bSuccess = true;
                // Commands run in document order under the lock; a failed command does not stop
                // the ones after it.
                lock (m_Lock)
                {
                    foreach (CommandFile.stCommand Command in aCommands)
                    {
                        switch (Command.Action)
                        {
                            case CommandFile.ActionType.Import:
                                if (!HandleImport(Command, sSourceFolder, sTempFolder))
                                    bSuccess = false;
                                break;
                            case CommandFile.ActionType.Build:
                                if (!HandleBuild(Command)) 
                                    bSuccess = false;
                                break;
                            case CommandFile.ActionType.Purge:
                                if (!HandlePurge(Command))
                                    bSuccess = false;
                                break;
                            case CommandFile.ActionType.Update:
                                if (!HandleUpdate(Command))
                                    bSuccess = false;
                                break;
                            default:
                                bSuccess = false;
                                PrisaVel.Log.WriteLog(LogServer.eLogType.Warning, "Invalid command in commandfile: " + sFile);
                                break;
                        }
                    }
                }

                // The command file is removed only when every command succeeded. Otherwise it
                // stays in the temp folder, which then blocks that folder's deletion.
                if (bSuccess)
                {
                    try
                    {
                        System.IO.File.Delete(sFile);
                    }
                    catch (System.Exception e)
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Warning, "Unable to cleanup commandfile: " + e.Message + " File: " + sFile);
                    }
                }

                return bSuccess;
            }
            catch (System.Exception ex)
            {
                PrisaVel.Log.WriteLog(LogServer.eLogType.Error, ex.Message + "[" + sFile + "]");
                return false;
            }
        }

        /// <summary>
        /// The purge type sets two flags: the first is true unless the type is Scanned, the second
        /// is true unless it is Build, and any other type sets both. The counts and sizes filled in
        /// are reported only for the sides that were selected.
        /// </summary>
        private bool HandlePurge(CommandFile.stCommand Command)
        {
            int nBuildFilesDeleted = 0;
            double nBuildFilesSize = 0;
            int nScannedFilesDeleted = 0;
            double nScannedFilesSize = 0;

            /*Build Before Purge*/
            if (Command.bBuildDatabase)
            {
                // A failed pre-purge build aborts the command without purging.
                if (!m_Alchemy.Build(Command.sDatabase, "", "", "", 0, true))
                {
                    PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Build failed before Purge for database: " + Command.sDatabase + " Error: " + m_Alchemy.GetError());
                    return false;
                }
                else
                {
                    PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Build before Purge for database: " + Command.sDatabase);
                }
            }

            if (!m_Alchemy.PurgeDatabase(Command.sDatabase, (Command.purgeType != CommandFile.PurgeType.Scanned), (Command.purgeType != CommandFile.PurgeType.Build), ref nBuildFilesDeleted, ref nBuildFilesSize, ref nScannedFilesDeleted, ref nScannedFilesSize))
            {
                PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Purge failed for database: " + Command.sDatabase + " Error: " + m_Alchemy.GetError());
                return false;
            }

            string sMsg = "Purged database: " + Command.sDatabase;

            if (Command.purgeType != CommandFile.PurgeType.Scanned)
            {
                sMsg += " Build Files: ";
                sMsg += nBuildFilesDeleted.ToString();
                sMsg += " with ";
                sMsg += nBuildFilesSize.ToString();
                sMsg += " bytes.";
            }

            if (Command.purgeType != CommandFile.PurgeType.Build)
            {
                sMsg += " Scanned Files: ";
                sMsg += nScannedFilesDeleted.ToString();
                sMsg += " with ";
                sMsg += nScannedFilesSize.ToString();
                sMsg += " bytes.";
            }

            PrisaVel.Log.WriteLog(LogServer.eLogType.Information, sMsg);

            return true;
        }

        private bool HandleBuild(CommandFile.stCommand Command)
        {
            // Uses the same Build arguments as the builds before purge and after import.
            if (!m_Alchemy.Build(Command.sDatabase, "", "", "", 0, true))
            {
                PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Build failed for database: " + Command.sDatabase + " Error: " + m_Alchemy.GetError());
                return false;
            }
            else
            {
                PrisaVel.Log.WriteLog(LogServer.eLogType.Information, "Build database: " + Command.sDatabase);
            }
            return true;
        }

        /// <summary>
        /// Files are handled one by one. A failure sets bSuccess false and moves on to the next
        /// file, and the returned value reflects only these per-file steps, not the build at the
        /// end.
        /// </summary>
        private bool HandleImport(CommandFile.stCommand Command, string sOriginalFolder, string sTempFolder)
        {
            bool bSuccess = true;

            System.Collections.ArrayList aDeleteFiles = new System.Collections.ArrayList();

            /*handle all import files*/
            foreach (CommandFile.stFile file in Command.aFiles)
            {
                string sSourceFile = file.sFilename;
                // The temp name comes from the name as written in the command, before any path
                // resolution.
                string sTempFile = System.IO.Path.Combine(sTempFolder, System.IO.Path.GetFileName(sSourceFile));

                // A bare file name is resolved against the command file's folder; a name that
                // includes a directory is used as given.
                if (string.IsNullOrEmpty(System.IO.Path.GetDirectoryName(sSourceFile)))
                {
                    sSourceFile = System.IO.Path.Combine(sOriginalFolder, sSourceFile);
                }

                // Polls once a second for up to 5 seconds, then falls back to the same name in the
                // command file's folder. For example, if the file appears after 3 seconds, the
                // loop ends and the extra 2-second pause below runs before the copy.
                if (!System.IO.File.Exists(sSourceFile))
                {
                    int nWaitCount = 0;
                    while (!System.IO.File.Exists(sSourceFile) && nWaitCount < 5)
                    {
                        nWaitCount++;
                        System.Threading.Thread.Sleep(1000);
                    }

                    if (!System.IO.File.Exists(sSourceFile))
                    {

                        string sOriginalFile = System.IO.Path.Combine(sOriginalFolder, System.IO.Path.GetFileName(sSourceFile));
                        if (System.IO.File.Exists(sOriginalFile))
                        {
                            sSourceFile = sOriginalFile;
                        }
                        else
                        {
                            PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "File not found: " + System.IO.Path.GetFileName(sSourceFile));
                            bSuccess = false;
                            continue;
                        }
                        
                    }
                    // This pause runs only when the file was missing at the first check.
                    System.Threading.Thread.Sleep(2000);
                }

                int nCnt = 0;
                // If scan.tif is already in the temp folder, the new one becomes scan(1).tif, then
                // scan(2).tif.
                while (System.IO.File.Exists(sTempFile))
                {
                    nCnt++;
                    sTempFile = System.IO.Path.Combine(sTempFolder, System.IO.Path.GetFileNameWithoutExtension(sSourceFile) + "(" + nCnt.ToString() + ")" + System.IO.Path.GetExtension(sSourceFile));
                }

                // A move removes the source file; a copy leaves it in place.
                if (file.bMoveFile)
                {
                    PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Move file: " + sSourceFile + " -> " + sTempFile);
                    try
                    {
                        System.IO.File.Move(sSourceFile, sTempFile);
                    }
                    catch (Exception e)
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Exception while moving file: " + sSourceFile + " -> " + sTempFile + ": " + e.Message);
                        bSuccess = false;
                        continue;
                    }
                    
                }
                else
                {
                    PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Copy file: " + sSourceFile + " -> " + sTempFile);

                    try
                    {
                        System.IO.File.Copy(sSourceFile, sTempFile, true);
                    }
                    catch (Exception e)
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Exception while copying file: " + sSourceFile + " -> " + sTempFile + ": " + e.Message);
                        bSuccess = false;
                        continue;
                    }

                    
                }

                // The retry schedule and client rebuild match DoSimpleType: five attempts, sleeps
                // of 100 ms plus 1000 ms per attempt, and a rebuild after the fourth failure. Here
                // the description is the source file's name.
                int nID = -1;
                string sDescr = System.IO.Path.GetFileName(sSourceFile);

                bool bAdded = false;
                int nTryCount = 0;

                do
                {

                    if (!m_Alchemy.AddItem(Command.sDatabase, "", "", "", sTempFile, System.IO.Path.Combine(ParseFolder(Command.sDBFolder), System.IO.Path.GetFileName(sSourceFile)), sDescr, ref nID, ""))
                    {

                        if (nTryCount == 3)
                        {
                            PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Re-Init Alchemy after multiple errors: " + m_Alchemy.GetError() + " File: " + sTempFile + " Database: " + Command.sDatabase);
                            m_Alchemy.DeselectDatabases();
                            m_Alchemy = null;

                            GC.Collect();
                            GC.WaitForPendingFinalizers();

                            // If the rebuild fails, the loop stops at once with the add counted as
                            // failed.
                            if (!Init(m_License))
                            {
                                bAdded = false;
                                bSuccess = false;
                                break;
                            }
                        }

                        System.Threading.Thread.Sleep(100 + nTryCount * 1000);
                    }
                    else
                        bAdded = true;

                    nTryCount++;

                } while (!bAdded && nTryCount < 5);

                // Skipping here leaves the temp copy in place and never queues it for deletion.
                if (!bAdded || nID == -1)
                {
                    PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error adding file to Alchemy database: " + m_Alchemy.GetError() + " File: " + sTempFile + " Database: " + Command.sDatabase);
                    bSuccess = false;
                    continue;
                }

                AdvAlchemy.Item oItem = null;

                // The item is fetched only when fields or OCR need it; otherwise oItem stays null
                // and the field loop has nothing to do.
                if (file.aFields.Length > 0 || file.bOcrFile)
                {
                    oItem = m_Alchemy.GetItemByDatabaseAndID(Command.sDatabase, nID);
                    if (null == oItem)
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error getting Item from Alchemy database: " + m_Alchemy.GetError() + " File: " + sTempFile + " Database: " + Command.sDatabase + " Item ID: " + nID);
                        bSuccess = false;
                        continue;
                    }
                }

                PrisaVel.Log.WriteLog(LogServer.eLogType.Information, "Imported File: " + System.IO.Path.GetFileName(sTempFile) + " Database: " + Command.sDatabase + " ItemID: " + nID);

                // A field that fails to write marks the import failed, but the remaining fields
                // are still written.
                foreach (CommandFile.stField field in file.aFields)
                {
                    if (!m_Alchemy.PutFieldValue(ref oItem, field.sName, field.sValue))
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, m_Alchemy.GetError() + " Database: " + Command.sDatabase + " Item ID: " + nID);
                        bSuccess = false;
                    }
                }

                // An OCR failure is logged but does not change bSuccess.
                if (file.bOcrFile)
                {
                    if (!m_Alchemy.OcrItem(ref oItem))
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, m_Alchemy.GetError() + " Database: " + Command.sDatabase + " Item ID: " + nID);
                    }
                }


                // Deletion waits until after the build, and only files that were added
                // successfully are queued.
                if (file.bDeleteFile)
                    aDeleteFiles.Add(sTempFile);

                
            }//foreach file

            bool bBuildSuccess = true;
            if (Command.bBuildDatabase)
            {
                if (!m_Alchemy.Build(Command.sDatabase, "", "", "", 0, true))
                {
                    PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Build failed after import for database: " + Command.sDatabase + " Error: " + m_Alchemy.GetError());
                    bBuildSuccess = false;
                }
                else
                {
                    PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Build successfull after import for database: " + Command.sDatabase);
                }
            }

            // A failed build keeps every queued temp file, so the temp folder stays.
            if (bBuildSuccess)
            {
                foreach (string sDeleteFile in aDeleteFiles)
                {
                    PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Delete file: " + sDeleteFile);
                    try
                    {
                        System.IO.File.Delete(sDeleteFile);
                    }
                    catch (System.Exception ex)
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Warning, "Delete failed for file: " + sDeleteFile + " Error: " + ex.Message);
                    }
                }
            }

            return bSuccess;

        }

        /// <summary>
        /// Replaces #YYYY#, #YY#, #MM#, #DD# and #HH# (matched case-insensitively) with parts of
        /// the current local time. The loop repeats until a pass finds none, so repeated tokens are
        /// all replaced. For example, Scans\#yyyy#\#MM# becomes Scans\ followed by the four-digit
        /// year, \ and the two-digit month.
        /// </summary>
        private string ParseFolder(string sFolder)
        {
            string sNewFolder = sFolder;

            try
            {
                bool bSearchAgain = true;
                while (bSearchAgain)
                {

                    int nIdx = -1;
                    bSearchAgain = false;

                    //#YYYY#
                    if ((nIdx = sNewFolder.ToUpper().IndexOf("#YYYY#")) != -1)
                    {
                        sNewFolder = sNewFolder.Remove(nIdx, "#YYYY#".Length);
                        sNewFolder = sNewFolder.Insert(nIdx, DateTime.Now.ToString("yyyy"));
                        bSearchAgain = true;
                    }
                    //#YY#
                    if ((nIdx = sNewFolder.ToUpper().IndexOf("#YY#")) != -1)
                    {
                        sNewFolder = sNewFolder.Remove(nIdx, "#YY#".Length);
                        sNewFolder = sNewFolder.Insert(nIdx, DateTime.Now.ToString("yy"));
                        bSearchAgain = true;
                    }
                    //#MM#
                    if ((nIdx = sNewFolder.ToUpper().IndexOf("#MM#")) != -1)
                    {
                        sNewFolder = sNewFolder.Remove(nIdx, "#MM#".Length);
                        sNewFolder = sNewFolder.Insert(nIdx, DateTime.Now.ToString("MM"));
                        bSearchAgain = true;
                    }
                    //#DD#
                    if ((nIdx = sNewFolder.ToUpper().IndexOf("#DD#")) != -1)
                    {
                        sNewFolder = sNewFolder.Remove(nIdx, "#DD#".Length);
                        sNewFolder = sNewFolder.Insert(nIdx, DateTime.Now.ToString("dd"));
                        bSearchAgain = true;
                    }
                    //#HH#
                    if ((nIdx = sNewFolder.ToUpper().IndexOf("#HH#")) != -1)
                    {
                        sNewFolder = sNewFolder.Remove(nIdx, "#HH#".Length);
                        sNewFolder = sNewFolder.Insert(nIdx, DateTime.Now.ToString("HH"));
                        bSearchAgain = true;
                    }
                }

                return sNewFolder;
            }
            catch
            {
                // On an exception, returns the text as replaced so far; a null input comes back as
                // null.
                return sNewFolder;
            }

        }

        /// <summary>
        /// Writes field values onto existing items. A failure on one file marks the command failed
        /// and moves on; a failed build afterwards is only logged and does not change the result.
        /// </summary>
        private bool HandleUpdate(CommandFile.stCommand Command)
        {
            bool bSuccess = true;

            foreach (CommandFile.stFile file in Command.aFiles)
            {
                AdvAlchemy.Item oItem = null;

                int nItemID = file.nItemID;

                // An item ID of 0 or -1 means the item is located by its path, sFilename, instead.
                if (nItemID == -1 || nItemID == 0)
                {
                    AdvAlchemy.Database oDBSrc = null;
                    if (!m_Alchemy.SelectDatabase(Command.sDatabase, ref oDBSrc))
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error opening Alchemy database: " + m_Alchemy.GetError() + " Database: " + Command.sDatabase);
                        bSuccess = false;
                        continue;
                    }
                    
                    // Navigation starts at the root of the selected database.
                    oItem = oDBSrc.Root;

                    if (!m_Alchemy.NavigateToItem(ref oItem, file.sFilename, 0))
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error finding document in Alchemy database: " + m_Alchemy.GetError() + " File: " + file.sFilename + " Database: " + Command.sDatabase);
                        bSuccess = false;
                        continue;
                    }
                    nItemID = oItem.ID;
                }

                // A file entry with no fields does nothing beyond locating its item.
                if (file.aFields.Length > 0)
                {
                    oItem = m_Alchemy.GetItemByDatabaseAndID(Command.sDatabase, nItemID);
                    if (null == oItem)
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error getting Item from Alchemy database: " + m_Alchemy.GetError() + " Database: " + Command.sDatabase + " Item ID: " + nItemID);
                        bSuccess = false;
                        continue;
                    }
                }

                foreach (CommandFile.stField field in file.aFields)
                {
                    if (!m_Alchemy.PutFieldValue(ref oItem, field.sName, field.sValue))
                    {
                        PrisaVel.Log.WriteLog(LogServer.eLogType.Error, m_Alchemy.GetError() + " Database: " + Command.sDatabase + " Item ID: " + nItemID);
                        bSuccess = false;
                    }
                }
            }//foreach file

            if (Command.bBuildDatabase)
            {
                if (!m_Alchemy.Build(Command.sDatabase, "", "", "", 0, true))
                {
                    PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Build failed after upddate for database: " + Command.sDatabase + " Error: " + m_Alchemy.GetError());
                }
                else
                {
                    PrisaVel.Log.WriteLog(LogServer.eLogType.Debug, "Build successfull after update for database: " + Command.sDatabase);
                }
            }

            return bSuccess;

        }
    }
}
