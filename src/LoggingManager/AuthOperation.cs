/*
 * Audit record for an authentication event, adding whether the local password was enabled and
 * whether it was changed.
 */
using System;

namespace Fenvevo.Core.LoggingManager
{
    /// <summary>
    /// Keeps information about authintication operation.
    /// </summary>
    [Serializable()]
    public class AuthOperation : Operation
    {
        #region properties
        public Boolean IsLocalPasswordEnabled { get; set; }
        public Boolean IsLocalPasswordChanged { get; set; }
        #endregion
    }
}
