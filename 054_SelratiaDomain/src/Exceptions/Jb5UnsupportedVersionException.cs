/*
 * User-facing error naming the job; Message equals Reason, and the rejected version is kept in
 * Version rather than in the text.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class Jb5UnsupportedVersionException(string jobName, string version) : UserFriendlyException
{
    public override string Message => Reason;

    public override string Reason { get; } = string.Format(LiteralsResx.UnsupportedJb5Version, jobName);

    public string Version { get; } = version;
}
