/*
 * User-facing permission error with a fixed localized Reason that subclasses may replace.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class NotEnoughPermissionsException : UserFriendlyException
{
    public override string Reason => LiteralsResx.USER_HAS_NO_PERMISSIONS;
}
