/*
 * Builds a settings dialog whose sections come from the add-in tree path
 * "/Fenvevo/Workbench/OptionsDialog", each child item being an option node. Every node whose tree
 * node carries a collapsible panel in its Tag gets that panel stacked vertically in a white
 * properties panel and collapsed. The OK button asks every node to save and closes only if all
 * succeed. Cancel just closes, and F1 opens a help topic.
 */
#pragma warning disable 1591


namespace Fenvevo.Core.Workbench.Gui {
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using ICSharpCode.Core;
	using System.ComponentModel;

	public class OptionsDialog : System.Windows.Forms.Form {
		Fenvevo.Core.Common.Gui.PropertiesPanel flowLayoutPanel;
		List<IOptionNode> nodeList;
		///  <summary>
		/// Required designer variable.
		///  </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button1;

		public OptionsDialog() {
			InitializeComponent();

			AddInTreeNode treeNode = AddInTree.GetTreeNode("/Fenvevo/Workbench/OptionsDialog");
			if (Fenvevo.Core.Services.Configuration.Configuration.Oem) {
				this.Icon = Fenvevo.Core.Workbench.Resources.StringResource.oem;
			}
			// The dialog itself is passed as the caller, so the add-in conditions of each option
			// node are judged against this form.
			nodeList = treeNode.BuildChildItems<IOptionNode>(this);
			int nY = 0;
			foreach (IOptionNode node in nodeList) {
				Fenvevo.Core.Common.Gui.CollapsiblePanel cp = node.GetTreeNode().Tag as Fenvevo.Core.Common.Gui.CollapsiblePanel;
				if (cp != null) {
					// Each panel's own Y is treated as a gap above it. Example: Y=5 and height 100
					// puts the first panel at 5 and moves nY to 105; a second panel with Y=5 then
					// lands at 110. The height is read after collapsing.
					nY = nY + cp.Location.Y;
					cp.SetBounds(cp.Location.X, nY, cp.Width, cp.Height);
					flowLayoutPanel.Controls.Add(cp);
					cp.Collapsed = true;
					nY = nY + cp.Height;
				}
				flowLayoutPanel.HorizontalScroll.Value = 0;
				flowLayoutPanel.HorizontalScroll.Visible = false;
			}
			flowLayoutPanel.HorizontalScroll.Enabled = false;
			this.HelpRequested += new HelpEventHandler(optionsDialogHelpEventHandler);
		}

		void ToolsOptions_Load(object sender, EventArgs e) {
		}

		void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e) {
		}

		void panel1_Paint(object sender, PaintEventArgs e) {
		}

		#region Event Handlers Implementation
		/// <summary>
		/// Saves the options and closes the dialog when saving succeeded.
		/// </summary>
		void button1_Click(object sender, EventArgs e) {
			// Moving focus onto the button lets the control being edited lose focus, so its
			// WinForms validation events run before saving.
			button1.Focus();
			if (saveOptions()) {
				this.Close();
			}
		}

		void button2_Click(object sender, EventArgs e) {
			this.Close();
		}
		#endregion

		bool saveOptions() {
			if (nodeList == null) {
				return false;
			}
			// Saving stops at the first node that fails, leaving the dialog open; nodes earlier in
			// the list have already saved.
			foreach (IOptionNode node in nodeList) {
				if (!node.Save()) {
					getNodeIndex(node.GetTreeNode().Text); return false;
				}
			}
			return true;
		}
		int getNodeIndex(string text) {
			return -1;
		}

		IOptionNode getOptionNode(string text) {
			if (string.IsNullOrEmpty(text)) {
				return null;
			}
			foreach (IOptionNode node in nodeList) {
				if (string.Equals(node.GetTreeNode().Text, text)) {
					return node;
				}
			}

			return null;
		}

		void optionsDialogHelpEventHandler(object sender, System.Windows.Forms.HelpEventArgs e) {
			IOptionNode node = getOptionNode("");
			string helpTopic = null;
			if (node != null) {
				helpTopic = node.HelpTopic;
			}
			// Without a node topic, the topic is looked up from this form's type name, using the
			// new or old title table depending on the help file.
			if (helpTopic == null) {
				if (WorkbenchForm.Instance.IsHelpFileENorJA) {
					helpTopic = HelpTopicTitles.GetNewTopicTitle(this.GetType().Name);
				} else {
					helpTopic = HelpTopicTitles.GetOldTopicTitle(this.GetType().Name);
				}
			}
			System.Windows.Forms.Help.ShowHelp(new Form(), WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic, helpTopic);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.flowLayoutPanel = new Fenvevo.Core.Common.Gui.PropertiesPanel();
			this.SuspendLayout();
			// 
			// button2
			// 
			resources.ApplyResources(this.button2, "button2");
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Name = "button2";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// flowLayoutPanel
			// 
			resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
			this.flowLayoutPanel.BackColor = System.Drawing.Color.White;
			this.flowLayoutPanel.Name = "flowLayoutPanel";
			// 
			// OptionsDialog
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.button2;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.flowLayoutPanel);
			this.MaximizeBox = false;
			this.Name = "OptionsDialog";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
