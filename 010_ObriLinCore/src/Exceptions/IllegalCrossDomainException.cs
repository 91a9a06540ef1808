/*
 * Public exception whose message is always the ErrorPrefix constant followed by the request URL; a
 * null URL leaves only the prefix.
 */
using System;

namespace ObriLin.Core.Exceptions
{
    public class IllegalCrossDomainException : Exception
    {
        public const string ErrorPrefix = "An illegal Cross-Domain-Request was encountered with the url: ";

        public IllegalCrossDomainException(string requestUrl) : base(ErrorPrefix + requestUrl) { }
    }
}
