using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ICSharpCode.Core;
using log4net;

namespace Fenvevo.Core.Extension
{
	/// <summary>
	/// Loads the add-ins of the install and runs their activators: each module's .addin declares
	/// its activator as a Class codon under /Fenvevo/Activators.
	/// </summary>
	public static class ExtensionHandler
	{
		#region Fields
		private static readonly ILog logger = LogManager.GetLogger("fenvevo.log");

		/// <summary>
		/// The tree path of the modules' activators.
		/// </summary>
		public const string ACTIVATORS_PATH = "/Fenvevo/Activators";

		private static List<IActivator> activators = new List<IActivator>();
		#endregion

		#region Methods
		/// <summary>
		/// Loads the .addin files under &lt;startupPath&gt;\..\addins into the add-in tree and
		/// creates the activators they declare, each owned by its add-in.
		/// </summary>
		/// <param name="coreStartup">The start-up made by Configuration.InitSharpDevelop.</param>
		/// <param name="startupPath">The folder of Fenvevo.exe.</param>
		/// <param name="oem">Whether the OEM product runs.</param>
		public static void Initialize(CoreStartup coreStartup, string startupPath, bool oem)
		{
			string addInDir = Path.GetFullPath(Path.Combine(startupPath, "..", "addins"));
			logger.Debug("ExtensionHandler.Initialize(): loading add-ins from " + addInDir + ", oem = " + oem);

			coreStartup.AddAddInsFromDirectory(addInDir);
			coreStartup.RunInitialization();

			activators = new List<IActivator>();
			foreach (AddIn addIn in AddInTree.AddIns)
			{
				logger.Debug("ExtensionHandler.Initialize(): add-in " + addIn.Name + " (" + addIn.FileName + ")");
				IList<Codon> codons;
				if (!addIn.Paths.TryGetValue(ACTIVATORS_PATH, out codons))
				{
					continue;
				}
				foreach (Codon codon in codons)
				{
					IActivator activator = addIn.CreateObject(codon.Properties["class"]) as IActivator;
					if (activator == null)
					{
						logger.Error("ExtensionHandler.Initialize(): " + codon + " of " + addIn.Name + " is no activator");
						continue;
					}
					activator.Owner = addIn;
					activators.Add(activator);
				}
			}
		}

		/// <summary>
		/// Calls Initialize on every activator; a failing one is logged and the others go on.
		/// </summary>
		public static void InitializeAddins(Dictionary<string, string[]> args)
		{
			RunEach("InitializeAddins", activators, activator => activator.Initialize(args));
		}

		/// <summary>
		/// Calls Start on every activator, after InitializeAddins.
		/// </summary>
		/// <param name="args">The command-line switches with their values.</param>
		/// <param name="updator">Shows the status on the splash screen.</param>
		public static void StartAddins(Dictionary<string, string[]> args, ISplashUpdator updator)
		{
			updator.UpdateStatus(ResourceService.GetString("status_starting_workbench"));
			RunEach("StartAddins", activators, activator => activator.Start(args));
		}

		/// <summary>
		/// Calls Stop on every activator, the last started first, waiting at most timeoutMs for
		/// them all.
		/// </summary>
		public static void EndAddins(Dictionary<string, string[]> args, int timeoutMs)
		{
			List<IActivator> stopping = new List<IActivator>(activators);
			stopping.Reverse();

			Thread stopper = new Thread(() => RunEach("EndAddins", stopping, activator => activator.Stop(args)));
			stopper.IsBackground = true;
			stopper.Start();
			if (!stopper.Join(timeoutMs))
			{
				logger.Error("ExtensionHandler.EndAddins(): add-ins did not stop within " + timeoutMs + " ms");
			}
		}

		/// <summary>
		/// Runs one step on each activator; a failing one is logged and the others go on.
		/// </summary>
		private static void RunEach(string step, List<IActivator> list, Action<IActivator> action)
		{
			foreach (IActivator activator in list)
			{
				try
				{
					logger.Debug("ExtensionHandler." + step + "(): " + activator.GetType().FullName);
					action(activator);
				}
				catch (Exception ex)
				{
					logger.Error("ExtensionHandler." + step + "(): " + activator.GetType().FullName, ex);
				}
			}
		}
		#endregion
	}
}
