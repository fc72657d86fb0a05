#pragma warning disable 1591

namespace Fenvevo.Core.Workbench.Gui {
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using ICSharpCode.Core;

	/// <summary>
	/// Represents a <see cref="ToolStripDropDownButton" /> whose drop down holds the sub items of
	/// a "DropDownButton" codon.
	/// </summary>
	public sealed class KMToolBarDropDownButton : System.Windows.Forms.ToolStripDropDownButton, IStatusUpdate {
		object caller;
		Codon codon;
		ArrayList subItems;

		/// <summary>
		/// Creates a new instance of a <see cref="KMToolBarDropDownButton" /> for the associated codon, caller and sub items.
		/// </summary>
		public KMToolBarDropDownButton(Codon codon, object caller, ArrayList subItems) {
			this.RightToLeft = RightToLeft.Inherit;

			this.caller = caller;
			this.codon = codon;
			this.subItems = subItems;

			if (codon.Properties.Contains("icon")) {
				Image = ResourceService.GetBitmap(codon.Properties["icon"]);
			}
			if (subItems != null) {
				foreach (object item in subItems) {
					if (item is ToolStripItem) {
						DropDownItems.Add((ToolStripItem)item);
					} else if (item is ISubmenuBuilder) {
						DropDownItems.AddRange(((ISubmenuBuilder)item).BuildSubmenu(codon, caller));
					}
				}
			}
			UpdateStatus();
			UpdateText();
		}

		/// <summary>
		/// The sub items are brought up to date as the drop down opens.
		/// </summary>
		protected override void OnDropDownShow(EventArgs e) {
			foreach (ToolStripItem item in DropDownItems) {
				if (item is IStatusUpdate) {
					((IStatusUpdate)item).UpdateStatus();
				}
			}
			base.OnDropDownShow(e);
		}

		#region Helper Methods required to build Toolbar
		/// <summary>
		/// Updates the visible and enabled status for this item.
		/// </summary>
		public void UpdateStatus() {
			if (codon != null) {
				ConditionFailedAction action = codon.GetFailedAction(caller);
				this.Visible = action != ConditionFailedAction.Exclude;
				this.Enabled = action != ConditionFailedAction.Disable;
			}
		}
		#endregion

		/// <summary>
		/// Updates the label and tooltip for this item.
		/// </summary>
		public void UpdateText() {
			if (codon != null) {
				if (codon.Properties.Contains("label")) {
					Text = StringParser.Parse(codon.Properties["label"]);
				}
				if (codon.Properties.Contains("tooltip")) {
					ToolTipText = StringParser.Parse(codon.Properties["tooltip"]);
				}
			}
		}
	}
}
