/*
 * Internal exception derived from ApplicationException, usable only inside its assembly; the
 * constructors forward message and inner exception to the base.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    class InvalidRootNodeException : ApplicationException
    {
        public InvalidRootNodeException(string message, Exception innerException) : base(message, innerException) { }

        public InvalidRootNodeException(string message) : base(message) { }

        public InvalidRootNodeException() { }
    }
}
