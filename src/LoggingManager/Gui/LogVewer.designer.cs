namespace Fenvevo.Core.LoggingManager.Gui
{
	partial class LogVewer
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panelControl;
		private System.Windows.Forms.Label labelSelectedCounter;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.DataGridView dataGridViewAuditLog;
		private System.Windows.Forms.ToolStrip tsAudit;
		private System.Windows.Forms.ToolStripButton toolStripButtonExport;
		private System.Windows.Forms.ToolStripButton tsbRefresh;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonSearch;
		private System.Windows.Forms.ToolStripTextBox tsSearchText;
		private System.Windows.Forms.ToolStripComboBox tsSearchField;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.SaveFileDialog exportFileDialog;
		private System.Windows.Forms.Panel panel2;
		private Fenvevo.Core.LoggingManager.Progress progress;

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogVewer));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tsAudit = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
			this.tsbRefresh = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonSearch = new System.Windows.Forms.ToolStripButton();
			this.tsSearchText = new System.Windows.Forms.ToolStripTextBox();
			this.tsSearchField = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.panelControl = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.progress = new Fenvevo.Core.LoggingManager.Progress();
			this.labelSelectedCounter = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.dataGridViewAuditLog = new System.Windows.Forms.DataGridView();
			this.exportFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.panel1.SuspendLayout();
			this.tsAudit.SuspendLayout();
			this.panelControl.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewAuditLog)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.tsAudit);
			this.panel1.Name = "panel1";
			// 
			// tsAudit
			// 
			this.tsAudit.BackColor = System.Drawing.Color.White;
			this.tsAudit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonExport,
            this.tsbRefresh,
            this.toolStripSeparator1,
            this.toolStripButtonSearch,
            this.tsSearchText,
            this.tsSearchField,
            this.toolStripSeparator2});
			resources.ApplyResources(this.tsAudit, "tsAudit");
			this.tsAudit.Name = "tsAudit";
			// 
			// toolStripButtonExport
			// 
			this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
			this.toolStripButtonExport.Name = "toolStripButtonExport";
			this.toolStripButtonExport.Click += new System.EventHandler(this.ToolStripButtonExportClick);
			// 
			// tsbRefresh
			// 
			this.tsbRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.tsbRefresh, "tsbRefresh");
			this.tsbRefresh.Name = "tsbRefresh";
			this.tsbRefresh.Click += new System.EventHandler(this.TsbRefreshClick);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonSearch
			// 
			this.toolStripButtonSearch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonSearch, "toolStripButtonSearch");
			this.toolStripButtonSearch.Name = "toolStripButtonSearch";
			this.toolStripButtonSearch.Click += new System.EventHandler(this.ToolStripButtonSearchClick);
			// 
			// tsSearchText
			// 
			this.tsSearchText.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tsSearchText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tsSearchText.Name = "tsSearchText";
			resources.ApplyResources(this.tsSearchText, "tsSearchText");
			this.tsSearchText.TextChanged += new System.EventHandler(this.TsSearchTextTextChanged);
			// 
			// tsSearchField
			// 
			this.tsSearchField.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tsSearchField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.tsSearchField, "tsSearchField");
			this.tsSearchField.Name = "tsSearchField";
			this.tsSearchField.SelectedIndexChanged += new System.EventHandler(this.TsSearchFieldSelectedIndexChanged);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// panelControl
			// 
			resources.ApplyResources(this.panelControl, "panelControl");
			this.panelControl.Controls.Add(this.panel2);
			this.panelControl.Controls.Add(this.labelSelectedCounter);
			this.panelControl.Controls.Add(this.buttonCancel);
			this.panelControl.Name = "panelControl";
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Controls.Add(this.progress);
			this.panel2.Name = "panel2";
			// 
			// progress
			// 
			this.progress.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.progress, "progress");
			this.progress.Name = "progress";
			// 
			// labelSelectedCounter
			// 
			resources.ApplyResources(this.labelSelectedCounter, "labelSelectedCounter");
			this.labelSelectedCounter.Name = "labelSelectedCounter";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// dataGridViewAuditLog
			// 
			this.dataGridViewAuditLog.AllowUserToAddRows = false;
			this.dataGridViewAuditLog.AllowUserToDeleteRows = false;
			this.dataGridViewAuditLog.AllowUserToOrderColumns = true;
			this.dataGridViewAuditLog.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(2, 1, 2, 2);
			this.dataGridViewAuditLog.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewAuditLog.BackgroundColor = System.Drawing.Color.White;
			this.dataGridViewAuditLog.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.Gainsboro;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewAuditLog.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridViewAuditLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewAuditLog.DefaultCellStyle = dataGridViewCellStyle3;
			resources.ApplyResources(this.dataGridViewAuditLog, "dataGridViewAuditLog");
			this.dataGridViewAuditLog.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataGridViewAuditLog.GridColor = System.Drawing.Color.LightGray;
			this.dataGridViewAuditLog.Name = "dataGridViewAuditLog";
			this.dataGridViewAuditLog.ReadOnly = true;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewAuditLog.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
			this.dataGridViewAuditLog.RowHeadersVisible = false;
			this.dataGridViewAuditLog.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
			dataGridViewCellStyle5.BackColor = System.Drawing.Color.AliceBlue;
			dataGridViewCellStyle5.Padding = new System.Windows.Forms.Padding(2, 1, 2, 2);
			this.dataGridViewAuditLog.RowsDefaultCellStyle = dataGridViewCellStyle5;
			this.dataGridViewAuditLog.RowTemplate.Height = 23;
			this.dataGridViewAuditLog.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewAuditLog.ShowCellErrors = false;
			this.dataGridViewAuditLog.ShowEditingIcon = false;
			this.dataGridViewAuditLog.ShowRowErrors = false;
			this.dataGridViewAuditLog.StandardTab = true;
			this.dataGridViewAuditLog.SelectionChanged += new System.EventHandler(this.DataGridViewAuditLogSelectionChanged);
			// 
			// exportFileDialog
			// 
			this.exportFileDialog.CheckPathExists = false;
			this.exportFileDialog.FileName = "AuditLog.csv";
			resources.ApplyResources(this.exportFileDialog, "exportFileDialog");
			// 
			// LogVewer
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataGridViewAuditLog);
			this.Controls.Add(this.panelControl);
			this.Controls.Add(this.panel1);
			this.Name = "LogVewer";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LogViewerFormClosing);
			this.Shown += new System.EventHandler(this.LogViewerShown);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AuditLogReportsDlgHelpRequested);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.tsAudit.ResumeLayout(false);
			this.tsAudit.PerformLayout();
			this.panelControl.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGridViewAuditLog)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
