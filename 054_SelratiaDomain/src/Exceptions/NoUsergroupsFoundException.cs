/*
 * Login failure whose Reason is a fixed localized text about missing permissions or groups.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class NoUsergroupsFoundException : LoginFailedException
{
   public override string Reason => LiteralsResx.USER_HAS_NO_PERMISSIONS_OR_GROUPS;
}
