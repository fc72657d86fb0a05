/*
 * Activator with no startup work: Initialize, Start and Stop are empty, and it only stores an
 * Owner.
 */
using System;
using System.Collections.Generic;

using Fenvevo.Core.Extension;

using ICSharpCode.Core;

using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Messaging;

namespace Fenvevo.Core.Workspace
{
	public sealed class WorkbenchAutoStart : IActivator
	{
		private object pOwner;

		public event EventHandler OwnerChanged = null;

		public WorkbenchAutoStart()
		{
		}
		public WorkbenchAutoStart(object pOwner)
		{
			this.pOwner = pOwner;
		}
		public object Owner
		{
			set
			{
				pOwner = value;
				// Raised on every set, even when the value is unchanged.
				if (OwnerChanged != null)
					OwnerChanged(this, new EventArgs());
			}
			get
			{
				return pOwner;
			}
		}

		public void Initialize(Dictionary<string, string[]> args)
		{

        }
        
		public void Start(Dictionary<string, string[]> args)
		{

		}

		public void Stop(Dictionary<string, string[]> args)
		{

		}
	}
}
