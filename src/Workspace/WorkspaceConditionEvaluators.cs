using System;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Configuration; 
using Fenvevo.Core.Services.Messaging;  

namespace Fenvevo.Core.Workspace
{
	/// <summary>
	/// WorkspaceNewImportConditionEvaluator.
	/// </summary>
	public sealed class WorkspaceNewImportConditionEvaluator : IConditionEvaluator
	{
		/// <summary>
		/// Evaluates the Condition.  Set the reason message if the action is skip or exception.
		/// </summary>
		/// <param name="caller">The object for the Caller of the evaluated condition.</param>
		/// <param name="condition">The Condition data that holds the conditions properties.</param>
		/// <returns>Returns true if condition evaluated otherwise false.</returns>
		public bool IsValid(object caller, Condition condition)
		{
			// Without workspace properties the condition is false, and condition.Action is left
			// unchanged.
			if (Configuration.WorkspaceProperty == null)
				return false;

			bool bNewWS = Configuration.WorkspaceProperty.Get<bool>("NewWorkspace", false);
			string sImportFile = Configuration.WorkspaceProperty.Get<string>("ImportFile", string.Empty);

			// True only for a new workspace that has a non-empty import file. Otherwise the item
			// is excluded (hidden), not just disabled.
			if (bNewWS && sImportFile != null && sImportFile.Length > 0)
			{
				condition.Action = ConditionFailedAction.Nothing;
				return true;
			}
			else
			{
				condition.Action = ConditionFailedAction.Exclude;
				return false;
			}
		}
	}

	/// <summary>
	/// WorkspaceNewNotImportConditionEvaluator.
	/// </summary>
	public sealed class WorkspaceNewNotImportConditionEvaluator : IConditionEvaluator
	{
		/// <summary>
		/// Evaluates the Condition.  Set the reason message if the action is skip or exception.
		/// </summary>
		/// <param name="caller">The object for the Caller of the evaluated condition.</param>
		/// <param name="condition">The Condition data that holds the conditions properties.</param>
		/// <returns>Returns true if condition evaluated otherwise false.</returns>
		public bool IsValid(object caller, Condition condition)
		{
			if (Configuration.WorkspaceProperty == null)
				return false;

			bool bNewWS = Configuration.WorkspaceProperty.Get<bool>("NewWorkspace",false);
			string sImportFile = Configuration.WorkspaceProperty.Get<string>("ImportFile",string.Empty);

			// This is the counterpart of WorkspaceNewImportConditionEvaluator: true for a new
			// workspace with no import file. When NewWorkspace is false, both evaluators return
			// false.
			if (bNewWS == true)
			{
				if (sImportFile == null || sImportFile.Length <= 0)
				{
					condition.Action = ConditionFailedAction.Nothing;
					return true;
				}
			}
			
			condition.Action = ConditionFailedAction.Exclude;
			return false;
		}
	}
}
