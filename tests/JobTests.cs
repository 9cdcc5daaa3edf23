/*
 * Drives SylaRio end to end through the TestPlace helpers. Depending on the test, it sets up watch
 * folders, a database or the settings file, then starts the service, the setup dialog or a
 * command-line switch. It checks the results in the database items, the log text, the saved
 * settings or the Application event log. Service tests give RunService a condition that holds once
 * the expected work shows in the folders or the log. Dialog tests get a callback for each opened
 * form and drive its controls by name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace SylaRio.Tests
{
    /// <summary>
    /// One test a job of shared/JOBS.md, each started as a user starts it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void SimpleWatcher_ImportsOcrsBuildsAndDeletesEachFile_AndLeavesADisabledFolderAlone()
        {
            string sDatabase = TestPlace.NewDatabase();
            FolderData Simple = TestPlace.Folder(eWatcherType.Simple, TestPlace.NewFolder("simple"), "*.pdf", sDatabase);
            // The #YYYY# and #MM# markers are expected to be replaced by the current year and
            // two-digit month, as the path looked up after the run shows.
            Simple.sDBFolder = @"\In\#YYYY#\#MM#";
            Simple.bOcrFiles = Simple.bBuildDatabase = Simple.bDeleteFiles = true;
            FolderData Disabled = TestPlace.Folder(eWatcherType.Simple, TestPlace.NewFolder("disabled"), "*.pdf", sDatabase);
            Disabled.bEnabled = false;
            File.WriteAllText(Path.Combine(Simple.sWatchFolder, "a.pdf"), "pdf");
            File.WriteAllText(Path.Combine(Disabled.sWatchFolder, "b.pdf"), "pdf");
            ApplicationData Application = new ApplicationData();
            Application.sWorkingFolder = TestPlace.NewFolder("work");

            // The disabled folder is listed first, so the pass meets it before the enabled one and
            // must skip it rather than stop.
            Assert.True(TestPlace.RunService(Application, new List<FolderData> { Disabled, Simple },
                () => Directory.GetFileSystemEntries(Application.sWorkingFolder).Length == 0 && TestPlace.LogText().Contains("Imported successfully: " + Application.sWorkingFolder)));

            XElement oItem = TestPlace.FindItem(sDatabase, @"\In\" + DateTime.Now.ToString("yyyy") + @"\" + DateTime.Now.ToString("MM") + @"\a.pdf");
            Assert.Equal("true", (string)oItem.Attribute("Ocred"));
            Assert.Equal("true", (string)oItem.Attribute("Built"));
            Assert.Empty(Directory.GetFiles(Simple.sWatchFolder));
            // b.pdf still being there shows the disabled folder was not imported or deleted.
            Assert.True(File.Exists(Path.Combine(Disabled.sWatchFolder, "b.pdf")));
        }

        [Fact]
        public void CommandFileWatcher_ImportsWithFields_UpdatesByPathAndByID_BuildsAndPurges()
        {
            string sDatabase = TestPlace.NewDatabase();
            FolderData Commands = TestPlace.Folder(eWatcherType.CommandFile, TestPlace.NewFolder("commands"), "*.xml", "");
            File.WriteAllText(Path.Combine(Commands.sWatchFolder, "b.txt"), "bee");
            File.WriteAllText(Path.Combine(Commands.sWatchFolder, "c.txt"), "sea");
            // Import adds b.txt and c.txt under /Post, and &amp; reaches the field as &. Update
            // then changes b.txt by its path and c.txt by ItemID 3, and the assertions take 3 to
            // be c.txt. Build and Purge follow on the same database.
            File.WriteAllText(Path.Combine(Commands.sWatchFolder, "job.xml"),
                "<Commands>" +
                "<Command><Action>Import</Action><Database>" + sDatabase + "</Database><DBFolder>/Post</DBFolder><Files>" +
                "<File><Filename>b.txt</Filename><Fields><Field FieldName=\"Customer\">Acme &amp; Co</Field></Fields></File>" +
                "<File><Filename>c.txt</Filename><Fields><Field FieldName=\"Customer\">Bolt</Field></Fields></File></Files></Command>" +
                "<Command><Action>Update</Action><Database>" + sDatabase + "</Database><Files>" +
                "<File><Filename>\\Post\\b.txt</Filename><Fields><Field FieldName=\"Status\">Paid</Field></Fields></File>" +
                "<File><ItemID>3</ItemID><Fields><Field FieldName=\"Status\">Open</Field></Fields></File></Files></Command>" +
                "<Command><Action>Build</Action><Database>" + sDatabase + "</Database></Command>" +
                "<Command><Action>Purge</Action><Database>" + sDatabase + "</Database><PurgeType>Both</PurgeType></Command>" +
                "</Commands>");
            ApplicationData Application = new ApplicationData();
            Application.sWorkingFolder = TestPlace.NewFolder("work");

            Assert.True(TestPlace.RunService(Application, new List<FolderData> { Commands },
                () => TestPlace.LogText().Contains("Purged database: " + sDatabase)));

            XElement oB = TestPlace.FindItem(sDatabase, @"\Post\b.txt"), oC = TestPlace.FindItem(sDatabase, @"\Post\c.txt");
            Assert.Equal(new[] { "Acme & Co", "Paid", "Bolt", "Open" },
                         new[] { TestPlace.Field(oB, "Customer"), TestPlace.Field(oB, "Status"), TestPlace.Field(oC, "Customer"), TestPlace.Field(oC, "Status") });
            // One build wrote one build file of non-zero size, and the purge removed the scanned
            // copies of b.txt ("bee", 3 bytes) and c.txt ("sea", 3 bytes), 6 bytes in all.
            Assert.Matches("Purged database: " + sDatabase + @" Build Files: 1 with [1-9]\d* bytes\. Scanned Files: 2 with 6 bytes\.", TestPlace.LogText());
            // Both imported files and the command file itself are expected to be gone from the
            // watch folder.
            Assert.Empty(Directory.GetFiles(Commands.sWatchFolder));
        }

        [Fact]
        public void Logging_WritesTheFileAtTheLevel_OrSendsEachMessageToTheLogServer()
        {
            string sID = Guid.NewGuid().ToString("N");
            // At level Warning the Information message must be dropped and the Error message
            // written.
            PrisaVel.Log.SetLogLevel(LogServer.eLogType.Warning);
            PrisaVel.Log.WriteLog(LogServer.eLogType.Information, "below " + sID);
            PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "above " + sID + "\n<b>");
            // Restores the most detailed level so later tests find their messages in the log.
            PrisaVel.Log.SetLogLevel(LogServer.eLogType.Debug);

            string sLog = TestPlace.LogText();
            Assert.DoesNotContain("below " + sID, sLog);
            // Expects a dd-MM-yyyy timestamp, the type, an empty field, and the message in quotes
            // with the newline turned into one or two spaces and <b> escaped as &lt;b&gt;, ending
            // in CRLF.
            Assert.Matches(@"(^|\n)\d\d-\d\d-\d{4} \d\d:\d\d:\d\d;Error;;""above " + sID + @"  ?&lt;b&gt;""\r\n", sLog);

            // Port 0 lets the system pick a free port, which is then put into the settings.
            TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
            oListener.Start();
            ApplicationData Application = new ApplicationData();
            Application.sLogServer_IP = "127.0.0.1";
            Application.sLogServer_Port = ((IPEndPoint)oListener.LocalEndpoint).Port.ToString();
            Application.sLogServer_Name = "Main";
            string sLine;
            try
            {
                // Pending becomes true once the service's start message connects to the listener.
                TestPlace.RunService(Application, new List<FolderData>(), () => oListener.Pending());
                using (TcpClient oClient = oListener.AcceptTcpClient())
                    sLine = new StreamReader(oClient.GetStream()).ReadLine();
            }
            finally
            {
                // Clears the server address so later tests log to the file again.
                PrisaVel.Log.m_sLogServer_IP = "";
                oListener.Stop();
            }
            Assert.Matches(@"^Main;.*;Information;SylaRio;;""SylaRio service started with 0 watch folders""$", sLine);
            // A message sent to the log server is not expected in the log file as well.
            Assert.DoesNotContain("service started with 0 watch folders", TestPlace.LogText());
        }

        [Fact]
        public void SettingsDialog_SavesTheFolders_ShowsThemAgain_AndCancelSavesNothing()
        {
            // With no settings file the dialog starts with no folders.
            File.Delete(ImportFunctions.m_sSettingsFile);
            TestPlace.WithForms(() => TestPlace.Main("/setup"), oForm =>
            {
                TestPlace.Find<NumericUpDown>(oForm, "numTimer").Value = 3;
                TestPlace.Find<Button>(oForm, "btnAdd").PerformClick();
                TestPlace.Find<TextBox>(oForm, "txtWatchFolder").Text = "/watch/one";
                TestPlace.Find<TextBox>(oForm, "txtDatabase").Text = "Invoices";
                TestPlace.Find<CheckBox>(oForm, "chkOcrFiles").Checked = true;
                // The second Add first stores the edits into the first folder.
                TestPlace.Find<Button>(oForm, "btnAdd").PerformClick();
                TestPlace.Find<TextBox>(oForm, "txtWatchFolder").Text = "/watch/two";
                TestPlace.Find<ComboBox>(oForm, "cmbWatcherType").SelectedItem = eWatcherType.CommandFile;
                TestPlace.Find<Button>(oForm, "btnOK").PerformClick();
            });

            ApplicationData Application = new ApplicationData();
            List<FolderData> aFolders = null;
            Assert.True(ImportFunctions.LoadSettings(ref Application, ref aFolders));
            Assert.Equal(3, Application.nTimer);
            Assert.Equal(new[] { "/watch/one", "/watch/two" }, aFolders.Select(o => o.sWatchFolder));
            // The first folder's type was never set, so the assertion expects the value a new
            // FolderData starts with to be Simple.
            Assert.Equal("Simple CommandFile", string.Join(" ", aFolders.Select(o => o.Type)));
            // bEnabled comes from btnAdd and was not touched in the dialog.
            Assert.True(aFolders[0].bEnabled && aFolders[0].bOcrFiles && aFolders[0].sDatabase == "Invoices");

            string sSaved = File.ReadAllText(ImportFunctions.m_sSettingsFile), sShown = null;
            TestPlace.WithForms(() => TestPlace.Main("/setup"), oForm =>
            {
                // On reopening, Load selects the first folder, so its watch folder shows in the
                // text box.
                sShown = TestPlace.Find<ListBox>(oForm, "lstFolders").Items.Count + " " + TestPlace.Find<TextBox>(oForm, "txtWatchFolder").Text;
                TestPlace.Find<Button>(oForm, "btnRemove").PerformClick();
                TestPlace.Find<Button>(oForm, "btnCancel").PerformClick();
            });
            Assert.Equal("2 /watch/one", sShown);
            // Removing a folder and then cancelling must leave the file byte for byte as OK saved
            // it.
            Assert.Equal(sSaved, File.ReadAllText(ImportFunctions.m_sSettingsFile));
        }

        [Fact]
        public void LicenseDialog_ListsTheApplications_ShowsTheFileTried_AndRefusesTheLicense()
        {
            string sMessages = "", sFile = null, sLocation = null;
            string[] aApplications = null;
            bool bChecked = true;
            TestPlace.WithForms(() => TestPlace.Main("/setup"), oForm =>
            {
                // The callback gets the settings dialog, the licence dialog it opens and each
                // message box; message box text is collected for the checks below.
                if (oForm is SettingsForm)
                {
                    TestPlace.Find<Button>(oForm, "btnLicense").PerformClick();
                    oForm.Close();
                }
                else if (oForm is LicenseForm)
                {
                    ListView lvApplications = TestPlace.Find<ListView>(oForm, "lvApplications");
                    aApplications = lvApplications.Items.Cast<ListViewItem>().Select(o => o.Text).ToArray();
                    bChecked = lvApplications.Items.Cast<ListViewItem>().Any(o => o.Checked);
                    sFile = TestPlace.Find<TextBox>(oForm, "txtFilename").Text;
                    sLocation = TestPlace.Find<Label>(oForm, "lblFileType").Text;
                    oForm.Close();
                }
                else
                {
                    sMessages += TestPlace.MessageText(oForm);
                    oForm.Close();
                }
            });

            // The licence list is expected to have eleven entries, without the LAST_ITEM marker.
            Assert.Equal(11, aApplications.Length);
            Assert.Contains("SylaRio", aApplications);
            Assert.DoesNotContain("LAST_ITEM", aApplications);
            Assert.False(bChecked);
            Assert.Equal("Shared location", sLocation);
            Assert.EndsWith("License.xml", sFile);
            // No licence file is expected at the path tried, so a load error is shown, followed by
            // the refusal to decrypt.
            Assert.Contains("Error loading license file " + sFile, sMessages);
            Assert.Contains("The license can't be decrypted", sMessages);
        }

        [Fact]
        public void Help_ShowsEverySwitch()
        {
            string sText = "";
            TestPlace.WithForms(() => TestPlace.Main("/?"), oForm =>
            {
                sText = oForm.Text + "\n" + TestPlace.MessageText(oForm);
                oForm.Close();
            });
            Assert.StartsWith("SylaRio\nSylaRio options:", sText);
            // Each switch must be followed by a tab in the help text.
            foreach (string sSwitch in new[] { "/?", "/i", "/u", "/r", "/s", "/setup" })
                Assert.Contains(sSwitch + "\t", sText);
        }

        [Fact]
        public void InstallAndUninstall_WriteTheirEvents()
        {
            TestPlace.Main("/i");
            Assert.Equal("Information: Service installed", LastEvent());
            // The upper-case /U is expected to uninstall just as the lower-case switch would.
            TestPlace.Main("/U");
            Assert.Equal("Information: Service is uninstalled", LastEvent());
        }

        [Fact]
        public void StartAndStop_LogTheirExceptionAsAnEvent_UnderMono()
        {
            // Under Mono, starting and stopping the service are expected to fail and be written as
            // error events.
            TestPlace.Main("/r");
            Assert.StartsWith("Error: Exception while trying to start the SylaRio service: ", LastEvent());
            TestPlace.Main("/s");
            Assert.StartsWith("Error: Exception while trying to stop the SylaRio service: ", LastEvent());
        }

        static string LastEvent()
        {
            using (EventLog oLog = new EventLog("Application"))
            {
                // Takes the newest SylaRio entry by its index in the Application log.
                EventLogEntry oEntry = oLog.Entries.Cast<EventLogEntry>().Where(o => o.Source == "SylaRio").OrderBy(o => o.Index).Last();
                return oEntry.EntryType + ": " + oEntry.Message;
            }
        }
    }
}
