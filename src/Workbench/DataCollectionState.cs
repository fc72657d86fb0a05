/*
 * Decides whether the data collection menu entry is usable. It is excluded while the controller
 * reports collection inactive, disabled for users outside the Administrators role, and enabled
 * otherwise.
 */
using ICSharpCode.Core;
using Fenvevo.Core.Services.DataCollection;
using System;
using System.Security.Principal;

namespace Fenvevo.Core.Workbench
{
    public sealed class DataCollectionState : IConditionEvaluator
    {
        public bool IsValid(object caller, Condition condition)
        {
            try
            {
                if (DataCollectionCtrl.Instance.DataCollectionInActive)
                {
                    condition.Action = ConditionFailedAction.Exclude;
                    return false;
                }

                //Check if current user is administrator.
                if (!new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator))
                {
                    condition.Action = ConditionFailedAction.Disable;
                    return false;
                }
            }
            catch (ArgumentNullException)
            {
            }

            // An ArgumentNullException thrown by either check ends up here, so the condition
            // passes.
            return true;
        }
    }
}
