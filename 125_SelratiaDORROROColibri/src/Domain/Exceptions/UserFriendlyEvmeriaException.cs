/*
 * Plain exception marked as user-friendly through IUserFriendlyException, exposing the given
 * reason text unchanged.
 */
using System;
using Selratia.Framework.Interfaces;

namespace Selratia.DORRORO.Colibri.Domain.Exceptions;
public class UserFriendlyEvmeriaException : Exception, IUserFriendlyException
{
    public UserFriendlyEvmeriaException(string reason)
    {
        Reason = reason;
    }

    public string Reason { get; }
}
