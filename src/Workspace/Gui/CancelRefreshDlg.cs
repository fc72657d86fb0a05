/*
 * Modal prompt shown while a workspace refresh is paused after the user asks to cancel it. It is
 * built around the RefreshBackgroundWorker it receives: Continue closes the prompt and resumes
 * that worker, Quit turns off the RestartApplication setting and exits the application, and the
 * open and new workspace buttons hand off to WorkspaceManager. The caller suspends the worker
 * before showing the prompt, and only Continue resumes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Workspace.Migration;

namespace Fenvevo.Core.Workspace.Gui
{
    public class CancelRefreshDlg : Form
    {
        private System.ComponentModel.IContainer components = null;
        private RefreshBackgroundWorker bgwRefresh;
        private System.Windows.Forms.Button buttonOpenWS;
        private System.Windows.Forms.Button buttonNewWS;
        private System.Windows.Forms.Button buttonContinueRefresh;
        private System.Windows.Forms.Button buttonQuitApp;
        private System.Windows.Forms.Label labelCancelRefresh;

        public CancelRefreshDlg(RefreshBackgroundWorker workerRefresh)
        {
            InitializeComponent();
            // Kept so Continue can resume the same worker that the caller suspended before showing
            // this prompt.
            bgwRefresh = workerRefresh;
            this.labelCancelRefresh.Text = string.Format(ResourceService.GetString("label_refresh_ws_cancelled"),
                                    Configuration.ProductLabel);
            // we are not using new/open workspace buttons in command line mode
            if (Configuration.CommandLine)
            {
                this.buttonNewWS.Visible = false;
                this.buttonOpenWS.Visible = false;
            }
        }

        private void buttonOpenWS_Click(object sender, EventArgs e)
        {
            // Opens a workspace but leaves this prompt open and the worker suspended.
            WorkspaceManager.Instance.OpenWorkspace(null);
        }

        private void buttonNewWS_Click(object sender, EventArgs e)
        {
            WorkspaceManager.Instance.NewWorkspace(null, null);
        }

        private void buttonContinueRefresh_Click(object sender, EventArgs e)
        {
            // Resume undoes the Suspend made in RefreshWorkspace.CancelledRefresh; without it the
            // refresh would stay paused.
            this.Close();
            bgwRefresh.Resume();
        }

        private void buttonQuitApp_Click(object sender, EventArgs e)
        {
            // Cleared before exit so the application is not restarted. Application.Exit then
            // closes open forms, including the progress dialog, whose FormClosing handler in
            // RefreshWorkspace.StartRefresh reacts to this exit call.
            PropertyService.Set<bool>("RestartApplication", false);
            Application.Exit();
        }

        #region Components/Dispose

        protected override void Dispose(bool disposing)
        {
            // Designer-created components are disposed only on an explicit Dispose, not from the
            // finalizer.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CancelRefreshDlg));
            this.buttonOpenWS = new System.Windows.Forms.Button();
            this.buttonNewWS = new System.Windows.Forms.Button();
            this.buttonContinueRefresh = new System.Windows.Forms.Button();
            this.buttonQuitApp = new System.Windows.Forms.Button();
            this.labelCancelRefresh = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonOpenWS
            // 
            resources.ApplyResources(this.buttonOpenWS, "buttonOpenWS");
            this.buttonOpenWS.Name = "buttonOpenWS";
            this.buttonOpenWS.UseVisualStyleBackColor = true;
            this.buttonOpenWS.Click += new System.EventHandler(this.buttonOpenWS_Click);
            // 
            // buttonNewWS
            // 
            resources.ApplyResources(this.buttonNewWS, "buttonNewWS");
            this.buttonNewWS.Name = "buttonNewWS";
            this.buttonNewWS.UseVisualStyleBackColor = true;
            this.buttonNewWS.Click += new System.EventHandler(this.buttonNewWS_Click);
            // 
            // buttonContinueRefresh
            // 
            resources.ApplyResources(this.buttonContinueRefresh, "buttonContinueRefresh");
            this.buttonContinueRefresh.Name = "buttonContinueRefresh";
            this.buttonContinueRefresh.UseVisualStyleBackColor = true;
            this.buttonContinueRefresh.Click += new System.EventHandler(this.buttonContinueRefresh_Click);
            // 
            // buttonQuitApp
            // 
            resources.ApplyResources(this.buttonQuitApp, "buttonQuitApp");
            this.buttonQuitApp.Name = "buttonQuitApp";
            this.buttonQuitApp.UseVisualStyleBackColor = true;
            this.buttonQuitApp.Click += new System.EventHandler(this.buttonQuitApp_Click);
            // 
            // labelCancelRefresh
            // 
            resources.ApplyResources(this.labelCancelRefresh, "labelCancelRefresh");
            this.labelCancelRefresh.Name = "labelCancelRefresh";
            // 
            // CancelRefreshDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.labelCancelRefresh);
            this.Controls.Add(this.buttonQuitApp);
            this.Controls.Add(this.buttonContinueRefresh);
            this.Controls.Add(this.buttonNewWS);
            this.Controls.Add(this.buttonOpenWS);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CancelRefreshDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
