/*
 * Edits the outgoing mail server settings and stores them as a Properties bag under PROPERTY_NAME
 * through PropertyService. The constructor builds the controls, then InitData fills them from the
 * stored bag and decrypts the password with ProtectionService's data protector. Save does the
 * reverse: it encrypts the password and writes every field. Validation runs only when at least one
 * text field is filled, and the credential checks apply only while the authentication box is
 * ticked. The security combo box maps indexes 0, 1 and 2 to the stored strings "false", "true" and
 * "starttls", and the test button only checks that a TCP connection to host and port opens.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Fenvevo.Core.Common.Util;
using ICSharpCode.Core;
using Fenvevo.Core.Security.Protection;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Common.Gui;
using log4net;

namespace Fenvevo.Core.Manager
{
	public partial class MailSettingsOptionNode : System.Windows.Forms.UserControl, IOptionNode
	{
		public const string PROPERTY_NAME = "MAIL_SETTINGS_PROPERTY";

		/// <summary>
		/// Picks the new or old help topic title for this class name, depending on the workbench's
		/// help file flag.
		/// </summary>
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

		public MailSettingsOptionNode()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			this.InitData();
		}

		public TreeNode GetTreeNode()
		{
			// The node's caption comes from the "email" resource, and its Tag carries the
			// collapsible panel that holds the controls.
			return new TreeNode(ResourceService.GetString("email")) { Tag = this.settingsPanel };
		}

		public bool Save()
		{
            try
            {
                string errMsg = null;
                // When all six text boxes are empty nothing is validated, so an all-empty form is
                // saved as empty values.
                if (!this.txbHost.Text.Equals(string.Empty) || !this.txbPort.Text.Equals(string.Empty) || !this.txbUserId.Text.Equals(string.Empty) || !this.txbPassword.Text.Equals(string.Empty) || !this.txbSenderName.Text.Equals(string.Empty) || !this.txbSenderAddress.Text.Equals(string.Empty))
                {
                    errMsg = this.validateInput();
                }

				if (null == errMsg)
                {
					Properties mailProp = new Properties();
                    mailProp["Server"] = this.txbHost.Text;
                    mailProp["Port"] = this.txbPort.Text;
                    mailProp["UserId"] = this.txbUserId.Text;                    
                    // The password is stored as Base64 of the protector's output over its UTF-16
                    // bytes; InitData undoes these steps in reverse order, so both sides must
                    // change together.
                    byte[] data = Encoding.Unicode.GetBytes(this.txbPassword.Text);
                    mailProp["Password"] = Convert.ToBase64String(ProtectionService.Instance.DataProtector.Protect(data));
                    mailProp["SenderAddress"] = this.txbSenderAddress.Text;
                    mailProp["SenderName"] = this.txbSenderName.Text;

                    // If no item is selected (index -1), no EnableSSL entry is written to the bag.
                    if (this.cmbSecurity.SelectedIndex == 0)
                    {
                        mailProp["EnableSSL"] = "false";
                    }
                    else if (this.cmbSecurity.SelectedIndex == 1)
                    {
                        mailProp["EnableSSL"] = "true";
                    }
                    else if (this.cmbSecurity.SelectedIndex == 2)
                    {
                        mailProp["EnableSSL"] = "starttls";
                    }


                    // Stores the new bag under PROPERTY_NAME, where InitData reads it back on the
                    // next load.
                    PropertyService.Set(MailSettingsOptionNode.PROPERTY_NAME, mailProp);

                    return true;
                }
                else
                {
                    //show error msg
                    if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == true)
                    {
                        // Right-to-left UI cultures get RightAlign and RtlReading so the message
                        // box reads in the proper direction.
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
            catch(Exception ex)
            {
                // Any failure, for example from the protector, is logged and reported as a failed
                // save, with no message shown to the user.
                ILog logger = LogManager.GetLogger("fenvevo.log");
                logger.Error("MailSettingsOptionNode.Save(): ", ex);
                return false;
            }
		}

		/// <summary>
		/// Returns the localized message of the first failing rule, checked in the order host,
		/// port, user, password, sender name, sender address, or null when every rule passes.
		/// </summary>
		private string validateInput()
		{
			//host not empty
			if (this.txbHost.Text.Equals(string.Empty) || this.HasWideChar(this.txbHost.Text))
			{
				return ResourceService.GetString("valid_host_msg");
			}

			//port not empty
			if (this.txbPort.Text.Equals(string.Empty) || !this.validatePort(this.txbPort.Text))
			{
				return ResourceService.GetString("valid_port_msg");
			}

			//require Authentication
			if (this.cbRequireAuthentication.Checked)
			{
				//userId not empty
				if (this.txbUserId.Text.Equals(string.Empty) || this.HasWideChar(this.txbUserId.Text))
				{
					return ResourceService.GetString("valid_user_msg");
				}

				//password not empty
				if (this.txbPassword.Text.Equals(string.Empty) || this.HasWideChar(this.txbPassword.Text))
				{
					return ResourceService.GetString("valid_password_msg");
				}
			}

			//senderName not empty
			if (this.txbSenderName.Text.Equals(string.Empty) || this.HasWideChar(this.txbSenderName.Text))
			{
				return ResourceService.GetString("valid_sender_name_msg");
			}

			//senderAddress not empty
			if (this.txbSenderAddress.Text.Equals(string.Empty) || !NetUtil.ValidateEmail(this.txbSenderAddress.Text))
			{
				return ResourceService.GetString("valid_sender_msg");
			}
			return null;
		}

		private bool validatePort(string port)
		{
			// Accepts 0 to 65535 with no leading zeros or sign. "0" and "65535" match; "65536",
			// "080" and "+25" do not. So Int32.Parse in btnTest_Click cannot fail on text that
			// passed this check.
			Regex regex = new Regex(@"^(6553[0-5]|655[0-2]\d|65[0-4]\d\d|6[0-4]\d{3}|[1-5]\d{4}|[1-9]\d{0,3}|0)$", RegexOptions.IgnoreCase);

			return regex.IsMatch(port);
		}

		/// <summary>
		/// Looser than validateInput: the connection test needs only a nonempty host and a valid
		/// port, so a host with non-ASCII characters is still tried.
		/// </summary>
		private string validateServer()
		{
			//host not empty
			if (this.txbHost.Text.Equals(string.Empty))
			{
				return ResourceService.GetString("valid_host_msg");
			}

			//port not empty
			if (this.txbPort.Text.Equals(string.Empty) || !this.validatePort(this.txbPort.Text))
			{
				return ResourceService.GetString("valid_port_msg");
			}

			return null;
		}

		/// <summary>
		/// Returns true when s has any non-ASCII character, since each such character takes two or
		/// more UTF-8 bytes: "smtp" gives 4 bytes for 4 chars (false), "é" gives 2 bytes for 1 char
		/// (true). Empty text also counts as failing.
		/// </summary>
		private bool HasWideChar(string s)
		{
			if (s.Length <= 0)
				return true;

			//check has widechar
			return (System.Text.Encoding.UTF8.GetBytes(s).Length != s.Length);
		}

		private void btnTest_Click(object sender, System.EventArgs e)
		{
			string errMsg = this.validateServer();
			if (null == errMsg)
			{
				// Waits on the UI thread until the connection attempt ends; the result only
				// updates lblTestMsg and saves nothing.
				if (this.Handshake(this.txbHost.Text, Int32.Parse(this.txbPort.Text)))
				{
					this.lblTestMsg.Text = ResourceService.GetString("test_smtp_ok");
				}
				else
				{
					this.lblTestMsg.Text = ResourceService.GetString("test_smtp_error");
				}
			}
			else
			{
				//show error msg
				if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == true)
				{
					MessageBox.Show(this, errMsg, ResourceService.GetString("email"),
						MessageBoxButtons.OK, MessageBoxIcon.Stop,
						MessageBoxDefaultButton.Button1,
						MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
				}
				else
				{
					MessageBox.Show(this, errMsg, ResourceService.GetString("email"),
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
		}

		private void InitData()
		{
            try
            {
                // Any exception while reading or decrypting is logged in the catch below and
                // leaves the controls not yet filled as they were.
                Properties prop = PropertyService.Get(MailSettingsOptionNode.PROPERTY_NAME, new Properties());
                if (prop != null)
                {
                    this.txbHost.Text = prop["Server"];
                    this.txbUserId.Text = prop["UserId"];

                    if (!prop["Password"].Equals(string.Empty))
                    {
                        byte[] data = Convert.FromBase64String(prop["Password"]);
                        this.txbPassword.Text = Encoding.Unicode.GetString(ProtectionService.Instance.DataProtector.Unprotect(data));
                    }

                    // An unrecognized EnableSSL value falls back to index 0, the entry Save writes
                    // as "false".
                    if (prop["EnableSSL"].ToString() == "false")
                    {
                        cmbSecurity.SelectedIndex = 0;
                    }
                    else if (prop["EnableSSL"].ToString() == "true")
                    {
                        cmbSecurity.SelectedIndex = 1;
                    }
                    else if (prop["EnableSSL"].ToString() == "starttls")
                    {
                        cmbSecurity.SelectedIndex = 2;
                    }
                    else
                    {
                        cmbSecurity.SelectedIndex = 0;
                    }
                    // After the security mode, whose change to STARTTLS sets the port to 587.
                    this.txbPort.Text = prop["Port"];

                    // Authentication is shown as required exactly when a user id or a password was
                    // stored.
                    this.cbRequireAuthentication.Checked = ((!string.IsNullOrEmpty(this.txbUserId.Text) || !string.IsNullOrEmpty(this.txbPassword.Text)) == true) ? true : false;
                    // Called directly so the enabled state is right even when assigning Checked
                    // raised no CheckedChanged because the value did not change.
                    this.Authentication_OnOffControls(this.cbRequireAuthentication.Checked);

                    this.txbSenderAddress.Text = prop["SenderAddress"];
                    this.txbSenderName.Text = prop["SenderName"];
                }
            }
            catch (Exception ex)
            {
                ILog logger = LogManager.GetLogger("fenvevo.log");
                logger.Error("MailSettingsOptionNode.InitData(): ", ex);
            }
		}

		private void cbRequireAuthentication_CheckedChanged(object sender, System.EventArgs e)
		{
			this.Authentication_OnOffControls(this.cbRequireAuthentication.Checked);
		}

		/// <summary>
		/// Turning authentication off clears the user id and password, so unticking and reticking
		/// loses the typed credentials, and Save then stores them empty.
		/// </summary>
		private void Authentication_OnOffControls(bool isOn)
		{
			if (!isOn)
			{
				this.txbUserId.Text = null;
				this.txbPassword.Text = null;
			}
			this.txbUserId.Enabled = isOn;
			this.txbPassword.Enabled = isOn;
			this.lblUserId.Enabled = isOn;
			this.lblPassword.Enabled = isOn;
		}

		private bool IsWholeNumber(string strNumber)
		{
			Regex objNotWholePattern = new Regex("[^0-9]");
			return !objNotWholePattern.IsMatch(strNumber);
		}

		/// <summary>
		/// Only opens and closes a TCP connection and sends no SMTP commands, so any service
		/// listening on that port passes; any exception, such as an unknown host or a refused
		/// connection, yields false.
		/// </summary>
		private bool Handshake(string server, int port)
		{
			try
			{
				using (System.Net.Sockets.TcpClient tcp = new System.Net.Sockets.TcpClient())
				{
					tcp.Connect(server, port);

					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void settingsPanel_Paint(object sender, PaintEventArgs e)
		{

		}

		private void cmbSecurity_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Choosing STARTTLS (index 2) overwrites the port with 587; other choices leave the
			// port as it is.
			if (this.cmbSecurity.SelectedIndex == 2)
			{
				this.txbPort.Text = "587";
			}
		}
	}
}
