using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Property repository.
/// </summary>
public interface IPropertyRepository : IRepository<Property>
{
    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="PropertyFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<Property>> GetByFilterAsync(PropertyFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="PropertyFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<Property> GetByFilter(PropertyFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="PropertyFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<int> CountAsync(PropertyFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Counts the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="PropertyFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    int Count(PropertyFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the <see cref="Property"/> list of folder.
    /// </summary>
    /// <param name="folderOid">The folder unique.</param>
    /// <param name="excludePrivateCustomProperties">If true, excludes private customProperties</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<IList<Property>> GetByFolderAsync(Guid folderOid, bool excludePrivateCustomProperties, CancellationToken cancellationToken);
}
