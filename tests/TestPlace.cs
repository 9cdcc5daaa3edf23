using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SylaRio.Tests
{
    /// <summary>
    /// One temp folder for the whole run: the Alchemy stand-in's home, the event log folder Mono
    /// writes to, and the settings file. The log file is SylaRio.log beside SylaRio.exe.
    /// </summary>
    static class TestPlace
    {
        public static readonly string sRoot = Path.Combine(Path.GetTempPath(), "SylaRioTests_" + Guid.NewGuid().ToString("N"));
        public static readonly string sHome = Path.Combine(sRoot, "home");
        public static readonly string sLogFile = Path.Combine(Path.GetDirectoryName(new Uri(typeof(FolderHandler).Assembly.CodeBase).LocalPath), "SylaRio.log");

        static TestPlace()
        {
            Directory.CreateDirectory(sHome);
            Environment.SetEnvironmentVariable("ALCHEMY_HOME", sHome);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(sRoot, "eventlog"));
            ImportFunctions.m_sSettingsFile = Path.Combine(sRoot, "SylaRio.xml");
            PrisaVel.Log.SetLogLevel(LogServer.eLogType.Debug);
        }

        public static string NewFolder(string sName)
        {
            return Directory.CreateDirectory(Path.Combine(sRoot, sName + "_" + Guid.NewGuid().ToString("N"))).FullName;
        }

        public static string NewDatabase()
        {
            string sName = "DB" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(sHome, sName));
            return sName;
        }

        public static bool WaitFor(Func<bool> fnDone, int nSeconds)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(nSeconds);
            while (!fnDone())
            {
                if (DateTime.Now > dtEnd) return false;
                System.Threading.Thread.Sleep(200);
            }
            return true;
        }

        public static string LogText()
        {
            if (!File.Exists(sLogFile)) return "";
            using (FileStream oStream = new FileStream(sLogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                return new StreamReader(oStream).ReadToEnd();
        }

        /// <summary>
        /// The item at sPath (\Folder\name) in the database's Items.xml, or null.
        /// </summary>
        public static XElement FindItem(string sDatabase, string sPath)
        {
            try
            {
                XElement oItem = XDocument.Load(Path.Combine(Path.Combine(sHome, sDatabase), "Items.xml")).Root.Element("Root");
                foreach (string sName in sPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
                    oItem = oItem.Elements("Item").First(o => (string)o.Attribute("Name") == sName);
                return oItem;
            }
            catch
            {
                return null;
            }
        }

        public static string Field(XElement oItem, string sName)
        {
            return oItem.Elements("Field").Where(o => (string)o.Attribute("Name") == sName).Select(o => o.Value).FirstOrDefault();
        }

        public static FolderData Folder(eWatcherType eType, string sWatchFolder, string sFilter, string sDatabase)
        {
            FolderData Data = new FolderData();
            Data.bEnabled = true;
            Data.Type = eType;
            Data.sWatchFolder = sWatchFolder;
            Data.sFilter = sFilter;
            Data.sDatabase = sDatabase;
            Data.sDBFolder = "";
            return Data;
        }

        /// <summary>
        /// Saves the settings (a 1 second interval, Debug level), runs the service as mono-service
        /// does until fnDone or 30 seconds, and stops it.
        /// </summary>
        public static bool RunService(ApplicationData Application, List<FolderData> aFolders, Func<bool> fnDone)
        {
            Application.eLogServer_Level = LogServer.eLogType.Debug;
            Application.nTimer = 1;
            ImportFunctions.SaveSettings(Application, aFolders);

            TestService oService = new TestService();
            oService.Start();
            try
            {
                return WaitFor(fnDone, 30);
            }
            finally
            {
                oService.Halt();
            }
        }

        class TestService : SylaRioService
        {
            public void Start() { OnStart(new string[0]); }
            public void Halt() { OnStop(); }
        }

        public static void Main(params string[] aArgs)
        {
            typeof(FolderHandler).Assembly.EntryPoint.Invoke(null, new object[] { aArgs });
        }

        /// <summary>
        /// Runs fnStart on this thread; each form that shows meanwhile, a message box too, is handed
        /// to fnHandle once, which must close it. The handler is posted, not called from the tick,
        /// as Mono's timer does not tick again while its handler runs; a handler that throws has its
        /// form closed, and the exception is thrown here.
        /// </summary>
        public static void WithForms(Action fnStart, Action<Form> fnHandle)
        {
            List<Form> aSeen = new List<Form>();
            Exception oFailure = null;
            using (Timer oTimer = new Timer())
            {
                oTimer.Interval = 100;
                oTimer.Tick += delegate
                {
                    Form oForm = Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Visible && !aSeen.Contains(o));
                    if (oForm == null) return;
                    aSeen.Add(oForm);
                    oForm.BeginInvoke(new Action(delegate
                    {
                        try { fnHandle(oForm); }
                        catch (Exception oExc) { oFailure = oFailure ?? oExc; oForm.Close(); }
                    }));
                };
                oTimer.Start();
                fnStart();
            }
            if (oFailure != null) throw oFailure;
        }

        /// <summary>
        /// The text a message box shows: Mono's message box draws it itself, so it is read from its fields.
        /// </summary>
        public static string MessageText(Form oForm)
        {
            string sText = "";
            for (Type oType = oForm.GetType(); oType != typeof(Form); oType = oType.BaseType)
                foreach (FieldInfo oField in oType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (oField.FieldType == typeof(string)) sText += oField.GetValue(oForm) + "\n";
            return sText;
        }

        public static T Find<T>(Form oForm, string sName) where T : Control
        {
            return (T)oForm.Controls.Find(sName, true).Single();
        }
    }
}
