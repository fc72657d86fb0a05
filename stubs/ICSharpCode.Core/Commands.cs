// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
namespace ICSharpCode.Core
{
	/// <summary>
	/// A command run by a menu or toolbar item.
	/// </summary>
	public interface ICommand
	{
		/// <summary>The caller the item was built for.</summary>
		object Owner { get; set; }

		/// <summary>Runs the command.</summary>
		void Run();
	}

	/// <summary>
	/// A command that can also disable its item.
	/// </summary>
	public interface IMenuCommand : ICommand
	{
		/// <summary>False disables the item.</summary>
		bool IsEnabled { get; set; }
	}

	/// <summary>
	/// Base of the menu and toolbar commands; enabled by default.
	/// </summary>
	public abstract class AbstractMenuCommand : IMenuCommand
	{
		private bool isEnabled = true;

		/// <summary>The caller the item was built for.</summary>
		public virtual object Owner { get; set; }

		/// <summary>False disables the item.</summary>
		public virtual bool IsEnabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		/// <summary>Runs the command.</summary>
		public abstract void Run();
	}

	/// <summary>
	/// A menu command with a checked state; running it toggles the state.
	/// </summary>
	public abstract class AbstractCheckableMenuCommand : AbstractMenuCommand
	{
		/// <summary>The checked state shown by check-box items.</summary>
		public virtual bool IsChecked { get; set; }

		/// <summary>Toggles <see cref="IsChecked"/>.</summary>
		public override void Run()
		{
			IsChecked = !IsChecked;
		}
	}
}
