/*
 * Defines a public exception derived directly from Exception, with message, message-plus-inner and
 * parameterless constructors that forward to the base.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    public class AuthenticationRequestException : Exception
    {
        public AuthenticationRequestException(string message, Exception innerException) : base(message, innerException) { }

        public AuthenticationRequestException(string message) : base(message) { }

        public AuthenticationRequestException() { }
    }
}
