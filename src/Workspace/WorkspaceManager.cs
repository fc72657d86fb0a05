/*
 * Opens, creates, switches and closes workspace folders for the application through a single
 * shared instance that InitializeWorkspaceManager creates. Start-up goes InitializeWorkspace, then
 * LoadWorkspace, which validates the folder, takes the lock file, loads the workspace properties,
 * checks the version, may move the database to a temp copy, runs a pending import and any
 * migration, records history, clears out and refreshes features, and starts services through
 * WSLoaded. NewWorkspace copies the template folder and writes the property file. When WS_LOADED
 * is already true, NewWorkspace and OpenWorkspace do not load in place: they put the target first
 * in the history and exit with RestartApplication set. Static WS_LOADED and WS_TEMPORARY, the lock
 * stream and Configuration's WorkspaceDirectory and WorkspaceProperty are shared by all of these
 * steps. CloseWorkspace reverses loading: it closes the database, releases the lock, writes any
 * temp database copy back and deletes a temporary workspace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using ICSharpCode.Core;

using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.DbController;

using Fenvevo.Core.Workspace;
using Fenvevo.Core.Workspace.Gui;
using Fenvevo.Core.Workspace.Migration;
using Fenvevo.Core.Workspace.Resources;

using log4net;

namespace Fenvevo.Core.Workspace
{
	/// <summary>
	/// Singleton: the constructor is private and is reached only through
	/// InitializeWorkspaceManager, so Instance returns null until that method has run once.
	/// </summary>
	public sealed class WorkspaceManager
	{
		#region Constants

		// For GetDriveType Windows API return values
		public const int DRIVE_UNKNOWN = 0;
		/// <summary>
		/// IsLocalDrive accepts only DRIVE_FIXED and DRIVE_REMOVABLE. Every other value,
		/// DRIVE_REMOTE included, counts as non-local, and LoadWorkspace then runs such a workspace
		/// on a temp copy of its database.
		/// </summary>
		public const int DRIVE_NO_ROOT_DIR = 1;
		public const int DRIVE_REMOVABLE = 2;
		public const int DRIVE_FIXED = 3;
		public const int DRIVE_REMOTE = 4;
		public const int DRIVE_CDROM = 5;
		public const int DRIVE_RAMDISK = 6;

		/// <summary>
		/// Result codes of ValidateWorkspaceFolder and CheckWorkspaceLocked, also used as keys in
		/// ShowErrorMessage. WORKSPACE_VALID, WORKSPACE_UNSAFE and WORKSPACE_CONTAINS_OUTDATED_DB
		/// have no message entry there, and WORKSPACE_OPENED shares the text of
		/// WORKSPACE_INVALID_FOLDER.
		/// </summary>
		internal const int WORKSPACE_VALID = 0;
		internal const int WORKSPACE_LOCKED = 1;
		internal const int WORKSPACE_UNSAFE = 2;
		internal const int WORKSPACE_INVALID = 3;
		internal const int WORKSPACE_INVALID_FOLDER = 4;
		internal const int WORKSPACE_NOT_FOUND = 5;
		internal const int WORKSPACE_READ_ONLY = 6;
		internal const int WORKSPACE_EXISTING = 7;
		internal const int WORKSPACE_NOT_OWNER = 8;
		internal const int WORKSPACE_OPENED = 9;
		internal const int WORKSPACE_TOO_LONG = 10;
		internal const int WORKSPACE_LIMITATION = 11;
		internal const int WORKSPACE_SPECIAL_CHAR = 12;
		internal const int WORKSPACE_NEWER_WORKSPACE = 13;
		internal const int WORKSPACE_INVALID_FOLDER_CMD = 14;
		internal const int WORKSPACE_CONTAINS_OUTDATED_DB = 15;
		internal const int WORKSPACE_NOT_ENOUGH_SPACE = 16;

		/// <summary>
		/// PropertyService key of the recent-workspace list. Its entries are named Workspace0,
		/// Workspace1 and so on, with Workspace0 the latest; SaveWSHistory writes them that way and
		/// InitializeWorkspace(bool) reads Workspace0.
		/// </summary>
		public const string WS_HISTORY_PROP = "WORKSPACE_HISTORY";
		/// <summary>
		/// Stands in as the only feature whenever the workspace property FeaturesInstalled is null
		/// or empty, in ClearOutWorkspace, RefreshWorkspace and IsFeatureRemovedOrAdded alike.
		/// </summary>
		public const string FEATURE_DEVICE = "Device";

		#endregion

		#region Public/Internal Fields

		/// <summary>
		/// Set true only at the end of a successful LoadWorkspace. Once it is true, NewWorkspace
		/// and OpenWorkspace first ask to restart and then exit the application instead of loading
		/// the target here.
		/// </summary>
		public static bool WS_LOADED = false;
		/// <summary>
		/// When true, NewWorkspace never marks the workspace as new and SaveWSHistory records
		/// nothing. DeleteTempWorkspace, called by CloseWorkspace, then deletes the whole workspace
		/// folder.
		/// </summary>
		public static bool WS_TEMPORARY = false;
		/// <summary>
		/// Folder that NewWorkspace copies into every new workspace. ValidateWorkspaceFolder
		/// refuses a path equal to this string, so the template itself cannot be opened as a
		/// workspace.
		/// </summary>
		internal string WorkspaceTemplatePath = null;

		#endregion

		#region Private Fields

		private string sApplicationName;
		/// <summary>
		/// Filled by ShowErrorMessage in command-line mode with the message text, in place of a
		/// message box.
		/// </summary>
		private string sCmdLineError;
		private static WorkspaceManager instance = null;
		/// <summary>
		/// Open stream on the current workspace's lock file, holding a lock on its first byte.
		/// LockWorkspace replaces it and UnlockWorkspace disposes it; CheckWorkspaceLocked in
		/// another process fails while it is open.
		/// </summary>
		private System.IO.FileStream fsWSLockFile = null;
		private ResourceManager commonResources;
		/// <summary>
		/// Return values of MigrateWorkspace. LoadWorkspace treats any negative value as a failed
		/// load, and MIGRATION_SUCCESSFUL makes it refresh every installed feature afterwards.
		/// </summary>
		private int MIGRATION_NOT_NEEDED = 1;
		private int MIGRATION_SUCCESSFUL = 2;
		private int MIGRATION_CANCELED = -1;
		private int MIGRATION_FAILED = -2;

		#endregion

		#region Constuctors And Finalizers

		private WorkspaceManager()
		{
			// The template path resolves from the parent of the startup folder. For example,
			// startup folder C:\App\bin gives C:\App\template.
			WorkspaceTemplatePath = System.IO.Path.GetFullPath(Application.StartupPath + "\\..\\template");
			//Workspace string resources file
			ResourceService.RegisterNeutralStrings(new System.Resources.ResourceManager(typeof(Resources.StringResource)));
			commonResources = Fenvevo.Core.Common.Localization.CommonStringResourceManager.StringResourceManager;
			sApplicationName = Configuration.ProductLabel;
		}

		#endregion

		#region Public Properties

		public static WorkspaceManager Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// A second call keeps the existing instance, so the constructor and its resource
		/// registration run only once.
		/// </summary>
		public static void InitializeWorkspaceManager()
		{
			if (instance != null)
			{
				return;
			}
			instance = new WorkspaceManager();
		}

		public string ApplicationName
		{
			get
			{
				return sApplicationName;
			}
		}

		/// <summary>
		/// Appends a localized relative path, taken from the common resources, to the startup
		/// folder; the OEM configuration reads a different key. The resource value must begin with
		/// a path separator, because the two parts are joined by plain concatenation.
		/// </summary>
		public string HelpFilePath
		{
			get
			{
				if (Configuration.Oem)
				{
					return Application.StartupPath + commonResources.GetString("help_path_oem");
				}
				else
				{
					return Application.StartupPath + commonResources.GetString("help_path");
				}
			}
		}

		/// <summary>
		/// Plain substring test on the whole path, so any help path that contains one of the four
		/// file names anywhere returns true.
		/// </summary>
		public bool IsHelpFileENorJA
		{
			get
			{
				if (HelpFilePath.Contains("fenvevo.chm")
						|| HelpFilePath.Contains("fenvevo_ja.chm")
						|| HelpFilePath.Contains("npm.chm")
						|| HelpFilePath.Contains("npm_ja.chm")
				   )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public string CmdLineError
		{
			get
			{
				return sCmdLineError;
			}
			set
			{
				sCmdLineError = value;
			}
		}

		#endregion

		#region Public Methods

		///<summary>
		/// Load the requested workspace that was formerly used or let user select a workspace method
		/// </summary>
		public void InitializeWorkspace(bool popupSelect)
		{
			// first we try to get the last workspace directory.
			string sPrevwsDir = PropertyService.Get("workspace.dir");
			// The first history entry takes precedence over the workspace.dir property. It is also
			// written to Configuration.WorkspaceDirectory before it has been checked.
			Properties wsHistory = PropertyService.Get<Properties>(WS_HISTORY_PROP, new Properties());
			String ws0 = wsHistory["Workspace0"];
			if (!String.IsNullOrEmpty(ws0))
			{
				sPrevwsDir = ws0;
				Configuration.WorkspaceDirectory = sPrevwsDir;
			}
			// A null or empty directory skips the validity branch and reaches LoadWorkspace, which
			// returns false at once; with popupSelect the user is then asked to select a
			// workspace.
			InitializeWorkspace(sPrevwsDir, popupSelect);
		}

		public void InitializeWorkspace(string sWorkspace, bool popupSelect)
		{
			// Only a non-empty path missing the database file or the property file enters this
			// branch. The message tells apart a missing folder from a folder that is not a
			// workspace.
			if ((!String.IsNullOrEmpty(sWorkspace)) && !IsWorkspaceValid(sWorkspace))
			{
				if (popupSelect)
				{
					//WORKSPACE_NOT_FOUND and WORKSPACE_INVALID
					if (IsDirectoryExisting(sWorkspace) == false)
					{
						ShowErrorMessage(WorkspaceManager.WORKSPACE_NOT_FOUND);
					}
					else
					{
						ShowErrorMessage(WorkspaceManager.WORKSPACE_INVALID);
					}
					PropertyService.Set("workspace.dir", string.Empty);
					// Command-line mode shows no dialog; ShowErrorMessage has already stored the
					// text in CmdLineError.
					if (Configuration.CommandLine)
					{
						return;
					}
					// If the selection dialog is cancelled, WorkspaceDirectory is cleared, so no
					// workspace remains chosen.
					if (SelectWorkspace() == false)
					{
						Configuration.WorkspaceDirectory = null;
						return;
					}
				}
				else
				{
					// there is a quick open invoked this InitializeWorkspace
					// but the workspace is not the last one. Simple set workspace dir then finish
					// the rest will open the last workspace.
					return;
				}
			}
			else if (LoadWorkspace(sWorkspace, popupSelect) == false)
			{
				// Reached when the path is valid or empty and loading failed. Without popupSelect
				// the failure ends silently; with it, the stored directory is cleared and the same
				// selection fallback as above follows.
				if (popupSelect == false)
					return;
				PropertyService.Set("workspace.dir", string.Empty);
				if (Configuration.CommandLine)
				{
					return;
				}
				if (SelectWorkspace() == false)
				{
					Configuration.WorkspaceDirectory = null;
					return;
				}
			}
		}

		/// <summary>
		/// Steps run in this order: close the database, release the lock, write any temp database
		/// copy back into the workspace and clear its record, delete the folder of a temporary
		/// workspace, then notify listeners through WSUnload.
		/// </summary>
		public void CloseWorkspace()
		{
			DbControllerFactory.GetDbController().Close();
			UnlockWorkspace();
			CleanTempDB();

			DeleteTempWorkspace();
			WSLoadUnload.Instance.WSUnload();
		}

		/// <summary>
		/// Makes a workspace in a folder by copying the template into it and writing its property
		/// file, then loads it. When a workspace is already loaded, it instead records the folder
		/// first in the history and exits with RestartApplication set.
		/// </summary>
		internal void NewWorkspace(string sNewWorkspacePath, string sImportFullName)
		{
			if (WS_LOADED == true)
			{
				if (ShowRestartMessage() == false)
					return;
			}

			// A null or empty path opens the folder browser with its New Folder button; a
			// cancelled browse returns null and ends the call below.
			if (sNewWorkspacePath == null || sNewWorkspacePath.Length <= 0)
			{
				sNewWorkspacePath = this.BrowseWorkspaceDlg(true);
			}

			if (sNewWorkspacePath == null)
			{
				return;
			}
			if (sNewWorkspacePath.Length <= 0)
			{
				return;
			}
			// A folder that already holds both the database file and the property file is refused
			// as existing; it has to be opened instead.
			if (IsWorkspaceValid(sNewWorkspacePath))
			{
				ShowErrorMessage(WorkspaceManager.WORKSPACE_EXISTING);
				return;
			}

			// If the folder checks fail, the user is offered a database restore. Creation goes on
			// only when that restore succeeds; otherwise nothing is created.
			int iRet = ValidateWorkspaceFolder(sNewWorkspacePath);
			if (iRet != WORKSPACE_VALID)
			{
				ShowErrorMessage(iRet);
				if (!RestoreDataBase())
				{
					return;
				}
			}

			bool bNewWorkspace = true;

			DbController.UpdateDBname(sNewWorkspacePath);
			// An existing garvezo.gdb means the folder already has data, so it is not marked as new.
			// Command-line and temporary workspaces are never marked new.
			if (File.Exists(System.IO.Path.Combine(sNewWorkspacePath, "garvezo.gdb")) == true)
			{
				bNewWorkspace = false;
			}

			if (Configuration.CommandLine || WS_TEMPORARY == true)
			{
				bNewWorkspace = false;
			}

			// Template files are copied without overwrite, so a file already present in the folder
			// fails to copy. Any failed file makes the result false, which is reported as not
			// enough space, and no property file is written.
			if (CopyWholeDirectory(WorkspaceTemplatePath, sNewWorkspacePath, false) == false)
			{
				ShowErrorMessage(WORKSPACE_NOT_ENOUGH_SPACE);
				return;
			}

			// Only for a workspace marked new: the copied database is set as the controller's
			// source and closed again before the properties are written.
			if (bNewWorkspace)
			{
				IDbController dbController = DbControllerFactory.GetDbController();
				dbController.SetDbSource(System.IO.Path.Combine(sNewWorkspacePath, "garvezo.gdb"));
				dbController.Close();
			}

			// Writes the property file in the folder: the NewWorkspace flag, the current version,
			// the installed features joined by commas, and the login user that
			// IsWorkspaceOwnerSameAsLoginUser later compares against.
			PropertyXml pProperty = new PropertyXml();
			pProperty.Initialize(sNewWorkspacePath, "knvws");
			pProperty.Load();
			pProperty.Set<bool>("NewWorkspace", bNewWorkspace);
			pProperty.Set<string>("WBVersion", WorkspaceConst.WS_VERSION_CURRENT);
			pProperty.Set<string>("FeaturesInstalled", GetFeatureList(Configuration.FeaturesInstalled));
			// An import file clears the NewWorkspace flag. LoadWorkspace finds ImportFile in the
			// properties and runs the import during the load.
			if (sImportFullName != null && sImportFullName.Length > 0)
			{
				pProperty.Set<string>("ImportFile", sImportFullName);
				pProperty.Set<bool>("NewWorkspace", false);
			}
			pProperty.Set<string>("LoginUser", PropertyService.Get("LoginUser"));
			pProperty.Save();

			Configuration.WorkspaceDirectory = sNewWorkspacePath;
			// With a workspace already open, the new folder becomes Workspace0 in the history and
			// the application exits with RestartApplication set, instead of loading it in this
			// process.
			if (WS_LOADED == true)
			{
				SaveWSHistory(sNewWorkspacePath);
				PropertyService.Set("RestartApplication", true);
				Application.Exit();
				return;
			}
			LoadWorkspace(sNewWorkspacePath, true);
		}

		/// <summary>
		/// Picks TempWS0001, TempWS0002 and so on in the temp folder, deleting every existing one
		/// on the way. For example, with 0001 and 0002 present both are deleted and 0003 is
		/// created. A delete that fails throws out of this method.
		/// </summary>
		internal void NewTempWorkspace()
		{
			string sNewWorkspacePath = null;
			string tempPath = System.IO.Path.GetTempPath();
			string sTempWSName = "TempWS";
			int i = 1;

			if (logger.IsDebugEnabled)
				logger.Debug("WorkspaceManager.NewTempWorkspace(): started");
			// delete old1, old2, ...
			sNewWorkspacePath = System.IO.Path.Combine(tempPath, sTempWSName + i.ToString("0000"));
			while (System.IO.Directory.Exists(sNewWorkspacePath))
			{
				i++;
				Directory.Delete(sNewWorkspacePath, true);
				sNewWorkspacePath = System.IO.Path.Combine(tempPath, sTempWSName + i.ToString("0000"));
			}
			Directory.CreateDirectory(sNewWorkspacePath);

			NewWorkspace(sNewWorkspacePath, null);
			if (logger.IsDebugEnabled)
				logger.Debug("WorkspaceManager.NewTempWorkspace(): ended");
		}

		/// <summary>
		/// A null path opens the folder browser without the New Folder button; a cancelled browse
		/// ends the call.
		/// </summary>
		internal void OpenWorkspace(string workspacePath)
		{
			if (WS_LOADED == true)
			{
				if (ShowRestartMessage() == false)
					return;
			}
			string sWorkspace = null;
			if (workspacePath == null)
			{
				sWorkspace = this.BrowseWorkspaceDlg(false);
			}
			else
			{
				sWorkspace = workspacePath;
			}

			if (sWorkspace == null)
			{
				return;
			}
			if (WS_LOADED == true)
			{
				// Reopening the folder that is already loaded is refused. The test is an exact
				// string comparison with WorkspaceDirectory.
				if (sWorkspace.Equals(Configuration.WorkspaceDirectory))
				{
					ShowErrorMessage(WORKSPACE_OPENED);
					return;
				}
			}
			if (IsWorkspaceValid(sWorkspace) == false)
			{
				ShowErrorMessage(WORKSPACE_INVALID);
				return;
			}
			int iRet = ValidateWorkspaceFolder(sWorkspace);
			if (iRet != WORKSPACE_VALID)
			{
				ShowErrorMessage(iRet);
				return;
			}

			// With a workspace already loaded, the choice is stored as Workspace0 and the
			// application exits with RestartApplication set. Otherwise the configuration is loaded
			// and LoadWorkspace runs with errors shown.
			Configuration.WorkspaceDirectory = sWorkspace;
			if (WS_LOADED == true)
			{
				PropertyService.Set("RestartApplication", true);
				SaveWSHistory(sWorkspace);
				Application.Exit();
				return;
			}
			Configuration.LoadWorkspace();
			LoadWorkspace(sWorkspace, true);
		}

		/// <summary>
		/// Collects file importers from the add-in tree keyed by FileType and adds one dialog
		/// filter per type. It then creates the chosen folder and makes a new workspace that
		/// records the file to import. A duplicate FileType makes Dictionary.Add throw; the catch
		/// only logs it, and the dialog then opens with no filters.
		/// </summary>
		internal void ImportWorkspace()
		{
			Dictionary<string, IFileImport> dicFileImport = null;
			using (ImportToNewWSDlg dlgImportToNewWS = new ImportToNewWSDlg())
			{
				try
				{
					if (dicFileImport == null)
					{
						dicFileImport = new Dictionary<string, IFileImport>();
						foreach (IFileImport fileImport in ICSharpCode.Core.AddInTree.BuildItems<IFileImport>("/Fenvevo/Workspace/FileImport", null, false))
						{
							//there should not exist any another kind file import except plugin IFileImports
							dicFileImport.Add(fileImport.FileType, fileImport);
						}
					}
					foreach (IFileImport fileImport in dicFileImport.Values)
					{
						dlgImportToNewWS.AddFileFilter(fileImport.FileType);
					}
				}
				catch (Exception ex)
				{
					logger.Debug("WorkspaceManager.ImportWorkspace()", ex);
				}
				if (dlgImportToNewWS.ShowDialog() == DialogResult.OK)
				{
					try
					{
						if (!Directory.Exists(dlgImportToNewWS.NewWorkspaceFullPath))
						{
							Directory.CreateDirectory(dlgImportToNewWS.NewWorkspaceFullPath);
						}
						// The folder is created before the checks run, so a new folder is never
						// reported as not found.
						int iRet = ValidateWorkspaceFolder(dlgImportToNewWS.NewWorkspaceFullPath);
						if (iRet != WORKSPACE_VALID)
						{
							ShowErrorMessage(iRet);
							return;
						}
						// Any exception from the folder checks or from NewWorkspace is logged and
						// ends in the import-failure message.
						NewWorkspace(dlgImportToNewWS.NewWorkspaceFullPath, dlgImportToNewWS.ImportedFileFullPath);
					}
					catch (Exception ex)
					{
						logger.Error("WorkspaceManager.ImportWorkspace()", ex);
						if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
						{
							MessageBox.Show(ResourceService.GetString("msg_import_ws_fail"), sApplicationName,
											MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
											MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
						}
						else
						{
							MessageBox.Show(ResourceService.GetString("msg_import_ws_fail"), sApplicationName,
											MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only ExportImportException is caught; its message is shown after the failure text. Any
		/// other exception leaves this method.
		/// </summary>
		internal void ExportWorkspace()
		{
			using (SaveFileDialog dlgExportWS = new SaveFileDialog())
			{
				dlgExportWS.Title = ResourceService.GetString("export_ws_title");
				dlgExportWS.CheckFileExists = false;
				dlgExportWS.DefaultExt = ".kvx";
				// The filter resource is formatted with kvx as its argument, and a pattern for
				// .kvx files is appended after the separator.
				dlgExportWS.Filter = String.Format(ResourceService.GetString("ws_file_filter") + "|*.kvx;", "kvx");
				dlgExportWS.FilterIndex = 0;
				dlgExportWS.RestoreDirectory = true;
				if (dlgExportWS.ShowDialog() == DialogResult.OK)
				{
					try
					{
						ExportImportAPI.Instance.Export(dlgExportWS.FileName);
						if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
						{
							MessageBox.Show(ResourceService.GetString("msg_export_ws_success"), sApplicationName,
											MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1,
											MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
						}
						else
						{
							MessageBox.Show(ResourceService.GetString("msg_export_ws_success"), sApplicationName,
											MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
					catch (ExportImportException ex)
					{
						logger.Error("WorkspaceManager.ExportWorkspace()", ex);
						if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
						{
							MessageBox.Show(ResourceService.GetString("msg_export_ws_fail") + "\n" + ex.Message, sApplicationName,
											MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
											MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
						}
						else
						{
							MessageBox.Show(ResourceService.GetString("msg_export_ws_fail") + "\n" + ex.Message, sApplicationName,
											MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
				}
			}
		}

		/// <summary>
		/// Maps an error code to a resource key through a table that is rebuilt on every call. In
		/// command-line mode the text is stored in CmdLineError and no box is shown.
		/// </summary>
		internal void ShowErrorMessage(int error)
		{
			Hashtable messageTable = new Hashtable();
			messageTable.Add(WORKSPACE_INVALID_FOLDER, "msg_invalid_folder");
			messageTable.Add(WORKSPACE_INVALID_FOLDER_CMD, "msg_invalid_folder_cmd");
			messageTable.Add(WORKSPACE_OPENED, "msg_invalid_folder");
			messageTable.Add(WORKSPACE_NOT_FOUND, "msg_ws_not_found");
			messageTable.Add(WORKSPACE_READ_ONLY, "msg_folder_no_permission");
			messageTable.Add(WORKSPACE_EXISTING, "msg_sel_other_ws");
			messageTable.Add(WORKSPACE_NOT_OWNER, "msg_ws_no_permission");
			messageTable.Add(WORKSPACE_INVALID, "msg_invalid_workspace");
			messageTable.Add(WORKSPACE_LOCKED, "msg_ws_inuse");
			messageTable.Add(WORKSPACE_TOO_LONG, "msg_ws_length_limit");
			messageTable.Add(WORKSPACE_LIMITATION, "msg_ws_limitation");
			messageTable.Add(WORKSPACE_SPECIAL_CHAR, "msg_ws_special_char");
			messageTable.Add(WORKSPACE_NEWER_WORKSPACE, "msg_ws_newer_ws");
			messageTable.Add(WORKSPACE_NOT_ENOUGH_SPACE, "ms_ws_out_of_memory");
			if (Configuration.CommandLine == true)
			{
				CmdLineError = ResourceService.GetString((String)messageTable[error]);
				return;
			}
			// Right-to-left UI cultures get a right-aligned box with RTL reading order; every
			// message box in this class uses the same two-branch form.
			if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
			{
				MessageBox.Show(ResourceService.GetString((String)messageTable[error]), sApplicationName, MessageBoxButtons.OK,
								MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
				return;
			}
			else
			{
				MessageBox.Show(ResourceService.GetString((String)messageTable[error]), sApplicationName, MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Returns true only when the user answers Yes; NewWorkspace and OpenWorkspace abandon the
		/// action on No.
		/// </summary>
		internal bool ShowRestartMessage()
		{
			if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
			{
				return (MessageBox.Show(String.Format(ResourceService.GetString("restart_confirm_msg"), Configuration.ProductLabel), sApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,
										MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) == DialogResult.Yes);
			}
			else
			{
				return (MessageBox.Show(String.Format(ResourceService.GetString("restart_confirm_msg"), Configuration.ProductLabel), sApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Returns true only when the workspace has been validated, locked, loaded, migrated if
		/// needed and announced through WSLoaded. With showError false it runs silently: each step
		/// that would need the user (unsafe lock, migration, pending import, changed features)
		/// returns false instead, after releasing any lock already taken.
		/// </summary>
		private bool LoadWorkspace(string sWorkspace, bool showError)
		{
			// 0. validate workspace
			if (sWorkspace == null || sWorkspace == "")
			{
				return false;
			}

			// Only here is the outdated-database check requested. A workspace at the current
			// version whose ACC_DEVICE table lacks MANAGEMENT_TYPE gets the column added and then
			// counts as valid.
			int iRet = ValidateWorkspaceFolder(sWorkspace, true);
			if (iRet == WORKSPACE_CONTAINS_OUTDATED_DB)
			{
				UpdateOutdatedDB(sWorkspace, "ACC_DEVICE", new ArrayList { "MANAGEMENT_TYPE" });
				iRet = WORKSPACE_VALID;
			}

			// Any other failure clears workspace.dir. With showError the message is followed by a
			// restore offer; a successful restore saves the properties, restarts the application
			// and ends this process through Environment.Exit.
			if (iRet != WORKSPACE_VALID)
			{
				PropertyService.Set("workspace.dir", string.Empty);
				if (showError)
				{
					ShowErrorMessage(iRet);
					if (RestoreDataBase())
					{
						PropertyService.Set("RestartApplication", false);
						PropertyService.Save();
						Application.Restart();
						Environment.Exit(0);
					}
					else
					{
						return false;
					}
				}
				return false;
			}
			/* if current worksoace is locked and it is not read only, there is another process currently using it. popup error message*/
			int iLocked = CheckWorkspaceLocked(sWorkspace);
			//Changing design in file locked case. showing an alert which locked is unsafe instead of not load ws.  W_KMN_234
			if (iLocked == WORKSPACE_UNSAFE)
			{
				if (showError == false)
				{
					return false;
				}
				if (Configuration.CommandLine == false)
				{
					if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
					{
						if (MessageBox.Show(ResourceService.GetString("msg_unsafe_ws"), sApplicationName,
											MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,
											MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) == DialogResult.No)
						{
							return false;
						}
					}
					else
					{
						if (MessageBox.Show(ResourceService.GetString("msg_unsafe_ws"), sApplicationName,
											MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						{
							return false;
						}
					}
				}
			}

			// LockWorkspace builds the lock file path from this directory, so the directory has to
			// be set before the lock is taken.
			Configuration.WorkspaceDirectory = sWorkspace;

			// this call is here, because the PropertyService.Get need to point to the workspace PropertyService file.
			LockWorkspace();
			Configuration.LoadWorkspace();
			// get ws version
			string sWBVersion = Configuration.WorkspaceProperty.Get("WBVersion");

			// Versions are compared as strings with String.Compare. A stored version above the
			// current one is refused and the lock just taken is released.
			if (sWBVersion != null && String.Compare(sWBVersion, WorkspaceConst.WS_VERSION_CURRENT) > 0)
			{
				PropertyService.Set("workspace.dir", string.Empty);
				if (showError)
				{
					ShowErrorMessage(WorkspaceManager.WORKSPACE_NEWER_WORKSPACE);
				}
				UnlockWorkspace();
				return false;
			}
			// A missing version also counts as older; MigrateWorkspace performs the migration
			// later in this method.
			if (sWBVersion == null || String.Compare(sWBVersion, WorkspaceConst.WS_VERSION_CURRENT) < 0)
			{
				//Migration is needed. Only when shutting down, a workspace must be opened without migration.
				if (showError == false)
				{
					UnlockWorkspace();
					return false;
				}
			}

			//fisrt import second
			// next time
			string sImportData = Configuration.WorkspaceProperty.Get("ImportFile");
			// A pending import needs the user, so the silent mode stops here; the import itself
			// runs further down.
			if (sImportData != null && sImportData.Length > 0)
			{
				if (showError == false)
				{
					UnlockWorkspace();
					return false;
				}
			}

			// Any difference between the stored and the installed features also stops the silent
			// mode.
			string sFeaturesInstalled = Configuration.WorkspaceProperty.Get("FeaturesInstalled");
			if (IsFeatureRemovedOrAdded(sFeaturesInstalled))
			{
				if (showError == false)
				{
					UnlockWorkspace();
					return false;
				}
			}

			DbController.UpdateDBname(sWorkspace);

			/*********************Handle none-local drive and temp db ************************/
			// copy Temp.gdb to temp directory
			string sDBFullPath = System.IO.Path.Combine(sWorkspace, "garvezo.gdb");
			// On a non-local drive, or on a path with any non-ASCII character, the engine works on
			// a copy of the database in the temp folder. DBFullPath in the workspace properties
			// records which file is live.
			if (IsLocalDrive(sWorkspace) == false || IsWideCharPath(sWorkspace) == true)
			{
				// whenever a workspace is loaded, we do the same as LoadClearOut to validate and clean temp DB.
				string sTempDB = Configuration.WorkspaceProperty.Get<string>("DBFullPath", String.Empty);
				logger.Debug("PropertyService sTempDB = " + sTempDB);
				// A recorded temp copy that still exists and is not the workspace database itself,
				// as CleanTempDB leaves it when its copy fails, is copied over the workspace
				// database with a warning and used again as the live file.
				if ((sTempDB.Length > 0 && System.IO.File.Exists(sTempDB))
						&& System.IO.Path.GetFullPath(sDBFullPath).Equals(System.IO.Path.GetFullPath(sTempDB)) == false
				   )
				{
					if (!Configuration.CommandLine && showError)
					{
						if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
						{
							MessageBox.Show(ResourceService.GetString("msg_ws_limitation"), sApplicationName,
											MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
											MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
						}
						else
						{
							MessageBox.Show(ResourceService.GetString("msg_ws_limitation"), sApplicationName,
											MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
					logger.Debug("WorkspaceManager.LoadWorkspace() copy temp db to ws...");
					System.IO.File.Copy(sTempDB, sDBFullPath, true);
					sDBFullPath = sTempDB;
				}
				else
				{
					// CreateTempDB returns null if the copy fails; the workspace is then not loaded.
					sDBFullPath = CreateTempDB(sDBFullPath);
					if (sDBFullPath == null)
					{
						if (showError)
						{
							ShowErrorMessage(WORKSPACE_NOT_ENOUGH_SPACE);
						}
						UnlockWorkspace();
						return false;
					}
				}

				// Only at the current version is the live copy checked for the MANAGEMENT_TYPE
				// column of ACC_DEVICE, and the column is added when it is missing.
				if (sWBVersion != null && sWBVersion.Equals(WorkspaceConst.WS_VERSION_CURRENT))
				{// since the work space is valid, iterate the tables and ensure all the required fields are there. else update the db
					if (!IsValidTable(sDBFullPath, "ACC_DEVICE", new ArrayList { "MANAGEMENT_TYPE" }))
					{
						logger.DebugFormat("LoadWorkspace(): workspace contains outdated tables. v.{0}", sWBVersion);
						UpdateOutdatedDB(sDBFullPath, "ACC_DEVICE", new ArrayList { "MANAGEMENT_TYPE" });
					}
				}
			}
			/*********************Handle none-local drive and temp db ************************/

			logger.Debug("WorkspaceManager.LoadWorkspace() db = " + sDBFullPath);
			// Records the live database: the workspace's own file on a local path, the temp copy
			// otherwise. CleanTempDB reads this value when the workspace closes.
			Configuration.WorkspaceProperty.Set<string>("DBFullPath", sDBFullPath);
			//Every ws has sDBFullPath, it can be ws.dir(but ws.dir/Fenvevo.gdb has write permition) or Tmp dir.



			bool bImportWS = false;
			// The import runs only in interactive mode. A failed import releases the lock and
			// fails the load; a successful one later makes RefreshWorkspace refresh every
			// installed feature.
			if (sImportData != null && sImportData.Length > 0)
			{
				if (showError == true)
				{
					if (Fenvevo.Core.Workspace.ImportWorkspace.Instance.StartImport(sImportData) == true)
					{
						bImportWS = true;
					}
					else
					{
						UnlockWorkspace();
						return false;
					}
				}
			}

			// On cancel or failure MigrateWorkspace has already closed or released the workspace
			// before returning its negative code.
			int iMigrationResult = MigrateWorkspace();
			if (iMigrationResult < 0)
			{
				UnlockWorkspace();
				return false;
			}

			// The workspace is saved and put first in the history before removed features are
			// cleared out and services start; the clear-out result is only logged.
			Configuration.WorkspaceDirectory = sWorkspace;
			// debug purpose
			PropertyService.Set("LoadLastWS", true);
			Configuration.SaveWorkspace();
			
			SaveWSHistory(sWorkspace);//for next
			int iClearOutResult = ClearOutWorkspace();
			if (logger.IsDebugEnabled)
				logger.DebugFormat("WorkspaceManager.LoadWorkspace():  ClearOutWorkspace result: {0}", iClearOutResult);

			if (logger.IsDebugEnabled)
				logger.DebugFormat("WorkspaceManager.LoadWorkspace() SUCCESSFULLY: {0}", sWorkspace);
			if (logger.IsDebugEnabled)
				logger.DebugFormat("WorkspaceManager.LoadWorkspace(): Calling WSLoaded extention...");
			// this initialize all services for this workspace. Do not remove it
			WSLoadUnload.Instance.WSLoaded();
			// Set only after the loaded services have started. From now on NewWorkspace and
			// OpenWorkspace restart the application instead of loading in place.
			WS_LOADED = true;
			if (logger.IsDebugEnabled)
				logger.Debug("WorkspaceManager.LoadWorkspace() SUCCESSFULLY fully loaded: " + sWorkspace);


			// Feature List 比較ロジック
			bool bCancelled = Configuration.WorkspaceProperty.Get<bool>("RefreshCancelled", false);
			// A successful migration, an import, or a refresh left cancelled last time
			// (RefreshCancelled still true) makes all installed features be refreshed. Otherwise
			// only the installed features missing from the workspace are refreshed.
			ArrayList featuresImportedOrMigrated = null;
			if (iMigrationResult == MIGRATION_SUCCESSFUL || bImportWS || bCancelled == true)
			{
				featuresImportedOrMigrated = Configuration.FeaturesInstalled;
			}
			// RefreshWorkspace may exit the application when the user cancels the refresh; this
			// method still returns true.
			int iRefreshResult = RefreshWorkspace(featuresImportedOrMigrated);
			if (logger.IsDebugEnabled)
				logger.DebugFormat("WorkspaceManager.LoadWorkspace():  RefreshWorkspace result: {0}", iRefreshResult);
			return true;
		}

		/// <summary>
		/// The chosen folder is created if missing, then opened when it already holds a workspace
		/// and created as a new one otherwise. The result is true whenever the dialog is confirmed,
		/// whatever the open or create step does.
		/// </summary>
		private bool SelectWorkspace()
		{
			using (SelWorkspaceForm dlgSelWorkspace = new SelWorkspaceForm())
			{
				if (dlgSelWorkspace.ShowDialog(Form.ActiveForm) == System.Windows.Forms.DialogResult.OK)
				{
					if (System.IO.Directory.Exists(dlgSelWorkspace.Workspace) == false)
					{
						System.IO.Directory.CreateDirectory(dlgSelWorkspace.Workspace);
					}
					if (IsWorkspaceValid(dlgSelWorkspace.Workspace) == true)
					{
						OpenWorkspace(dlgSelWorkspace.Workspace);
					}
					else
					{
						NewWorkspace(dlgSelWorkspace.Workspace, null);
						PropertyService.Save();
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Hands the features listed in the workspace but no longer installed to StartClearOut and
		/// returns its result, or 0 when there is nothing to clear. For example, stored
		/// Device,Alpha with only Device installed clears out Alpha.
		/// </summary>
		private int ClearOutWorkspace()
		{
			ArrayList featuresOfWorkspace = new ArrayList();
			string sFeaturesInstalled = Configuration.WorkspaceProperty.Get("FeaturesInstalled");
			if (string.IsNullOrEmpty(sFeaturesInstalled))
			{
				featuresOfWorkspace.Add(FEATURE_DEVICE);
			}
			else
			{
				featuresOfWorkspace = new ArrayList(sFeaturesInstalled.Split(','));
			}

			ArrayList featuresOfPlugins = Configuration.FeaturesInstalled;
			ArrayList featuresToClearOut = new ArrayList();
			for (int i = 0; i < featuresOfWorkspace.Count; i++)
			{
				if (!featuresOfPlugins.Contains(featuresOfWorkspace[i]))
				{
					featuresToClearOut.Add(featuresOfWorkspace[i]);
				}
			}
			if (featuresToClearOut.Count > 0)
			{
				if (logger.IsDebugEnabled)
					logger.DebugFormat("WorkspaceManager.ClearOutWorkspace(): Clear out features:{0}", GetFeatureList(featuresToClearOut));
				return Migration.RefreshWorkspace.Instance.StartClearOut(featuresToClearOut);
			}
			if (logger.IsDebugEnabled)
				logger.Debug("WorkspaceManager.ClearOutWorkspace(): No need to clear out");
			return 0;
		}
		/// <summary>
		/// Starts from the given list, or an empty one, and adds each installed feature missing
		/// from the workspace, without duplicates. For example, workspace Device, installed Device
		/// and Alpha, argument null: the refresh list is Alpha.
		/// </summary>
		private int RefreshWorkspace(ArrayList featuresToRefreshByMigrationImport)
		{
			ArrayList featuresOfWorkspace = new ArrayList();
			string sFeaturesInstalled = Configuration.WorkspaceProperty.Get("FeaturesInstalled");
			if (string.IsNullOrEmpty(sFeaturesInstalled))
			{
				featuresOfWorkspace.Add(FEATURE_DEVICE);
			}
			else
			{
				featuresOfWorkspace = new ArrayList(sFeaturesInstalled.Split(','));
			}

			ArrayList featuresOfPlugins = Configuration.FeaturesInstalled;
			ArrayList featuresToClearOut = new ArrayList();
			ArrayList featuresToAddByRefresh = null;
			if (featuresToRefreshByMigrationImport == null)
			{
				featuresToAddByRefresh = new ArrayList();
			}
			else
			{
				featuresToAddByRefresh = new ArrayList(featuresToRefreshByMigrationImport);
			}
			for (int i = 0; i < featuresOfWorkspace.Count; i++)
			{
				if (!featuresOfPlugins.Contains(featuresOfWorkspace[i]))
				{
					featuresToClearOut.Add(featuresOfWorkspace[i]);
				}
			}
			for (int i = 0; i < featuresOfPlugins.Count; i++)
			{
				if (!featuresOfWorkspace.Contains(featuresOfPlugins[i]) && !featuresToAddByRefresh.Contains(featuresOfPlugins[i]))
				{
					featuresToAddByRefresh.Add(featuresOfPlugins[i]);
				}
			}
			if (featuresToAddByRefresh.Count > 0)
			{
				if (logger.IsDebugEnabled)
					logger.DebugFormat("WorkspaceManager.RefreshWorkspace(): Refresh features:{0}", GetFeatureList(featuresToAddByRefresh));
				// RefreshCancelled is saved as true before the refresh and reset only on success.
				// A refresh that is cancelled or interrupted therefore makes the next
				// LoadWorkspace refresh every installed feature.
				Configuration.WorkspaceProperty.Set<bool>("RefreshCancelled", true);
				Configuration.SaveWorkspace();
				int iRet = Migration.RefreshWorkspace.Instance.StartRefresh(featuresToAddByRefresh);

				// On success the stored feature list becomes the installed list; on cancel the
				// application exits. Any other result is returned with the old list kept.
				if (iRet == Migration.RefreshWorkspace.WS_REFRESH_SUCCESSFUL)
				{
					Configuration.WorkspaceProperty.Set<string>("FeaturesInstalled", WorkspaceManager.Instance.GetFeatureList(Configuration.FeaturesInstalled));
					Configuration.WorkspaceProperty.Set<bool>("RefreshCancelled", false);
					Configuration.SaveWorkspace();
				}
				else if (iRet == Migration.RefreshWorkspace.WS_REFRESH_CANCELLED)
				{
					Application.Exit();
				}
				return iRet;
			}
			if (logger.IsDebugEnabled)
				logger.Debug("WorkspaceManager.RefreshWorkspace(): No need to refresh");

			// With nothing to refresh, the stored list is still rewritten as the installed
			// features when some have been removed.
			if (featuresToClearOut.Count > 0)
			{
				Configuration.WorkspaceProperty.Set<string>("FeaturesInstalled", WorkspaceManager.Instance.GetFeatureList(Configuration.FeaturesInstalled));
				Configuration.SaveWorkspace();
			}
			return 0;
		}

		/// <summary>
		/// Returns MIGRATION_NOT_NEEDED unless the stored version is missing or older than the
		/// current one. Otherwise it asks the user (except in command-line mode), backs the whole
		/// workspace up to the temp folder and migrates. A failed migration empties the workspace
		/// folder and copies the backup back.
		/// </summary>
		private int MigrateWorkspace()
		{
			string sWBVersion = Configuration.WorkspaceProperty.Get("WBVersion");
			if (sWBVersion == null || String.Compare(sWBVersion, WorkspaceConst.WS_VERSION_CURRENT) < 0)
			{
				//Migration is needed
				if (!Configuration.CommandLine)
				{
					if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
					{
						if (MessageBox.Show(ResourceService.GetString("msg_old_ws"), sApplicationName,
											MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,
											MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) == DialogResult.No)
						{
							CloseWorkspace();
							return MIGRATION_CANCELED;
						}
					}
					else
					{
						if (MessageBox.Show(ResourceService.GetString("msg_old_ws"), sApplicationName,
											MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						{
							DbControllerFactory.GetDbController().Close();
							UnlockWorkspace();
							CleanTempDB();
							DeleteTempWorkspace();
							return MIGRATION_CANCELED;
						}
					}
				}
				// backup whole workspace
				UnlockWorkspace();
				string sBackupPath = this.BackupWorkspace(Configuration.WorkspaceDirectory);
				LockWorkspace();
				if (sBackupPath == null)
				{
					// Without a whole backup a failed migration could not be undone, so none starts.
					ShowErrorMessage(WORKSPACE_NOT_ENOUGH_SPACE);
					CloseWorkspace();
					return MIGRATION_FAILED;
				}
				Migration.MigrateWorkspace workspaceMigrator = new Migration.MigrateWorkspace();
				if (workspaceMigrator.StartMigration(sWBVersion))
				{
					// After a successful migration the backup is deleted and the current version
					// is stored in the workspace properties.
					DeleteWholeDirectory(sBackupPath, true);
				}
				else
				{
					// else: restore whole workspace
					CloseWorkspace();
					// Only the folder's contents are deleted, not the folder itself; the backup is
					// copied back with overwrite and then removed.
					DeleteWholeDirectory(Configuration.WorkspaceDirectory, false);
					RestoreWorkspace(Configuration.WorkspaceDirectory, sBackupPath);
					DeleteWholeDirectory(sBackupPath, true);
					return MIGRATION_FAILED;
				}

				Configuration.WorkspaceProperty.Set<string>("WBVersion", WorkspaceConst.WS_VERSION_CURRENT);
				Configuration.SaveWorkspace();
				return MIGRATION_SUCCESSFUL;
			}
			if (logger.IsDebugEnabled)
				logger.Debug("End of WorkspaceManager.MigrateWorkspace()");
			return MIGRATION_NOT_NEEDED;
		}

		/// <summary>
		/// Runs the checks in this order and returns the code of the first one that fails:
		/// existence, template folder, owner, length over 200, semicolon, write access, lock held
		/// elsewhere, and temp-folder support for non-local paths. The outdated-database check runs
		/// only when isCreated is true.
		/// </summary>
		private int ValidateWorkspaceFolder(string sWSFullPath, bool isCreated = false)
		{
			if (IsDirectoryExisting(sWSFullPath) == false)
			{
				return WORKSPACE_NOT_FOUND;
			}
			if (sWSFullPath.Equals(WorkspaceTemplatePath))
			{
				return WORKSPACE_INVALID_FOLDER;
			}
			if (IsWorkspaceOwnerSameAsLoginUser(sWSFullPath) == false)
			{
				return WORKSPACE_NOT_OWNER;
			}

			if (IsWorkspacePathTooLong(sWSFullPath) == true)
			{
				return WORKSPACE_TOO_LONG;
			}
			if (WorkspacePathContainsSpecialChar(sWSFullPath) == true)
			{
				return WORKSPACE_SPECIAL_CHAR;
			}
			if (IsDirectoryReadOnly(sWSFullPath) == true)
			{
				return WORKSPACE_READ_ONLY;
			}
			// Only a lock held by another process stops validation here. A leftover lock file
			// (UNSAFE) passes and is handled by LoadWorkspace.
			if (CheckWorkspaceLocked(sWSFullPath) == WORKSPACE_LOCKED)
			{ // FENVEVO could not open ws.dir.
				return WORKSPACE_LOCKED;
			}

			// A non-local or non-ASCII workspace needs a temp database copy, so the temp folder
			// itself must be on a local drive and have an ASCII path.
			if (IsLocalDrive(sWSFullPath) == false || IsWideCharPath(sWSFullPath) == true)
			{
				string sTempPath = System.IO.Path.GetTempPath();//GetLocalTmpPath
				if (IsLocalDrive(sTempPath) == false || IsWideCharPath(sTempPath) == true)
				{
					//FENVEVO, neigher litate to on-local drive or widechar path, could no longer support it.
					return WORKSPACE_LIMITATION;
				}
			}

			// Validate Workspace if Newly created
			if (isCreated && WorkSpaceContainsOutdatedDb(sWSFullPath))
			{
				return WORKSPACE_CONTAINS_OUTDATED_DB;
			}

			return WORKSPACE_VALID;
		}

		/// <summary>
		/// Releases the workspace lock first, then asks the user. Returns true only for Yes
		/// followed by a successful RestoreDB, which also takes the lock again; a No answer or a
		/// failed restore leaves the workspace unlocked.
		/// </summary>
		private bool RestoreDataBase()
		{
			UnlockWorkspace();
			IDbController dbController = DbControllerFactory.GetDbController();
			DialogResult result;
			bool bResult = false;
			if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
			{
				result = MessageBox.Show(ResourceService.GetString("msg_db_restore"), sApplicationName,
										 MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,
										 MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
			}
			else
			{
				result = MessageBox.Show(ResourceService.GetString("msg_db_restore"), sApplicationName,
										 MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			}
			if (result == DialogResult.Yes)
			{
				if (!dbController.RestoreDB())
				{
					if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
					{
						MessageBox.Show(ResourceService.GetString("msg_db_not_found"), sApplicationName,
										MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
										MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
					}
					else
					{
						MessageBox.Show(ResourceService.GetString("msg_db_not_found"), sApplicationName,
										MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					return false;
				}
				else
				{
					bResult = true;
					LockWorkspace();
				}
			}
			return bResult;
		}

		#endregion

		#region Utility Methods

		public static bool IsDirectoryExisting(string sFullPath)
		{
			if (Directory.Exists(sFullPath))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Tests write access by opening the database file and the property file, when present, for
		/// exclusive read-write, then creating and deleting a scratch file. Any exception,
		/// including a file that another handle holds open, counts as read-only.
		/// </summary>
		public static bool IsDirectoryReadOnly(string sFullPath)
		{
			try
			{
				DbController.UpdateDBname(sFullPath);

				string sDBFullPath = System.IO.Path.Combine(sFullPath, "garvezo.gdb");
				if (System.IO.File.Exists(sDBFullPath))
				{
					// The empty body only proves that the exclusive open succeeds; disposing the
					// stream closes the file at once.
					using (FileStream fsDB = File.Open(sDBFullPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
					{
					}
				}
				WorkspaceConst.UpdateWSname(sFullPath);
				sDBFullPath = System.IO.Path.Combine(sFullPath, "knvws.xml");
				if (System.IO.File.Exists(sDBFullPath))
				{
					using (FileStream fsWS = File.Open(sDBFullPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
					{
					}
				}

				sDBFullPath = System.IO.Path.Combine(sFullPath, "fenvevo.tmp");
				using (FileStream fs = File.Open(sDBFullPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
				{
				}
				if (System.IO.File.Exists(sDBFullPath))
				{
					File.Delete(sDBFullPath);
				}
				return false;
			}
			catch (Exception e)
			{
				logger.Debug("WorkspaceManager.IsDirectoryReadOnly()", e);
				return true;
			}
		}

		/// <summary>
		/// A folder without a property file has no owner and passes. Otherwise the stored LoginUser
		/// must equal the current one, ignoring case. Malformed XML is only logged and leaves the
		/// stored owner empty, a null current user never matches, and any other exception returns
		/// false.
		/// </summary>
		public static bool IsWorkspaceOwnerSameAsLoginUser(string sFullPath)
		{
			try
			{
				WorkspaceConst.UpdateWSname(sFullPath);
				string sWSFullPath = System.IO.Path.Combine(sFullPath, "knvws.xml");
				if (!File.Exists(sWSFullPath))
				{
					return true;
				}
				Properties propWS = new Properties();
				try
				{
					XmlTextReader xmlIn = new XmlTextReader(sWSFullPath);
					using (xmlIn)
					{
						while (xmlIn.Read())
						{
							if (xmlIn.IsStartElement() && xmlIn.LocalName == "knvws")
							{
								propWS.ReadProperties(xmlIn, "knvws");
							}
						}
					}
				}
				catch (XmlException e)
				{
					logger.Debug("WorkspaceManager.IsDirectoryOwnerSameAsLoginUser()", e);
				}
				if (propWS == null)
				{
					logger.Debug("WorkspaceManager.IsDirectoryOwnerSameAsLoginUser() cannot load workspace properties");
					return false;
				}
				string wsUser = propWS.Get<string>("LoginUser", String.Empty);
				// get login user

				string homeUser = PropertyService.Get("LoginUser");

				if (!wsUser.Equals(homeUser, StringComparison.InvariantCultureIgnoreCase))
				{
					logger.Debug("WorkspaceManager.IsDirectoryOwnerSameAsLoginUser() ws owner = " + wsUser + ", login user = " + homeUser);
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (Exception e)
			{
				logger.Debug("WorkspaceManager.IsDirectoryOwnerSameAsLoginUser()", e);
				return false;
			}
		}

		// support drives = removable media, Hard drive
		[DllImport("kernel32.dll", EntryPoint = "GetDriveType")]
		public static extern int GetDriveType(string lpRootPathName);

		#endregion

		#region Private Methods

		/// <summary>
		/// Puts sWorkspace at Workspace0 and shifts the other entries down one place, dropping any
		/// earlier copy of it. For example, history A, B, C and loading B gives B, A, C. At most
		/// Workspace1 to Workspace5 are rewritten; higher keys keep their old values. Command-line
		/// and temporary workspaces are never recorded.
		/// </summary>
		private void SaveWSHistory(string sWorkspace)
		{
			if (Configuration.CommandLine == false && WS_TEMPORARY == false)
			{
				Properties wsHistory = PropertyService.Get<Properties>(WS_HISTORY_PROP, new Properties());
				ArrayList otherWorkspaces = new ArrayList();
				for (int i = 0; i < wsHistory.Count; i++)
				{
					String key = "Workspace" + i;
					String ws = wsHistory[key];
					if (ws != sWorkspace)
					{
						otherWorkspaces.Add(wsHistory[key]);
					}
				}
				// (1) add the load last ws directory to the list
				wsHistory["Workspace0"] = sWorkspace;

				// (2) save the rearranged directory path list
				for (int i = 0; i < otherWorkspaces.Count; i++)
				{
					String key = "Workspace" + (i + 1);
					// keep Workspace0 to be the latest
					wsHistory[key] = (String)(otherWorkspaces[i]);
					if (i == 4) // only store the first 5 elements
						break;
				}
			}
		}

		/// <summary>
		/// Uses the config directory of the loaded workspace properties and does nothing when none
		/// are loaded. Disposing the stream drops the byte lock, then the lock file is deleted;
		/// failures are only logged.
		/// </summary>
		private void UnlockWorkspace()
		{
			if (Configuration.WorkspaceProperty != null)
			{
				logger.Debug("UnlockWorkspace(" + Configuration.WorkspaceProperty.ConfigDirectory + ")...");
				string sLockFullPath = System.IO.Path.Combine(Configuration.WorkspaceProperty.ConfigDirectory, "fenvevo.lock");
				try
				{
					if (fsWSLockFile != null)
					{
						fsWSLockFile.Dispose();
						fsWSLockFile = null;
					}
					if (System.IO.File.Exists(sLockFullPath) == true)
					{
						System.IO.File.Delete(sLockFullPath);
					}
				}
				catch (Exception e)
				{
					logger.Debug("WorkspaceManager.UnlockCurrentWorkspace()", e);
				}
			}
		}

		//close workspace
		private void CleanTempDB()
		{
			// Only a non-local or non-ASCII workspace has a temp copy to write back. DBFullPath is
			// cleared in every case, and the properties are saved even after an exception.
			if (Configuration.WorkspaceProperty == null)
			{
				return;
			}

			try
			{
				logger.DebugFormat("WorkspaceManager.CleanTempDB() workspace folder: {0}", Configuration.WorkspaceProperty.ConfigDirectory);
				string sWSFullPath = Configuration.WorkspaceProperty.ConfigDirectory;

				// Current workspace is not a local folder
				if (IsLocalDrive(sWSFullPath) == false || IsWideCharPath(sWSFullPath) == true)
				{
					// copy temp db to ws
					logger.Debug("WorkspaceManager. CleanTempDB()...");

					DbController.UpdateDBname(sWSFullPath);
					string sWSDB = System.IO.Path.Combine(sWSFullPath, "garvezo.gdb");

					logger.Debug("sWSDB = " + sWSDB);

					string sTempDB = Configuration.WorkspaceProperty.Get<string>("DBFullPath", String.Empty);
					logger.Debug("sTempDB = " + sTempDB);

					// Skipped when DBFullPath is empty or already names the workspace database
					// itself; the temp copy is deleted only after the copy back has succeeded.
					if (sTempDB.Length > 0 && Path.GetFullPath(sWSDB).Equals(Path.GetFullPath(sTempDB)) == false)
					{
						logger.Debug("WorkspaceManager.CleanTempDB() copy temp db to ws...");
						System.IO.File.Copy(sTempDB, sWSDB, true);
						logger.Debug("WorkspaceManager.CleanTempDB() delete temp db...");
						System.IO.File.Delete(sTempDB);
					}
				}
				// Cleared only here: after a failed copy the record of the temp copy stays, and
				// LoadWorkspace's recovery branch copies it back next time.
				Configuration.WorkspaceProperty.Set<string>("DBFullPath", String.Empty);
			}
			catch (Exception e)
			{
				logger.Debug("WorkspaceManager.CleanTempDB()", e);
			}
			Configuration.SaveWorkspace();
		}

		/// <summary>
		/// Deletes the whole current workspace folder, but only for a temporary workspace; a failed
		/// delete is not caught.
		/// </summary>
		private void DeleteTempWorkspace()
		{
			if (WS_TEMPORARY)
			{
				string sWorkspace = Configuration.WorkspaceDirectory;
				if (String.IsNullOrEmpty(sWorkspace))
					return;
				System.IO.Directory.Delete(sWorkspace, true);
			}
		}

		#endregion

		#region Validation methods

		/// <summary>
		/// Uses the same 200-character limit as IsWorkspacePathTooLong, returning the message text,
		/// or null when the path fits.
		/// </summary>
		public string CheckPathLength(String path)
		{
			if (path.Length > 200)
			{
				return ResourceService.GetString("msg_ws_length_limit");
			}
			return null;
		}

		public bool IsWorkspacePathTooLong(String path)
		{
			if (path.Length > 200)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks only that both the database file and the property file exist; neither is opened
		/// or parsed.
		/// </summary>
		public bool IsWorkspaceValid(string sFullPath)
		{
			DbController.UpdateDBname(sFullPath);
			WorkspaceConst.UpdateWSname(sFullPath);
			// 0. workspace engine db
			string sDBFullPath = System.IO.Path.Combine(sFullPath, "garvezo.gdb");
			// 1. workspace property
			string sWSFullPath = System.IO.Path.Combine(sFullPath, "knvws.xml");

			if (System.IO.File.Exists(sDBFullPath) == true && System.IO.File.Exists(sWSFullPath) == true)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// The semicolon is the only character treated as special.
		/// </summary>
		private bool WorkspacePathContainsSpecialChar(String path)
		{
			if (path.Contains(";"))
			{
				return true;
			}
			return false;
		}

		// returns 1 = WORKSPACE_LOCKED, 2 = WORKSPACE_UNSAFE, 0 = WORKSPACE_VALID
		internal int CheckWorkspaceLocked(String sWSFullPath)
		{
			// With no lock file the result is VALID. If the file opens and its first byte can be
			// locked, no process holds it, so it is a leftover and counts as UNSAFE; the using
			// block releases that test lock. Any failure to open or lock means another holder, so
			// the result is LOCKED.
			string sLockFullPath = System.IO.Path.Combine(sWSFullPath, "fenvevo.lock");
			try
			{
				if (File.Exists(sLockFullPath))
				{
					using (FileStream fsLock = File.Open(sLockFullPath, FileMode.Open, FileAccess.Write))
					{
						// Fails while another process holds LockWorkspace's byte lock.
						fsLock.Lock(0, 1);
					}
					logger.Debug("WorkspaceManager.CheckWorkspaceLocked(" + sWSFullPath + ") workspace is unsafe");
					return WorkspaceManager.WORKSPACE_UNSAFE;
				}
				return WorkspaceManager.WORKSPACE_VALID;
			}
			catch (System.Exception e)
			{
				logger.Debug("WorkspaceManager.CheckWorkspaceLocked(" + sWSFullPath + ")", e);
				return WorkspaceManager.WORKSPACE_LOCKED;
			}
		}

		/// <summary>
		/// A path counts as wide when its UTF-8 form has more bytes than it has characters, that is
		/// when it holds any non-ASCII character; an empty path counts as wide too. For example,
		/// C:\ws is 5 characters and 5 bytes, so false; C:\wé is 5 characters and 6 bytes, so true.
		/// </summary>
		internal bool IsWideCharPath(String sFullPath)
		{
			if (sFullPath.Length <= 0)
			{
				return true;
			}
			if ((System.Text.Encoding.UTF8.GetBytes(sFullPath)).Length != sFullPath.Length)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the drive type of the path's root. When the native call throws, the value of
		/// DriveInfo.DriveType is used instead. Only fixed and removable drives count as local.
		/// </summary>
		internal bool IsLocalDrive(String sFullPath)
		{
			//4-remote, network
			int iDriveType;
			try
			{
				iDriveType = GetDriveType(System.IO.Path.GetPathRoot(sFullPath));
			}
			catch (Exception)
			{
				// No kernel32 (Mono on Linux): DriveType has the same values as GetDriveType.
				iDriveType = (int)new DriveInfo(System.IO.Path.GetPathRoot(sFullPath)).DriveType;
			}
			if (iDriveType == DRIVE_FIXED || iDriveType == DRIVE_REMOVABLE)
			{
				return true;
			}
			return false;
		}

		#endregion

		#region Folder Copy/Delete Operation

		/// <summary>
		/// Compares the stored comma list with the installed features in both directions. For
		/// example, an empty stored value means Device only, so with Device alone installed the
		/// result is false.
		/// </summary>
		private bool IsFeatureRemovedOrAdded(string wsFeatures)
		{
			// 1. check removed features
			ArrayList featuresOfWorkspace = new ArrayList();
			if (string.IsNullOrEmpty(wsFeatures))
			{
				featuresOfWorkspace.Add(FEATURE_DEVICE);
			}
			else
			{
				featuresOfWorkspace = new ArrayList(wsFeatures.Split(','));
			}
			ArrayList featuresOfPlugins = Configuration.FeaturesInstalled;
			ArrayList featuresRemoved = new ArrayList();
			ArrayList featuresAdded = new ArrayList();
			for (int i = 0; i < featuresOfWorkspace.Count; i++)
			{
				// Features stored in the workspace but not installed are collected in
				// featuresRemoved, and installed ones missing from the workspace in featuresAdded.
				// Either kind makes the result true.
				if (!featuresOfPlugins.Contains(featuresOfWorkspace[i]))
				{
					featuresRemoved.Add(featuresOfWorkspace[i]);
				}
			}
			for (int i = 0; i < featuresOfPlugins.Count; i++)
			{
				if (!featuresOfWorkspace.Contains(featuresOfPlugins[i]))
				{
					featuresAdded.Add(featuresOfPlugins[i]);
				}
			}
			if (featuresAdded.Count > 0 || featuresRemoved.Count > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Joins the entries with commas and no spaces, the form that the Split(',') readers in
		/// this class expect; a null or empty list gives an empty string. For example, Device and
		/// Alpha give Device,Alpha.
		/// </summary>
		internal string GetFeatureList(ArrayList features)
		{
			string sFeatures = "";
			for (int i = 0; features != null && i < features.Count; i++)
			{
				if (i == 0)
				{
					sFeatures = (string)features[i];
				}
				else
				{
					sFeatures = sFeatures + "," + (string)features[i];
				}
			}
			return sFeatures;
		}

		/// <summary>
		/// Reads WBVersion from the loaded workspace properties, loading them first when none are
		/// loaded. Only a workspace at the current version is checked for the MANAGEMENT_TYPE
		/// column; older ones are left to migration. An exception while reading is logged and
		/// leaves the version empty, so the result is false.
		/// </summary>
		internal bool WorkSpaceContainsOutdatedDb(string sourceWsPath)
		{
			if (IsLocalDrive(sourceWsPath) && IsWideCharPath(sourceWsPath))
			{
				return false;
			}

			bool wsLoaded = (Configuration.WorkspaceProperty != null);
			string version = string.Empty;
			try
			{
				if (!wsLoaded)
				{
					Configuration.LoadWorkspace();
					if (Configuration.WorkspaceProperty != null)
					{
						version = Configuration.WorkspaceProperty.Get("WBVersion");
					}
				}
				else
				{
					version = Configuration.WorkspaceProperty.Get("WBVersion");
				}
				logger.DebugFormat("WorkSpaceContainsOutdatedDb(): workspace version is {0} ", version);
			}
			catch (Exception e)
			{
				logger.Error("WorkSpaceContainsOutdatedDb() exception caught: ", e);
			}


			if (version.Equals(WorkspaceConst.WS_VERSION_CURRENT))
			{
				if (!IsValidTable(sourceWsPath, "ACC_DEVICE", new ArrayList { "MANAGEMENT_TYPE" }))
				{
					logger.DebugFormat("WorkSpaceContainsOutdatedDb(): workspace contains outdated tables. v.{0}", version);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Deletes subfolders depth-first, then files; with bDeleteDirItself false the folder is
		/// emptied but kept. A missing folder returns false, and each level catches and logs its
		/// own errors.
		/// </summary>
		private bool DeleteWholeDirectory(String sDirFullPath, Boolean bDeleteDirItself)
		{
			if (!Directory.Exists(sDirFullPath))
			{
				return false;
			}
			Boolean bResult = true;
			try
			{
				//First Deleting all sub folders & their sub-folders/files recursively
				foreach (String sSubDirFullPath in Directory.GetDirectories(sDirFullPath))
				{
					DeleteWholeDirectory(sSubDirFullPath, true);
				}
				//Finally Deleting all files of current folder
				foreach (String sFullPath in Directory.GetFiles(sDirFullPath))
				{
					File.Delete(sFullPath);
				}
				if (bDeleteDirItself)
				{
					Directory.Delete(sDirFullPath);
				}
			}
			catch (Exception e)
			{
				logger.Debug("WorkspaceManager.DeleteWholeDirectory()", e);
				bResult = false;
			}
			return bResult;
		}
		/// <summary>
		/// Recreates the folder tree under the destination and copies every file, clearing the
		/// read-only attribute on each copy. A file that fails to copy, such as an existing one
		/// when bOverwrite is false, is logged and the rest are still copied; the result is false
		/// if any file at any depth failed. A missing source returns false.
		/// </summary>
		private bool CopyWholeDirectory(String sSrcDirFullPath, String sDesDirFullPath, bool bOverwrite)
		{
			if (!Directory.Exists(sSrcDirFullPath))
			{
				return false;
			}
			bool bResult = true;
			//First copy sub directories recursively
			foreach (String sSubDirFullPath in Directory.GetDirectories(sSrcDirFullPath))
			{
				String sDirName = Path.GetFileName(sSubDirFullPath);
				String sDesSubDirFullPath = Path.Combine(sDesDirFullPath, sDirName);
				if (!Directory.Exists(sDesSubDirFullPath))
				{
					Directory.CreateDirectory(sDesSubDirFullPath);
				}
				bResult = CopyWholeDirectory(sSubDirFullPath, sDesSubDirFullPath, bOverwrite) && bResult;
			}
			//Finally Copy all files of current directory
			foreach (String sFullPath in Directory.GetFiles(sSrcDirFullPath))
			{
				String sFileName = Path.GetFileName(sFullPath);
				String sDesFullPath = Path.Combine(sDesDirFullPath, sFileName);
				try
				{
					File.Copy(sFullPath, sDesFullPath, bOverwrite);
					// clear the ReadOnly attribute.
					FileAttributes attributes = File.GetAttributes(sDesFullPath);
					if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						// XOR clears the read-only bit only because the check above found it set;
						// without the check it would set the bit instead.
						attributes = attributes ^ FileAttributes.ReadOnly;
					}
					File.SetAttributes(sDesFullPath, attributes);
				}
				catch (Exception e)
				{
					logger.Debug("WorkspaceManager.CopyWholeDirectory()", e);
					bResult = false;
				}
			}
			return bResult;
		}

		/// <summary>
		/// Closes any previous lock stream, opens or creates the lock file in WorkspaceDirectory
		/// with no sharing, and locks its first byte. Failures are only logged, so the load goes on
		/// without a lock.
		/// </summary>
		private void LockWorkspace()
		{
			if (logger.IsDebugEnabled)
				logger.Debug("LockWorkspace(" + Configuration.WorkspaceDirectory + ")...");
			string sLockFullPath = System.IO.Path.Combine(Configuration.WorkspaceDirectory, "fenvevo.lock");
			try
			{
				if (fsWSLockFile != null)
				{
					fsWSLockFile.Dispose();
					fsWSLockFile = null;
				}
				fsWSLockFile = File.Open(sLockFullPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
				// FileShare.None is not seen by other processes under Mono; a byte lock is.
				fsWSLockFile.Lock(0, 1);
			}
			catch (Exception e)
			{
				logger.Debug("WorkspaceManager.LockWorkspace()", e);
			}
		}

		/// <summary>
		/// Chooses the first free name BackupWS0001, BackupWS0002 and so on in the temp folder,
		/// keeping existing ones, and copies the workspace into it with overwrite. Any failed file
		/// copy deletes the backup and returns null, so MigrateWorkspace never migrates without a
		/// complete backup.
		/// </summary>
		private string BackupWorkspace(string sourceWSPath)
		{
			String sBackupPath = null;
			String sTempPath = Path.GetTempPath();
			String sBackupWSName = "BackupWS";
			int i = 1;
			logger.Debug("WorkspaceManager.BackupWorkspace(): started");
			sBackupPath = System.IO.Path.Combine(sTempPath, sBackupWSName + i.ToString("0000"));
			while (Directory.Exists(sBackupPath))
			{
				i++;
				sBackupPath = System.IO.Path.Combine(sTempPath, sBackupWSName + i.ToString("0000"));
			}
			Directory.CreateDirectory(sBackupPath);
			bool bResult = CopyWholeDirectory(sourceWSPath, sBackupPath, true);

			logger.DebugFormat("WorkspaceManager.BackupWorkspace(): BackupFolder: {0}", sBackupPath);
			logger.DebugFormat("WorkspaceManager.BackupWorkspace(): ended: Backup state: {0}", bResult);
			if (!bResult)
			{
				// An incomplete backup could not restore the workspace: none is given.
				DeleteWholeDirectory(sBackupPath, true);
				return null;
			}
			return sBackupPath;
		}
		/// <summary>
		/// Copies the backup over the workspace folder with overwrite; the copy result is only
		/// logged.
		/// </summary>
		private bool RestoreWorkspace(string currentWSPath, string backupWSPath)
		{
			logger.Debug("WorkspaceManager.RestoreWorkspace(): started");
			Boolean bResult = CopyWholeDirectory(backupWSPath, currentWSPath, true);
			logger.DebugFormat("WorkspaceManager.RestoreWorkspace(): ended: Restore state: {0}", bResult);
			return true;
		}

		private string CreateTempDB(string sDBFullPath)
		{
			logger.Debug("WorkspaceManager.CreateTempDB()...");

			string sTempDBFullPath = null;
			string sTempPath = Path.GetTempPath();
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension("garvezo.gdb");
			string extension = Path.GetExtension("garvezo.gdb");
			int i = 1;
			string tempName = new StringBuilder().Append(fileNameWithoutExtension).Append(i).Append(extension).ToString();
			//get a none exist dbName temp;
			sTempDBFullPath = System.IO.Path.Combine(sTempPath, tempName);
			// Picks the first free name of the form garvezo1.gdb, garvezo2.gdb and so on in the temp
			// folder. The copy uses overwrite false, so a file that appears meanwhile makes it
			// fail and return null.
			while (File.Exists(sTempDBFullPath))
			{
				i++;
				tempName = new StringBuilder().Append(fileNameWithoutExtension).Append(i).Append(extension).ToString();
				sTempDBFullPath = System.IO.Path.Combine(sTempPath, tempName);
			}

			// copy db to temp directory
			try
			{
				logger.DebugFormat("WorkspaceManager.CreateTempDB() copy ws db to temp db: From {0} to {1}", sDBFullPath, sTempDBFullPath);
				System.IO.File.Copy(sDBFullPath, sTempDBFullPath, false);
				// The read-only attribute is cleared on the copy so the engine can write to it.
				// Any exception returns null, which LoadWorkspace reports as not enough space.
				FileAttributes attributes = File.GetAttributes(sTempDBFullPath);
				if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					attributes = attributes ^ FileAttributes.ReadOnly;
				}
				File.SetAttributes(sTempDBFullPath, attributes);
				return sTempDBFullPath;
			}
			catch (Exception e)
			{
				logger.Debug("WorkspaceManager.CreateTempDB()", e);
				return null;
			}
		}

		/// <summary>
		/// Returns the selected folder, or null when the dialog is cancelled, and starts at the
		/// current workspace directory when one is set. The New Folder button and the description
		/// depend on whether a folder is being created or opened.
		/// </summary>
		private String BrowseWorkspaceDlg(Boolean bShowNewFolderButton)
		{
			String strResult = null;
			using (FolderBrowserDialog fbdlgWorkspace = new FolderBrowserDialog())
			{
				fbdlgWorkspace.ShowNewFolderButton = bShowNewFolderButton;
				if (bShowNewFolderButton)
				{
					fbdlgWorkspace.Description = ResourceService.GetString("sel_new_ws_folder");
				}
				else
				{
					fbdlgWorkspace.Description = ResourceService.GetString("sel_ws_folder");
				}
				if (!string.IsNullOrEmpty(Configuration.WorkspaceDirectory))
				{
					fbdlgWorkspace.SelectedPath = Configuration.WorkspaceDirectory;
				}
				if (fbdlgWorkspace.ShowDialog() == DialogResult.OK)
				{
					strResult = fbdlgWorkspace.SelectedPath;
				}
			}
			return (strResult);
		}

		/// <summary>
		/// Returns false only when the column schema was read and a mandatory column is missing;
		/// errors while opening or reading the schema are logged and return true. For example,
		/// ACC_DEVICE with columns ID and NAME and mandatory MANAGEMENT_TYPE gives false.
		/// </summary>
		private static bool IsValidTable(string sWsFullPath, string tableName, IEnumerable mandatoryFields)
		{
			logger.Debug("WorkspaceManager.IsValidDB():  Start of IsValidDb");

			bool result = true;
			try
			{
				IDbController ctrlDB = DbControllerFactory.GetDbController();

				string dbFullPath = sWsFullPath;
				// Accepts either a workspace folder, resolved to its garvezo.gdb, or a database file
				// path directly, as LoadWorkspace passes the temp copy.
				if ((File.GetAttributes(sWsFullPath) & FileAttributes.Directory) == FileAttributes.Directory)
				{
					dbFullPath = System.IO.Path.Combine(sWsFullPath, "garvezo.gdb");
				}

				ctrlDB.SetDbSource(dbFullPath);
				using (DbConnection connection = ctrlDB.CreateConnection())
				{
					try
					{
						connection.Open();

						// The restrictions are catalog, schema, table: the rows for that table's
						// columns only. A schema error is logged and leaves result true, so the
						// table then counts as valid.
						DataTable columnSchema = connection.GetSchema("Columns", new string[] { null, null, tableName });

						// Stops at the first missing column. The match uses object Equals on the
						// column name, so it is exact and case-sensitive.
						foreach (object field in mandatoryFields)
						{
							if (columnSchema.Select().SingleOrDefault(it => it["COLUMN_NAME"].Equals(field)) == null)
							{
								logger.DebugFormat("WorkspaceManager.IsValidDB():  Table {0} doesn\'t contain required field {1} ", tableName, field);
								result = false;
								break;
							}
						}
					}
					catch (Exception e)
					{
						logger.Error("WorkspaceManager.IsValidDB(): " + e.StackTrace);
					}
					finally
					{
						// Runs whether or not the check succeeded: the connection and the
						// controller are closed and BackupDB is called on the controller.
						connection.Close();
						ctrlDB.Close();
						ctrlDB.BackupDB();
					}
				}

				logger.Debug("WorkspaceManager.IsValidDB(): End of IsValidDb");
			}
			catch (Exception e)
			{
				logger.Debug("WorkspaceManager.IsValidDB(): ", e);
			}

			return result;
		}

		/// <summary>
		/// Adds the given columns to a table of the workspace database.
		/// </summary>
		/// <param name="sWsFullPath"> Workspace to be updated</param>
		/// <param name="tableName"> table in garvezo.gdb for new column addition </param>
		/// <param name="mandatoryFields">  array/list of column to added in garvezo.gdb in tableName</param>
		private static void UpdateOutdatedDB(string sWsFullPath, string tableName, IEnumerable mandatoryFields)
		{
			IDbController ctrlDB = DbControllerFactory.GetDbController();

			// Accepts either a workspace folder, resolved to its database file, or a database file
			// path directly, as IsValidTable does.
			string dbFullPath = sWsFullPath;
			if ((File.GetAttributes(sWsFullPath) & FileAttributes.Directory) == FileAttributes.Directory)
			{
				dbFullPath = System.IO.Path.Combine(sWsFullPath, "garvezo.gdb");
			}

			ctrlDB.SetDbSource(dbFullPath);

			using (DbConnection connection = ctrlDB.CreateConnection())
			using (DbCommand cmd = connection.CreateCommand())
			{
				DbTransaction transaction = null;
				try
				{
					connection.Open();
					// All columns are added in one transaction. An error rolls back every ALTER
					// and is rethrown; LoadWorkspace does not catch it, so the load ends with that
					// exception.
					transaction = connection.BeginTransaction();

					cmd.Connection = connection;
					cmd.Transaction = transaction;

					// add columns

					foreach (object field in mandatoryFields)
					{
						// Each column is added as VARCHAR(64), with the names inserted into the
						// SQL text as given. For example, ACC_DEVICE and MANAGEMENT_TYPE give
						// ALTER TABLE ACC_DEVICE ADD MANAGEMENT_TYPE VARCHAR(64);
						cmd.CommandText = string.Format("ALTER TABLE {0} ADD {1} VARCHAR(64);", tableName, field);
						cmd.CommandType = System.Data.CommandType.Text;
						cmd.ExecuteNonQuery();
					}

					transaction.Commit();
				}
				catch (Exception e)
				{
					if (transaction != null)
						transaction.Rollback();

					logger.Error("UpdateOutdatedDB: RunSQL: " + e.Message);
					logger.Error("UpdateOutdatedDB: RunSQL: " + e.StackTrace);

					throw e;
				}
				finally
				{
					// close the connection pool
					connection.Close();
					ctrlDB.Close();
					ctrlDB.BackupDB();
				}
			}

			logger.Debug("UpdateOutdatedDB: End of RunSQL");
		}

		#endregion

		#region  Added to initialize WS Logger

		/// <summary>
		/// Static and set up with the class, so static helpers such as IsValidTable and
		/// IsDirectoryReadOnly can log before InitializeWorkspaceManager has run.
		/// </summary>
		internal static ILog logger =
			LogManager.GetLogger("fenvevo.log");

		#endregion

	}
}
