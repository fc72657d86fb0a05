using System.IO;
using ICSharpCode.Core;

namespace Fenvevo.Core.Services.Configuration
{
	/// <summary>
	/// A settings bag kept in its own file, <c>&lt;dir&gt;\&lt;name&gt;.xml</c> with root element
	/// <c>&lt;name&gt;</c> (a workspace's knvws.xml, an export's data file). The file has the form
	/// that <see cref="Properties.ReadProperties"/> reads back.
	/// </summary>
	public class PropertyXml
	{
		#region Fields
		private string configDirectory;
		private string rootName;
		private Properties properties = new Properties();
		#endregion

		#region Properties
		/// <summary>
		/// Gets the folder of the file.
		/// </summary>
		public string ConfigDirectory
		{
			get { return configDirectory; }
		}

		/// <summary>
		/// Gets the live bag; Load replaces it.
		/// </summary>
		public Properties Properties
		{
			get { return properties; }
		}

		private string FileName
		{
			get { return Path.Combine(configDirectory, rootName + ".xml"); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Sets the file to <c>&lt;dir&gt;\&lt;name&gt;.xml</c> with root element name.
		/// </summary>
		public void Initialize(string dir, string name)
		{
			this.configDirectory = dir;
			this.rootName = name;
		}

		/// <summary>
		/// Reads the file; a missing file gives an empty bag.
		/// </summary>
		public void Load()
		{
			properties = File.Exists(FileName) ? Properties.Load(FileName) : new Properties();
		}

		/// <summary>
		/// Writes the bag to the file.
		/// </summary>
		public void Save()
		{
			properties.Save(FileName, rootName);
		}

		/// <summary>
		/// Returns the string under key, empty when it is missing.
		/// </summary>
		public string Get(string key)
		{
			return properties[key];
		}

		/// <summary>
		/// Returns the value under key as T, or default(T) when it is missing.
		/// </summary>
		public T Get<T>(string key)
		{
			return properties.Contains(key) ? properties.Get<T>(key, default(T)) : default(T);
		}

		/// <summary>
		/// Returns the value under key as T; a missing key stores and returns the default.
		/// </summary>
		public T Get<T>(string key, T defaultValue)
		{
			return properties.Get<T>(key, defaultValue);
		}

		/// <summary>
		/// Stores the value under key; null removes the key.
		/// </summary>
		public void Set<T>(string key, T value)
		{
			properties.Set<T>(key, value);
		}

		/// <summary>
		/// Removes key; false when it was not stored.
		/// </summary>
		public bool Remove(string key)
		{
			return properties.Remove(key);
		}
		#endregion
	}
}
