namespace Fenvevo.Core.Manager
{
    partial class UpdateSettingsOptionNode
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateSettingsOptionNode));
            this.settingsPanel = new Fenvevo.Core.Common.Gui.CollapsiblePanel();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.lblAddress = new System.Windows.Forms.Label();
            this.txbUpdateWebsite = new System.Windows.Forms.TextBox();
            this.settingsPanel.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // settingsPanel
            // 
            this.settingsPanel.BackColor = System.Drawing.Color.White;
            this.settingsPanel.Collapsed = false;
            this.settingsPanel.Controls.Add(this.pnlContent);
            this.settingsPanel.FocusedTitleColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.settingsPanel, "settingsPanel");
            this.settingsPanel.Name = "settingsPanel";
            this.settingsPanel.TitleBackColor = System.Drawing.Color.AliceBlue;
            this.settingsPanel.TitleForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // pnlContent
            // 
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.Controls.Add(this.lblAddress);
            this.pnlContent.Controls.Add(this.txbUpdateWebsite);
            this.pnlContent.Name = "pnlContent";
            // 
            // lblAddress
            // 
            resources.ApplyResources(this.lblAddress, "lblAddress");
            this.lblAddress.Name = "lblAddress";
            // 
            // txbUpdateWebsite
            // 
            resources.ApplyResources(this.txbUpdateWebsite, "txbUpdateWebsite");
            this.txbUpdateWebsite.Name = "txbUpdateWebsite";
            // 
            // UpdateSettingsOptionNode
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.settingsPanel);
            this.Name = "UpdateSettingsOptionNode";
            resources.ApplyResources(this, "$this");
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox txbUpdateWebsite;
        private System.Windows.Forms.Label lblAddress;
        private Common.Gui.CollapsiblePanel settingsPanel;
        private System.Windows.Forms.Panel pnlContent;
    }
}
