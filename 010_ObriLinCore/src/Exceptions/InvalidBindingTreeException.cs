/*
 * Public exception derived from ApplicationException whose three constructors forward an optional
 * message and inner exception unchanged to the base class.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    public class InvalidBindingTreeException : ApplicationException
    {
        public InvalidBindingTreeException(string message, Exception innerException) : base(message, innerException) { }

        public InvalidBindingTreeException(string message) : base(message) { }

        public InvalidBindingTreeException() { }
    }
}
