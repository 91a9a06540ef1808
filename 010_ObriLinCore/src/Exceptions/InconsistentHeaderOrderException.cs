/*
 * Defines a public exception derived directly from Exception; its three constructors forward an
 * optional message and inner exception to the base class.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    public class InconsistentHeaderOrderException : Exception
    {
        public InconsistentHeaderOrderException(string message, Exception innerException) : base(message, innerException) { }

        public InconsistentHeaderOrderException(string message) : base(message) { }

        public InconsistentHeaderOrderException() { }
    }
}
