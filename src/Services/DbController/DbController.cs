using System;
using System.Data.Common;
using System.IO;

using FirebirdSql.Data.FirebirdClient;
using log4net;

namespace Fenvevo.Core.Services.DbController
{
	/// <summary>
	/// Firebird embedded access to the workspace database file.
	/// </summary>
	public sealed class DbController : IDbController
	{
		#region Constants

		/// <summary>
		/// Name of the workspace database file, and the older name that UpdateDBname renames.
		/// </summary>
		public const string DB_FILE_NAME = "garvezo.gdb";
		internal const string DB_FILE_NAME_OLD = "fenvevo.gdb";

		/// <summary>
		/// Extension added to the database file name for its backup copy.
		/// </summary>
		internal const string DB_BACKUP_EXTENSION = ".bak";

		#endregion

		#region Private Fields

		private static ILog logger = LogManager.GetLogger("fenvevo.log");
		private string sDbSource = null;

		#endregion

		#region Constructors

		internal DbController()
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Renames the database file of older workspaces in the folder to garvezo.gdb. Nothing
		/// happens when garvezo.gdb is already there or the old file is missing.
		/// </summary>
		/// <param name="sWorkspaceFolder">Workspace folder.</param>
		public static void UpdateDBname(string sWorkspaceFolder)
		{
			try
			{
				string sOldName = Path.Combine(sWorkspaceFolder, DB_FILE_NAME_OLD);
				string sNewName = Path.Combine(sWorkspaceFolder, DB_FILE_NAME);
				if (File.Exists(sOldName) && !File.Exists(sNewName))
				{
					File.Move(sOldName, sNewName);
				}
			}
			catch (Exception e)
			{
				logger.Debug("DbController.UpdateDBname()", e);
			}
		}

		public void SetDbSource(string sDBFullPath)
		{
			if (sDbSource != null && !sDbSource.Equals(sDBFullPath))
			{
				Close();
			}
			sDbSource = sDBFullPath;
		}

		public DbConnection CreateConnection()
		{
			return new FbConnection(ConnectionString);
		}

		/// <summary>
		/// Connections are not pooled (FbConnection.ClearAllPools hangs under Mono with the
		/// embedded engine), so each one releases the file when it is closed; nothing stays open.
		/// </summary>
		public void Close()
		{
		}

		public void BackupDB()
		{
			string sDB = DbSource;
			try
			{
				if (File.Exists(sDB))
				{
					File.Copy(sDB, sDB + DB_BACKUP_EXTENSION, true);
				}
			}
			catch (Exception e)
			{
				logger.Debug("DbController.BackupDB()", e);
			}
		}

		public bool RestoreDB()
		{
			string sDB = DbSource;
			try
			{
				if (!File.Exists(sDB + DB_BACKUP_EXTENSION))
				{
					return false;
				}
				Close();
				File.Copy(sDB + DB_BACKUP_EXTENSION, sDB, true);
				return true;
			}
			catch (Exception e)
			{
				logger.Debug("DbController.RestoreDB()", e);
				return false;
			}
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// The database set by SetDbSource.
		/// </summary>
		private string DbSource
		{
			get
			{
				return sDbSource;
			}
		}

		private string ConnectionString
		{
			get
			{
				return "ServerType=Embedded; ClientLibrary=libfbclient.so.2; UserID=SYSDBA; Pooling=false; Database=" + DbSource;
			}
		}

		#endregion
	}
}
