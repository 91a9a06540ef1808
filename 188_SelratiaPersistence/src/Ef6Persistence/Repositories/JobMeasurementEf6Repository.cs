/*
 * Queries, counts and saves JobMeasurement entities through the injected entity repository.
 * Filtered reads open their own ColibriDbContext on the read-only connection from
 * IUserDbConnection and pass it to an internal overload, which other code can call with a context
 * it already holds. A filter set becomes key predicates plus optional Or-joined job-sequence keys
 * and And-joined property type/value pairs. Full includes load evaluations with their limits,
 * data, metadata, color standard, recipe ingredients and properties. Saving a null or empty list
 * does nothing and returns 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using LinqKit;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.Context;
using Selratia.Domain.EntitySearchParameters;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{

    public class JobMeasurementEf6Repository : Ef6RepositoryBase<JobMeasurement>, IJobMeasurementRepository
    {
        /// <summary>
        /// This field is exposed through the CustomPropertyService override, so base-class code
        /// that reads that property gets this instance.
        /// </summary>
        private readonly ICustomPropertyService customPropertyService;
        private readonly IUserDbConnection userDbConnection;

        public JobMeasurementEf6Repository(IEntityRepository<JobMeasurement, Guid> entityRepository, ICustomPropertyService customPropertyService, IUserDbConnection userDbConnection) : base(entityRepository)
        {
            this.customPropertyService = customPropertyService;
            this.userDbConnection = userDbConnection;
        }

        protected override ICustomPropertyService CustomPropertyService
        {
            get { return customPropertyService; }
        }

        public async Task<IList<JobMeasurement>> GetByFilterAsync(JobMeasurementFilterSet filterSet, CancellationToken cancellationToken)
        {
            // The context lives only for this call and is disposed once the awaited query has
            // produced its list.
            using (IColibriDbContext ctx = new ColibriDbContext(userDbConnection.ReadonlyColibriDbConnection))
            {
                var jobMeasurements = await GetByFilterAsync(ctx, filterSet, cancellationToken).ConfigureAwait(false);
                return jobMeasurements;
            }
        }

        /// <summary>
        /// Marked internal so code in this assembly can run the query on a context it owns and
        /// disposes itself.
        /// </summary>
        internal async Task<IList<JobMeasurement>> GetByFilterAsync(IColibriDbContext ctx, JobMeasurementFilterSet filterSet, CancellationToken cancellationToken)
        {
            IList<JobMeasurement> jobMeasurements = await Repository.GetByFilterAsync<JobMeasurement>(cancellationToken, ctx, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), maxResults: filterSet.MaxResults).ConfigureAwait(false);
            return jobMeasurements;
        }

        public IList<JobMeasurement> GetByFilter(JobMeasurementFilterSet filter, CancellationToken cancellationToken)
        {
            return Task.Run(() => GetByFilterAsync(filter, cancellationToken), cancellationToken).Result;
        }

        protected override IList<Expression<Func<JobMeasurement, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
        {
            return GetPrimaryKeyExpressions<JobMeasurement>(filterSet);
        }

        /// <summary>
        /// For JobMeasurementFilterSet arguments this overload is chosen over the override, and its
        /// base. call skips this class's override to run the base implementation.
        /// </summary>
        private IList<Expression<Func<JobMeasurement, bool>>> GetPredicateExpression(JobMeasurementFilterSet filterSet, CancellationToken cancellationToken)
        {
            var predicates = base.GetPredicateExpression(filterSet, cancellationToken);
            // A measurement matches if its JobSequenceOid equals any of the listed keys.
            var landscapeKeysExpression = GetCollectionExpression(
                filterSet.AbstractJobSequenceKeys, 
                (current, abstractJobSequenceOid) => current.Or(entity => entity.JobSequenceOid == abstractJobSequenceOid));

            // Each pair requires some property with that type id and value, and the pairs are
            // joined by And. For example, with {(1,"A"),(2,"B")} a measurement needs both a type-1
            // property valued "A" and a type-2 property valued "B".
            var propertiesExpression = GetCollectionAndExpression(
                filterSet.PropertyTypeIds,
                (current, propertyTypeId) => current.And(jobMeasurement => 
                    jobMeasurement.Properties.Any(
                        property => property.PropertyTypeId == propertyTypeId.Key && 
                        property.PropertyValue == propertyTypeId.Value)));

            AttachToExpressionsAnd(ref predicates, landscapeKeysExpression, propertiesExpression);
            return predicates;
        }

        protected override Expression<Func<JobMeasurement, object>>[] GetIncludesFull()
        {
            // The first path chains Select so that EF6 loads each evaluation, its Limits, and each
            // limit's CustomAttribute.
            return new Expression<Func<JobMeasurement, object>>[]
            { 
                jm => jm.JobMeasurementEvaluations.Select(jme => jme.Limits.Select(l => l.CustomAttribute)), 
                jm => jm.JobMeasurementData,   
                jm => jm.JobMeasurementMetaData, 
                jm => jm.ColorStandard,
                jm => jm.MeasurementRecipe.Ingredients,
                jm => jm.Properties
            };
        }

        /// <summary>
        /// Counting goes through the repository without the read-only context that GetByFilterAsync
        /// opens.
        /// </summary>
        public async Task<int> CountAsync(JobMeasurementFilterSet filterSet, CancellationToken cancellationToken)
        {
            var count = await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
            return count;
        }

        public int Count(JobMeasurementFilterSet filterSet, CancellationToken cancellationToken)
        {
            return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
        }

        public override async Task<int> SaveAsync(JobMeasurement jobMeasurements, CancellationToken cancellationToken)
        {
            // The single item is wrapped in a list so it takes the list path, including that
            // path's empty check.
            var result = await SaveAsync(new List<JobMeasurement> { jobMeasurements }, cancellationToken).ConfigureAwait(false);
            return result;
        }

        public override async Task<int> SaveAsync(IList<JobMeasurement> jobMeasurements, CancellationToken cancellationToken)
        {
            // When there is nothing to save, this returns 0 without calling the base save.
            if (jobMeasurements == null || !jobMeasurements.Any())
            {
                return 0;
            }

            return await base.SaveAsync(jobMeasurements, cancellationToken).ConfigureAwait(false);
        }
    }
}
