using System;
using System.Collections.Generic;

using Fenvevo.Core.Extension;
using Fenvevo.Core.Manager.Resources;
using ICSharpCode.Core;

namespace Fenvevo.Core.Manager
{
	/// <summary>
	/// This class is used to perform Customer's specific initialization sequence.
	/// </summary>
	internal class Activator : IActivator
	{
		#region IComponent implementation

		/// <summary>
		/// Set by the loader to the module that created this instance.
		/// </summary>
		object owner;
		
		/// <summary>
		/// Implements <see cref="IComponent.Owner"/> property to supply
		/// the loader with the <see cref="IModule"/> implementation reference
		/// which has initialized this instance.
		/// </summary>
		public object Owner {
			get {
				return owner;
			}
			set {
				// OwnerChanged is raised on every assignment, even when the same value is assigned
				// again.
				owner = value;
				OnOwnerChanged(System.EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Implements <see cref="IComponent.OwnerChanged"/> event to
		/// notify subscribers about recently changed <see cref="Owner"/>.
		/// </summary>
		protected void OnOwnerChanged(EventArgs e)
		{
			// Nothing is raised when there are no subscribers.
			if (OwnerChanged != null)
				OwnerChanged(this, e);
		}
		
		/// <summary>
		/// See <see cref="IActivator.OwnerChanged"/>.
		/// </summary>
		public event System.EventHandler OwnerChanged;
		#endregion
		

		#region ICommand implementation

		/// <summary>
		/// Implements <see cref="ICommand.Initialize(Dictionary)"/>. 
		/// </summary>
		/// <param name="args">The <see cref="Dictionary"/> with command
		/// arguments to modify the default behaviour of the method.
		/// </param>
		public void Initialize(Dictionary<string, string []> args)
		{
		}
		
		/// <summary>
		/// Implements <see cref="ICommand.Start(Dictionary)"/>.
		/// </summary>
		/// <param name="args">The <see cref="Dictionary"/> with command
		/// arguments to modify the default behaviour of the method.
		/// </param>
		public void Start(Dictionary<string, string []> args)
		{
			// Registers this assembly's StringResource table as neutral strings, so
			// ResourceService.GetString can resolve the keys it holds. Initialize and Stop do
			// nothing.
			ResourceService.RegisterNeutralStrings(new System.Resources.ResourceManager(typeof(StringResource)));
		}
		
		/// <summary>
		/// Implements <see cref="ICommand.Stop(Dictionary)"/>. 
		/// </summary>
		/// <param name="args">The <see cref="Dictionary"/> with command
		/// arguments to modify the default behaviour of the method.
		/// </param>
		public void Stop(Dictionary<string, string []> args)
		{
		}
		
		#endregion
	}
}
