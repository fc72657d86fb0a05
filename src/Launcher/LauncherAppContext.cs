/*
 * Message-loop context for operation windows. The constructor launches each named operation with
 * this context. Launchers track their open forms through FormCount and OnFormClosed, and the loop
 * exits when the count returns to zero. OnFormShown and CloseSplashScreen both close the splash
 * form.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Fenvevo.Core.Services.Splash;

namespace Fenvevo.Core.Launcher
{
    /// <summary>
    /// This class provides the functionality to start operation UI according to operation name.
    /// </summary>
    public class LauncherAppContext : ApplicationContext
    {
        #region Data members

        private int formCount = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the number of operation UI.
        /// </summary>
        public int FormCount
        {
            set { formCount = value; }
            get { return formCount; }
        }

        #endregion

        #region Constructor

        public LauncherAppContext(String[] operations, Dictionary<String, ILauncher> launchers, Dictionary<String, String[]> argdict)
        {
            Application.ApplicationExit += new EventHandler(onApplicationExit);

            // start up operation UI.
            if (operations == null)
            {
                // A null list, as the operation picker passes, only creates the context; the
                // caller then launches the operation itself.
                return;
            }

            foreach (String operation in operations)
            {
                // Unknown names are skipped without error, and matching uses the lower-cased key,
                // as LaunchPad does.
                if (launchers.ContainsKey(operation.ToLowerInvariant()))
                {
                    launchers[operation.ToLowerInvariant()].Launch(argdict, this);
                }
            }
        }

        #endregion

        #region Methods implementation

        void onApplicationExit(Object sender, EventArgs e)
        {
        }

        public void OnFormClosed(Object sender, EventArgs e)
        {
            // Each close must follow a matching increment of FormCount; for example, two forms
            // shown and then closed take the count 2, 1, 0, and the second close exits the loop.
            formCount--;

            // close down message loop if there is no form
            if (formCount == 0)
            {
                ExitThread();
            }
        }

        public void OnFormShown(Object sender, EventArgs e)
        {
            Splash.CloseForm();
        }

        public void CloseSplashScreen()
        {
            Splash.CloseForm();
        }

        #endregion // End of implementing methods.



        #region Methods



        #endregion

        #region Events



        #endregion
    }
}
