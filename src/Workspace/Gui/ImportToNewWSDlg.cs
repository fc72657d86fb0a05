/*
 * A modal dialog that collects two paths: an existing file to import and a folder for a new
 * workspace, either typed or picked with the browse buttons. The file browser builds its filter
 * from listFileType, which starts with the default import type and grows through AddFileFilter, so
 * extra types must be added before the user browses. OK does not close the dialog by itself.
 * btnOK_Click checks both paths in turn, and at the first failure it shows a warning and refocuses
 * the offending box. DialogResult becomes OK only after every check has passed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using ICSharpCode.Core;

namespace Fenvevo.Core.Workspace.Gui
{
	/// <summary>
	/// Asks for the file to import and the folder of the new workspace it goes into. Read
	/// ImportedFileFullPath and NewWorkspaceFullPath only after ShowDialog returns OK.
	/// </summary>
	internal class ImportToNewWSDlg : Form
	{
		#region Private Fields

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblImportFile;
		private System.Windows.Forms.TextBox tbxImportFile;
		private System.Windows.Forms.Button btnBrowseFile;
		private System.Windows.Forms.Label lblNewWorkspace;
		private System.Windows.Forms.TextBox tbxNewWorkspace;
		private System.Windows.Forms.Button btnBrowseFolder;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// File types offered when browsing; kvx, the workspace export, comes first.
		/// </summary>
		private List<string> listFileType = new List<string>();

		#endregion

		#region Constructors

		internal ImportToNewWSDlg()
		{
			InitializeComponent();
			// The default type is added here so it is always first in the filter list, and
			// therefore the filter the open dialog preselects.
			listFileType.Add(WorkspaceConst.DEF_IMPORT_FILETYPE);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Folder of the new workspace.
		/// </summary>
		internal string NewWorkspaceFullPath
		{
			get
			{
				return tbxNewWorkspace.Text;
			}
		}

		/// <summary>
		/// The file to import.
		/// </summary>
		internal string ImportedFileFullPath
		{
			get
			{
				return tbxImportFile.Text;
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Offers one more file type (extension without the dot) when browsing.
		/// </summary>
		internal void AddFileFilter(string sFileType)
		{
			// Types already listed are skipped, so the open dialog never offers the same filter
			// twice.
			if (!listFileType.Contains(sFileType))
			{
				listFileType.Add(sFileType);
			}
		}

		#endregion

		#region Event Handlers

		private void btnBrowseFile_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlgImportFile = new OpenFileDialog())
			{
				List<string> listFilter = new List<string>();
				foreach (string sFileType in listFileType)
				{
					// Each type yields a description and pattern pair. For "kvx" this is the
					// localised description followed by "|*.kvx", and the pairs are then joined
					// with "|" into one Filter string.
					listFilter.Add(String.Format(ResourceService.GetString("ws_file_filter"), sFileType) + "|*." + sFileType);
				}
				dlgImportFile.Title = ResourceService.GetString("import_file_title");
				dlgImportFile.Filter = String.Join("|", listFilter.ToArray());
				// CheckFileExists makes the open dialog refuse names of files that do not exist,
				// and RestoreDirectory restores the process's current directory after browsing.
				dlgImportFile.CheckFileExists = true;
				dlgImportFile.RestoreDirectory = true;
				if (dlgImportFile.ShowDialog(this) == DialogResult.OK)
				{
					tbxImportFile.Text = dlgImportFile.FileName;
				}
			}
		}

		private void btnBrowseFolder_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog fbdlgWorkspace = new FolderBrowserDialog())
			{
				fbdlgWorkspace.ShowNewFolderButton = true;
				fbdlgWorkspace.Description = ResourceService.GetString("sel_new_ws_folder");
				if (fbdlgWorkspace.ShowDialog(this) == DialogResult.OK)
				{
					tbxNewWorkspace.Text = fbdlgWorkspace.SelectedPath;
				}
			}
		}

		/// <summary>
		/// Closes with OK only for a valid import file and a folder that holds no workspace yet;
		/// the folder itself is validated by WorkspaceManager.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// The checks run in this order, and each failing one returns, so the user hears only
			// about the first wrong box and the dialog stays open.
			if (tbxImportFile.Text.Length <= 0)
			{
				ShowWarning(ResourceService.GetString("msg_import_file_empty"), tbxImportFile);
				return;
			}
			if (!ImportWorkspace.Instance.IsImportWorkspaceFileValid(tbxImportFile.Text))
			{
				ShowWarning(ResourceService.GetString("msg_import_file_invalid"), tbxImportFile);
				return;
			}
			if (tbxNewWorkspace.Text.Length <= 0)
			{
				ShowWarning(ResourceService.GetString("msg_ws_empty"), tbxNewWorkspace);
				return;
			}
			// The test is deliberately not negated: a folder that already is a valid workspace is
			// refused, because the new workspace needs a folder that holds none yet.
			if (WorkspaceManager.Instance.IsWorkspaceValid(tbxNewWorkspace.Text))
			{
				ShowWarning(ResourceService.GetString("msg_sel_other_ws"), tbxNewWorkspace);
				return;
			}
			// btnOK has no DialogResult set in the designer, so OK is set only here, once every
			// check has passed.
			DialogResult = DialogResult.OK;
			Close();
		}

		#endregion

		#region Private Methods

		private void ShowWarning(string sMessage, TextBox tbxFocus)
		{
			// Right-to-left UI cultures get a right-aligned message box with RTL reading; all
			// others get the plain form.
			if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
			{
				MessageBox.Show(this, sMessage, WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
			}
			else
			{
				MessageBox.Show(this, sMessage, WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			// Focusing and selecting the offending text lets the user retype it at once.
			tbxFocus.Focus();
			tbxFocus.SelectAll();
		}

		#endregion

		#region Components/Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportToNewWSDlg));
			this.lblImportFile = new System.Windows.Forms.Label();
			this.tbxImportFile = new System.Windows.Forms.TextBox();
			this.btnBrowseFile = new System.Windows.Forms.Button();
			this.lblNewWorkspace = new System.Windows.Forms.Label();
			this.tbxNewWorkspace = new System.Windows.Forms.TextBox();
			this.btnBrowseFolder = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblImportFile
			// 
			resources.ApplyResources(this.lblImportFile, "lblImportFile");
			this.lblImportFile.Name = "lblImportFile";
			// 
			// tbxImportFile
			// 
			resources.ApplyResources(this.tbxImportFile, "tbxImportFile");
			this.tbxImportFile.Name = "tbxImportFile";
			// 
			// btnBrowseFile
			// 
			resources.ApplyResources(this.btnBrowseFile, "btnBrowseFile");
			this.btnBrowseFile.Name = "btnBrowseFile";
			this.btnBrowseFile.UseVisualStyleBackColor = true;
			this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);
			// 
			// lblNewWorkspace
			// 
			resources.ApplyResources(this.lblNewWorkspace, "lblNewWorkspace");
			this.lblNewWorkspace.Name = "lblNewWorkspace";
			// 
			// tbxNewWorkspace
			// 
			resources.ApplyResources(this.tbxNewWorkspace, "tbxNewWorkspace");
			this.tbxNewWorkspace.Name = "tbxNewWorkspace";
			// 
			// btnBrowseFolder
			// 
			resources.ApplyResources(this.btnBrowseFolder, "btnBrowseFolder");
			this.btnBrowseFolder.Name = "btnBrowseFolder";
			this.btnBrowseFolder.UseVisualStyleBackColor = true;
			this.btnBrowseFolder.Click += new System.EventHandler(this.btnBrowseFolder_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ImportToNewWSDlg
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnBrowseFolder);
			this.Controls.Add(this.tbxNewWorkspace);
			this.Controls.Add(this.lblNewWorkspace);
			this.Controls.Add(this.btnBrowseFile);
			this.Controls.Add(this.tbxImportFile);
			this.Controls.Add(this.lblImportFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportToNewWSDlg";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
