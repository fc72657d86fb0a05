#pragma warning disable 1591

namespace Fenvevo.Core.Workbench.Gui {
	using System;
	using System.Windows.Forms;
	using System.Resources;
	using ICSharpCode.Core;

	/// <summary>
	/// Represents a <see cref="MenuCommand" /> which fires <see cref="ICommand" />s.
	/// </summary>
	/// <remarks>
	/// The item obtains its behaviour from the associated XML Codon.
	/// It will include the functionality of the <see cref="ICommand" /> specified.
	/// </remarks>
	public class MenuCommandCheck : MenuCommand {
		/// <summary>
		/// Stays null for the designer-only constructors, so UpdateStatus then only runs the base
		/// logic.
		/// </summary>
		Codon codon;

		System.ComponentModel.IContainer components;

		/// <summary>
		/// Only for WinFormsDesigner.
		/// </summary>
		public MenuCommandCheck(string label) : base(label) {
			// Calls the base implementation directly because this class's own UpdateText override
			// does nothing.
			base.UpdateText();
		}

		/// <summary>
		/// Creates a new instance of a <see cref="MenuCommandCheck" /> for the associated codon and caller condition set.
		/// </summary>
		/// <param name="codon">
		/// A <see cref="Codon" /> which contains information about the Arguments used to create the
		/// item, where it is placed and how it behaves.
		/// </param>
		/// <param name="caller">
		/// A <see cref="Object" /> transferred to the Item to decide what conditions are applicable.
		/// </param>
		public MenuCommandCheck(Codon codon, object caller) : base(codon, caller) {
			base.UpdateText();
			this.codon = codon;
		}

		/// <summary>
		/// Only for WinFormsDesigner.
		/// </summary>
		public MenuCommandCheck(string label, EventHandler handler) : base(label, handler) {
			base.UpdateText();
		}

		/// <summary>
		/// Creates a new instance of a <see cref="MenuCommandCheck" /> for the associated codon and caller condition set.
		/// </summary>
		/// <param name="codon">
		/// A <see cref="Codon" /> which contains information about the Arguments used to create the
		/// item, where it is placed and how it behaves.
		/// </param>
		/// <param name="caller">
		/// A <see cref="Object" /> transferred to the Item to decide what conditions are applicable.
		/// </param>
		/// <param name="createCommand">
		/// A <see cref="Boolean" /> that determines whether to create a command based on the information of codon
		/// or not.
		/// </param>
		public MenuCommandCheck(Codon codon, object caller, bool createCommand) : base(codon, caller, createCommand) {
			base.UpdateText();
			this.codon = codon;
		}

		/// <summary>
		/// Updates the checked status for this item and its related command.
		/// </summary>
		public override void UpdateStatus() {
			base.UpdateStatus();
			bool check = false;
			if (codon != null) {
				foreach (ICondition condition in codon.Conditions) {
					Condition cond = (Condition)condition;
					// The item counts as checked if any one condition has checked="true".
					check = check || cond.Properties["checked"] == "true";
					// Every condition with a non-empty new_control_caption replaces the text, so
					// the last such condition wins.
					if (cond.Properties.Contains("new_control_caption")) {
						if (!String.IsNullOrEmpty(cond.Properties["new_control_caption"])) {
							Text = cond.Properties["new_control_caption"];
							UpdateText();
						}
					}
				}
				// Enabled is read after base.UpdateStatus, so a disabled item is never shown
				// checked even when a condition asks for it.
				Checked = check && Enabled;
			}
		}

		#region UpdateText implementation
		/// <summary>
		/// Updates the text and language for this item.
		/// </summary>
		public override void UpdateText() {
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}

	}
}
