using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Fenvevo.Core.Launcher;
using log4net;

namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// The GUI start: opens the last workspace through the "workspace" launcher, then runs the
    /// message loop of the main window, which the Workbench activator has built. Returns when the
    /// window closes.
    /// </summary>
    internal class WorkbenchLauncher : ILauncher
    {
        private string name = "Workbench";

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
                // The workspace launcher loads the last workspace quietly; when none loads,
                // WorkbenchForm_Shown asks for one.
                ILauncher wsLauncher;
                if (LaunchPad.Instance.Launchers.TryGetValue("workspace", out wsLauncher))
                {
                    wsLauncher.Launch(args, appContext);
                }

                if (WorkbenchForm.Instance == null)
                {
                    this.logger.Error("WorkbenchLauncher.Launch: the workbench was not built");
                    return null;
                }
                WorkbenchForm form = WorkbenchForm.Instance;
                ApplicationContext context = new ApplicationContext(form);
                // Mono raises Shown before the message loop starts; a window closed in it (Quit
                // while the workspace refreshes) leaves the loop nothing to end on, so it ends here.
                form.Shown += delegate
                {
                    if (form.IsDisposed)
                    {
                        context.MainForm = null;
                        Application.Exit();
                    }
                };
                Application.Run(context);
            }
            catch (Exception ex)
            {
                this.logger.Error("Cannot start Workbench", ex);
                return ex.Message;
            }
            return null;
        }

        #endregion
    }
}
