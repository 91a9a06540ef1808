/*
 * Loads colorant sets one at a time by OID from the repository and keeps them in a Guid-keyed
 * cache tied to the colorant-set change status marker. Derived classes pick the storage keeper and
 * say whether calibration samples are left out of the query. The overrides here give a status
 * comparison for the whole cache, a per-item check that never reports an entry as outdated, and a
 * fresh load by OID.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

using Selratia.Framework.Architecture;

namespace Selratia.Services.Cache;

public abstract class ColorantSetCacheBase : CacheBaseAsync<Guid, ColorantSet>, IColorantSetCacheBase
{
    private readonly IColorantSetRepository colorantSetRepository;
    private readonly IStatusRepository statusRepository;

    protected ColorantSetCacheBase(
        IColibriLoggerSingleton loggerSingleton,
        IColorantSetCacheKeeperBase colorantSetCacheKeeperBase,
        IColorantSetRepository colorantSetRepository,
        IStatusRepository statusRepository)
        : base(loggerSingleton)
    {
        this.colorantSetRepository = colorantSetRepository;
        this.statusRepository = statusRepository;
        // The keeper is cast with as, so a keeper that does not derive from CacheKeeper<Guid,
        // ColorantSet> reaches Init as null. The derived constructors check the concrete keeper
        // type only after this line runs.
        this.Init(colorantSetCacheKeeperBase as CacheKeeper<Guid, ColorantSet>, TimeSpan.FromHours(6)); // 6 hours
    }

    public async Task<ColorantSet?> GetColorantSetByOidAsync(Guid colorantSetOid, CancellationToken cancellationToken)
    {
        return await this.GetValueAsync(colorantSetOid, cancellationToken).ConfigureAwait(false);
    }


    protected override async Task<bool> IsItemOutdatedAsync(Guid key, CancellationToken cancellationToken)
    {
        // Task.Delay with zero completes at once, but an already-cancelled token makes the await
        // throw, so cancellation is still honoured.
        await Task.Delay(0, cancellationToken).ConfigureAwait(false);
        return false;
    }

    protected override async Task<bool> IsCacheRefreshRequiredAsync(CancellationToken cancellationToken)
    {
        // A missing status row or value becomes an empty string, and values are lowercased, so
        // 'AB12' and 'ab12' count as unchanged.
        var newStatus = (await this.statusRepository.GetSingleAsync(STATUS.COLORANTSET_CHANGE, cancellationToken).ConfigureAwait(false))?.StatusValue?.ToLowerInvariant() ?? string.Empty;
        if (newStatus == this.CacheStatus)
        {
            return false;
        }

        // Storing the new marker here means each change counts once: a second call with the same
        // database value returns false.
        this.CacheStatus = newStatus;
        return true;
    }

    protected override async Task<ColorantSet?> GetFreshValueAsync(Guid key, CancellationToken cancellationToken)
    {
        Guid colorantSetOid = key;
        // An empty OID returns null without a query.
        if (Guid.Empty == colorantSetOid)
        {
            return null;
        }

        ColorantSetFilterSet colorantSetFilter = new ColorantSetFilterSet(colorantSetOid);

        colorantSetFilter.ExcludeCalibrationSample = this.ExcludeCalibrationSamples;

        // SingleOrDefault gives null when nothing matches and throws when the filter matches more
        // than one set.
        IEnumerable<ColorantSet> colorantSets = (IEnumerable<ColorantSet>)await this.colorantSetRepository.GetByFilterAsync(colorantSetFilter, cancellationToken).ConfigureAwait(false);
        return colorantSets.SingleOrDefault();
    }

    protected abstract bool ExcludeCalibrationSamples { get; }
}
