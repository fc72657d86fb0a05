// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
using System;

namespace ICSharpCode.Core
{
	/// <summary>
	/// What happens to a codon whose conditions fail.
	/// </summary>
	public enum ConditionFailedAction
	{
		/// <summary>The conditions hold; nothing happens.</summary>
		Nothing,

		/// <summary>The item is left out (hidden).</summary>
		Exclude,

		/// <summary>The item is shown but disabled.</summary>
		Disable
	}

	/// <summary>
	/// A condition attached to a codon.
	/// </summary>
	public interface ICondition
	{
		/// <summary>Name of the condition, which is the id of its evaluator.</summary>
		string Name { get; }

		/// <summary>Action taken when the condition fails; evaluators set it in IsValid.</summary>
		ConditionFailedAction Action { get; set; }

		/// <summary>Evaluates the condition for <paramref name="caller"/>.</summary>
		bool IsValid(object caller);
	}

	/// <summary>
	/// Decides whether a condition holds. Implementations set <see cref="Condition.Action"/>.
	/// </summary>
	public interface IConditionEvaluator
	{
		/// <summary>Returns true when the condition holds for <paramref name="caller"/>.</summary>
		bool IsValid(object caller, Condition condition);
	}

	/// <summary>
	/// A <c>&lt;Condition name=".." action=".."&gt;</c> element of an .addin file; its attributes are
	/// its <see cref="Properties"/>.
	/// </summary>
	public class Condition : ICondition
	{
		private readonly string name;
		private readonly Properties properties;
		private readonly ConditionFailedAction declaredAction;
		private ConditionFailedAction action;

		/// <summary>
		/// Creates a condition; the action comes from the <c>action</c> attribute, Exclude without it.
		/// </summary>
		public Condition(string name, Properties properties)
		{
			this.name = name;
			this.properties = properties ?? new Properties();
			string sAction = this.properties["action"];
			declaredAction = ConditionFailedAction.Exclude;
			if (!string.IsNullOrEmpty(sAction))
			{
				declaredAction = (ConditionFailedAction)Enum.Parse(typeof(ConditionFailedAction), sAction, true);
			}
			action = declaredAction;
		}

		/// <summary>Name of the condition (the evaluator id).</summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>Attributes of the condition element.</summary>
		public Properties Properties
		{
			get { return properties; }
		}

		/// <summary>Action taken when the condition fails; evaluators set it.</summary>
		public ConditionFailedAction Action
		{
			get { return action; }
			set { action = value; }
		}

		/// <summary>
		/// Runs the evaluator named <see cref="Name"/>, starting from the declared action. An unknown
		/// evaluator or one that throws counts as a failure.
		/// </summary>
		public bool IsValid(object caller)
		{
			lock (this)
			{
				action = declaredAction;
				IConditionEvaluator evaluator = AddInTree.GetConditionEvaluator(name);
				if (evaluator == null)
				{
					return false;
				}
				try
				{
					return evaluator.IsValid(caller, this);
				}
				catch (Exception e)
				{
					System.Diagnostics.Trace.WriteLine("Condition " + name + " failed: " + e);
					return false;
				}
			}
		}

		/// <summary>
		/// Evaluates the condition and gives Nothing when it holds, Disable when it fails with
		/// Disable and Exclude for any other failure.
		/// </summary>
		internal ConditionFailedAction Evaluate(object caller)
		{
			lock (this)
			{
				if (IsValid(caller))
				{
					return ConditionFailedAction.Nothing;
				}
				return action == ConditionFailedAction.Disable ? ConditionFailedAction.Disable : ConditionFailedAction.Exclude;
			}
		}
	}
}
