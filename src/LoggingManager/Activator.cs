/*
 * Hooks the logging manager into the add-in lifecycle. Initialize registers this assembly's
 * StringResource strings with ResourceService, Start schedules the export job through
 * LogExporter.AddScheduledExportJob, and Stop does nothing.
 */
using System;
using System.Collections.Generic;

using System.Resources;

using ICSharpCode.Core;
using Fenvevo.Core.Extension;
using Fenvevo.Core.LoggingManager;
using Fenvevo.Core.LoggingManager.Resuorces;

namespace Fenvevo.Core.LoggingManager
{
	sealed class Activator : IActivator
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
			get
			{
                return pOwner;
			}
			// Every assignment raises OwnerChanged, even when the new value equals the old one.
			set
			{
                pOwner = value;

                if (OwnerChanged != null)
                {
                    OwnerChanged(this, new EventArgs());
                }
			}
		}

		public void Initialize(Dictionary<string, string[]> args)
		{
            ResourceService.RegisterNeutralStrings(new ResourceManager(typeof(StringResource)));
        }

		public void Start(Dictionary<string, string[]> args)
		{
            LogExporter.AddScheduledExportJob();
        }

        public void Stop(Dictionary<string, string[]> args)
        {
        }
    }
}
