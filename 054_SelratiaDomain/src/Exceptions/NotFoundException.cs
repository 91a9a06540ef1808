/*
 * User-facing error whose Reason, fixed at construction, is a localized text followed by the
 * identifier in parentheses.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class NotFoundException : UserFriendlyException
{
    public NotFoundException(string identifier)
    {
        Reason = LiteralsResx.NotFound + " (" + identifier + ")";
    }
    public override string Reason { get; }
}
