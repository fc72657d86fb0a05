// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
using System;
using System.IO;

namespace ICSharpCode.Core
{
	/// <summary>
	/// The application's settings: one <see cref="Properties"/> bag kept in
	/// <c>&lt;ConfigDirectory&gt;/&lt;PropertiesName&gt;.xml</c> (root element <c>Properties</c>, entries as
	/// <see cref="Properties.WriteProperties"/> writes them). Before initialization it works in memory only.
	/// </summary>
	public static class PropertyService
	{
		private static readonly object sync = new object();
		private static Properties properties = new Properties();
		private static string configDirectory;
		private static string propertiesName = "Properties";

		/// <summary>Folder of the settings file; null before <see cref="InitializeService"/>.</summary>
		public static string ConfigDirectory
		{
			get { return configDirectory; }
		}

		/// <summary>Full name of the settings file; null before <see cref="InitializeService"/>.</summary>
		public static string FileName
		{
			get { return configDirectory == null ? null : Path.Combine(configDirectory, propertiesName + ".xml"); }
		}

		/// <summary>Sets where the settings live; <see cref="Load"/> reads them.</summary>
		public static void InitializeService(string configDirectory, string propertiesName)
		{
			lock (sync)
			{
				PropertyService.configDirectory = configDirectory;
				PropertyService.propertiesName = propertiesName;
			}
		}

		/// <summary>
		/// Reads the settings file; a missing file gives an empty bag and an unreadable one is kept
		/// aside as <c>.bad</c> so that it is not overwritten.
		/// </summary>
		public static void Load()
		{
			lock (sync)
			{
				string file = FileName;
				if (file == null || !File.Exists(file))
				{
					properties = new Properties();
					return;
				}
				try
				{
					properties = Properties.Load(file);
				}
				catch (System.Xml.XmlException)
				{
					File.Copy(file, file + ".bad", true);
					properties = new Properties();
				}
			}
		}

		/// <summary>Writes the settings file (nothing before initialization).</summary>
		public static void Save()
		{
			lock (sync)
			{
				string file = FileName;
				if (file == null)
				{
					return;
				}
				Directory.CreateDirectory(configDirectory);
				string temp = file + ".tmp";
				properties.Save(temp);
				if (File.Exists(file))
				{
					File.Delete(file);
				}
				File.Move(temp, file);
			}
		}

		/// <summary>The string under <paramref name="key"/>, empty when it is missing.</summary>
		public static string Get(string key)
		{
			return Current[key];
		}

		/// <summary>See <see cref="Properties.Get{T}"/>: a missing key stores and returns the default.</summary>
		public static T Get<T>(string key, T defaultValue)
		{
			return Current.Get(key, defaultValue);
		}

		/// <summary>Stores a setting (a nested bag by reference).</summary>
		public static void Set<T>(string key, T value)
		{
			Current.Set(key, value);
		}

		private static Properties Current
		{
			get
			{
				lock (sync)
				{
					return properties;
				}
			}
		}
	}
}
