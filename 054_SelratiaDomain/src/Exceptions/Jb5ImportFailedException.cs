/*
 * User-facing import error whose Reason formats the job name into a localized template.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class Jb5ImportFailedException : UserFriendlyException
{
    public Jb5ImportFailedException(string jobName)
    {
        Reason = string.Format(LiteralsResx.ImportOf0Failed, jobName);
    }

    public Jb5ImportFailedException(string jobName, string? reason)
    {
        // The extra reason is concatenated right after the formatted text with no separator; a
        // null reason adds nothing.
        Reason = string.Format(LiteralsResx.ImportOf0Failed, jobName) + reason;
    }

    public override string Reason { get; }
}
