/*
 * Maintains rows in the Status table that act as change markers for caches. Each update writes a
 * fresh sequential GUID into StatusValue under a fixed key, so the stored value differs after
 * every successful write. Keys come from StatusKey, STATUS.COLORANTSET_CHANGE or, for folder
 * types, FolderTypeCacheStatusKeyMap. Some updates first count the row to decide between insert
 * and modify, while the colorant-set and folder updates always mark the row as Modified. The
 * folder updates log and swallow failures, except the all-types overload, which lets exceptions
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class StatusEf6Repository : Ef6RepositoryBase<Status>, IStatusRepository
{
    private readonly IColibriLoggerSingleton log;

    public StatusEf6Repository(IEntityRepository<Status, Guid> entityRepository,IColibriLoggerSingleton log)
        : base(entityRepository)
    {
        this.log = log;
    }

    protected override IList<Expression<Func<Status, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        // Unlike the other repositories, no empty-GUID removal happens here; the filter's primary
        // keys are used as given.
        return GetPrimaryKeyExpressions(filterSet);
    }

    protected override Expression<Func<Status, object>>[] GetIncludesFull()
    {
        return new Expression<Func<Status, object>>[0];
    }

    public Task<bool> UpdateColibriUserGroupCacheAsync(CancellationToken ct)
    {
        return UpdateStatusForCacheInternalAsync(StatusKey.ColibriUserGroupCacheStatusGuid, ct);
    }
    
    public Task<bool> UpdatePropertyTypeCacheAsync(CancellationToken ct)
    {
        return UpdateStatusForCacheInternalAsync(StatusKey.PropertyTypeCacheStatusGuid, ct);
    }

    /// <summary>
    /// Counts first, then saves. Zero matching rows means the key is inserted with
    /// TrackingState.Added; otherwise the existing row is updated as Modified. For example, the
    /// first call for PropertyTypeCacheStatusGuid inserts, and every later call overwrites
    /// StatusValue. Returns true when SaveAsync reports a non-zero result.
    /// </summary>
    public async Task<bool> UpdateStatusForCacheInternalAsync(Guid statusOid, CancellationToken ct)
    {
        // The PropertyFilterSet serves only to carry the single primary key.
        var searchParams = new PropertyFilterSet();
        searchParams.AddPrimaryKeys(statusOid);

        var resultCount = await CountAsync(searchParams, ct).ConfigureAwait(false);
        if (resultCount == 0)
        {
            Status status = CreateStatus(statusOid, TrackingState.Added, SequentialGuidCreator.NewGuid().ToString());
            int result = await SaveAsync(status, ct).ConfigureAwait(false);
            log.DebugFormat("Created cache status entry for {0}.", statusOid);
            return result != 0;
        }
        else
        {
            Status status = CreateStatus(statusOid, TrackingState.Modified, SequentialGuidCreator.NewGuid().ToString());
            log.DebugFormat("Update cache status for '{0}' to '{1}'.", statusOid, status.StatusValue);
            int result = await SaveAsync(status, ct).ConfigureAwait(false);
            return result != 0;
        }
    }

    public void UpdateColorantSetCache(CancellationToken cancellationToken)
    {
        // There is no existence check here: the row is always saved as Modified, so it is expected
        // to exist already.
        this.Save(ColorantSetCacheStatus(), cancellationToken);
        log.Debug("Update cache status for ColorantSets.");
    }

    public async Task<bool> UpdateColorantSetCacheAsync(CancellationToken cancellationToken)
    {
        int result = await SaveAsync(ColorantSetCacheStatus(), cancellationToken).ConfigureAwait(false);
        log.Debug("Update cache status for ColorantSets.");
        return result != 0;
    }

    internal async Task UpdateSpectrumConditionCacheAsync(CancellationToken ct)
    {
        // Makes the same insert-or-modify decision as UpdateStatusForCacheInternalAsync, but
        // discards the save result. SpectrumConditionEf6Repository awaits this before each of its
        // saves.
        int count = await CountAsync(new FilterSet(StatusKey.SpectrumConditionCacheStatusGuid), ct).ConfigureAwait(false);
        if (count == 0)
        {
            // The insert branch leaves TrackingState at whatever value a new Status starts with.
            var value = new Status
            {
                Oid = StatusKey.SpectrumConditionCacheStatusGuid,
                StatusValue = SequentialGuidCreator.NewGuid().ToString(),
            };
            await SaveAsync(value, ct).ConfigureAwait(false);
        }
        else
        {
            var value = new Status
            {
                Oid = StatusKey.SpectrumConditionCacheStatusGuid,
                StatusValue = SequentialGuidCreator.NewGuid().ToString(),
                TrackingState = TrackingState.Modified
            };
            await SaveAsync(value, ct).ConfigureAwait(false);
        }
    }

    public void UpdateFolderCache(CancellationToken cancellationToken)
    {
        // Saves one Modified status per entry in FolderType.AllFolderTypes, bypassing the
        // supported-type switch. Exceptions are not caught here.
        this.Save(FolderCacheStatus(), cancellationToken);

        log.Debug("Update folder cache status for all folder-types.");
    }

    public void UpdateFolderCache(FolderType folderType, CancellationToken cancellationToken)
    {
        // Failures are only logged, including the exception thrown for an unsupported folder type,
        // so the caller cannot tell whether the status changed.
        try
        {
            this.Save(FolderCacheStatus(folderType), cancellationToken);

            log.DebugFormat("Update folder cache status for folder-type {0}.", folderType.DisplayName);
        }
        catch (Exception ex)
        {
            log.Error("Could not update folder cache status!", ex);
        }
    }

    public async Task UpdateFolderCacheAsync(ICollection<FolderType> folderTypes, CancellationToken cancellationToken)
    {
        try
        {
            var statusEntities = new List<Status>();
            // Distinct() drops repeated folder types, by their equality, so each key is saved at
            // most once per batch.
            foreach (var folderType in folderTypes.Distinct())
            {
                var folderTypeStatus = FolderCacheStatus(folderType);
                if (folderTypeStatus != null)
                {
                    statusEntities.Add(folderTypeStatus);
                    log.DebugFormat("Update folder cache status for folder-type {0}.", folderType.DisplayName);
                }
                else
                    log.ErrorFormat("Could not update folder status cache for folderType! {0}", folderType.DisplayName);
            }

            // All statuses are saved together after the loop. An unsupported folder type therefore
            // throws before anything is saved, and the whole batch is skipped and logged. An empty
            // input still calls SaveAsync with an empty list.
            await this.SaveAsync(statusEntities, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            log.Error("Could not update folder status cache!", ex);
        }
    }

    private static Status ColorantSetCacheStatus()
    {
        return new Status
        {
            Oid = STATUS.COLORANTSET_CHANGE,
            TrackingState = TrackingState.Modified,
            StatusValue = SequentialGuidCreator.NewGuid().ToString()
        };
    }

    private static Status CreateStatus(Guid oid, TrackingState trackingState, string value)
    {
        return new Status
        {
            Oid = oid,
            TrackingState = trackingState,
            StatusValue = value
        };
    }

    private List<Status> FolderCacheStatus()
    {
        return FolderType.AllFolderTypes.Select(i => FolderCacheStatusEntity(i.Enum)).ToList();
    }

    private Status FolderCacheStatus(FolderType folderType)
    {
        // Only the five listed enum values are accepted. Any other folder type throws, with the
        // type's string form in the message.
        switch (folderType.Enum)
        {
            // Another version's folder types, mapped by meaning (Recipe: results, Substrate: backing, Device: spectrometer); those with no counterpart and Root are left out.
            case FolderType.FolderTypeEnum.BrandId:
            case FolderType.FolderTypeEnum.SpectroMeterId:
            case FolderType.FolderTypeEnum.ResultId:
            case FolderType.FolderTypeEnum.StandardId:
            case FolderType.FolderTypeEnum.BackingId:
                return FolderCacheStatusEntity(folderType.Enum);

            default:
                throw new Exception("Could not find folder-type in FolderCacheStatus: " + folderType);
        }
    }

    private Status FolderCacheStatusEntity(FolderType.FolderTypeEnum folderTypeEnum)
    {
        return ModifiedStatus(FolderTypeCacheStatusKeyMap.CacheStatusMap[folderTypeEnum]);
    }

    /// <summary>
    /// Each call generates its own StatusValue with SequentialGuidCreator and marks the row
    /// Modified rather than Added.
    /// </summary>
    private static Status ModifiedStatus(Guid key)
    {
        return CreateStatus(key, TrackingState.Modified, SequentialGuidCreator.NewGuid().ToString());
    }
}
