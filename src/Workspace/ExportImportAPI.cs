using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using ICSharpCode.Core;

using ICSharpCode.SharpZipLib.Zip;

using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Messaging;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// Exports the workspace to a zip file and imports it back. Each IWSImportExport add-in
    /// supplies and receives its own data. Instance is created lazily without locking, and the
    /// setter can replace it.
    /// </summary>
    public class ExportImportAPI
    {
        private static ExportImportAPI instance;
        public static ExportImportAPI Instance
        {
            get
            {
                if (instance == null)
                    instance = new ExportImportAPI();
                return instance;
            }
            set { instance = value; }
        }

        /// <summary>
        /// Export the whole workspace to the specified zip file
        /// </summary>
        /// <param name="destZipFile">dest zip file full path and name</param>
        public void Export(string destZipFile)
        {
            //create export dir
            string exportDirName = Configuration.WorkspaceDirectory + @"\export" + DateTime.Now.Millisecond.ToString();

            // The folder name ends in the current millisecond (0 to 999), for example "export437".
            DirectoryInfo dirExport = new DirectoryInfo(exportDirName);
            try
            {
                // Created inside try so that the finally block removes the temporary folder
                // whatever happens next.
                dirExport.Create();

                PropertyXml propertyXml = new PropertyXml();
                // Initialize sets the XML root tag. Import and IsImportFileValid read it back with
                // the same tag.
                propertyXml.Initialize(exportDirName, ExportImportConst.TAG_FENVEVO_WORKSPACE_DATA);

                //Set general info
                propertyXml.Set(ExportImportConst.TAG_WORKSPACE_DATA_VERSION, "1.0");
                // Import rejects a workspace data version that sorts after "1.0". The value set
                // just above must stay within that.
                propertyXml.Set(ExportImportConst.TAG_PRODUCT_VERSION, "5.0");
                propertyXml.Set(ExportImportConst.TAG_DATE_EXPORTED, DateTime.Now.ToString());
                propertyXml.Set(ExportImportConst.TAG_MACHINE_NAME, 
                                Environment.MachineName);
                propertyXml.Set(ExportImportConst.TAG_USER_NAME, 
                                Environment.UserName);

                // Get all export addin
                List<IWSImportExport> listAddIn = AddInTree.BuildItems<IWSImportExport>(ExportImportConst.PATH_EXPORT_IMPORT, null, false);

                //process every export addin
                foreach (IWSImportExport addIn in listAddIn)
                {
                    //get the dll file name w/o extension
                    string sAddinDllName = Assembly.GetAssembly(addIn.GetType()).GetName().Name;
                    // Each add-in writes into a subfolder named after its assembly, and its
                    // properties are stored under that same name. Import looks up both by this
                    // name.
                    string destAddInDir = exportDirName + @"\" + sAddinDllName;
                    DirectoryInfo temp = new DirectoryInfo(destAddInDir);
                    temp.Create();

                    //Call WS import export API to export data to the dest dir
                    Properties addInData = addIn.GetExportData(destAddInDir);
                    propertyXml.Set(sAddinDllName, addInData);
                }

                // Saved before zipping so that the XML file is part of the archive.
                propertyXml.Save();

                //Zip the export dir as the dest.zip
                FastZip fz = new FastZip();
                // Recursive, with an empty file filter, so all files and subfolders of the export
                // folder go into the zip.
                fz.CreateZip(destZipFile, exportDirName, true, "");
            }
            catch (Exception e)
            {
                WorkspaceManager.logger.ErrorFormat("Error occurred while exporting worksapce..." + e.StackTrace);
                // Every failure reaches the caller as ExportImportException, with the original
                // exception as the inner one.
                throw new ExportImportException(e.Message, e);
            }
            finally
            {
                //delete the temp export dir
                if (dirExport.Exists)
                {
                    // A failed delete is only logged, so it does not replace an exception already
                    // leaving the try block.
                    try
                    {
                        dirExport.Delete(true);
                    }
                    catch (Exception e)
                    {
                        WorkspaceManager.logger.ErrorFormat("Error occurred while deleting export dir {0}..." + e.StackTrace, dirExport.FullName);
                    }

                }
            }
        }

        /// <summary>
        /// Import a workspace from the specified exported zip file
        /// </summary>
        /// <param name="destZipFile">the source zip file created by the export method</param>
        /// <param name="bgwImport">the caller background worker</param>
        /// <param name="nStartProgress">the start progress percent for the import process</param>
        /// <param name="nEndProgress">the end progress percent for the import process, 100 means complete</param>
        public void Import(string destZipFile, string targetWorkspace, BackgroundWorker bgwImport, int nStartProgress, int nEndProgress)
        {
            // Same naming as in Export: "import" plus the current millisecond, created under the
            // target workspace.
            string importDirName = targetWorkspace + @"\import" + DateTime.Now.Millisecond.ToString();

            DirectoryInfo dirImport = new DirectoryInfo(importDirName);
            try
            {

                dirImport.Create();

                //Extract the zip file to the import dir
                CheckZipEntries(destZipFile, importDirName);
                // CheckZipEntries must run before extraction. It rejects any entry that would land
                // outside importDirName before FastZip writes anything.
                FastZip fz = new FastZip();
                fz.ExtractZip(destZipFile, importDirName, String.Empty);

                //Load xml and check the version, if the source version is not compatible with target version,
                //then throw the exception
                PropertyXml srcPropertyXml = new PropertyXml();
                srcPropertyXml.Initialize(importDirName, ExportImportConst.TAG_FENVEVO_WORKSPACE_DATA);
                srcPropertyXml.Load();
                string version = srcPropertyXml.Get(ExportImportConst.TAG_WORKSPACE_DATA_VERSION, "");
                // A missing version is accepted. Any version that sorts after "1.0" as a string,
                // for example "1.1", is rejected.
                if (!version.Equals("") && version.CompareTo("1.0") > 0)
                    throw new ExportImportException("The imported workspace data version is not compatible...");

                // Get all import addin
                List<IWSImportExport> listAddIn = AddInTree.BuildItems<IWSImportExport>(ExportImportConst.PATH_EXPORT_IMPORT, null, false);
                // With no add-ins, nothing is imported and no progress beyond nStartProgress is
                // reported here.
                if (listAddIn != null && listAddIn.Count > 0)
                {
                    // split the progress to all import addins
                    int unitProgress = (nEndProgress - nStartProgress) / listAddIn.Count;
                    int nProgress = nStartProgress;

                    //process every import addin
                    foreach (IWSImportExport addIn in listAddIn)
                    {
                        //get the dll file name w/o extension
                        string sAddinDllName = Assembly.GetAssembly(addIn.GetType()).GetName().Name;

                        // get the related properties, for backward compatible
                        Properties exportProp = srcPropertyXml.Get<Properties>(sAddinDllName, new Properties());

                        // If there is nothing under the current assembly name, the name mapped by
                        // ExportImportResolver is tried. The data folder then uses the mapped name
                        // too.
                        if (exportProp.Count == 0)// Backward compatible, resolve addin dllname
                        {
                            string resolvedAddinName = ExportImportResolver.ResolveAddinName(sAddinDllName);
                            WorkspaceManager.logger.DebugFormat("ExportImportAPI.Import() ResolveAddinName {0} => {1}", sAddinDllName, resolvedAddinName);

                            sAddinDllName = resolvedAddinName;
                            exportProp = srcPropertyXml.Get<Properties>(resolvedAddinName, new Properties());
                        }

                        // Matches the subfolder that Export created for this add-in name.
                        string destAddinDir = importDirName + @"\" + sAddinDllName;


                        addIn.ProcessImportData(exportProp, destAddinDir);

                        //update the progress
                        nProgress += unitProgress;
                        // Clamped so that the reported value never exceeds 100.
                        bgwImport.ReportProgress(nProgress > 100 ? 100 : nProgress);
                    }
                }
            }
            catch (ExportImportException expie)
            {
                // ExportImportExceptions, such as a version mismatch or an invalid entry, pass
                // through unwrapped. ImportWorkspace matches the version message text.
                throw expie;
            }
            catch (Exception e)
            {
                WorkspaceManager.logger.ErrorFormat("Error occurred while importing worksapce..." + e.StackTrace);
                throw new ExportImportException(e.Message, e);
            }
            finally
            {
                //delete the temp import dir
                if (dirImport.Exists)
                {
                    try
                    {
                        dirImport.Delete(true);
                    }
                    catch (Exception e)
                    {
                        WorkspaceManager.logger.ErrorFormat("Error occurred while deleting import dir {0}..." + e.StackTrace, dirImport.FullName);
                    }
                }

            }

        }

        /// <summary>
        /// Throws if any entry would resolve outside targetDirectory. Examples are "..\x.txt" or a
        /// rooted name, because Path.Combine returns a rooted second argument as is. An entry that
        /// resolves to the folder itself is allowed. Case is ignored, as in Windows paths.
        /// </summary>
        private static void CheckZipEntries(string zipFile, string targetDirectory)
        {
            string baseDir = Path.GetFullPath(targetDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // The trailing separator keeps a sibling folder from passing the prefix test. For
            // example, "C:\ws\import12\a" does not start with "C:\ws\import1\".
            string basePrefix = baseDir + Path.DirectorySeparatorChar;
            ZipFile zf = new ZipFile(zipFile);
            try
            {
                foreach (ZipEntry entry in zf)
                {
                    string fullPath = Path.GetFullPath(Path.Combine(basePrefix, entry.Name))
                        .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    if (!fullPath.Equals(baseDir, StringComparison.OrdinalIgnoreCase) &&
                        !fullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ExportImportException("Invalid entry in the import file: " + entry.Name);
                    }
                }
            }
            finally
            {
                // Closed in finally so that the zip is released even when an entry is rejected.
                zf.Close();
            }
        }

        /// <summary>
        /// True only when the zip passes CheckZipEntries, extracts, and its XML has a workspace
        /// data version tag. The version's value is not checked here. Any failure returns false and
        /// is logged at debug level.
        /// </summary>
        public bool IsImportFileValid(string destZipFile)
        {
            string sTempExportDir = null;
            DirectoryInfo tempExportDir = null;

            try
            {
                bool bFileValid = true;

                //Create temp dir for export file
                string sTempDirBase = Path.Combine(Path.GetTempPath(), "fenvevo_temp");
                sTempExportDir = sTempDirBase;
                int iDirNameIndex = 0;
                // Takes the first unused name: fenvevo_temp, then fenvevo_temp1, fenvevo_temp2,
                // and so on.
                while (Directory.Exists(sTempExportDir))
                {
                    iDirNameIndex++;
                    sTempExportDir = sTempDirBase + iDirNameIndex.ToString();
                }
                tempExportDir = Directory.CreateDirectory(sTempExportDir);

                //Extract the zip file to the temp dir
                CheckZipEntries(destZipFile, sTempExportDir);
                FastZip fz = new FastZip();
                fz.ExtractZip(destZipFile, sTempExportDir, String.Empty);

                //Load xml then check the workspace data version tag
                PropertyXml srcPropertyXml = new PropertyXml();
                srcPropertyXml.Initialize(sTempExportDir, ExportImportConst.TAG_FENVEVO_WORKSPACE_DATA);
                srcPropertyXml.Load();

                if (srcPropertyXml.Properties.Contains(ExportImportConst.TAG_WORKSPACE_DATA_VERSION) == false)
                    bFileValid = false;
                return bFileValid;
            }
            catch (Exception e)
            {
                WorkspaceManager.logger.Debug("ExportImport.IsImportFileValid()", e);
                return false;
            }
            finally
            {
                // tempExportDir stays null if creation failed. A failed delete is only logged, so
                // the result stands.
                try
                {
                    //Delete temp dir
                    if (tempExportDir != null)
                        tempExportDir.Delete(true);
                }
                catch (Exception ex)
                {
                    WorkspaceManager.logger.Debug("ExportImport.IsImportFileValid()", ex);
                }
            }
        }
    }
}
