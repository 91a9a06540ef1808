/*
 * Reads and writes sample entities through Entity Framework 6, adding derived-type loading and
 * sample-specific filtering on top of the generic repository base. Each read opens a read-only
 * context and queries with predicates and include paths built from a filter set. It then fills
 * sub-entities, report-settings relations and, unless excluded, custom properties, in that order,
 * while the context is still open. Saves run a preparation pass over every entity, save the
 * report-settings relations and then the entities, and finally reattach cached spectrum
 * conditions. Filter methods rewrite parts of the passed filter set, so callers see those changes
 * afterwards.
 */
using System.Collections.Concurrent;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Linq.Expressions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.Context;
using Selratia.Persistence.Ef6Persistence.Repositories;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.GenericRepository
{
    /// <summary>
    /// Abstract base for sample repositories; TEntity must derive from AbstractSample, and
    /// subclasses supply the include paths and sub-entity loading for their concrete type.
    /// </summary>
    public abstract class GenericAbstractSampleEf6Repository<TEntity> : Ef6RepositoryBase<TEntity>, IGenericSampleRepository<TEntity>
        where TEntity : AbstractSample
    {
        /// <summary>
        /// Used only around saves: applied to each entity before persisting and reattached to each
        /// entity afterwards.
        /// </summary>
        private readonly ISpectrumConditionCache spectrumConditionCache;
        /// <summary>
        /// Loads report-settings relations after every read and saves them before the entities
        /// themselves in SaveAsync.
        /// </summary>
        private readonly IReportSettingsRelationService<TEntity> abstractSampleReportSettingsRelationService;
        /// <summary>
        /// Source of the running counter that SetSampleIdIfNullAsync turns into a MyId for entities
        /// that have none.
        /// </summary>
        private readonly CounterIdEf6Repository counterIdEf6Repository;
        /// <summary>
        /// Supplies the read-only connection that every read method opens its own ColibriDbContext
        /// on.
        /// </summary>
        private readonly IUserDbConnection userDbConnection;
        private readonly ICustomPropertyService customPropertyService;
        /// <summary>
        /// Include paths used by GetIncludes only for non-navigation queries, together with the
        /// limits and breakdown paths below.
        /// </summary>
        protected abstract IList<Expression<Func<TEntity, object>>> GetIncludesForSolidRecipe();
        protected abstract IList<Expression<Func<TEntity, object>>> GetIncludesLimits();
        /// <summary>
        /// Added only when the filter asks for navigation data and also sets
        /// IncludeBreakDownForNavigation.
        /// </summary>
        protected abstract IList<Expression<Func<TEntity, object>>> GetIncludesForBreakDownNavigation();
        protected abstract IList<Expression<Func<TEntity, object>>> GetIncludesForBreakdowns();

        /// <summary>
        /// Called by GetSingleAsync and GetAllAsync, with no filter to narrow what is loaded.
        /// </summary>
        protected abstract Task LoadSubEntitiesAsync(
            IColibriDbContext ctx,
            IEnumerable<TEntity> entities,
            CancellationToken cancellationToken);

        /// <summary>
        /// Called by the FilterSet overload of GetByFilterAsync, after the main query and while its
        /// context is still open.
        /// </summary>
        protected abstract Task LoadSubEntitiesAsync(
            IColibriDbContext ctx,
            IEnumerable<TEntity> entities,
            FilterSet filterSet,
            CancellationToken cancellationToken);

        /// <summary>
        /// Called by the SampleFilterSet overload of GetByFilterAsync, so the implementation can
        /// load sub-entities according to sample-specific flags.
        /// </summary>
        protected abstract Task LoadSubEntitiesAsync(
            IColibriDbContext ctx,
            IEnumerable<TEntity> entities,
            SampleFilterSet filterSet,
            CancellationToken cancellationToken);

        protected GenericAbstractSampleEf6Repository(
            IEntityRepository<TEntity, Guid> entityRepository,
            ISpectrumConditionCache spectrumConditionCache,
            IReportSettingsRelationService<TEntity> abstractSampleReportSettingsRelationService,
            CounterIdEf6Repository counterIdEf6Repository,
            ICustomPropertyService customPropertyService,
            IUserDbConnection userDbConnection) : base(entityRepository)
        {
            this.spectrumConditionCache = spectrumConditionCache;
            this.abstractSampleReportSettingsRelationService = abstractSampleReportSettingsRelationService;
            this.counterIdEf6Repository = counterIdEf6Repository;
            this.customPropertyService = customPropertyService;
            this.userDbConnection = userDbConnection;
        }

        /// <summary>
        /// Exposes the injected custom property service to the base class, which uses it through
        /// this property.
        /// </summary>
        protected override ICustomPropertyService CustomPropertyService => customPropertyService;

        /// <summary>
        /// The context is disposed only after the awaited call returns, so all loading finishes
        /// before the connection closes.
        /// </summary>
        public virtual async Task<IList<TEntity>> GetByFilterAsync(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            using IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
            return await GetByFilterAsync(ctx, filterSet, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Lets a caller supply its own context, for example to share one context across several
        /// reads, while keeping the same loading order as the public overload.
        /// </summary>
        internal async Task<IList<TEntity>> GetByFilterAsync(IColibriDbContext ctx, SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The predicate builder also mutates filterSet (wildcard preparation, empty-Guid
            // removal, QuickSearch flag) before the includes are chosen.
            var entities = await Repository.GetByFilterAsync<TEntity>(
                cancellationToken,
                ctx,
                GetPredicateExpression(filterSet, cancellationToken),
                GetIncludes(filterSet),
                default,
                null,
                maxResults: filterSet.MaxResults).ConfigureAwait(false);

            // Sub-entities need the still-open ctx, so this runs before the context-free relation
            // and custom-property steps.
            await LoadSubEntitiesAsync(ctx, entities, filterSet, cancellationToken).ConfigureAwait(false);
            entities = await abstractSampleReportSettingsRelationService.LoadReportSettingsRelationAsync(entities, cancellationToken).ConfigureAwait(false);
            // ToList hands the service a list; ExcludePrivateCustomProperties is only consulted
            // when custom properties are loaded at all.
            if(!filterSet.ExcludeCustomProperties) entities = await customPropertyService.LoadCustomPropertiesAsync(entities.ToList(), filterSet.ExcludePrivateCustomProperties, cancellationToken).ConfigureAwait(false);

            return entities;
        }

        /// <summary>
        /// Blocking wrapper that runs the async read on the thread pool and waits on Result, so a
        /// failure surfaces wrapped in an AggregateException.
        /// </summary>
        public IList<TEntity> GetByFilter(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                return GetByFilterAsync(filterSet, cancellationToken);
            }, cancellationToken).Result;
        }

        /// <summary>
        /// Same flow as the SampleFilterSet read, but with the generic predicate, so only
        /// primary-key and name filtering apply.
        /// </summary>
        public override async Task<IList<TEntity>> GetByFilterAsync(FilterSet filterSet, CancellationToken cancellationToken)
        {
            using IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
            var entities = await Repository.GetByFilterAsync<TEntity>(
                cancellationToken,
                ctx,
                GetPredicateExpression(filterSet, cancellationToken),
                GetIncludes(filterSet),
                default,
                null,
                maxResults: filterSet.MaxResults).ConfigureAwait(false);

            await LoadSubEntitiesAsync(ctx, entities, filterSet, cancellationToken).ConfigureAwait(false);
            entities = await abstractSampleReportSettingsRelationService.LoadReportSettingsRelationAsync(entities, cancellationToken).ConfigureAwait(false);
            if (!filterSet.ExcludeCustomProperties) entities = await customPropertyService.LoadCustomPropertiesAsync(entities.ToList(), filterSet.ExcludePrivateCustomProperties, cancellationToken).ConfigureAwait(false);

            return entities;
        }

        /// <summary>
        /// Loads with the full include set, then wraps the single entity in a list so the batch
        /// sub-entity loader can be reused.
        /// </summary>
        public override async Task<TEntity> GetSingleAsync(Guid id, CancellationToken cancellationToken)
        {
            using IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
            var entity = await Repository.GetSingleAsync(cancellationToken, ctx, id, GetIncludesFull()).ConfigureAwait(false);

            await LoadSubEntitiesAsync(ctx, new List<TEntity> { entity }, cancellationToken).ConfigureAwait(false);
            entity = await abstractSampleReportSettingsRelationService.LoadReportSettingsRelationAsync(entity, cancellationToken).ConfigureAwait(false);
            // The false argument means private custom properties are not excluded for
            // single-entity reads.
            return await customPropertyService.LoadCustomPropertyAsync(entity, false, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Like GetSingleAsync, uses full includes and loads all custom properties, private ones
        /// included.
        /// </summary>
        public override async Task<IList<TEntity>> GetAllAsync(CancellationToken cancellationToken)
        {
            using IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection);
            var entities = await Repository.GetAllAsync(cancellationToken, ctx, GetIncludesFull()).ConfigureAwait(false);

            await LoadSubEntitiesAsync(ctx, entities, cancellationToken).ConfigureAwait(false);
            entities = await abstractSampleReportSettingsRelationService.LoadReportSettingsRelationAsync(entities, cancellationToken).ConfigureAwait(false);

            return await customPropertyService.LoadCustomPropertiesAsync(entities.ToList(), false, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Navigation queries get the lighter navigation paths; otherwise recipes, limits,
        /// breakdowns, optional measurements and folder links are all included. For example,
        /// ForNavigation false with ExcludeMeasurements true yields every non-navigation group
        /// except the measurement paths.
        /// </summary>
        protected virtual Expression<Func<TEntity, object>>[] GetIncludes(SampleFilterSet filterSet)
        {
            List<Expression<Func<TEntity, object>>> includes = new List<Expression<Func<TEntity, object>>>();
            if (filterSet.ForNavigation)
            {
                includes.AddRange(GetIncludesForNavigation());
                if (filterSet.IncludeBreakDownForNavigation)
                    includes.AddRange(GetIncludesForBreakDownNavigation());
            }
            else
            {
                includes.AddRange(GetIncludesForSolidRecipe());
                includes.AddRange(GetIncludesLimits());
                includes.AddRange(GetIncludesForBreakdowns());
                if (!filterSet.ExcludeMeasurements)
                {
                    includes.AddRange(GetIncludesForMeasurements());
                }
                includes.AddRange(GetIncludesForFolderSamples());
            }

            return includes.ToArray();
        }

        /// <summary>
        /// Each nested path is listed separately so EF6 loads every level, down to the spectrum
        /// conditions of both the over-white spectra and their over-black spectra.
        /// </summary>
        protected IList<Expression<Func<TEntity, object>>> GetIncludesForMeasurements()
        {
            var includes = new List<Expression<Func<TEntity, object>>>();

            includes.Add(s => s.Measurements);
            includes.Add(s => s.Measurements.Select(u => u.MeasurementExt));
            includes.Add(s => s.Measurements.Select(u => u.SpectraOverWhite));
            includes.Add(s => s.Measurements.Select(u => u.SpectraOverWhite.Select(v => v.SpectrumCondition)));
            includes.Add(s => s.Measurements.Select(u => u.SpectraOverWhite.Select(v => v.OverblackSpectrum)));
            includes.Add(s => s.Measurements.Select(u => u.SpectraOverWhite.Select(v => v.OverblackSpectrum.SpectrumCondition)));
            includes.Add(s => s.SharedBlob);

            return includes;
        }

        /// <summary>
        /// Folder links are needed by folder and user-group filtering and by callers inspecting
        /// folder membership.
        /// </summary>
        protected IList<Expression<Func<TEntity, object>>> GetIncludesForFolderSamples()
        {
            var includes = new List<Expression<Func<TEntity, object>>>();

            includes.Add(s => s.FolderSamples);

            return includes;
        }

        /// <summary>
        /// Generic filters never use quick search here; the flag is always false.
        /// </summary>
        protected override IList<Expression<Func<TEntity, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return GetPredicateExpression(filterSet, false, cancellationToken);
        }

        /// <summary>
        /// Empty Guids are stripped from the filter before the key and name expressions are built
        /// from it.
        /// </summary>
        protected override IList<Expression<Func<TEntity, bool>>> GetPredicateExpression(FilterSet filterSet, bool quickSearch, CancellationToken cancellationToken)
        {
            RemoveEmptyGuids(filterSet);
            var list = GetPrimaryKeyAndNameExpressions<TEntity>(filterSet, quickSearch);
            return list;
        }

        /// <summary>
        /// Builds one OR expression that matches an entity linked to any of the requested folder
        /// keys, and passes it to the base as an extra filter.
        /// </summary>
        protected override IList<Expression<Func<TEntity, bool>>> GetPredicateExpressionFolderPk<T>(FolderPkFilterSet filterSet, bool filterSetQuickSearch, CancellationToken cancellationToken)
        {
            var folderPkFilterExpression = GetCollectionExpression(filterSet.FolderPk, (current, folderPkQuery) =>
            {
                return current.Or(entity => entity.FolderSamples.Any(folder => folder.FolderOid == folderPkQuery));
            });

            var folderFilter = new List<Expression<Func<TEntity, bool>>> { folderPkFilterExpression };

            return base.GetPredicateExpressionFolderPk<T>(filterSet, filterSetQuickSearch, folderFilter, cancellationToken);
        }
        
        /// <summary>
        /// Combines every sample filter into a list of predicates that the repository ANDs
        /// together. Absent optional bounds become always-true predicates, so they have no effect
        /// on the result.
        /// </summary>
        protected virtual IList<Expression<Func<TEntity, bool>>> GetPredicateExpression(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            // Wildcard preparation must happen before the null check below, because it replaces
            // SampleIds on the filter set.
            filterSet.SampleIds = PrepareWildcardSearch(filterSet.SampleIds);
            RemoveEmptyGuids(filterSet);

            // Quick search stays on only when it was requested and at least one of PrimaryKeys,
            // Names or SampleIds is given; the result is written back into the caller's filter
            // set.
            var quickSearch = (filterSet.PrimaryKeys != null || filterSet.Names != null || filterSet.SampleIds != null) && filterSet.QuickSearch;

            filterSet.QuickSearch = quickSearch;

            var list = GetPredicateExpression(filterSet, filterSet.QuickSearch, cancellationToken);

            var folderPkFilterExpression = GetCollectionExpression(filterSet.FolderPk, (current, folderPkQuery) =>
            {
                return current.Or(entity => entity.FolderSamples.Any(folder => folder.FolderOid == folderPkQuery));
            });

            // With WildcardSearch, each code is matched as a SQL PATINDEX pattern against MyId,
            // and a result above zero means the pattern was found; otherwise MyId must equal a
            // code exactly.
            var sampleCodeFilterExpression = filterSet.WildcardSearch
                ? GetCollectionExpression(filterSet.SampleIds, (current, sampleCodeQuery) =>
                {
                    return current.Or(entity => SqlFunctions.PatIndex(sampleCodeQuery, entity.MyId) > 0);
                }, filterSet.QuickSearch)
                : GetCollectionExpression(filterSet.SampleIds, (current, sampleCodeQuery) =>
                {
                    return current.Or(entity => entity.MyId == sampleCodeQuery);
                }, filterSet.QuickSearch);
            
            var statusFilterExpression = GetCollectionExpression(filterSet.Status, (current, statusQuery) =>
            {
                // Both sides are cast to int? so the entity's status can be compared with the
                // query value in the translated SQL.
                return current.Or(entity => (int?)entity.Status == (int?)statusQuery);
            }, false);
            
            var ingredientsFilterExpression = GetCollectionExpression(filterSet.IngredientPks, (current, ingredientQuery) =>
            {
                return current.Or(entity => (entity as Sample).IngredientCalibration.Any(j => j.IngredientOid == ingredientQuery));
            }, false);

            // Keeps entities whose squared distance from the filter's L, a and b is at most DeltaE
            // squared. Example: filter (50, 10, 0) with DeltaE 5 and entity (53, 14, 0) gives 9 +
            // 16 + 0 = 25, which is not above 25, so the entity passes.
            var deltaEFilterExpression = (filterSet.L != null && filterSet.a != null && filterSet.b != null && filterSet.DeltaE != null)
                ? (Expression<Func<TEntity, bool>>)(entity => entity.L != null && entity.a != null && entity.b != null
                    && Math.Pow((entity.L - filterSet.L) ?? 0.0, 2) + Math.Pow((entity.a - filterSet.a) ?? 0.0, 2) + Math.Pow((entity.b - filterSet.b) ?? 0.0, 2) <= Math.Pow((double)filterSet.DeltaE, 2))
                : (Expression<Func<TEntity, bool>>)PredicateBuilder.New<TEntity>(true);

            // The bounds are strict, and an entity with a null value is excluded whenever that
            // bound is set.
            var maxL = filterSet.MaxL != null ? (Expression<Func<TEntity, bool>>)(entity => entity.L != null && entity.L < filterSet.MaxL) : (Expression<Func<TEntity, bool>>)PredicateBuilder.New<TEntity>(true);
            var minL = filterSet.MinL != null ? (Expression<Func<TEntity, bool>>)(entity => entity.L != null && entity.L > filterSet.MinL) : (Expression<Func<TEntity, bool>>)PredicateBuilder.New<TEntity>(true);
            var maxA = filterSet.MaxA != null ? (Expression<Func<TEntity, bool>>)(entity => entity.a != null && entity.a < filterSet.MaxA) : (Expression<Func<TEntity, bool>>)PredicateBuilder.New<TEntity>(true);
            var minA = filterSet.MinA != null ? (Expression<Func<TEntity, bool>>)(entity => entity.a != null && entity.a > filterSet.MinA) : (Expression<Func<TEntity, bool>>)PredicateBuilder.New<TEntity>(true);
            var maxB = filterSet.MaxB != null ? (Expression<Func<TEntity, bool>>)(entity => entity.b != null && entity.b < filterSet.MaxB) : (Expression<Func<TEntity, bool>>)PredicateBuilder.New<TEntity>(true);
            var minB = filterSet.MinB != null ? (Expression<Func<TEntity, bool>>)(entity => entity.b != null && entity.b > filterSet.MinB) : (Expression<Func<TEntity, bool>>)PredicateBuilder.New<TEntity>(true);

            var geometryTypeFilterExpression = GetCollectionExpression(filterSet.GeometryTypes, (current, geometryTypeQuery) =>
            {
                return current.Or(entity => entity
                    .Measurements.Any(m => m.SpectraOverWhite.Any(s => s.SpectrumCondition.Geometry == geometryTypeQuery)));
            }, false);

            var specularTypeFilterExpression = GetCollectionExpression(filterSet.SpecularTypes, (current, specularTypeQuery) =>
            {
                return current.Or(entity => entity
                    .Measurements.Any(m => m.SpectraOverWhite.Any(s => s.SpectrumCondition.Specular == specularTypeQuery)));
            }, false);

            // Starts from group membership through the entity's own folders; result-based matches
            // are OR-ed in below.
            var allUserGroupsFilterExpression = GetCollectionExpression(filterSet.UserGroups, GetUserGroupWhereClause());

            if (!filterSet.ExcludeSamplesInResults)
            // Another version's sample types, mapped by meaning: Batch = physical (Real), its Standard = the predicted sample these results hold, AuxStandard = Standard, CalibrationStandard = Calibration.
            {
                // A null SampleTypes list counts as every type, so all three result-based group
                // matches are added.
                if (filterSet.SampleTypes == null || filterSet.SampleTypes.Contains((int)SAMPLE_TYPE.Real))
                {
                    var batchhUserGroupsFilterExpression = GetCollectionExpression(filterSet.UserGroups, (current, userGroupOid) =>
                    {
                        return current.Or(sample => (sample as Sample).PhysicalResults.Any(result => result.Folder.UserGroupFolder.Any(userGroupFolder => userGroupFolder.ColibriUserGroupOid == userGroupOid)));
                    });

                    AttachToExpressionOr(ref allUserGroupsFilterExpression, batchhUserGroupsFilterExpression);
                }

                if (filterSet.SampleTypes == null || filterSet.SampleTypes.Contains((int)SAMPLE_TYPE.Predicted))
                {
                    var batchhUserGroupsFilterExpression = GetCollectionExpression(filterSet.UserGroups, (current, userGroupOid) =>
                    {
                        return current.Or(sample => (sample as Sample).PredictedResults.Any(result => result.Folder.UserGroupFolder.Any(userGroupFolder => userGroupFolder.ColibriUserGroupOid == userGroupOid)));
                    });

                    AttachToExpressionOr(ref allUserGroupsFilterExpression, batchhUserGroupsFilterExpression);
                }
                // Standard-side results are matched when either Standard or Calibration is
                // requested.
                if (filterSet.SampleTypes == null || filterSet.SampleTypes.Contains((int)SAMPLE_TYPE.Standard) || filterSet.SampleTypes.Contains((int)SAMPLE_TYPE.Calibration))
                {
                    var standardUserGroupsFilterExpression = GetCollectionExpression(filterSet.UserGroups, (current, userGroupOid) =>
                    {
                        return current.Or(sample => (sample as Standard).StandardResults.Any(result => result.Folder.UserGroupFolder.Any(userGroupFolder => userGroupFolder.ColibriUserGroupOid == userGroupOid)));
                    });

                    AttachToExpressionOr(ref allUserGroupsFilterExpression, standardUserGroupsFilterExpression);
                }
            }
            

            // Both bounds stay 0.0 unless both Contrast and DeltaContrast are given, and in that
            // case they are never used.
            double contrastLower = 0.0;
            double contrastUpper = 0.0;
            if (filterSet.Contrast != null && filterSet.DeltaContrast != null)
            {
                // Abs makes the sign of DeltaContrast irrelevant: Contrast 40 with DeltaContrast
                // -3 gives the inclusive range 37 to 43.
                contrastLower = (double)filterSet.Contrast - Math.Abs((double)filterSet.DeltaContrast);
                contrastUpper = (double)filterSet.Contrast + Math.Abs((double)filterSet.DeltaContrast);
            }

            var contrastRange = (filterSet.Contrast != null && filterSet.DeltaContrast != null)
                ? (Expression<Func<TEntity, bool>>)(entity => entity.Contrast != null && contrastLower <= entity.Contrast && entity.Contrast <= contrastUpper)
                : (Expression<Func<TEntity, bool>>)LinqKit.PredicateBuilder.New<TEntity>(true);

            var sampleTypeFilterExpression = GetCollectionExpression(filterSet.SampleTypes, (current, sampleTypeQuery) =>
            {
                return current.Or(entity => entity.SampleType == sampleTypeQuery);
            }, false);

            // Matches Standard entities whose breakdowns reference any of the given fulltone
            // sample keys.
            var fulltoneFilterExpression = GetCollectionExpression(filterSet.FulltonePks, (current, fulltoneQuery) =>
            {
                return current.Or(sample => (sample as Standard).Breakdowns.Any(b => b.FulltoneSampleOid == fulltoneQuery));
            });

            // Before is inclusive and After is strict; a null ModificationDate fails either bound
            // when it is set.
            var modificationDateBefore = filterSet.ModificationDateBefore != null ? (Expression<Func<TEntity, bool>>)(sample => (sample.ModificationDate != null && sample.ModificationDate <= filterSet.ModificationDateBefore)) : (Expression<Func<TEntity, bool>>)PredicateBuilder.New<TEntity>(true);
            var modificationDateAfter = filterSet.ModificationDateAfter != null ? (Expression<Func<TEntity, bool>>)(sample => (sample.ModificationDate != null && sample.ModificationDate > filterSet.ModificationDateAfter)) : (Expression<Func<TEntity, bool>>)PredicateBuilder.New<TEntity>(true);
            // CreationDate is lifted to DateTime? so it can be compared with the nullable filter
            // value.
            var creationDateBefore = filterSet.CreationDateBefore != null ? (Expression<Func<TEntity, bool>>)(sample => (DateTime?)sample.CreationDate <= filterSet.CreationDateBefore) : (Expression<Func<TEntity, bool>>)PredicateBuilder.New<TEntity>(true);
            var creationDateAfter = filterSet.CreationDateAfter != null ? (Expression<Func<TEntity, bool>>)(sample => (DateTime?)sample.CreationDate > filterSet.CreationDateAfter) : (Expression<Func<TEntity, bool>>)PredicateBuilder.New<TEntity>(true);

            // In quick search the sample-code match is OR-ed with the key and name expressions, so
            // a hit on any of them is enough; otherwise it narrows them.
            if (quickSearch)
            {
                AttachToExpressionsOr(ref list, sampleCodeFilterExpression);
            }
            else
            {
                AttachToExpressionsAnd(ref list, sampleCodeFilterExpression);
            }

            // Every remaining filter narrows the result; absent ones contribute always-true
            // predicates.
            AttachToExpressionsAnd(ref list,
                statusFilterExpression,
                ingredientsFilterExpression,
                deltaEFilterExpression, maxL, minL, maxA, minA, maxB, minB,
                allUserGroupsFilterExpression,
                contrastRange,
                sampleTypeFilterExpression,
                fulltoneFilterExpression,
                modificationDateBefore, modificationDateAfter, creationDateBefore, creationDateAfter,
                folderPkFilterExpression,
                geometryTypeFilterExpression,
                specularTypeFilterExpression);

            return list;
        }

        /// <summary>
        /// Returns the accumulator that ORs in one group key per call; virtual so subclasses can
        /// change how folder-based group membership is matched.
        /// </summary>
        protected virtual Func<System.Linq.Expressions.Expression<Func<TEntity, bool>>, Guid, System.Linq.Expressions.Expression<Func<TEntity, bool>>> GetUserGroupWhereClause()
        {
            return (current, userGroupOid) =>
            {
                return current.Or(sample => sample.FolderSamples.Any(folder => folder.Folder.UserGroupFolder.Any(userGroupFolder => userGroupFolder.ColibriUserGroupOid == userGroupOid)));
            };
        }

        /// <summary>
        /// Blocking wrapper over CountAsync on the thread pool, with the same AggregateException
        /// behaviour as GetByFilter.
        /// </summary>
        public int Count(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                return CountAsync(filterSet, cancellationToken);
            }, cancellationToken).Result;
        }

        /// <summary>
        /// Counts with the same predicates as the filtered read, but MaxResults and includes play
        /// no part, so the count can exceed what GetByFilterAsync returns.
        /// </summary>
        public async Task<int> CountAsync(SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// Blocking wrapper over SaveAsync for a list.
        /// </summary>
        public override int Save(IList<TEntity> entities, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                return SaveAsync(entities, cancellationToken);
            }, cancellationToken).Result;
        }

        public override int Save(TEntity entity, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                return SaveAsync(entity, cancellationToken);
            }, cancellationToken).Result;
        }

        /// <summary>
        /// Routes a single entity through the list overload so it gets the same preparation and
        /// post-save steps.
        /// </summary>
        public override async Task<int> SaveAsync(TEntity entity, CancellationToken cancellationToken)
        {
            return await SaveAsync(new TEntity[] { entity }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns relation-save count plus entity-save count. The post-save reattachment runs only
        /// if both saves complete without throwing.
        /// </summary>
        public override async Task<int> SaveAsync(IList<TEntity> entities, CancellationToken cancellationToken)
        {
            await PrepareForSavingAsync(entities, cancellationToken).ConfigureAwait(false);

            var reportSettingRelationSaveResult = await abstractSampleReportSettingsRelationService.SaveReportSettingRelationsDictionaryAsync(entities, cancellationToken).ConfigureAwait(false);
            var saveResult = reportSettingRelationSaveResult + await base.SaveAsync(entities, cancellationToken).ConfigureAwait(false);

            await PostSavingOperationsAsync(entities, cancellationToken).ConfigureAwait(false);
            return saveResult;
        }

        /// <summary>
        /// Entities are processed one at a time, and each awaits its cache step before its local
        /// changes. The returned value is always true.
        /// </summary>
        private async Task<bool> PrepareForSavingAsync(IList<TEntity> entities, CancellationToken cancellationToken)
        {
            foreach (TEntity abstractSample in entities)
            {
                await spectrumConditionCache.ApplySpectrumConditionsCacheAsync(abstractSample, cancellationToken).ConfigureAwait(false);
                RemoveSolidRecipes(abstractSample);
                RemoveReferenceToSubstrate(abstractSample);
                // Ids are assigned last, after the graph has been trimmed for saving.
                await SetSampleIdIfNullAsync(abstractSample, cancellationToken).ConfigureAwait(false);
            }

            return true;
        }

        /// <summary>
        /// Reattaches cached spectrum conditions to each saved entity once the save has completed.
        /// </summary>
        private async Task<bool> PostSavingOperationsAsync(IList<TEntity> entities, CancellationToken cancellationToken)
        {
            foreach (var entity in entities)
            {
                await spectrumConditionCache.ReAttachSpectrumConditionsFromCacheAsync(entity, cancellationToken).ConfigureAwait(false);
            }

            return true;
        }

        /// <summary>
        /// Only Sample entities are touched, and ink-match samples keep all their solid recipes.
        /// </summary>
        internal void RemoveSolidRecipes(TEntity entity)
        {
            if (entity is not Sample sample)
                return;

            if (sample.IsInkMatch())
                return;

            // ToArray snapshots the matches first, because removing from SolidRecipes while
            // enumerating it would throw.
            foreach (var solidRecipe in sample.SolidRecipes.Where(sr => sr.GetIngredientType() == IngredientType.Water || sr.GetIngredientType() == IngredientType.Solid).ToArray())
            {
                sample.SolidRecipes.Remove(solidRecipe);
            }
        }

        /// <summary>
        /// Clears the reference on the passed instance itself, so the caller's object has no
        /// Substrate after saving.
        /// </summary>
        internal void RemoveReferenceToSubstrate(TEntity entity)
        {
            if (entity is not Sample sample)
                return;

            sample.Substrate = null;
        }

        /// <summary>
        /// Only a null MyId triggers numbering, so an existing value, even an empty string, is
        /// kept.
        /// </summary>
        internal async Task SetSampleIdIfNullAsync(TEntity entity, CancellationToken ct = default)
        {
            if (entity is null)
                return;

            if (entity.MyId is not null)
                return;

            // The counter is fetched and advanced in one call; for example, a returned 1042 gives
            // MyId "1042".
            int lastRecordCount = await counterIdEf6Repository.GetAndUpdateSampleIdAsync(ct).ConfigureAwait(false);

            entity.MyId = lastRecordCount.ToString();
        }
    }
}
