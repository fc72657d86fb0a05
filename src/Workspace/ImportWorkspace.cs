/*
 * Runs a workspace import on a BackgroundWorker behind a modal progress dialog, and checks whether
 * a file can be imported at all. StartImport wires up the worker, shows ProgressDlg and starts the
 * worker from the dialog's Shown event. DoWork sends a kvx file to ExportImportAPI.Import and any
 * other extension to the IFileImport add-in keyed by that extension, then records the import state
 * in Configuration.WorkspaceProperty. RunWorkerCompleted closes the dialog, fires
 * CompleteImportWorkspace and shows any failure message. The class is a lazily created singleton,
 * so the importer map, the dialog and the error message persist across imports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using System.Windows.Forms;
using System.ComponentModel;

using ICSharpCode.Core;
using log4net;

using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Messaging;

using Fenvevo.Core.Workspace.Gui;
using Fenvevo.Core.Workspace.Resources;

namespace Fenvevo.Core.Workspace
{
    internal class ImportWorkspace
    {
        private ImportWorkspace() { }
        private static ImportWorkspace instance = null;
        /// <summary>
        /// Guards first-time creation in Instance so that concurrent readers cannot create two
        /// instances.
        /// </summary>
        private static Object lockInstance = new Object();

        public static ImportWorkspace Instance
        {
            get
            {
                lock (lockInstance)
                {
                    if (instance == null)
                    {
                        instance = new ImportWorkspace();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Replaced by a new worker on every StartImport call; the DoWork and ProgressChanged
        /// handlers use this field, not the sender.
        /// </summary>
        private BackgroundWorker bgwImport;
        /// <summary>
        /// Progress dialog that the worker callbacks update and close; it is null between imports.
        /// </summary>
        private ProgressDlg frmImportProgress;
        /// <summary>
        /// Cleared at the start of DoWork, set only on a data-version mismatch, and read by
        /// RunWorkerCompleted.
        /// </summary>
        private string sImportErrorMsg;
        /// <summary>
        /// Lazily built map from an extension without its dot to the matching IFileImport add-in.
        /// DoWork and IsImportWorkspaceFileValid share it, and it is never rebuilt.
        /// </summary>
        private Dictionary<string, IFileImport> dicFileImport;

        private ILog logger = LogManager.GetLogger("fenvevo.log");

        /// <summary>
        /// Returns only after the dialog closes. True means the dialog ran, not that the import
        /// succeeded, which RunWorkerCompleted reports; false only when setup or the dialog throws.
        /// </summary>
        public bool StartImport(string sFileImport)
        {
            bgwImport = new BackgroundWorker();
            bgwImport.WorkerReportsProgress = true;
            bgwImport.WorkerSupportsCancellation = true;
            bgwImport.DoWork += new DoWorkEventHandler(bgwImport_DoWork);
            bgwImport.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgwImport_RunWorkerCompleted);
            bgwImport.ProgressChanged += new ProgressChangedEventHandler(bgwImport_ProgressChanged);

            try
            {
                logger.Debug("WorkspaceManager.ProcessImportWorkspace() sFileImport = " + sFileImport);
                // The import path travels to DoWork under the ImportFile key of this argument.
                GlobalEventArgs bgwArgs = new GlobalEventArgs("ImportWorkspace");
                bgwArgs["ImportFile"] = sFileImport;

                //show the updating progress dialog
                if (frmImportProgress != null)
                {
                    // Closes any dialog left over from an earlier run before a new one is shown.
                    frmImportProgress.Close();
                    frmImportProgress.Dispose();
                    frmImportProgress = null;
                }
                // ShowDialog blocks until RunWorkerCompleted closes the dialog. The worker starts
                // once the dialog is up, so that its events come back on this thread.
                using (frmImportProgress = new ProgressDlg())
                {
                    frmImportProgress.Text = ResourceService.GetString("import_ws_progress_title");
                    frmImportProgress.Shown += delegate { bgwImport.RunWorkerAsync(bgwArgs); };
                    frmImportProgress.ShowDialog();
                }
            	
            	return true;
            }
            catch (Exception e)
            {
                logger.Error("WorkspaceManager.ProcessImportWorkspace()", e);
                return false;
            }
        }
		
		private void bgwImport_DoWork(object sender, DoWorkEventArgs e)
		{
            sImportErrorMsg = null;
            try
			{
                bgwImport.ReportProgress(0);
                string sFileImport = (string)((e.Argument as GlobalEventArgs)["ImportFile"]);
                // Drops the leading dot: backup.kvx gives .kvx and then kvx. A path with no
                // extension makes Substring(1) throw, and the catch below turns that into a
                // cancelled run.
                string sImportFileExt = Path.GetExtension(sFileImport).Substring(1);
                bgwImport.ReportProgress(5);

                // string.Equals is ordinal, so only lower-case kvx takes this route; KVX goes to
                // the add-in lookup.
                if (sImportFileExt.Equals(WorkspaceConst.DEF_IMPORT_FILETYPE))
                {
                    logger.Debug("WorkspaceManager.bgwImport_DoWork() import kvx...");
                    bgwImport.ReportProgress(10);

                    // Hands over the 10 to 95 band, which ExportImportAPI splits evenly by add-in
                    // count. With 4 add-ins each step is (95 - 10) / 4 = 21, so progress ends at
                    // 94 before the 100 below.
                    ExportImportAPI.Instance.Import(sFileImport, 
                        Configuration.WorkspaceDirectory, 
                        bgwImport, 10, 95);
                }
                else
                {
                    //read all IFileImport addins from add-in tree
                    try
                    {
                        // Built only once. A duplicate FileType makes Dictionary.Add throw, and
                        // the catch below only logs it, so the map keeps the entries added before
                        // the duplicate.
                        if (dicFileImport == null)
                        {
                            dicFileImport = new Dictionary<string, IFileImport>();
                            List<IFileImport> listFileImport = AddInTree.BuildItems<IFileImport>(ExportImportConst.PATH_FILE_IMPORT, null, false);
                            if (listFileImport != null && listFileImport.Count > 0)
                            {
                                foreach (IFileImport fi in listFileImport)
                                {
                                    dicFileImport.Add(fi.FileType, fi);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Debug("WorkspaceManager.bgwImport_DoWork()", ex);
                    }

                    bgwImport.ReportProgress(10);
                    //find out the file importer with the matching file type
                    if (dicFileImport == null)
                        logger.Debug("WorkspaceManager.bgwImport_DoWork() dicFileImport==null");
                    else
                        if (dicFileImport.ContainsKey(sImportFileExt))
                        {
                            logger.Debug("WorkspaceManager.bgwImport_DoWork() import '" + sFileImport + "' to '" + Configuration.WorkspaceDirectory + "'...");
                            dicFileImport[sImportFileExt].Import(sFileImport, Configuration.WorkspaceDirectory, bgwImport, 10, 95);
                        }
                        else
                        {
                            // An unmatched extension is only logged; the run still reaches 100 and
                            // the property updates below.
                            logger.Debug("WorkspaceManager.bgwImport_DoWork() cannot find IFileImport with FileType = '" + sImportFileExt + "'");
                        }
                }
                bgwImport.ReportProgress(100);
                // With ImportFile cleared, WorkspaceNewImportConditionEvaluator stops matching,
                // because it needs a non-empty value.
                Configuration.WorkspaceProperty.Set<string>(WorkspaceConst.WORKSPACE_IMPORT_FILE, "");
                Configuration.WorkspaceProperty.Set<string>(WorkspaceConst.WORKSPACE_VERSION, WorkspaceConst.WS_VERSION_CURRENT);
                Configuration.WorkspaceProperty.Set<string>(WorkspaceConst.WORKSPACE_FEATURES_INSTALLED, WorkspaceManager.Instance.GetFeatureList(Configuration.FeaturesInstalled));
			}
			catch (Exception ex)
			{
				logger.Error("WorkspaceManager.bgwImport_DoWork()", ex);
                // ExportImportAPI's version error contains this phrase after its first word, so
                // IndexOf returns a positive index. Other failures leave sImportErrorMsg null, and
                // the user gets the generic text.
                if (ex.Message.IndexOf("version is not compatible") > 0)
                {
                    sImportErrorMsg = ResourceService.GetString("msg_import_ws_invalid_dataversion");
                }

                bgwImport.CancelAsync();
                // DoWork handles the exception itself, so RunWorkerCompleted sees Cancelled rather
                // than Error.
                e.Cancel = true;
            }
		}

        /// <summary>
        /// Raised on the thread that started the worker, the dialog's own thread, so the dialog can
        /// be updated directly.
        /// </summary>
        private void bgwImport_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (frmImportProgress != null && !frmImportProgress.Disposing)
                frmImportProgress.SetProgress(e.ProgressPercentage);
        }

        private void bgwImport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			//close the updating progress dialog
            if (frmImportProgress != null && !frmImportProgress.Disposing)
			{
				// Closing the dialog ends ShowDialog and lets StartImport return.
				frmImportProgress.Close();
				frmImportProgress.Dispose();
				frmImportProgress = null;
			}
            IEventManager evtManager = EventManagerFactory.GetEventManager();
            GlobalEventArgs evt = new GlobalEventArgs("CompleteImportWorkspace");
            evt["RunWorkerCompletedEventArgs"] = e;
            logger.Debug("WorkspaceManager.bgwImport_RunWorkerCompleted() Fire CompleteImportWorkspace event...");
            // Fired before any message box, on success and on failure alike; listeners get the
            // completion args under RunWorkerCompletedEventArgs.
            evtManager.FireEvent("CompleteImportWorkspace", this, evt);

            if (e.Error != null)
            {//process the error message
                logger.Debug("WorkspaceManager.bgwImport_RunWorkerCompleted()" + e.Error.ToString());
                // The specific message from DoWork takes precedence over the generic
                // msg_import_ws_fail text, and the cancelled branch repeats the same choice.
                if (sImportErrorMsg != null)
                {
                    // Right-to-left UI cultures get right-aligned message boxes with RTL reading.
                    if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(sImportErrorMsg, Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    }
                    else
                    {
                        MessageBox.Show(sImportErrorMsg, Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(ResourceService.GetString("msg_import_ws_fail"), Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    }
                    else
                    {
                        MessageBox.Show(ResourceService.GetString("msg_import_ws_fail"), Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
			else if (e.Cancelled)
			{
                if (sImportErrorMsg != null)
                {
                    if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(sImportErrorMsg, Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    }
                    else
                    {
                        MessageBox.Show(sImportErrorMsg, Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(ResourceService.GetString("msg_import_ws_fail"), Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    }
                    else
                    {
                        MessageBox.Show(ResourceService.GetString("msg_import_ws_fail"), Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
			}
		}

        /// <summary>
        /// Returns false for a null or empty path, a missing file, a missing extension or an
        /// extension no importer handles; otherwise the matching validator decides.
        /// </summary>
        internal bool IsImportWorkspaceFileValid(string sFullPath)
        {
            if (sFullPath == null || sFullPath.Length <= 0)
                return false;

            if (!File.Exists(sFullPath))
                return false;

            bool bValid = true;

            string sExtension = Path.GetExtension(sFullPath);
            // Rejects a path with no extension, for which GetExtension gives an empty string.
            if (sExtension == null || sExtension.Length <= 1)
                return false;
            //chomp the first char - "."
            sExtension = sExtension.Substring(1);

            //read all IFileImport addins from the Add-In Tree
            if (dicFileImport == null)
            {
                // Built the same way as in DoWork but without a catch, so a duplicate FileType
                // throws to the caller here.
                dicFileImport = new Dictionary<string, IFileImport>();
                List<IFileImport> listFileImport = AddInTree.BuildItems<IFileImport>(ExportImportConst.PATH_FILE_IMPORT, null, false);
                if (listFileImport != null && listFileImport.Count > 0)
                {
                    foreach (IFileImport fi in listFileImport)
                    {
                        dicFileImport.Add(fi.FileType, fi);
                    }
                }
            }

            if (sExtension.Equals(WorkspaceConst.DEF_IMPORT_FILETYPE))
            {
                // ExportImportAPI extracts the kvx file and requires the WorkspaceDataVersion tag
                // in its XML.
                if (!ExportImportAPI.Instance.IsImportFileValid(sFullPath))
                    bValid = false;
            }
            else if (dicFileImport.ContainsKey(sExtension))
            {
                if (!dicFileImport[sExtension].IsImportFileValid(sFullPath))
                    bValid = false;
            }
            else
            {
                bValid = false;
            }
            return bValid;
        }
    }
}
