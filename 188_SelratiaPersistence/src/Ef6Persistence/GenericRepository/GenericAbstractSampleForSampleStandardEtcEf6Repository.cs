using System.Linq.Expressions;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.GenericContext;
using Selratia.Persistence.Ef6Persistence.Repositories;

namespace Selratia.Persistence.Ef6Persistence.GenericRepository;

/// <summary>
/// Base repository for samples, standards and similar types: after the main query it fetches
/// substrates, whitebases and breakdowns through the child repository, which loads nothing further.
/// </summary>
public abstract class GenericAbstractSampleForSampleStandardEtcEf6Repository<
    TEntity>(
    IEntityRepository<TEntity, Guid> entityRepository,
    GenericAbstractSampleForSubstrateAndWhitebaseEf6Repository<AbstractSample> genericAbstractSampleForSubstrateAndWhitebaseEf6Repository,
    ISpectrumConditionCache spectrumConditionCache,
    IReportSettingsRelationService<TEntity> reportSettingsRelationService,
    CounterIdEf6Repository counterIdEf6Repository,
    ICustomPropertyService customPropertyService, IUserDbConnection userDbConnection)
    : GenericAbstractSampleEf6Repository<TEntity>(
        entityRepository,
        spectrumConditionCache,
        reportSettingsRelationService,
        counterIdEf6Repository,
        customPropertyService, userDbConnection)
    where TEntity : AbstractSample
{

    /// <summary>
    /// die Unterklassen können Unterklassen diese Funktion überschreiben, aber sollen der Klasse hier aufrufen sofern die Belange nicht zum filterset gehören.
    /// das ist ein gutes Muster
    /// </summary>

    protected override async Task LoadSubEntitiesAsync(
        IColibriDbContext ctx,
        IEnumerable<TEntity> entities,
        CancellationToken cancellationToken)
    {
        // Without a filter set, all three kinds of children are loaded.
        await LoadSubEntitiesAsync(ctx, entities, false, false, false, cancellationToken)
            .ConfigureAwait(false);
    }
    protected override async Task LoadSubEntitiesAsync(
        IColibriDbContext ctx,
        IEnumerable<TEntity> entities,
        FilterSet filterSet,
        CancellationToken cancellationToken)
    {
        // During navigation the target of the navigation is loaded separately, so children are
        // skipped here.
        if (filterSet.ForNavigation)
        {
            /* 
             * die Unterklassen können Unterklassen diese Funktion überschreiben, aber sollen der Klasse hier aufrufen sofern die Belange nicht zum filterset gehören.
             * das ist ein gutes Muster, denn hier wird geprüft, ob FilterSet dabei ist, dann sollen die anderen Unterklassen sich zuständig fühlen und die wollen
             * diese Methode hier nicht aufrufen.
             * das ist ein gutes Muster, den in Unter-unterklassen kann evtl die Ladefunktion von einer anderen Klasse geladen werden.
             * deshalb sind hier Bedingungen für FilterSet-Typ und Bedingung für das Quellfilterset. Quell heißt Navigationsvorgang.
             * z. B. /Navigation/Standard ist ein solcher Vorgang. dort wird Standard angeschaut. Bei / //Navigation/Standard/Breakdowns
             * muss kein Breakdown angesehen werden, dafür kam der navigations vorgang ja her.
             */
            return;
        }
        await LoadSubEntitiesAsync(ctx,
            entities, false, false, false, cancellationToken).ConfigureAwait(false);
    }

    protected override async Task LoadSubEntitiesAsync(
        IColibriDbContext ctx,
        IEnumerable<TEntity> entities,
        SampleFilterSet filterSet,
        CancellationToken cancellationToken)
    {
        if (filterSet.ForNavigation)
        {
            /*
             * die Unterklassen können Unterklassen diese Funktion überschreiben, aber sollen der Klasse hier aufrufen sofern die Belange nicht zum filterset gehören.
             * das ist ein gutes Muster
             */
            return;
        }
        // The exclude flags from the caller decide which kinds of children are collected.
        await LoadSubEntitiesAsync(ctx,
            entities,
            filterSet.ExcludeSubstrate,
            filterSet.ExcludeWhitebase,
            filterSet.ExcludeBreakdowns,
            cancellationToken).ConfigureAwait(false);
    }

    private async Task LoadSubEntitiesAsync(
        IColibriDbContext ctx,
        IEnumerable<TEntity> entities,
        bool excludeSubstrate,
        bool excludeWhitebase,
        bool excludeBreakdowns,
        CancellationToken cancellationToken)
    {

        /* 
         * bei diesem repository sind Substrat Whitebase und Breakdowns dabei, 
         * denn das hier ist standard,
         * siehe auch repository nach der gleichen style wie hier
         */
        if (excludeSubstrate && excludeWhitebase && excludeBreakdowns) return;

        // All excludes are set to true so the child query does not load children of children.
        var filterSetSub = new SampleFilterSet
        {
            ExcludeSubstrate = true,
            ExcludeWhitebase = true,
            ExcludeBreakdowns = true
        }; // man muss nichts weiter angeben
        foreach (var entity in entities)
        {
            if (!excludeSubstrate)
            {
                // Only a Sample has a substrate; other entity types add no keys here.
                if (entity is Domain.DbEntities.SampleAggregate.Sample sample)
                {
                    if (sample.SubstrateOid.HasValue)
                    {
                        filterSetSub.AddPrimaryKeys(sample.SubstrateOid.Value);
                    }
                }
            }

            if (!excludeWhitebase)
            {
                if (entity is Standard standard)
                {
                    // A whitebase key goes into the same key list as the substrates, so one query
                    // fetches both kinds.
                    if (standard.WhitebaseOid != null)
                    {
                        /*
                         * wenn ein Whitebase einem Standard zugeordnet ist, dann muss det primary key
                         * in den filterset geschrieben weden, wo sonst das substrate drin wäre
                         */
                        filterSetSub.AddPrimaryKeys(standard.WhitebaseOid.Value);
                    }
                }
            }

            if (!excludeBreakdowns)
            {
                if (entity is Standard standard)
                {
                    // Assumes Breakdowns has already been loaded; only its Oids are collected for
                    // the child query.
                    foreach (var breakdown in standard.Breakdowns)
                    {
                        filterSetSub.AddPrimaryKeys(breakdown.Oid);
                    }
                }
            }
        }

        // When no keys are collected, no query is run. The result is not used: the fetched
        // children are presumably attached to the context and wired to their parents there.
        if (filterSetSub.PrimaryKeys != null && filterSetSub.PrimaryKeys.Count > 0)
        {
            await genericAbstractSampleForSubstrateAndWhitebaseEf6Repository
                .GetByFilterAsync(ctx, filterSetSub, cancellationToken)
                    .ConfigureAwait(false);
        }
    }

    protected override IList<Expression<Func<TEntity, object>>> GetIncludesForSolidRecipe()
    {
        return new List<Expression<Func<TEntity, object>>>();
    }

    protected override IList<Expression<Func<TEntity, object>>> GetIncludesForBreakDownNavigation()
    {
        return new List<Expression<Func<TEntity, object>>>();
    }

    protected override IList<Expression<Func<TEntity, object>>> GetIncludesForBreakdowns()
    {
        return new List<Expression<Func<TEntity, object>>>();
    }
}
