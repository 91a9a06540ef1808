/*
 * User-facing import error whose Reason is a localized failure text, optionally followed by a
 * reason string.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class Iso12642ImportFailedException : UserFriendlyException
{
    public Iso12642ImportFailedException()
    {
        Reason = LiteralsResx.ImportFailed;
    }

    public Iso12642ImportFailedException(string? reason)
    {
        // The reason is appended directly, without a separator; null appends nothing.
        Reason = LiteralsResx.ImportFailed + reason;
    }

    public override string Reason { get; }
}
