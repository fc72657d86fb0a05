using System;

using System.ComponentModel;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// This interface decribe how to implement import functionality for different file.
    /// </summary>
    public interface IFileImport
    {
        #region Methods

        /// <summary>
        /// Gets the type of the file.
        /// </summary>
        String FileType { get; }

        /// <summary>
        /// This method implements the import functionality.
        /// </summary>
        /// <param name="sImportFile">File name.</param>
        /// <param name="sNewWSFolder">New workspace full path name.</param>
        /// <param name="bgwImport">Background worker.</param>
        /// <param name="nStartProgress">Start progress range.</param>
        /// <param name="nEndProgress">End progress range.</param>
        void Import(String sImportFile, String sNewWSFolder, BackgroundWorker bgwImport, int nStartProgress, int nEndProgress);

        /// <summary>
        /// Receives a full path, unlike Import, which takes the file name and the workspace folder.
        /// </summary>
        Boolean IsImportFileValid(String sFullPath);

        #endregion
    }
}
