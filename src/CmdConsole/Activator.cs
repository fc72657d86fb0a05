/*
 * Hooks the command-console module into the host's activator lifecycle. Start registers this
 * assembly's string table as neutral strings with the resource service, so the GetString keys used
 * by the launcher and the validator can resolve. Initialize and Stop do nothing, and setting Owner
 * raises OwnerChanged.
 */
using System;
using System.Resources;

using System.Windows.Forms;
using System.Collections.Generic;

using ICSharpCode.Core;

using Fenvevo.Core.Extension;
using Fenvevo.Core.CmdConsole.Resources;

namespace Fenvevo.Core.CmdConsole
{
	class Activator : IActivator
	{
		private Object owner;

		public object Owner
		{
			get
			{
				return owner;
			}
			set
			{
				owner = value;
				OnOwnerChanged(EventArgs.Empty);
			}
		}

		protected void OnOwnerChanged(EventArgs e)
		{
			if (OwnerChanged != null)
			{
				OwnerChanged(this, e);
			}
		}

		public event EventHandler OwnerChanged;

		#region IActivator interface

		public void Initialize(Dictionary<String, string[]> args)
		{
		}

		public void Start(Dictionary<String, string[]> args)
		{
			ResourceService.RegisterNeutralStrings(new ResourceManager(typeof(StringResource)));
		}

		public void Stop(Dictionary<String, string[]> args)
		{
		}

		#endregion
	}
}
