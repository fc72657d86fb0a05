using System;

using ICSharpCode.Core;

namespace Fenvevo.Core.Workspace
{
    /// <summary>
    /// GetExportData returns the same Properties type that ProcessImportData later receives as
    /// wsData, each working against its own directory.
    /// </summary>
    public interface IWSImportExport
    {
        /// <summary>
        /// Get workspace data for export.
        /// </summary>
        /// <param name="exportDir">Export work diectory.</param>
        /// <returns>Return the data should be exported.</returns>
        Properties GetExportData(String exportDir);

        /// <summary>
        /// Process import data.
        /// </summary>
        /// <param name="wsData">Workspace data.</param>
        /// <param name="importDir">Import work folder.</param>
        void ProcessImportData(Properties wsData, String importDir);
    }
}
