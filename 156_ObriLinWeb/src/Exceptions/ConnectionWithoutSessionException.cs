/*
 * Internal exception deriving from ApplicationException, with the usual three constructors: none,
 * a message, or a message with an inner exception.
 */
using System;

namespace ObriLin.Web.Exceptions
{
    internal class ConnectionWithoutSessionException : ApplicationException
    {
        public ConnectionWithoutSessionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public ConnectionWithoutSessionException(string message) : base(message)
        {
        }

        public ConnectionWithoutSessionException()
        {
        }
    }
}
