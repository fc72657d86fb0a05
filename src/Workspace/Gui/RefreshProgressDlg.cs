using System;
using System.Windows.Forms;

namespace Fenvevo.Core.Workspace.Gui
{
	/// <summary>
	/// Progress dialog of a workspace refresh, with a Cancel button once EnableCancelBtn has given
	/// it the job's cancel handler.
	/// </summary>
	public class RefreshProgressDlg : ProgressDlg
	{
		#region Delegates

		/// <summary>
		/// Asks the job to cancel; true when it is being cancelled.
		/// </summary>
		public delegate bool JobCancelledDelegate();

		#endregion

		#region Private Fields

		private System.Windows.Forms.Button btnCancel;
		private JobCancelledDelegate jobCancelled = null;

		#endregion

		#region Constructors

		public RefreshProgressDlg()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Shows the Cancel button, which then calls jobCancelledHandler.
		/// </summary>
		public void EnableCancelBtn(JobCancelledDelegate jobCancelledHandler)
		{
			jobCancelled = jobCancelledHandler;
			btnCancel.Visible = true;
			btnCancel.Enabled = true;
		}

		#endregion

		#region Event Handlers

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// A job that goes on after the question keeps the button; a cancelled one cannot be
			// cancelled twice.
			if (jobCancelled != null && jobCancelled())
			{
				btnCancel.Enabled = false;
			}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RefreshProgressDlg));
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// RefreshProgressDlg
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnCancel);
			this.Name = "RefreshProgressDlg";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
