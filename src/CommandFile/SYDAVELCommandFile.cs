using System;

namespace CommandFile
{
	//	CommandFile contents
	public struct stField
	{
		public string sName;
		public string sValue;
	}
	public struct stFile
	{
		public string	sFilename;		// the source full path file name
		public int		nItemID;		//	mainly for INVOICES
		public bool		bDeleteFile;	// should we delete the file at the end ?
		public bool		bMoveFile;		// should we move the file at the end ( into the <DB Folder>\<DBName>\<ItemID> for example )
		public bool		bOcrFile;		// Should the file be OCRed

		/// <summary>
		/// Null in a default stFile; check before iterating.
		/// </summary>
		public stField[] aFields;
	}
	public enum ActionType
	{
		Unknown = 0,
		Import	= 1,
		Build	= 2,
		Purge	= 3,
		Update	= 4
	}
	public enum PurgeType
	{
		Scanned = 0,
		Build = 1,
		Both = 2
	}
	public struct stCommand
	{
		public ActionType Action;
		public string	sDatabase;
		public string	sDBFolder;
		public bool		bMoveFiles;
		public bool		bDeleteFiles;
		public bool		bOcrFiles;
		public bool		bBuildDatabase;
		/// <summary>
		/// Null in a default stCommand; check before iterating.
		/// </summary>
		public stFile[]	aFiles;
		public PurgeType purgeType;
	}
}
