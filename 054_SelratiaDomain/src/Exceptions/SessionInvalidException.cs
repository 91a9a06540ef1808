using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

/// <summary>
/// User-facing error with a fixed localized Reason for an invalid session.
/// </summary>
public class SessionInvalidException : UserFriendlyException
{
    public override string Reason => LiteralsResx.SessionInvalid;
}
