/*
 * User-facing error whose Reason is a fixed localized text about a missing CxF color quality part.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class MissingColorQualityCxfElementException : UserFriendlyException
{
    public override string Reason => LiteralsResx.MissingColorQualityPartInCxfFile;
}
