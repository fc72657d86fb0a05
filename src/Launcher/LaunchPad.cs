using System;
using System.Collections.Generic;

using ICSharpCode.Core;

using Fenvevo.Core.Services.Configuration;
using log4net;

namespace Fenvevo.Core.Launcher
{
	/// <summary>
	/// The singleton design pattern is used to ensure only one LaunchPad object is created in Workbench.
	/// The LaunchPad is responsible to start ILauncher.
	/// </summary>
    public class LaunchPad
	{
		#region Data members

		#region non constant data members

		internal ILog logger = LogManager.GetLogger("fenvevo.log");
		/// <summary>
		/// A singleton to store the instance of LaunchPad object.
		/// </summary>
		private static LaunchPad instance;

		/// <summary>
		/// Keys are lowercased launcher names, so every lookup must call ToLowerInvariant first.
		/// For example, "CmdConsole" is stored as "cmdconsole".
		/// </summary>
		private Dictionary<String, ILauncher> launchers;

		#endregion  // End of non constant data members.

		#region Constant data members

		#endregion  // End of constant data members.

		#endregion 

		#region Constructor

		#endregion
		#region Properties

		/// <summary>
		/// Gets the instance of LaunchPad.
		/// </summary>
		public static LaunchPad Instance
		{
			// Created on first access and reused for the rest of the process.
			get
			{
				if (instance == null)
				{
					instance = new LaunchPad();
				}

				return instance;
			}
		}

		/// <summary>
		/// Gets the ILaunchers registered in Fenvevo.addin file. 
		/// </summary>
		public Dictionary<String, ILauncher> Launchers
		{
			// Built once from the "/Fenvevo/LaunchPad" add-in path, then cached. Add-ins
			// registered later are not picked up.
			get
			{
				if (launchers == null)
				{
					launchers = new Dictionary<String, ILauncher>(); 

					foreach (object item in AddInTree.BuildItems("/Fenvevo/LaunchPad", null, false))
					{
						if (item is ILauncher launcher)
						{
							logger.DebugFormat("Launcher {0} has been built \n", launcher.Name);

							if (!launchers.ContainsKey(launcher.Name.ToLowerInvariant()))
							{
								launchers.Add(launcher.Name.ToLowerInvariant(), launcher);
							}
						}
						else
						{
							// Non-launcher items are skipped, not fatal. The log records both
							// assembly locations so a type loaded twice can be diagnosed.
							Type itemType = item.GetType();
							Type launcherType = typeof(ILauncher);

							logger.DebugFormat("LaunchPad.Launchers: Invalid cast of types: \n {0} location:'{1}' \n {2} location:'{3}'",
								itemType.AssemblyQualifiedName, itemType.Assembly.Location,
								launcherType.AssemblyQualifiedName, launcherType.Assembly.Location);
						}
					}
				}

				return launchers;
			}
		}

		#endregion	// End of Properties.

		#region Methods

		/// <summary>
		/// Start an ILauncher.
		/// </summary>
		/// <param name="args">The arguments used by specified operation.</param>
		public String BeginLaunch(Dictionary<String, String[]> args)
		{
			// Errors are logged, not thrown, and the method always returns null. Callers cannot
			// tell whether a launcher ran.
			try
			{
                String launcherName = null;

				logger.DebugFormat("LaunchPad:BeginLaunch.\n");

				// check the mode, commandline or workbench mode?
				if (Fenvevo.Core.Services.Configuration.Configuration.CommandLine)
				{
					// These keys must match the lowercased Name of the registered command-line and
					// workbench launchers.
					launcherName = "cmdconsole";
				}
				else
				{
					launcherName = "workbench";
				}
				
                ILauncher launcher = Launchers.ContainsKey(launcherName) ? Launchers[launcherName] : null;

				if (launcher != null)
				{
					logger.DebugFormat("LaunchPad:BeginLaunch: start default launcher {0}\n", launcherName);

					launcher.Launch(args, null);					
				}
				else
				{
					logger.Error("LaunchPad:BeginLaunch. No default laucher\n");
				}

                return null;
			}
			catch (Exception ex)
			{
				logger.Error("LaunchPad:BeginLaunch:", ex);
			}

            return null;
		}

		#endregion	// End of Methods

		#region Events

		#endregion

	}  // End of class LaunchPad
}
