/*
 * Lists the operations the user can start from the command console when no -o was given. The list
 * is filled once in the constructor from the registered launchers. A parallel list of registry
 * keys lets a selected row index map back to its launcher. Running an operation hides the dialog
 * and launches it with a fresh LauncherAppContext. It then pumps messages until that context
 * reports no open forms and shows the dialog again; closing the dialog ends the application.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

using System.Collections.Generic;
using Fenvevo.Core.Launcher;

using Fenvevo.Core.Services.Configuration;
using log4net;
using Fenvevo.Core.Main.Resources;

namespace Fenvevo.Core.CmdConsole.Gui
{
	/// <summary>
	/// This class shows a dialog for user to select the command to start.
	/// </summary>
	public class OperationPanelDlg : Form
	{
        #region Data members

        /// <summary>
        /// Holds LaunchPad keys in the same order as the listBoxOperations rows; both are always
        /// added together so the indices stay aligned.
        /// </summary>
        private ArrayList operationNames = new ArrayList();
        Dictionary<String, String[]> args;
        private ILog logger = LogManager.GetLogger("fenvevo.log");

        #endregion

        #region Constructor

        public OperationPanelDlg(Dictionary<String, String[]> args)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            if (Configuration.Oem)
            {
                Icon = StringResource.oem;
            }
            else
            {
                Icon = StringResource.kmicon;
            }

            this.args = args;

            FillOperations(args);	
		}

        private void FillOperations(Dictionary<String, String[]> args)
        {
            foreach (KeyValuePair<String, ILauncher> lp in LaunchPad.Instance.Launchers)
            {
                ILauncher launcher = lp.Value;

                // A launcher is listed only if it has a translated name and accepts the current
                // arguments, so launchers whose TranslatedName is null, such as
                // CmdConsoleLauncher, never appear.
                if ((!String.IsNullOrEmpty(launcher.TranslatedName)) && (String.IsNullOrEmpty(launcher.ValidateParam(args))))
                {
                    if (args.ContainsKey("a"))
                    {
                        // With an address, only launchers that support the first -a value are
                        // offered, whatever their Type.
                        if (launcher.Supported((args["a"])[0]))
                        {
                            listBoxOperations.Items.Add(launcher.TranslatedName);
                            operationNames.Add(lp.Key);
                        }
                    }
                    else
                    {
                        // Without an address, only MultiDevice launchers are offered; SingleDevice
                        // and InternalOperation ones are hidden.
                        if (launcher.Type == OperationType.MultiDevice)
                        {
                            listBoxOperations.Items.Add(launcher.TranslatedName);
                            operationNames.Add(lp.Key);
                        }
                    }
                }
            }

            if (listBoxOperations.Items.Count > 0)
            {
                // Preselecting the first row lets Run work immediately; an empty list leaves
                // SelectedIndex at -1, which buttonRun_Click ignores.
                listBoxOperations.SelectedIndex = 0;
            }
        }
		#endregion

		#region Methods

        private void buttonClose_Click(System.Object sender, System.EventArgs e)
        {
            Close();
        }

        private void buttonRun_Click(System.Object sender, System.EventArgs e)
        {
            if (listBoxOperations.SelectedIndex < 0)
            {
                return;
            }

            String[] operationArray = new String[1];
            // The row index picks the key from operationNames, because the list box holds only
            // translated names.
            operationArray[0] = (String)operationNames[listBoxOperations.SelectedIndex];

            // start the Operation UI
            Hide();

            // A null operation list makes the constructor launch nothing; the chosen launcher gets
            // this context and may raise FormCount for the windows it opens.
            LauncherAppContext appContext = new LauncherAppContext(null, LaunchPad.Instance.Launchers, args);

            logger.DebugFormat("Trying to launch operation: {0}", operationArray[0]);
            String errMsg = LaunchPad.Instance.Launchers[operationArray[0].ToLowerInvariant()].Launch(args, appContext);

            if (!String.IsNullOrEmpty(errMsg))
            {
                logger.DebugFormat("Error during launching operation: {0}  Error: {1}", operationArray[0], errMsg);

                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(null, String.Format(errMsg),
                            Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(null, String.Format(errMsg),
                            Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // DoEvents keeps the launched forms responsive while waiting; if the launcher never
            // raised FormCount, the loop is skipped and the dialog reappears at once.
            while (appContext.FormCount > 0)
            {
                Application.DoEvents();
            }

            Show();
        }

        private void OperationPanelDlg_Closed(object sender, EventArgs e)
        {
            // This ends the Application.Run loop that CmdConsoleLauncher started for the dialog.
            Application.Exit();
        }
        #region Windows GUI Generated Code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox listBoxOperations;
		private System.Windows.Forms.Button buttonRun;
		private System.Windows.Forms.Button buttonClose;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Form designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OperationPanelDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.listBoxOperations = new System.Windows.Forms.ListBox();
            this.buttonRun = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // listBoxOperations
            // 
            this.listBoxOperations.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxOperations, "listBoxOperations");
            this.listBoxOperations.Name = "listBoxOperations";
            // 
            // buttonRun
            // 
            resources.ApplyResources(this.buttonRun, "buttonRun");
            this.buttonRun.Name = "buttonRun";
            this.buttonRun.UseVisualStyleBackColor = true;
            this.buttonRun.Click += new System.EventHandler(this.buttonRun_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // OperationPanelDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonRun);
            this.Controls.Add(this.listBoxOperations);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OperationPanelDlg";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OperationPanelDlg_Closed);
            this.ResumeLayout(false);

        }
		#endregion

        #endregion
    }
}
