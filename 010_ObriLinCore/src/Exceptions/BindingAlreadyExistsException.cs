/*
 * Defines a public exception derived from ApplicationException; its three constructors hand the
 * optional message and inner exception unchanged to the base class.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    public class BindingAlreadyExistsException : ApplicationException
    {
        public BindingAlreadyExistsException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public BindingAlreadyExistsException(string message) : base(message)
        {
        }

        public BindingAlreadyExistsException()
        {
        }
    }
}
