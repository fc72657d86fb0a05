/*
 * Base of every serializable audit record, holding the operation id, creation time, Windows login
 * name and result shared by launch and authentication records.
 */
using System;

namespace Fenvevo.Core.LoggingManager
{
    /// <summary>
    /// Gathers general information about echh log record.
    /// </summary>
    [Serializable()]
    public abstract class Operation
    {
        #region properties
        public Guid OperationID { get; set; }
        public DateTime DateAndTime { get; set; }
        public String UserLoginName { get; set; }
        public OperationResult Result { get; set; }
        #endregion
    }
}
