// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
using System;
using System.Collections;
using System.Windows.Forms;

namespace ICSharpCode.Core
{
	/// <summary>
	/// Makes toolbar items from add-in tree nodes and refreshes their status.
	/// </summary>
	public static class ToolbarService
	{
		/// <summary>The items built from <paramref name="treeNode"/>; submenu builders are expanded.</summary>
		public static ToolStripItem[] CreateToolStripItems(object owner, AddInTreeNode treeNode)
		{
			return MenuService.CreateItems(owner, treeNode);
		}

		/// <summary>Calls UpdateStatus on every IStatusUpdate item of the strip, drop-downs included.</summary>
		public static void UpdateToolbar(ToolStrip toolStrip)
		{
			MenuService.UpdateStatus(toolStrip.Items);
		}
	}

	/// <summary>A toolbar separator, hidden when its codon's conditions exclude it.</summary>
	public class ToolBarSeparator : ToolStripSeparator, IStatusUpdate
	{
		private readonly Codon codon;
		private readonly object caller;

		/// <summary>A separator of <paramref name="codon"/>.</summary>
		public ToolBarSeparator(Codon codon, object caller)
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

	/// <summary>A toolbar button that runs its codon's command when clicked.</summary>
	public class ToolBarCommand : ToolStripMenuItem, IStatusUpdate
	{
		private readonly Codon codon;
		private readonly object caller;
		private ICommand command;

		/// <summary>An item of <paramref name="codon"/>; <paramref name="createCommand"/> makes the command now.</summary>
		public ToolBarCommand(Codon codon, object caller, bool createCommand)
		{
			this.codon = codon;
			this.caller = caller;
			if (createCommand)
			{
				command = CodonItem.CreateCommand(codon, caller);
			}
			UpdateText();
			UpdateStatus();
		}

		/// <summary>Makes the command if needed and runs it.</summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (command == null)
			{
				command = CodonItem.CreateCommand(codon, caller);
			}
			if (command != null && Enabled)
			{
				command.Run();
			}
		}

		/// <summary>Visibility and enabled state from the conditions and the command.</summary>
		public virtual void UpdateStatus()
		{
			CodonItem.UpdateStatus(this, codon, caller, command);
		}

		/// <summary>Text and tool tip from the codon.</summary>
		public virtual void UpdateText()
		{
			CodonItem.UpdateText(this, codon);
		}
	}

	/// <summary>A toolbar toggle button showing its checkable command's state.</summary>
	public class ToolBarCheckBox : ToolStripButton, IStatusUpdate
	{
		private readonly Codon codon;
		private readonly object caller;
		private readonly ICommand command;

		/// <summary>A check box of <paramref name="codon"/>.</summary>
		public ToolBarCheckBox(Codon codon, object caller)
		{
			this.codon = codon;
			this.caller = caller;
			command = CodonItem.CreateCommand(codon, caller);
			UpdateText();
			UpdateStatus();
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

		/// <summary>Text and tool tip from the codon.</summary>
		public virtual void UpdateText()
		{
			CodonItem.UpdateText(this, codon);
		}
	}

	/// <summary>A toolbar combo box whose visibility and enabled state follow its codon.</summary>
	public class ToolBarComboBox : ToolStripComboBox, IStatusUpdate
	{
		private readonly Codon codon;
		private readonly object caller;

		/// <summary>A combo box of <paramref name="codon"/>.</summary>
		public ToolBarComboBox(Codon codon, object caller)
		{
			this.codon = codon;
			this.caller = caller;
			DropDownStyle = ComboBoxStyle.DropDownList;
			UpdateText();
			UpdateStatus();
		}

		/// <summary>Visibility and enabled state from the conditions.</summary>
		public virtual void UpdateStatus()
		{
			CodonItem.UpdateStatus(this, codon, caller, null);
		}

		/// <summary>Tool tip from the codon.</summary>
		public virtual void UpdateText()
		{
			CodonItem.UpdateToolTip(this, codon);
		}
	}

	/// <summary>A toolbar text box whose visibility and enabled state follow its codon.</summary>
	public class ToolBarTextBox : ToolStripTextBox, IStatusUpdate
	{
		private readonly Codon codon;
		private readonly object caller;

		/// <summary>A text box of <paramref name="codon"/>.</summary>
		public ToolBarTextBox(Codon codon, object caller)
		{
			this.codon = codon;
			this.caller = caller;
			UpdateText();
			UpdateStatus();
		}

		/// <summary>Visibility and enabled state from the conditions.</summary>
		public virtual void UpdateStatus()
		{
			CodonItem.UpdateStatus(this, codon, caller, null);
		}

		/// <summary>Tool tip from the codon.</summary>
		public virtual void UpdateText()
		{
			CodonItem.UpdateToolTip(this, codon);
		}
	}

	/// <summary>A toolbar label showing the codon's <c>label</c>.</summary>
	public class ToolBarLabel : ToolStripLabel, IStatusUpdate
	{
		private readonly Codon codon;
		private readonly object caller;

		/// <summary>A label of <paramref name="codon"/>.</summary>
		public ToolBarLabel(Codon codon, object caller)
		{
			this.codon = codon;
			this.caller = caller;
			UpdateText();
			UpdateStatus();
		}

		/// <summary>Visibility and enabled state from the conditions.</summary>
		public virtual void UpdateStatus()
		{
			CodonItem.UpdateStatus(this, codon, caller, null);
		}

		/// <summary>Text and tool tip from the codon.</summary>
		public virtual void UpdateText()
		{
			CodonItem.UpdateText(this, codon);
		}
	}

	/// <summary>
	/// A split button: the button runs the codon's command, the drop-down holds the built sub-items.
	/// </summary>
	public class ToolBarSplitButton : ToolStripSplitButton, IStatusUpdate
	{
		private readonly Codon codon;
		private readonly object caller;
		private readonly ICommand command;

		/// <summary>A split button of <paramref name="codon"/> with <paramref name="subItems"/> (ToolStripItems) in its drop-down.</summary>
		public ToolBarSplitButton(Codon codon, object caller, ArrayList subItems)
		{
			this.codon = codon;
			this.caller = caller;
			command = CodonItem.CreateCommand(codon, caller);
			if (subItems != null)
			{
				foreach (object subItem in subItems)
				{
					ToolStripItem item = subItem as ToolStripItem;
					if (item != null)
					{
						DropDownItems.Add(item);
					}
				}
			}
			UpdateText();
			UpdateStatus();
		}

		/// <summary>Runs the command.</summary>
		protected override void OnButtonClick(EventArgs e)
		{
			base.OnButtonClick(e);
			if (command != null)
			{
				command.Run();
			}
		}

		/// <summary>Visibility and enabled state of the button and its drop-down items.</summary>
		public virtual void UpdateStatus()
		{
			CodonItem.UpdateStatus(this, codon, caller, command);
			MenuService.UpdateStatus(DropDownItems);
		}

		/// <summary>Text and tool tip from the codon.</summary>
		public virtual void UpdateText()
		{
			CodonItem.UpdateText(this, codon);
		}
	}
}
