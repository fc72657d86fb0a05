/*
 * Runs command-line mode. It validates the -o, -a and -w arguments, starts the workspace launcher,
 * and runs discovery when an address is given. It then either shows the operation picker or starts
 * the named operation inside a LauncherAppContext and runs the message loop until its forms close.
 * Validation and start-up failures are shown in an error box and returned as a message string.
 * Exceptions are logged and returned without a box, and failures after the workspace step close
 * the workspace again.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using System.Collections.Generic;

using ICSharpCode.Core;

using Fenvevo.Core.Launcher;

using Fenvevo.Core.Workspace;
using Fenvevo.Core.Services.Configuration;
using log4net;


namespace Fenvevo.Core.CmdConsole
{
    /// <summary>
	/// This class implements ILauncher interface. The ILauncher starts the CmdConsole to automate operation.
	/// </summary>
    class CmdConsoleLauncher : ILauncher
    {
		#region Data members

		#region non constant data members

		#endregion

		#region constant data members

		/// <summary>
		/// This is the default name; LauncherDoozer overwrites it when the codon has a name, and
		/// LaunchPad keys launchers by the lower-cased form.
		/// </summary>
		private String name = "CmdConsole";
		private OperationType type = OperationType.InternalOperation;

        private ILog logger = LogManager.GetLogger("fenvevo.log");
		#endregion

		#endregion

		#region Constructor

		#endregion

		#region Methods to implement ILauncher interface

		/// <summary>
		/// Gets or sets the short name of the Launcher.
		/// </summary>
		public String Name
		{
			get
			{
				return name;
			}

			set
			{
				name = value;
			}
		}

        public String TranslatedName
        {
            get
            {
                // Null keeps this launcher out of the operation picker, which lists only launchers
                // that have a translated name.
                return null;
            }
        }

		/// <summary>
		/// Gets or sets the type of the launcher.
		/// Inrernal operation -- operation supports no devices.
		/// Single operation --  operation supports one device.
		/// Multiple operation  -- operation supports multiple devices. 
		/// </summary>
		public OperationType Type
		{
			get
			{
				return type;
			}

			set
			{
				type = value;
			}
		}

        public Boolean Supported(String address)
        {
            return true;
        }

        public String ValidateParam(Dictionary<String, String[]> args)
        {
            return null;
        }

		/// <summary>
		/// Start CmdConsole.
		/// </summary>
		/// <param name="args">The parameters dictionary converted from the command line arguments which are input by users.</param>
        public String Launch(Dictionary<String, String[]> args, LauncherAppContext appContext)
		{
            String errMsg = null;
            String[] operationArray = null;
            String[] addressArray = null;
            String[] workspaceArray = null;
            String validateParamResult = null;

			try
			{
                // TryGetValue leaves an array null when its switch is absent; the checks below
                // treat null the same as an empty array.
                args.TryGetValue("o", out operationArray);
                args.TryGetValue("a", out addressArray);
                args.TryGetValue("w", out workspaceArray);

                // o
                if ((operationArray != null) && (operationArray.Length != 0))
                {
                    logger.DebugFormat("CmdConsole:Launch(): Validate parameters.");

                    // Exactly one operation is allowed, and it is matched by lower-casing, so "-o
                    // Reset" finds the key "reset".
                    if (operationArray.Length > 1)
                    {
                        // With several -o values the launcher lookup is skipped and this message
                        // is the one reported.
                        validateParamResult = ResourceService.GetString("param_err_one_operation");
                    }
                    else if (!LaunchPad.Instance.Launchers.ContainsKey(operationArray[0].ToLowerInvariant()))
                    {
                        validateParamResult = ResourceService.GetString("param_err_invalid_operation");
                    }
                    else
                    {
                        // The operation's own ValidateParam decides which other switches it needs;
                        // a non-empty result aborts before the workspace opens.
                        validateParamResult = LaunchPad.Instance.Launchers[operationArray[0].ToLowerInvariant()].ValidateParam(args);
                    }
                    
                    if (!String.IsNullOrEmpty(validateParamResult))
                    {
                        ShowError(String.Format(ResourceService.GetString("param_err"), validateParamResult));

                        // The returned message is the bare validation text, while the box shows it
                        // wrapped in the param_err format.
                        return validateParamResult;
                    }
                }
                else
                {
                    // Without -o, the address is still checked; the empty operation name makes
                    // ValidateAddress return its generic messages.
                    validateParamResult = CmdConsole.ValidateAddress(args, "");

                    if (!String.IsNullOrEmpty(validateParamResult))
                    {
                        // no address; continue only if a valid workspace (-w) is provided
                        if ((workspaceArray == null) || (workspaceArray.Length == 0) ||
                            (String.IsNullOrEmpty(workspaceArray[0])) ||
                            (!WorkspaceManager.Instance.IsWorkspaceValid(workspaceArray[0])))
                        {
                            ShowError(String.Format(ResourceService.GetString("param_err"), validateParamResult));

                            return validateParamResult;
                        }
                    }
                }

                // 1.  Start workspace.
                logger.DebugFormat("CmdConsole:Launch(): Initialize workspace");
                // The workspace launcher must succeed before discovery or any operation runs; it
                // receives the full argument set and no app context.
                errMsg = LaunchPad.Instance.Launchers["workspace"].Launch(args, null);

                if (!String.IsNullOrEmpty(errMsg))
                {
                    ShowError(errMsg);

                    return errMsg;
                }

                // 1.2. Auto discovery.
                if ((addressArray != null) && (addressArray.Length != 0))
                {
                    logger.DebugFormat("CmdConsole:Launch(): start discovery");
                    errMsg = LaunchPad.Instance.Launchers["discover"].Launch(args, null);

                    if (!String.IsNullOrEmpty(errMsg))
                    {
                        ShowError(errMsg);

                        // A discovery failure closes the workspace just opened, so no workspace
                        // stays open on return.
                        WorkspaceManager.Instance.CloseWorkspace();

                        return errMsg;
                    }

                    // check whether the device supports the operation
                    if ((operationArray != null) && (operationArray.Length != 0))
                    {
                        logger.DebugFormat("CmdConsole:Launch(): check whether the device supports the operation");

                        // Only the first address is checked against the chosen operation.
                        if (!LaunchPad.Instance.Launchers[operationArray[0].ToLowerInvariant()].Supported(addressArray[0]))
                        {
                            String notSupportedErrMsg = String.Format(ResourceService.GetString("param_err"),
                                              String.Format(ResourceService.GetString("operation_not_supported"), addressArray[0], operationArray[0]));

                            ShowError(notSupportedErrMsg);

                            WorkspaceManager.Instance.CloseWorkspace();

                            return notSupportedErrMsg;
                        }
                    }
                }
                
                // 2. Start operation UI panel if there is no "o" parameter.
                if ((operationArray == null) || (operationArray.Length == 0))
                {
                    logger.DebugFormat("CmdConsole:Launch(): Start operation panel.");
                    Gui.OperationPanelDlg operationPanel = new Gui.OperationPanelDlg(args);
                    operationPanel.Show();
                    Application.Run();
                }
                else
                {
                    // 3. Find the operation and start it. Such as CtaCmdConsole;
                    logger.DebugFormat("CmdConsole:Launch(): Start operation UI: {0}.", operationArray[0]);
                    // Constructing the context calls the operation's Launch with this context;
                    // FormCount stays 0 unless that launcher raises it.
                    LauncherAppContext operationContext = new LauncherAppContext(operationArray, LaunchPad.Instance.Launchers, args);

                    // start message loop if there is OperationUI started.
                    if (operationContext.FormCount != 0)
                    {
                        logger.Debug("CmdConsole:Launch(): Entering message loop...\n");

                        Application.Run(operationContext);
                    }
                    else
                    {
                        WorkspaceManager.Instance.CloseWorkspace();
                    }
                }
			}
            catch (Exception e)
            {
                // Exceptions become a localized message naming the operation, or naming the panel
                // when no -o was given; the workspace is closed as on the other failures.
                logger.DebugFormat("Failed to start the operation:" + e.Message);
                logger.DebugFormat(e.StackTrace);
                WorkspaceManager.Instance.CloseWorkspace();

                if ((operationArray == null) || (operationArray.Length == 0))
                {
                    return String.Format(ResourceService.GetString("failed_start_operatioin_panel"));
                }
                else
                {
                    // Reads args["o"] directly; operationArray came from the same key and is
                    // non-empty in this branch.
                    return String.Format(ResourceService.GetString("failed_start_operation"), (args["o"])[0]);
                }
            }

            // Null means the picker or the operation loop ended without an error.
            return null;
		}

        private void ShowError(String errorMsg)
        {
            // Right-to-left UI cultures get a right-aligned, RTL-reading message box; both
            // branches use the product label as caption.
            if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                MessageBox.Show(null, errorMsg,
                        Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
            }
            else
            {
                MessageBox.Show(null, errorMsg,
                        Configuration.ProductLabel, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

    }  // End of class CmdConsoleLauncher
}
