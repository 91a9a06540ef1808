/*
 * Declares cancellable async reads of product templates: a summary list for all, and nullable
 * detail for one id.
 */
using Selratia.Library.Backend.Adapters.Entities.Results;

namespace Selratia.Library.Backend.Adapters.Repositories;

public interface IProductTemplateRepository
{
    Task<IEnumerable<ProductTemplateSearchResult>> GetAllAsync(CancellationToken cancellationToken);
    Task<ProductTemplateDetail?> GetDetailsAsync(Guid id, CancellationToken cancellationToken);
}
