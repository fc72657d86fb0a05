using System;
using System.Collections.Generic;
using System.ComponentModel;

using ICSharpCode.Core;
using log4net;

using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.DbController;
using Fenvevo.Core.Workspace.Gui;

namespace Fenvevo.Core.Workspace.Migration
{
	/// <summary>
	/// Brings a workspace of an older version up to date: the IWSModuleMigration add-ins queue
	/// their SQL and migrate their XML data, then the IWSMigration add-ins migrate their data on a
	/// background worker behind a progress dialog.
	/// </summary>
	public class MigrateWorkspace
	{
		#region Constants

		/// <summary>
		/// Path of the IWSMigration add-ins.
		/// </summary>
		public const string PATH_WS_MIGRATION = "/Fenvevo/Workspace/Migration";

		/// <summary>
		/// Path of the IWSModuleMigration add-ins.
		/// </summary>
		public const string PATH_WS_MODULE_MIGRATION = "/Fenvevo/Workspace/ModuleMigration";

		#endregion

		#region Private Fields

		private ILog logger = LogManager.GetLogger("fenvevo.log");
		private string sOldVersion;
		private List<IWSMigration> listMigration;
		private BackgroundWorker bgwMigration;
		private ProgressDlg frmMigrationProgress;
		private Exception migrationError;

		#endregion

		#region Public Methods

		/// <summary>
		/// Migrates the open workspace from oldVersion.
		/// </summary>
		/// <param name="oldVersion">WBVersion of the workspace, null for the oldest ones.</param>
		/// <returns>True when every add-in migrated its data.</returns>
		public bool StartMigration(string oldVersion)
		{
			sOldVersion = oldVersion;
			try
			{
				logger.DebugFormat("MigrateWorkspace.StartMigration() from version {0}", oldVersion);
				// UpdateDatabase works on the database of the workspace being loaded.
				DbControllerFactory.GetDbController().SetDbSource(Configuration.WorkspaceProperty.Get("DBFullPath"));
				List<IWSModuleMigration> listModuleMigration = AddInTree.BuildItems<IWSModuleMigration>(PATH_WS_MODULE_MIGRATION, null, false);
				UpdateDatabase updateDatabase = new UpdateDatabase();
				foreach (IWSModuleMigration moduleMigration in listModuleMigration)
				{
					moduleMigration.PrepareMigrationSQL(updateDatabase, oldVersion);
				}
				updateDatabase.RunSQL();
				foreach (IWSModuleMigration moduleMigration in listModuleMigration)
				{
					moduleMigration.MigrateXmlData(oldVersion);
				}

				listMigration = AddInTree.BuildItems<IWSMigration>(PATH_WS_MIGRATION, null, false);
				if (listMigration.Count > 0)
				{
					return RunMigrations();
				}
				return true;
			}
			catch (Exception e)
			{
				logger.Error("MigrateWorkspace.StartMigration()", e);
				return false;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Runs the IWSMigration add-ins while the progress dialog is shown; the worker starts once
		/// the dialog is up, so that its events come back on this thread.
		/// </summary>
		private bool RunMigrations()
		{
			migrationError = null;
			bgwMigration = new BackgroundWorker();
			bgwMigration.WorkerReportsProgress = true;
			bgwMigration.DoWork += new DoWorkEventHandler(bgwMigration_DoWork);
			bgwMigration.ProgressChanged += new ProgressChangedEventHandler(bgwMigration_ProgressChanged);
			bgwMigration.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgwMigration_RunWorkerCompleted);
			using (frmMigrationProgress = new ProgressDlg())
			{
				frmMigrationProgress.Text = ResourceService.GetString("migrate_ws_progress_title");
				frmMigrationProgress.Shown += new EventHandler(frmMigrationProgress_Shown);
				frmMigrationProgress.ShowDialog();
			}
			if (migrationError != null)
			{
				logger.Error("MigrateWorkspace.RunMigrations()", migrationError);
				return false;
			}
			return true;
		}

		private void frmMigrationProgress_Shown(object sender, EventArgs e)
		{
			bgwMigration.RunWorkerAsync();
		}

		private void bgwMigration_DoWork(object sender, DoWorkEventArgs e)
		{
			// Each add-in reports within its own equal share of the bar.
			int iUnit = 100 / listMigration.Count;
			int iStart = 0;
			foreach (IWSMigration migration in listMigration)
			{
				logger.DebugFormat("MigrateWorkspace: migrating feature {0} ({1})", migration.FeatureName, migration.GetType().Name);
				migration.MigrateWSData(sOldVersion, bgwMigration, iStart, iStart + iUnit);
				iStart += iUnit;
			}
			bgwMigration.ReportProgress(100);
		}

		private void bgwMigration_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			frmMigrationProgress.SetProgress(e.ProgressPercentage);
		}

		private void bgwMigration_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			migrationError = e.Error;
			frmMigrationProgress.Close();
		}

		#endregion
	}
}
