/*
 * Login failure whose Reason is a fixed localized unauthorized text.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class UnauthorizedException : LoginFailedException
{
    public override string Reason => LiteralsResx.Unauthorized;
}
