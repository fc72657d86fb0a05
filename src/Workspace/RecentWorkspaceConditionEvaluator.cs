using System;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Configuration;

namespace Fenvevo.Core.Workspace
{
	/// <summary>
	/// RecentWorkspaceConditionEvaluator.
	/// </summary>
	public sealed class RecentWorkspaceConditionEvaluator : IConditionEvaluator
	{
		/// <summary>
		/// Evaluates the Condition.  Set the reason message if the action is skip or exception.
		/// </summary>
		/// <param name="caller">The object for the Caller of the evaluated condition.</param>
		/// <param name="condition">The Condition data that holds the conditions properties.</param>
		/// <returns>Returns true if condition evaluated otherwise false.</returns>
		public bool IsValid(object caller, Condition condition)
		{
			Properties wsHistory = PropertyService.Get<Properties>("WORKSPACE_HISTORY", new Properties());
			// More than one history entry is needed. RecentWorkspacesMenuBuilder lists only Count
			// - 1 entries, so a single entry would give an empty submenu. When false, the item is
			// disabled rather than hidden.
			if(wsHistory.Count > 1)
			{
				condition.Action = ConditionFailedAction.Nothing;
				return true;
			}
			else
			{
				condition.Action = ConditionFailedAction.Disable;
				return false;
			}
		}
	}
}
