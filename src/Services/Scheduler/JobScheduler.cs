using System;
using System.Collections;
using System.Threading;
using log4net;
using Quartz;

namespace Fenvevo.Core.Services.Scheduler
{
    /// <summary>
    /// Fires one named job on a timer: each time the schedule comes due a new job object is made
    /// and run on a pool thread.
    /// </summary>
    public sealed class JobScheduler : IDisposable
    {
        #region fields
        private static readonly ILog _logger = LogManager.GetLogger("fenvevo.log");

        private readonly string _name;
        private readonly Type _jobType;
        private readonly Hashtable _data;
        private readonly Timer _timer;
        #endregion

        #region constructor
        internal JobScheduler(string name, Type jobType, Hashtable data, CronSchedule schedule)
        {
            _name = name;
            _jobType = jobType;
            _data = data;
            _timer = new Timer(Fire, null, schedule.FirstRunDelay, schedule.Interval);
        }
        #endregion

        #region public methods
        public void Dispose()
        {
            _timer.Dispose();
        }
        #endregion

        #region private methods
        private void Fire(object state)
        {
            try
            {
                _logger.DebugFormat("JobScheduler.Fire(): job {0} started", _name);

                IJob job = (IJob)System.Activator.CreateInstance(_jobType, true);
                job.Execute(new JobExecutionContext(new JobDataMap(_data)));

                _logger.DebugFormat("JobScheduler.Fire(): job {0} finished", _name);
            }
            catch (Exception ex)
            {
                // As in Quartz, a failing job is logged and keeps its schedule.
                _logger.Error(String.Format("JobScheduler.Fire(): job {0} failed: ", _name), ex);
            }
        }
        #endregion
    }
}
