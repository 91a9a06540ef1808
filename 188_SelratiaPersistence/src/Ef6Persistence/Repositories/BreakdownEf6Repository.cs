/*
 * Serves Breakdown entities by plugging into the generic sample repository's hooks. The full
 * include set is taken only from the measurement includes. The recipe, limit, breakdown-navigation
 * and breakdown include lists are empty, and all three sub-entity loaders finish at once without
 * querying. A generic filter set is first passed through RemoveEmptyGuids and then turned into
 * primary-key and name predicates.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.GenericRepository;

#pragma warning disable IDE0130
namespace Selratia.Persistence.Ef6Persistence.Repositories
#pragma warning restore IDE0130
{
    public class BreakdownEf6Repository : GenericAbstractSampleEf6Repository<Breakdown>, IBreakdownRepository
    {
        /// <summary>
        /// Every dependency goes to the base constructor unchanged, and this class keeps no state
        /// of its own.
        /// </summary>
        public BreakdownEf6Repository(IEntityRepository<Breakdown, Guid> entityRepository, 
            ISpectrumConditionCache spectrumConditionCache, 
            IReportSettingsRelationService<Breakdown> reportSettingsRelationService,
            CounterIdEf6Repository counterIdEf6Repository,
            ICustomPropertyService customPropertyService,
            IUserDbConnection userDbConnection) 
            :
            base(entityRepository, spectrumConditionCache, reportSettingsRelationService, counterIdEf6Repository, customPropertyService, userDbConnection)
        {
        }

        /// <summary>
        /// Collecting into a list before converting lets more include groups be appended to the
        /// measurement ones. The override must still return an array.
        /// </summary>
        protected override Expression<Func<Breakdown, object>>[] GetIncludesFull()
        {
            var includesFull = new List<Expression<Func<Breakdown, object>>>();
            includesFull.AddRange(GetIncludesForMeasurements());
            return includesFull.ToArray();
        }

        /// <summary>
        /// An empty list adds no includes for this group, so a query built from it loads nothing
        /// extra through solid-recipe navigations.
        /// </summary>
        protected override IList<Expression<Func<Breakdown, object>>> GetIncludesForSolidRecipe()
        {
            return new List<Expression<Func<Breakdown, object>>>
            {
            };
        }

        /// <summary>
        /// Empty, so no limit navigations are included.
        /// </summary>
        protected override IList<Expression<Func<Breakdown, object>>> GetIncludesLimits()
        {
            return new List<Expression<Func<Breakdown, object>>>
            {
            };
        }

        /// <summary>
        /// Empty, so no breakdown-navigation paths are included.
        /// </summary>
        protected override IList<Expression<Func<Breakdown, object>>> GetIncludesForBreakDownNavigation()
        {
            return new List<Expression<Func<Breakdown, object>>>
            {
            };
        }

        /// <summary>
        /// Empty, so no breakdown includes are added.
        /// </summary>
        protected override  IList<Expression<Func<Breakdown, object>>>GetIncludesForBreakdowns()
        {
            return new List<Expression<Func<Breakdown, object>>>();
        }

        protected override IList<Expression<Func<Breakdown, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            // The filter set is changed in place before predicates are built from it, so
            // GetPrimaryKeyAndNameExpressions sees the set as RemoveEmptyGuids left it.
            RemoveEmptyGuids(filterSet);
            return GetPrimaryKeyAndNameExpressions<Breakdown>(filterSet);
        }

        /// <summary>
        /// Each overload returns an already completed task, so callers that await the sub-entity
        /// load carry on at once with the entities unchanged.
        /// </summary>
        protected override Task LoadSubEntitiesAsync(IColibriDbContext ctx, IEnumerable<Breakdown> entities, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        protected override Task LoadSubEntitiesAsync(IColibriDbContext ctx, IEnumerable<Breakdown> entities, FilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        protected override Task LoadSubEntitiesAsync(IColibriDbContext ctx, IEnumerable<Breakdown> entities, SampleFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }


    }
}
