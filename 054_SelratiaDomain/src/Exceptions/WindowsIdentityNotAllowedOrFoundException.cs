/*
 * Login failure whose Reason is a fixed localized text about a Windows identity not allowed or
 * found.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class WindowsIdentityNotAllowedOrFoundException : LoginFailedException
{
    public override string Reason => LiteralsResx.WindowsIdentityNotAllowedOrFound;
}
