/*
 * Options page that lets an administrator turn local password protection on or off and set a new
 * password. It writes the result through the ApplicationAuth singleton and records the outcome of
 * each save in the audit log. The constructor builds the controls and then loads the current
 * state, after which the text box handlers track whether the user has typed a password. Save is
 * where input is checked: non-ASCII characters, mismatched entries and the complexity policy can
 * each stop it, and a locked password changes which ApplicationAuth call is made. Non-admin users
 * see every control disabled.
 */
using System;
using System.Windows.Forms;

using ICSharpCode.Core;
using Fenvevo.Core.Common.Gui;
using Protection = Fenvevo.Core.Security.Protection;
using AuditLog = Fenvevo.Core.LoggingManager;
using Fenvevo.Core.Workbench;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Fenvevo.Core.Manager
{
	/// <summary>
	/// This user control provides options for the local password authentication in Netviewer
	/// </summary>
	public partial class AuthenticationOptionNode : System.Windows.Forms.UserControl, IOptionNode
	{
		#region Fields
		/// <summary>
		/// Becomes true once either password box changes after loadData; Save treats an unchanged
		/// checkbox together with a false flag as nothing to save.
		/// </summary>
		bool passwordTextChanged = false;
		#endregion

		#region IOptionNode Members
		
		/// <summary>
		/// HelpTopic returns the title name of html file.
		/// </summary>
		public string HelpTopic
		{
			get
			{
				// The topic title is looked up by this control's type name, from the new or old
				// title set depending on the workbench help file flag.
				if (WorkbenchForm.Instance.IsHelpFileENorJA)
					return HelpTopicTitles.GetNewTopicTitle(GetType().Name);
				else
					return HelpTopicTitles.GetOldTopicTitle(GetType().Name);
			}
		}	

		public AuthenticationOptionNode()
		{
			InitializeComponent();
			// loadData must run after InitializeComponent, since it reads and sets the controls
			// created there.
			loadData();
		}
		
		/// <summary>
		/// See <see cref="Fenvevo.Core.Workbench.IOptionNode.GetTreeNode"/>
		/// </summary>
		public TreeNode GetTreeNode()
		{
			// The Tag carries the collapsible panel that holds all of this page's controls.
			return new TreeNode() {Text = ResourceService.GetString("authentication"), Tag = pnAuthentication};
		}
		
		/// <summary>
		/// See <see cref="Fenvevo.Core.Workbench.IOptionNode.Save"/>
		/// </summary>
		public bool Save()
		{				
			string err = null;
			AuditLog.Operation logOp = null;
			
			err = validateInput();
			
			// When the checkbox still matches the stored setting and no password was typed, Save
			// returns true before the validation result is looked at and without writing a log
			// entry.
			if (cbLocalPassword.Checked == Protection.ApplicationAuth.Instance.EnableLocalPassword && passwordTextChanged == false)
			{
				return true;
			}					
			// A validation error shows a message box, right-aligned and RTL for right-to-left UI
			// cultures, logs a failed operation and returns false so nothing is stored.
			if (err != null)
			{				
				// set RtlReading and RightAlign options to the MessageBox
				if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
				{
					MessageBox.Show(this, err, ResourceService.GetString("authentication"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
				}
				else
				{
					MessageBox.Show(this, err, ResourceService.GetString("authentication"), MessageBoxButtons.OK, MessageBoxIcon.Error);					
				}
				
				logOp = AuditLog.LoggingMngr.GenerateLogOperation (Guid.NewGuid (), AuditLog.OperationResult.Failed, cbLocalPassword.Checked, passwordTextChanged);
				AuditLog.LoggingMngr.FireAuditLogEvent (AuditLog.ActionType.AddRecord, logOp);								
				return false;

			}
			else if(cbLocalPassword.Checked == Protection.ApplicationAuth.Instance.EnableLocalPassword && passwordTextChanged == false)
			{
				logOp = AuditLog.LoggingMngr.GenerateLogOperation (Guid.NewGuid (), AuditLog.OperationResult.Success, cbLocalPassword.Checked, passwordTextChanged);
				AuditLog.LoggingMngr.FireAuditLogEvent (AuditLog.ActionType.AddRecord, logOp);												
				return true;

			}
			
			// Validation passed - check match; return false if unmatched
			if (cbLocalPassword.Checked) 
			{
				
					// string.Equals compares ordinally, so case matters: "Abc" and "abc" count as
					// a mismatch.
					if(!tbNewPassword.Text.Equals(tbRetypePassword.Text))
					{
						if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
						{
							MessageBox.Show(this, ResourceService.GetString("passwords_mismatch"), ResourceService.GetString("warning_msg_title"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
						}
						else
						{					
							MessageBox.Show(this, ResourceService.GetString("passwords_mismatch"), ResourceService.GetString("warning_msg_title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						logOp = AuditLog.LoggingMngr.GenerateLogOperation (Guid.NewGuid (), AuditLog.OperationResult.Failed, cbLocalPassword.Checked, passwordTextChanged);
						AuditLog.LoggingMngr.FireAuditLogEvent (AuditLog.ActionType.AddRecord, logOp);								
						return false;
					}
					//check the password policy but do not include the case when the user locked
					if ( !Protection.ApplicationAuth.Instance.IsLocalPasswordLocked() && !Regex.IsMatch(tbNewPassword.Text,"((?=.*\\d)(?=.*[A-Z])(?=.*[a-z])(?=.*\\W).{8})", RegexOptions.ECMAScript)) {
						// The unanchored policy regex needs a digit, an uppercase letter, a
						// lowercase letter, a non-word character and at least eight characters;
						// with ECMAScript, \d and \W are ASCII-only. "Passw0rd!" passes, while
						// "password1!" lacks an uppercase letter and triggers the prompt. The
						// check is skipped while the password is locked.
						DialogResult result = DialogResult.No;
						if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) {
							result = MessageBox.Show (this.ParentForm, ResourceService.GetString("passwords_policy_mesage"),
							                          ResourceService.GetString("passwords_policy_error"), 
							                          MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
						} else {
							result = MessageBox.Show(this.ParentForm, ResourceService.GetString("passwords_policy_mesage"),
							                                  ResourceService.GetString("passwords_policy_error"), 
							                                  MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
						}
						// Cancel aborts the save with no audit entry; OK falls through and stores
						// the password even though it fails the policy.
						if (result == DialogResult. Cancel) {
							return false;
						}
					}
			}
			// With a locked password, an untouched password box leads to RenameAuthFile(false)
			// instead of storing a password; a typed password first deletes the locked file and
			// then sets the new one.
			bool bret = false;
			if(Protection.ApplicationAuth.Instance.IsLocalPasswordLocked() && passwordTextChanged == false)
			{							
				bret = Protection.ApplicationAuth.Instance.RenameAuthFile(false);
			}
			else if(Protection.ApplicationAuth.Instance.IsLocalPasswordLocked() && passwordTextChanged == true)
			{
				Protection.ApplicationAuth.Instance.deleteLockedAuthFile();
				bret = Protection.ApplicationAuth.Instance.SetLocalPassword(cbLocalPassword.Checked, tbNewPassword.Text);
			}
			else
			{
				bret = Protection.ApplicationAuth.Instance.SetLocalPassword(cbLocalPassword.Checked, tbNewPassword.Text);
			}
			
			// Each path that reaches here logs one entry whose result follows the value returned
			// by ApplicationAuth.
			logOp = AuditLog.LoggingMngr.GenerateLogOperation (Guid.NewGuid (), ((bret) ? AuditLog.OperationResult.Success : AuditLog.OperationResult.Failed), cbLocalPassword.Checked, passwordTextChanged);
			AuditLog.LoggingMngr.FireAuditLogEvent (AuditLog.ActionType.AddRecord, logOp);
			return bret;
		}
		
		
		String validateInput() 
		{
			
			// The non-ASCII checks apply only while the checkbox is on; with protection off, null
			// is returned and the boxes are ignored.
			if (cbLocalPassword.Checked) 
			{
				if (HasWideChar(this.tbNewPassword.Text))
				{
					return ResourceService.GetString("valid_password_msg");
				}
				if (HasWideChar(this.tbRetypePassword.Text))
				{
					return ResourceService.GetString("valid_password_msg");
				}
			}

			return null;
		}
		
		/// <summary>
		/// UTF-8 writes characters below 0x80 as one byte and all others as two or more, so the
		/// byte count equals the char count only for pure ASCII: "abc" gives 3 and 3, while "é"
		/// gives 2 bytes for 1 char.
		/// </summary>
		bool HasWideChar(string s)
		{
			// if the length of utf-8 string and the length of unicode string are not same, the string has non-ASCII char.
			return !(System.Text.Encoding.UTF8.GetBytes(s).Length == s.Length);			
		}
		
		void loadData()
		{			
			cbLocalPassword.Checked = Protection.ApplicationAuth.Instance.EnableLocalPassword;
			this.lbNewPassword.Enabled = cbLocalPassword.Checked;
			this.lbRetypePassword.Enabled = cbLocalPassword.Checked;
			this.tbNewPassword.Enabled = cbLocalPassword.Checked;
			this.tbRetypePassword.Enabled = cbLocalPassword.Checked;
			// Both boxes are filled with eight spaces when an enabled password fails the
			// AuthLocalPassword check shown here, or when the password is locked; the masked boxes
			// show these as eight password characters.
			if((cbLocalPassword.Checked == true && !Protection.ApplicationAuth.Instance.AuthLocalPassword("")) || Protection.ApplicationAuth.Instance.IsLocalPasswordLocked())
			{
				tbNewPassword.Text = "        ";
				tbRetypePassword.Text = "        ";
			}
			// This runs after the enabling above, so for a non-admin user every control ends up
			// disabled whatever the stored setting.
			if(!Protection.ApplicationAuth.IsAdminUser)
			{
				cbLocalPassword.Enabled = false;			
				this.lbNewPassword.Enabled = false;
				this.lbRetypePassword.Enabled = false;
				this.tbNewPassword.Enabled = false;
				this.tbRetypePassword.Enabled = false;	
			}
			// Setting Text above fires the TextChanged handlers, so the flag is reset here to make
			// a freshly loaded page count as unchanged.
			passwordTextChanged = false;
		}
		void cbLocalPassword_CheckedChanged(object sender, EventArgs e)
		{
			// Only the enabled state follows the checkbox; the box contents and the change flag
			// stay as they are.
			this.lbNewPassword.Enabled = cbLocalPassword.Checked;
			this.lbRetypePassword.Enabled = cbLocalPassword.Checked;
			this.tbNewPassword.Enabled = cbLocalPassword.Checked;
			this.tbRetypePassword.Enabled = cbLocalPassword.Checked;
			
		}
		void tbNewPassword_TextChanged(object sender, EventArgs e)
		{
			passwordTextChanged = true;
		}
		void tbRetypePassword_TextChanged(object sender, EventArgs e)
		{
			passwordTextChanged = true;
		}
		void tbNewPassword_Enter(object sender, EventArgs e)
		{
			// Entering or clicking a box selects all its text, so typing replaces the existing
			// content instead of appending to it.
			this.tbNewPassword.SelectAll();
		}
		void tbRetypePassword_Enter(object sender, EventArgs e)
		{
			this.tbRetypePassword.SelectAll();
		}
		void tbRetypePassword_Click(object sender, EventArgs e)
		{
			this.tbRetypePassword.SelectAll();
		}
		void tbNewPassword_Click(object sender, EventArgs e)
		{
			this.tbNewPassword.SelectAll();
		}
		void tbNewPassword_KeyDown(object sender, KeyEventArgs e)
		{
			// On the first key press before any change, the other box is cleared; that assignment
			// fires the other box's TextChanged handler and sets passwordTextChanged, so later key
			// presses leave it alone.
			if(!passwordTextChanged)
			{
				this.tbRetypePassword.Text = "";
			}
		}
		void tbRetypePassword_KeyDown(object sender, KeyEventArgs e)
		{
			// Does the same as the handler above, with the roles of the two boxes swapped.
			if(!passwordTextChanged)
				this.tbNewPassword.Text = "";
		}
		#endregion
	}
	/// <summary>
	/// Description of AuthenticationOptionNode.
	/// </summary>
	partial class AuthenticationOptionNode
	{
		
		#region Components
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is disposed only on explicit disposal, not when called from a finalizer.
			if(disposing) {
				if (components != null)	 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}
		
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuthenticationOptionNode));
			this.pnAuthentication = new CollapsiblePanel();
			this.pnlContent = new System.Windows.Forms.Panel();
			this.cbLocalPassword = new System.Windows.Forms.CheckBox();
			this.tbRetypePassword = new System.Windows.Forms.TextBox();
			this.lbNewPassword = new System.Windows.Forms.Label();
			this.lbRetypePassword = new System.Windows.Forms.Label();
			this.tbNewPassword = new System.Windows.Forms.TextBox();
			this.pnAuthentication.SuspendLayout();
			this.pnlContent.SuspendLayout();
			this.SuspendLayout();
			//
			// pnAuthentication
			//
			this.pnAuthentication.BackColor = System.Drawing.Color.White;
			this.pnAuthentication.Collapsed = false;
			this.pnAuthentication.Controls.Add(this.pnlContent);
			this.pnAuthentication.FocusedTitleColor = System.Drawing.Color.DeepSkyBlue;
			resources.ApplyResources(this.pnAuthentication, "pnAuthentication");
			this.pnAuthentication.Name = "pnAuthentication";
			this.pnAuthentication.TitleBackColor = System.Drawing.Color.AliceBlue;
			this.pnAuthentication.TitleForeColor = System.Drawing.SystemColors.ControlText;
			//
			// pnlContent
			//
			resources.ApplyResources(this.pnlContent, "pnlContent");
			this.pnlContent.Controls.Add(this.cbLocalPassword);
			this.pnlContent.Controls.Add(this.tbRetypePassword);
			this.pnlContent.Controls.Add(this.lbNewPassword);
			this.pnlContent.Controls.Add(this.lbRetypePassword);
			this.pnlContent.Controls.Add(this.tbNewPassword);
			this.pnlContent.Name = "pnlContent";
			//
			// cbLocalPassword
			//
			resources.ApplyResources(this.cbLocalPassword, "cbLocalPassword");
			this.cbLocalPassword.Name = "cbLocalPassword";
			this.cbLocalPassword.UseVisualStyleBackColor = true;
			this.cbLocalPassword.CheckedChanged += new System.EventHandler(this.cbLocalPassword_CheckedChanged);
			//
			// tbRetypePassword
			//
			resources.ApplyResources(this.tbRetypePassword, "tbRetypePassword");
			this.tbRetypePassword.Name = "tbRetypePassword";
			this.tbRetypePassword.UseSystemPasswordChar = true;
			this.tbRetypePassword.TextChanged += new System.EventHandler(this.tbRetypePassword_TextChanged);
			this.tbRetypePassword.Click += new System.EventHandler(this.tbRetypePassword_Click);
			this.tbRetypePassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbRetypePassword_KeyDown);
			this.tbRetypePassword.Enter += new System.EventHandler(this.tbRetypePassword_Enter);
			//
			// lbNewPassword
			//
			resources.ApplyResources(this.lbNewPassword, "lbNewPassword");
			this.lbNewPassword.Name = "lbNewPassword";
			//
			// lbRetypePassword
			//
			resources.ApplyResources(this.lbRetypePassword, "lbRetypePassword");
			this.lbRetypePassword.Name = "lbRetypePassword";
			//
			// tbNewPassword
			//
			resources.ApplyResources(this.tbNewPassword, "tbNewPassword");
			this.tbNewPassword.Name = "tbNewPassword";
			this.tbNewPassword.UseSystemPasswordChar = true;
			this.tbNewPassword.TextChanged += new System.EventHandler(this.tbNewPassword_TextChanged);
			this.tbNewPassword.Click += new System.EventHandler(this.tbNewPassword_Click);
			this.tbNewPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbNewPassword_KeyDown);
			this.tbNewPassword.Enter += new System.EventHandler(this.tbNewPassword_Enter);
			//
			// AuthenticationOptionNode
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.pnAuthentication);
			this.Name = "AuthenticationOptionNode";
			resources.ApplyResources(this, "$this");			
			this.pnAuthentication.ResumeLayout(false);
			this.pnAuthentication.PerformLayout();
			this.pnlContent.ResumeLayout(false);
			this.pnlContent.PerformLayout();
			this.ResumeLayout(false);
		}
		
		#endregion
		private System.ComponentModel.IContainer components;
		private CollapsiblePanel pnAuthentication;
		private System.Windows.Forms.Label lbRetypePassword;
		private System.Windows.Forms.Label lbNewPassword;
		private System.Windows.Forms.TextBox tbRetypePassword;
		private System.Windows.Forms.TextBox tbNewPassword;
		private System.Windows.Forms.CheckBox cbLocalPassword;
		private System.Windows.Forms.Panel pnlContent;
	}
}
