/*
 * Import error that keeps the given reason both as Message and as Reason, with the causing
 * exception as inner exception.
 */
using System;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Exceptions;

public class IfrxImportException : ColibriException, IUserFriendlyException
{
    public string Reason { get; }

    public IfrxImportException(string reason, Exception e) : base(reason, e)
    {
        Reason = reason;
    }
}
