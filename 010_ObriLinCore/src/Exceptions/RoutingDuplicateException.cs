/*
 * Public exception derived directly from Exception; its three constructors forward an optional
 * message and inner exception to the base class.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    public class RoutingDuplicateException : Exception
    {
        public RoutingDuplicateException(string message, Exception innerException) : base(message, innerException) { }

        public RoutingDuplicateException(string message) : base(message) { }

        public RoutingDuplicateException() { }
    }
}
