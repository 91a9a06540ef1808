/*
 * User-facing error with a fixed localized Reason for an unauthenticated user.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class UserNotAuthenticatedException : UserFriendlyException
{
    public override string Reason => LiteralsResx.UserIsNotAuthenticated;
}
