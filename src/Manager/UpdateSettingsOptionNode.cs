/*
 * Edits the update site address and stores it as a Properties bag under PROPERTY_NAME through
 * PropertyService. The constructor builds the controls, then InitData loads the saved address and
 * falls back to a built-in default site when nothing usable is stored. Save writes the text box
 * content back as the UpdateSite entry.
 */
using System;
using System.Windows.Forms;
using Fenvevo.Core.Common.Util;
using ICSharpCode.Core;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Common.Gui;

namespace Fenvevo.Core.Manager
{
	public partial class UpdateSettingsOptionNode : System.Windows.Forms.UserControl, IOptionNode
	{
		public const string PROPERTY_NAME = "UPDATE_SETTINGS_PROPERTY";

		public string HelpTopic
		{
			get
			{
				if (WorkbenchForm.Instance.IsHelpFileENorJA)
				{
					return HelpTopicTitles.GetNewTopicTitle(this.GetType().Name);
				}
				else
				{
					return HelpTopicTitles.GetOldTopicTitle(this.GetType().Name);
				}
			}
		}

		public UpdateSettingsOptionNode()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			this.InitData();
		}

		public TreeNode GetTreeNode()
		{
			// The caption comes from the "update" resource, and the Tag carries the panel with the
			// controls.
			return new TreeNode(ResourceService.GetString("update")) { Tag = this.settingsPanel };
		}

		public bool Save()
		{
			string errMsg = null;
			// An empty address skips validation and is saved empty; the next InitData then shows
			// the default site again.
			if (!this.txbUpdateWebsite.Text.Equals(string.Empty))
			{
				errMsg = this.validateInput();
			}

			if (null == errMsg)
			{
				Properties updateProp = new Properties();
				updateProp["UpdateSite"] = this.txbUpdateWebsite.Text;

				PropertyService.Set(UpdateSettingsOptionNode.PROPERTY_NAME, updateProp);

				return true;
			}
			else
			{
				//show error msg
				if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == true)
				{
					MessageBox.Show(this, errMsg, ResourceService.GetString("warning_msg_title"),
						MessageBoxButtons.OK, MessageBoxIcon.Stop,
						MessageBoxDefaultButton.Button1,
						MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
				}
				else
				{
					MessageBox.Show(this, errMsg, ResourceService.GetString("warning_msg_title"),
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				return false;
			}
		}

		/// <summary>
		/// Checks only for emptiness; the format of the address is not checked.
		/// </summary>
		private string validateInput()
		{
			//host not empty
			if (this.txbUpdateWebsite.Text.Equals(string.Empty))
			{
				return ResourceService.GetString("valid_host_msg");
			}
			return null;
		}

		private void InitData()
		{
			Properties prop = null;
			try
			{
				// Any exception here is swallowed and leaves prop null, so the default site is
				// used below.
				prop = PropertyService.Get(UpdateSettingsOptionNode.PROPERTY_NAME, new Properties());
			}
			catch 
			{ }

			//initial again
			if (prop == null)
			{
				this.txbUpdateWebsite.Text = "http://update-server.example/";
				return;
			}

			//OK
			if (!string.IsNullOrEmpty(prop["UpdateSite"]))
			{
				this.txbUpdateWebsite.Text = prop["UpdateSite"];
			}
			else
				this.txbUpdateWebsite.Text = "http://update-server.example/";
		}

	}
}
