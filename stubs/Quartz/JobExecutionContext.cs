// Stand-in for Quartz 1.x: only the members that src calls.
namespace Quartz
{
    /// <summary>
    /// What a firing job is handed: the data given to the scheduler with the job.
    /// </summary>
    public class JobExecutionContext
    {
        private readonly JobDataMap mergedJobDataMap;

        public JobExecutionContext(JobDataMap mergedJobDataMap)
        {
            this.mergedJobDataMap = mergedJobDataMap;
        }

        /// <summary>
        /// The job's data (Quartz merges the job's and the trigger's maps here).
        /// </summary>
        public virtual JobDataMap MergedJobDataMap
        {
            get { return mergedJobDataMap; }
        }
    }
}
