// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Xml;

namespace ICSharpCode.Core
{
	/// <summary>
	/// One .addin file: its attributes, runtimes (imported assemblies with their doozers and
	/// condition evaluators) and the codons of its paths.
	/// </summary>
	public sealed class AddIn
	{
		private readonly string fileName;
		private readonly Properties properties = new Properties();
		private readonly List<Runtime> runtimes = new List<Runtime>();
		private readonly Dictionary<string, IList<Codon>> paths = new Dictionary<string, IList<Codon>>();
		private int generatedIds;

		private AddIn(string fileName)
		{
			this.fileName = fileName;
		}

		/// <summary>The <c>name</c> attribute of the AddIn element.</summary>
		public string Name
		{
			get { return properties["name"]; }
		}

		/// <summary>Full path of the .addin file (null for add-ins read from a reader).</summary>
		public string FileName
		{
			get { return fileName; }
		}

		/// <summary>Attributes of the AddIn element.</summary>
		public Properties Properties
		{
			get { return properties; }
		}

		/// <summary>The Import elements of the Runtime section.</summary>
		public ReadOnlyCollection<Runtime> Runtimes
		{
			get { return runtimes.AsReadOnly(); }
		}

		/// <summary>
		/// The codons this add-in declares, by tree path in file order (nested codons under
		/// <c>parentPath/parentId</c>).
		/// </summary>
		public IDictionary<string, IList<Codon>> Paths
		{
			get { return paths; }
		}

		/// <summary>
		/// Creates a new instance of <paramref name="className"/> (public or internal) from the
		/// runtimes' assemblies; null when no runtime has the class.
		/// </summary>
		public object CreateObject(string className)
		{
			if (string.IsNullOrEmpty(className))
			{
				return null;
			}
			foreach (Runtime runtime in runtimes)
			{
				Assembly assembly = runtime.LoadedAssembly;
				Type type = assembly == null ? null : assembly.GetType(className, false);
				if (type != null)
				{
					return Activator.CreateInstance(type, true);
				}
			}
			return null;
		}

		/// <summary>Reads an .addin file.</summary>
		internal static AddIn Load(string fileName)
		{
			AddIn addIn = new AddIn(Path.GetFullPath(fileName));
			using (XmlTextReader reader = new XmlTextReader(fileName))
			{
				addIn.Read(reader, Path.GetDirectoryName(addIn.fileName));
			}
			return addIn;
		}

		private void Read(XmlReader reader, string directory)
		{
			reader.MoveToContent();
			if (reader.LocalName != "AddIn")
			{
				throw new XmlException("The root element of an .addin file must be AddIn.");
			}
			ReadAttributes(reader, properties);
			if (reader.IsEmptyElement)
			{
				return;
			}
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element || reader.Depth != 1)
				{
					continue;
				}
				if (reader.LocalName == "Runtime")
				{
					using (XmlReader runtime = reader.ReadSubtree())
					{
						ReadRuntime(runtime, directory);
					}
				}
				else if (reader.LocalName == "Path")
				{
					string path = AddInTree.NormalizePath(reader.GetAttribute("name"));
					GetPathList(path);
					if (!reader.IsEmptyElement)
					{
						ReadCodons(reader, path, new List<ICondition>());
					}
				}
			}
		}

		private void ReadRuntime(XmlReader reader, string directory)
		{
			Runtime current = null;
			while (reader.Read())
			{
				if (reader.NodeType != XmlNodeType.Element || (current == null && reader.LocalName != "Import"))
				{
					continue;
				}
				switch (reader.LocalName)
				{
					case "Import":
						current = new Runtime(reader.GetAttribute("assembly"), directory);
						runtimes.Add(current);
						break;
					case "Doozer":
						current.Doozers[reader.GetAttribute("id")] = reader.GetAttribute("class");
						break;
					case "ConditionEvaluator":
						current.ConditionEvaluators[reader.GetAttribute("id")] = reader.GetAttribute("class");
						break;
				}
			}
		}

		/// <summary>
		/// Reads the children of the current element up to its end element into <paramref name="path"/>
		/// (nested elements consume their own end elements, so the first one met is ours).
		/// </summary>
		private void ReadCodons(XmlReader reader, string path, List<ICondition> conditions)
		{
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.EndElement)
				{
					return;
				}
				if (reader.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				Properties attributes = new Properties();
				ReadAttributes(reader, attributes);
				bool empty = reader.IsEmptyElement;
				if (reader.LocalName == "Condition")
				{
					if (!empty)
					{
						conditions.Add(new Condition(attributes["name"], attributes));
						ReadCodons(reader, path, conditions);
						conditions.RemoveAt(conditions.Count - 1);
					}
					continue;
				}
				string elementName = reader.LocalName;
				Codon codon = new Codon(this, elementName, attributes, conditions.ToArray(), "#" + (++generatedIds));
				GetPathList(path).Add(codon);
				if (!empty)
				{
					ReadCodons(reader, path + "/" + codon.Id, conditions);
				}
			}
		}

		private IList<Codon> GetPathList(string path)
		{
			IList<Codon> list;
			if (!paths.TryGetValue(path, out list))
			{
				list = new List<Codon>();
				paths.Add(path, list);
			}
			return list;
		}

		private static void ReadAttributes(XmlReader reader, Properties target)
		{
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					target[reader.LocalName] = reader.Value;
				}
				while (reader.MoveToNextAttribute());
				reader.MoveToElement();
			}
		}
	}

	/// <summary>
	/// One <c>&lt;Import assembly=".."&gt;</c> of an add-in's Runtime section.
	/// </summary>
	public sealed class Runtime
	{
		private readonly string assemblyName;
		private readonly string directory;
		private readonly Dictionary<string, string> doozers = new Dictionary<string, string>();
		private readonly Dictionary<string, string> conditionEvaluators = new Dictionary<string, string>();
		private Assembly loadedAssembly;
		private bool loadTried;

		internal Runtime(string assemblyName, string directory)
		{
			this.assemblyName = assemblyName;
			this.directory = directory;
		}

		/// <summary>The <c>assembly</c> attribute, e.g. <c>Fenvevo.Core.dll</c>.</summary>
		public string Assembly
		{
			get { return assemblyName; }
		}

		/// <summary>Doozer class names by id.</summary>
		internal Dictionary<string, string> Doozers
		{
			get { return doozers; }
		}

		/// <summary>Condition evaluator class names by id.</summary>
		internal Dictionary<string, string> ConditionEvaluators
		{
			get { return conditionEvaluators; }
		}

		/// <summary>
		/// The imported assembly, loaded on first use: from the .addin's folder when the file is
		/// there, else from the application base directory, else an already loaded assembly of that
		/// name; null when none is found. A file whose identity is already loaded is not loaded twice.
		/// </summary>
		public Assembly LoadedAssembly
		{
			get
			{
				lock (this)
				{
					if (!loadTried)
					{
						loadTried = true;
						loadedAssembly = Resolve();
					}
					return loadedAssembly;
				}
			}
		}

		private Assembly Resolve()
		{
			if (string.IsNullOrEmpty(assemblyName))
			{
				return null;
			}
			foreach (string folder in new[] { directory, AppDomain.CurrentDomain.BaseDirectory })
			{
				if (string.IsNullOrEmpty(folder))
				{
					continue;
				}
				string file = Path.Combine(folder, assemblyName);
				if (File.Exists(file))
				{
					string fullName = AssemblyName.GetAssemblyName(file).FullName;
					return FindLoaded(a => a.FullName == fullName) ?? System.Reflection.Assembly.LoadFrom(file);
				}
			}
			string simpleName = assemblyName;
			string extension = Path.GetExtension(simpleName).ToLowerInvariant();
			if (extension == ".dll" || extension == ".exe")
			{
				simpleName = Path.GetFileNameWithoutExtension(simpleName);
			}
			return FindLoaded(a => string.Equals(a.GetName().Name, simpleName, StringComparison.OrdinalIgnoreCase));
		}

		private static Assembly FindLoaded(Predicate<Assembly> match)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (match(assembly))
				{
					return assembly;
				}
			}
			return null;
		}
	}
}
