/*
 * Loads JobSequence rows filtered by key and by colour-quality oid, together with a deep include
 * graph of measurements and their related data. Queries go through the private
 * GetPredicateExpression overload, which extends the base predicates with an OR-chain over
 * ColorQualityOids. GetByFilterAsync then orders the results by Sequence. When MaxSequences is
 * positive, it counts first so that it returns only the last rows. The sync Count and GetByFilter
 * block on their async versions.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
	public class JobSequenceEf6Repository : Ef6RepositoryBase<JobSequence>, IJobSequenceRepository
	{
		public JobSequenceEf6Repository(IEntityRepository<JobSequence, Guid> entityRepository)
			: base(entityRepository) { }

		protected override IList<Expression<Func<JobSequence, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
			=> base.GetPrimaryKeyExpressions(filterSet);

		private IList<Expression<Func<JobSequence, bool>>> GetPredicateExpression(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
		{
			// Calls Ef6RepositoryBase's version rather than the key-only override above.
			var predicates = base.GetPredicateExpression(filterSet, cancellationToken);

			// The fold is seeded with false, so oids {X, Y} yield false || ColorQualityOid == X ||
			// ColorQualityOid == Y, which keeps sequences belonging to any listed colour quality.
			var ColorQualityOidPredicate = GetCollectionExpression(
				filterSet.ColorQualityOids,
				(current, colorQualityOid) =>
				{
					var newAspect = PredicateBuilder.Or<JobSequence>(
						current,
						jobSequence => jobSequence.ColorQualityOid == colorQualityOid
					);
					return newAspect;
				},
				false
			);

			AttachToExpressionsAnd(ref predicates, ColorQualityOidPredicate);
			return predicates;
		}

		/// <summary>
		/// Each Select path reaches through the Measurements collection, so one entry covers that
		/// related data on every measurement; the first path goes on to evaluations, then their
		/// limits, then each limit's CustomAttribute.
		/// </summary>
		protected override Expression<Func<JobSequence, object>>[] GetIncludesFull() => new Expression<Func<JobSequence, object>>[]
		{
			jobSequence => jobSequence.Measurements.Select(jobMeasurement => jobMeasurement.JobMeasurementEvaluations.Select(jme => jme.Limits.Select(l => l.CustomAttribute))),
			jobSequence => jobSequence.Measurements.Select(jobMeasurement => jobMeasurement.MeasurementRecipe.Ingredients),
			jobSequence => jobSequence.Measurements.Select(jobMeasurement => jobMeasurement.JobMeasurementMetaData),
			jobSequence => jobSequence.Measurements.Select(jobMeasurement => jobMeasurement.JobMeasurementData),
			jobSequence => jobSequence.Measurements.Select(jobMeasurement => jobMeasurement.Properties),
			jobSequence => jobSequence.Measurements.Select(jobMeasurement => jobMeasurement.ColorStandard),
			jobSequence => jobSequence.JobSequenceMetaData,
			jobSequence => jobSequence.JobSequenceEvaluations
		};

		public async Task<IList<JobSequence>> GetByFilterAsync(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
		{
			var predicates = GetPredicateExpression(filterSet, cancellationToken);
			var includes = GetIncludes(filterSet);

			// A null or non-positive MaxSequences falls through to the unlimited branch.
			if (filterSet.MaxSequences != null && filterSet.MaxSequences > 0)
			{
				// The total matching count is needed to work out how many leading rows to skip.
				var numberOfRows = await Repository.CountAsync(cancellationToken, predicates).ConfigureAwait(false);

				// For example, 25 matches with MaxSequences 10 skip 15 and return the last 10 in
				// Sequence order; 4 matches give max(0, -6) = 0, so all 4 come back.
				var skipRows = Math.Max(0, numberOfRows - filterSet.MaxSequences.Value);

				return await Repository.GetByFilterAsync<int>(
					cancellationToken,
					predicates,
					includes,
					jobSequence => jobSequence.Sequence,
					skipRows,
					maxResults: filterSet.MaxSequences.Value
				).ConfigureAwait(false);
			}
			else
			{
				// Without a limit, every matching sequence is returned, ordered by Sequence.
				return await Repository.GetByFilterAsync<int>(
					cancellationToken,
					predicates,
					includes,
					jobSequence => jobSequence.Sequence
				).ConfigureAwait(false);
			}
		}

		public async Task<int> CountAsync(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
			=> await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);

		/// <summary>
		/// Blocks until the async query completes on the thread pool; failures arrive wrapped in an
		/// AggregateException.
		/// </summary>
		public IList<JobSequence> GetByFilter(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
			=> Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

		public int Count(JobSequenceFilterSet filterSet, CancellationToken cancellationToken)
			=> Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
	}
}
