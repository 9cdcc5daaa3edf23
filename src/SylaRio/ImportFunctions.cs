/*
 * Loads and saves settings as XML in SylaRio.xml beside the running assembly, using XmlSerializer
 * over SettingsFile, which pairs one ApplicationData with a list of FolderData watch folders.
 * LoadSettings starts from defaults, takes the file's content when the file exists, then blanks
 * null strings through NoNullStrings; SaveSettings overwrites the file. Either method logs and
 * returns false on failure.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SylaRio
{
	public struct ApplicationData
	{
		public string sWorkingFolder;
		public string sLogServer_IP;
		public string sLogServer_Port;
		public string sLogServer_Name;
		public LogServer.eLogType eLogServer_Level;

		public Alchemy.auLicense eAlchemyLicense;
		public int nTimer;
	}
	public enum eWatcherType
	{
		Simple = 0,
		CommandFile
	}
	public struct FolderData
	{
		public int nSectionNumber;
		public string sWarning;
		public bool bEnabled;

		public string sWatchFolder;
		public string sFilter;
		public bool bSubDir;

		public eWatcherType Type;

		//	only used for the Simple Watcher type
		public string sDatabase;
		public string sDBFolder;
		public bool bDeleteFiles;
		public bool bOcrFiles;
		public bool bBuildDatabase;
	}

	/// <summary>
	/// What SylaRio.xml holds: the ApplicationData and the watch folders.
	/// </summary>
	[XmlRoot("SylaRio")]
	public class SettingsFile
	{
		public ApplicationData Application;
		public List<FolderData> Folders = new List<FolderData>();
	}

	public static class ImportFunctions
	{
		/// <summary>
		/// Built from the executing assembly's location, so the file is found beside the binary
		/// whatever the current directory is.
		/// </summary>
		public static string m_sSettingsFile = System.IO.Path.Combine(
			System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "SylaRio.xml");

		/// <summary>
		/// Reads the settings file; with no file yet it gives the defaults. No string comes back null.
		/// </summary>
		public static bool LoadSettings(ref ApplicationData oApplication, ref List<FolderData> aFolders)
		{
			oApplication = new ApplicationData();
			oApplication.sLogServer_Port = "5050";
			oApplication.eLogServer_Level = LogServer.eLogType.Information;
			oApplication.eAlchemyLicense = Alchemy.auLicense.IndexStation;
			oApplication.nTimer = 10;
			aFolders = new List<FolderData>();
			bool bRes = true;

			try
			{
				// A missing file is not an error: the defaults above come back with true.
				if (System.IO.File.Exists(m_sSettingsFile))
				{
					using (System.IO.FileStream oStream = System.IO.File.OpenRead(m_sSettingsFile))
					{
						SettingsFile oSettings = (SettingsFile)new XmlSerializer(typeof(SettingsFile)).Deserialize(oStream);
						// File values replace the defaults wholesale; a field absent from the XML
						// gets its type default (0, false, or "" after cleaning), not the values
						// set above.
						oApplication = oSettings.Application;
						aFolders = oSettings.Folders;
					}
				}
			}
			catch (Exception oExc)
			{
				PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error reading settings " + m_sSettingsFile + ": " + oExc.Message);
				bRes = false;
			}

			// Runs on every path, failures included.
			oApplication = NoNullStrings(oApplication);
			for (int nIndex = 0; nIndex < aFolders.Count; nIndex++)
				aFolders[nIndex] = NoNullStrings(aFolders[nIndex]);
			return bRes;
		}

		public static bool SaveSettings(ApplicationData oApplication, List<FolderData> aFolders)
		{
			try
			{
				SettingsFile oSettings = new SettingsFile();
				oSettings.Application = oApplication;
				oSettings.Folders = aFolders;
				using (System.IO.FileStream oStream = System.IO.File.Create(m_sSettingsFile))
				{
					new XmlSerializer(typeof(SettingsFile)).Serialize(oStream, oSettings);
				}
				return true;
			}
			catch (Exception oExc)
			{
				PrisaVel.Log.WriteLog(LogServer.eLogType.Error, "Error writing settings " + m_sSettingsFile + ": " + oExc.Message);
				return false;
			}
		}

		//Sets every string field that is null to ""
		static T NoNullStrings<T>(T oData)
		{
			// Boxing once lets SetValue change a single copy, which is then unboxed and returned;
			// on an unboxed struct each change would hit a temporary copy and be lost.
			object oBoxed = oData;
			foreach (System.Reflection.FieldInfo oField in typeof(T).GetFields())
			{
				if (oField.FieldType == typeof(string) && oField.GetValue(oBoxed) == null)
					oField.SetValue(oBoxed, "");
			}
			return (T)oBoxed;
		}
	}
}
