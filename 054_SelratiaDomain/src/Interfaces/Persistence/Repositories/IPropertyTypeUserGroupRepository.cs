using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// User group repository.
/// </summary>
public interface IPropertyTypeUserGroupRepository : IRepository<PropertyTypeUserGroup>
{
    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="PropertyTypeUserGroupFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<PropertyTypeUserGroup>> GetByFilterAsync(PropertyTypeUserGroupFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="PropertyTypeUserGroupFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<PropertyTypeUserGroup> GetByFilter(PropertyTypeUserGroupFilterSet filterSet, CancellationToken cancellationToken);
}
