/*
 * Holds the workbench activator, two abstract command bases and a family of ICSharpCode.Core
 * condition evaluators that decide whether menu and toolbar commands are shown, greyed out or
 * hidden. The activator builds the main window in Start and closes it in Stop, so Start must come
 * first. Each evaluator except InvisibleConditionEvaluator reads state from the
 * WorkbenchForm.Instance singleton, such as whether a workspace is loaded, the active or selected
 * manager view, the selected quick view and its type, or the focused control. Each of those
 * evaluators runs the workspace check first, either directly or through another evaluator, before
 * it touches Instance. An evaluator returns true with Action set to Nothing, or false with Action
 * set to Disable or Exclude. Nested evaluators write to the same Condition object, and the outer
 * evaluator then overwrites Action on failure, so the outer choice is the one that counts.
 */
using System;
using System.Collections.Generic;
using Fenvevo.Core.Extension;
using Fenvevo.Core.Workbench.Gui;

namespace Fenvevo.Core.Workbench
{
    #region Internal
    /// <summary>
    /// Activator stores an owner object and raises OwnerChanged whenever that owner is assigned
    /// through the property. Its lifecycle methods ignore their args dictionaries.
    /// </summary>
    internal sealed class Activator : IActivator
    {
        #region Constructor
        public Activator()
        {
        }

        /// <summary>
        /// Assigning the field directly here does not raise OwnerChanged, because only the property
        /// setter raises it.
        /// </summary>
        public Activator(Object pOwner)
        {
            this.pOwner = pOwner;
        }
        #endregion

        #region Private
        private Object pOwner;
        #endregion

        #region Properties
        public Object Owner
        {
            get { return pOwner; }

            // The setter raises the event on every assignment, including when the new value equals
            // the old one. The event fires after the field is updated, so handlers reading Owner
            // see the new value.
            set
            {
                pOwner = value;
                // An event with no subscribers is null, so this test avoids a
                // NullReferenceException when nobody listens.
                if (OwnerChanged != null)
                {
                    OwnerChanged(this, new EventArgs());
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Does nothing. All window setup happens in Start.
        /// </summary>
        public void Initialize(Dictionary<string, string[]> args)
        {
        }

        /// <summary>
        /// Creating the workbench here is what makes WorkbenchForm.Instance available to Stop and
        /// to the condition evaluators below.
        /// </summary>
        public void Start(Dictionary<string, string[]> args)
        {
            WorkbenchForm.InitializeWorkbench();
        }

        public void Stop(Dictionary<string, string[]> args)
        {
            // Requires Start to have run so that WorkbenchForm.Instance exists. Once the message
            // loop has ended the window is closed already; closing it again from the stopping
            // thread would reach its handles from a second thread.
            if (!WorkbenchForm.Instance.IsDisposed)
            {
                WorkbenchForm.Instance.Close();
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised only by the Owner setter, with this activator as sender.
        /// </summary>
        public event EventHandler OwnerChanged;
        #endregion
    }
    #endregion

    #region Public
    #region ExtensionPoint
    /// <summary>
    /// Base for checkable menu commands. It only stores the MenuItem it is attached to, for
    /// subclasses to read. Nothing here assigns it.
    /// </summary>
    public abstract class AbstractKMMenuCommand : ICSharpCode.Core.AbstractCheckableMenuCommand
    {
        #region Private
        private MenuItem menuItem;
        #endregion

        #region Properties
        public MenuItem MenuItem
        {
            get { return menuItem; }
            set { menuItem = value; }
        }
        #endregion
    }

    /// <summary>
    /// Base for toolbar commands. The toolbar item is kept as a plain object, so any item type can
    /// be stored, and this class never casts it.
    /// </summary>
    public abstract class AbstractKMToolCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        #region Private
        private object toolbarItem;
        #endregion

        #region Properties
        public object ToolbarItem
        {
            get { return toolbarItem; }
            set { toolbarItem = value; }
        }
        #endregion
    }
    #endregion

    #region Condition Evaluator
    #region Workspace loaded
    /// <summary>
    /// Shared base check. Every evaluator below that reads workbench state calls this first, so
    /// each can rely on Instance being non-null once it has passed.
    /// </summary>
    public sealed class WorkspaceConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        #region IConditionEvaluator Members
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Testing for null first lets the next test read WorkspaceLoaded without dereferencing
            // a null Instance.
            if (WorkbenchForm.Instance == null)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }
            if (!WorkbenchForm.Instance.WorkspaceLoaded)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            // Action is reset explicitly because the same Condition object passes through several
            // evaluators, and an earlier one may have left Disable or Exclude on it.
            condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
            return true;
        }
        #endregion
    }
    #endregion
    #region Active MV
    /// <summary>
    /// Passes only when a workspace is loaded and the workbench has an active manager view. Every
    /// failure disables the command rather than hiding it.
    /// </summary>
    public sealed class ActiveMVConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check workspace loaded
            WorkspaceConditionEvaluator cond = new WorkspaceConditionEvaluator();

            // The nested check has already set Disable. Setting it again keeps this evaluator's
            // outcome independent of the inner one.
            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            // Reached only after the workspace check passed, which confirmed Instance was
            // non-null.
            if (WorkbenchForm.Instance.ActiveManagerView == null)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
            return true;
        }
    }
    #endregion
    #region Selected MV
    /// <summary>
    /// Same as the active-view check, but tests SelectedManagerView instead of ActiveManagerView.
    /// </summary>
    public sealed class SelectedMVConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check workspace loaded
            WorkspaceConditionEvaluator cond = new WorkspaceConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            if (WorkbenchForm.Instance.SelectedManagerView == null)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
            return true;
        }
    }
    #endregion
    #region Selected QV
    /// <summary>
    /// Wraps SelectedQVConditionEvaluator but turns its Exclude outcomes into Disable. For example,
    /// when a folder quick view is selected, the inner check returns false with Exclude, and this
    /// one replaces that with Disable, so the command stays visible but greyed.
    /// </summary>
    public sealed class SelectedQVDisableConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check for valid quick view
            SelectedQVConditionEvaluator cond = new SelectedQVConditionEvaluator();

            // Whatever Action the inner evaluator chose is overwritten on failure.
            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }            

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
            return true;
        }
    }

    /// <summary>
    /// True only for a selected quick view that is not a folder. A missing workspace or a folder
    /// hides the command, while no selection only disables it.
    /// </summary>
    public sealed class SelectedQVConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check workspace loaded
            WorkspaceConditionEvaluator cond = new WorkspaceConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                // Replaces the Disable written by the workspace check with Exclude.
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
                return false;
            }

            if (WorkbenchForm.Instance.SelectedQuickView == null)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            // Folder entries are excluded because they are not views themselves.
            if (WorkbenchForm.Instance.SelectedQuickView.ViewType == QuickView.QV_TYPE_FOLDER)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
                return false;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
            return true;
        }
    }

    /// <summary>
    /// The inverse of the previous check on type: true only when the selected quick view is a
    /// folder. Every failure hides the command.
    /// </summary>
    public sealed class SelectedQVFConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check workspace loaded
            WorkspaceConditionEvaluator cond = new WorkspaceConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
                return false;
            }

            if (WorkbenchForm.Instance.SelectedQuickView == null)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
                return false;
            }

            if (WorkbenchForm.Instance.SelectedQuickView.ViewType != QuickView.QV_TYPE_FOLDER)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
                return false;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
            return true;
        }
    }

    /// <summary>
    /// Requires an active manager view plus a selected quick view whose Changed flag is set. An
    /// unchanged view gives Disable.
    /// </summary>
    public sealed class UpdateQVConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check active manager view
            ActiveMVConditionEvaluator cond = new ActiveMVConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            if (WorkbenchForm.Instance.SelectedQuickView == null)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            if (WorkbenchForm.Instance.SelectedQuickView.Changed == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
            return true;
        }
    }

    /// <summary>
    /// True only when the selected quick view has the manual type. Every failure disables the
    /// command.
    /// </summary>
    public sealed class SelectMQVConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check workspace loaded
            WorkspaceConditionEvaluator cond = new WorkspaceConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            QuickView qv = WorkbenchForm.Instance.SelectedQuickView;

            // The && short-circuits, so a null qv never has its ViewType read.
            if (qv != null && qv.ViewType == QuickView.QV_TYPE_MANUAL)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
                return true;
            }

            // Covers both no selection and a selection of any other type.
            condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
            return false;
        }
    }

    /// <summary>
    /// Same pattern as the manual check, but true only for the dynamic type.
    /// </summary>
    public sealed class SelectDQVConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check workspace loaded
            WorkspaceConditionEvaluator cond = new WorkspaceConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            QuickView qv = WorkbenchForm.Instance.SelectedQuickView;

            if (qv != null && qv.ViewType == QuickView.QV_TYPE_DYNAMIC)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
            return false;
        }
    }

    /// <summary>
    /// Passes whenever the selected quick view is not manual, including when no quick view is
    /// selected at all. For example, qv null gives true, a dynamic qv gives true, and a manual qv
    /// gives false with Disable.
    /// </summary>
    public sealed class AddDQVConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check workspace loaded
            WorkspaceConditionEvaluator cond = new WorkspaceConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            QuickView qv = WorkbenchForm.Instance.SelectedQuickView;

            if (qv != null && qv.ViewType == QuickView.QV_TYPE_MANUAL)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }            

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
            return true;
        }
    }
    #endregion
    #region Selected Item(s)
    /// <summary>
    /// True when the active manager view shows at least one item or has quick-search text.
    /// </summary>
    public sealed class NotEmptyDisplayConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check active manager view
            ActiveMVConditionEvaluator cond = new ActiveMVConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            // With a DisplayItemTotalCount of 0 and QuickSearchText "ab", the result is still
            // true, so a search that filters out every item keeps the command enabled.
            if (WorkbenchForm.Instance.ActiveManagerView.DisplayItemTotalCount > 0 ||
                WorkbenchForm.Instance.ActiveManagerView.QuickSearchText.Length > 0)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
            return false;
        }
    }

    /// <summary>
    /// True only for exactly one selected item. Both zero and two or more selected items give
    /// Disable.
    /// </summary>
    public sealed class SingleSelectConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check active manager view
            ActiveMVConditionEvaluator cond = new ActiveMVConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            // Zero and several both fail this equality test.
            if (WorkbenchForm.Instance.ActiveManagerView.SelectedItemCount == 1)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
            return false;
        }
    }

    /// <summary>
    /// True for one or more selected items.
    /// </summary>
    public sealed class SelectConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check active manager view
            ActiveMVConditionEvaluator cond = new ActiveMVConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            if (WorkbenchForm.Instance.ActiveManagerView.SelectedItemCount > 0)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
                return true;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
            return false;
        }
    }

    /// <summary>
    /// Combines two checks: the selected quick view must be manual, and the active manager view
    /// must have a selection.
    /// </summary>
    public sealed class RemoveFromViewConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check for manual quick view
            SelectMQVConditionEvaluator cond1 = new SelectMQVConditionEvaluator();
            // If the manual-view check fails, the selection check never runs, so its Action does
            // not matter.
            if (cond1.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            // Check if select item(s)
            SelectConditionEvaluator cond2 = new SelectConditionEvaluator();
            // This check repeats the workspace check through the active-view check, then needs at
            // least one selected item.
            if (cond2.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
            return true;
        }
    }

    /// <summary>
    /// True whenever a workspace is loaded and any quick view is selected, folders included.
    /// Otherwise it disables.
    /// </summary>
    public sealed class RenameableConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check workspace loaded
            WorkspaceConditionEvaluator cond = new WorkspaceConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            if (WorkbenchForm.Instance.SelectedQuickView == null)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
            return true;
        }
    }

    /// <summary>
    /// Shown only when the control named tvQuickView has focus and a folder quick view is selected.
    /// Every other case hides the command.
    /// </summary>
    public sealed class DeleteFolderConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check workspace loaded
            WorkspaceConditionEvaluator cond = new WorkspaceConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
                return false;
            }

            System.Windows.Forms.Control ctl = WorkbenchForm.Instance.FocusControl;

            // Rejecting a null Name prevents calling Equals on null below.
            if (ctl == null || ctl.Name == null)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
                return false;
            }

            // string.Equals(string) is an ordinal, case-sensitive comparison, so the control name
            // must match exactly.
            if (ctl.Name.Equals("tvQuickView"))
            {
                if (WorkbenchForm.Instance.SelectedQuickView != null)
                {
                    if (WorkbenchForm.Instance.SelectedQuickView.ViewType == QuickView.QV_TYPE_FOLDER)
                    {
                        condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
                        return true;
                    }
                }

                condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
                return false;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
            return false;
        }
    }

    /// <summary>
    /// Decides by the focused control. With tvQuickView focused and a non-folder quick view
    /// selected, the result is true. With tvQuickView focused and no selection or a folder, the
    /// command is excluded. With tvMgnView focused, the command stays visible but disabled. With
    /// any other control focused, it is excluded.
    /// </summary>
    public sealed class DeleteViewConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            // Check workspace loaded
            WorkspaceConditionEvaluator cond = new WorkspaceConditionEvaluator();

            if (cond.IsValid(caller, condition) == false)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            System.Windows.Forms.Control ctl = WorkbenchForm.Instance.FocusControl;

            if (ctl == null || ctl.Name == null)
            {
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
                return false;
            }

            if (ctl.Name.Equals("tvQuickView"))
            {
                if (WorkbenchForm.Instance.SelectedQuickView != null)
                {
                    if (WorkbenchForm.Instance.SelectedQuickView.ViewType != QuickView.QV_TYPE_FOLDER)
                    {
                        condition.Action = ICSharpCode.Core.ConditionFailedAction.Nothing;
                        return true;
                    }
                }

                condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
                return false;
            }
            else if (ctl.Name.Equals("tvMgnView"))
            {
                // Unlike the other failures here, this one uses Disable, so the command stays
                // visible while the manager tree has focus.
                condition.Action = ICSharpCode.Core.ConditionFailedAction.Disable;
                return false;
            }

            condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
            return false;
        }
    }
    #endregion
    #region Command visible flag
    /// <summary>
    /// Ignores caller and workbench state and always returns false with Exclude, so any item
    /// guarded by it is hidden.
    /// </summary>
    public sealed class InvisibleConditionEvaluator : ICSharpCode.Core.IConditionEvaluator
    {
        #region IConditionEvaluator Members
        public bool IsValid(object caller, ICSharpCode.Core.Condition condition)
        {
            condition.Action = ICSharpCode.Core.ConditionFailedAction.Exclude;
            return false;
        }
        #endregion
    }
    #endregion
    #endregion
    #endregion
}
