// Stand-in for Quartz 1.x: only the members that src calls (Quartz on NuGet is 3.x and later,
// with another API).
namespace Quartz
{
    /// <summary>
    /// A job the scheduler runs when its schedule comes due.
    /// </summary>
    public interface IJob
    {
        /// <summary>
        /// Called by the scheduler on a worker thread each time the job fires.
        /// </summary>
        void Execute(JobExecutionContext context);
    }
}
