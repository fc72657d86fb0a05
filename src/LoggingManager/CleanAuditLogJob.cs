using ICSharpCode.Core;
using Fenvevo.Core.LoggingManager;
using System;
using Quartz;

using System.IO;


namespace Fenvevo.Core.LoggingManager
{
    /// <summary>
    /// Scheduled job that may export all audit records to CSV and then trims the store.
    /// </summary>
    internal class CleanAuditLogJob : IJob
    {
        public void Execute(JobExecutionContext context)
        {
            // Expects a Properties entry under "clean-parameters". A missing or non-boolean
            // EnableExport makes Parse throw before anything runs, including the trim.
            Properties property = (Properties)context.MergedJobDataMap["clean-parameters"];
            if (Boolean.Parse(property["EnableExport"]))
            {
                string strFile;
                if (!String.IsNullOrEmpty(property["FileName"]))
                {
                    // Only the file name part is cleaned. The directory part is used as given.
                    String fileName = Path.GetFileName(property["FileName"]);
                    ValidateFileName(ref fileName);
                    strFile = Path.Combine(Path.GetDirectoryName(property["FileName"]), fileName);
                }
                else
                {
                    // The default target is AuditLog.csv in the user's Documents folder. Each
                    // export overwrites or appends to that same name.
                    strFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\AuditLog.csv";
                }
                LogExporter exporter = new LogExporter(strFile, LoggingMngr.GetAllRecords(), null);

                exporter.ExportRecords();
            }

            // Runs whether or not the export is enabled, but not after a failed export, which
            // throws above. ExpiredPeriod must be an integer string.
            LoggingMngr.CleanStoreFile(Int32.Parse(property["ExpiredPeriod"]));
        }

        /// <summary>
        /// Replaces each character that is invalid in a file name with '-'. For example, "a:b"
        /// becomes "a-b".
        /// </summary>
        private void ValidateFileName(ref string fileName)
        {
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

            foreach (char ch in invalidFileNameChars)
            {
                if (fileName.Contains(ch.ToString()))
                {
                    fileName = fileName.Replace(ch, '-');
                }
            }
        }
    }
}
