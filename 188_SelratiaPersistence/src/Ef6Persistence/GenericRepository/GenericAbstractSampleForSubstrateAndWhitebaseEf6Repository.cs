/*
 * Two sample repositories built on GenericAbstractSampleEf6Repository. The first handles any
 * AbstractSample and is the repository the standard repository queries by collected primary keys
 * to fetch substrates, whitebases and breakdowns. It includes only measurements and folder samples
 * and contributes no other include paths. Its LoadSubEntitiesAsync overrides do nothing, so
 * entities fetched through it get no further sub-entity loading from these hooks. The second
 * handles Sample subtypes: it inherits the standard repository's sub-entity loading, adds
 * SolidRecipes and Breakdowns includes, and extends the base predicates with a substrate-oid
 * filter that may be split into several expressions.
 */
using System.Data.Entity.Core;
using System.Linq.Expressions;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.GenericContext;
using Selratia.Persistence.Ef6Persistence.Repositories;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.GenericRepository;


public class GenericAbstractSampleForSubstrateAndWhitebaseEf6Repository<
    TEntity>(
        IEntityRepository<TEntity, Guid> entityRepository,
        ISpectrumConditionCache spectrumConditionCache,
        IReportSettingsRelationService<TEntity> reportSettingsRelationService,
        CounterIdEf6Repository counterIdEf6Repository,
        ICustomPropertyService customPropertyService,
        IUserDbConnection userDbConnection)
    : GenericAbstractSampleEf6Repository<TEntity>(
        entityRepository,
        spectrumConditionCache,
        reportSettingsRelationService,
        counterIdEf6Repository,
        customPropertyService,
        userDbConnection)
    where TEntity : AbstractSample
{

    /// <summary>
    /// Full loading for this repository consists only of the measurement and folder-sample include
    /// paths, concatenated into one array.
    /// </summary>
    protected override Expression<Func<TEntity, object>>[] GetIncludesFull()
    {
        var navigationPropertiesNoTracking = new List<Expression<Func<TEntity, object>>>();

        navigationPropertiesNoTracking.AddRange(GetIncludesForMeasurements());
        navigationPropertiesNoTracking.AddRange(GetIncludesForFolderSamples());

        return navigationPropertiesNoTracking.ToArray();
    }

    /// <summary>
    /// Each include group from here down returns a new empty list, so these groups add no
    /// eager-loaded navigation properties for entities read through this repository.
    /// </summary>
    protected override IList<Expression<Func<TEntity, object>>> GetIncludesForSolidRecipe()
    {
        return new List<Expression<Func<TEntity, object>>>();
    }

    protected override IList<Expression<Func<TEntity, object>>> GetIncludesLimits()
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

    /// <summary>
    /// somit entfällt abstract sample und sample für substrate und folder
    /// </summary>
    protected override async Task LoadSubEntitiesAsync(
        IColibriDbContext ctx,
        IEnumerable<TEntity> entities,
        CancellationToken cancellationToken)
    {
        /*
         * kein FilterSet vorhanden 
         * => keine Zusatzinfos laden
         */
    }


    /// <summary>
    /// As with the overload that has no filter set, a plain FilterSet triggers no additional
    /// loading.
    /// </summary>
    protected override async Task LoadSubEntitiesAsync(IColibriDbContext ctx,
                                                        IEnumerable<TEntity> entities,
                                                        Domain.EntitySearchParameters.FilterSet filterSet,
                                                        CancellationToken cancellationToken)
    {
    }

    protected override async Task LoadSubEntitiesAsync(IColibriDbContext ctx,
                                                        IEnumerable<TEntity> entities,
                                                        Domain.EntitySearchParameters.SampleFilterSet filterSet,
                                                        CancellationToken cancellationToken)
    {
        /*
         * wird dieser repository für Substrate, Whitebases, Breakdowns oder das Breakdown-Navigat aufgerufen,
         * dann muss für die Hauptform noch nichts geladen werden, denn das Kind wird von seiten des Elternteils 
         * geladen, z.B. substratneue Suche => die gefundenen Substrate werden samt whitebases und Breakdowns geholt
         * also allgemein brauchen Substrate, Whitebases etc. unter diesem Repository keine Unterobjekte geladen zu werden.
         * Folderproben werden bereits mitgeholt, da die nötige Information im FilterSet(SampleAsFolder) dafür ist
         * Wenn Sample, dann sollte nicht aufgerufen werden.
         */
    }
}

/// <summary>
/// Sample repository that reuses the standard repository's sub-entity loading. Substrates,
/// whitebases and breakdowns of loaded samples are fetched through the substrate-and-whitebase
/// repository passed in, subject to the filter set's exclude flags.
/// </summary>
public abstract class GenericSampleEf6Repository<TEntity>(
    IEntityRepository<TEntity, Guid> entityRepository,
    GenericAbstractSampleForSubstrateAndWhitebaseEf6Repository<AbstractSample> genericAbstractSampleForSubstrateAndWhitebaseEf6Repository,
    ISpectrumConditionCache spectrumConditionCache,
    IReportSettingsRelationService<TEntity> reportSettingsRelationService,
    CounterIdEf6Repository counterIdEf6Repository,
    ICustomPropertyService customPropertyService,
    IUserDbConnection userDbConnection)
    : GenericAbstractSampleForSampleStandardEtcEf6Repository<TEntity>(
        entityRepository,
        genericAbstractSampleForSubstrateAndWhitebaseEf6Repository,
        spectrumConditionCache,
        reportSettingsRelationService,
        counterIdEf6Repository,
        customPropertyService,
        userDbConnection)
    where TEntity : Sample
{



    /// <summary>
    /// Builds a fresh list on each call, so a caller that adds to the result does not change what
    /// later calls return.
    /// </summary>
    protected IList<Expression<Func<TEntity, object>>> GetIncludesSolidRecipe()
    {
        var navigationPropertiesNoTracking = new List<Expression<Func<TEntity, object>>>();
        navigationPropertiesNoTracking.Add(s => s.SolidRecipes);

        return navigationPropertiesNoTracking;
    }


    protected IList<Expression<Func<TEntity, object>>> GetIncludesBreakdowns()
    {
        var navigationPropertiesNoTracking = new List<Expression<Func<TEntity, object>>>();
        navigationPropertiesNoTracking.Add(s => s.Breakdowns);

        return navigationPropertiesNoTracking;
    }


    protected override IList<Expression<Func<TEntity, object>>> GetIncludesForSolidRecipe()
    {
        return GetIncludesSolidRecipe();
    }



    /// <summary>
    /// Breakdown navigation and the breakdowns group share the same single Breakdowns include path.
    /// </summary>
    protected override IList<Expression<Func<TEntity, object>>> GetIncludesForBreakDownNavigation()
    {
        return GetIncludesBreakdowns();
    }

    protected override IList<Expression<Func<TEntity, object>>> GetIncludesForBreakdowns()
    {
        return GetIncludesBreakdowns();
    }


    protected override IList<Expression<Func<TEntity, bool>>>
        GetPredicateExpression(
            SampleFilterSet filterSet,
            CancellationToken cancellationToken)
    {

        // Base predicates come first. This list may already hold more than one expression, which
        // matters for the split check below.
        var filterOpionsExprsearch = base.GetPredicateExpression(filterSet, cancellationToken);

        // wenn substratePks angegeben, dann den lader expression leermachen , damit im rest weitergefiltert wird
        var expr1 = filterSet.SubstratePk == null
            ? PredicateBuilder.New<TEntity>(true)
            : PredicateBuilder.New<TEntity>(false);
        // expr1 seeds the OR chain. With no SubstratePk it is LinqKit's always-true predicate, so
        // substrate oids do not restrict the query. With keys it starts false, so a sample matches
        // only if its SubstrateOid equals one of the listed oids. This lambda adds one such
        // comparison per oid.
        Func<Expression<Func<TEntity, bool>>, Guid, Expression<Func<TEntity, bool>>> method = (current, substrateOid) =>
        {
            return current.Or(sample => sample.SubstrateOid != null && sample.SubstrateOid == substrateOid);
        };

        // SubstratePk and the lambda go to the shared splitter with 200 as the split size. The
        // code below relies on at least one expression coming back and treats a count above one as
        // a split.
        var substratePks = Ef6RepositoryBase<TEntity>.GetSplitExpressions<Guid, TEntity>(expr1, filterSet.SubstratePk, method, 200);



        // Only one side may be split. Each result is joined with a single expression taken from
        // the other list, so two split lists have no defined pairing and the method throws
        // instead.
        if (filterOpionsExprsearch.Count > 1 && substratePks.Count > 1)
        {
            throw new EntityCommandExecutionException(
                "Combined query with both of primary keys and substrate oids split is not supported");
        }

        IList<Expression<Func<TEntity, bool>>> result;
        // If the substrate oids were split, the substrate expressions become the result and are
        // combined through AttachToExpressionsAnd with the single base predicate at index 0.
        // Otherwise the base list is the result and the single substrate expression is combined
        // with it.
        if (substratePks.Count > 1)
        {
            result = substratePks;

            AttachToExpressionsAnd(ref result, filterOpionsExprsearch[0]);
        }
        else
        {
            result = filterOpionsExprsearch;

            AttachToExpressionsAnd(ref result, substratePks[0]);
        }

        return result;
    }
}
