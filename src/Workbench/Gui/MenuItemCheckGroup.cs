#pragma warning disable 1591

namespace Fenvevo.Core.Workbench.Gui {
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Resources;
	using ICSharpCode.Core;

	/// <summary>
	/// Represents a <see cref="ToolStripMenuItem" /> that groups checkable <see cref="MenuItem" />s.
	/// </summary>
	/// <remarks>
	/// The item obtains its behaviour from the associated XML Codon.
	/// </remarks>
	public sealed class MenuItemCheckGroup : System.Windows.Forms.ToolStripMenuItem, IStatusUpdate {
		object caller;
		Codon codon;
		string sID;
		/// <summary>
		/// Items that share a check group, so that checking one can clear the others.
		/// </summary>
		List<MenuItem> lstMenuItemGroup;

		/// <summary>
		/// Creates a new instance of a <see cref="MenuItemCheckGroup" /> for the associated codon and caller condition set.
		/// </summary>
		/// <param name="codon">
		/// A <see cref="Codon" /> which contains information about the Arguments used to create the
		/// item, where it is placed and how it behaves.
		/// </param>
		/// <param name="caller">
		/// A <see cref="Object" /> transferred to the Item to decide what conditions are applicable.
		/// </param>
		public MenuItemCheckGroup(Codon codon, object caller, System.Collections.ArrayList subItems) {
			lstMenuItemGroup = new List<MenuItem>();

			this.RightToLeft = RightToLeft.Inherit;

			this.caller = caller;
			this.codon = codon;

			sID = codon.Properties["id"];

			// Every element of subItems must be a MenuItem, or the loop throws
			// InvalidCastException. Each item gets a back-reference to this group.
			foreach (MenuItem menuItemSubItem in subItems) {
				lstMenuItemGroup.Add(menuItemSubItem);
				menuItemSubItem.MenuItemCheckGroup = this;
			}
		}

		public string ID {
			get {
				return sID;
			}
		}

		public List<MenuItem> MenuItems {
			get {
				return lstMenuItemGroup;
			}
			set {
				// Replacing the list does not update the items' MenuItemCheckGroup
				// back-references.
				lstMenuItemGroup = value;
			}
		}

		public void UncheckAllMenuItemsInGroup() {
			// This also clears the item that asked, so any item meant to stay checked has to be
			// set after this call.
			foreach (MenuItem menuItemGroup in lstMenuItemGroup) {
				menuItemGroup.Checked = false;
			}
		}

		#region Helper Methods required to build Menu
		bool GetVisible() {
			if (codon == null) return true;
			return !(codon.GetFailedAction(caller) == ConditionFailedAction.Exclude);
		}

		public void UpdateStatus() {
			if (codon != null) {
				// Only visibility follows the conditions; the enabled state is left unchanged.
				this.Visible = GetVisible();
			}
		}
		#endregion

		#region UpdateText implementation
		/// <summary>
		/// Updates the text and language for this item.
		/// </summary>
		public void UpdateText() {
		}
		#endregion

		void InitializeComponent() {
		}

	}
}
