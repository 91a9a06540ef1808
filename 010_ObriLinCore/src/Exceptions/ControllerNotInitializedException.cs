/*
 * Defines an internal exception, visible only inside its assembly, derived from
 * ApplicationException, whose constructors forward message and inner exception to the base.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    class ControllerNotInitializedException : ApplicationException
    {
        public ControllerNotInitializedException(string message, Exception innerException) : base(message, innerException) { }

        public ControllerNotInitializedException(string message) : base(message) { }

        public ControllerNotInitializedException() { }
    }
}
