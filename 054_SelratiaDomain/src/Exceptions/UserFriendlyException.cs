/*
 * Abstract base for errors with a Reason; Message puts Reason first, then a colon, a line break
 * and the base message.
 */
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Exceptions;

public abstract class UserFriendlyException : ColibriException, IUserFriendlyException
{
    public abstract string Reason { get; }

    public override string Message => Reason + ":\n" + base.Message;
}
