/*
 * User-facing error whose Reason is a localized heading, a colon, a line break and the given
 * detail text.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class IncompatibleGeometryException : UserFriendlyException
{
    private readonly string info;

    public IncompatibleGeometryException(string info)
    {
        // Null, empty or whitespace detail is rejected with an ArgumentException subtype.
        ArgumentException.ThrowIfNullOrWhiteSpace(info, nameof(info));
        this.info = info;
    }

    public override string Reason => LiteralsResx.INCOMPATIBLE_GEOMETRY + ":" + Environment.NewLine + info;
}
