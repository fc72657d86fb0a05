/*
 * Keeps an audit trail of Operation records in one binary file under the common application data
 * folder, fed through a global event manager. Callers build records with GenerateLogOperation,
 * subscribe the handler, then fire AUDIT_LOG_OPERATION events. The handler routes AddRecord
 * actions into a static in-memory list, and that list is rewritten to disk after every addition.
 * Reads replace the list with the file's contents, and unsubscribing stamps the running period on
 * the last launch record before saving. Deserialization goes through a binder that admits only the
 * record types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using log4net;

using System.Security.AccessControl;
using System.Security.Principal;
using System.Linq;
using System.Security;
using System.Reflection;
using Fenvevo.Core.Services.Messaging;

namespace Fenvevo.Core.LoggingManager
{
    /// <summary>
    /// Supports following operation logging functions:
    /// - time of session authentication
    /// - session time
    /// Actions can be:
    /// - Audit log record was made
    /// </summary>
    public class LoggingMngr
    {
        #region fields
        private readonly static ILog _logger = LogManager.GetLogger("fenvevo.log");
        private readonly static IEventManager _eventMgr = EventManagerFactory.GetEventManager();

        /// <summary>
        /// The static constructor joins this folder with the two constants below into _targetFile.
        /// </summary>
        private const Environment.SpecialFolder _storeDirectory = Environment.SpecialFolder.CommonApplicationData;
        private const string _subDirectory = @"GARVEZO\AuditData";
        private const string _storedFileName = "_auditLogs.dat";
        private static readonly string _targetFile;

        /// <summary>
        /// In-memory copy of the audit records; every save writes this whole list, and every
        /// restore replaces it with what the file holds.
        /// </summary>
        private static List<Operation> _loggingRecords;
        private const string AUDIT_LOG_OPERATION = "AUDIT_LOG_OPERATION";

        static GlobalEventHandler _auditLogHandler = new GlobalEventHandler((obj, eventArgs) =>
        {
            // Events without an action_type entry are ignored; otherwise the casts throw if the
            // values are not an ActionType and an object array.
            var actiontype = eventArgs["action_type"];
            if (actiontype != null)
                LoggingMngr.PerformOperation((ActionType)actiontype, (object[])eventArgs[LoggingMngr.AUDIT_LOG_OPERATION]);
        });
        #endregion

        #region constructor
        static LoggingMngr()
        {
            // _targetFile is set first because MakeStorePreparation reads it to check for the file
            // and create it.
            _targetFile = Path.Combine(Environment.GetFolderPath(_storeDirectory),
                                _subDirectory, _storedFileName);
            _loggingRecords = new List<Operation>();
            MakeStorePreparation();
        }
        #endregion
        #region public methods

        /// <summary>
        /// Must be called before FireAuditLogEvent can reach the store; events fired while
        /// unsubscribed are not recorded by this class.
        /// </summary>
        public static void SubscribeAuditLogHandler()
        {
            LoggingMngr._eventMgr.AddHandler(AUDIT_LOG_OPERATION,
              LoggingMngr._auditLogHandler);
        }

        public static void UnsubscribeAuditLogHandler()
        {
            LoggingMngr._eventMgr.RemoveHandler(AUDIT_LOG_OPERATION,
                LoggingMngr._auditLogHandler);

            // Done after removal so that the session's last launch record gets its running period
            // saved when auditing stops.
            LoggingMngr.UpdateRunningTime();
        }
        /// <summary>
        /// Fires audit log event through event manager
        /// </summary>
        public static void FireAuditLogEvent(object action, params object[] parameters)
        {
            // The action goes under action_type and the parameters under the event-name key, the
            // two keys the handler reads back. For example,
            // FireAuditLogEvent(ActionType.AddRecord, record) ends in AddOperationToStorage.
            GlobalEventArgs args = new GlobalEventArgs(AUDIT_LOG_OPERATION);
            args.GetProperties().Add("action_type", action);
            args.GetProperties().Add(AUDIT_LOG_OPERATION, parameters);

            EventManagerFactory.GetEventManager()
                .FireEvent(AUDIT_LOG_OPERATION, null,args);
        }

        /// <summary>
        /// DateAndTime is always the current time, while dt becomes RunningTime, the start point
        /// that UpdateRunningTime later subtracts. The login name stays null if no Windows identity
        /// is returned.
        /// </summary>
        public static LaunchOperation GenerateLogOperation(DateTime dt, Guid operationId,
            OperationResult result, bool isLocalPassword)
        {
            LaunchOperation lo = new LaunchOperation();
            lo.DateAndTime = DateTime.Now;
            lo.OperationID = operationId;

            WindowsIdentity user = WindowsIdentity.GetCurrent();
            if (user != null)
            {
                lo.UserLoginName = user.Name;
            }

            lo.Result = result;
            lo.RunningTime = dt;
            lo.IsLocalPasswordUsed = isLocalPassword;

            return lo;

        }

        /// <summary>
        /// Builds an authentication record stamped with the current time and the current Windows
        /// login name, if any. It is not stored until it is passed through FireAuditLogEvent.
        /// </summary>
        public static AuthOperation GenerateLogOperation(Guid operationId,

            OperationResult result, bool isLocalPasswordEnabled,

            bool isLocalPasswordChanged)
        {
            AuthOperation ao = new AuthOperation
            {
                DateAndTime = DateTime.Now,

                OperationID = operationId
            };
            WindowsIdentity user = WindowsIdentity.GetCurrent();

            if (user != null)
            {
                ao.UserLoginName = user.Name;
            }

            ao.Result = result;
            ao.IsLocalPasswordEnabled = isLocalPasswordEnabled;
            ao.IsLocalPasswordChanged = isLocalPasswordChanged;
            return ao;
        }

        /// <summary>
        /// Rereads the file on every call and returns the shared list itself, so edits by the
        /// caller change what the next save writes.
        /// </summary>
        public static List<Operation> GetAllRecords()
        {
            RestoreOperationRecords();
            return _loggingRecords;
        }

        /// <summary>
        /// Keeps only records from the last storedPeriod days. For storedPeriod 30, anything older
        /// than exactly 30 days before now is dropped. Returns false only when an exception reaches
        /// this method.
        /// </summary>
        public static bool CleanStoreFile(int storedPeriod)
        {
            try
            {
                _loggingRecords = GetAllRecords().Where(rec =>
                       rec.DateAndTime >= DateTime.Now.AddDays(-storedPeriod)).ToList();

                // The file is truncated first; if no records survive the filter,
                // StoreOperationRecords writes nothing, so the file stays empty and later reads
                // yield an empty list.
                CreateAuditLogFile();
                CleanStorage(true);

                return true;
            }
            catch
            {
                return false;
            }
        }
        #region private helpers for storing information
        /// <summary>
        /// Only AddRecord is handled; any other action is logged as an error and ignored.
        /// </summary>
        private static void PerformOperation(ActionType actionType, object[] parameters)
        {
            switch (actionType)
            {
                case ActionType.AddRecord:
                    AddOperationToStorage(parameters);
                    break;
                default:
                    _logger.ErrorFormat("LogginManger.PerformOpertaion(): Invalid Action type. {0}", actionType);
                    break;
            }
        }



        private static void AddOperationToStorage(object[] operations)
        {
            // The file is reloaded only when the list is empty, so records already held in memory
            // are not replaced by the file's copy.
            if (_loggingRecords == null ||
                (_loggingRecords != null && _loggingRecords.Count == 0))
            {
                RestoreOperationRecords();
            }

            foreach (var oprs in operations)
            {
                // Non-Operation entries are skipped. Operation does not override Equals, so the
                // duplicate test matches only the same instance, not an equal record.
                if (_loggingRecords != null &&
                    oprs is Operation &&
                    !_loggingRecords.Contains(oprs as Operation))
                {
                    _loggingRecords.Add(oprs as Operation);
                    // The whole list is rewritten after each new record, so three new records mean
                    // three full file writes.
                    StoreOperationRecords();
                }
            }
        }

        private static void UpdateRunningTime()
        {
            LaunchOperation lo = null;

            // Only the newest record is considered, and only when it is a LaunchOperation;
            // otherwise nothing changes.
            if (_loggingRecords.Count > 0)
            {
                lo = _loggingRecords[_loggingRecords.Count - 1]
                    as LaunchOperation;
            }

            if (lo != null)
            {
                // For example, a RunningTime of 10:00 and a call at 10:45 give a RunningPeriod of
                // 45 minutes.
                lo.RunningPeriod = DateTime.Now - lo.RunningTime;
                StoreOperationRecords();
            }

        }

        /// <summary>
        /// With the default false this does nothing; CleanStoreFile passes true to save the
        /// filtered list.
        /// </summary>
        private static void CleanStorage(bool bsave = false)
        {
            if (bsave)
            {
                StoreOperationRecords();
            }
        }
        /// <summary>
        /// Writes data to file.
        /// </summary>
        private static void StoreOperationRecords()
        {
            // A null or empty list is never written, which leaves the existing file untouched.
            if (_loggingRecords != null &&
                _loggingRecords.Count > 0)
            {
                if (File.Exists(_targetFile))
                {
                    File.Delete(_targetFile);
                }

                // Deleting and recreating gives an empty file with fresh access rules, which the
                // stream below opens and fills with the whole list at once.
                CreateAuditLogFile();

                try
                {
                    // Serialization errors are logged and swallowed, so the file may be left
                    // empty.
                    using (FileStream fs = new FileStream(_targetFile, FileMode.Open))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();

                        formatter.Serialize(fs, _loggingRecords);

                        fs.Close();
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error("LogginManger.StoreOperationRecords(): Exception caught during saving operation records: ", ex);
                }
            }
        }
        #endregion
        #region private helpers for opening/creating file
        /// <summary>
        /// Runs once from the static constructor and creates the folder and an empty file only when
        /// they are missing, so an existing log is kept.
        /// </summary>
        private static void MakeStorePreparation()
        {
            string subdir = Path.Combine(Environment.GetFolderPath(_storeDirectory),
                _subDirectory);

            if (!Directory.Exists(subdir))
            {
                Directory.CreateDirectory(subdir);
            }

            if (!File.Exists(_targetFile))
            {
                CreateAuditLogFile();
            }
        }

        /// <summary>
        /// File.Create truncates an existing file, so every call empties the audit file; the write
        /// path relies on this before writing the full list.
        /// </summary>
        private static void CreateAuditLogFile()
        {
            try
            {
                using (FileStream fs = File.Create(_targetFile))
                {
                    try
                    {
                        FileSecurity fileSecurity = File.GetAccessControl(_targetFile);

                        // Grants the authenticated users group Modify rights on the shared file. A
                        // failure here is logged and the file is kept.
                        fileSecurity.AddAccessRule(new FileSystemAccessRule(
                            new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null),
                                                        FileSystemRights.Modify,
                                                        AccessControlType.Allow));

                        File.SetAccessControl(_targetFile, fileSecurity);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error("LoggingManager.CreateAuditLogFile(): Exception caught during adjustment access control: ", ex);
                    }
                    finally
                    {
                        fs.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error("LoggingManager.CreateAuditLogFile(): Exception caught during creating audit log file: ", ex);
            }
        }
        /// <summary>
        /// Reads data from file.
        /// </summary>
        private static void RestoreOperationRecords()
        {
            // The list is replaced before reading, so a missing, empty or unreadable file leaves
            // an empty list, never a partial one.
            _loggingRecords = new List<Operation>();

            if (File.Exists(_targetFile))
            {
                try
                {
                    using (FileStream fs = File.OpenRead(_targetFile))
                    {
                        // A zero-length file, as left by CreateAuditLogFile, counts as no records
                        // rather than as an error.
                        if (fs.Length > 0)
                        {
                            BinaryFormatter formatter = new BinaryFormatter();
                            // The binder makes deserialization throw for any type outside the
                            // audit record set, and that exception is caught below like any other
                            // read failure.
                            formatter.Binder = new OperationRecordsBinder();

                            List<Operation> restoredObject = (List<Operation>)formatter.Deserialize(fs);

                            _loggingRecords.AddRange(restoredObject);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error("LogginManger.RestoreOperationRecords(): Exception caught during reading audit records from storage file: ", ex);
                    if (File.Exists(_targetFile))
                    {
                        _logger.DebugFormat("LogginManger.RestoreOperationRecords(): Audit log file created {0}", File.GetCreationTime(_targetFile));
                    }

                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Restricts deserialization of the audit file to the audit record types.
        /// </summary>
        private sealed class OperationRecordsBinder : SerializationBinder
        {
            /// <summary>
            /// List&lt;Operation&gt; keeps its items in an Operation array, and the records hold
            /// Guid, DateTime, TimeSpan and OperationResult values, so these are allowed alongside
            /// the record classes.
            /// </summary>
            private static readonly Type[] _allowedTypes =
            {
                typeof(List<Operation>), typeof(Operation[]), typeof(Operation),
                typeof(AuthOperation), typeof(LaunchOperation), typeof(OperationResult),
                typeof(Guid), typeof(DateTime), typeof(TimeSpan)
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
                // Unresolvable types are rejected too, while primitive types such as bool pass
                // without being listed. Any other class name throws SerializationException, which
                // RestoreOperationRecords catches.
                if (type == null || !(type.IsPrimitive || _allowedTypes.Contains(type)))
                {
                    throw new SerializationException(String.Format("Type {0} is not allowed in audit log file.", typeName));
                }
                return type;
            }
        }
    }
}
