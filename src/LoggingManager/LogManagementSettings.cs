/*
 * Options page for the audit log: a checkbox that enables export, a read-only export path chosen
 * through a save dialog, and an expiration period limited by the designer to 5 through 90 days.
 * The constructor first writes a default path into the stored settings if none is saved, then
 * loads the stored values into the controls, then enables or disables the path panel to match the
 * checkbox. Save checks the path, stores all three values as strings in the LOG_SETTINGS_PROPERTY
 * group, and calls LogExporter.AddScheduledExportJob, which reads that same group. Typed period
 * text is checked when the spin box loses focus.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using ICSharpCode.Core;

using Fenvevo.Core.Common.Gui;
using Fenvevo.Core.Services.Scheduler;
using Fenvevo.Core.Workbench;


namespace Fenvevo.Core.LoggingManager
{
	public partial class LogManagementSettings : UserControl, IOptionNode
	{
		/// <summary>
		/// Shared log4net logger for load and save failures.
		/// </summary>
		internal static log4net.ILog logger = log4net.LogManager.GetLogger("fenvevo.log");

		/// <summary>
		/// Must match the key LogExporter reads, or the scheduled job would not see these settings.
		/// </summary>
		private const string PROPERTY_NAME = "LOG_SETTINGS_PROPERTY";

		/// <summary>
		/// Key names inside the settings group; loadData reads them back with the same names.
		/// </summary>
		public const string EnableExport = "EnableExport";
		public const string FileName = "FileName";
		public const string ExpiredPeriod = "ExpiredPeriod";
		public const string defaultFileName = "AuditLog.csv";

		/// <summary>
		/// Signature of ShowMessageNudInvalidValue, used to marshal that call onto the UI thread.
		/// </summary>
		private delegate void MethodInvokerMaxMin(decimal min, decimal max, string text);

		/// <summary>
		/// Picks the new or old help title table according to the workbench flag, keyed by this
		/// class's name, "LogManagementSettings".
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

		public LogManagementSettings()
		{
			InitializeComponent();

			// LostFocus is attached in code to validate typed text that the spin box has not yet
			// committed.
			this.numericExpirationPeriod.LostFocus += numericExpirationPeriod_LostFocus;

			// Defaults must be stored before loadData reads the group.
			SetDefaultSettings();
			loadData();
			// Called explicitly because setting Checked to a value it already has does not raise
			// CheckedChanged.
			UpdateControls();
		}

		#region IOptionNode Members

		public TreeNode GetTreeNode()
		{
			// The tree node carries the collapsible panel in its Tag.
			return new TreeNode { Text = "Audit", Tag = pnPolling };
		}

		public bool Save()
		{
			try
			{
				// An enabled export with an empty path is refused before anything is stored.
				if (chbEnableExport.Checked && string.IsNullOrEmpty(tbFilePath.Text))
				{
					// Right-to-left UI cultures get the message box with right alignment and RTL
					// reading order.
					if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
						MessageBox.Show(this,
										ResourceService.GetString("res_file_path_error"),
										ResourceService.GetString("res_audit_log"),
										MessageBoxButtons.OK,
										MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
										MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
					else
						MessageBox.Show(this,
										ResourceService.GetString("res_file_path_error"),
										ResourceService.GetString("res_audit_log"),
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);

					return false;
				}

				string invalidInput = null;

				if (invalidInput == null)
				{
					// Values are stored as strings: "True" or "False", and the period as a decimal
					// such as "30".
					var property = new Properties();
					property[EnableExport] = chbEnableExport.Checked.ToString();
					property[FileName] = tbFilePath.Text;
					property[ExpiredPeriod] = numericExpirationPeriod.Value.ToString();
					// The settings are stored before the job is re-registered, because
					// AddScheduledExportJob reads them from PropertyService.
					PropertyService.Set(PROPERTY_NAME, property);

					LogExporter.AddScheduledExportJob();

					return true;
				}
				else
				{
					if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
						MessageBox.Show(this,
										invalidInput,
										ResourceService.GetString("warning_msg_title"),
										MessageBoxButtons.OK,
										MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
										MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
					else
						MessageBox.Show(this,
										invalidInput,
										ResourceService.GetString("warning_msg_title"),
										MessageBoxButtons.OK,
										MessageBoxIcon.Error);
					return false;
				}
			}
			catch (System.Exception ex)
			{
				// Any exception is only logged, and Save then returns false.
				logger.Error(ex.Message);
			}
			return false;
		}

		#endregion IOptionNode Members

		#region private methods

		/// <summary>
		/// The path panel, with its dialog button, is usable only while export is enabled.
		/// </summary>
		private void UpdateControls()
		{
			pnlExport.Enabled = chbEnableExport.Checked;
		}

		private void loadData()
		{
			try
			{
				Properties property = PropertyService.Get(PROPERTY_NAME, new Properties());

				if (property != null)
				{
					// An empty stored path shows the default: the Personal folder plus
					// "\AuditLog.csv".
					if (string.IsNullOrEmpty(property[FileName]))
					{
						tbFilePath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\"
							+ defaultFileName;
					}
					else
						tbFilePath.Text = property[FileName];

					// Setting Checked raises CheckedChanged when the value changes, which updates
					// the panel state.
					chbEnableExport.Checked = System.Convert.ToBoolean(property[EnableExport]);

					// An empty, unparsable or out-of-range period (outside 5 to 90) makes this
					// line throw; the catch logs it and the designer default of 5 remains.
					numericExpirationPeriod.Value = Convert.ToDecimal(property[ExpiredPeriod]);
				}
				else
				{
					if (property != null && !string.IsNullOrEmpty(property[FileName]))
						tbFilePath.Text = property[FileName].ToString();
					else
						tbFilePath.Text = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\"
							+ defaultFileName;
				}
			}
			catch (System.Exception ex)
			{
				logger.Error(ex.Message);
			}
		}

		private void btSelect_Click(object sender, EventArgs e)
		{
			// The dialog opens in the folder of the current path; cancelling leaves the path
			// unchanged.
			if (!String.IsNullOrEmpty(tbFilePath.Text))
				dlgExportFile.InitialDirectory = Path.GetDirectoryName(tbFilePath.Text);

			if (DialogResult.OK == dlgExportFile.ShowDialog())
			{
				tbFilePath.Text = dlgExportFile.FileName;
			}
		}

		private void chbEnableExport_CheckedChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}

		/// <summary>
		/// this method will set setting default value for the setting items which are saved with empty value before.
		/// </summary>
		private void SetDefaultSettings()
		{
			Properties property = PropertyService.Get(PROPERTY_NAME, new Properties());

			if ((property != null) && string.IsNullOrEmpty(property[FileName]))
			{
				property[FileName] = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + defaultFileName;
				PropertyService.Set(PROPERTY_NAME, property);
			}
		}

		/// <summary>
		/// Shows the range error with the given limits, using the same right-to-left handling as
		/// Save.
		/// </summary>
		private void ShowMessageNudInvalidValue(decimal min, decimal max, string caption)
		{
			if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
				MessageBox.Show(string.Format(ResourceService.GetString("nudInvalidValue_params"), min, max),
								caption,
								MessageBoxButtons.OK,
								MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
								MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
			else
				MessageBox.Show(string.Format(ResourceService.GetString("nudInvalidValue_params"), min, max),
								caption,
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
		}

		/// <summary>
		/// Parses the typed text with the current culture; a value inside the limits is committed,
		/// and parse errors are swallowed. Typing "120" leaves Value unchanged, resets the text,
		/// and shows a message giving 5 and 90.
		/// </summary>
		private void numericExpirationPeriod_LostFocus(object sender,EventArgs e)
		{
			bool flagIsCorrect = false;

			var ele = sender as NumericUpDown;

			if (ele != null)
			{
				try
				{
					decimal value = Decimal.Parse(ele.Text);

					if (value >= ele.Minimum && value <= ele.Maximum)
					{
						flagIsCorrect = true;
						ele.Value = value;
					}
				} catch { }

				// Valid text is committed above; the text is then reset to the Value, so rejected
				// input does not stay visible.
				ele.Text = ele.Value.ToString();
			}
			else flagIsCorrect = true;

			if (!flagIsCorrect)
			{
				if (InvokeRequired)
				{
					// From a non-UI thread the message is queued with BeginInvoke, so this handler
					// returns without waiting.
					this.BeginInvoke(new MethodInvokerMaxMin(ShowMessageNudInvalidValue), new object[] {
                                                        ele.Minimum,
                                                        ele.Maximum,
                                                        this.pnPolling.Text
                                                    });
				}
				else
				{
					ele.Text = ele.Value.ToString();
					this.ShowMessageNudInvalidValue(ele.Minimum, ele.Maximum,this.pnPolling.Text);
				}
			}
		}

		#endregion
	}
}
