using System;
using System.Windows.Forms;

namespace Fenvevo.Core.Workspace.Gui
{
	/// <summary>
	/// Modal dialog with a progress bar, shown while a workspace job runs on a background worker.
	/// The caller sets the title and closes it when the job ends.
	/// </summary>
	public class ProgressDlg : Form
	{
		#region Private Fields

		private System.ComponentModel.IContainer components = null;
		protected System.Windows.Forms.ProgressBar progressBar;

		#endregion

		#region Constructors

		public ProgressDlg()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Shows the progress in percent; values outside 0 to 100 are clamped.
		/// </summary>
		public void SetProgress(int iPercent)
		{
			progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, iPercent));
		}

		#endregion

		#region Components/Dispose

		protected override void Dispose(bool disposing)
		{
			// A worker's completion handler disposes the dialog inside its own ShowDialog; under
			// Mono that ShowDialog then never returns and the next message box is not shown.
			// Until ShowDialog has returned the call only closes it; the caller's using block
			// disposes it afterwards.
			if (disposing && Modal)
			{
				Close();
				return;
			}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressDlg));
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			// 
			// ProgressDlg
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressDlg";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
