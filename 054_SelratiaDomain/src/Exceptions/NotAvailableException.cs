/*
 * User-facing error whose Reason is a fixed localized not-available text.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class NotAvailableException : UserFriendlyException
{
    public override string Reason => LiteralsResx.NotAvailable;
}
