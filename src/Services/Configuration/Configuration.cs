using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.Core;
using log4net;
using ConfigurationManager = System.Configuration.ConfigurationManager;

namespace Fenvevo.Core.Services.Configuration
{
	/// <summary>
	/// The program's run-wide state: the add-in core's settings, the product variant (OEM or not),
	/// command-line mode and the open workspace's settings.
	/// </summary>
	public static class Configuration
	{
		#region Fields
		private static readonly ILog logger = LogManager.GetLogger("fenvevo.log");

		/// <summary>
		/// Manager views are declared here with ids "Feature|Name"; the feature part names an
		/// installed feature.
		/// </summary>
		private const string MANAGER_VIEW_PATH = "/Fenvevo/Workbench/ManagerView";

		/// <summary>
		/// Name of the workspace settings file (knvws.xml) and of its root element.
		/// </summary>
		private const string WORKSPACE_FILE_NAME = "knvws";

		private static bool oem;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets whether the program runs in command-line mode (any switch given).
		/// </summary>
		public static bool CommandLine
		{
			get;
			set;
		}

		/// <summary>
		/// Gets whether this install is the OEM product; the install's "oem" app setting, default
		/// false.
		/// </summary>
		public static bool Oem
		{
			get { return oem; }
		}

		/// <summary>
		/// Gets the product name shown in titles.
		/// </summary>
		public static string ProductLabel
		{
			get { return Oem ? "Network Print Monitor" : "Contoso Net Viewer"; }
		}

		/// <summary>
		/// Gets or sets the folder of the open workspace; null when none. It is kept in the
		/// "workspace.dir" setting, which the workspace start and the main window read.
		/// </summary>
		public static string WorkspaceDirectory
		{
			get
			{
				string dir = PropertyService.Get("workspace.dir");
				return string.IsNullOrEmpty(dir) ? null : dir;
			}
			set { PropertyService.Set("workspace.dir", value ?? string.Empty); }
		}

		/// <summary>
		/// Gets or sets the settings of the open workspace (its knvws.xml); null when none is loaded.
		/// </summary>
		public static PropertyXml WorkspaceProperty
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the names of the installed features, taken from the ids of the manager views the
		/// add-ins declare ("Device|DeviceInfo_MV_General" gives "Device"), in declaration order.
		/// </summary>
		public static ArrayList FeaturesInstalled
		{
			get
			{
				ArrayList features = new ArrayList();
				foreach (AddIn addIn in AddInTree.AddIns)
				{
					IList<Codon> codons;
					if (!addIn.Paths.TryGetValue(MANAGER_VIEW_PATH, out codons))
					{
						continue;
					}
					foreach (Codon codon in codons)
					{
						string feature = codon.Id.Split('|')[0];
						if (!features.Contains(feature))
						{
							features.Add(feature);
						}
					}
				}
				return features;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Makes the add-in core's start-up and loads the settings (PropertyService) from the user's
		/// GARVEZO folder.
		/// </summary>
		/// <returns>The start-up that ExtensionHandler.Initialize loads the add-ins with.</returns>
		public static CoreStartup InitSharpDevelop()
		{
			CoreStartup coreStartup = new CoreStartup("Fenvevo");
			coreStartup.ConfigDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GARVEZO");
			coreStartup.PropertiesName = "FenvevoProperties";
			coreStartup.StartCoreServices();
			return coreStartup;
		}

		/// <summary>
		/// Reads the install's settings (Fenvevo.exe.config beside the program).
		/// </summary>
		/// <param name="startupPath">The folder of Fenvevo.exe.</param>
		public static void Initialize(string startupPath)
		{
			oem = false;
			try
			{
				System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(Path.Combine(startupPath, "Fenvevo.exe"));
				System.Configuration.KeyValueConfigurationElement setting = config.AppSettings.Settings["oem"];
				oem = setting != null && bool.Parse(setting.Value);
			}
			catch (Exception ex)
			{
				logger.Debug("Configuration.Initialize(): no oem setting in " + startupPath, ex);
			}
		}

		/// <summary>
		/// Loads the settings of the workspace in WorkspaceDirectory; none when it is null.
		/// </summary>
		public static void LoadWorkspace()
		{
			if (string.IsNullOrEmpty(WorkspaceDirectory))
			{
				WorkspaceProperty = null;
				return;
			}
			PropertyXml workspaceProperty = new PropertyXml();
			workspaceProperty.Initialize(WorkspaceDirectory, WORKSPACE_FILE_NAME);
			workspaceProperty.Load();
			WorkspaceProperty = workspaceProperty;
		}

		/// <summary>
		/// Writes the loaded workspace settings back to their file.
		/// </summary>
		public static void SaveWorkspace()
		{
			if (WorkspaceProperty != null)
			{
				WorkspaceProperty.Save();
			}
		}

		/// <summary>
		/// Returns a deep copy of the bag.
		/// </summary>
		public static Properties CopyProperties(Properties properties)
		{
			return properties.Clone();
		}
		#endregion
	}
}
