/*
 * Builds add-in items for the workspace refresh and clear-out paths: it creates the object named
 * by the codon's class property and, when it implements IWSFeature, sets its FeatureName from the
 * feature property, defaulting to Device when that is missing or empty.
 */
using System;
using System.Collections;
using ICSharpCode.Core;
using Fenvevo.Core.Workspace.ExtensionPoints;
using Fenvevo.Core.Workspace.Migration;

namespace Fenvevo.Core.Workspace.Migration
{
	/// <summary>
	/// This doozer handles feature extension points that implement IWSRefresh
	/// </summary>
	public class RefreshWorkspaceDoozer : IDoozer
	{
		#region Variable definitions
		/// <summary>
		/// Holds the codon of the most recent BuildItem call.
		/// </summary>
		private Codon codon;
		#endregion
		
		#region public properties
		public Codon Codon
		{
			get
			{
				return codon;
			}
		}
		
		public bool HandleConditions
		{
			get
			{
				return false;
			}
		}
		#endregion
		
		#region public methods
		
		public object BuildItem(object caller, Codon codon, ArrayList subItems)
		{
			this.codon = codon;
            if (codon.Properties.Contains("class"))
            {
                IWSFeature workspaceProc = codon.AddIn.CreateObject(codon.Properties["class"]) as IWSFeature;
                if (workspaceProc != null)
                {
                    string sFeature = codon.Properties["feature"];
                    if (string.IsNullOrEmpty(sFeature))
                    {
                        workspaceProc.FeatureName = "Device";
                    }
                    else
                    {
                        workspaceProc.FeatureName = sFeature;
                    }
                }
                // An object that does not implement IWSFeature comes back as null, as does a codon
                // without a class property.
                return workspaceProc;
            }
            return null;
		}
        #endregion
    }
}
