namespace Fenvevo.Core.LoggingManager
{
	partial class LogManagementSettings
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogManagementSettings));
			this.dlgExportFile = new System.Windows.Forms.SaveFileDialog();
			this.pnPolling = new Fenvevo.Core.Common.Gui.CollapsiblePanel();
			this.pnlContent = new System.Windows.Forms.Panel();
			this.pnlExportSettings = new System.Windows.Forms.Panel();
			this.labelDays = new System.Windows.Forms.Label();
			this.numericExpirationPeriod = new System.Windows.Forms.NumericUpDown();
			this.labelExpPeriod = new System.Windows.Forms.Label();
			this.pnlExport = new System.Windows.Forms.Panel();
			this.lblExportPath = new System.Windows.Forms.Label();
			this.tbFilePath = new System.Windows.Forms.TextBox();
			this.btSelect = new System.Windows.Forms.Button();
			this.chbEnableExport = new System.Windows.Forms.CheckBox();
			this.pnPolling.SuspendLayout();
			this.pnlContent.SuspendLayout();
			this.pnlExportSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericExpirationPeriod)).BeginInit();
			this.pnlExport.SuspendLayout();
			this.SuspendLayout();
			// 
			// dlgExportFile
			// 
			resources.ApplyResources(this.dlgExportFile, "dlgExportFile");
			// 
			// pnPolling
			// 
			this.pnPolling.BackColor = System.Drawing.Color.White;
			this.pnPolling.Collapsed = false;
			this.pnPolling.Controls.Add(this.pnlContent);
			this.pnPolling.FocusedTitleColor = System.Drawing.Color.DeepSkyBlue;
			resources.ApplyResources(this.pnPolling, "pnPolling");
			this.pnPolling.Name = "pnPolling";
			this.pnPolling.TitleBackColor = System.Drawing.Color.AliceBlue;
			this.pnPolling.TitleForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// pnlContent
			// 
			resources.ApplyResources(this.pnlContent, "pnlContent");
			this.pnlContent.Controls.Add(this.pnlExportSettings);
			this.pnlContent.Name = "pnlContent";
			// 
			// pnlExportSettings
			// 
			this.pnlExportSettings.Controls.Add(this.labelDays);
			this.pnlExportSettings.Controls.Add(this.numericExpirationPeriod);
			this.pnlExportSettings.Controls.Add(this.labelExpPeriod);
			this.pnlExportSettings.Controls.Add(this.pnlExport);
			this.pnlExportSettings.Controls.Add(this.chbEnableExport);
			resources.ApplyResources(this.pnlExportSettings, "pnlExportSettings");
			this.pnlExportSettings.Name = "pnlExportSettings";
			// 
			// labelDays
			// 
			resources.ApplyResources(this.labelDays, "labelDays");
			this.labelDays.Name = "labelDays";
			// 
			// numericExpirationPeriod
			// 
			resources.ApplyResources(this.numericExpirationPeriod, "numericExpirationPeriod");
			this.numericExpirationPeriod.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
			this.numericExpirationPeriod.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numericExpirationPeriod.Name = "numericExpirationPeriod";
			this.numericExpirationPeriod.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// labelExpPeriod
			// 
			resources.ApplyResources(this.labelExpPeriod, "labelExpPeriod");
			this.labelExpPeriod.Name = "labelExpPeriod";
			// 
			// pnlExport
			// 
			this.pnlExport.Controls.Add(this.lblExportPath);
			this.pnlExport.Controls.Add(this.tbFilePath);
			this.pnlExport.Controls.Add(this.btSelect);
			resources.ApplyResources(this.pnlExport, "pnlExport");
			this.pnlExport.Name = "pnlExport";
			// 
			// lblExportPath
			// 
			resources.ApplyResources(this.lblExportPath, "lblExportPath");
			this.lblExportPath.Name = "lblExportPath";
			// 
			// tbFilePath
			// 
			resources.ApplyResources(this.tbFilePath, "tbFilePath");
			this.tbFilePath.Name = "tbFilePath";
			this.tbFilePath.ReadOnly = true;
			// 
			// btSelect
			// 
			resources.ApplyResources(this.btSelect, "btSelect");
			this.btSelect.Name = "btSelect";
			this.btSelect.UseVisualStyleBackColor = true;
			this.btSelect.Click += new System.EventHandler(this.btSelect_Click);
			// 
			// chbEnableExport
			// 
			resources.ApplyResources(this.chbEnableExport, "chbEnableExport");
			this.chbEnableExport.Checked = true;
			this.chbEnableExport.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbEnableExport.Name = "chbEnableExport";
			this.chbEnableExport.UseVisualStyleBackColor = true;
			this.chbEnableExport.CheckedChanged += new System.EventHandler(this.chbEnableExport_CheckedChanged);
			// 
			// LogManagementSettings
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.pnPolling);
			this.Name = "LogManagementSettings";
			resources.ApplyResources(this, "$this");
			this.pnPolling.ResumeLayout(false);
			this.pnPolling.PerformLayout();
			this.pnlContent.ResumeLayout(false);
			this.pnlExportSettings.ResumeLayout(false);
			this.pnlExportSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericExpirationPeriod)).EndInit();
			this.pnlExport.ResumeLayout(false);
			this.pnlExport.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel pnlExportSettings;
		private System.Windows.Forms.CheckBox chbEnableExport;
		private Fenvevo.Core.Common.Gui.CollapsiblePanel pnPolling;
		private System.Windows.Forms.Panel pnlContent;
		private System.Windows.Forms.SaveFileDialog dlgExportFile;
		private System.Windows.Forms.Panel pnlExport;
		private System.Windows.Forms.Label lblExportPath;
		private System.Windows.Forms.TextBox tbFilePath;
		private System.Windows.Forms.Button btSelect;
		private System.Windows.Forms.Label labelDays;
		private System.Windows.Forms.NumericUpDown numericExpirationPeriod;
		private System.Windows.Forms.Label labelExpPeriod;
	}
}
