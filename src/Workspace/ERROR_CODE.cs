namespace Fenvevo.Core.Workspace
{
	/// <summary>
	/// Error codes that the launchers hand to WorkspaceManager.ShowErrorMessage.
	/// </summary>
	internal static class ERROR_CODE
	{
		/// <summary>
		/// The /w switch names no usable directory (not a full path, or it cannot be created).
		/// </summary>
		internal const int INVALID_DIRECTORY_NAME = WorkspaceManager.WORKSPACE_INVALID_FOLDER_CMD;
	}
}
