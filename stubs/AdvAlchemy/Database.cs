// STAND-IN for the Alchemy server's API (AdvAlchemy), which can't be had here. It holds only
// what SylaRio's Alchemy.AlchemyClient calls. A database is a folder under one home folder (the
// environment variable ALCHEMY_HOME, else the folder Alchemy in the temp folder), made beforehand
// with mkdir. Its item tree is kept in Items.xml in that folder, added documents are copied into
// scanned/, and a build writes a build file into build/. There is no OCR engine: OCR only marks
// the document. It is not the real product's API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace AdvAlchemy
{
    public class Server
    {
        public string HomeFolder;

        public static string DefaultHomeFolder()
        {
            string sHome = Environment.GetEnvironmentVariable("ALCHEMY_HOME");
            return string.IsNullOrEmpty(sHome) ? Path.Combine(Path.GetTempPath(), "Alchemy") : sHome;
        }

        public Server(string sHomeFolder)
        {
            if (string.IsNullOrEmpty(sHomeFolder)) throw new ArgumentException("No Alchemy home server set");
            HomeFolder = sHomeFolder;
        }

        public Database OpenDatabase(string sName)
        {
            string sFolder = Path.Combine(HomeFolder, sName);
            if (string.IsNullOrEmpty(sName) || !Directory.Exists(sFolder))
                throw new DirectoryNotFoundException("Alchemy database not found: " + sFolder);
            return Database.Load(sFolder);
        }
    }

    [XmlRoot("AlchemyDatabase")]
    public class Database
    {
        public const string ItemsFile = "Items.xml";

        [XmlAttribute] public int NextID = 1;
        public Item Root;
        [XmlIgnore] public string Folder;

        internal static Database Load(string sFolder)
        {
            Database oDatabase;
            string sFile = Path.Combine(sFolder, ItemsFile);
            if (File.Exists(sFile))
            {
                using (FileStream oStream = File.OpenRead(sFile))
                    oDatabase = (Database)new XmlSerializer(typeof(Database)).Deserialize(oStream);
            }
            else
            {
                oDatabase = new Database();
                oDatabase.Root = new Item();
                oDatabase.Root.IsFolder = true;
            }
            oDatabase.Folder = sFolder;
            oDatabase.Root.Attach(oDatabase);
            return oDatabase;
        }

        public void Save()
        {
            using (FileStream oStream = File.Create(Path.Combine(Folder, ItemsFile)))
                new XmlSerializer(typeof(Database)).Serialize(oStream, this);
        }

        public Item AddFolder(Item oParent, string sName)
        {
            Item oItem = NewItem(oParent, sName, true);
            Save();
            return oItem;
        }

        /// <summary>
        /// Adds sFile as a document under oParent; the file is copied into scanned/.
        /// </summary>
        public Item AddDocument(Item oParent, string sName, string sFile, string sDescription)
        {
            Item oItem = NewItem(oParent, sName, false);
            oItem.Description = sDescription ?? "";
            oItem.ScannedFile = oItem.ID.ToString() + Path.GetExtension(sFile);
            Directory.CreateDirectory(Path.Combine(Folder, "scanned"));
            File.Copy(sFile, Path.Combine(Path.Combine(Folder, "scanned"), oItem.ScannedFile), true);
            Save();
            return oItem;
        }

        Item NewItem(Item oParent, string sName, bool bFolder)
        {
            if (!oParent.IsFolder) throw new InvalidOperationException("Not a folder: " + oParent.Name);
            Item oItem = new Item();
            oItem.ID = NextID++;
            oItem.Name = sName;
            oItem.IsFolder = bFolder;
            oItem.Database = this;
            oParent.Items.Add(oItem);
            return oItem;
        }

        public Item GetItem(int nID)
        {
            foreach (Item oItem in Root.All())
                if (oItem.ID == nID) return oItem;
            return null;
        }

        /// <summary>
        /// Marks every document that is not built yet as built and lists them in a new build file
        /// in build/. Returns how many were built.
        /// </summary>
        public int Build()
        {
            List<string> aLines = new List<string>();
            foreach (Item oItem in Root.All())
            {
                if (oItem.IsFolder || oItem.Built) continue;
                string sLine = oItem.ID + ";" + oItem.Name + ";" + oItem.Description + ";" + (oItem.Ocred ? "OCR" : "");
                foreach (Field oField in oItem.Fields) sLine += ";" + oField.Name + "=" + oField.Value;
                aLines.Add(sLine);
                oItem.Built = true;
            }
            if (aLines.Count > 0)
            {
                string sBuildFolder = Path.Combine(Folder, "build");
                Directory.CreateDirectory(sBuildFolder);
                File.WriteAllLines(Path.Combine(sBuildFolder, "build" + DateTime.Now.Ticks + ".bld"), aLines.ToArray());
                Save();
            }
            return aLines.Count;
        }

        /// <summary>
        /// Deletes the build files, the scanned copies of built documents, or both, and counts them
        /// and their bytes.
        /// </summary>
        public void Purge(bool bBuildFiles, bool bScannedFiles, out int nBuildFiles, out long nBuildBytes,
                          out int nScannedFiles, out long nScannedBytes)
        {
            nBuildFiles = nScannedFiles = 0;
            nBuildBytes = nScannedBytes = 0;

            string sBuildFolder = Path.Combine(Folder, "build");
            if (bBuildFiles && Directory.Exists(sBuildFolder))
            {
                foreach (string sFile in Directory.GetFiles(sBuildFolder))
                {
                    nBuildBytes += new FileInfo(sFile).Length;
                    File.Delete(sFile);
                    nBuildFiles++;
                }
            }
            if (bScannedFiles)
            {
                foreach (Item oItem in Root.All())
                {
                    if (!oItem.Built || string.IsNullOrEmpty(oItem.ScannedFile)) continue;
                    string sFile = Path.Combine(Path.Combine(Folder, "scanned"), oItem.ScannedFile);
                    if (File.Exists(sFile))
                    {
                        nScannedBytes += new FileInfo(sFile).Length;
                        File.Delete(sFile);
                        nScannedFiles++;
                    }
                    oItem.ScannedFile = "";
                }
                Save();
            }
        }
    }
}
