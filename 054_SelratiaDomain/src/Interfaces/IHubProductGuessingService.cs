/*
 * Declares an asynchronous attempt to find product template Guids for preview elements; the result
 * may be null.
 */
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

namespace Selratia.Domain.Interfaces;

public interface IHubProductGuessingService
{
    Task<List<Guid>?> TryToGuessProductTemplateOidAsync(IReadOnlyCollection<IPreviewElement> items, CancellationToken ct = default);
}
