/*
 * Exception that ExportImportAPI throws for a failed export or import, carrying the underlying
 * error as its inner exception when it wraps one.
 */
using System;

namespace Fenvevo.Core.Workspace
{
    public class ExportImportException : ApplicationException
    {
        public ExportImportException() : base()
        {
        }
        public ExportImportException(string message) : base(message)
        {
        }
        public ExportImportException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
