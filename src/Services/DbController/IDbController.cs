using System.Data.Common;

namespace Fenvevo.Core.Services.DbController
{
	/// <summary>
	/// Access to the workspace database: garvezo.gdb in the workspace folder, or the temp copy
	/// that the workspace property "DBFullPath" names.
	/// </summary>
	public interface IDbController
	{
		#region Methods

		/// <summary>
		/// Sets the database file that the next connections use.
		/// </summary>
		/// <param name="sDBFullPath">Full path of the database file.</param>
		void SetDbSource(string sDBFullPath);

		/// <summary>
		/// Creates a connection to the current database; the caller opens it.
		/// </summary>
		DbConnection CreateConnection();

		/// <summary>
		/// Makes sure no connection keeps the database file open.
		/// </summary>
		void Close();

		/// <summary>
		/// Copies the current database file beside itself as the backup.
		/// </summary>
		void BackupDB();

		/// <summary>
		/// Puts the backup back in place of the current database file.
		/// </summary>
		/// <returns>False when there is no backup or the copy fails.</returns>
		bool RestoreDB();

		#endregion
	}
}
