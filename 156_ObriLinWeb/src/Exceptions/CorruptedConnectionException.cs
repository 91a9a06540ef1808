/*
 * Public exception deriving from ApplicationException; its three constructors pass nothing, a
 * message, or a message plus inner exception to the base.
 */
using System;

namespace ObriLin.Web.Exceptions
{
    public class CorruptedConnectionException : ApplicationException
    {
        public CorruptedConnectionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public CorruptedConnectionException(string message) : base(message)
        {
        }

        public CorruptedConnectionException()
        {
        }
    }
}
