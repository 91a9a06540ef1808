/*
 * Public exception derived directly from Exception, offering message, message-plus-inner and
 * parameterless constructors that all forward to the base.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    public class InvalidAttributeUsageException : Exception
    {
        public InvalidAttributeUsageException(string message, Exception innerException) : base(message, innerException) { }

        public InvalidAttributeUsageException(string message) : base(message) { }

        public InvalidAttributeUsageException() { }
    }
}
