/*
 * Enums for logging-manager code: audit-log actions, a success or failure result, and progress
 * styles.
 */
namespace Fenvevo.Core.LoggingManager
{
    public enum ActionType
    {
        AddRecord = 0,
        RemoveRecord = 1,
        CleanAuditLog = 2,
        ExportAuditLog = 3,
        GetAllAuditRecords = 4
    }

    public enum OperationResult
    {
        Success = 0,
        Failed = 1
    }

    public enum ProgressLoadingStyle
    {
        NoProgress,
        ProgressUndefined,
        ProgressDefined
    }
}
