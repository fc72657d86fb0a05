using System;
using ICSharpCode.Core;
using System.Windows.Forms;
using Fenvevo.Core.Workspace.ExtensionPoints;

namespace Fenvevo.Core.Workspace.Migration
{
    /// <summary>
    /// This interface defines the methods to be implemented by workspace migration manager.
    /// </summary>
    public interface IWSModuleMigration
    {
        #region Methods

        /// <summary>
        /// Receives the database updater and the workspace's old version. MigrateXmlData handles
        /// the XML side of the same migration.
        /// </summary>
        void PrepareMigrationSQL(UpdateDatabase updateDatabase, String oldVersion);


        /// <summary>
        /// Migrate XML Data.
        /// </summary>
        /// <param name="oldVersion">Old version of the workspace.</param>
        void MigrateXmlData(String oldVersion);

        #endregion
    }
}
