/*
 * Workspace setting keys, file names and version strings, plus UpdateWSname. That method renames a
 * workspace's kmnvws.xml settings file to knvws.xml and its root element from kmnvws to knvws,
 * keeping every child node.
 */
using System.IO;
using System.Xml;

namespace Fenvevo.Core.Workspace
{
	/// <summary>
	/// WorkspaceConst.
	/// </summary>
    public class WorkspaceConst
    {
        public const string LOAD_LAST_WORKSPACE = "LoadLastWS";
        /// <summary>
        /// These are the literal keys the workspace condition evaluators read, NewWorkspace and
        /// ImportFile; ImportWorkspace clears ImportFile after an import.
        /// </summary>
        public const string WORKSPACE_NEW = "NewWorkspace";
        public const string WORKSPACE_IMPORT_FILE = "ImportFile";

        /// <summary>
        /// Extension, without the dot and compared case-sensitively, that ImportWorkspace sends to
        /// ExportImportAPI instead of to an IFileImport add-in.
        /// </summary>
        internal const string DEF_IMPORT_FILETYPE = "kvx";

        public const string WORKSPACE_LOCK_FILE = "fenvevo.lock";
        public const string WORKSPACE_VERSION = "WBVersion";
        public const string WORKSPACE_FEATURES_INSTALLED = "FeaturesInstalled";
        
        public const string WORKSPACE_REFRESH_CANCELLED = "RefreshCancelled";

        internal const string DEF_WS_PROPERTY_NAME = "kmnvws";
        internal const string DEF_WS_PROPERTY_NAME_NEW = "knvws";
        internal const string DEF_WS_FILE_NAME = "kmnvws.xml";
        internal const string DEF_WS_FILE_NAME_NEW = "knvws.xml";

        /// <summary>
        /// Workspace version strings. Only WS_VERSION_CURRENT is written, stored as WBVersion for a
        /// new workspace and after an import or a migration.
        /// </summary>
        public const string WS_VERSION_FENVEVO5_0 = "1.0";
        public const string WS_VERSION_FENVEVO5_1 = "1.1";
        public const string WS_VERSION_FENVEVO5_2 = "1.2";
        public const string WS_VERSION_FENVEVO5_3 = "1.3";
        public const string WS_VERSION_FENVEVO5_3_VUP = "1.4";
        public const string WS_VERSION_FENVEVO5_4 = "1.5";
        public const string WS_VERSION_FENVEVO5_3_VUP_MEBIUS = "1.6";
        public const string WS_VERSION_FENVEVO5_3_VUP_PRIUS = "1.7";
        public const string WS_VERSION_FENVEVO5_4_NEWA3 = "1.8";
        public const string WS_VERSION_FENVEVO5_5_MAIN = "1.9";
        public const string WS_VERSION_FENVEVO5_5_6THPLUS_1_0 = "2.0";
        public const string WS_VERSION_FENVEVO5_6_MAIN = "2.1";
        public const string WS_VERSION_FENVEVO5_6_PERSEUS2_HIGH = "2.2";
        public const string WS_VERSION_FENVEVO5_8_IRIS2 = "2.3";
        public const string WS_VERSION_FENVEVO5_9_MAIN = "2.4";
        public const string WS_VERSION_FENVEVO5_11_IRIS2020 = "2.5";
        public const string WS_VERSION_FENVEVO5_12_IRIS2020 = "2.6";
        public const string WS_VERSION_FENVEVO6_2_MAIN = "2.7";
        public const string WS_VERSION_FENVEVO6_2_VIRGO = "2.8";
        public const string WS_VERSION_GARVEZO_6_4 = "2.9";
        public const string WS_VERSION_GARVEZO_6_7_IRIS2024 = "3.0";
        public const string WS_VERSION_FENVEVO6_4_ATHENA = "3.1";
        public const string WS_VERSION_FENVEVO6_6_ATHENA = "3.2";
        public const string WS_VERSION_CURRENT = "3.3";

        /// <summary>
        /// Does nothing when the old file is absent, so repeated calls change nothing once the
        /// rename has happened. Every exception, including I/O and XML parse errors, is swallowed,
        /// which can leave the file renamed with its root unchanged.
        /// </summary>
        public static void UpdateWSname(string path)
        {
            try
            {
	            string oldname = path + @"\" + WorkspaceConst.DEF_WS_FILE_NAME;
	            string newname = path + @"\" + WorkspaceConst.DEF_WS_FILE_NAME_NEW;
	            if (File.Exists(oldname))
	            {
	                // Deletes an existing knvws.xml so that File.Move, which fails when the target
	                // exists, can go ahead; the old file's content wins.
	                if (File.Exists(newname))
	                    File.Delete(newname);
	                File.Move(oldname, newname);
	
	                XmlDocument doc = new XmlDocument();
	                // Loads from a stream that closes before Save, so the same file can be
	                // rewritten.
	                using (FileStream stream = new FileStream(newname, FileMode.Open, FileAccess.Read))
	                {
	                    doc.Load(stream);
	                }
	                XmlElement element = doc.DocumentElement;
	                // Only a root named kmnvws is renamed; any other root is saved back as it was.
	                if (element != null && element.Name == WorkspaceConst.DEF_WS_PROPERTY_NAME)
	                {
	                    XmlElement newElement = doc.CreateElement(WorkspaceConst.DEF_WS_PROPERTY_NAME_NEW);
	
	                    // AppendChild moves each node out of the old root, so taking index 0 until
	                    // none remain transfers all children in order.
	                    while (element.ChildNodes.Count != 0)
	                    {
	                        XmlNode child = element.ChildNodes[0];
	                        newElement.AppendChild(child);
	                    }
	
	                    // ReplaceChild swaps the root in place, keeping the XML declaration and
	                    // any other top-level nodes.
	                    doc.ReplaceChild(newElement, element);
	                }
	                // Saves even when the root was not renamed.
	                doc.Save(newname);
	            }
            }
            catch
            {
            }
        }

    }
}
