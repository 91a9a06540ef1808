using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// User group repository.
/// </summary>
public interface IPropertyEnumerationUserGroupRepository : IRepository<PropertyEnumerationUserGroup>
{
    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="PropertyEnumerationUserGroupFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<PropertyEnumerationUserGroup>> GetByFilterAsync(PropertyEnumerationUserGroupFilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets the available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="PropertyEnumerationUserGroupFilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<PropertyEnumerationUserGroup> GetByFilter(PropertyEnumerationUserGroupFilterSet filterSet, CancellationToken cancellationToken);
}
