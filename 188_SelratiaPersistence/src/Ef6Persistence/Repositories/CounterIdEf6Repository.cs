using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    /// <summary>
    /// Hands out sequential ids for samples, user groups and folders from the first CounterID row.
    /// </summary>
    public class CounterIdEf6Repository : Ef6RepositoryBase<CounterID>, ICounterIdRepository
    {
        #region Fields

        private readonly IColibriLoggerSingleton logger;

        private static readonly SemaphoreSlim counterLock = new SemaphoreSlim(1, 1);

        #endregion Fields

        #region Constructors

        public CounterIdEf6Repository(IEntityRepository<CounterID, Guid> entityRepository, IColibriLoggerSingleton logger)
            : base(entityRepository)
        {
            this.logger = logger;
        }

        #endregion Constructors

        public async Task<int> GetAndUpdateSampleIdAsync(CancellationToken ct = default)
        {
            await counterLock.WaitAsync(ct).ConfigureAwait(false);
            try
            {
                var counterId = await GetAsync(ct).ConfigureAwait(false);

                // If no counter row exists, the method returns -1 instead of throwing, so callers must
                // treat -1 as "no id".
                if (counterId == null)
                {
                    logger.Error("Could not load CounterID!");
                    return -1;
                }

                // A null counter counts as 0, so the first id handed out is 1.
                var newId = counterId.SampleId.GetValueOrDefault() + 1;
                counterId.SampleId = newId;

                // The read-increment-save runs under a shared lock, so concurrent callers in this
                // process do not read the same value.
                await TrySaveAsync(ct, counterId).ConfigureAwait(false);
                // If the save fails, TrySaveAsync rethrows, so no unsaved id is returned.
                return newId;
            }
            finally
            {
                counterLock.Release();
            }
        }

        private async Task TrySaveAsync(CancellationToken ct, CounterID counterId)
        {
            try
            {
                await SaveAsync(counterId, ct).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so callers learn the save failed.
                logger.Error("Could not save CounterID", ex);
                throw;
            }
        }

        public async Task<int> GetAndUpdateColibriUserGroupIdAsync(CancellationToken ct = default)
        {
            await counterLock.WaitAsync(ct).ConfigureAwait(false);
            try
            {
                var counterId = await GetAsync(ct).ConfigureAwait(false);

                if (counterId == null)
                {
                    logger.Error("Could not load CounterID!");
                    return -1;
                }

                // As with SampleId, null starts at 0, so the first user group id is 1.
                var newId = counterId.ColibriUserGroupId.GetValueOrDefault() + 1;
                counterId.ColibriUserGroupId = newId;

                await TrySaveAsync(ct, counterId).ConfigureAwait(false);
                return newId;
            }
            finally
            {
                counterLock.Release();
            }
        }

        public async Task<int> GetAndUpdateFolderIdAsync(CancellationToken ct = default)
        {
            await counterLock.WaitAsync(ct).ConfigureAwait(false);
            try
            {
                var counterId = await GetAsync(ct).ConfigureAwait(false);

                if (counterId == null)
                {
                    logger.Error("Could not load CounterID!");
                    return -1;
                }

                // As with SampleId, null starts at 0, so the first folder id is 1.
                var newId = counterId.FolderId.GetValueOrDefault() + 1;
                counterId.FolderId = newId;

                await TrySaveAsync(ct, counterId).ConfigureAwait(false);
                return newId;
            }
            finally
            {
                counterLock.Release();
            }
        }

        private async Task<CounterID> GetAsync(CancellationToken ct = default)
        {
            // All counter rows are loaded and only the first is used, so the repository assumes a
            // single CounterID row.
            var allCounterIds = await GetAllAsync(ct).ConfigureAwait(false);
            return allCounterIds.FirstOrDefault();
        }

        protected override IList<Expression<Func<CounterID, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return GetPrimaryKeyExpressions(filterSet);
        }

        protected override Expression<Func<CounterID, object>>[] GetIncludesFull()
        {
            return Array.Empty<Expression<Func<CounterID, object>>>();
        }
    }
}
