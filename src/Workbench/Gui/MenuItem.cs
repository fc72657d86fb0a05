#pragma warning disable 1591

namespace Fenvevo.Core.Workbench.Gui {
	using System;
	using System.Windows.Forms;
	using ICSharpCode.Core;

	/// <summary>
	/// Represents a <see cref="ToolStripMenuItem" /> which fires <see cref="ICommand" />s.
	/// </summary>
	/// <remarks>
	/// The item obtains its behaviour from the associated XML Codon.
	/// It will include the functionality of the <see cref="ICommand" /> specified.
	/// </remarks>
	public class MenuItem : System.Windows.Forms.ToolStripMenuItem, IStatusUpdate {
		object caller;
		Codon codon;
		private string description = "";

		/// <summary>
		/// Built in the constructor when createCommand is true, otherwise on first access of
		/// Command.
		/// </summary>
		AbstractKMMenuCommand menuCommand;

		/// <summary>
		/// Specify this if you want this class to be able to handle commands with the "link" attribute set
		/// in menu items. That way, when a menu item is clicked, the method specified here will be called to
		/// create the ICommand. 
		/// </summary>
		public static Converter<string, AbstractKMMenuCommand> LinkCommandCreator = null;

		string sID;
		string sGroup;
		Fenvevo.Core.Workbench.Gui.MenuItemCheckGroup migroupCheck;

		/// <summary>
		/// Creates a new instance of a <see cref="MenuItem" /> for the associated codon and caller condition set.
		/// </summary>
		/// <param name="codon">
		/// A <see cref="Codon" /> which contains information about the Arguments used to create the
		/// item, where it is placed and how it behaves.
		/// </param>
		/// <param name="caller">
		/// A <see cref="Object" /> transferred to the Item to decide what conditions are applicable.
		/// </param>
		public MenuItem(Codon codon, object caller, bool createCommand) {
			this.RightToLeft = RightToLeft.Inherit;

			this.caller = caller;
			this.codon = codon;

			sID = codon.Properties["id"];
			sGroup = codon.Properties["group"];

			// Without this, the command is first built when Command is read, at the latest on the
			// first click.
			if (createCommand) {
				CreateCommand();
			}
			UpdateText();

			if (codon.Properties.Contains("shortcut")) {
				// The shortcut is a list of Keys member names joined by '|', e.g.
				// "Control|Shift|S" gives Keys.Control | Keys.Shift | Keys.S.
				ShortcutKeys = ParseShortcut(codon.Properties["shortcut"]);
			}

			if (codon.Properties.Contains("checked")) {
				// bool.Parse accepts only "true" or "false" in any case; any other value throws
				// FormatException out of the constructor.
				Checked = bool.Parse(codon.Properties["checked"]);
			}
		}

		public string Description {
			get {
				return description;
			}
			set {
				description = value;
			}
		}

		/// <summary>
		/// If creation fails, menuCommand stays null, so every later read tries again and shows the
		/// error again.
		/// </summary>
		public AbstractKMMenuCommand Command {
			get {
				if (menuCommand == null) {
					CreateCommand();
				}
				return menuCommand;
			}
		}

		public string ID {
			get {
				return sID;
			}
		}

		public string Group {
			get {
				return sGroup;
			}
		}

		public Fenvevo.Core.Workbench.Gui.MenuItemCheckGroup MenuItemCheckGroup {
			get {
				return migroupCheck;
			}
			set {
				migroupCheck = value;
			}
		}

		/// <summary>
		/// An empty string gives Keys.None. One unknown name shows an error and returns Keys.None,
		/// dropping the parts already parsed.
		/// </summary>
		public static Keys ParseShortcut(string shortcutString) {
			Keys retkeys = Keys.None;
			if (shortcutString.Length > 0) {
				try {
					foreach (string keyString in shortcutString.Split('|')) {
						retkeys |= (Keys)Enum.Parse(typeof(Keys), keyString);
					}
				} catch (Exception e) {
					MessageService.ShowError(e);
					return Keys.None;
				}
			}
			return retkeys;
		}

		#region Event Handlers Implementation
		/// <summary>
		/// Creates and subscribes events to handle actions fired by the item.
		/// <seealso cref="System.Windows.Forms.ToolStripMenuItem.Click" />
		/// </summary>
		protected override void OnClick(EventArgs e) {
			// Click subscribers run first. The command runs only while the item is visible and
			// enabled.
			base.OnClick(e);
			if (codon != null) {
				if (GetVisible()) {
					if (Enabled) {
						ICommand command = this.Command;
						if (command != null) {
							command.Run();
						}
					}
				}
			}
		}
		#endregion

		#region Helper Methods required to build Menu
		/// <summary>
		/// The menu item will only be enabled if all conditions of the codon are met.
		/// </summary>
		public override bool Enabled {
			get {
				if (codon == null) return base.Enabled;
				// Only the Disable action turns the item off here; Exclude is handled through
				// visibility. A command implementing IMenuCommand can narrow this further but
				// never widen it.
				bool ret = !(codon.GetFailedAction(caller) == ConditionFailedAction.Disable);
				if (menuCommand != null) {
					if (menuCommand != null && menuCommand is IMenuCommand) {
						ret &= ((IMenuCommand)menuCommand).IsEnabled;
					}
				}

				return ret;
			}
		}

		void CreateCommand() {
			// find the menu item object
			try {
				// A non-empty link takes precedence over class.
				string link = codon.Properties["link"];
				if (link != null && link.Length > 0) {
					if (LinkCommandCreator == null) {
						throw new NotSupportedException("MenuCommand.LinkCommandCreator is not set, cannot create LinkCommands.");
					}
					menuCommand = LinkCommandCreator(codon.Properties["link"]);
				} else {
					menuCommand = (AbstractKMMenuCommand)codon.AddIn.CreateObject(codon.Properties["class"]);
				}
				if (menuCommand != null) {
					// Gives the command access to the caller and to this item.
					menuCommand.Owner = caller;
					menuCommand.MenuItem = this;
				}
			} catch (Exception e) {
				// Failures are reported, not thrown, so construction and clicks carry on with a
				// null command.
				MessageService.ShowError(e, "Can't create menu command : " + codon.Id);
			}
		}

		bool GetVisible() {
			if (codon == null) return true;
			return !(codon.GetFailedAction(caller) == ConditionFailedAction.Exclude);
		}

		/// <summary>
		/// Updates the visible and enabled status for this item.
		/// </summary>
		public virtual void UpdateStatus() {
			if (codon != null) {
				// The icon is loaded only once; while Image is set, later icon changes are not
				// picked up.
				if (Image == null && codon.Properties.Contains("icon")) {
					Image = ResourceService.GetBitmap(codon.Properties["icon"]);
				}

				Visible = GetVisible();

				bool check = false;
				foreach (ICondition condition in codon.Conditions) {
					Condition cond = (Condition)condition;
					// Unlike MenuCommandCheck, the checked state here does not depend on Enabled.
					check = check || cond.Properties["checked"] == "true";
				}
				Checked = check;
			}
		}
		#endregion

		#region UpdateText implementation
		/// <summary>
		/// Updates the text and language for this item.
		/// </summary>
		public virtual void UpdateText() {
			if (codon != null) {
				// The label is passed through StringParser so placeholders in it are resolved.
				Text = StringParser.Parse(codon.Properties["label"]);
			}
		}
		#endregion

		void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MenuItem));
			resources.ApplyResources(this, "$this");
		}

		/// <summary>
		/// Does nothing when the item belongs to no check group.
		/// </summary>
		public void UncheckAllMenuItemsInGroup() {
			if (migroupCheck != null) {
				migroupCheck.UncheckAllMenuItemsInGroup();
			}
		}
	}
}
