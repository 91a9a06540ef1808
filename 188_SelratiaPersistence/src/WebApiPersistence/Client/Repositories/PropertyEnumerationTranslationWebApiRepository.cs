/*
 * Provides PropertyEnumerationTranslation lists and counts selected by
 * PropertyEnumerationTranslationFilterSet. Each query is forwarded to the generic repository
 * supplied at construction. Each blocking variant runs the async one on the thread pool and waits
 * for it, so callers without async support get the same results.
 */
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.WebApiPersistence.Client.GenericRepository;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories
{
    public class PropertyEnumerationTranslationWebApiRepository : WebApiRepositoryBase<PropertyEnumerationTranslation>,
        IPropertyEnumerationTranslationRepository
    {
        /// <summary>
        /// Holds no state of its own; the base class keeps the repository that every query uses.
        /// </summary>
        public PropertyEnumerationTranslationWebApiRepository(IEntityWebApiRepository<PropertyEnumerationTranslation> repository)
            : base(repository)
        {
        }

        #region  IPropertyEnumerationTranslationRepository

        public async Task<IList<PropertyEnumerationTranslation>> GetByFilterAsync(
            PropertyEnumerationTranslationFilterSet filter, CancellationToken cancellationToken)
        {
            return await (Repository.InternalGetByFilterAsync(filter, cancellationToken).ConfigureAwait(false));
        }

        public IList<PropertyEnumerationTranslation> GetByFilter(
            PropertyEnumerationTranslationFilterSet filter, CancellationToken cancellationToken)
        {
            // Running GetByFilterAsync via Task.Run keeps its awaits off the caller's
            // synchronization context while .Result waits. Errors arrive wrapped in an
            // AggregateException.
            return Task.Run(() => this.GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }

        public async Task<int> CountAsync(PropertyEnumerationTranslationFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await (Repository.InternalCountAsync(filterSet, cancellationToken).ConfigureAwait(false));
        }

        public int Count(PropertyEnumerationTranslationFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => this.CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }
        #endregion
    }
}
