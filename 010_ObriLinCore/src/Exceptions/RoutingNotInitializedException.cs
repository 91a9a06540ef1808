/*
 * Public exception derived directly from Exception whose message, message-plus-inner and
 * parameterless constructors all forward unchanged to the base class.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    public class RoutingNotInitializedException : Exception
    {
        public RoutingNotInitializedException(string message, Exception innerException) : base(message, innerException) { }

        public RoutingNotInitializedException(string message) : base(message) { }

        public RoutingNotInitializedException() { }
    }
}
