/*
 * An exception that wraps an inner exception with a message and adds no data of its own.
 */
using System;

namespace Selratia.Framework.Exceptions
{
    public class BindLoadAssemblyTypesException : Exception
    {
        public BindLoadAssemblyTypesException(string message, Exception e)
            : base(message, e)
        {
        }
    }
}
