/*
 * Fetches PropertyEnumerationUserGroup entries matching a PropertyEnumerationUserGroupFilterSet,
 * either asynchronously or by blocking, with no count query in this class. Both paths end in the
 * generic repository's InternalGetByFilterAsync.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

public class PropertyEnumerationUserGroupWebApiRepository : WebApiRepositoryBase<PropertyEnumerationUserGroup>,
        IPropertyEnumerationUserGroupRepository
{
    public PropertyEnumerationUserGroupWebApiRepository(IEntityWebApiRepository<PropertyEnumerationUserGroup> repository)
        : base(repository)
    {
    }

    #region IPropertyEnumerationUserGroupRepository
    public async Task<IList<PropertyEnumerationUserGroup>> GetByFilterAsync(
            PropertyEnumerationUserGroupFilterSet filterSet, CancellationToken cancellationToken)
    {
        // ConfigureAwait(false) lets the continuation run on any thread.
        return await (Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false));
    }

    public IList<PropertyEnumerationUserGroup> GetByFilter(
        PropertyEnumerationUserGroupFilterSet filterSet, CancellationToken cancellationToken)
    {
        // The blocking form starts the async query on the thread pool and waits. An exception or
        // cancellation surfaces as an AggregateException.
        return Task.Run(() => this.GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
    }
    #endregion
}
