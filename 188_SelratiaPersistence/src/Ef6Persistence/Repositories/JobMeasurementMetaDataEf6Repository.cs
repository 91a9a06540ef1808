/*
 * Reads JobMeasurementMetaData rows through the injected entity repository and narrows them with a
 * metadata-specific filter set. Every filtered query first builds a predicate list in the private
 * GetPredicateExpression overload. That overload starts from the base predicates and adds an
 * OR-chain that matches any requested key. The async methods pass that list to Repository, and the
 * sync methods block on their async versions. GetSingleAsync reuses the same filter path with a
 * one-key filter set.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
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
	public class JobMeasurementMetaDataEf6Repository : Ef6RepositoryBase<JobMeasurementMetaData>, IJobMeasurementMetaDataRepository
	{
		public JobMeasurementMetaDataEf6Repository(IEntityRepository<JobMeasurementMetaData, Guid> entityRepository)
			: base(entityRepository) { }

		/// <summary>
		/// Callers passing a plain FilterSet get only the primary-key expressions; calls passing a
		/// JobMeasurementMetaDataFilterSet bind to the more specific private overload below.
		/// </summary>
		protected override IList<Expression<Func<JobMeasurementMetaData, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
			=> GetPrimaryKeyExpressions(filterSet);

		private IList<Expression<Func<JobMeasurementMetaData, bool>>> GetPredicateExpression(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken)
		{
			// The base prefix calls Ef6RepositoryBase's version directly, so the key-only override
			// above is bypassed.
			var predicates = base.GetPredicateExpression(filterSet, cancellationToken);

			// The fold is seeded with false, so keys {A, B} give false || Oid == A || Oid == B,
			// which keeps a row whose Oid equals any listed key.
			var jobMeasurementMetaDataOidPredicate = GetCollectionExpression(
				filterSet.JobMeasurementKeys,
				(current, jobMeasurementOid) =>
				{
					var newAspect = PredicateBuilder.Or<JobMeasurementMetaData>(
						current,
						jobMeasurementMetaData => jobMeasurementMetaData.Oid == jobMeasurementOid
					);
					return newAspect;
				},
				false
			);

			// Passing by ref lets AttachToExpressionsAnd replace the list as well as extend it.
			AttachToExpressionsAnd(ref predicates, jobMeasurementMetaDataOidPredicate);
			return predicates;
		}

		/// <summary>
		/// No navigation properties are listed for a full load of this entity.
		/// </summary>
		protected override Expression<Func<JobMeasurementMetaData, object>>[] GetIncludesFull() => new Expression<Func<JobMeasurementMetaData, object>>[] { };

		/// <summary>
		/// Blocks the calling thread until the async query finishes on the thread pool; a failure
		/// surfaces wrapped in an AggregateException.
		/// </summary>
		public IList<JobMeasurementMetaData> GetByFilter(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken)
			=> Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;

		public async Task<int> CountAsync(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken)
			=> await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);

		public int Count(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken)
			=> Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;

		public async Task<IList<JobMeasurementMetaData>> GetByFilterAsync(JobMeasurementMetaDataFilterSet filterSet, CancellationToken cancellationToken)
		{
			var predicates = GetPredicateExpression(filterSet, cancellationToken);

			return await Repository.GetByFilterAsync<JobMeasurementMetaData>(
				cancellationToken,
				predicates,
				GetIncludes(filterSet),
				maxResults: filterSet.MaxResults
			).ConfigureAwait(false);
		}

		public override async Task<JobMeasurementMetaData> GetSingleAsync(Guid oid, CancellationToken cancellationToken)
		{
			var jobMeasurementMetaDataFilter = new JobMeasurementMetaDataFilterSet(new Guid[] { oid });
			// Returns null when no row has the given oid.
			return (await GetByFilterAsync(jobMeasurementMetaDataFilter, cancellationToken).ConfigureAwait(false)).FirstOrDefault();
		}

		public override JobMeasurementMetaData GetSingle(Guid oid, CancellationToken cancellationToken)
			=> Task.Run(() => GetSingleAsync(oid, cancellationToken), cancellationToken).Result;
	}
}
