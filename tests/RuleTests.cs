/*
 * These tests check how command XML becomes an stCommand, with its defaults, per-file overrides
 * and refusals. They also check how FolderHandler works through a command-file folder and a simple
 * watch folder, and that a failing command is logged without stopping the run. Settings loading is
 * covered for a missing file, a partial file and a broken file, and so are log rotation and the
 * error for a log server that cannot be reached. Every test shares the folders, the settings file
 * and the log file that TestPlace sets up once per run, so the tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Linq;
using CommandFile;
using Xunit;

namespace SylaRio.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// LoadXml throws on malformed text rather than returning false. Only the root element
        /// reaches FillCommand, which fills Command in place and reports whether the command is
        /// acceptable.
        /// </summary>
        static bool Fill(string sXml, ref stCommand Command)
        {
            XmlDocument oDoc = new XmlDocument();
            oDoc.LoadXml(sXml);
            return CommandFile.CommandFile.FillCommand(oDoc.DocumentElement, ref Command);
        }

        [Fact]
        public void FillCommand_Import_TakesItsDefaults_AndEachFileOverridesThem()
        {
            stCommand Command = new stCommand();
            // The comment node inside Files is not counted as a file, so two files come out.
            // DeleteFiles at command level becomes each file's default until a file sets its own.
            Assert.True(Fill("<Command><Action>import</Action><Database>D</Database><DeleteFiles>true</DeleteFiles><Files><!-- skipped -->" +
                             "<File><Filename>a.pdf</Filename><ItemID></ItemID></File>" +
                             "<File><Filename><![CDATA[b&amp;.pdf]]></Filename><MoveFile>false</MoveFile><DeleteFile>false</DeleteFile>" +
                             "<OcrFile>true</OcrFile><ItemID>7</ItemID><Fields><Field FieldName=\"N\">x &amp; y</Field></Fields></File></Files></Command>", ref Command));

            Assert.Equal(ActionType.Import, Command.Action);
            // With no DBFolder given, the folder defaults to a single backslash. MoveFiles
            // defaults to true and BuildDatabase to false.
            Assert.Equal(@"\", Command.sDBFolder);
            Assert.True(Command.bMoveFiles && !Command.bBuildDatabase);
            Assert.Equal(2, Command.aFiles.Length);
            stFile A = Command.aFiles[0], B = Command.aFiles[1];
            // The first file inherits MoveFile and DeleteFile as true, and OcrFile is false. Its
            // empty ItemID becomes -1, and with no Fields element it gets an empty array, not
            // null.
            Assert.True(A.bMoveFile && A.bDeleteFile && !A.bOcrFile && A.nItemID == -1 && A.aFields.Length == 0);
            Assert.True(!B.bMoveFile && !B.bDeleteFile && B.bOcrFile && B.nItemID == 7);
            // Text inside CDATA is not entity-decoded, so "&amp;" stays literal here. The same
            // entity in the Field's plain text decodes to "&".
            Assert.Equal("b&amp;.pdf", B.sFilename);
            Assert.Equal("x & y", B.aFields[0].sValue);
        }

        /// <summary>
        /// With no PurgeType the purge targets build files. The rows use "both" and "Scanned" in
        /// different cases, so the value must match regardless of case, as the Action "import" does
        /// above.
        /// </summary>
        [Theory]
        [InlineData("", PurgeType.Build)]
        [InlineData("<PurgeType>both</PurgeType>", PurgeType.Both)]
        [InlineData("<PurgeType>Scanned</PurgeType>", PurgeType.Scanned)]
        public void FillCommand_Purge_DefaultsToBuildFiles(string sPurgeType, PurgeType eExpected)
        {
            stCommand Command = new stCommand();
            Assert.True(Fill("<Command><Action>Purge</Action><Database>D</Database>" + sPurgeType + "</Command>", ref Command));
            Assert.Equal(eExpected, Command.purgeType);
        }

        /// <summary>
        /// Each row breaks one rule: no Action, an unknown Action, Build without Database, Update
        /// without Files, Import with BuildDatabase "yes" and an empty Files, a non-numeric ItemID,
        /// and a Field without FieldName.
        /// </summary>
        [Theory]
        [InlineData("<Command><Database>D</Database></Command>")]
        [InlineData("<Command><Action>Copy</Action><Database>D</Database></Command>")]
        [InlineData("<Command><Action>Build</Action></Command>")]
        [InlineData("<Command><Action>Update</Action><Database>D</Database></Command>")]
        [InlineData("<Command><Action>Import</Action><Database>D</Database><BuildDatabase>yes</BuildDatabase><Files/></Command>")]
        [InlineData("<Command><Action>Update</Action><Database>D</Database><Files><File><ItemID>x</ItemID></File></Files></Command>")]
        [InlineData("<Command><Action>Update</Action><Database>D</Database><Files><File><ItemID>1</ItemID><Fields><Field>v</Field></Fields></File></Files></Command>")]
        public void FillCommand_RefusesACommandThatLacksOrMisstatesAPart(string sXml)
        {
            stCommand Command = new stCommand();
            Assert.False(Fill(sXml, ref Command));
        }

        static FolderHandler NewHandler()
        {
            // Reading sHome runs TestPlace's static constructor first. That sets ALCHEMY_HOME, the
            // event log place and the settings path before the handler starts.
            Assert.NotNull(TestPlace.sHome);
            FolderHandler Handler = new FolderHandler();
            // The working folder is set before Init, and each handler gets a fresh one, so files
            // moved by one test are not seen by another.
            Handler.m_sWorkingFolder = TestPlace.NewFolder("work");
            Assert.True(Handler.Init(Alchemy.auLicense.IndexStation));
            return Handler;
        }

        /// <summary>
        /// sExpected is only a substring of the log text, and {DB} is replaced by a fresh database
        /// name in both the command and the expected text. The Purge row shows that a success
        /// message is also logged, with zero counts for an empty database.
        /// </summary>
        [Theory]
        [InlineData("<Orders/>", "&#39;Commands&#39; expected!")]
        [InlineData("<Commands><Command><Action>Import</Action><Database>Nowhere</Database><Files><File><Filename>d.txt</Filename></File></Files></Command></Commands>",
                    "Error adding file to Alchemy database: Alchemy database not found: ")]
        [InlineData("<Commands><Command><Action>Update</Action><Database>{DB}</Database><Files><File><Filename>/In/none.txt</Filename></File></Files></Command></Commands>",
                    "Error finding document in Alchemy database: Item &#39;In&#39; not found in path /In/none.txt")]
        [InlineData("<Commands><Command><Action>Update</Action><Database>{DB}</Database><Files><File><ItemID>99</ItemID><Fields><Field FieldName=\"N\">v</Field></Fields></File></Files></Command></Commands>",
                    "Error getting Item from Alchemy database: Item 99 not found in database {DB}")]
        [InlineData("<Commands><Command><Action>Purge</Action><Database>{DB}</Database><PurgeType>Scanned</PurgeType></Command></Commands>",
                    "\"Purged database: {DB} Scanned Files: 0 with 0 bytes.\"")]
        [InlineData("<Commands><Command><Action>Build</Action><Database>Nowhere</Database></Command></Commands>",
                    "Build failed for database: Nowhere Error: Alchemy database not found: ")]
        public void CommandFileWatcher_LogsEachFailureAndGoesOn(string sCommands, string sExpected)
        {
            // sExpected is as the log file holds it, HTML-encoded.
            string sDatabase = TestPlace.NewDatabase();
            // The command-file watcher gets no database of its own; each Command names one. Only
            // job.xml matches *.xml, and d.txt is there as the file the Import row names.
            FolderData Data = TestPlace.Folder(eWatcherType.CommandFile, TestPlace.NewFolder("commands"), "*.xml", "");
            File.WriteAllText(Path.Combine(Data.sWatchFolder, "d.txt"), "d");
            File.WriteAllText(Path.Combine(Data.sWatchFolder, "job.xml"), sCommands.Replace("{DB}", sDatabase));

            // HandleFolder still returns true when a command inside fails. The failure shows only
            // in the log.
            Assert.True(NewHandler().HandleFolder(Data));
            Assert.Contains(sExpected.Replace("{DB}", sDatabase), TestPlace.LogText());
        }

        [Fact]
        public void SimpleWatcher_WithOcrBuildAndDeleteOff_OnlyImports_AlsoSameNamesFromSubfolders()
        {
            string sDatabase = TestPlace.NewDatabase();
            // bSubDir makes the watcher also scan sub, so two files with the same name a.pdf reach
            // the same database path.
            FolderData Data = TestPlace.Folder(eWatcherType.Simple, TestPlace.NewFolder("simple"), "*.*", sDatabase);
            Data.bSubDir = true;
            File.WriteAllText(Path.Combine(Data.sWatchFolder, "a.pdf"), "pdf");
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(Data.sWatchFolder, "sub")).FullName, "a.pdf"), "pdf");
            FolderHandler Handler = NewHandler();

            Assert.True(Handler.HandleFolder(Data));
            // FindItem walks Items.xml by name and returns the first match. The attributes show
            // the import ran without OCR or a build.
            XElement oItem = TestPlace.FindItem(sDatabase, @"\a.pdf");
            Assert.Equal("false", (string)oItem.Attribute("Ocred"));
            Assert.Equal("false", (string)oItem.Attribute("Built"));
            // Both files land in the working folder. The pattern a*.pdf lets the second copy carry
            // a changed name, and GetFiles counts only files, so the watch folder may keep sub as
            // an empty directory.
            Assert.Equal(2, Directory.GetFiles(Handler.m_sWorkingFolder, "a*.pdf", SearchOption.AllDirectories).Length);
            Assert.Empty(Directory.GetFiles(Data.sWatchFolder, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void Settings_GiveDefaultsWithoutAFile_NoNullStrings_AndFalseForABrokenFile()
        {
            ApplicationData Application = new ApplicationData();
            List<FolderData> aFolders = null;
            File.Delete(ImportFunctions.m_sSettingsFile);
            // With no settings file, LoadSettings still succeeds and yields defaults.
            Assert.True(ImportFunctions.LoadSettings(ref Application, ref aFolders));
            // Port 5050, timer 10 and no folders are joined into one string so a single assert
            // checks all three.
            Assert.Equal("5050 10 0", Application.sLogServer_Port + " " + Application.nTimer + " " + aFolders.Count);
            Assert.Equal("", Application.sWorkingFolder + Application.sLogServer_IP + Application.sLogServer_Name);

            File.WriteAllText(ImportFunctions.m_sSettingsFile, "<SylaRio><Application><nTimer>5</nTimer></Application><Folders><FolderData><bEnabled>true</bEnabled></FolderData></Folders></SylaRio>");
            // A partial file keeps its given nTimer of 5, and every string it omits comes back
            // empty rather than null, for the application and for each folder.
            Assert.True(ImportFunctions.LoadSettings(ref Application, ref aFolders));
            Assert.Equal(5, Application.nTimer);
            Assert.NotNull(Application.sWorkingFolder);
            FolderData Data = aFolders[0];
            Assert.Equal("", Data.sWarning + Data.sWatchFolder + Data.sFilter + Data.sDatabase + Data.sDBFolder);

            File.WriteAllText(ImportFunctions.m_sSettingsFile, "<SylaRio>");
            // An unclosed root makes LoadSettings return false. The file is then deleted so later
            // tests start without one.
            Assert.False(ImportFunctions.LoadSettings(ref Application, ref aFolders));
            File.Delete(ImportFunctions.m_sSettingsFile);
        }

        [Fact]
        public void Log_MovesAFileOver10MBToBak()
        {
            Assert.NotNull(TestPlace.sHome);
            File.Delete(TestPlace.sLogFile + ".bak");
            // SetLength pushes the log just past 10 MB without writing 10 MB of entries.
            using (FileStream oStream = File.Open(TestPlace.sLogFile, FileMode.Append))
                oStream.SetLength(10 * 1024 * 1024 + 1);

            // The size is looked at once in every 51 writes.
            for (int nIndex = 0; nIndex < 51; nIndex++) PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "fill");

            // After rotation the .bak holds the oversized file and the fresh log holds only the
            // few writes that came after the check.
            Assert.True(new FileInfo(TestPlace.sLogFile + ".bak").Length > 10 * 1024 * 1024);
            Assert.True(new FileInfo(TestPlace.sLogFile).Length < 10000);
            File.Delete(TestPlace.sLogFile + ".bak");
        }

        [Fact]
        public void Log_ReportsALogServerThatCannotBeReached()
        {
            // Binding to port 0 gets a free port from the OS. Stopping the listener right away
            // leaves nothing listening there, so a connect to that port fails.
            TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
            oListener.Start();
            int nPort = ((IPEndPoint)oListener.LocalEndpoint).Port;
            oListener.Stop();

            string sError = "";
            PrisaVel.Log.m_sLogServer_IP = "127.0.0.1";
            PrisaVel.Log.m_nLogServer_Port = nPort;
            try
            {
                // With the server unreachable, WriteLog returns false and places the reason in
                // sError.
                Assert.False(PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "", "lost", ref sError));
            }
            finally
            {
                // The finally resets the IP even when the assert throws, because this field is
                // shared with every later test in the run.
                PrisaVel.Log.m_sLogServer_IP = "";
            }
            Assert.StartsWith("Error sending to log server 127.0.0.1:" + nPort, sError);
        }
    }
}
