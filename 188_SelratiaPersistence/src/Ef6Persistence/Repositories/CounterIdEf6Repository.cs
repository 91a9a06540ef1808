/*
 * Hands out increasing integer ids for samples, user groups and folders from a single CounterID
 * record. Each public method picks one counter field through a reader and writer pair and calls
 * GetAndUpdateAsync. That method loads the record, adds one to the field, saves the record and
 * returns the new value. All three counters share one static semaphore, so within a process only
 * one read-increment-save runs at a time. A missing record yields -1, while a failed save is
 * logged and rethrown.
 */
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
    public class CounterIdEf6Repository : Ef6RepositoryBase<CounterID>, ICounterIdRepository
    {
        #region Fields

        private readonly IColibriLoggerSingleton logger;

        /// <summary>
        /// The semaphore is static and allows one holder, so every instance in the process and all
        /// three counters queue on the same lock.
        /// </summary>
        private static readonly SemaphoreSlim counterLock = new SemaphoreSlim(1, 1);

        #endregion Fields

        #region Constructors

        public CounterIdEf6Repository(IEntityRepository<CounterID, Guid> entityRepository, IColibriLoggerSingleton logger)
            : base(entityRepository)
        {
            this.logger = logger;
        }

        #endregion Constructors

        /// <summary>
        /// The reader and writer name the same property, so the value that is incremented is the
        /// value that is stored.
        /// </summary>
        public Task<int> GetAndUpdateSampleIdAsync(CancellationToken ct = default) =>
            GetAndUpdateAsync(c => c.SampleId, (c, id) => c.SampleId = id, ct);

        public Task<int> GetAndUpdateColibriUserGroupIdAsync(CancellationToken ct = default) =>
            GetAndUpdateAsync(c => c.ColibriUserGroupId, (c, id) => c.ColibriUserGroupId = id, ct);

        public Task<int> GetAndUpdateFolderIdAsync(CancellationToken ct = default) =>
            GetAndUpdateAsync(c => c.FolderId, (c, id) => c.FolderId = id, ct);

        private async Task<int> GetAndUpdateAsync(Func<CounterID, int?> read, Action<CounterID, int> write, CancellationToken ct)
        {
            // The wait sits before the try block, so a wait canceled through ct throws without
            // reaching the Release in finally for a lock it never acquired.
            await counterLock.WaitAsync(ct).ConfigureAwait(false);
            try
            {
                var counterId = await GetAsync(ct).ConfigureAwait(false);

                if (counterId == null)
                {
                    logger.Error("Could not load CounterID!");
                    // -1 tells the caller that no id was issued. The finally block still releases
                    // the lock.
                    return -1;
                }

                // A null counter counts as 0, so the first id is 1. A stored value of 41 gives 42.
                var newId = read(counterId).GetValueOrDefault() + 1;
                write(counterId, newId);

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

        /// <summary>
        /// Logging wrapper around the base SaveAsync for one CounterID.
        /// </summary>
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

        private async Task<CounterID> GetAsync(CancellationToken ct = default)
        {
            var allCounterIds = await GetAllAsync(ct).ConfigureAwait(false);
            // Takes the first row returned, or null when there are none, which GetAndUpdateAsync
            // treats as a missing record.
            return allCounterIds.FirstOrDefault();
        }

        protected override IList<Expression<Func<CounterID, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            // Only primary-key filters apply to counter records.
            return GetPrimaryKeyExpressions(filterSet);
        }

        protected override Expression<Func<CounterID, object>>[] GetIncludesFull()
        {
            return Array.Empty<Expression<Func<CounterID, object>>>();
        }
    }
}
