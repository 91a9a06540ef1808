/*
 * User-facing error with a fixed localized Reason about mixed colorant sets.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class MixedColorantSetsException : UserFriendlyException
{
    public override string Reason => LiteralsResx.DetectedMixingOfColorantSets;
}
