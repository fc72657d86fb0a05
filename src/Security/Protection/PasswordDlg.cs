/*
 * A modal start-password prompt that masks what is typed, takes its caption from the product
 * label, and returns OK or Cancel through the two buttons, which Enter and Esc also trigger. The
 * caller reads Password after ShowDialog returns.
 */
using System.Windows.Forms;
using Fenvevo.Core.Services.Configuration;

namespace Fenvevo.Core.Security.Protection
{
	/// <summary>
	/// The start password prompt of <see cref="ApplicationAuth.AuthCurrentUser"/>.
	/// </summary>
	internal class PasswordDlg : Form
	{
		#region Constructor
		public PasswordDlg()
		{
			InitializeComponent();
			// This runs after InitializeComponent, so the product label replaces the caption that
			// ApplyResources loaded.
			this.Text = Configuration.ProductLabel;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the typed password.
		/// </summary>
		public string Password
		{
			get { return tbPassword.Text; }
		}
		#endregion

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components = null;
		private Label lblPassword;
		private TextBox tbPassword;
		private Button btnOK;
		private Button btnCancel;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordDlg));
			this.lblPassword = new System.Windows.Forms.Label();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// lblPassword
			//
			resources.ApplyResources(this.lblPassword, "lblPassword");
			this.lblPassword.Name = "lblPassword";
			//
			// tbPassword
			//
			resources.ApplyResources(this.tbPassword, "tbPassword");
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.UseSystemPasswordChar = true;
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			// PasswordDlg
			//
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tbPassword);
			this.Controls.Add(this.lblPassword);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PasswordDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
