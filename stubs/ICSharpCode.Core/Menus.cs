// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ICSharpCode.Core
{
	/// <summary>
	/// An item whose visible/enabled state and text follow its codon.
	/// </summary>
	public interface IStatusUpdate
	{
		/// <summary>Re-evaluates visibility and enabled state.</summary>
		void UpdateStatus();

		/// <summary>Re-reads the text.</summary>
		void UpdateText();
	}

	/// <summary>
	/// A built item that expands into several menu items when the menu is made.
	/// </summary>
	public interface ISubmenuBuilder
	{
		/// <summary>Makes the items of <paramref name="codon"/>.</summary>
		ToolStripItem[] BuildSubmenu(Codon codon, object owner);
	}

	/// <summary>
	/// Makes menus from add-in tree paths.
	/// </summary>
	public static class MenuService
	{
		/// <summary>
		/// Adds the items built from <paramref name="addInTreePath"/> (which must exist) to
		/// <paramref name="collection"/>; submenu builders are expanded.
		/// </summary>
		public static void AddItemsToMenu(ToolStripItemCollection collection, object owner, string addInTreePath)
		{
			collection.AddRange(CreateItems(owner, AddInTree.GetTreeNode(addInTreePath)));
		}

		/// <summary>
		/// A context menu of the items of <paramref name="addInTreePath"/> (which must exist); their
		/// status is updated each time it opens.
		/// </summary>
		public static ContextMenuStrip CreateContextMenu(object owner, string addInTreePath)
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.AddRange(CreateItems(owner, AddInTree.GetTreeNode(addInTreePath)));
			menu.Opening += delegate { UpdateStatus(menu.Items); };
			return menu;
		}

		/// <summary>Builds the node's items; ISubmenuBuilder items are expanded, other non-items dropped.</summary>
		internal static ToolStripItem[] CreateItems(object owner, AddInTreeNode node)
		{
			List<ToolStripItem> items = new List<ToolStripItem>();
			foreach (KeyValuePair<Codon, object> built in node.BuildPairs(owner))
			{
				ISubmenuBuilder builder = built.Value as ISubmenuBuilder;
				if (builder != null)
				{
					items.AddRange(builder.BuildSubmenu(built.Key, owner));
				}
				else if (built.Value is ToolStripItem)
				{
					items.Add((ToolStripItem)built.Value);
				}
			}
			return items.ToArray();
		}

		/// <summary>Calls UpdateStatus on every IStatusUpdate item, drop-downs included.</summary>
		internal static void UpdateStatus(ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items)
			{
				IStatusUpdate status = item as IStatusUpdate;
				if (status != null)
				{
					status.UpdateStatus();
				}
				ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
				if (dropDown != null && dropDown.HasDropDownItems)
				{
					UpdateStatus(dropDown.DropDownItems);
				}
			}
		}
	}

	/// <summary>
	/// Shared behaviour of the codon-built menu and toolbar items.
	/// </summary>
	internal static class CodonItem
	{
		/// <summary>The ICommand named by the codon's <c>class</c>, with its Owner set; null when none.</summary>
		internal static ICommand CreateCommand(Codon codon, object caller)
		{
			ICommand command = codon.AddIn.CreateObject(codon.Properties["class"]) as ICommand;
			if (command != null)
			{
				command.Owner = caller;
			}
			return command;
		}

		/// <summary>Exclude hides, Disable disables, and an IMenuCommand can disable further.</summary>
		internal static void UpdateStatus(ToolStripItem item, Codon codon, object caller, ICommand command)
		{
			ConditionFailedAction action = codon.GetFailedAction(caller);
			item.Visible = action != ConditionFailedAction.Exclude;
			bool enabled = action != ConditionFailedAction.Disable;
			IMenuCommand menuCommand = command as IMenuCommand;
			if (enabled && menuCommand != null)
			{
				enabled = menuCommand.IsEnabled;
			}
			item.Enabled = enabled;
			if (item.Image == null && codon.Properties.Contains("icon"))
			{
				item.Image = ResourceService.GetBitmap(codon.Properties["icon"]);
			}
		}

		/// <summary>Text from <c>label</c> and tool tip from <c>tooltip</c>, both parsed.</summary>
		internal static void UpdateText(ToolStripItem item, Codon codon)
		{
			if (codon.Properties.Contains("label"))
			{
				item.Text = StringParser.Parse(codon.Properties["label"]);
			}
			UpdateToolTip(item, codon);
		}

		/// <summary>Sets the item's tool tip from the codon's <c>tooltip</c>.</summary>
		internal static void UpdateToolTip(ToolStripItem item, Codon codon)
		{
			if (codon.Properties.Contains("tooltip"))
			{
				item.ToolTipText = StringParser.Parse(codon.Properties["tooltip"]);
			}
		}

		/// <summary>The checked state of a checkable command.</summary>
		internal static bool IsChecked(ICommand command)
		{
			AbstractCheckableMenuCommand checkable = command as AbstractCheckableMenuCommand;
			return checkable != null && checkable.IsChecked;
		}
	}

	/// <summary>
	/// A menu item that runs the ICommand named by its codon's <c>class</c> when clicked, or a plain
	/// labelled item (with a click handler) when made without a codon.
	/// </summary>
	public class MenuCommand : ToolStripMenuItem, IStatusUpdate
	{
		private readonly Codon codon;
		private readonly object caller;
		private readonly string label;
		private ICommand command;

		/// <summary>A plain item; <paramref name="label"/> may hold <c>${res:key}</c> tags.</summary>
		public MenuCommand(string label)
		{
			this.label = label;
			UpdateText();
		}

		/// <summary>A plain item that calls <paramref name="handler"/> when clicked.</summary>
		public MenuCommand(string label, EventHandler handler)
			: this(label)
		{
			Click += handler;
		}

		/// <summary>An item of <paramref name="codon"/>; the command is made on first use.</summary>
		public MenuCommand(Codon codon, object caller)
			: this(codon, caller, false)
		{
		}

		/// <summary>An item of <paramref name="codon"/>; <paramref name="createCommand"/> makes the command now.</summary>
		public MenuCommand(Codon codon, object caller, bool createCommand)
		{
			this.codon = codon;
			this.caller = caller;
			RightToLeft = RightToLeft.Inherit;
			if (createCommand)
			{
				command = CodonItem.CreateCommand(codon, caller);
			}
			UpdateText();
		}

		/// <summary>The codon's command, made on first use; null for plain items.</summary>
		public ICommand Command
		{
			get
			{
				if (command == null && codon != null)
				{
					command = CodonItem.CreateCommand(codon, caller);
				}
				return command;
			}
		}

		/// <summary>Runs the command when the item is enabled.</summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (codon != null && Enabled && Command != null)
			{
				Command.Run();
			}
		}

		/// <summary>Visibility and enabled state from the codon's conditions and the command.</summary>
		public virtual void UpdateStatus()
		{
			if (codon != null)
			{
				CodonItem.UpdateStatus(this, codon, caller, command);
			}
		}

		/// <summary>Text from the codon's <c>label</c>, or from the label given.</summary>
		public virtual void UpdateText()
		{
			if (codon != null)
			{
				CodonItem.UpdateText(this, codon);
			}
			else if (label != null)
			{
				Text = StringParser.Parse(label);
			}
		}
	}

	/// <summary>
	/// A menu separator, hidden when its codon's conditions exclude it.
	/// </summary>
	public class MenuSeparator : ToolStripSeparator, IStatusUpdate
	{
		private readonly Codon codon;
		private readonly object caller;

		/// <summary>A separator of <paramref name="codon"/>.</summary>
		public MenuSeparator(Codon codon, object caller)
		{
			this.codon = codon;
			this.caller = caller;
		}

		/// <summary>Hidden when the conditions exclude the codon.</summary>
		public virtual void UpdateStatus()
		{
			Visible = codon.GetFailedAction(caller) != ConditionFailedAction.Exclude;
		}

		/// <summary>Separators have no text.</summary>
		public virtual void UpdateText()
		{
		}
	}

	/// <summary>
	/// A checkable menu item; clicking runs its command and shows the command's IsChecked.
	/// </summary>
	public class MenuCheckBox : ToolStripMenuItem, IStatusUpdate
	{
		private readonly Codon codon;
		private readonly object caller;
		private readonly ICommand command;

		/// <summary>A check box of <paramref name="codon"/>.</summary>
		public MenuCheckBox(Codon codon, object caller)
		{
			this.codon = codon;
			this.caller = caller;
			command = CodonItem.CreateCommand(codon, caller);
			UpdateText();
		}

		/// <summary>Runs the command and shows its checked state.</summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (command != null)
			{
				command.Run();
				Checked = CodonItem.IsChecked(command);
			}
		}

		/// <summary>Visibility, enabled and checked state.</summary>
		public virtual void UpdateStatus()
		{
			CodonItem.UpdateStatus(this, codon, caller, command);
			Checked = CodonItem.IsChecked(command);
		}

		/// <summary>Text from the codon's <c>label</c>.</summary>
		public virtual void UpdateText()
		{
			CodonItem.UpdateText(this, codon);
		}
	}
}
