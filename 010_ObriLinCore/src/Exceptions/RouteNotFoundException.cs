/*
 * Public exception derived directly from Exception, with message, message-plus-inner and
 * parameterless constructors forwarding to the base class.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    public class RouteNotFoundException : Exception
    {
        public RouteNotFoundException(string message, Exception innerException) : base(message, innerException) { }

        public RouteNotFoundException(string message) : base(message) { }

        public RouteNotFoundException() { }
    }
}
