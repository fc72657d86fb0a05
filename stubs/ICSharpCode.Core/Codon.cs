// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
using System;

namespace ICSharpCode.Core
{
	/// <summary>
	/// One element of a <c>&lt;Path&gt;</c>: its element name picks the doozer, its attributes are its
	/// <see cref="Properties"/>, and the conditions around it are its <see cref="Conditions"/>.
	/// </summary>
	public sealed class Codon
	{
		private readonly AddIn addIn;
		private readonly string name;
		private readonly Properties properties;
		private readonly ICondition[] conditions;
		private readonly string id;

		internal Codon(AddIn addIn, string name, Properties properties, ICondition[] conditions, string generatedId)
		{
			this.addIn = addIn;
			this.name = name;
			this.properties = properties;
			this.conditions = conditions;
			id = properties.Contains("id") ? properties["id"] : generatedId;
		}

		/// <summary>The add-in that declares the codon.</summary>
		public AddIn AddIn
		{
			get { return addIn; }
		}

		/// <summary>Element name, which is the doozer's id.</summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>The <c>id</c> attribute (a generated one when the element has none).</summary>
		public string Id
		{
			get { return id; }
		}

		/// <summary>Attributes of the element.</summary>
		public Properties Properties
		{
			get { return properties; }
		}

		/// <summary>Conditions enclosing the element, outermost first.</summary>
		public ICondition[] Conditions
		{
			get { return conditions; }
		}

		/// <summary>
		/// Evaluates every condition (on every call): any failure with Disable gives Disable, any
		/// other failure Exclude, none Nothing.
		/// </summary>
		public ConditionFailedAction GetFailedAction(object caller)
		{
			bool failed = false;
			bool disable = false;
			foreach (ICondition condition in conditions)
			{
				ConditionFailedAction result;
				Condition known = condition as Condition;
				if (known != null)
				{
					result = known.Evaluate(caller);
				}
				else
				{
					lock (condition)
					{
						result = condition.IsValid(caller) ? ConditionFailedAction.Nothing : condition.Action;
					}
				}
				if (result != ConditionFailedAction.Nothing)
				{
					failed = true;
					disable |= result == ConditionFailedAction.Disable;
				}
			}
			if (disable)
			{
				return ConditionFailedAction.Disable;
			}
			return failed ? ConditionFailedAction.Exclude : ConditionFailedAction.Nothing;
		}

		/// <summary>Returns a short description for diagnostics.</summary>
		public override string ToString()
		{
			return "[Codon " + name + " id=" + id + "]";
		}
	}
}
