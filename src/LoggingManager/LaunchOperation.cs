/*
 * Audit record for an application launch, adding the start time, the measured running period and
 * whether the local password was used.
 */
using System;

namespace Fenvevo.Core.LoggingManager
{
    /// <summary>
    /// Gathers info about all Launch Operation info.
    /// </summary>
    [Serializable()]
    public class LaunchOperation : Operation
    {
        #region properties
        public DateTime RunningTime { get; set; }
        public TimeSpan RunningPeriod { get; set; }
        public Boolean IsLocalPasswordUsed { get; set; }
        #endregion
    }
}
