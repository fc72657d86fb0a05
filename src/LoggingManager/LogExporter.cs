/*
 * Exports a list of audit operation records to a CSV file and keeps the scheduled audit-log job in
 * line with the saved log settings. AddScheduledExportJob is static and reads the
 * LOG_SETTINGS_PROPERTY group from PropertyService, so it has to run after those settings are
 * stored. An instance holds a target path, the records and an optional Progress control.
 * ExportRecords turns each record into a row of localized strings under a fixed header row, writes
 * all rows in a second pass, and drives the progress bar through both passes. Export errors are
 * logged and rethrown; scheduling errors are only logged.
 */
using ICSharpCode.Core;
using Fenvevo.Core.Services.Scheduler;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Fenvevo.Core.Workbench;
using System.Windows.Forms;


namespace Fenvevo.Core.LoggingManager
{
    class LogExporter
    {
        /// <summary>
        /// Shared log4net logger used by both the static scheduling code and the export code.
        /// </summary>
        public static ILog logger = LogManager.GetLogger("fenvevo.log");

        /// <summary>
        /// Each cell is wrapped in Quote and cells are joined with separator, so a row comes out as
        /// "a","","b".
        /// </summary>
        private const string Quote = "\"";
        private const string separator = ",";
        /// <summary>
        /// Prefix of the resource keys for the header titles; for example "OperationType" becomes
        /// the key "res_operationtype".
        /// </summary>
        private const string _res = @"res_";
        /// <summary>
        /// Key of the settings group in PropertyService; the same text is the scheduler job name,
        /// so checking, deleting and adding the job all refer to one entry.
        /// </summary>
        private const string PROPERTY_NAME = "LOG_SETTINGS_PROPERTY";

        /// <summary>
        /// Re-registers or removes the scheduled CleanAuditLogJob from the stored settings;
        /// LogManagementSettings.Save calls it right after writing them.
        /// </summary>
        internal static void AddScheduledExportJob()
        {
            Properties settings = PropertyService.Get(PROPERTY_NAME, new Properties());

            // The branch depends only on whether the settings contain an EnableExport entry; the
            // entry's text is not read here.
            if (settings != null && settings.Contains("EnableExport"))
            {
                Hashtable parameters = new Hashtable();
                CronSchedule schedule = new CronSchedule();

                // The whole settings group is passed to the job under "clean-parameters", so the
                // stored file name and expiry period travel with it.
                parameters.Add("clean-parameters", settings);
                try
                {
                    // Any existing job of that name is deleted first, so ScheduleCronJob adds it
                    // afresh on each save.
                    if (SchedulerManagerFactory.GetSchedulerManager().GetScheduler(PROPERTY_NAME) != null)
                    {
                        SchedulerManagerFactory.GetSchedulerManager().DeleteJob(PROPERTY_NAME);
                    }

                    SchedulerManagerFactory.GetSchedulerManager().ScheduleCronJob(PROPERTY_NAME, typeof(CleanAuditLogJob), parameters, schedule);
                }
                catch (Exception ex)
                {
                    // Because the exception is swallowed here, Save still reports success when
                    // scheduling fails.
                    logger.Error("LogExporter.AddScheduledExportJob() exception is caught:", ex);
                }
            }
            else if (SchedulerManagerFactory.GetSchedulerManager().GetScheduler(PROPERTY_NAME) != null)
            {
                SchedulerManagerFactory.GetSchedulerManager().DeleteJob(PROPERTY_NAME);
            }
        }

        /// <summary>
        /// Header row of eight localized column titles; the order must match the order in which
        /// ExportRecords adds cells for each record.
        /// </summary>
        private readonly List<string> exportedFields = new List<string>(new string[] { ResourceService.GetString(_res + "OperationType".ToLowerInvariant()),
                                                                                       ResourceService.GetString(_res + "DateAndTime".ToLowerInvariant()),
                                                                                       ResourceService.GetString(_res + "UserLoginName".ToLowerInvariant()),
                                                                                       ResourceService.GetString(_res + "Result".ToLowerInvariant()),
                                                                                       ResourceService.GetString(_res + "runningperiod"),
                                                                                       ResourceService.GetString(_res + "IsLocalPasswordUsed".ToLowerInvariant()),
                                                                                       ResourceService.GetString(_res + "IsLocalPasswordEnabled".ToLowerInvariant()),
                                                                                       ResourceService.GetString(_res + "IsLocalPasswordChanged".ToLowerInvariant()) });

        /// <summary>
        /// Target CSV path; a missing parent folder is created during export.
        /// </summary>
        private string filename;
        /// <summary>
        /// Records to export; each element must be an Operation, or the foreach cast fails and the
        /// export aborts.
        /// </summary>
        private IList records;
        /// <summary>
        /// Optional progress control; every use is null-checked, so export also works without one.
        /// </summary>
        private Progress progress;

        /// <summary>
        /// Only stores the arguments; nothing is read or written until ExportRecords runs.
        /// </summary>
        public LogExporter(string filename, IList records, Progress progress)
        {
            this.filename = filename;
            this.records = records;
            this.progress = progress;
        }

        /// <summary>
        /// Builds every row in memory first, then writes the whole file, so a failure while
        /// building rows leaves an existing file untouched.
        /// </summary>
        public void ExportRecords()
        {
            try
            {
                List<List<string>> items = new List<List<string>>();
                items.Add(exportedFields);
                if (progress != null)
                {
                    progress.SetLoadingStyle(ProgressLoadingStyle.ProgressDefined);
                    // One step per record while building rows and one per row while writing. With
                    // 3 records the maximum is 6; building ends at 3, and writing 4 rows (header
                    // included) ends at 7, which SetProgressPosition handles by raising the
                    // maximum.
                    progress.SetProgressMax(2 * records.Count);
                }
                int index = 0;
                foreach (Operation op in records)
                {
                    List<string> item = new List<string>();
                    // The case is chosen by the runtime type's simple name; a record of any other
                    // Operation type adds an empty row, which is written as a blank line.
                    switch (op.GetType().Name)
                    {
                        case "LaunchOperation":
                            item.Add(ResourceService.GetString("res_launch_operation"));
                            // Formatted with the current culture's default date and time pattern.
                            item.Add(op.DateAndTime.ToString());
                            item.Add(op.UserLoginName);
                            // The resource key is "res_" plus the lower-case result name; a result
                            // named Success would look up "res_success".
                            item.Add(ResourceService.GetString(string.Format("res_{0}", op.Result.ToString().ToLowerInvariant())));
                            // A zero period gives an empty cell; 1 day 2 h 3 min 4 s is written as
                            // "01.02:03:04".
                            item.Add(!((LaunchOperation)op).RunningPeriod.Equals(TimeSpan.Zero) ? (String.Format("{0:dd\\.hh\\:mm\\:ss}", ((LaunchOperation)op).RunningPeriod)) : (string.Empty));
                            item.Add(((LaunchOperation)op).IsLocalPasswordUsed ? ResourceService.GetString("res_yes") : ResourceService.GetString("res_no"));
                            // Launch records leave the two auth columns empty so that every row
                            // has eight cells.
                            item.Add(string.Empty);
                            item.Add(string.Empty);
                            break;
                        case "AuthOperation":
                            item.Add(ResourceService.GetString("res_modify_operation"));
                            item.Add(op.DateAndTime.ToString());
                            item.Add(op.UserLoginName);
                            item.Add(ResourceService.GetString(string.Format("res_{0}", op.Result.ToString().ToLowerInvariant())));
                            // Auth records leave the running-period and local-password-used
                            // columns empty.
                            item.Add(string.Empty);
                            item.Add(string.Empty);
                            item.Add(((AuthOperation)op).IsLocalPasswordEnabled ? ResourceService.GetString("res_yes") : ResourceService.GetString("res_no"));
                            item.Add(((AuthOperation)op).IsLocalPasswordChanged ? ResourceService.GetString("res_yes") : ResourceService.GetString("res_no"));
                            break;
                    }
                    items.Add(item);
                    index++;
                    if (progress != null)
                    {
                        progress.SetProgressPosition(index);
                    }
                }

                // GetDirectoryName returns null for a root path, which skips folder creation.
                string path = Path.GetDirectoryName(filename);
                if (path != null && !Directory.Exists(path))
                    Directory.CreateDirectory(path);

                // Append is false, so an existing file is overwritten; Encoding.UTF8 makes the
                // writer emit a byte order mark first.
                using (StreamWriter sw = new StreamWriter(filename, false, Encoding.UTF8))
                {
                    foreach (List<string> item in items)
                    {
                        StringBuilder record = new StringBuilder();
                        int j = 0;
                        foreach (string cell in item)
                        {
                            // A double quote inside a cell is doubled, as CSV readers expect.
                            string value = (cell ?? string.Empty).Replace(Quote, Quote + Quote);
                            // A comma goes after each cell except the last, so rows have no
                            // trailing separator.
                            if (j != item.Count - 1)
                            {
                                record.Append(Quote + value + Quote + separator);
                            }
                            else
                            {
                                record.Append(Quote + value + Quote);
                            }
                            j++;
                        }
                        sw.Write(record.ToString());
                        sw.WriteLine();
                        // Continues counting from where the row-building loop stopped, so the bar
                        // keeps advancing into its second half.
                        index++;
                        if (progress != null)
                        {
                            progress.SetProgressPosition(index);
                        }
                    }
                    sw.Close();
                }
                if (progress != null)
                {
                    progress.SetLoadingStyle(ProgressLoadingStyle.NoProgress);
                }
            }
            catch (Exception ex)
            {
                // The control is hidden on failure too; the error is logged and passed on to the
                // caller.
                if (progress != null)
                {
                    progress.SetLoadingStyle(ProgressLoadingStyle.NoProgress);
                }
                logger.Error("LogExporter.ExportRecords() exception is caught:", ex);
                throw;
            }
        }

    }
}
