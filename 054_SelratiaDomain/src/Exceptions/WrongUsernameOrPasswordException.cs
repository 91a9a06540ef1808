/*
 * Login failure whose Reason is a fixed localized wrong-username-or-password text.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class WrongUsernameOrPasswordException : LoginFailedException
{
    public override string Reason => LiteralsResx.WRONG_USERNAME_OR_PASSWORD;
}
