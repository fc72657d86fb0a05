/*
 * Maps a class-name string to the help page that should open for it, in two help layouts.
 * GetNewTopicTitle returns a folder-qualified path from the NewTopicTitles constants, and
 * GetOldTopicTitle returns a bare page file name from the OldTopicTitles constants. Both methods
 * are one switch with the same 125 class names in the same order, and both send any unmatched
 * name, null included, to their MenuCommands_Workbench constant. No state is kept and no call
 * order is needed: each call is a pure lookup into compile-time constants. Adding a class name
 * therefore means touching four places: both switches and both constant classes.
 */
using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
	/// <summary>
	/// Static lookup holder: it has no fields or instance behaviour, and callers use only the two
	/// static methods and the two nested constant classes.
	/// </summary>
	public class HelpTopicTitles
	{
		/// <summary>
		/// Returns the help topic path, in the new help layout, for the given class name.
		/// </summary>
		/// <param name="className">The name of the class for which the topic file name is being requested.</param>
		/// <returns>The relative path of the help topic.</returns>
		public static string GetNewTopicTitle( string className )
		{
			// C# compares switch strings by exact, case-sensitive ordinal equality, so
			// "aboutdialog" or "AboutDialog " with a trailing space matches nothing and falls to
			// default. A null className also matches no case and reaches default. Every branch
			// returns a constant, so the method cannot throw and never returns null, whatever the
			// input.
			switch( className )
			{
				// Trace: GetNewTopicTitle("AboutDialog") returns NewTopicTitles.AboutDialog, the
				// QuickStart user-interface page, whereas GetOldTopicTitle("AboutDialog") returns
				// "66346.html" for the same name.
				case "AboutDialog":
					return HelpTopicTitles.NewTopicTitles.AboutDialog;

				// AccountDevices, DeviceAccounts, MenuCommands_AccountInfo and
				// ToolCommands_AccountInfo all resolve to the same t_viewAccountsAndDevices page
				// here. In the old layout, however, they split into three different pages, so
				// these labels cannot be merged into one case.
				case "AccountDevices":
			  		return HelpTopicTitles.NewTopicTitles.AccountDevices;

				// Returns the shared c_host page that BaseViewControl, Commands and LoginListDlg
				// also resolve to in this layout.
				case "AccountIDListDlg":
					return HelpTopicTitles.NewTopicTitles.AccountIDListDlg;

				case "AccountPollingOptionNode":
			  		return HelpTopicTitles.NewTopicTitles.AccountPollingOptionNode;

				case "AccountProperties":
			  		return HelpTopicTitles.NewTopicTitles.AccountProperties;

				case "AddAccounts":
			  		return HelpTopicTitles.NewTopicTitles.AddAccounts;

				// This label returns the AddAccounts constant rather than AddDevices. The two
				// constants hold the identical path, t_addAccountDevices.html, so the result is
				// the same either way. If one of those constants is changed on its own, this case
				// follows AddAccounts, while GetOldTopicTitle uses its own AddDevices constant.
				case "AddDevices":
			  		return HelpTopicTitles.NewTopicTitles.AddAccounts;

				case "AddGroupMembers":
			  		return HelpTopicTitles.NewTopicTitles.AddGroupMembers;

				case "AddNewAccount":
			  		return HelpTopicTitles.NewTopicTitles.AddNewAccount;

				// "NewAccount" is a second spelling routed to the AddNewAccount page, so both the
				// AddNewAccount and NewAccount class names open t_createNewAccount.html.
				// GetOldTopicTitle keeps the same alias.
				case "NewAccount":
					return HelpTopicTitles.NewTopicTitles.AddNewAccount;

				case "AddressBook":
			  		return HelpTopicTitles.NewTopicTitles.AddressBook;

				case "AuthenticationOptionNode":
			  		return HelpTopicTitles.NewTopicTitles.AuthenticationOptionNode;

				case "AuthenticationSettingsDlg":
			  		return HelpTopicTitles.NewTopicTitles.AuthenticationSettingsDlg;

				// AutoSleepTimer is one of several labels that land on the shared c_advancedMenu
				// page. The others include SystemSettingsDlg, OffsetDlg, EncryptionKeyEdit,
				// RestrictionListEdit, DeviceDefaultPropDlg and the network-settings dialogs, so
				// changing that one constant string moves all of them at once only if they share
				// the constant, which they do not: each has its own constant holding the same
				// path.
				case "AutoSleepTimer":
			  		return HelpTopicTitles.NewTopicTitles.AutoSleepTimer;

				// The three uninstall dialogs (BaseDeviceUnInstallDlg, BaseDVUnInstallationDlg,
				// BaseHostUnInstallDlg) share t_uninstallPrinterDrivers.html in this layout. In
				// the old layout, BaseDeviceUnInstallDlg gets "76169.html" while the other two get
				// "76305.html".
				case "BaseDeviceUnInstallDlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseDeviceUnInstallDlg;

				// Upgrade dialogs all reach t_upgradePrinterDrivers.html here. In the old layout,
				// BaseDeviceViewUpgrade is "76005.html" and BaseDVUpgradeDlg, BaseHostUpgradeDlg
				// and BaseQueueViewUpgradeDlg are "76300.html".
				case "BaseDeviceViewUpgrade":
			  		return HelpTopicTitles.NewTopicTitles.BaseDeviceViewUpgrade;

				case "BaseDiscoverDlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseDiscoverDlg;

				case "BaseDVChangeSettingsDlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseDVChangeSettingsDlg;

				case "BaseDVUnInstallationDlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseDVUnInstallationDlg;

				case "BaseDVUpgradeDlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseDVUpgradeDlg;

				case "BaseHostUnInstallDlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseHostUnInstallDlg;

				case "BaseHostUpgradeDlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseHostUpgradeDlg;

				// BaseHostViewDlg and BaseInstallFromDVdlg both open t_installPrinterDrivers.html
				// here. The old layout separates them as "76295.html" and "75987.html".
				case "BaseHostViewDlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseHostViewDlg;

				case "BaseHVChangeSettingDlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseHVChangeSettingDlg;

				case "BaseInstallFromDVdlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseInstallFromDVdlg;

				case "BaseQueueViewUpgradeDlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseQueueViewUpgradeDlg;

				// BaseQVAddlDlg is the only label pointing at the additional-driver-versions page,
				// and it is spelled exactly as shown for matching.
				case "BaseQVAddlDlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseQVAddlDlg;

				case "BaseQVChangeSettingsDlg":
			  		return HelpTopicTitles.NewTopicTitles.BaseQVChangeSettingsDlg;

				case "BaseViewControl":
			  		return HelpTopicTitles.NewTopicTitles.BaseViewControl;

				case "BroadcastDlg":
			  		return HelpTopicTitles.NewTopicTitles.BroadcastDlg;

				case "CertificateSetupDlg":
			  		return HelpTopicTitles.NewTopicTitles.CertificateSetupDlg;

				case "CertificateSetupWizardDlg":
			  		return HelpTopicTitles.NewTopicTitles.CertificateSetupWizardDlg;

				// The bare name "Commands" is a case label of its own and resolves to the shared
				// c_host page. It does not match any "MenuCommands_" or "ToolCommands_" prefixed
				// name, because matching is whole-string.
				case "Commands":
			  		return HelpTopicTitles.NewTopicTitles.Commands;

				// Labels with a "CommonOperations_" prefix are distinct keys from their unprefixed
				// twins. For example, "EditItemForm" returns t_addContactToGroup.html, but
				// "CommonOperations_EditItemForm" returns t_addContacts.html, so callers must pass
				// the exact prefixed string.
				case "CommonOperations_AddGroupMember":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_AddGroupMember;

				// The label contains "Adddress" with three d's. It matches only that exact
				// spelling, so a caller passing the correctly spelled form would fall to default.
				case "CommonOperations_AdddressBookForm":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_AdddressBookForm;

				// "CommonOperations_GroupSettings" returns t_addGroups.html, while plain
				// "GroupSettings" returns c_addressBook.html. In the old layout both give
				// "21121.html".
				case "CommonOperations_GroupSettings":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_GroupSettings;

				case "CommonOperations_EditItemForm":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_EditItemForm;

				case "CommonOperations_OneTouchKey":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_OneTouchKey;

				case "CommonOperations_SystemSettingsDlg":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_SystemSettingsDlg;

				case "CommonOperations_DefaultPropDlg":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_DefaultPropDlg;

				case "CommonOperations_DeviceNetworkSettingsDlg":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_DeviceNetworkSettingsDlg;

				case "CommonOperations_AuthenticationSettingsDlg":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_AuthenticationSettingsDlg;

				// In this layout the advanced authentication dialog shares
				// t_configuringAuthenticationSettings.html with the basic one. In the old layout
				// it has its own page, "62727.html", against "60911.html".
				case "CommonOperations_AuthSettingsAdvancedDlg":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_AuthSettingsAdvancedDlg;

				case "CommonOperations_DeviceGroups":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_DeviceGroups;

				case "CommonOperations_DeviceUsers":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_DeviceUsers;

				case "CommonOperations_OperateSimpleLogin":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_OperateSimpleLogin;

				case "CommonOperations_DocumentBoxForm":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_DocumentBoxForm;

				// RemoteServicesDlg and DeviceRegistrationDlg get separate pages here. In the old
				// layout both return "21303.html", the same file the old default returns.
				case "CommonOperations_RemoteServicesDlg":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_RemoteServicesDlg;

				case "CommonOperations_DeviceRegistrationDlg":
			  		return HelpTopicTitles.NewTopicTitles.CommonOperations_DeviceRegistrationDlg;

				// CounterReports and CounterReportSettings share t_addingCounterReports.html here.
				// GetOldTopicTitle gives them different pages, "66222.html" and "66232.html".
				case "CounterReports":
			  		return HelpTopicTitles.NewTopicTitles.CounterReports;

				case "CounterReportSettings":
			  		return HelpTopicTitles.NewTopicTitles.CounterReportSettings;

				case "CounterSummary":
			  		return HelpTopicTitles.NewTopicTitles.CounterSummary;

				case "CreateQueueDlg":
			  		return HelpTopicTitles.NewTopicTitles.CreateQueueDlg;

				// CustomBoxListDlg opens the add-document-box task here. In the old layout it
				// shares "127217.html" with AccountIDListDlg and LoginListDlg.
				case "CustomBoxListDlg":
			  		return HelpTopicTitles.NewTopicTitles.CustomBoxListDlg;

				case "DeviceAccountingSettingsForm":
			  		return HelpTopicTitles.NewTopicTitles.DeviceAccountingSettingsForm;

				case "DeviceAccounts":
			  		return HelpTopicTitles.NewTopicTitles.DeviceAccounts;

				case "DeviceCommunicationSettingsDlg":
			  		return HelpTopicTitles.NewTopicTitles.DeviceCommunicationSettingsDlg;

				case "DeviceDefaultPropDlg":
			  		return HelpTopicTitles.NewTopicTitles.DeviceDefaultPropDlg;

				case "DeviceGroups":
			  		return HelpTopicTitles.NewTopicTitles.DeviceGroups;

				case "DeviceJobs":
			  		return HelpTopicTitles.NewTopicTitles.DeviceJobs;

				case "DeviceMap":
			  		return HelpTopicTitles.NewTopicTitles.DeviceMap;

				case "DeviceNetworkSettingsDlg":
			  		return HelpTopicTitles.NewTopicTitles.DeviceNetworkSettingsDlg;

				// DevicePropertiesReports maps to the report-settings page and
				// DevicePropertiesReportSettings maps to the create-report page, which is the
				// reverse of what the names suggest. Callers get exactly those constants.
				case "DevicePropertiesReports":
			  		return HelpTopicTitles.NewTopicTitles.DevicePropertiesReports;

				case "DevicePropertiesReportSettings":
			  		return HelpTopicTitles.NewTopicTitles.DevicePropertiesReportSettings;

				case "DeviceStoredJobs":
			  		return HelpTopicTitles.NewTopicTitles.DeviceStoredJobs;

				case "DeviceUsers":
			  		return HelpTopicTitles.NewTopicTitles.DeviceUsers;

				case "DeviceVMB":
			  		return HelpTopicTitles.NewTopicTitles.DeviceVMB;

				// DiscoveryProgressDlg and BaseDiscoverDlg both resolve to t_addingDevices.html,
				// but DiscoveryWizard on the next case resolves to t_addingHosts.html.
				case "DiscoveryProgressDlg":
			  		return HelpTopicTitles.NewTopicTitles.DiscoveryProgressDlg;

				case "DiscoveryWizard":
			  		return HelpTopicTitles.NewTopicTitles.DiscoveryWizard;

				case "DomainAdminLoginDialog":
			  		return HelpTopicTitles.NewTopicTitles.DomainAdminLoginDialog;

				case "DriverInfoDialog":
			  		return HelpTopicTitles.NewTopicTitles.DriverInfoDialog;

				// Plain "EditItemForm" gets the same page as CommonOperations_AddGroupMember,
				// t_addContactToGroup.html, not the one CommonOperations_EditItemForm gets.
				case "EditItemForm":
			  		return HelpTopicTitles.NewTopicTitles.EditItemForm;

				case "EditQueueName":
			  		return HelpTopicTitles.NewTopicTitles.EditQueueName;

				case "EncryptionKeyEdit":
			  		return HelpTopicTitles.NewTopicTitles.EncryptionKeyEdit;

				case "ExcludedDevicesDlg":
			  		return HelpTopicTitles.NewTopicTitles.ExcludedDevicesDlg;

				case "ExcludedHostsDialog":
			  		return HelpTopicTitles.NewTopicTitles.ExcludedHostsDialog;

				case "FirmwareUpgradeProgressDlg":
			  		return HelpTopicTitles.NewTopicTitles.FirmwareUpgradeProgressDlg;

				case "FirmwareUpgradeWizardDlg":
			  		return HelpTopicTitles.NewTopicTitles.FirmwareUpgradeWizardDlg;

				// Unprefixed GroupSettings goes to the address book overview, the same path as
				// AddressBook and CommonOperations_AdddressBookForm.
				case "GroupSettings":
			  		return HelpTopicTitles.NewTopicTitles.GroupSettings;

				case "HostAdminLoginDialog":
			  		return HelpTopicTitles.NewTopicTitles.HostAdminLoginDialog;

				// HyPASDlg, HyPASProgressDlg and HyPASWizardDlg share one device-applications page
				// here, and in the old layout they share "76195.html".
				case "HyPASDlg":
			  		return HelpTopicTitles.NewTopicTitles.HyPASDlg;

				case "HyPASProgressDlg":
			  		return HelpTopicTitles.NewTopicTitles.HyPASProgressDlg;

				case "HyPASWizardDlg":
			  		return HelpTopicTitles.NewTopicTitles.HyPASWizardDlg;

				case "ImportBackgroundDlg":
			  		return HelpTopicTitles.NewTopicTitles.ImportBackgroundDlg;

				case "ImportToNewWSDlg":
			  		return HelpTopicTitles.NewTopicTitles.ImportToNewWSDlg;

				case "JobDetail":
			  		return HelpTopicTitles.NewTopicTitles.JobDetail;

				case "JobsLogExportDialog":
			  		return HelpTopicTitles.NewTopicTitles.JobsLogExportDialog;

				case "LoginListDlg":
			  		return HelpTopicTitles.NewTopicTitles.LoginListDlg;

				case "LogManagementSettings":
			  		return HelpTopicTitles.NewTopicTitles.LogManagementSettings;

				// "LogVewer" is matched exactly as spelled and is routed to the
				// LogManagementSettings constant, so both names open t_viewAuditLogRecords.html.
				// Respelling the label would stop matching whatever callers currently pass and
				// send them to default.
				case "LogVewer":
			  		return HelpTopicTitles.NewTopicTitles.LogManagementSettings;

				case "MailSettingsOptionNode":
			  		return HelpTopicTitles.NewTopicTitles.MailSettingsOptionNode;

				case "MainForm_AccountInfo":
			  		return HelpTopicTitles.NewTopicTitles.MainForm_AccountInfo;

				case "MainForm_DeviceInfo":
			  		return HelpTopicTitles.NewTopicTitles.MainForm_DeviceInfo;

				case "MasterWizardPresenter":
			  		return HelpTopicTitles.NewTopicTitles.MasterWizardPresenter;

				case "MenuCommands_AccountInfo":
			  		return HelpTopicTitles.NewTopicTitles.MenuCommands_AccountInfo;

				case "MenuCommands_AccountMultiSet":
			  		return HelpTopicTitles.NewTopicTitles.MenuCommands_AccountMultiSet;

				// The explicit MenuCommands_Workbench case returns the same constant as default.
				// Because of this, the top page comes back both for this name and for any name not
				// listed.
				case "MenuCommands_Workbench":
			  		return HelpTopicTitles.NewTopicTitles.MenuCommands_Workbench;

				case "MenuCommands_DeviceMultiSet":
			  		return HelpTopicTitles.NewTopicTitles.MenuCommands_DeviceMultiSet;

				case "MultiDeviceCommunicationSettingsDlg":
			  		return HelpTopicTitles.NewTopicTitles.MultiDeviceCommunicationSettingsDlg;

				// NotificationSettingsDialog (device notifications) and NotifSettingsDialog
				// (accounting notifications) are different strings and return different pages. One
				// must not be treated as an abbreviation of the other.
				case "NotificationSettingsDialog":
			  		return HelpTopicTitles.NewTopicTitles.NotificationSettingsDialog;

				case "NotifSettingsDialog":
			  		return HelpTopicTitles.NewTopicTitles.NotifSettingsDialog;

				case "OffsetDlg":
			  		return HelpTopicTitles.NewTopicTitles.OffsetDlg;

				case "OperateSimpleLogin2":
			  		return HelpTopicTitles.NewTopicTitles.OperateSimpleLogin2;

				case "OperateUser":
			  		return HelpTopicTitles.NewTopicTitles.OperateUser;

				case "OperateUserAdvanced":
			  		return HelpTopicTitles.NewTopicTitles.OperateUserAdvanced;

				case "OptionalFunctionDialogPresenter":
			  		return HelpTopicTitles.NewTopicTitles.OptionalFunctionDialogPresenter;

				case "OptionsDialog":
			  		return HelpTopicTitles.NewTopicTitles.OptionsDialog;

				case "PollingOptionNode":
			  		return HelpTopicTitles.NewTopicTitles.PollingOptionNode;

				case "QueueInfoDialog":
			  		return HelpTopicTitles.NewTopicTitles.QueueInfoDialog;

				case "RemoteShutdownWizardDlg":
			  		return HelpTopicTitles.NewTopicTitles.RemoteShutdownWizardDlg;

				case "RestartDeviceWizardDlg":
			  		return HelpTopicTitles.NewTopicTitles.RestartDeviceWizardDlg;

				// "DeviceRestartWizardDlg" is an alias that returns the RestartDeviceWizardDlg
				// constant. RemoteShutdownWizardDlg holds the same t_restartNetworkOrDevice.html
				// path, so all three names open one page.
				case "DeviceRestartWizardDlg":
			  		return HelpTopicTitles.NewTopicTitles.RestartDeviceWizardDlg;

				case "RestrictionListEdit":
			  		return HelpTopicTitles.NewTopicTitles.RestrictionListEdit;

				case "ScheduledDiscoveryDialog":
			  		return HelpTopicTitles.NewTopicTitles.ScheduledDiscoveryDialog;

				case "SchedulerViewer":
			  		return HelpTopicTitles.NewTopicTitles.SchedulerViewer;

				case "SelWorkspaceForm":
			  		return HelpTopicTitles.NewTopicTitles.SelWorkspaceForm;

				case "SimpleLoginsDlg":
			  		return HelpTopicTitles.NewTopicTitles.SimpleLoginsDlg;

				case "SingleDevicePropDlg":
			  		return HelpTopicTitles.NewTopicTitles.SingleDevicePropDlg;

				case "SystemSettingsDlg":
			  		return HelpTopicTitles.NewTopicTitles.SystemSettingsDlg;

				case "ToolCommands_AccountInfo":
			  		return HelpTopicTitles.NewTopicTitles.ToolCommands_AccountInfo;

				case "ToolCommands_DeviceInfo":
			  		return HelpTopicTitles.NewTopicTitles.ToolCommands_DeviceInfo;

				case "ToolCommands_DeviceMap":
			  		return HelpTopicTitles.NewTopicTitles.ToolCommands_DeviceMap;

				case "TrapOptionNode":
			  		return HelpTopicTitles.NewTopicTitles.TrapOptionNode;

				// UpdateSettingsOptionNode returns its own constant, whose value equals
				// MailSettingsOptionNode's t_editEmailOptions.html, and the old layout likewise
				// gives both "66058.html".
				case "UpdateSettingsOptionNode":
			  		return HelpTopicTitles.NewTopicTitles.UpdateSettingsOptionNode;

				case "ViewFilterForm":
			  		return HelpTopicTitles.NewTopicTitles.ViewFilterForm;

				// Reached for null, for an empty string and for any unlisted or differently cased
				// name. Example: GetNewTopicTitle("FooDlg") returns
				// NewTopicTitles.MenuCommands_Workbench, the 01NetViewer top page. A caller
				// therefore cannot tell from the result whether its name was recognised.
				default:
			  		return HelpTopicTitles.NewTopicTitles.MenuCommands_Workbench;

			}
		}

		/// <summary>
		/// Same lookup as GetNewTopicTitle, but it returns a bare page file name from
		/// OldTopicTitles instead of a folder-qualified path. For example, "OffsetDlg" yields
		/// "66443.html" here and c_advancedMenu.html from the new method.
		/// </summary>
		public static string GetOldTopicTitle( string className )
		{
			// Same switch rules as the new-layout method: exact case-sensitive match, null and
			// unknown names go to default, and there are no exceptions. The labels and their order
			// match GetNewTopicTitle, so a name added to one switch should be added to the other.
			switch( className )
			{
				case "AboutDialog":
					return HelpTopicTitles.OldTopicTitles.AboutDialog;

				case "AccountDevices":
			  		return HelpTopicTitles.OldTopicTitles.AccountDevices;

				case "AccountIDListDlg":
					return HelpTopicTitles.OldTopicTitles.AccountIDListDlg;

				case "AccountPollingOptionNode":
			  		return HelpTopicTitles.OldTopicTitles.AccountPollingOptionNode;

				case "AccountProperties":
			  		return HelpTopicTitles.OldTopicTitles.AccountProperties;

				case "AddAccounts":
			  		return HelpTopicTitles.OldTopicTitles.AddAccounts;

				// Unlike the new-layout switch, this case returns OldTopicTitles.AddDevices. That
				// constant equals AddAccounts ("66204.html"), so both names still open the same
				// old page.
				case "AddDevices":
			  		return HelpTopicTitles.OldTopicTitles.AddDevices;

				case "AddGroupMembers":
					return HelpTopicTitles.OldTopicTitles.AddGroupMembers;

				case "AddNewAccount":
			  		return HelpTopicTitles.OldTopicTitles.AddNewAccount;

				// Alias kept in step with the new switch: "NewAccount" returns the AddNewAccount
				// constant, "66207.html".
				case "NewAccount":
					return HelpTopicTitles.OldTopicTitles.AddNewAccount;

				case "AddressBook":
			  		return HelpTopicTitles.OldTopicTitles.AddressBook;

				case "AuthenticationOptionNode":
			  		return HelpTopicTitles.OldTopicTitles.AuthenticationOptionNode;

				case "AuthenticationSettingsDlg":
			  		return HelpTopicTitles.OldTopicTitles.AuthenticationSettingsDlg;

				case "AutoSleepTimer":
			  		return HelpTopicTitles.OldTopicTitles.AutoSleepTimer;

				case "BaseDeviceUnInstallDlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseDeviceUnInstallDlg;

				case "BaseDeviceViewUpgrade":
			  		return HelpTopicTitles.OldTopicTitles.BaseDeviceViewUpgrade;

				case "BaseDiscoverDlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseDiscoverDlg;

				case "BaseDVChangeSettingsDlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseDVChangeSettingsDlg;

				case "BaseDVUnInstallationDlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseDVUnInstallationDlg;

				case "BaseDVUpgradeDlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseDVUpgradeDlg;

				case "BaseHostUnInstallDlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseHostUnInstallDlg;

				case "BaseHostUpgradeDlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseHostUpgradeDlg;

				case "BaseHostViewDlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseHostViewDlg;

				case "BaseHVChangeSettingDlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseHVChangeSettingDlg;

				case "BaseInstallFromDVdlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseInstallFromDVdlg;

				case "BaseQueueViewUpgradeDlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseQueueViewUpgradeDlg;

				case "BaseQVAddlDlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseQVAddlDlg;

				case "BaseQVChangeSettingsDlg":
			  		return HelpTopicTitles.OldTopicTitles.BaseQVChangeSettingsDlg;

				case "BaseViewControl":
			  		return HelpTopicTitles.OldTopicTitles.BaseViewControl;

				case "BroadcastDlg":
			  		return HelpTopicTitles.OldTopicTitles.BroadcastDlg;

				case "CertificateSetupDlg":
			  		return HelpTopicTitles.OldTopicTitles.CertificateSetupDlg;

				case "CertificateSetupWizardDlg":
			  		return HelpTopicTitles.OldTopicTitles.CertificateSetupWizardDlg;

				case "Commands":
			  		return HelpTopicTitles.OldTopicTitles.Commands;

				// In this layout CommonOperations_AddGroupMember and AddGroupMembers both give
				// "21131.html". The new layout splits them between t_addContactToGroup.html and
				// t_addGroups.html.
				case "CommonOperations_AddGroupMember":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_AddGroupMember;

				case "CommonOperations_AdddressBookForm":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_AdddressBookForm;

				case "CommonOperations_GroupSettings":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_GroupSettings;

				case "CommonOperations_EditItemForm":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_EditItemForm;

				case "CommonOperations_OneTouchKey":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_OneTouchKey;

				case "CommonOperations_SystemSettingsDlg":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_SystemSettingsDlg;

				case "CommonOperations_DefaultPropDlg":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_DefaultPropDlg;

				case "CommonOperations_DeviceNetworkSettingsDlg":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_DeviceNetworkSettingsDlg;

				case "CommonOperations_AuthenticationSettingsDlg":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_AuthenticationSettingsDlg;

				case "CommonOperations_AuthSettingsAdvancedDlg":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_AuthSettingsAdvancedDlg;

				case "CommonOperations_DeviceGroups":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_DeviceGroups;

				case "CommonOperations_DeviceUsers":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_DeviceUsers;

				case "CommonOperations_OperateSimpleLogin":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_OperateSimpleLogin;

				case "CommonOperations_DocumentBoxForm":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_DocumentBoxForm;

				case "CommonOperations_RemoteServicesDlg":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_RemoteServicesDlg;

				case "CommonOperations_DeviceRegistrationDlg":
			  		return HelpTopicTitles.OldTopicTitles.CommonOperations_DeviceRegistrationDlg;

				case "CounterReports":
			  		return HelpTopicTitles.OldTopicTitles.CounterReports;

				case "CounterReportSettings":
			  		return HelpTopicTitles.OldTopicTitles.CounterReportSettings;

				case "CounterSummary":
			  		return HelpTopicTitles.OldTopicTitles.CounterSummary;

				case "CreateQueueDlg":
			  		return HelpTopicTitles.OldTopicTitles.CreateQueueDlg;

				case "CustomBoxListDlg":
			  		return HelpTopicTitles.OldTopicTitles.CustomBoxListDlg;

				case "DeviceAccountingSettingsForm":
			  		return HelpTopicTitles.OldTopicTitles.DeviceAccountingSettingsForm;

				case "DeviceAccounts":
			  		return HelpTopicTitles.OldTopicTitles.DeviceAccounts;

				case "DeviceCommunicationSettingsDlg":
			  		return HelpTopicTitles.OldTopicTitles.DeviceCommunicationSettingsDlg;

				case "DeviceDefaultPropDlg":
			  		return HelpTopicTitles.OldTopicTitles.DeviceDefaultPropDlg;

				case "DeviceGroups":
			  		return HelpTopicTitles.OldTopicTitles.DeviceGroups;

				case "DeviceJobs":
			  		return HelpTopicTitles.OldTopicTitles.DeviceJobs;

				case "DeviceMap":
			  		return HelpTopicTitles.OldTopicTitles.DeviceMap;

				case "DeviceNetworkSettingsDlg":
			  		return HelpTopicTitles.OldTopicTitles.DeviceNetworkSettingsDlg;

				case "DevicePropertiesReports":
			  		return HelpTopicTitles.OldTopicTitles.DevicePropertiesReports;

				case "DevicePropertiesReportSettings":
			  		return HelpTopicTitles.OldTopicTitles.DevicePropertiesReportSettings;

				case "DeviceStoredJobs":
			  		return HelpTopicTitles.OldTopicTitles.DeviceStoredJobs;

				case "DeviceUsers":
			  		return HelpTopicTitles.OldTopicTitles.DeviceUsers;

				case "DeviceVMB":
			  		return HelpTopicTitles.OldTopicTitles.DeviceVMB;

				case "DiscoveryProgressDlg":
			  		return HelpTopicTitles.OldTopicTitles.DiscoveryProgressDlg;

				case "DiscoveryWizard":
			  		return HelpTopicTitles.OldTopicTitles.DiscoveryWizard;

				case "DomainAdminLoginDialog":
			  		return HelpTopicTitles.OldTopicTitles.DomainAdminLoginDialog;

				case "DriverInfoDialog":
			  		return HelpTopicTitles.OldTopicTitles.DriverInfoDialog;

				case "EditItemForm":
			  		return HelpTopicTitles.OldTopicTitles.EditItemForm;

				case "EditQueueName":
			  		return HelpTopicTitles.OldTopicTitles.EditQueueName;

				case "EncryptionKeyEdit":
			  		return HelpTopicTitles.OldTopicTitles.EncryptionKeyEdit;

				case "ExcludedDevicesDlg":
			  		return HelpTopicTitles.OldTopicTitles.ExcludedDevicesDlg;

				case "ExcludedHostsDialog":
			  		return HelpTopicTitles.OldTopicTitles.ExcludedHostsDialog;

				case "FirmwareUpgradeProgressDlg":
			  		return HelpTopicTitles.OldTopicTitles.FirmwareUpgradeProgressDlg;

				case "FirmwareUpgradeWizardDlg":
			  		return HelpTopicTitles.OldTopicTitles.FirmwareUpgradeWizardDlg;

				case "GroupSettings":
			  		return HelpTopicTitles.OldTopicTitles.GroupSettings;

				case "HostAdminLoginDialog":
			  		return HelpTopicTitles.OldTopicTitles.HostAdminLoginDialog;

				case "HyPASDlg":
			  		return HelpTopicTitles.OldTopicTitles.HyPASDlg;

				case "HyPASProgressDlg":
			  		return HelpTopicTitles.OldTopicTitles.HyPASProgressDlg;

				case "HyPASWizardDlg":
			  		return HelpTopicTitles.OldTopicTitles.HyPASWizardDlg;

				case "ImportBackgroundDlg":
			  		return HelpTopicTitles.OldTopicTitles.ImportBackgroundDlg;

				case "ImportToNewWSDlg":
			  		return HelpTopicTitles.OldTopicTitles.ImportToNewWSDlg;

				case "JobDetail":
			  		return HelpTopicTitles.OldTopicTitles.JobDetail;

				case "JobsLogExportDialog":
			  		return HelpTopicTitles.OldTopicTitles.JobsLogExportDialog;

				case "LoginListDlg":
			  		return HelpTopicTitles.OldTopicTitles.LoginListDlg;

				case "LogManagementSettings":
			  		return HelpTopicTitles.OldTopicTitles.LogManagementSettings;

				// Old-layout counterpart of the "LogVewer" alias. It returns the
				// LogManagementSettings constant, "182950.html".
				case "LogVewer":
			  		return HelpTopicTitles.OldTopicTitles.LogManagementSettings;

				case "MailSettingsOptionNode":
			  		return HelpTopicTitles.OldTopicTitles.MailSettingsOptionNode;

				case "MainForm_AccountInfo":
			  		return HelpTopicTitles.OldTopicTitles.MainForm_AccountInfo;

				case "MainForm_DeviceInfo":
			  		return HelpTopicTitles.OldTopicTitles.MainForm_DeviceInfo;

				case "MasterWizardPresenter":
			  		return HelpTopicTitles.OldTopicTitles.MasterWizardPresenter;

				case "MenuCommands_AccountInfo":
			  		return HelpTopicTitles.OldTopicTitles.MenuCommands_AccountInfo;

				case "MenuCommands_AccountMultiSet":
			  		return HelpTopicTitles.OldTopicTitles.MenuCommands_AccountMultiSet;

				case "MenuCommands_Workbench":
			  		return HelpTopicTitles.OldTopicTitles.MenuCommands_Workbench;

				case "MenuCommands_DeviceMultiSet":
			  		return HelpTopicTitles.OldTopicTitles.MenuCommands_DeviceMultiSet;

				case "MultiDeviceCommunicationSettingsDlg":
			  		return HelpTopicTitles.OldTopicTitles.MultiDeviceCommunicationSettingsDlg;

				case "NotificationSettingsDialog":
			  		return HelpTopicTitles.OldTopicTitles.NotificationSettingsDialog;

				case "NotifSettingsDialog":
			  		return HelpTopicTitles.OldTopicTitles.NotifSettingsDialog;

				case "OffsetDlg":
			  		return HelpTopicTitles.OldTopicTitles.OffsetDlg;

				case "OperateSimpleLogin2":
			  		return HelpTopicTitles.OldTopicTitles.OperateSimpleLogin2;

				case "OperateUser":
			  		return HelpTopicTitles.OldTopicTitles.OperateUser;

				case "OperateUserAdvanced":
			  		return HelpTopicTitles.OldTopicTitles.OperateUserAdvanced;

				case "OptionalFunctionDialogPresenter":
			  		return HelpTopicTitles.OldTopicTitles.OptionalFunctionDialogPresenter;

				case "OptionsDialog":
			  		return HelpTopicTitles.OldTopicTitles.OptionsDialog;

				case "PollingOptionNode":
			  		return HelpTopicTitles.OldTopicTitles.PollingOptionNode;

				case "QueueInfoDialog":
			  		return HelpTopicTitles.OldTopicTitles.QueueInfoDialog;

				case "RemoteShutdownWizardDlg":
			  		return HelpTopicTitles.OldTopicTitles.RemoteShutdownWizardDlg;

				case "RestartDeviceWizardDlg":
			  		return HelpTopicTitles.OldTopicTitles.RestartDeviceWizardDlg;

				// Alias mirrored from the new switch. DeviceRestartWizardDlg,
				// RestartDeviceWizardDlg and RemoteShutdownWizardDlg all give "182001.html".
				case "DeviceRestartWizardDlg":
			  		return HelpTopicTitles.OldTopicTitles.RestartDeviceWizardDlg;

				case "RestrictionListEdit":
			  		return HelpTopicTitles.OldTopicTitles.RestrictionListEdit;

				case "ScheduledDiscoveryDialog":
			  		return HelpTopicTitles.OldTopicTitles.ScheduledDiscoveryDialog;

				case "SchedulerViewer":
			  		return HelpTopicTitles.OldTopicTitles.SchedulerViewer;

				case "SelWorkspaceForm":
			  		return HelpTopicTitles.OldTopicTitles.SelWorkspaceForm;

				case "SimpleLoginsDlg":
			  		return HelpTopicTitles.OldTopicTitles.SimpleLoginsDlg;

				case "SingleDevicePropDlg":
			  		return HelpTopicTitles.OldTopicTitles.SingleDevicePropDlg;

				case "SystemSettingsDlg":
			  		return HelpTopicTitles.OldTopicTitles.SystemSettingsDlg;

				case "ToolCommands_AccountInfo":
			  		return HelpTopicTitles.OldTopicTitles.ToolCommands_AccountInfo;

				case "ToolCommands_DeviceInfo":
			  		return HelpTopicTitles.OldTopicTitles.ToolCommands_DeviceInfo;

				case "ToolCommands_DeviceMap":
			  		return HelpTopicTitles.OldTopicTitles.ToolCommands_DeviceMap;

				case "TrapOptionNode":
			  		return HelpTopicTitles.OldTopicTitles.TrapOptionNode;

				case "UpdateSettingsOptionNode":
			  		return HelpTopicTitles.OldTopicTitles.UpdateSettingsOptionNode;

				case "ViewFilterForm":
			  		return HelpTopicTitles.OldTopicTitles.ViewFilterForm;

				// Unknown, null and unlisted names get "21303.html", which is also the value of
				// CommonOperations_RemoteServicesDlg and CommonOperations_DeviceRegistrationDlg.
				// In this layout a caller cannot tell those two dialogs apart from an unrecognised
				// name by the returned page.
				default:
			  		return HelpTopicTitles.OldTopicTitles.MenuCommands_Workbench;

			}
		}
		/// <summary>
		/// Holds the new-layout targets as const strings, each a forward-slash relative path with a
		/// numbered section folder and an .html page. Because they are C# constants, their values
		/// are copied into any assembly that reads them at compile time, so an edited path reaches
		/// other assemblies only after they are rebuilt.
		/// </summary>
		public class NewTopicTitles
		{
			/// <summary>
			/// Verbatim (@) literals; none of these paths contains a backslash or quote, so the @
			/// prefix does not change any value.
			/// </summary>
			public const string AboutDialog = @"GARVEZO/_GARVEZO_topics/02QuickStart/c_userInterface.html";
			public const string AccountDevices = @"GARVEZO/_GARVEZO_topics/05Account/t_viewAccountsAndDevices.html";
			public const string AccountIDListDlg = @"GARVEZO/_GARVEZO_topics/06Host/c_host.html";
			public const string AccountPollingOptionNode = @"GARVEZO/_GARVEZO_topics/09Options/t_editAccountPollingOptions.html";
			public const string AccountProperties = @"GARVEZO/_GARVEZO_topics/05Account/t_displayingAccountProperties.html";
			public const string AddAccounts = @"GARVEZO/_GARVEZO_topics/05Account/t_addAccountDevices.html";
			/// <summary>
			/// Same string as AddAccounts above. GetNewTopicTitle returns AddAccounts for the
			/// "AddDevices" label, so editing only this constant would not change what that label
			/// opens.
			/// </summary>
			public const string AddDevices = @"GARVEZO/_GARVEZO_topics/05Account/t_addAccountDevices.html";
			public const string AddGroupMembers = @"GARVEZO/_GARVEZO_topics/04Device/t_addGroups.html";
			public const string AddNewAccount = @"GARVEZO/_GARVEZO_topics/05Account/t_createNewAccount.html";
			public const string AddressBook = @"GARVEZO/_GARVEZO_topics/04Device/c_addressBook.html";
			public const string AuthenticationOptionNode = @"GARVEZO/_GARVEZO_topics/09Options/t_editAuthenticationOptions.html";
			public const string AuthenticationSettingsDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_configuringAuthenticationSettings.html";
			public const string AutoSleepTimer = @"GARVEZO/_GARVEZO_topics/04Device/c_advancedMenu.html";
			public const string BaseDeviceUnInstallDlg = @"GARVEZO/_GARVEZO_topics/06Host/t_uninstallPrinterDrivers.html";
			public const string BaseDeviceViewUpgrade = @"GARVEZO/_GARVEZO_topics/06Host/t_upgradePrinterDrivers.html";
			public const string BaseDiscoverDlg = @"GARVEZO/_GARVEZO_topics/02QuickStart/t_addingDevices.html";
			public const string BaseDVChangeSettingsDlg = @"GARVEZO/_GARVEZO_topics/06Host/t_configurePrinterSettings.html";
			public const string BaseDVUnInstallationDlg = @"GARVEZO/_GARVEZO_topics/06Host/t_uninstallPrinterDrivers.html";
			public const string BaseDVUpgradeDlg = @"GARVEZO/_GARVEZO_topics/06Host/t_upgradePrinterDrivers.html";
			public const string BaseHostUnInstallDlg = @"GARVEZO/_GARVEZO_topics/06Host/t_uninstallPrinterDrivers.html";
			public const string BaseHostUpgradeDlg = @"GARVEZO/_GARVEZO_topics/06Host/t_upgradePrinterDrivers.html";
			public const string BaseHostViewDlg = @"GARVEZO/_GARVEZO_topics/06Host/t_installPrinterDrivers.html";
			public const string BaseHVChangeSettingDlg = @"GARVEZO/_GARVEZO_topics/06Host/t_configurePrinterSettings.html";
			public const string BaseInstallFromDVdlg = @"GARVEZO/_GARVEZO_topics/06Host/t_installPrinterDrivers.html";
			public const string BaseQueueViewUpgradeDlg = @"GARVEZO/_GARVEZO_topics/06Host/t_upgradePrinterDrivers.html";
			public const string BaseQVAddlDlg = @"GARVEZO/_GARVEZO_topics/06Host/t_installAdditionalPrinterDriverVersions.html";
			public const string BaseQVChangeSettingsDlg = @"GARVEZO/_GARVEZO_topics/06Host/t_configurePrinterSettings.html";
			/// <summary>
			/// c_host.html is shared by AccountIDListDlg, BaseViewControl, Commands and
			/// LoginListDlg in this class.
			/// </summary>
			public const string BaseViewControl = @"GARVEZO/_GARVEZO_topics/06Host/c_host.html";
			public const string BroadcastDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_sendingTCPdata.html";
			public const string CertificateSetupDlg = @"GARVEZO/_GARVEZO_topics/04Device/c_managingCertificatesOneDevice.html";
			public const string CertificateSetupWizardDlg = @"GARVEZO/_GARVEZO_topics/04Device/c_certificates.html";
			public const string Commands = @"GARVEZO/_GARVEZO_topics/06Host/c_host.html";
			public const string CommonOperations_AddGroupMember = @"GARVEZO/_GARVEZO_topics/04Device/t_addContactToGroup.html";
			public const string CommonOperations_AdddressBookForm = @"GARVEZO/_GARVEZO_topics/04Device/c_addressBook.html";
			public const string CommonOperations_DepartmentalAdddressBookForm = @"GARVEZO/_GARVEZO_topics/04Device/c_Departmental_Address_Book.html";
			public const string CommonOperations_AddDepartmentalAdddressBook = @"GARVEZO/_GARVEZO_topics/04Device/t_Adding_a_departmental_address_book.html";
			public const string CommonOperations_CopyFromCommonAddressBook = @"GARVEZO/_GARVEZO_topics/04Device/t_Copying_from_common_address_book.html";
			public const string CommonOperations_GroupSettings = @"GARVEZO/_GARVEZO_topics/04Device/t_addGroups.html";
			public const string CommonOperations_EditItemForm = @"GARVEZO/_GARVEZO_topics/04Device/t_addContacts.html";
			public const string CommonOperations_OneTouchKey = @"GARVEZO/_GARVEZO_topics/04Device/c_oneTouchKeys.html";
			/// <summary>
			/// These three CommonOperations_ settings dialogs point at c_advancedMenu.html, the
			/// same page as their unprefixed counterparts and several other device-settings
			/// dialogs.
			/// </summary>
			public const string CommonOperations_SystemSettingsDlg = @"GARVEZO/_GARVEZO_topics/04Device/c_advancedMenu.html";
			public const string CommonOperations_DefaultPropDlg = @"GARVEZO/_GARVEZO_topics/04Device/c_advancedMenu.html";
			public const string CommonOperations_DeviceNetworkSettingsDlg = @"GARVEZO/_GARVEZO_topics/04Device/c_advancedMenu.html";
			public const string CommonOperations_AuthenticationSettingsDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_configuringAuthenticationSettings.html";
			public const string CommonOperations_AuthSettingsAdvancedDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_configuringAuthenticationSettings.html";
			public const string CommonOperations_DeviceGroups = @"GARVEZO/_GARVEZO_topics/04Device/c_networkGroups.html";
			public const string CommonOperations_DeviceUsers = @"GARVEZO/_GARVEZO_topics/04Device/c_deviceUsers.html";
			public const string CommonOperations_OperateSimpleLogin = @"GARVEZO/_GARVEZO_topics/04Device/t_setSimpleLoginKey.html";
			public const string CommonOperations_DocumentBoxForm = @"GARVEZO/_GARVEZO_topics/04Device/c_documentBox.html";
			public const string CommonOperations_RemoteServicesDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_remoteServices.html";
			public const string CommonOperations_DeviceRegistrationDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_deviceRegistration.html";

			public const string CommonOperations_MediaGroup = @"GARVEZO/_GARVEZO_topics/04Device/c_mediaProfileList.html";
			public const string CommonOperations_SizeList = @"GARVEZO/_GARVEZO_topics/04Device/c_sizeProfileList.html";
			public const string CommonOperations_ManageProfiles = @"GARVEZO/_GARVEZO_topics/04Device/t_managingProfiles.html";
			public const string CounterReports = @"GARVEZO/_GARVEZO_topics/05Account/t_addingCounterReports.html";
			public const string CounterReportSettings = @"GARVEZO/_GARVEZO_topics/05Account/t_addingCounterReports.html";
			/// <summary>
			/// CounterSummary points into the 03ViewMgmt folder rather than 05Account, where the
			/// other counter-report pages live.
			/// </summary>
			public const string CounterSummary = @"GARVEZO/_GARVEZO_topics/03ViewMgmt/t_creatingExportFolderReport.html";
			public const string CreateQueueDlg = @"GARVEZO/_GARVEZO_topics/06Host/t_addQueues.html";
			public const string CustomBoxListDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_addDocumentBox.html";
			public const string DeviceAccountingSettingsForm = @"GARVEZO/_GARVEZO_topics/05Account/t_configuringDeviceAccountingSettings.html";
			public const string DeviceAccounts = @"GARVEZO/_GARVEZO_topics/05Account/t_viewAccountsAndDevices.html";
			public const string DeviceCommunicationSettingsDlg = @"GARVEZO/_GARVEZO_topics/07CommunicationSettings/t_setDeviceCommunications.html";
			public const string DeviceDefaultPropDlg = @"GARVEZO/_GARVEZO_topics/04Device/c_advancedMenu.html";
			public const string DeviceGroups = @"GARVEZO/_GARVEZO_topics/04Device/c_networkGroups.html";
			public const string DeviceJobs = @"GARVEZO/_GARVEZO_topics/04Device/c_jobs.html";
			public const string DeviceMap = @"GARVEZO/_GARVEZO_topics/03ViewMgmt/t_customizingMapViews.html";
			public const string DeviceNetworkSettingsDlg = @"GARVEZO/_GARVEZO_topics/04Device/c_advancedMenu.html";
			/// <summary>
			/// The values of DevicePropertiesReports and DevicePropertiesReportSettings are crossed
			/// relative to their names: settings page for the reports label, create page for the
			/// settings label.
			/// </summary>
			public const string DevicePropertiesReports = @"GARVEZO/_GARVEZO_topics/04Device/t_viewChangeDevicePropertiesReportSettings.html";
			public const string DevicePropertiesReportSettings = @"GARVEZO/_GARVEZO_topics/04Device/t_createDevicePropertiesReport.html";
			public const string DeviceStoredJobs = @"GARVEZO/_GARVEZO_topics/04Device/c_storedJobs.html";
			public const string DeviceUsers = @"GARVEZO/_GARVEZO_topics/04Device/c_deviceUsers.html";
			public const string DeviceVMB = @"GARVEZO/_GARVEZO_topics/04Device/c_virtualMailbox.html";
			public const string DiscoveryProgressDlg = @"GARVEZO/_GARVEZO_topics/02QuickStart/t_addingDevices.html";
			public const string DiscoveryWizard = @"GARVEZO/_GARVEZO_topics/02QuickStart/t_addingHosts.html";
			public const string DomainAdminLoginDialog = @"GARVEZO/_GARVEZO_topics/06Host/t_selectDomainAdministratorLoginSettings.html";
			public const string DriverInfoDialog = @"GARVEZO/_GARVEZO_topics/06Host/t_viewListPrinterDrivers.html";
			public const string EditItemForm = @"GARVEZO/_GARVEZO_topics/04Device/t_addContactToGroup.html";
			public const string EditQueueName = @"GARVEZO/_GARVEZO_topics/06Host/t_editQueueName.html";
			public const string EncryptionKeyEdit = @"GARVEZO/_GARVEZO_topics/04Device/c_advancedMenu.html";
			public const string ExcludedDevicesDlg = @"GARVEZO/_GARVEZO_topics/02QuickStart/t_excludeDevice.html";
			public const string ExcludedHostsDialog = @"GARVEZO/_GARVEZO_topics/02QuickStart/t_excludingHostFromDiscovery.html";
			public const string FirmwareUpgradeProgressDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_upgradeFirmware.html";
			public const string FirmwareUpgradeWizardDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_upgradeFirmware.html";
			/// <summary>
			/// GroupSettings shares c_addressBook.html with AddressBook, while
			/// CommonOperations_GroupSettings has t_addGroups.html.
			/// </summary>
			public const string GroupSettings = @"GARVEZO/_GARVEZO_topics/04Device/c_addressBook.html";
			public const string HostAdminLoginDialog = @"GARVEZO/_GARVEZO_topics/06Host/t_selectHostLoginSettings.html";
			public const string HyPASDlg = @"GARVEZO/_GARVEZO_topics/04Device/c_deviceApplications.html";
			public const string HyPASProgressDlg = @"GARVEZO/_GARVEZO_topics/04Device/c_deviceApplications.html";
			public const string HyPASWizardDlg = @"GARVEZO/_GARVEZO_topics/04Device/c_deviceApplications.html";
			public const string ImportBackgroundDlg = @"GARVEZO/_GARVEZO_topics/03ViewMgmt/t_customizingMapViews.html";
			public const string ImportToNewWSDlg = @"GARVEZO/_GARVEZO_topics/08Workspaces/t_importFileToNewWorkspace.html";
			public const string JobDetail = @"GARVEZO/_GARVEZO_topics/04Device/t_showJobDetail.html";
			public const string JobsLogExportDialog = @"GARVEZO/_GARVEZO_topics/04Device/t_exportJobLog.html";
			public const string LoginListDlg = @"GARVEZO/_GARVEZO_topics/06Host/c_host.html";
			/// <summary>
			/// Also returned for the "LogVewer" label, which has no constant of its own.
			/// </summary>
			public const string LogManagementSettings = @"GARVEZO/_GARVEZO_topics/02QuickStart/t_viewAuditLogRecords.html";
			public const string MailSettingsOptionNode = @"GARVEZO/_GARVEZO_topics/09Options/t_editEmailOptions.html";
			public const string MainForm_AccountInfo = @"GARVEZO/_GARVEZO_topics/05Account/c_accounts.html";
			public const string MainForm_DeviceInfo = @"GARVEZO/_GARVEZO_topics/04Device/c_device.html";
			public const string MasterWizardPresenter = @"GARVEZO/_GARVEZO_topics/04Device/c_manageOptionalFunctions.html";
			public const string MenuCommands_AccountInfo = @"GARVEZO/_GARVEZO_topics/05Account/t_viewAccountsAndDevices.html";
			public const string MenuCommands_AccountMultiSet = @"GARVEZO/_GARVEZO_topics/05Account/t_accountingMultiSet.html";
			/// <summary>
			/// Default target of GetNewTopicTitle as well as its explicit value, so changing this
			/// path changes the page for every unrecognised class name.
			/// </summary>
			public const string MenuCommands_Workbench = @"GARVEZO/_GARVEZO_topics/01NetViewer/c_KMnetViewerHelpTopPage.html";
			public const string MenuCommands_DeviceMultiSet = @"GARVEZO/_GARVEZO_topics/04Device/c_deviceMultiset.html";
			public const string MultiDeviceCommunicationSettingsDlg = @"GARVEZO/_GARVEZO_topics/07CommunicationSettings/t_setDeviceCommunications.html";
			public const string NotificationSettingsDialog = @"GARVEZO/_GARVEZO_topics/04Device/t_settingDeviceNotification.html";
			public const string NotifSettingsDialog = @"GARVEZO/_GARVEZO_topics/05Account/t_setAccountingNotification.html";
			public const string OffsetDlg = @"GARVEZO/_GARVEZO_topics/04Device/c_advancedMenu.html";
			public const string OperateSimpleLogin2 = @"GARVEZO/_GARVEZO_topics/04Device/t_setSimpleLoginKey.html";
			public const string OperateUser = @"GARVEZO/_GARVEZO_topics/04Device/c_deviceUsers.html";
			public const string OperateUserAdvanced = @"GARVEZO/_GARVEZO_topics/04Device/c_deviceUsers.html";
			public const string OptionalFunctionDialogPresenter = @"GARVEZO/_GARVEZO_topics/04Device/c_manageOptionalFunctions.html";
			public const string OptionsDialog = @"GARVEZO/_GARVEZO_topics/09Options/c_options.html";
			public const string PollingOptionNode = @"GARVEZO/_GARVEZO_topics/09Options/t_editDevicePollingOptions.html";
			public const string QueueInfoDialog = @"GARVEZO/_GARVEZO_topics/06Host/t_viewListPrinterDrivers.html";
			public const string RemoteShutdownWizardDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_restartNetworkOrDevice.html";
			public const string RestartDeviceWizardDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_restartNetworkOrDevice.html";
			public const string RestrictionListEdit = @"GARVEZO/_GARVEZO_topics/04Device/c_advancedMenu.html";
			public const string ScheduledDiscoveryDialog = @"GARVEZO/_GARVEZO_topics/02QuickStart/t_schedulingAutomaticHostDiscovery.html";
			public const string SchedulerViewer = @"GARVEZO/_GARVEZO_topics/02QuickStart/t_schedulingAutomaticDeviceDiscovery.html";
			public const string SelWorkspaceForm = @"GARVEZO/_GARVEZO_topics/08Workspaces/c_workspaces.html";
			public const string SimpleLoginsDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_setSimpleLoginKey.html";
			public const string SingleDevicePropDlg = @"GARVEZO/_GARVEZO_topics/04Device/t_displayDeviceProperties.html";
			public const string SystemSettingsDlg = @"GARVEZO/_GARVEZO_topics/04Device/c_advancedMenu.html";
			public const string ToolCommands_AccountInfo = @"GARVEZO/_GARVEZO_topics/05Account/t_viewAccountsAndDevices.html";
			public const string ToolCommands_DeviceInfo = @"GARVEZO/_GARVEZO_topics/04Device/c_device.html";
			public const string ToolCommands_DeviceMap = @"GARVEZO/_GARVEZO_topics/03ViewMgmt/t_customizingMapViews.html";
			public const string TrapOptionNode = @"GARVEZO/_GARVEZO_topics/09Options/t_editSNMPTrapOptions.html";
			/// <summary>
			/// Holds the same path as MailSettingsOptionNode, so both option nodes open the
			/// email-options page.
			/// </summary>
			public const string UpdateSettingsOptionNode = @"GARVEZO/_GARVEZO_topics/09Options/t_editEmailOptions.html";
			/// <summary>
			/// Last new-layout constant. A new entry added below it also needs a matching
			/// OldTopicTitles constant and a case in each switch.
			/// </summary>
			public const string ViewFilterForm = @"GARVEZO/_GARVEZO_topics/03ViewMgmt/t_advancedSearching.html";
		}

		/// <summary>
		/// Old-layout targets are bare page file names with no folder part, unlike NewTopicTitles.
		/// Several class names share one file, and the grouping differs from the new layout in
		/// places, so the two classes cannot be derived from each other.
		/// </summary>
		public class OldTopicTitles
		{
			/// <summary>
			/// Value returned by GetOldTopicTitle("AboutDialog").
			/// </summary>
			public const string AboutDialog = @"66346.html";
			public const string AccountDevices = @"66614.html";
			public const string AccountIDListDlg = @"127217.html";
			public const string AccountPollingOptionNode = @"65904.html";
			public const string AccountProperties = @"66604.html";
			public const string AddAccounts = @"66204.html";
			/// <summary>
			/// Equal to AddAccounts on the line above, so the AddAccounts and AddDevices labels
			/// open the same old page whichever constant a switch case names.
			/// </summary>
			public const string AddDevices = @"66204.html";
			public const string AddGroupMembers = @"21131.html";
			public const string AddNewAccount = @"66207.html";
			public const string AddressBook = @"21121.html";
			public const string AuthenticationOptionNode = @"66328.html";
			public const string AuthenticationSettingsDlg = @"60911.html";
			public const string AutoSleepTimer = @"66443.html";
			public const string BaseDeviceUnInstallDlg = @"76169.html";
			public const string BaseDeviceViewUpgrade = @"76005.html";
			public const string BaseDiscoverDlg = @"66170.html";
			public const string BaseDVChangeSettingsDlg = @"76335.html";
			public const string BaseDVUnInstallationDlg = @"76305.html";
			public const string BaseDVUpgradeDlg = @"76300.html";
			public const string BaseHostUnInstallDlg = @"76305.html";
			public const string BaseHostUpgradeDlg = @"76300.html";
			public const string BaseHostViewDlg = @"76295.html";
			public const string BaseHVChangeSettingDlg = @"76335.html";
			public const string BaseInstallFromDVdlg = @"75987.html";
			public const string BaseQueueViewUpgradeDlg = @"76300.html";
			public const string BaseQVAddlDlg = @"76310.html";
			public const string BaseQVChangeSettingsDlg = @"76335.html";
			public const string BaseViewControl = @"76270.html";
			public const string BroadcastDlg = @"66448.html";
			public const string CertificateSetupDlg = @"139086.html";
			public const string CertificateSetupWizardDlg = @"138603.html";
			public const string Commands = @"76270.html";
			public const string CommonOperations_AddGroupMember = @"21131.html";
			public const string CommonOperations_AdddressBookForm = @"21121.html";
			/// <summary>
			/// Shares "21121.html" with AddressBook, CommonOperations_AdddressBookForm and
			/// GroupSettings.
			/// </summary>
			public const string CommonOperations_GroupSettings = @"21121.html";
			public const string CommonOperations_EditItemForm = @"21137.html";
			public const string CommonOperations_OneTouchKey = @"75019.html";
			public const string CommonOperations_SystemSettingsDlg = @"66443.html";
			public const string CommonOperations_DefaultPropDlg = @"66443.html";
			public const string CommonOperations_DeviceNetworkSettingsDlg = @"66443.html";
			public const string CommonOperations_AuthenticationSettingsDlg = @"60911.html";
			/// <summary>
			/// Differs from the basic authentication value "60911.html" above, whereas the new
			/// layout gives both dialogs one page.
			/// </summary>
			public const string CommonOperations_AuthSettingsAdvancedDlg = @"62727.html";
			public const string CommonOperations_DeviceGroups = @"62890.html";
			public const string CommonOperations_DeviceUsers = @"21151.html";
			public const string CommonOperations_OperateSimpleLogin = @"76233.html";
			public const string CommonOperations_DocumentBoxForm = @"21240.html";
			/// <summary>
			/// These two values equal MenuCommands_Workbench below, which is also the old default.
			/// </summary>
			public const string CommonOperations_RemoteServicesDlg = @"21303.html";
			public const string CommonOperations_DeviceRegistrationDlg = @"21303.html";
			public const string CounterReports = @"66222.html";
			public const string CounterReportSettings = @"66232.html";
			public const string CounterSummary = @"70774.html";
			public const string CreateQueueDlg = @"76272.html";
			/// <summary>
			/// Shared with AccountIDListDlg and LoginListDlg, while the new layout sends
			/// CustomBoxListDlg to a document-box page instead.
			/// </summary>
			public const string CustomBoxListDlg = @"127217.html";
			public const string DeviceAccountingSettingsForm = @"65364.html";
			public const string DeviceAccounts = @"66609.html";
			public const string DeviceCommunicationSettingsDlg = @"66284.html";
			public const string DeviceDefaultPropDlg = @"66443.html";
			public const string DeviceGroups = @"62890.html";
			public const string DeviceJobs = @"21226.html";
			public const string DeviceMap = @"20514.html";
			/// <summary>
			/// "66443.html" is the most repeated value here, used by SystemSettingsDlg, OffsetDlg,
			/// EncryptionKeyEdit, RestrictionListEdit, AutoSleepTimer and the default-property and
			/// network-settings dialogs.
			/// </summary>
			public const string DeviceNetworkSettingsDlg = @"66443.html";
			public const string DevicePropertiesReports = @"182962.html";
			public const string DevicePropertiesReportSettings = @"182960.html";
			public const string DeviceStoredJobs = @"61378.html";
			public const string DeviceUsers = @"21151.html";
			public const string DeviceVMB = @"61724.html";
			public const string DiscoveryProgressDlg = @"66170.html";
			public const string DiscoveryWizard = @"75942.html";
			public const string DomainAdminLoginDialog = @"76320.html";
			public const string DriverInfoDialog = @"115013.html";
			public const string EditItemForm = @"21137.html";
			public const string EditQueueName = @"76287.html";
			public const string EncryptionKeyEdit = @"66443.html";
			public const string ExcludedDevicesDlg = @"19258.html";
			public const string ExcludedHostsDialog = @"75958.html";
			public const string FirmwareUpgradeProgressDlg = @"20719.html";
			public const string FirmwareUpgradeWizardDlg = @"20719.html";
			public const string GroupSettings = @"21121.html";
			public const string HostAdminLoginDialog = @"76330.html";
			public const string HyPASDlg = @"76195.html";
			public const string HyPASProgressDlg = @"76195.html";
			public const string HyPASWizardDlg = @"76195.html";
			public const string ImportBackgroundDlg = @"20519.html";
			public const string ImportToNewWSDlg = @"66421.html";
			public const string JobDetail = @"21231.html";
			public const string JobsLogExportDialog = @"21234.html";
			public const string LoginListDlg = @"127217.html";
			/// <summary>
			/// Also returned for the "LogVewer" label through GetOldTopicTitle.
			/// </summary>
			public const string LogManagementSettings = @"182950.html";
			public const string MailSettingsOptionNode = @"66058.html";
			public const string MainForm_AccountInfo = @"66238.html";
			public const string MainForm_DeviceInfo = @"66248.html";
			public const string MasterWizardPresenter = @"138528.html";
			public const string MenuCommands_AccountInfo = @"66210.html";
			public const string MenuCommands_AccountMultiSet = @"66513.html";
			/// <summary>
			/// Old default page, returned for unknown and null names and for the explicit
			/// MenuCommands_Workbench label.
			/// </summary>
			public const string MenuCommands_Workbench = @"21303.html";
			public const string MenuCommands_DeviceMultiSet = @"19282.html";
			public const string MultiDeviceCommunicationSettingsDlg = @"66284.html";
			public const string NotificationSettingsDialog = @"66019.html";
			public const string NotifSettingsDialog = @"66027.html";
			public const string OffsetDlg = @"66443.html";
			public const string OperateSimpleLogin2 = @"76233.html";
			public const string OperateUser = @"21151.html";
			public const string OperateUserAdvanced = @"21151.html";
			public const string OptionalFunctionDialogPresenter = @"138528.html";
			public const string OptionsDialog = @"66253.html";
			public const string PollingOptionNode = @"66469.html";
			public const string QueueInfoDialog = @"115062.html";
			public const string RemoteShutdownWizardDlg = @"182001.html";
			public const string RestartDeviceWizardDlg = @"182001.html";
			public const string RestrictionListEdit = @"66443.html";
			public const string ScheduledDiscoveryDialog = @"75955.html";
			public const string SchedulerViewer = @"66505.html";
			public const string SelWorkspaceForm = @"66410.html";
			public const string SimpleLoginsDlg = @"76233.html";
			public const string SingleDevicePropDlg = @"19231.html";
			public const string SystemSettingsDlg = @"66443.html";
			public const string ToolCommands_AccountInfo = @"66210.html";
			public const string ToolCommands_DeviceInfo = @"66248.html";
			public const string ToolCommands_DeviceMap = @"20514.html";
			public const string TrapOptionNode = @"21173.html";
			/// <summary>
			/// Same value as MailSettingsOptionNode, mirroring the shared email-options path in the
			/// new layout.
			/// </summary>
			public const string UpdateSettingsOptionNode = @"66058.html";
			/// <summary>
			/// Last old-layout constant, matching the last new-layout constant and the last case in
			/// each switch.
			/// </summary>
			public const string ViewFilterForm = @"76055.html";
		}

	}
}
