using System;

using Fenvevo.Core.Workspace.Migration;
using ICSharpCode.Core;
using System.ComponentModel;

namespace Fenvevo.Core.Workspace.ExtensionPoints
{
	/// <summary>
	/// Descriptor of IWorkspaceFeature.
	/// </summary>
    public interface IWSFeature
    {
		/// <summary>
		/// Gets or sets the name of the feature.
		/// </summary>
        String FeatureName
        {
            // Identifies the feature that an implementation provides.
            get;
            set;
        }
    }
}

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// Migrates data from oldVersion. Progress stays within the nStartProgress to nEndProgress
    /// slice of the caller's background worker, so several features can share one bar.
    /// </summary>
    public interface IWSMigration : ExtensionPoints.IWSFeature
    {
        /// <summary>
        /// Migrate workspace data between old and new structure.
        /// </summary>
        /// <param name="oldVersion">Old version.</param>
        /// <param name="bgwImport">Background worker that will call this method.</param>
        /// <param name="nStartProgress">Start progress that took by this function in the background worker.</param>
        /// <param name="nEndProgress">End progerss.</param>
        void MigrateWSData(String oldVersion, BackgroundWorker bgwImport, int nStartProgress, int nEndProgress);
    }
}

namespace Fenvevo.Core.Workspace.ExtensionPoints
{
    /// <summary>
    /// Called when an empty workspace is opened, to reset this feature's data.
    /// </summary>
    public interface IWSClearOut : IWSFeature
    {
        /// <summary>
        /// Clear out workspace data when user open an empty worksapce.
        /// </summary>
        void ClearOutWSData();
    }

    /// <summary>
    /// Called while a workspace loads. It takes a RefreshBackgroundWorker, not a plain
    /// BackgroundWorker, and reports within the given progress slice.
    /// </summary>
    public interface IWSRefresh : IWSFeature
    {
        /// <summary>
        /// Refresh workspace data when load a workspace.
        /// </summary>
        /// <param name="bgwImport">Progress bar.</param>
        /// <param name="nStartProgress">Start progress value.</param>
        /// <param name="nEndProgress">End progress value.</param>
        void RefreshWSData(RefreshBackgroundWorker bgwImport, int nStartProgress, int nEndProgress);
    }
}
