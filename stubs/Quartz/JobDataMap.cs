// Stand-in for Quartz 1.x: only the members that src calls.
using System.Collections;
using Quartz.Util;

namespace Quartz
{
    /// <summary>
    /// Data handed to a job; keys are the names given when the job was scheduled.
    /// </summary>
    public class JobDataMap : DirtyFlagMap
    {
        public JobDataMap(IDictionary map)
            : base(map)
        {
        }
    }
}
