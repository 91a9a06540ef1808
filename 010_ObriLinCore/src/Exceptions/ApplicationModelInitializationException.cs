/*
 * Defines a public exception derived from ApplicationException whose three constructors pass an
 * optional message and inner exception straight to the base class.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    public class ApplicationModelInitializationException : ApplicationException
    {
        public ApplicationModelInitializationException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        public ApplicationModelInitializationException(string message) : base(message)
        {
        }

        public ApplicationModelInitializationException()
        {
        }
    }
}
