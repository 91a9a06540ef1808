using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Product template repository interface.
/// </summary>
public interface IProductTemplateRepository : IRepository<ProductTemplate>
{

    /// <summary>
    /// Gets available <see cref="ProductTemplate"/> items by filter.
    /// </summary>
    /// <param name="filter"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    IList<ProductTemplate> GetByFilter(ProductTemplateFilterSet filter, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="ProductTemplate"/> items by filter.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    int Count(ProductTemplateFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets available <see cref="ProductTemplate"/> items by filter.
    /// </summary>
    /// <param name="filter"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IList<ProductTemplate>> GetByFilterAsync(ProductTemplateFilterSet filter, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the number of available <see cref="ProductTemplate"/> items by filter.
    /// </summary>
    /// <param name="filterSet"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<int> CountAsync(ProductTemplateFilterSet filterSet, CancellationToken cancellationToken);
}
