/*
 * Turns one XML command element into an stCommand. FillCommand reads Action and Database first,
 * then only the children the chosen action uses, and fills in defaults where optional ones are
 * missing. For Import and Update it sizes Command.aFiles from the Files element and passes it to
 * FillCommandFiles. FillCommandFiles fills one stFile per File child and falls back to the
 * command-level move, delete and OCR flags. Every text value goes through GetXmlValue, which
 * unwraps CDATA or decodes entities from a node's InnerXml. Parse failures throw, are caught and
 * logged, and the method returns false.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using PrisaVel;
using System.Web;

namespace CommandFile
{
    class CommandFile
    {
        /// <summary>
        /// Returns true only when every required element is present and every value parses. Command
        /// is written field by field as parsing proceeds, so on false it may still hold values from
        /// earlier steps. Element names are relative XPath, so only direct children of node count.
        /// When several children share a name only the first is used, because each loop breaks
        /// after one pass.
        /// </summary>
        public static bool FillCommand(XmlNode node, ref stCommand Command)
        {
            bool bRes = true;
            XmlNodeList nodes;
            try
            {
                nodes = node.SelectNodes("Action");
                if ((nodes == null) || (nodes.Count == 0))
                {
                    Log.WriteLog(LogServer.eLogType.Error, "No 'Action' in 'Command'");
                    return false;
                }
                foreach (XmlNode n in nodes)
                {
                    // Enum.Parse ignores case here, so "import" and "Import" both match, and an
                    // unknown name throws into the catch below. Action must be read first because
                    // every later block branches on it.
                    Command.Action = (ActionType)Enum.Parse(typeof(ActionType), GetXmlValue(n.InnerXml), true);
                    break;
                }

                nodes = node.SelectNodes("Database");
                if ((nodes == null) || (nodes.Count == 0))
                {
                    Log.WriteLog(LogServer.eLogType.Error, "No 'Database' in 'Command'");
                    return false;
                }
                foreach (XmlNode n in nodes)
                {
                    Command.sDatabase = GetXmlValue(n.InnerXml);
                    break;
                }

                // bBuildDatabase is used for Purge, Import and Update
                if ((Command.Action == ActionType.Purge) || (Command.Action == ActionType.Import) || 
                    (Command.Action == ActionType.Update))
                {
                    // A missing BuildDatabase means false. A present one must be true or false in
                    // any letter case, or bool.Parse throws and the whole command returns false.
                    nodes = node.SelectNodes("BuildDatabase");
                    if ((nodes == null) || (nodes.Count == 0))
                    {
                        Command.bBuildDatabase = false;
                    }
                    else
                    {
                        foreach (XmlNode n in nodes)
                        {
                            Command.bBuildDatabase = bool.Parse(GetXmlValue(n.InnerXml));
                            break;
                        }
                    }
                }

                if (Command.Action == ActionType.Purge)
                {
                    nodes = node.SelectNodes("PurgeType");
                    if ((nodes == null) || (nodes.Count == 0))
                    {
                        // Without a PurgeType element the purge defaults to PurgeType.Build.
                        Command.purgeType = PurgeType.Build;
                    }
                    else
                    {
                        foreach (XmlNode n in nodes)
                        {
                            Command.purgeType = (PurgeType)Enum.Parse(typeof(PurgeType), GetXmlValue(n.InnerXml), true);
                            break;
                        }
                    }
                }

                if (Command.Action == ActionType.Import)
                {
                    // Defaults when elements are absent: DBFolder is a single backslash, MoveFiles
                    // is true, and DeleteFiles and OcrFiles are false. These command-level flags
                    // are set before Files is read because FillCommandFiles uses them as per-file
                    // defaults.
                    nodes = node.SelectNodes("DBFolder");
                    if ((nodes == null) || (nodes.Count == 0))
                    {
                        Command.sDBFolder = @"\";
                    }
                    else
                    {
                        foreach (XmlNode n in nodes)
                        {
                            Command.sDBFolder = GetXmlValue(n.InnerXml);
                            break;
                        }
                    }

                    nodes = node.SelectNodes("MoveFiles");
                    if ((nodes == null) || (nodes.Count == 0))
                    {
                        Command.bMoveFiles = true;
                    }
                    else
                    {
                        foreach (XmlNode n in nodes)
                        {
                            Command.bMoveFiles = bool.Parse(GetXmlValue(n.InnerXml));
                            break;
                        }
                    }

                    nodes = node.SelectNodes("DeleteFiles");
                    if ((nodes == null) || (nodes.Count == 0))
                    {
                        Command.bDeleteFiles = false;
                    }
                    else
                    {
                        foreach (XmlNode n in nodes)
                        {
                            Command.bDeleteFiles = bool.Parse(GetXmlValue(n.InnerXml));
                            break;
                        }
                    }

                    nodes = node.SelectNodes("OcrFiles");
                    if ((nodes == null) || (nodes.Count == 0))
                    {
                        Command.bOcrFiles = false;
                    }
                    else
                    {
                        foreach (XmlNode n in nodes)
                        {
                            Command.bOcrFiles = bool.Parse(GetXmlValue(n.InnerXml));
                            break;
                        }
                    }

                    nodes = node.SelectNodes("Files");
                    if ((nodes == null) || (nodes.Count == 0))
                    {
                        Log.WriteLog(LogServer.eLogType.Error, "No 'Files' specified in Import 'Command'");
                        return false;
                    }
                    foreach (XmlNode n in nodes)
                    {
                        // The array is sized to every child node of Files, including comments,
                        // whitespace and non-File elements, as an upper bound; FillCommandFiles
                        // shrinks it to the real File count. The body either breaks after the
                        // first Files element on success or returns false, so later Files elements
                        // are never read.
                        Command.aFiles = new stFile[n.ChildNodes.Count];
                        if (FillCommandFiles(n, ref Command.aFiles, Command.bMoveFiles, Command.bDeleteFiles, Command.bOcrFiles) == true) break;
                        return false;
                    }
                }

                // Update reads only OcrFiles. MoveFiles and DeleteFiles are not read, so
                // FillCommandFiles receives whatever bMoveFiles and bDeleteFiles Command already
                // held when it was passed in.
                if (Command.Action == ActionType.Update)
                {
                    nodes = node.SelectNodes("OcrFiles");
                    if ((nodes == null) || (nodes.Count == 0))
                    {
                        Command.bOcrFiles = false;
                    }
                    else
                    {
                        foreach (XmlNode n in nodes)
                        {
                            Command.bOcrFiles = bool.Parse(GetXmlValue(n.InnerXml));
                            break;
                        }
                    }

                    nodes = node.SelectNodes("Files");
                    if ((nodes == null) || (nodes.Count == 0))
                    {
                        Log.WriteLog(LogServer.eLogType.Error, "No 'Files' specified in Update 'Command'");
                        return false;
                    }
                    foreach (XmlNode n in nodes)
                    {
                        Command.aFiles = new stFile[n.ChildNodes.Count];
                        if (FillCommandFiles(n, ref Command.aFiles, Command.bMoveFiles, Command.bDeleteFiles, Command.bOcrFiles) == true) break;
                        return false;
                    }
                }
            }
            catch (Exception oExc)
            {
                // Any parse or XPath exception lands here, so one malformed value anywhere aborts
                // the whole command with false once its message is logged.
                Log.WriteLog(LogServer.eLogType.Error, "Exception in FillCommand: " + oExc.Message);
                return false;
            }
            return bRes;
        }

        /// <summary>
        /// Fills aFiles in place, one entry per child element named File in any case, and then
        /// resizes the array to the number actually filled. Per-file DeleteFile, MoveFile and
        /// OcrFile elements override the flags passed in; where they are absent the flags are
        /// copied. On an exception it logs and returns false, and aFiles keeps its pre-sized length
        /// with entries only partly set.
        /// </summary>
        static bool FillCommandFiles(XmlNode FilesNode, ref stFile[] aFiles, bool bMoveFiles, bool bDeleteFiles, bool bOcrFiles)
        {
            bool bRes;
            int nIndex, nNewIndex;
            XmlNode oFileNode;
            XmlNodeList oNodes;

            try
            {
                //Fill all files
                nNewIndex = 0;
                // nNewIndex counts filled entries and falls behind nIndex whenever a child is
                // skipped. For example, children File, comment, File give nIndex 0 to 2 but fill
                // only entries 0 and 1, so the array is resized to 2.
                for (nIndex = 0; nIndex < FilesNode.ChildNodes.Count; nIndex++)
                {
                    oFileNode = FilesNode.ChildNodes[nIndex];
                    // ChildNodes also holds text, whitespace and comment nodes, whose names such
                    // as #text or #comment never equal file, so they are skipped here.
                    if (oFileNode.Name.ToLower() != "file") continue;

                    aFiles[nNewIndex].sFilename = "";
                    oNodes = oFileNode.SelectNodes("Filename");
                    if ((oNodes == null) || (oNodes.Count == 0))
                    {
                        aFiles[nNewIndex].sFilename = "";
                    }
                    else
                    {
                        foreach (XmlNode n in oNodes)
                        {
                            aFiles[nNewIndex].sFilename = GetXmlValue(n.InnerXml);
                            break;
                        }
                    }

                    // A missing or empty ItemID becomes -1. Any other text must be an integer, or
                    // int.Parse throws and the whole list fails.
                    oNodes = oFileNode.SelectNodes("ItemID");
                    if ((oNodes == null) || (oNodes.Count == 0))
                    {
                        aFiles[nNewIndex].nItemID = -1;
                    }
                    else
                    {
                        foreach (XmlNode n in oNodes)
                        {
                            if (string.IsNullOrEmpty(GetXmlValue(n.InnerXml))) 
                            { 
                                aFiles[nNewIndex].nItemID = -1; 
                                break; 
                            }
                            aFiles[nNewIndex].nItemID = int.Parse(GetXmlValue(n.InnerXml));
                            break;
                        }
                    }

                    oNodes = oFileNode.SelectNodes("DeleteFile");
                    if ((oNodes == null) || (oNodes.Count == 0))
                    {
                        aFiles[nNewIndex].bDeleteFile = bDeleteFiles;
                    }
                    else
                    {
                        foreach (XmlNode n in oNodes)
                        {
                            aFiles[nNewIndex].bDeleteFile = bool.Parse(GetXmlValue(n.InnerXml));
                            break;
                        }
                    }

                    oNodes = oFileNode.SelectNodes("MoveFile");
                    if ((oNodes == null) || (oNodes.Count == 0))
                    {
                        aFiles[nNewIndex].bMoveFile = bMoveFiles;
                    }
                    else
                    {
                        foreach (XmlNode n in oNodes)
                        {
                            aFiles[nNewIndex].bMoveFile = bool.Parse(GetXmlValue(n.InnerXml));
                            break;
                        }
                    }

                    oNodes = oFileNode.SelectNodes("OcrFile");
                    if ((oNodes == null) || (oNodes.Count == 0))
                    {
                        aFiles[nNewIndex].bOcrFile = bOcrFiles;
                    }
                    else
                    {
                        foreach (XmlNode n in oNodes)
                        {
                            aFiles[nNewIndex].bOcrFile = bool.Parse(GetXmlValue(n.InnerXml));
                            break;
                        }
                    }

                    // Fields/Field selects Field elements under a Fields child of this File, and
                    // the field array is sized to exactly that many. Each Field needs a FieldName
                    // attribute; without one the indexer returns null, the InnerXml access throws,
                    // and the method returns false.
                    oNodes = oFileNode.SelectNodes("Fields/Field");
                    if ((oNodes == null) || (oNodes.Count == 0))
                    {
                        aFiles[nNewIndex].aFields = new stField[0];
                    }
                    else
                    {
                        XmlNode oFieldNode;

                        aFiles[nNewIndex].aFields = new stField[oNodes.Count];
                        for (int nFieldIndex = 0; nFieldIndex < oNodes.Count; nFieldIndex++)
                        {
                            oFieldNode = oNodes[nFieldIndex];

                            aFiles[nNewIndex].aFields[nFieldIndex].sName = GetXmlValue(oFieldNode.Attributes["FieldName"].InnerXml);
                            aFiles[nNewIndex].aFields[nFieldIndex].sValue = GetXmlValue(oFieldNode.InnerXml);
                        }
                    }
                    nNewIndex++;
                }
                //Resize array to number of files actually added
                Array.Resize(ref aFiles, nNewIndex);
                // Reached only when every File parsed, so the resize above has run before success
                // is reported.
                bRes = true;
            }
            catch (Exception oExc)
            {
                Log.WriteLog(LogServer.eLogType.Error, "Exception in FillCommandFiles: " + oExc.Message);
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Turns a node's InnerXml into plain text, and null or empty gives "". If a CDATA start
        /// appears anywhere, all CDATA markers are removed and nothing is decoded, so
        /// "&lt;![CDATA[a&amp;amp;b]]&gt;" stays "a&amp;amp;b". Otherwise HTML entities are
        /// decoded, so "a &amp;amp; b" becomes "a &amp; b". Markup of child elements is returned as
        /// text, not stripped.
        /// </summary>
        static string GetXmlValue(string sValue)
        {
            if (string.IsNullOrEmpty(sValue) == true)
            {
                return "";
            }
            else
            {
                if (sValue.IndexOf(@"<![CDATA[") != -1)
                {
                    return sValue.Replace(@"<![CDATA[", "").Replace("]]>", "");
                }
                else
                {
                    return HttpUtility.HtmlDecode(sValue);
                }
            }      
        }
    }
}
