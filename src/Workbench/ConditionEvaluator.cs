using System;
using System.Windows.Forms;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
	#region CutCopyConditionEvaluator

	/// <summary>
	/// Determines whether cut/copy should be enabled as the menu option/toolbar button 
	/// </summary>
	public sealed class CutCopyConditionEvaluator : IConditionEvaluator 
	{
		/// <summary>
		/// Enabled only while the active manager view has non-empty quick search text; with no
		/// workbench form or no active view the item stays disabled.
		/// </summary>
		public bool IsValid(object caller, Condition condition)
		{
			// enable if there is something selected for search/cut/copy
			if ((WorkbenchForm.Instance != null) 
				&& (WorkbenchForm.Instance.ActiveManagerView != null) 
				&& (WorkbenchForm.Instance.ActiveManagerView.QuickSearchText.Length > 0))
			{
				condition.Action=ConditionFailedAction.Nothing; // satisfied
				return true;
			}
			
			// Setting Disable rather than Exclude keeps the item visible but greyed out when the
			// condition fails.
			condition.Action=ConditionFailedAction.Disable; // not satisfied
			return false;
		}
	}

	#endregion

    #region PasteConditionEvaluator

    /// <summary>
    /// Determines whether Paste should be enabled as the menu option/toolbar button 
    /// </summary>
    public sealed class PasteConditionEvaluator : IConditionEvaluator
    {
        /// <summary>
        /// Defers entirely to the active view's EnablePaste; the default manager view returns
        /// false, so paste stays disabled unless a view overrides it.
        /// </summary>
        public bool IsValid(object caller, Condition condition)
        {
            if ((WorkbenchForm.Instance != null)
                && (WorkbenchForm.Instance.ActiveManagerView != null)
                && (WorkbenchForm.Instance.ActiveManagerView.EnablePaste))
            {
                condition.Action = ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ConditionFailedAction.Disable; // not satisfied
            return false;
        }
    }

    #endregion

	#region DisableConditionEvaluator

	/// <summary>
	/// Always disable the option 
	/// </summary>
	public sealed class DisableConditionEvaluator : IConditionEvaluator 
	{
		public bool IsValid(object caller, Condition condition)
		{
			condition.Action=ConditionFailedAction.Disable; // not satisfied
			return false;
		}
	}

	#endregion

	#region OemConditionEvaluator

	/// <summary>
	/// Determines whether Generic or OEM-specific menu items should be shown
	/// </summary>
	public sealed class OemConditionEvaluator : IConditionEvaluator
	{
		/// <summary>
		/// No condition action is set here, so a false result falls back to whatever action the
		/// condition already carries.
		/// </summary>
		public bool IsValid (object caller, Condition condition)
		{
			return Fenvevo.Core.Services.Configuration.Configuration.Oem;
		}
	}

	#endregion
}
