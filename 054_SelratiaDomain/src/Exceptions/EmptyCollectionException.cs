using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

/// <param name="identifier">The name or identifier of the collection (translated) causing the exception.</param>
public class EmptyCollectionException(string identifier) : UserFriendlyException
{
    /// <summary>
    /// Built once at construction, so the translated prefix uses the culture that was current when
    /// the exception was thrown.
    /// </summary>
    public override string Reason { get; } = LiteralsResx.EMPTY + " (" + identifier + ")";
}
