/*
 * Declares an asynchronous fetch of all accessible colorant set previews as a read-only
 * collection.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Services;

public interface IColorantSetPreviewCache
{
    Task<IReadOnlyCollection<IColorantSetPreview>> GetAllAccessibleColorantSetPreviewsAsync(CancellationToken ct);
}
