/*
 * Exception that carries a structured Error code together with a free-text detail string, both
 * exposed read-only.
 */
using System;
using Selratia.DORRORO.Colibri.Domain.Constants;

namespace Selratia.DORRORO.Colibri.Domain.Exceptions;
public class EvmeriaException : Exception
{
    public EvmeriaException(Error error, string details)
    {
        Error = error;
        Details = details;
    }

    public Error Error { get; }

    public string Details { get; }
}
