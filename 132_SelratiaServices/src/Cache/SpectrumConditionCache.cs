/*
 * Keeps one shared SpectrumCondition instance per Oid and converts spectrum condition references
 * to Oids and back. Apply walks each over-white spectrum of a sample and resolves its attached
 * condition to a cached entry, saving it when it is new. It then keeps only the Oid on the
 * over-white and over-black spectra. ReAttach reverses this by loading each Oid through the cache
 * and attaching the shared instance. Entry resolution runs under a semaphore, so lookup, save and
 * reload form one serialized step. An entry counts as outdated only when its row is gone, and a
 * status row decides when the whole cache needs a refresh.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Synchronization;
using System.Threading;

namespace Selratia.Services.Cache;

public class SpectrumConditionCache : CacheBaseAsync<Guid, SpectrumCondition>, ISpectrumConditionCache
{
    private readonly ISpectrumConditionRepository spectrumConditionRepository;
    private readonly IStatusRepository statusRepository;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    /// <summary>
    /// Guards GetSpectrumConditionCacheEntryAsync so that concurrent callers cannot both save the
    /// same new condition or see the cache cleared in the middle of a search.
    /// </summary>
    private readonly SemaphoreSlimExtended semaphoreSlim = new();

    public SpectrumConditionCache(
        IColibriLoggerSingleton log,
        ISpectrumConditionCacheKeeper spectrumConditionCacheKeeper,
        ISpectrumConditionRepository spectrumConditionRepository,
        ISpectrumConditionFactory spectrumConditionFactory,
        IStatusRepository statusRepository)
        : base(log)
    {
        this.spectrumConditionRepository = spectrumConditionRepository;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.statusRepository = statusRepository;
        Init(spectrumConditionCacheKeeper as SpectrumConditionCacheKeeper, TimeSpan.FromHours(1));
    }

    public async Task ReAttachSpectrumConditionsFromCacheAsync(Result result, CancellationToken cancellationToken)
    {
        // The four samples of a result are handled one after another; any of them may be null, and
        // the sample overload then returns at once.
        await ReAttachSpectrumConditionsFromCacheAsync((AbstractSample)result.StandardSample, cancellationToken)
            .ConfigureAwait(false);
        await ReAttachSpectrumConditionsFromCacheAsync((AbstractSample)result.TargetSample, cancellationToken)
            .ConfigureAwait(false);
        await ReAttachSpectrumConditionsFromCacheAsync((AbstractSample)result.PredictedSample, cancellationToken)
            .ConfigureAwait(false);
        await ReAttachSpectrumConditionsFromCacheAsync((AbstractSample)result.PhysicalSample, cancellationToken)
            .ConfigureAwait(false);
    }

    public async Task ReAttachSpectrumConditionsFromCacheAsync(AbstractSample sample,
        CancellationToken cancellationToken)
    {
        if (sample == null)
        {
            return;
        }

        // iterate over all overwhites!, this is required, because multiple overwhites reference the same spectrum
        // condition instance 
        foreach (var measurement in sample.Measurements)
        {
            foreach (var overwhiteSpectrum in measurement.SpectraOverWhite)
            {
                // No condition (new measurement not yet persisted) -> skipping
                if (!overwhiteSpectrum.SpectrumConditionsOid.HasValue)
                {
                    continue;
                }

                var spectrumConditionsOid = overwhiteSpectrum.SpectrumConditionsOid.Value;
                // Goes through the cache so that every spectrum carrying the same Oid ends up
                // referencing one instance.
                var spectrumCondition = await GetValueAsync(spectrumConditionsOid, cancellationToken)
                    .ConfigureAwait(false);

                if (spectrumCondition == null)
                {
                    Log.ErrorFormat("Could not find SpectrumCondition '{0}'.", spectrumConditionsOid);
                    return;
                }

                overwhiteSpectrum.SetSpectrumConditionForOverwhiteAndOverblack(spectrumCondition);
            }
        }
    }

    public async Task ApplySpectrumConditionsCacheAsync(Result result, CancellationToken cancellationToken)
    {
        await ApplySpectrumConditionsCacheAsync((AbstractSample)result.StandardSample, cancellationToken)
            .ConfigureAwait(false);
        await ApplySpectrumConditionsCacheAsync((AbstractSample)result.TargetSample, cancellationToken)
            .ConfigureAwait(false);
        await ApplySpectrumConditionsCacheAsync((AbstractSample)result.PredictedSample, cancellationToken)
            .ConfigureAwait(false);
        await ApplySpectrumConditionsCacheAsync((AbstractSample)result.PhysicalSample, cancellationToken)
            .ConfigureAwait(false);
    }

    public async Task ApplySpectrumConditionsCacheAsync(AbstractSample sample, CancellationToken cancellationToken)
    {
        if (sample == null)
        {
            return;
        }

        foreach (var measurement in sample.Measurements)
        {
            foreach (var overwhiteSpectrum in measurement.SpectraOverWhite)
            {
                if (overwhiteSpectrum.SpectrumCondition != null)
                {
                    // Resolves the attached instance to a cached condition; for a condition that
                    // is not yet stored, this saves a copy first, so on success the Oid written
                    // below refers to a stored row.
                    var cacheSpectrumCondition = await GetSpectrumConditionCacheEntryAsync(
                        overwhiteSpectrum.SpectrumCondition, cancellationToken).ConfigureAwait(false);

                    // The object reference is dropped and only the Oid is kept;
                    // ReAttachSpectrumConditionsFromCacheAsync later turns it back into an
                    // instance.
                    overwhiteSpectrum.SetSpectrumConditionForOverwhiteAndOverblack(newSpectrumCondition: null);
                    overwhiteSpectrum.SpectrumConditionsOid = cacheSpectrumCondition.Oid;

                    if (overwhiteSpectrum.OverblackSpectrum != null)
                    {
                        // The over-black spectrum gets the same Oid, so both spectra of the pair
                        // point at one condition.
                        overwhiteSpectrum.OverblackSpectrum.SpectrumConditionsOid = cacheSpectrumCondition.Oid;
                    }

                    // Cancellation is checked only after a spectrum has been fully rewritten, so
                    // no spectrum is left with its reference removed but without an Oid.
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
        }
    }

    protected async Task<SpectrumCondition> GetSpectrumConditionCacheEntryAsync(
        SpectrumCondition givenSpectrumCondition,
        CancellationToken cancellationToken)
    {
        // Records whether the semaphore was entered, so the finally block releases it only in that
        // case.
        bool waitSuccess = false;

        try
        {
            // Warum wir hier lock nutzen und nicht ConcurrentDictionary:
            //
            // Wir müssen sicherstellen, dass die Berechnung insgesamt serialisiert ist
            // d.h. nicht nur der Zugriff auf den Dictionary, sondern der Gesamtvorgang
            //
            // Wir müssen den SpectrumCondition (GetValue) prüfen, bei new ggf. den Wert speichern
            // den wir dann wieder via GetValue holen und verwenden.
            // Wir müssen sicherstellen, dass die Runtimeversion nicht während dem Zugriff
            // die Tabelle clear() ist
            waitSuccess = await semaphoreSlim.WaitAsync(TimeSpan.FromSeconds(30), cancellationToken)
                .ConfigureAwait(false);

            // After 30 seconds without entry, the caller's own instance is returned uncached, so
            // the caller goes on instead of blocking further.
            if (!waitSuccess)
            {
                Log.Error("Could not enter spectrum condition cache.");
                return givenSpectrumCondition;
            }

            try
            {
                // Criteria 1: Suche über Alle Spectrum Conditions
                foreach (var spectrumCondition in GetAllValues())
                {
                    // Value equality finds a cached condition with identical content even when its
                    // Oid differs, for example a freshly measured condition that matches a stored
                    // one.
                    if (spectrumCondition.ValueObjectEquals(givenSpectrumCondition))
                    {
                        // A matching entry whose row has been deleted is skipped, so a removed
                        // condition is not handed out again.
                        if (!await IsItemOutdatedAsync(spectrumCondition.Oid, cancellationToken).ConfigureAwait(false))
                        {
                            return spectrumCondition;
                        }
                    }
                }

                // Criteria 2: Suche über GUID (Falls Datensätze umhergereicht werden, aber der Cache noch initial ist)
                var sc = await GetValueAsync(givenSpectrumCondition.Oid, cancellationToken).ConfigureAwait(false);
                if (sc != null)
                {
                    return sc;
                }

                // Criteria 3: Upload of new Measurement, SpectrumCondition ist noch nicht persistiert, Speichern und dann
                // Datensatz von Repository abrufen (keine Objektreferenz von Repository holen, da dann die Instanzen ungleich sind)
                try
                {
                    sc = spectrumConditionFactory.Copy(givenSpectrumCondition);
                    await spectrumConditionRepository.SaveAsync(sc, cancellationToken).ConfigureAwait(false);

                    var read = await GetValueAsync(sc.Oid, cancellationToken).ConfigureAwait(false);
                    // If the saved row cannot be read back through the cache, the saved copy is
                    // returned, so the caller still gets the Oid that was just stored.
                    if (read == null)
                    {
                        Log.Error("Spectrum condition cache problem.");
                        return sc;
                    }

                    WriteLog(read);
                    return read;
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    // Any failure discards every cached entry and then falls through to return the
                    // caller's instance.
                    Clear();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                Clear();
            }

            // Reached only after a failure; the caller gets its own instance back, and its Oid may
            // not refer to a stored row.
            return givenSpectrumCondition;
        }
        finally
        {
            if (waitSuccess)
            {
                semaphoreSlim.Release();
            }
        }
    }

    private void WriteLog(SpectrumCondition spectrumCondition)
    {
        try
        {
            // Count is read inside the try as well, so a logging failure never breaks the lookup
            // that has just succeeded.
            Log.DebugFormat(
                "Added entry '{0}' ({1}) to spectrum condition cache. Currently it contains '{2}' elements.",
                spectrumCondition.GetDisplayName(), spectrumCondition.Oid, Count());
        }
        catch (Exception ex)
        {
            Log.Error(ex);
        }
    }

    /// <summary>
    /// Outdated means the repository has no row with this key: a count of 0 marks the entry as
    /// outdated, and any other count keeps it.
    /// </summary>
    protected override async Task<bool> IsItemOutdatedAsync(Guid key, CancellationToken cancellationToken)
    {
        // Spectrum condition cannot change, so the only way of being outdated is that it doesn't exist anymore
        return await spectrumConditionRepository.CountAsync(new FilterSet(key), cancellationToken)
            .ConfigureAwait(false) == 0;
    }

    protected override async Task<bool> IsCacheRefreshRequiredAsync(CancellationToken cancellationToken)
    {
        var status =
            await statusRepository.GetSingleAsync(StatusKey.SpectrumConditionCacheStatusGuid, cancellationToken)
                .ConfigureAwait(false);
        // A missing status row counts as an empty value and is compared with the stored status;
        // the stored status is updated when it differs.
        var statusValue = status?.StatusValue ?? "";
        if (statusValue == CacheStatus)
        {
            return false;
        }

        CacheStatus = statusValue;
        return true;
    }

    protected override async Task<SpectrumCondition> GetFreshValueAsync(Guid key,
        CancellationToken cancellationToken)
    {
        // Whatever the repository returns for the key becomes the cache value; the callers in this
        // class check the lookup result for null.
        var spectrumCondition = await spectrumConditionRepository.GetSingleAsync(key, cancellationToken)
            .ConfigureAwait(false);
        return spectrumCondition;
    }
}
