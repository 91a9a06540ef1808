/*
 * User-facing error whose Message is just the Reason, dropping the base message
 * UserFriendlyException normally appends.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class Jb5NoSampleException(string jobName) : UserFriendlyException
{
    public override string Message => Reason;

    public override string Reason { get; } = string.Format(LiteralsResx.Jb5NoSample, jobName);
}
