using System;
using System.Collections;
using System.Collections.Generic;
using log4net;

namespace Fenvevo.Core.Services.Scheduler
{
    /// <summary>
    /// Keeps the named jobs of the process, each with its own timer.
    /// </summary>
    public sealed class SchedulerManager
    {
        #region fields
        private static readonly ILog _logger = LogManager.GetLogger("fenvevo.log");

        private readonly Dictionary<string, JobScheduler> _schedulers = new Dictionary<string, JobScheduler>();
        #endregion

        #region constructor
        internal SchedulerManager()
        {
        }
        #endregion

        #region public methods
        /// <summary>
        /// The scheduler of the job with that name, or null when no job has that name.
        /// </summary>
        public JobScheduler GetScheduler(string name)
        {
            lock (_schedulers)
            {
                JobScheduler scheduler;
                return _schedulers.TryGetValue(name, out scheduler) ? scheduler : null;
            }
        }

        /// <summary>
        /// Stops the job with that name and forgets it.
        /// </summary>
        public void DeleteJob(string name)
        {
            lock (_schedulers)
            {
                JobScheduler scheduler;
                if (_schedulers.TryGetValue(name, out scheduler))
                {
                    scheduler.Dispose();
                    _schedulers.Remove(name);
                    _logger.DebugFormat("SchedulerManager.DeleteJob(): job {0} deleted", name);
                }
            }
        }

        /// <summary>
        /// Runs a new jobType (a Quartz.IJob; internal classes are found) each time the schedule
        /// comes due, handing it data in its context's MergedJobDataMap. A name already in use
        /// throws, as in Quartz: delete that job first.
        /// </summary>
        public void ScheduleCronJob(string name, Type jobType, Hashtable data, CronSchedule schedule)
        {
            lock (_schedulers)
            {
                if (_schedulers.ContainsKey(name))
                {
                    throw new ArgumentException(String.Format("A job named {0} is already scheduled.", name), "name");
                }
                _schedulers.Add(name, new JobScheduler(name, jobType, data, schedule));
                _logger.DebugFormat("SchedulerManager.ScheduleCronJob(): job {0} ({1}) scheduled, first run in {2}, then every {3}",
                    name, jobType.Name, schedule.FirstRunDelay, schedule.Interval);
            }
        }
        #endregion
    }
}
