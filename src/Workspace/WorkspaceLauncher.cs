using System;
using System.Collections.Generic;
using System.Text;
using Fenvevo.Core.Launcher;
using Fenvevo.Core.Services.Configuration;
using log4net;
using ICSharpCode.Core;
using System.Threading;
using System.IO;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// Opens the workspace at startup and returns a startup error message, or null when there is
    /// none.
    /// </summary>
    internal class WorkspaceLauncher : ILauncher
    {
        private string name = "Workspace";

        #region ILauncher Members

        private ILog logger = LogManager.GetLogger("fenvevo.log");

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string TranslatedName
        {
            get { return null; }
        }

        private OperationType type;
        public OperationType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public bool Supported(string address)
        {
            return true;
        }

        public string ValidateParam(Dictionary<string, string[]> args)
        {
            return null;
        }

        public string Launch(Dictionary<string, string[]> args, LauncherAppContext appContext)
        {
            try
            {
                // CmdLineError is cleared first so that the value returned at the end reflects
                // only this launch.
                WorkspaceManager.Instance.CmdLineError = null;
                if (!Configuration.CommandLine)
                {
                    WorkspaceManager.Instance.InitializeWorkspace(false);
                }
                else if (args.ContainsKey("w") && args["w"].Length > 0 && !string.IsNullOrEmpty(args["w"][0]))
                {
                    string workspacePath = args["w"][0];
                    // Path.IsPathRooted alone accepts paths like "\dir", so a drive-letter prefix
                    // is also required. A rooted path is at least one character long, so
                    // Substring(1, 2) can still throw on a short one such as "\"; the catch below
                    // turns that into the load-failure message.
                    // Where paths have no drive letters (Mono on Linux) the rooted path alone is required.
                    if (!Path.IsPathRooted(workspacePath) || (Path.DirectorySeparatorChar == '\\' && workspacePath.Substring(1, 2) != @":\" && workspacePath.Substring(1, 2) != @":/")) 
                    {
                        WorkspaceManager.Instance.ShowErrorMessage(ERROR_CODE.INVALID_DIRECTORY_NAME);
                    }
                    else if (Directory.Exists(workspacePath))
                    {
                        // As for the remembered workspace: the load checks read this folder's
                        // knvws.xml (its version decides the outdated-database check).
                        Configuration.WorkspaceDirectory = workspacePath;
                        WorkspaceManager.Instance.InitializeWorkspace(workspacePath, true);
                    }
                    else
                    {
                        Directory.CreateDirectory(workspacePath);
                        // The existence check is repeated after CreateDirectory so that a
                        // directory that still does not exist is reported as an invalid directory
                        // name rather than passed to NewWorkspace.
                        if (Directory.Exists(workspacePath))
                        {
                            WorkspaceManager.Instance.NewWorkspace(workspacePath, null);
                        }
                        else
                        {
                            WorkspaceManager.Instance.ShowErrorMessage(ERROR_CODE.INVALID_DIRECTORY_NAME);
                        }
                    }
                }
                else
                {
                    // The temporary flag is set before NewTempWorkspace is called.
                    WorkspaceManager.WS_TEMPORARY = true;
                    WorkspaceManager.Instance.NewTempWorkspace();
                }
                Thread.Sleep(1000);
            }
            catch (Exception ex)
            {
                this.logger.Error("Cannot start Workspace", ex);
                // Any exception during startup is logged and reported as a generic load-failure
                // message instead of CmdLineError.
                return ResourceService.GetString("msg_load_ws_fail");
            }
            return WorkspaceManager.Instance.CmdLineError;
        }

        #endregion
    }
}
