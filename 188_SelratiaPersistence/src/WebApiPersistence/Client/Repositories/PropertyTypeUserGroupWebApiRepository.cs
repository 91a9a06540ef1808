/*
 * Retrieves PropertyTypeUserGroup records for a PropertyTypeUserGroupFilterSet through the generic
 * repository held by WebApiRepositoryBase, in an awaitable and a blocking form; this class has no
 * count query.
 */
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class PropertyTypeUserGroupWebApiRepository : WebApiRepositoryBase<PropertyTypeUserGroup>,
        IPropertyTypeUserGroupRepository
    {
        /// <summary>
        /// The injected repository is passed straight to the base, which exposes it as Repository.
        /// </summary>
        public PropertyTypeUserGroupWebApiRepository(IEntityWebApiRepository<PropertyTypeUserGroup> repository)
            : base(repository)
        {
        }

        #region  IPropertyTypeUserGroupRepository
        public async Task<IList<PropertyTypeUserGroup>> GetByFilterAsync(
                PropertyTypeUserGroupFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await (Repository.InternalGetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false));
        }

        public IList<PropertyTypeUserGroup> GetByFilter(
            PropertyTypeUserGroupFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Waits on a thread-pool task wrapping GetByFilterAsync, so the calling thread stays
            // blocked until the list or an AggregateException comes back.
            return Task.Run(() => this.GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        #endregion

    }
}
