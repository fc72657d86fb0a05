#pragma warning disable 1591

namespace Fenvevo.Core.Workbench.Gui {
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using ICSharpCode.Core;

	/// <summary>
	/// Represents a <see cref="ToolStripMenuItem" /> that holds the sub items of a "Menu" codon.
	/// </summary>
	/// <remarks>
	/// The drop down items are made again each time the drop down opens, so that submenu builders
	/// (the "Builder" items) give their current entries.
	/// </remarks>
	public sealed class Menu : System.Windows.Forms.ToolStripMenuItem, IStatusUpdate {
		object caller;
		Codon codon;
		ArrayList subItems = new ArrayList();

		/// <summary>
		/// Creates a new instance of a <see cref="Menu" /> for the associated codon and caller condition set.
		/// </summary>
		public Menu(Codon codon, object caller) {
			this.RightToLeft = RightToLeft.Inherit;

			this.caller = caller;
			this.codon = codon;

			UpdateText();
		}

		/// <summary>
		/// Adds a built sub item: a <see cref="ToolStripItem" /> goes into the drop down at once (so
		/// that its shortcut works); an <see cref="ISubmenuBuilder" /> gives its items when the drop
		/// down opens, and until then a placeholder lets the drop down open.
		/// </summary>
		public void AddToSubItems(object item) {
			if (item == null) {
				return;
			}
			subItems.Add(item);
			if (item is ToolStripItem) {
				DropDownItems.Add((ToolStripItem)item);
			} else if (DropDownItems.Count == 0) {
				DropDownItems.Add(new ToolStripMenuItem());
			}
		}

		void CreateDropDownItems() {
			DropDownItems.Clear();
			foreach (object item in subItems) {
				if (item is ToolStripItem) {
					if (item is IStatusUpdate) {
						((IStatusUpdate)item).UpdateStatus();
					}
					// Items their conditions exclude stay out of the drop down.
					if (((ToolStripItem)item).Available) {
						DropDownItems.Add((ToolStripItem)item);
					}
				} else if (item is ISubmenuBuilder) {
					DropDownItems.AddRange(((ISubmenuBuilder)item).BuildSubmenu(codon, caller));
				}
			}
		}

		/// <summary>
		/// Makes the items before the DropDownOpening subscribers run.
		/// </summary>
		protected override void OnDropDownShow(EventArgs e) {
			if (codon != null && !this.DropDown.Visible) {
				CreateDropDownItems();
			}
			base.OnDropDownShow(e);
		}

		#region Helper Methods required to build Menu
		/// <summary>
		/// Exclude hides the menu and Disable disables it; the sub items follow their own
		/// conditions when the drop down opens.
		/// </summary>
		public void UpdateStatus() {
			if (codon != null) {
				ConditionFailedAction action = codon.GetFailedAction(caller);
				this.Visible = action != ConditionFailedAction.Exclude;
				this.Enabled = action != ConditionFailedAction.Disable;
			}
		}
		#endregion

		#region UpdateText implementation
		/// <summary>
		/// Updates the text and language for this item.
		/// </summary>
		public void UpdateText() {
			if (codon != null) {
				Text = StringParser.Parse(codon.Properties["label"]);
				// The workbench finds a top level menu again by its accessible name, which Mono
				// does not take from the text.
				AccessibleName = Text.Replace("&", "");
			}
		}
		#endregion
	}
}
