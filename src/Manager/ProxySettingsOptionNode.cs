/*
 * Options page for proxy settings: it loads a stored Properties set into its controls when built,
 * checks the user's input, and writes a new set back when saved. The constructor builds the
 * controls, fills them from the property stored under PROPERTY_NAME, and then wires the handlers
 * that enable or disable the server and credential groups. Save checks input only when the proxy
 * is switched on, replaces the whole stored set, and then calls ProxyManager.UpdateProxySettings.
 * The password is stored as Base64 of bytes from the DataProtector, and InitData reverses those
 * steps when loading. Errors in loading or saving are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ICSharpCode.Core;
using Fenvevo.Core.Common.Gui;
using Fenvevo.Core.Main.Resources;
using Fenvevo.Core.Proxy;
using Fenvevo.Core.Security.Protection;
using Fenvevo.Core.Workbench;
using log4net;

namespace Fenvevo.Core.Manager
{
	/// <summary>
	/// This is the entrance page for Proxy Settings.
	/// </summary>
	public class ProxySettingsOptionNode : UserControl, IOptionNode
	{
        /// <summary>
        /// Matches strings made only of printable ASCII (space through tilde). It also matches the
        /// empty string, so callers skip empty fields or reject them before using it.
        /// </summary>
        private static readonly Regex patternA1 = new Regex(@"^[\x20-\x7E]*$");
        /// <summary>
        /// Used for the password only. Its character class leaves out NUL and line feed, so a
        /// password containing either is rejected, while other Unicode text passes.
        /// </summary>
        private static readonly Regex patternU6 = new Regex(@"^[\u0001-\u0009\u000B-\uFFFFF]*$");

        #region SubPanel Controls & Public Constants

        private IContainer components;
        private CollapsiblePanel settingsPanel;
        private Panel pnlContent;
        private FlowLayoutPanel flowPanel;
        private Panel pnlProxy;
        private RadioButton rbtnProxyOff;
        private RadioButton rbtnProxyOn;
        private Label lblProxy;
        private Panel pnlRequireAuthentication;
        private Panel pnlTitles;
        private Label label1;
        private Label lblDefAppl;
        private Panel pnlSocks;
        private TextBox txtbxSocksAddress;
        private Label label4;
        private Label lblSocks;
        private Panel panel1;
        private TextBox txtbxHttpsAddress;
        private Label label3;
        private Label lblHttps;
        private Panel pnlHttp;
        private TextBox txtbxHttpAddress;
        private Label label2;
        private Label lblHttp;
        private Panel pnlBypassDomains;
        private TextBox txtbxBypassDomains;
        private Label lblDontUseProxyForDomains;
        private Panel pnlPassword;
        private TextBox txtbxPassword;
        private Label lblPassword;
        private Panel pnlUserName;
        private TextBox txtbxUserName;
        private Label lblUserName;
        private FlowLayoutPanel flpnlProxyServerSettings;
        private FlowLayoutPanel flpnlCredentials;
        private Label lblUseSemicolons;
        private Panel pnlSocksType;
        private RadioButton rbtnSocksV5;
        private RadioButton rbtnSocksV4;
        private Panel panel2;
        private Label label5;
        private NumericUpDown numHttpPort;
        private NumericUpDown numHttpsPort;
        private NumericUpDown numSocksPort;

        #endregion

        /// <summary>
        /// Key under which the whole settings set is read in InitData and written in Save.
        /// </summary>
        public const string PROPERTY_NAME = "PROXY_SETTINGS_PROPERTY";

        /// <summary>
        /// Both lists are filled in InitData. Their order decides which field is checked first and
        /// gets the error icon.
        /// </summary>
        private List<TextBox> proxySettingsToCheck;
        private List<TextBox> authSettingsToCheck;

        private CheckBox chbxRequireAuthentication;
        /// <summary>
        /// Shows a warning icon next to the first field that fails a check. PerformValidation
        /// clears it before each run, so only one icon is shown at a time.
        /// </summary>
        private ErrorProvider errProvider = new ErrorProvider() {
            BlinkStyle = ErrorBlinkStyle.NeverBlink,
            Icon = StringResource.warning,
            RightToLeft = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
        };

        private static readonly ILog _logger = LogManager.GetLogger("fenvevo.log");

        #region Constructor

        /// <summary>
        /// Order matters: InitData writes into controls that InitializeComponent creates. Handlers
        /// are bound after loading, so UpdateUI is called once at the end to match the group states
        /// to the loaded values.
        /// </summary>
        public ProxySettingsOptionNode()
		{
            InitializeComponent();
            InitData();

            // Only the three port boxes get the range check when they lose focus.
            numHttpPort.LostFocus += NumericLostFocus;
            numHttpsPort.LostFocus += NumericLostFocus;
            numSocksPort.LostFocus += NumericLostFocus;
            BindEventHandlers();
            UpdateUI();
		}

        #endregion

        #region IOptionNode Members

        /// <summary>
        /// No help topic is given; callers get an empty string.
        /// </summary>
        public string HelpTopic
        {
            get { return ""; }
        }

        /// <summary>
        /// Lets the user create a TreeNode for this subpanel.
        /// </summary>
        /// <returns>A new TreeNode object.</returns>
		public TreeNode GetTreeNode()
		{
            // The tree node carries the collapsible panel in its Tag, so whoever handles the node
            // can reach the panel through it.
            return new TreeNode() {Text = ResourceService.GetString("proxy"), Tag = settingsPanel};
		}

		#endregion

        /// <summary>
		/// Read initial data for proxy settings panel
		/// </summary>
		private void InitData()
		{
            // The order of each list is the order in which fields are checked, and the first
            // failing one is flagged. They are built before the load, which can fail.
            proxySettingsToCheck = new List<TextBox>() { txtbxHttpAddress, txtbxHttpsAddress, txtbxSocksAddress, txtbxBypassDomains };
            // Username comes before password; CheckAndAlarmAuthSettings depends on this order when
            // it switches patterns.
            authSettingsToCheck = new List<TextBox>() { txtbxUserName, txtbxPassword };
			try
			{
                // A new empty Properties is the default when nothing has been stored yet.
                Properties props = PropertyService.Get<Properties>(PROPERTY_NAME, new Properties());

                if (props != null)
                {
                    bool useProxyServer;
                    // If the value is missing or not "True"/"False", TryParse leaves false, so the
                    // proxy loads as off and the remaining fields keep their designer defaults.
                    bool.TryParse(props["UseProxyServer"], out useProxyServer);
                    rbtnProxyOn.Checked = useProxyServer;

                    if (useProxyServer)
                    {
                        txtbxHttpAddress.Text = props["HttpAddress"];
                        int port;
                        int.TryParse(props["HttpPort"], out port);
                        // A missing or unparsable port gives 0, which is mapped to 1, the boxes'
                        // Minimum. Setting Value outside 1..65535 would throw, and the catch below
                        // would skip every field after it.
                        numHttpPort.Value = (port == 0 ? 1 : port);

                        txtbxHttpsAddress.Text = props["HttpsAddress"];
                        int.TryParse(props["HttpsPort"], out port);
                        numHttpsPort.Value = (port == 0 ? 1 : port);

                        txtbxSocksAddress.Text = props["SocksAddress"];
                        int.TryParse(props["SocksPort"], out port);

                        numSocksPort.Value = (port == 0 ? 1 : port);

                        // A missing or unknown type falls back to SOCKS v5, matching the designer
                        // default.
                        switch (props["SocksType"])
                        {
                            case "SocksV4":
                                rbtnSocksV4.Checked = true;
                                break;
                            case "SocksV5":
                                rbtnSocksV5.Checked = true;
                                break;
                            default:
                                rbtnSocksV5.Checked = true;
                                break;
                        }

                        bool requiredAuthentication;
                        bool.TryParse(props["RequiredAuthentication"], out requiredAuthentication);
                        chbxRequireAuthentication.Checked = requiredAuthentication;

                        if (requiredAuthentication)
                        {
                           // Credentials are loaded only when authentication was stored as
                           // required; Save writes them only in that case.
                           txtbxUserName.Text = props["UserName"];

                           // An empty stored password skips the decoding, so the box stays empty.
                           if (!props["Password"].Equals(string.Empty))
                           {
                               // This reverses Save: Base64 to protected bytes, unprotect, then
                               // decode as UTF-16 (Encoding.Unicode).
                               Byte[] protectedBytes = Convert.FromBase64String(props["Password"]);
                               byte[] unprotectedBytes = ProtectionService.Instance.DataProtector.Unprotect(protectedBytes);
                               txtbxPassword.Text = Encoding.Unicode.GetString(unprotectedBytes);
                           }
                        }

                        txtbxBypassDomains.Text = props["BypassDomains"];
                    }
                }

			}
			catch(Exception ex)
			{
				// Any failure, such as bad Base64 or bytes the protector rejects, is logged.
				// Controls not yet set keep their designer defaults.
				_logger.Error("ProxySettingsOptionNode.InitData(): ", ex);
			}
		}

        public bool Save()
        {
            // It stays false if an exception is thrown, so the caller sees a failed save.
            bool result = false;
            string errorMessage;
            try
            {
                errorMessage = String.Empty;
                // A fresh set replaces the stored one. Keys not written below, such as an empty
                // server's address, are absent afterwards, and InitData then reads them as
                // missing.
                Properties props = new Properties();

                // Stored as "True"/"False" through bool.ToString, the form InitData parses back.
                props["UseProxyServer"] = rbtnProxyOn.Checked.ToString();

                StringBuilder sb = new StringBuilder();

                if (rbtnProxyOn.Checked)
                {
                    // Checked before anything else is written. On failure nothing is stored and
                    // the message box below shows the error.
                    result = PerformValidation(out errorMessage);

                    if (result)
                    {
                        sb.Append("Proxy settings have been changed: ");

                        // Only servers with a non-blank address are stored, trimmed, together with
                        // their port. Example: HTTP "proxy.local" port 8080 is stored and logged
                        // as HttpProxy = 'proxy.local:8080'.
                        if (!string.IsNullOrEmpty(txtbxHttpAddress.Text.Trim()))
                        {
                            props["HttpAddress"] = txtbxHttpAddress.Text.Trim();
                            props["HttpPort"] = numHttpPort.Value.ToString();
                            sb.AppendFormat("HttpProxy = '{0}:{1}'; ", props["HttpAddress"], props["HttpPort"]);
                        }

                        if (!string.IsNullOrEmpty(txtbxHttpsAddress.Text.Trim()))
                        {
                            props["HttpsAddress"] = txtbxHttpsAddress.Text.Trim();
                            props["HttpsPort"] = numHttpsPort.Value.ToString();
                            sb.AppendFormat("HttpsProxy = '{0}:{1}'; ", props["HttpsAddress"], props["HttpsPort"]);
                        }

                        if (!string.IsNullOrEmpty(txtbxSocksAddress.Text.Trim()))
                        {
                            props["SocksAddress"] = txtbxSocksAddress.Text.Trim();
                            props["SocksPort"] = numSocksPort.Value.ToString();
                            // The type is stored only when a SOCKS address is given, so InitData
                            // falls back to v5 when it is absent.
                            props["SocksType"] = (rbtnSocksV4.Checked) ? "SocksV4" : "SocksV5";

                            sb.AppendFormat("{0} Proxy = '{1}:{2}'; ", props["SocksType"], props["SocksAddress"], props["SocksPort"]);
                        }

                        props["RequiredAuthentication"] = chbxRequireAuthentication.Checked.ToString();

                        if (chbxRequireAuthentication.Checked)
                        {
                            // The username is stored as typed, without trimming, even though
                            // validation checked its trimmed form.
                            props["UserName"] = txtbxUserName.Text;
                            // protect the bytes for password
                            byte[] unprotectedBytes = Encoding.Unicode.GetBytes(txtbxPassword.Text);
                            // The password is stored only as Base64 of the protector's output.
                            // InitData decodes it the same way.
                            props["Password"] = Convert.ToBase64String(ProtectionService.Instance.DataProtector.Protect(unprotectedBytes));

                            // The debug log gets a value produced by the PasswordProtector from
                            // the password and username, not the password as typed.
                            IPasswordProtector passwordProtector = ProtectionService.Instance.PasswordProtector;
                            sb.AppendFormat("Authentication is required: UserName = '{0}', Password = '{1}'; ", props["UserName"],
                                passwordProtector.Protect(txtbxPassword.Text, txtbxUserName.Text, 64));
                        }
                        else
                        {
                            sb.Append("Authentication isn't required; ");
                        }

                        // Stores the normalised list, so extra blanks and empty entries are gone
                        // when the settings are next loaded.
                        string bypassDomains = GetBypassDomains();
                        props["BypassDomains"] = bypassDomains;

                        if (!string.IsNullOrEmpty(bypassDomains))
                        {
                            sb.AppendFormat("BypassDomains = '{0}'", bypassDomains);
                        }
                    }
                }
                else
                {
                    // With the proxy off, no checks run and the stored set holds only
                    // UseProxyServer.
                    result = true;
                    sb.Append("Proxy settings are off");
                }

                if (result)
                {
                    // The new set is stored first, then ProxyManager.UpdateProxySettings is
                    // called, then the change summary is logged.
                    PropertyService.Set<Properties>(PROPERTY_NAME, props);
                    ProxyManager.UpdateProxySettings();
                    _logger.DebugFormat("ProxySettingsOptionNode.Save(): {0}", sb.ToString());
                }
                else
                {
                    // In a right-to-left UI culture the box uses right-to-left reading and right
                    // alignment.
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(this.Parent, errorMessage, ResourceService.GetString("warning_msg_title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                    }
                    else
                    {
                        MessageBox.Show(this.Parent, errorMessage, ResourceService.GetString("warning_msg_title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                
            }
            catch (Exception ex)
            {
                _logger.Error("ProxySettingsOptionNode.Save(): ", ex);
            }
            return result;
        }

        /// <summary>
        /// Do all validations here
        /// </summary>
        /// <param name="errorMessage">Returns error message if validation fails</param>
        /// <returns>Validation result</returns>
        private bool PerformValidation(out string errorMessage)
        {
            bool result = true;
            // Clears icons from an earlier failed attempt before this run sets new ones.
            errProvider.Clear();
            // Generic message for a field that fails a character check; the server check below
            // replaces it with its own text.
            errorMessage = ResourceService.GetString("msg_invalid_inputs");

            // When the proxy is off, nothing is checked and the result is true.
            if (rbtnProxyOn.Checked)
            {
                // At least one of the three addresses must be non-blank. A bypass list alone is
                // not enough, and a port alone does not count.
                if (string.IsNullOrEmpty(txtbxHttpAddress.Text.Trim()) &&
                    string.IsNullOrEmpty(txtbxHttpsAddress.Text.Trim()) &&
                    string.IsNullOrEmpty(txtbxSocksAddress.Text.Trim()))
                {
                    errorMessage = ResourceService.GetString("at_least_one_server_should_be_specified");
                    return false;
                }

                // Character checks run only after the at-least-one-server rule has passed, and
                // credentials are checked only if these pass.
                if (!CheckAndAlarmProxySettings())
                {
                    return false;
                }

                if (chbxRequireAuthentication.Checked)
                {
                    if (!CheckAndAlarmAuthSettings())
                    {
                        return false;
                    }
                }
            }
            return result;
        }

        private bool CheckAndAlarmProxySettings()
        {
            bool result = true;

            // Blank fields are skipped. The first non-blank field with a character outside
            // printable ASCII gets the icon and stops the loop. Example: "proxy.local" passes,
            // while an address with accented letters fails.
            foreach (TextBox textbox in proxySettingsToCheck)
            {
                if (!string.IsNullOrEmpty(textbox.Text.Trim()))
                {
                    if (!patternA1.IsMatch(textbox.Text.Trim()))
                    {
                        errProvider.SetError(textbox, ResourceService.GetString("charset_A1"));
                        return false;
                    }
                }
            }
            return result;
        }

        private bool CheckAndAlarmAuthSettings()
        {
            bool result = true;

            // Starts with the ASCII pattern for the username. Once the loop reaches the password
            // it switches to the wider pattern and message, which works only because the password
            // is last in the list.
            Regex pattern = patternA1;
            string checkMsg = ResourceService.GetString("charset_A1");

            foreach (TextBox textbox in authSettingsToCheck)
            {
                // Blank or whitespace-only values fail for both fields, so authentication needs a
                // username and a password.
                if (string.IsNullOrEmpty(textbox.Text.Trim()))
                {
                    errProvider.SetError(textbox, ResourceService.GetString("StringCannotBeEmpty"));
                    return false;
                }

                if (textbox == txtbxPassword)
                {
                    pattern = patternU6;
                    checkMsg = ResourceService.GetString("charset_A7");
                }

                if (!pattern.IsMatch(textbox.Text.Trim()))
                {
                    errProvider.SetError(textbox, checkMsg);
                    return false;
                }
            }
            return result;
        }

        private string GetBypassDomains()
        {
            // A blank box gives an empty string, which Save stores and leaves out of the log.
            if (string.IsNullOrEmpty(txtbxBypassDomains.Text.Trim()))
            {
                return String.Empty;
            }

            StringBuilder sb = new StringBuilder();

            // Splits on semicolons, trims each part, drops empty parts and joins the rest with
            // single semicolons. Example: " a.com ; ;b.org; " gives "a.com;b.org".
            string[] domains = txtbxBypassDomains.Text.Trim().Split(';');
            int cnt = 0;

            foreach (string item in domains.Select((domain) => { return domain.Trim(); }).ToArray())
            {
                if (!string.IsNullOrEmpty(item))
                {
                    if (cnt != 0)
                    {
                        sb.Append(";");
                    }
                    sb.Append(item);
                    cnt++;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Bind event handlers to controls
        /// </summary>
        private void BindEventHandlers()
        {
            // All three controls share one handler, which recomputes every enabled state from the
            // current checks.
            rbtnProxyOn.CheckedChanged +=
                    new EventHandler(RadioButtonCheckedChanged);
            rbtnProxyOff.CheckedChanged +=
                    new EventHandler(RadioButtonCheckedChanged);
            chbxRequireAuthentication.CheckedChanged +=
                    new EventHandler(RadioButtonCheckedChanged);
        }

        private void RadioButtonCheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Update the UI for different situations.
        /// </summary>
        private void UpdateUI()
        {
            bool useProxy = rbtnProxyOn.Checked;
            // Disabling the server group also disables the controls inside it, including the
            // credential group and the authentication box.
            flpnlProxyServerSettings.Enabled = useProxy;
            // Follows the checkbox alone. When the proxy is off, the credentials are still
            // unusable because their parent group is disabled.
            flpnlCredentials.Enabled = chbxRequireAuthentication.Checked;             
        }

        private void NumericLostFocus(object sender, EventArgs e)
        {
            bool valid = false;
            // Handles only NumericUpDown senders; any other sender is treated as valid and shows
            // nothing.
            NumericUpDown num = sender as NumericUpDown;
            if (num != null)
            {
                decimal val;
                try
                {
                    // Reads the text the user typed, which can differ from Value before the
                    // control commits it. Unparsable text, such as empty or "abc", throws and is
                    // caught, so it counts as invalid.
                    val = decimal.Parse(num.Text);
                    if (val >= num.Minimum && val <= num.Maximum)
                        valid = true;
                }
                catch
                {
                }
            }
            else
                valid = true;

            // The message only reports the allowed range. Example: typing 70000 shows it with 1
            // and 65535. The value itself is not changed here.
            if (!valid)
            {

                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    // Same message in right-to-left form, using the panel's text as the caption.
                    MessageBox.Show(string.Format(ResourceService.GetString("invalid_num_range"), num.Minimum, num.Maximum), this.settingsPanel.Text, MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(string.Format(ResourceService.GetString("invalid_num_range"), num.Minimum, num.Maximum), this.settingsPanel.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }   
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases components only for an explicit dispose; the base call runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ProxySettingsOptionNode));
            this.settingsPanel = new Fenvevo.Core.Common.Gui.CollapsiblePanel();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.flowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlProxy = new System.Windows.Forms.Panel();
            this.rbtnProxyOff = new System.Windows.Forms.RadioButton();
            this.rbtnProxyOn = new System.Windows.Forms.RadioButton();
            this.lblProxy = new System.Windows.Forms.Label();
            this.flpnlProxyServerSettings = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlTitles = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDefAppl = new System.Windows.Forms.Label();
            this.pnlHttp = new System.Windows.Forms.Panel();
            this.numHttpPort = new System.Windows.Forms.NumericUpDown();
            this.txtbxHttpAddress = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblHttp = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.numHttpsPort = new System.Windows.Forms.NumericUpDown();
            this.txtbxHttpsAddress = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblHttps = new System.Windows.Forms.Label();
            this.pnlSocks = new System.Windows.Forms.Panel();
            this.numSocksPort = new System.Windows.Forms.NumericUpDown();
            this.txtbxSocksAddress = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblSocks = new System.Windows.Forms.Label();
            this.pnlSocksType = new System.Windows.Forms.Panel();
            this.rbtnSocksV5 = new System.Windows.Forms.RadioButton();
            this.rbtnSocksV4 = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.pnlRequireAuthentication = new System.Windows.Forms.Panel();
            this.chbxRequireAuthentication = new System.Windows.Forms.CheckBox();
            this.flpnlCredentials = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlUserName = new System.Windows.Forms.Panel();
            this.txtbxUserName = new System.Windows.Forms.TextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.pnlPassword = new System.Windows.Forms.Panel();
            this.txtbxPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.pnlBypassDomains = new System.Windows.Forms.Panel();
            this.txtbxBypassDomains = new System.Windows.Forms.TextBox();
            this.lblUseSemicolons = new System.Windows.Forms.Label();
            this.lblDontUseProxyForDomains = new System.Windows.Forms.Label();
            this.settingsPanel.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.flowPanel.SuspendLayout();
            this.pnlProxy.SuspendLayout();
            this.flpnlProxyServerSettings.SuspendLayout();
            this.pnlTitles.SuspendLayout();
            this.pnlHttp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHttpPort)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHttpsPort)).BeginInit();
            this.pnlSocks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSocksPort)).BeginInit();
            this.pnlSocksType.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlRequireAuthentication.SuspendLayout();
            this.flpnlCredentials.SuspendLayout();
            this.pnlUserName.SuspendLayout();
            this.pnlPassword.SuspendLayout();
            this.pnlBypassDomains.SuspendLayout();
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
            this.pnlContent.Controls.Add(this.flowPanel);
            this.pnlContent.Name = "pnlContent";
            // 
            // flowPanel
            // 
            resources.ApplyResources(this.flowPanel, "flowPanel");
            this.flowPanel.Controls.Add(this.pnlProxy);
            this.flowPanel.Controls.Add(this.flpnlProxyServerSettings);
            this.flowPanel.Name = "flowPanel";
            // 
            // pnlProxy
            // 
            this.pnlProxy.Controls.Add(this.rbtnProxyOff);
            this.pnlProxy.Controls.Add(this.rbtnProxyOn);
            this.pnlProxy.Controls.Add(this.lblProxy);
            resources.ApplyResources(this.pnlProxy, "pnlProxy");
            this.pnlProxy.Name = "pnlProxy";
            // 
            // rbtnProxyOff
            // 
            resources.ApplyResources(this.rbtnProxyOff, "rbtnProxyOff");
            this.rbtnProxyOff.Checked = true;
            this.rbtnProxyOff.Name = "rbtnProxyOff";
            this.rbtnProxyOff.TabStop = true;
            this.rbtnProxyOff.Tag = "Off";
            this.rbtnProxyOff.UseVisualStyleBackColor = true;
            // 
            // rbtnProxyOn
            // 
            resources.ApplyResources(this.rbtnProxyOn, "rbtnProxyOn");
            this.rbtnProxyOn.Name = "rbtnProxyOn";
            this.rbtnProxyOn.Tag = "On";
            this.rbtnProxyOn.UseVisualStyleBackColor = true;
            // 
            // lblProxy
            // 
            resources.ApplyResources(this.lblProxy, "lblProxy");
            this.lblProxy.Name = "lblProxy";
            // 
            // flpnlProxyServerSettings
            // 
            resources.ApplyResources(this.flpnlProxyServerSettings, "flpnlProxyServerSettings");
            this.flpnlProxyServerSettings.Controls.Add(this.pnlTitles);
            this.flpnlProxyServerSettings.Controls.Add(this.pnlHttp);
            this.flpnlProxyServerSettings.Controls.Add(this.panel1);
            this.flpnlProxyServerSettings.Controls.Add(this.pnlSocks);
            this.flpnlProxyServerSettings.Controls.Add(this.pnlSocksType);
            this.flpnlProxyServerSettings.Controls.Add(this.panel2);
            this.flpnlProxyServerSettings.Controls.Add(this.pnlRequireAuthentication);
            this.flpnlProxyServerSettings.Controls.Add(this.flpnlCredentials);
            this.flpnlProxyServerSettings.Controls.Add(this.pnlBypassDomains);
            this.flpnlProxyServerSettings.Name = "flpnlProxyServerSettings";
            // 
            // pnlTitles
            // 
            this.pnlTitles.Controls.Add(this.label1);
            this.pnlTitles.Controls.Add(this.lblDefAppl);
            resources.ApplyResources(this.pnlTitles, "pnlTitles");
            this.pnlTitles.Name = "pnlTitles";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblDefAppl
            // 
            resources.ApplyResources(this.lblDefAppl, "lblDefAppl");
            this.lblDefAppl.Name = "lblDefAppl";
            // 
            // pnlHttp
            // 
            this.pnlHttp.BackColor = System.Drawing.Color.Transparent;
            this.pnlHttp.Controls.Add(this.numHttpPort);
            this.pnlHttp.Controls.Add(this.txtbxHttpAddress);
            this.pnlHttp.Controls.Add(this.label2);
            this.pnlHttp.Controls.Add(this.lblHttp);
            resources.ApplyResources(this.pnlHttp, "pnlHttp");
            this.pnlHttp.Name = "pnlHttp";
            // 
            // numHttpPort
            // 
            resources.ApplyResources(this.numHttpPort, "numHttpPort");
            this.numHttpPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numHttpPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numHttpPort.Name = "numHttpPort";
            this.numHttpPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // txtbxHttpAddress
            // 
            resources.ApplyResources(this.txtbxHttpAddress, "txtbxHttpAddress");
            this.txtbxHttpAddress.Name = "txtbxHttpAddress";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblHttp
            // 
            resources.ApplyResources(this.lblHttp, "lblHttp");
            this.lblHttp.Name = "lblHttp";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.numHttpsPort);
            this.panel1.Controls.Add(this.txtbxHttpsAddress);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.lblHttps);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // numHttpsPort
            // 
            resources.ApplyResources(this.numHttpsPort, "numHttpsPort");
            this.numHttpsPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numHttpsPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numHttpsPort.Name = "numHttpsPort";
            this.numHttpsPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // txtbxHttpsAddress
            // 
            resources.ApplyResources(this.txtbxHttpsAddress, "txtbxHttpsAddress");
            this.txtbxHttpsAddress.Name = "txtbxHttpsAddress";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblHttps
            // 
            resources.ApplyResources(this.lblHttps, "lblHttps");
            this.lblHttps.Name = "lblHttps";
            // 
            // pnlSocks
            // 
            this.pnlSocks.BackColor = System.Drawing.Color.Transparent;
            this.pnlSocks.Controls.Add(this.numSocksPort);
            this.pnlSocks.Controls.Add(this.txtbxSocksAddress);
            this.pnlSocks.Controls.Add(this.label4);
            this.pnlSocks.Controls.Add(this.lblSocks);
            resources.ApplyResources(this.pnlSocks, "pnlSocks");
            this.pnlSocks.Name = "pnlSocks";
            // 
            // numSocksPort
            // 
            resources.ApplyResources(this.numSocksPort, "numSocksPort");
            this.numSocksPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numSocksPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numSocksPort.Name = "numSocksPort";
            this.numSocksPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // txtbxSocksAddress
            // 
            resources.ApplyResources(this.txtbxSocksAddress, "txtbxSocksAddress");
            this.txtbxSocksAddress.Name = "txtbxSocksAddress";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblSocks
            // 
            resources.ApplyResources(this.lblSocks, "lblSocks");
            this.lblSocks.Name = "lblSocks";
            // 
            // pnlSocksType
            // 
            this.pnlSocksType.Controls.Add(this.rbtnSocksV5);
            this.pnlSocksType.Controls.Add(this.rbtnSocksV4);
            resources.ApplyResources(this.pnlSocksType, "pnlSocksType");
            this.pnlSocksType.Name = "pnlSocksType";
            // 
            // rbtnSocksV5
            // 
            resources.ApplyResources(this.rbtnSocksV5, "rbtnSocksV5");
            this.rbtnSocksV5.Checked = true;
            this.rbtnSocksV5.Name = "rbtnSocksV5";
            this.rbtnSocksV5.TabStop = true;
            this.rbtnSocksV5.Tag = "SocksV5";
            this.rbtnSocksV5.UseVisualStyleBackColor = true;
            // 
            // rbtnSocksV4
            // 
            resources.ApplyResources(this.rbtnSocksV4, "rbtnSocksV4");
            this.rbtnSocksV4.Name = "rbtnSocksV4";
            this.rbtnSocksV4.Tag = "SocksV4";
            this.rbtnSocksV4.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label5);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // pnlRequireAuthentication
            // 
            this.pnlRequireAuthentication.Controls.Add(this.chbxRequireAuthentication);
            resources.ApplyResources(this.pnlRequireAuthentication, "pnlRequireAuthentication");
            this.pnlRequireAuthentication.Name = "pnlRequireAuthentication";
            // 
            // chbxRequireAuthentication
            // 
            resources.ApplyResources(this.chbxRequireAuthentication, "chbxRequireAuthentication");
            this.chbxRequireAuthentication.Name = "chbxRequireAuthentication";
            this.chbxRequireAuthentication.UseVisualStyleBackColor = true;
            // 
            // flpnlCredentials
            // 
            resources.ApplyResources(this.flpnlCredentials, "flpnlCredentials");
            this.flpnlCredentials.Controls.Add(this.pnlUserName);
            this.flpnlCredentials.Controls.Add(this.pnlPassword);
            this.flpnlCredentials.Name = "flpnlCredentials";
            // 
            // pnlUserName
            // 
            this.pnlUserName.BackColor = System.Drawing.Color.Transparent;
            this.pnlUserName.Controls.Add(this.txtbxUserName);
            this.pnlUserName.Controls.Add(this.lblUserName);
            resources.ApplyResources(this.pnlUserName, "pnlUserName");
            this.pnlUserName.Name = "pnlUserName";
            // 
            // txtbxUserName
            // 
            resources.ApplyResources(this.txtbxUserName, "txtbxUserName");
            this.txtbxUserName.Name = "txtbxUserName";
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // pnlPassword
            // 
            this.pnlPassword.BackColor = System.Drawing.Color.Transparent;
            this.pnlPassword.Controls.Add(this.txtbxPassword);
            this.pnlPassword.Controls.Add(this.lblPassword);
            resources.ApplyResources(this.pnlPassword, "pnlPassword");
            this.pnlPassword.Name = "pnlPassword";
            // 
            // txtbxPassword
            // 
            resources.ApplyResources(this.txtbxPassword, "txtbxPassword");
            this.txtbxPassword.Name = "txtbxPassword";
            this.txtbxPassword.UseSystemPasswordChar = true;
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // pnlBypassDomains
            // 
            this.pnlBypassDomains.Controls.Add(this.txtbxBypassDomains);
            this.pnlBypassDomains.Controls.Add(this.lblUseSemicolons);
            this.pnlBypassDomains.Controls.Add(this.lblDontUseProxyForDomains);
            resources.ApplyResources(this.pnlBypassDomains, "pnlBypassDomains");
            this.pnlBypassDomains.Name = "pnlBypassDomains";
            // 
            // txtbxBypassDomains
            // 
            resources.ApplyResources(this.txtbxBypassDomains, "txtbxBypassDomains");
            this.txtbxBypassDomains.Name = "txtbxBypassDomains";
            // 
            // lblUseSemicolons
            // 
            resources.ApplyResources(this.lblUseSemicolons, "lblUseSemicolons");
            this.lblUseSemicolons.Name = "lblUseSemicolons";
            // 
            // lblDontUseProxyForDomains
            // 
            resources.ApplyResources(this.lblDontUseProxyForDomains, "lblDontUseProxyForDomains");
            this.lblDontUseProxyForDomains.Name = "lblDontUseProxyForDomains";
            // 
            // ProxySettingsOptionNode
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.settingsPanel);
            this.Name = "ProxySettingsOptionNode";
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.flowPanel.ResumeLayout(false);
            this.flowPanel.PerformLayout();
            this.pnlProxy.ResumeLayout(false);
            this.pnlProxy.PerformLayout();
            this.flpnlProxyServerSettings.ResumeLayout(false);
            this.flpnlProxyServerSettings.PerformLayout();
            this.pnlTitles.ResumeLayout(false);
            this.pnlTitles.PerformLayout();
            this.pnlHttp.ResumeLayout(false);
            this.pnlHttp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHttpPort)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHttpsPort)).EndInit();
            this.pnlSocks.ResumeLayout(false);
            this.pnlSocks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSocksPort)).EndInit();
            this.pnlSocksType.ResumeLayout(false);
            this.pnlSocksType.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.pnlRequireAuthentication.ResumeLayout(false);
            this.pnlRequireAuthentication.PerformLayout();
            this.flpnlCredentials.ResumeLayout(false);
            this.pnlUserName.ResumeLayout(false);
            this.pnlUserName.PerformLayout();
            this.pnlPassword.ResumeLayout(false);
            this.pnlPassword.PerformLayout();
            this.pnlBypassDomains.ResumeLayout(false);
            this.pnlBypassDomains.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
