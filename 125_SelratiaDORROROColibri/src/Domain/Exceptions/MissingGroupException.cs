/*
 * Exception that only forwards its message text to the base Exception.
 */
using System;

namespace Selratia.DORRORO.Colibri.Domain.Exceptions;

public class MissingGroupException : Exception
{
    public MissingGroupException(string message) : base(message)
    {
    }
}
