/*
 * Exception deriving from ApplicationException; CallRun in HubContextExtension throws it, with the
 * serialization error as its inner exception, when a window model cannot be serialized.
 */
using System;

namespace ObriLin.Web.Exceptions
{
    public class SessionInvalidException : ApplicationException
    {
        public SessionInvalidException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public SessionInvalidException(string message) : base(message)
        {
        }

        public SessionInvalidException()
        {
        }
    }
}
