/*
 * Tests of the audit log against the real store file in the common application data folder. The
 * constructor initialises the logging add-in, keeps the store's bytes and empties it. Dispose
 * writes those bytes back, or deletes the file if there was none, and removes the test's own
 * temporary folder. Each test subscribes the audit-log handler around the AddRecord events it
 * fires. The tests then check the CSV layout, the scheduled clean-up run through the scheduler and
 * through a direct Execute call, the age cut-off of CleanStoreFile, and the progress control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Fenvevo.Core.LoggingManager;
using Fenvevo.Core.Services.Scheduler;
using ICSharpCode.Core;
using Quartz;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// The audit log: recording through the event bus, the CSV export and the scheduled clean-up.
    /// The store is the program's own file, so each test keeps its content and puts it back.
    /// </summary>
    public sealed class AuditLogTests : IDisposable
    {
        private static readonly string StoreFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GARVEZO", "AuditData", "_auditLogs.dat");

        private readonly byte[] _savedStore;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "auditlog-tests-" + Guid.NewGuid().ToString("N"));

        public AuditLogTests()
        {
            new Fenvevo.Core.LoggingManager.Activator().Initialize(null);
            _savedStore = File.Exists(StoreFile) ? File.ReadAllBytes(StoreFile) : null;
            // CleanStoreFile(-1) is the call these tests use to drop every record, so each test
            // starts from an empty log.
            LoggingMngr.CleanStoreFile(-1);
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            if (_savedStore != null)
            {
                File.WriteAllBytes(StoreFile, _savedStore);
            }
            else
            {
                File.Delete(StoreFile);
            }
            Directory.Delete(_dir, true);
        }

        private static LaunchOperation Launch(double ageDays)
        {
            // The record is created now and then back-dated, so an ageDays of 0.5 gives a record
            // twelve hours old. Fractional ages let the cut-off tests sit just either side of a
            // whole number of days.
            LaunchOperation lo = LoggingMngr.GenerateLogOperation(DateTime.Now, Guid.NewGuid(), OperationResult.Success, false);
            lo.DateAndTime = DateTime.Now.AddDays(-ageDays);
            return lo;
        }

        /// <summary>
        /// The clean-up job reads these three keys as strings; the theories pass null or a
        /// non-number here to drive its error paths.
        /// </summary>
        private static Properties Settings(string enableExport, string fileName, string expiredPeriod)
        {
            Properties settings = new Properties();
            settings["EnableExport"] = enableExport;
            settings["FileName"] = fileName;
            settings["ExpiredPeriod"] = expiredPeriod;
            return settings;
        }

        private static Hashtable JobData(Properties settings)
        {
            // The job looks its settings up under the "clean-parameters" key of its job data.
            return new Hashtable { { "clean-parameters", settings } };
        }

        [Fact]
        public void LaunchRecordGoesThroughTheEventBusIntoTheStoreWithItsRunningPeriod()
        {
            LoggingMngr.SubscribeAuditLogHandler();
            // The record is generated five minutes in the past, so its stored RunningPeriod is
            // expected near five minutes; the 4.9 to 6 range leaves room for a slow run.
            LaunchOperation lo = LoggingMngr.GenerateLogOperation(DateTime.Now.AddMinutes(-5), Guid.NewGuid(), OperationResult.Failed, true);
            LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, lo);
            LoggingMngr.UnsubscribeAuditLogHandler();

            // Single over the operation ID picks this record out of whatever the store holds, and
            // fails if it appears twice.
            LaunchOperation stored = (LaunchOperation)LoggingMngr.GetAllRecords().Single(r => r.OperationID == lo.OperationID);
            Assert.Equal(OperationResult.Failed, stored.Result);
            Assert.True(stored.IsLocalPasswordUsed);
            Assert.InRange(stored.RunningPeriod.TotalMinutes, 4.9, 6);
        }

        [Fact]
        public void ExporterWritesHeaderAndOneRowPerRecord()
        {
            LaunchOperation lo = Launch(0);
            // One day, two hours, three minutes and four seconds, which the expected CSV writes as
            // 01.02:03:04.
            lo.RunningPeriod = new TimeSpan(1, 2, 3, 4);
            AuthOperation ao = LoggingMngr.GenerateLogOperation(Guid.NewGuid(), OperationResult.Failed, true, false);
            // The sub folder does not exist yet, so the test also expects the exporter to create
            // missing folders.
            string file = Path.Combine(_dir, "sub", "AuditLog.csv");

            new LogExporter(file, new List<Operation> { lo, ao }, null).ExportRecords();

            string[] lines = File.ReadAllLines(file);
            // Every field is quoted, and fields that do not apply to a record type stay empty. A
            // launch row leaves the last two columns blank, and a modify row leaves the
            // running-period and password-used columns blank. Dates are compared in their default
            // string form.
            Assert.Equal(new[]
            {
                "\"Operation type\",\"Date and Time\",\"User login name\",\"Result\",\"Running period\",\"Is local password used\",\"Is local password enabled\",\"Is local password changed\"",
                string.Format("\"Launch operation\",\"{0}\",\"{1}\",\"Success\",\"01.02:03:04\",\"No\",\"\",\"\"", lo.DateAndTime, lo.UserLoginName),
                string.Format("\"Modify operation\",\"{0}\",\"{1}\",\"Failed\",\"\",\"\",\"Yes\",\"No\"", ao.DateAndTime, ao.UserLoginName)
            }, lines);
        }

        [Fact]
        public void ScheduledJobExportsAllRecordsThenRemovesTheExpiredOnes()
        {
            LoggingMngr.SubscribeAuditLogHandler();
            LaunchOperation old = Launch(3);
            LaunchOperation recent = Launch(0.5);
            LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, old);
            LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, recent);
            LoggingMngr.UnsubscribeAuditLogHandler();
            string file = Path.Combine(_dir, "AuditLog.csv");

            SchedulerManager manager = SchedulerManagerFactory.GetSchedulerManager();
            // ExpiredPeriod is "1" and the records are three days and half a day old. Both are
            // expected in the export, and only the older one is expected to be removed.
            manager.ScheduleCronJob("audit-test", typeof(CleanAuditLogJob), JobData(Settings("True", file, "1")),
                new CronSchedule(TimeSpan.Zero, TimeSpan.FromDays(1)));
            try
            {
                // The CSV comes first; the clean-up follows it at once.
                for (int i = 0; i < 100 && !File.Exists(file); i++)
                {
                    // At most 100 waits of 100 ms, about ten seconds, before the test stops
                    // waiting for the file.
                    Thread.Sleep(100);
                }
                // The extra second gives the clean-up time to finish before the record count is
                // read.
                Thread.Sleep(1000);
            }
            finally
            {
                // The job is deleted in finally, so a timed-out wait does not leave it scheduled
                // while later tests run.
                manager.DeleteJob("audit-test");
            }

            Assert.Equal(recent.OperationID, LoggingMngr.GetAllRecords().Single().OperationID);
            // The header plus the two records exported before the removal gives three lines.
            Assert.Equal(3, File.ReadAllLines(file).Length);
        }

        /// <summary>
        /// With a 5-day period, ages of 4.9 and 5.1 days put the record just inside and just
        /// outside the cut-off.
        /// </summary>
        [Theory]
        [InlineData(5, 4.9, true)]
        [InlineData(5, 5.1, false)]
        public void CleanUpKeepsRecordsYoungerThanThePeriod(int periodDays, double ageDays, bool kept)
        {
            LoggingMngr.SubscribeAuditLogHandler();
            LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, Launch(ageDays));
            LoggingMngr.UnsubscribeAuditLogHandler();
            // As after a restart: the record is in the store, none in memory.
            byte[] stored = File.ReadAllBytes(StoreFile);
            // The record then exists only in the file, so the outcome shows whether CleanStoreFile
            // reads the store itself.
            LoggingMngr.CleanStoreFile(-1);
            File.WriteAllBytes(StoreFile, stored);

            // CleanStoreFile is expected to return true in both rows, whether or not it removed
            // the record.
            Assert.True(LoggingMngr.CleanStoreFile(periodDays));

            Assert.Equal(kept ? 1 : 0, LoggingMngr.GetAllRecords().Count);
        }

        /// <summary>
        /// The rows expect the following: export disabled is no error, no CSV and the record
        /// removed; EnableExport null is an error with nothing done; ExpiredPeriod "one" is an
        /// error after the CSV is written, with nothing removed; a locked target file is an error
        /// with nothing exported or removed.
        /// </summary>
        [Theory]
        [InlineData("False", "1", false, false, false, true)]
        [InlineData(null, "1", false, true, false, false)]
        [InlineData("True", "one", false, true, true, false)]
        [InlineData("True", "1", true, true, false, false)]
        public void JobReadsItsSettings(string enableExport, string expiredPeriod, bool fileLocked, bool throws, bool exported, bool trimmed)
        {
            LoggingMngr.SubscribeAuditLogHandler();
            LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, Launch(3));
            LoggingMngr.UnsubscribeAuditLogHandler();
            string file = Path.Combine(_dir, "AuditLog.csv");
            // Execute is called directly with a context built from the job data, without going
            // through the scheduler.
            JobExecutionContext context = new JobExecutionContext(new JobDataMap(JobData(Settings(enableExport, file, expiredPeriod))));

            Exception error;
            // A file another program holds cannot be written: nothing is exported, so nothing is removed.
            using (fileLocked ? new FileStream(file, FileMode.Create, FileAccess.ReadWrite, FileShare.None) : null)
            {
                // A using over null is legal C# and disposes nothing, so one block serves both
                // locked and unlocked rows. Record.Exception captures the job's exception so that
                // the asserts below run either way.
                error = Record.Exception(() => new CleanAuditLogJob().Execute(context));
            }

            Assert.Equal(throws, error != null);
            // An existing but empty file counts as not exported; the locked row creates such a
            // file through FileMode.Create.
            Assert.Equal(exported, File.Exists(file) && new FileInfo(file).Length > 0);
            Assert.Equal(trimmed, LoggingMngr.GetAllRecords().Count == 0);
        }

        [Fact]
        public void ProgressShownAfterItsStyleWasSetOffersCancel()
        {
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            {
                Progress progress = new Progress();
                form.Controls.Add(progress);
                // The style is set before the form is shown, and the cancel button is expected to
                // be visible once Show has run.
                progress.SetLoadingStyle(ProgressLoadingStyle.ProgressDefined);
                form.Show();

                Assert.True(progress.Controls["buttonCancel"].Visible);
            }
        }
    }
}
