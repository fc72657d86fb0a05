// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ICSharpCode.Core
{
	/// <summary>
	/// Builds objects from codons; a doozer is found by the codon's element name.
	/// </summary>
	public interface IDoozer
	{
		/// <summary>
		/// True when the built items evaluate the codon's conditions themselves; false makes the tree
		/// skip codons whose conditions fail.
		/// </summary>
		bool HandleConditions { get; }

		/// <summary>Builds the item of <paramref name="codon"/>; null items are left out.</summary>
		object BuildItem(object caller, Codon codon, ArrayList subItems);
	}

	/// <summary>
	/// Thrown by <see cref="AddInTree.GetTreeNode"/> for a path no loaded add-in declares.
	/// </summary>
	[Serializable]
	public class TreeNodeNotFoundException : Exception
	{
		/// <summary>Creates the exception for <paramref name="path"/>.</summary>
		public TreeNodeNotFoundException(string path)
			: base("The add-in tree has no path " + path + ".")
		{
		}
	}

	/// <summary>
	/// The built-in <c>Class</c> doozer: creates the object named by the codon's <c>class</c> attribute.
	/// </summary>
	internal sealed class ClassDoozer : IDoozer
	{
		public bool HandleConditions
		{
			get { return false; }
		}

		public object BuildItem(object caller, Codon codon, ArrayList subItems)
		{
			return codon.AddIn.CreateObject(codon.Properties["class"]);
		}
	}

	/// <summary>
	/// One path of the tree: the codons every add-in declares there, in load and file order.
	/// </summary>
	public sealed class AddInTreeNode
	{
		private readonly string path;
		private readonly List<Codon> codons = new List<Codon>();

		internal AddInTreeNode(string path)
		{
			this.path = path;
		}

		/// <summary>Codons of this path, added while the tree's lock is held.</summary>
		internal List<Codon> Codons
		{
			get { return codons; }
		}

		/// <summary>Builds the items of the codons of this path (see <see cref="AddInTree.BuildItems"/>).</summary>
		public ArrayList BuildChildItems(object caller)
		{
			ArrayList items = new ArrayList();
			foreach (KeyValuePair<Codon, object> built in BuildPairs(caller))
			{
				items.Add(built.Value);
			}
			return items;
		}

		/// <summary>Builds the items of this path into a new list; every item must be a <typeparamref name="T"/>.</summary>
		public List<T> BuildChildItems<T>(object caller)
		{
			List<T> items = new List<T>();
			foreach (KeyValuePair<Codon, object> built in BuildPairs(caller))
			{
				if (!(built.Value is T))
				{
					throw new InvalidCastException(built.Key + " in " + path + " built a " + built.Value.GetType().FullName + ", not a " + typeof(T).FullName + ".");
				}
				items.Add((T)built.Value);
			}
			return items;
		}

		/// <summary>
		/// Builds every codon with its doozer: a doozer that does not handle conditions skips codons
		/// whose conditions fail; nested codons are built first and passed as sub-items; null items
		/// are left out.
		/// </summary>
		internal List<KeyValuePair<Codon, object>> BuildPairs(object caller)
		{
			Codon[] snapshot;
			lock (AddInTree.SyncRoot)
			{
				snapshot = codons.ToArray();
			}
			List<KeyValuePair<Codon, object>> result = new List<KeyValuePair<Codon, object>>();
			foreach (Codon codon in snapshot)
			{
				IDoozer doozer = AddInTree.GetDoozer(codon.Name);
				if (doozer == null)
				{
					throw new InvalidOperationException("No doozer " + codon.Name + " for " + codon + " in " + path + ".");
				}
				if (!doozer.HandleConditions && codon.GetFailedAction(caller) != ConditionFailedAction.Nothing)
				{
					continue;
				}
				AddInTreeNode child = AddInTree.FindNode(path + "/" + codon.Id);
				ArrayList subItems = child == null ? new ArrayList() : child.BuildChildItems(caller);
				object item = doozer.BuildItem(caller, codon, subItems);
				if (item != null)
				{
					result.Add(new KeyValuePair<Codon, object>(codon, item));
				}
			}
			return result;
		}
	}

	/// <summary>
	/// The add-in tree: paths of codons read from .addin files, with the doozers and condition
	/// evaluators those files declare. Safe to read from several threads.
	/// </summary>
	public static class AddInTree
	{
		internal static readonly object SyncRoot = new object();
		private static readonly List<AddIn> addIns = new List<AddIn>();
		private static readonly Dictionary<string, AddInTreeNode> nodes = new Dictionary<string, AddInTreeNode>();
		private static readonly Dictionary<string, IDoozer> doozers = new Dictionary<string, IDoozer>();
		private static readonly Dictionary<string, IConditionEvaluator> evaluators = new Dictionary<string, IConditionEvaluator>();

		/// <summary>The loaded add-ins in load order.</summary>
		public static ReadOnlyCollection<AddIn> AddIns
		{
			get
			{
				lock (SyncRoot)
				{
					return new List<AddIn>(addIns).AsReadOnly();
				}
			}
		}

		/// <summary>Returns the node of <paramref name="path"/>; throws <see cref="TreeNodeNotFoundException"/> when no add-in declares it.</summary>
		public static AddInTreeNode GetTreeNode(string path)
		{
			AddInTreeNode node = FindNode(path);
			if (node == null)
			{
				throw new TreeNodeNotFoundException(path);
			}
			return node;
		}

		/// <summary>
		/// Builds the items of <paramref name="path"/>; a missing path throws when
		/// <paramref name="throwOnNotFound"/> is set and gives an empty list otherwise.
		/// </summary>
		public static ArrayList BuildItems(string path, object caller, bool throwOnNotFound)
		{
			AddInTreeNode node = throwOnNotFound ? GetTreeNode(path) : FindNode(path);
			return node == null ? new ArrayList() : node.BuildChildItems(caller);
		}

		/// <summary>Like <see cref="BuildItems(string, object, bool)"/>, into a new list of <typeparamref name="T"/>.</summary>
		public static List<T> BuildItems<T>(string path, object caller, bool throwOnNotFound)
		{
			AddInTreeNode node = throwOnNotFound ? GetTreeNode(path) : FindNode(path);
			return node == null ? new List<T>() : node.BuildChildItems<T>(caller);
		}

		/// <summary>Reads an .addin file and adds it to the tree.</summary>
		internal static AddIn Load(string fileName)
		{
			AddIn addIn = AddIn.Load(fileName);
			Insert(addIn);
			return addIn;
		}

		/// <summary>Adds a read add-in's paths and codons to the tree.</summary>
		internal static void Insert(AddIn addIn)
		{
			lock (SyncRoot)
			{
				addIns.Add(addIn);
				foreach (KeyValuePair<string, IList<Codon>> path in addIn.Paths)
				{
					AddInTreeNode node;
					if (!nodes.TryGetValue(path.Key, out node))
					{
						node = new AddInTreeNode(path.Key);
						nodes.Add(path.Key, node);
					}
					node.Codons.AddRange(path.Value);
					foreach (Codon codon in path.Value)
					{
						// A codon naming insertbefore or insertafter stands beside that codon of the path.
						string before = codon.Properties["insertbefore"];
						string after = codon.Properties["insertafter"];
						string beside = before.Length > 0 ? before : after;
						if (beside.Length > 0 && node.Codons.Exists(c => c.Id == beside))
						{
							node.Codons.Remove(codon);
							int target = node.Codons.FindIndex(c => c.Id == beside);
							node.Codons.Insert(before.Length > 0 ? target : target + 1, codon);
						}
					}
				}
			}
		}

		internal static string NormalizePath(string path)
		{
			return (path ?? string.Empty).TrimEnd('/');
		}

		internal static AddInTreeNode FindNode(string path)
		{
			lock (SyncRoot)
			{
				AddInTreeNode node;
				nodes.TryGetValue(NormalizePath(path), out node);
				return node;
			}
		}

		/// <summary>The doozer named <paramref name="name"/> (one shared instance); null when none is declared.</summary>
		internal static IDoozer GetDoozer(string name)
		{
			lock (SyncRoot)
			{
				IDoozer doozer;
				if (!doozers.TryGetValue(name, out doozer))
				{
					doozer = name == "Class" ? new ClassDoozer() : CreateDeclared<IDoozer>(name, r => r.Doozers);
					if (doozer != null)
					{
						doozers.Add(name, doozer);
					}
				}
				return doozer;
			}
		}

		/// <summary>The condition evaluator named <paramref name="name"/> (one shared instance); null when none is declared.</summary>
		internal static IConditionEvaluator GetConditionEvaluator(string name)
		{
			if (name == null)
			{
				return null;
			}
			lock (SyncRoot)
			{
				IConditionEvaluator evaluator;
				if (!evaluators.TryGetValue(name, out evaluator))
				{
					evaluator = CreateDeclared<IConditionEvaluator>(name, r => r.ConditionEvaluators);
					if (evaluator != null)
					{
						evaluators.Add(name, evaluator);
					}
				}
				return evaluator;
			}
		}

		private static T CreateDeclared<T>(string name, Func<Runtime, Dictionary<string, string>> declarations) where T : class
		{
			foreach (AddIn addIn in addIns)
			{
				foreach (Runtime runtime in addIn.Runtimes)
				{
					string className;
					if (declarations(runtime).TryGetValue(name, out className))
					{
						return addIn.CreateObject(className) as T;
					}
				}
			}
			return null;
		}
	}
}
