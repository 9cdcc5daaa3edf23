namespace SylaRio
{
	/// <summary>
	/// Held by value, so a modified copy does not change the original.
	/// </summary>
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

		/// <summary>
		/// Simple is 0, so a default FolderData is a Simple watcher.
		/// </summary>
		public eWatcherType Type;

		//	only used for the Simple Watcher type
		public string sDatabase;
		public string sDBFolder;
		public bool bDeleteFiles;
		public bool bOcrFiles;
		public bool bBuildDatabase;
	}
}
