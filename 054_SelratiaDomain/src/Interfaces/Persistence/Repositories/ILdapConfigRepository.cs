using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Persistence.Repositories;

/// <summary>
/// Ldap config repository.
/// </summary>
public interface ILdapConfigRepository : IRepository<LdapConfig>
{
    /// <summary>
    /// Gets available items asynchronous.
    /// </summary>
    /// <param name="filterSet">The <see cref="FilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    Task<IList<LdapConfig>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken);

    /// <summary>
    /// Gets available items.
    /// </summary>
    /// <param name="filterSet">The <see cref="FilterSet"/>.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    IList<LdapConfig> GetByFilter(FilterSet filterSet, CancellationToken cancellationToken);
}
