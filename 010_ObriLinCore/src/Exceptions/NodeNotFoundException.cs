/*
 * Public exception derived from ApplicationException; its three constructors pass an optional
 * message and inner exception to the base class.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    public class NodeNotFoundException : ApplicationException
    {
        public NodeNotFoundException(string message, Exception innerException) : base(message, innerException) { }

        public NodeNotFoundException(string message) : base(message) { }

        public NodeNotFoundException() { }
    }
}
