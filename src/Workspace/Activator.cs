/*
 * Add-in activator: Initialize registers the workspace string resources with ResourceService and
 * then sets up WorkspaceManager, while Start and Stop do nothing.
 */
using Fenvevo.Core.Extension;
using Fenvevo.Core.Services.Messaging;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using Fenvevo.Core.Services.Configuration;
using ICSharpCode.SharpZipLib.Zip;
using Fenvevo.Core.Workspace.Resources;

namespace Fenvevo.Core.Workspace
{
	internal sealed class Activator : IActivator
	{
		private object pOwner;

		public event EventHandler OwnerChanged;

		public Activator()
		{
		}

		public Activator(object pOwner)
		{
			this.pOwner = pOwner;
		}

		public object Owner
		{
			set
			{
				this.pOwner = value;
				// OwnerChanged is raised on every set, even when the new owner equals the old one.
				if (this.OwnerChanged != null)
				{
					this.OwnerChanged(this, new EventArgs());
				}
			}
			get
			{
				return this.pOwner;
			}
		}

		public void Initialize(Dictionary<string, string[]> args)
		{
			ResourceService.RegisterNeutralStrings(new ResourceManager(typeof(StringResource)));

			WorkspaceManager.InitializeWorkspaceManager();
		}

		public void Start(Dictionary<string, string[]> args)
		{
			
		}

		public void Stop(Dictionary<string, string[]> args)
		{
			
		}
	}
}
