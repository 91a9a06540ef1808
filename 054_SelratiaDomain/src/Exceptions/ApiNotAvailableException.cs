/*
 * User-facing error whose Reason is a fixed localized text.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class ApiNotAvailableException : UserFriendlyException
{
    public override string Reason => LiteralsResx.ApiNotAvailable;
}
