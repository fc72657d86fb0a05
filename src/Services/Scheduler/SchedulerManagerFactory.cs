namespace Fenvevo.Core.Services.Scheduler
{
    /// <summary>
    /// Hands out the one scheduler manager of the process.
    /// </summary>
    public static class SchedulerManagerFactory
    {
        #region fields
        private static readonly SchedulerManager _schedulerManager = new SchedulerManager();
        #endregion

        #region public methods
        public static SchedulerManager GetSchedulerManager()
        {
            return _schedulerManager;
        }
        #endregion
    }
}
