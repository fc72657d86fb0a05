using System;

namespace Fenvevo.Core.Services.Scheduler
{
    /// <summary>
    /// When a job runs: a first run after a delay, then again after each interval.
    /// </summary>
    public sealed class CronSchedule
    {
        #region constructor
        /// <summary>
        /// The default recurrence: once a day, the first run one minute after scheduling, so a
        /// program that is not left running for a whole day still runs its job.
        /// </summary>
        public CronSchedule()
            : this(TimeSpan.FromMinutes(1), TimeSpan.FromDays(1))
        {
        }

        internal CronSchedule(TimeSpan firstRunDelay, TimeSpan interval)
        {
            FirstRunDelay = firstRunDelay;
            Interval = interval;
        }
        #endregion

        #region properties
        public TimeSpan FirstRunDelay { get; private set; }
        public TimeSpan Interval { get; private set; }
        #endregion
    }
}
