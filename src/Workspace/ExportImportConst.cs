/*
 * Names shared by workspace export and import: the tags used in the export XML that
 * ExportImportAPI writes and reads, and the add-in tree paths from which exporter/importer and
 * file-importer add-ins are built.
 */
namespace Fenvevo.Core.Workspace
{
    public class ExportImportConst
    {
        //Export/Import constants
        public const string TAG_FENVEVO_WORKSPACE_DATA = "FenvevoWorkspaceData";
        public const string TAG_WORKSPACE_DATA_VERSION = "WorkspaceDataVersion";
        public const string TAG_PRODUCT_VERSION = "ProductVersion";
        public const string TAG_DATE_EXPORTED = "DateExported";
        public const string TAG_MACHINE_NAME = "MachineName";
        public const string TAG_USER_NAME = "UserName";
        public const string TAG_ADDIN_VERSION = "AddInVersion";
        public const string TAG_DESCRIPTION = "Description";
        public const string TAG_ADDIN_DATA_VERSION = "AddInDataVersion";
        public const string TAG_ADDIN_DATA = "AddInData";

        public const string PATH_EXPORT_IMPORT = "/Fenvevo/Workspace/ImportExport";
        /// <summary>
        /// Add-in tree path for the IFileImport add-ins, which ImportWorkspace keys by file
        /// extension.
        /// </summary>
        public const string PATH_FILE_IMPORT = "/Fenvevo/Workspace/FileImport";
    }
}
