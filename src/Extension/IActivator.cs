using System;
using System.Collections.Generic;

namespace Fenvevo.Core.Extension
{
	/// <summary>
	/// The entry point of a module. ExtensionHandler builds one per Class codon under
	/// /Fenvevo/Activators, calls Initialize on all of them before any Start, and Stop at the end.
	/// </summary>
	public interface IActivator
	{
		/// <summary>
		/// Gets or sets the object that loaded this activator.
		/// </summary>
		object Owner
		{
			get;
			set;
		}

		/// <summary>
		/// Raised when Owner is set.
		/// </summary>
		event EventHandler OwnerChanged;

		/// <summary>
		/// Prepares the module; runs before any module is started.
		/// </summary>
		/// <param name="args">The command-line switches with their values.</param>
		void Initialize(Dictionary<string, string[]> args);

		/// <summary>
		/// Starts the module.
		/// </summary>
		/// <param name="args">The command-line switches with their values.</param>
		void Start(Dictionary<string, string[]> args);

		/// <summary>
		/// Stops the module when the program ends.
		/// </summary>
		/// <param name="args">The command-line switches with their values.</param>
		void Stop(Dictionary<string, string[]> args);
	}
}
