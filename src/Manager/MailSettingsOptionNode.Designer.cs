namespace Fenvevo.Core.Manager
{
    partial class MailSettingsOptionNode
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MailSettingsOptionNode));
            this.settingsPanel = new Fenvevo.Core.Common.Gui.CollapsiblePanel();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.cmbSecurity = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblTestMsg = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblHost = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txbSenderAddress = new System.Windows.Forms.TextBox();
            this.txbUserId = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblSenderAddress = new System.Windows.Forms.Label();
            this.txbHost = new System.Windows.Forms.TextBox();
            this.lblSenderName = new System.Windows.Forms.Label();
            this.txbSenderName = new System.Windows.Forms.TextBox();
            this.txbPort = new Fenvevo.Core.Common.Gui.NumericTextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.cbRequireAuthentication = new System.Windows.Forms.CheckBox();
            this.txbPassword = new System.Windows.Forms.TextBox();
            this.lblUserId = new System.Windows.Forms.Label();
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
            this.settingsPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.settingsPanel_Paint);
            // 
            // pnlContent
            // 
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.Controls.Add(this.cmbSecurity);
            this.pnlContent.Controls.Add(this.label4);
            this.pnlContent.Controls.Add(this.lblTestMsg);
            this.pnlContent.Controls.Add(this.label1);
            this.pnlContent.Controls.Add(this.label2);
            this.pnlContent.Controls.Add(this.lblHost);
            this.pnlContent.Controls.Add(this.label3);
            this.pnlContent.Controls.Add(this.txbSenderAddress);
            this.pnlContent.Controls.Add(this.txbUserId);
            this.pnlContent.Controls.Add(this.btnTest);
            this.pnlContent.Controls.Add(this.lblPassword);
            this.pnlContent.Controls.Add(this.lblSenderAddress);
            this.pnlContent.Controls.Add(this.txbHost);
            this.pnlContent.Controls.Add(this.lblSenderName);
            this.pnlContent.Controls.Add(this.txbSenderName);
            this.pnlContent.Controls.Add(this.txbPort);
            this.pnlContent.Controls.Add(this.lblPort);
            this.pnlContent.Controls.Add(this.cbRequireAuthentication);
            this.pnlContent.Controls.Add(this.txbPassword);
            this.pnlContent.Controls.Add(this.lblUserId);
            this.pnlContent.Name = "pnlContent";
            // 
            // cmbSecurity
            // 
            this.cmbSecurity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSecurity.FormattingEnabled = true;
            this.cmbSecurity.Items.AddRange(new object[] {
            resources.GetString("cmbSecurity.Items"),
            resources.GetString("cmbSecurity.Items1"),
            resources.GetString("cmbSecurity.Items2")});
            resources.ApplyResources(this.cmbSecurity, "cmbSecurity");
            this.cmbSecurity.Name = "cmbSecurity";
            this.cmbSecurity.SelectedIndexChanged += new System.EventHandler(this.cmbSecurity_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblTestMsg
            // 
            resources.ApplyResources(this.lblTestMsg, "lblTestMsg");
            this.lblTestMsg.Name = "lblTestMsg";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblHost
            // 
            resources.ApplyResources(this.lblHost, "lblHost");
            this.lblHost.Name = "lblHost";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txbSenderAddress
            // 
            resources.ApplyResources(this.txbSenderAddress, "txbSenderAddress");
            this.txbSenderAddress.Name = "txbSenderAddress";
            // 
            // txbUserId
            // 
            resources.ApplyResources(this.txbUserId, "txbUserId");
            this.txbUserId.Name = "txbUserId";
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, "btnTest");
            this.btnTest.Name = "btnTest";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblSenderAddress
            // 
            resources.ApplyResources(this.lblSenderAddress, "lblSenderAddress");
            this.lblSenderAddress.Name = "lblSenderAddress";
            // 
            // txbHost
            // 
            resources.ApplyResources(this.txbHost, "txbHost");
            this.txbHost.Name = "txbHost";
            // 
            // lblSenderName
            // 
            resources.ApplyResources(this.lblSenderName, "lblSenderName");
            this.lblSenderName.Name = "lblSenderName";
            // 
            // txbSenderName
            // 
            resources.ApplyResources(this.txbSenderName, "txbSenderName");
            this.txbSenderName.Name = "txbSenderName";
            // 
            // txbPort
            // 
            resources.ApplyResources(this.txbPort, "txbPort");
            this.txbPort.Name = "txbPort";
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // cbRequireAuthentication
            // 
            resources.ApplyResources(this.cbRequireAuthentication, "cbRequireAuthentication");
            this.cbRequireAuthentication.Name = "cbRequireAuthentication";
            this.cbRequireAuthentication.UseVisualStyleBackColor = true;
            this.cbRequireAuthentication.CheckedChanged += new System.EventHandler(this.cbRequireAuthentication_CheckedChanged);
            // 
            // txbPassword
            // 
            resources.ApplyResources(this.txbPassword, "txbPassword");
            this.txbPassword.Name = "txbPassword";
            this.txbPassword.UseSystemPasswordChar = true;
            // 
            // lblUserId
            // 
            resources.ApplyResources(this.lblUserId, "lblUserId");
            this.lblUserId.Name = "lblUserId";
            // 
            // MailSettingsOptionNode
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.settingsPanel);
            this.Name = "MailSettingsOptionNode";
            resources.ApplyResources(this, "$this");
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox txbHost;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblHost;
        private Common.Gui.CollapsiblePanel settingsPanel;
        private Common.Gui.NumericTextBox txbPort;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel pnlContent;
        private System.Windows.Forms.Label lblTestMsg;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txbSenderAddress;
        private System.Windows.Forms.TextBox txbUserId;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblSenderAddress;
        private System.Windows.Forms.Label lblSenderName;
        private System.Windows.Forms.TextBox txbSenderName;
        private System.Windows.Forms.CheckBox cbRequireAuthentication;
        private System.Windows.Forms.TextBox txbPassword;
        private System.Windows.Forms.Label lblUserId;
        private System.Windows.Forms.ComboBox cmbSecurity;
        private System.Windows.Forms.Label label4;
    }
}
