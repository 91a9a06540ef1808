/*
 * Internal exception derived from ApplicationException, visible only within its assembly, whose
 * three constructors forward message and inner exception to the base.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    class ResourceNotFoundException : ApplicationException
    {
        public ResourceNotFoundException(string message, Exception innerException) : base(message, innerException) { }

        public ResourceNotFoundException(string message) : base(message) { }

        public ResourceNotFoundException() { }
    }
}
