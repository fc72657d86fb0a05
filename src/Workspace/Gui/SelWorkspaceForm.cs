/*
 * Provides a dialog where the user types or browses for a workspace folder. The dialog closes with
 * DialogResult.OK only after the path passes a chain of checks in btnOK_Click, in this order: not
 * empty, not the template folder, exists, not read-only, owned by the login user, usable drive and
 * characters, then path length. The first check that fails shows a warning, puts focus back in the
 * text box and returns, leaving the dialog open. Each warning uses right-to-left message box
 * options when the current UI culture reads right to left. The OK button is enabled only while the
 * text box holds text, and callers read the chosen path through the Workspace property.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

using ICSharpCode.Core;
using Fenvevo.Core.Services.DbController;
using System.Text;
using System.IO;

namespace Fenvevo.Core.Workspace.Gui
{
	internal class SelWorkspaceForm : System.Windows.Forms.Form
	{
		#region Private
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblWorkspace;
		private System.Windows.Forms.TextBox tbxWorkspace;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnOK;
		#region Import methods
		[System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint="GetDriveType")]  
		public static extern int GetDriveType( string lpRootPathName );
		#endregion
		#endregion

		#region Internal
		/// <summary>
		/// Builds the title from the "sel_ws_title" resource formatted with the application name.
		/// Any exception, for example from a bad format string, is only logged at debug level, and
		/// the title from the designer resources stays.
		/// </summary>
		internal SelWorkspaceForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		
			HelpRequested += new HelpEventHandler(SelWorkspaceForm_HelpRequested);

			try
			{
				string strFormTitle = String.Format(ResourceService.GetString("sel_ws_title"), WorkspaceManager.Instance.ApplicationName);
				// Only a non-empty result replaces the existing title.
				if (strFormTitle != null && strFormTitle.Length > 0)
				{
					this.Text = strFormTitle;
				}
			}
			catch(Exception ex)
			{
				WorkspaceManager.logger.Debug("SelWorkspaceForm.SelWorkspaceForm()", ex);
			}
		}
		#endregion


		#region Properties
		///	<summary>
		///	select workspace path
		///	</summary>
		internal string Workspace
		{
			// Returns the raw text box contents, untrimmed. It has only been validated if the
			// dialog closed through OK.
			get
			{
				return tbxWorkspace.Text;
			}
		}
		#endregion


		#region Event Handlers
		/// <summary>
		/// The help file topic depends on IsHelpFileENorJA. Both branches open
		/// WorkspaceManager.Instance.HelpFilePath.
		/// </summary>
		private void SelWorkspaceForm_HelpRequested(object sender, HelpEventArgs e)
		{
			if (WorkspaceManager.Instance.IsHelpFileENorJA)
			{
				Help.ShowHelp(this, WorkspaceManager.Instance.HelpFilePath, HelpNavigator.Topic, "GARVEZO/_GARVEZO_topics/08Workspaces/c_workspaces.html");
			}
			else
			{
				Help.ShowHelp(this, WorkspaceManager.Instance.HelpFilePath, HelpNavigator.Topic, "66410.html");
			}
		}

		/// <summary>
		/// A folder picked here only fills the text box. Full validation waits until OK is clicked.
		/// </summary>
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			using (FolderBrowserDialog fbdlgWs = new FolderBrowserDialog())
			{
				fbdlgWs.ShowNewFolderButton = true;
				fbdlgWs.Description = ResourceService.GetString("sel_ws_folder");

				if (fbdlgWs.ShowDialog()==DialogResult.OK)
				{
					// This is an ordinal, case-sensitive text comparison against the template
					// path. On a match the text box is left unchanged.
					if (fbdlgWs.SelectedPath.Equals(WorkspaceManager.Instance.WorkspaceTemplatePath))
					{
						// Right-to-left cultures get RightAlign and RtlReading so the message lays
						// out correctly. Every warning in this form follows the same pattern.
						if(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
						{
							MessageBox.Show(this, ResourceService.GetString("msg_invalid_folder"), WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign|MessageBoxOptions.RtlReading);
						}
						else
						{
							MessageBox.Show(this, ResourceService.GetString("msg_invalid_folder"), WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
						return;
					}

					tbxWorkspace.Text = fbdlgWs.SelectedPath;
				}
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			WorkspaceManager.logger.DebugFormat("SelWorkspaceForm.btnOK_Click(): Start to open workspace using path: '{0}'", tbxWorkspace.Text);

			#region Folder checking
			// Catches the case where the OK button is reached with an empty box.
			if (tbxWorkspace.Text == null || tbxWorkspace.Text.Length <= 0)
			{
				if(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					MessageBox.Show(this, ResourceService.GetString("msg_ws_empty"), WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign|MessageBoxOptions.RtlReading);
				}
				else
				{
					MessageBox.Show(this, ResourceService.GetString("msg_ws_empty"), WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				tbxWorkspace.Focus();
				return;
			}

			if (tbxWorkspace.Text.Equals(WorkspaceManager.Instance.WorkspaceTemplatePath))
			{
				if(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					MessageBox.Show(this, ResourceService.GetString("msg_invalid_folder"), WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign|MessageBoxOptions.RtlReading);
				}
				else
				{
					MessageBox.Show(this, ResourceService.GetString("msg_invalid_folder"), WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				tbxWorkspace.Focus();
				tbxWorkspace.SelectAll();
				return;
			}

			// Only a folder that already exists is accepted. This dialog never creates one.
			if (!WorkspaceManager.IsDirectoryExisting(tbxWorkspace.Text))
			{
				if(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					MessageBox.Show(this, ResourceService.GetString("msg_ws_not_found"), WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign|MessageBoxOptions.RtlReading);
				}
				else
				{
					MessageBox.Show(this, ResourceService.GetString("msg_ws_not_found"), WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				tbxWorkspace.Focus();
				tbxWorkspace.SelectAll();
				return;
			}

			// A read-only folder is always rejected. The message depends on whether garvezo.gdb is
			// already in the folder. DbController.UpdateDBname is given the path before that test.
			if (WorkspaceManager.IsDirectoryReadOnly(tbxWorkspace.Text))
			{
				WorkspaceManager.logger.Debug("SelWorkspaceForm.btnOK_Click() directory is readonly");				
				
				string strErrorMessage = null;

				// The database name is updated before the file check, so DbController is pointed
				// at this folder even though the dialog stays open.
				DbController.UpdateDBname(tbxWorkspace.Text);
				if(File.Exists(Path.Combine(tbxWorkspace.Text, "garvezo.gdb")))
				{
					strErrorMessage = ResourceService.GetString("msg_ws_no_permission");
				}
				else
				{
					strErrorMessage = ResourceService.GetString("msg_folder_no_permission");
				}
				if(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					MessageBox.Show(this, strErrorMessage, WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign|MessageBoxOptions.RtlReading);
				}
				else
				{
					MessageBox.Show(this, strErrorMessage, WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				tbxWorkspace.Focus();
				tbxWorkspace.SelectAll();
				return;
			}

			// The folder must belong to the logged-in user. Otherwise it shows the same
			// no-permission message as a read-only folder that already holds the database.
			if (!WorkspaceManager.IsWorkspaceOwnerSameAsLoginUser(tbxWorkspace.Text))
			{
				WorkspaceManager.logger.Debug("SelWorkspaceForm.btnOK_Click() login user and folder owner are different");
				if(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					MessageBox.Show(this, ResourceService.GetString("msg_ws_no_permission"), WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign|MessageBoxOptions.RtlReading);
				}
				else
				{
					MessageBox.Show(this, ResourceService.GetString("msg_ws_no_permission"), WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				tbxWorkspace.Focus();
				tbxWorkspace.SelectAll();
				return;
			}

			// A path that is not on a local drive, or that contains wide characters, is accepted
			// only if the system temp path is itself local and free of wide characters. The text
			// box keeps the chosen path either way.
			if (!WorkspaceManager.Instance.IsLocalDrive(tbxWorkspace.Text) || WorkspaceManager.Instance.IsWideCharPath(tbxWorkspace.Text))
			{
				string strTempPath = Path.GetTempPath();
				WorkspaceManager.logger.DebugFormat("SelWorkspaceForm.btnOK_Click(): Start to open workspace using temp folder: '{0}'", strTempPath);
				if (!WorkspaceManager.Instance.IsLocalDrive(strTempPath) || WorkspaceManager.Instance.IsWideCharPath(strTempPath))
				{
					WorkspaceManager.logger.Warn("SelWorkspaceForm.btnOK_Click(): Temp folder can't be used");
					if(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
					{
						MessageBox.Show(this, ResourceService.GetString("msg_ws_limitation"), WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign|MessageBoxOptions.RtlReading);
					}
					else
					{
						MessageBox.Show(this, ResourceService.GetString("msg_ws_limitation"), WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					tbxWorkspace.Focus();
					tbxWorkspace.SelectAll();
					return;
				}
			}

			// CheckPathLength returns null when the length is acceptable, and otherwise returns a
			// ready-to-show message.
			string strErrorMsg = WorkspaceManager.Instance.CheckPathLength(tbxWorkspace.Text);
			if (strErrorMsg != null)
			{
				if(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					MessageBox.Show(this, strErrorMsg, WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign|MessageBoxOptions.RtlReading);
				}
				else
				{
					MessageBox.Show(this, strErrorMsg, WorkspaceManager.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				tbxWorkspace.Focus();
				tbxWorkspace.SelectAll();
				return;
			}
			#endregion

			// Setting DialogResult before Close is what lets the caller tell acceptance apart from
			// the user closing the window.
			DialogResult = DialogResult.OK;
			Close();
		}
		
		/// <summary>
		/// Activating on Shown brings the dialog to the foreground when it first appears.
		/// </summary>
		private void SelWorkspaceForm_Shown(object sender, System.EventArgs e)
		{
			Activate();
		}
		
		/// <summary>
		/// The OK button tracks whether the text box is empty. Clearing the box disables it again.
		/// </summary>
		private void tbxWorkspace_TextChanged(object sender, System.EventArgs e)
		{
			if (tbxWorkspace.Text.Length > 0)
			{
				btnOK.Enabled = true;
			}
			else
			{
				btnOK.Enabled = false;
			}
		}
		#endregion
        #region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelWorkspaceForm));
			this.lblWorkspace = new System.Windows.Forms.Label();
			this.tbxWorkspace = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblWorkspace
			// 
			resources.ApplyResources(this.lblWorkspace, "lblWorkspace");
			this.lblWorkspace.Name = "lblWorkspace";
			// 
			// tbxWorkspace
			// 
			resources.ApplyResources(this.tbxWorkspace, "tbxWorkspace");
			this.tbxWorkspace.Name = "tbxWorkspace";
			this.tbxWorkspace.TextChanged += new System.EventHandler(this.tbxWorkspace_TextChanged);
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// SelWorkspaceForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.tbxWorkspace);
			this.Controls.Add(this.lblWorkspace);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelWorkspaceForm";
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Shown += new System.EventHandler(this.SelWorkspaceForm_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
