// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
using System;
using System.IO;

namespace ICSharpCode.Core
{
	/// <summary>
	/// Starts the core: settings (<see cref="PropertyService"/>) and the add-in tree.
	/// Order: set the directories, <see cref="StartCoreServices"/>, <see cref="AddAddInsFromDirectory"/>
	/// (once per folder), then <see cref="RunInitialization"/>.
	/// </summary>
	public sealed class CoreStartup
	{
		private readonly string applicationName;
		private string configDirectory;
		private string propertiesName;

		/// <summary>Creates the start-up for <paramref name="applicationName"/>.</summary>
		public CoreStartup(string applicationName)
		{
			if (string.IsNullOrEmpty(applicationName))
			{
				throw new ArgumentNullException("applicationName");
			}
			this.applicationName = applicationName;
		}

		/// <summary>Folder of the settings file; default <c>&lt;ApplicationData&gt;/&lt;ApplicationName&gt;</c>.</summary>
		public string ConfigDirectory
		{
			get
			{
				return configDirectory ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), applicationName);
			}
			set { configDirectory = value; }
		}

		/// <summary>Name of the settings file without <c>.xml</c>; default <c>&lt;ApplicationName&gt;Properties</c>.</summary>
		public string PropertiesName
		{
			get { return propertiesName ?? applicationName + "Properties"; }
			set { propertiesName = value; }
		}

		/// <summary>Points <see cref="PropertyService"/> at <c>ConfigDirectory/PropertiesName.xml</c> and loads it.</summary>
		public void StartCoreServices()
		{
			PropertyService.InitializeService(ConfigDirectory, PropertiesName);
			PropertyService.Load();
		}

		/// <summary>Reads every <c>*.addin</c> file under <paramref name="addInDir"/> (recursively, in path order) into the tree.</summary>
		public void AddAddInsFromDirectory(string addInDir)
		{
			if (!Directory.Exists(addInDir))
			{
				return;
			}
			string[] files = Directory.GetFiles(addInDir, "*.addin", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
			{
				AddInTree.Load(file);
			}
		}

		/// <summary>
		/// Loads the assemblies every add-in imports, so that a missing one is reported at start
		/// (as an exception naming the add-in) rather than when a menu is built.
		/// </summary>
		public void RunInitialization()
		{
			foreach (AddIn addIn in AddInTree.AddIns)
			{
				foreach (Runtime runtime in addIn.Runtimes)
				{
					if (runtime.LoadedAssembly == null)
					{
						throw new FileNotFoundException("Add-in " + addIn.Name + " (" + addIn.FileName + ") imports " + runtime.Assembly + ", which was not found.", runtime.Assembly);
					}
				}
			}
		}
	}
}
