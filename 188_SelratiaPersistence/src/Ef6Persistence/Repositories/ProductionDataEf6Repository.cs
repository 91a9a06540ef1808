/*
 * Reads ProductionData entities and can attach custom properties after loading. GetByFilterAsync
 * combines folder and key predicates with a CanDataPk condition and queries the entity repository.
 * Unless ExcludeCustomProperties is set, it passes the results to the custom property service,
 * whose output becomes the returned list. The same service reaches the base class through the
 * CustomPropertyService override, and counts reuse the predicate without includes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System;
using LinqKit;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
	/// <summary>
	/// Repository for ProductionData
	/// </summary>
	public class ProductionDataEf6Repository : Ef6RepositoryBase<ProductionData>, IProductionDataRepository
	{
		/// <summary>
		/// Used directly by GetByFilterAsync and by the base class through the
		/// CustomPropertyService property.
		/// </summary>
		private readonly ICustomPropertyService customPropertyService;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="entityRepository">Entity Repository</param>
		/// <param name="customPropertyService">Custom property service</param>
		public ProductionDataEf6Repository(IEntityRepository<ProductionData, Guid> entityRepository, ICustomPropertyService customPropertyService) : base(entityRepository)
		{
			this.customPropertyService = customPropertyService;
		}

		protected override ICustomPropertyService CustomPropertyService => customPropertyService;

		public async Task<IList<ProductionData>> GetByFilterAsync(ProductionDataFilterSet filterSet, CancellationToken cancellationToken)
		{
			// Custom properties load by default; only a true ExcludeCustomProperties skips the
			// service call and returns the plain query result.
			if (!filterSet.ExcludeCustomProperties)
			{
				var fullyPopulatedProductionDatas = await Repository.GetByFilterAsync<ProductionData>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), maxResults: filterSet.MaxResults).ConfigureAwait(false);
				// The results are copied into a list for the service, and
				// ExcludePrivateCustomProperties is forwarded so the service decides whether
				// private properties are loaded.
				return await customPropertyService.LoadCustomPropertiesAsync(fullyPopulatedProductionDatas.ToList(), filterSet.ExcludePrivateCustomProperties, cancellationToken).ConfigureAwait(false);
			}

			return await Repository.GetByFilterAsync<ProductionData>(cancellationToken, GetPredicateExpression(filterSet, cancellationToken), GetIncludes(filterSet), maxResults: filterSet.MaxResults).ConfigureAwait(false);
		}

		public IList<ProductionData> GetByFilter(ProductionDataFilterSet filterSet, CancellationToken cancellationToken)
		{
			return Task.Run(() => GetByFilterAsync(filterSet, cancellationToken), cancellationToken).Result;
		}

		public async Task<int> CountAsync(ProductionDataFilterSet filterSet, CancellationToken cancellationToken)
		{
			return await Repository.CountAsync(cancellationToken, GetPredicateExpression(filterSet, cancellationToken)).ConfigureAwait(false);
		}

		public int Count(ProductionDataFilterSet filterSet, CancellationToken cancellationToken)
		{
			// Blocks a thread-pool task on Result; errors surface as AggregateException.
			return Task.Run(() => CountAsync(filterSet, cancellationToken), cancellationToken).Result;
		}

		/// <inheritdoc />
		protected override IList<Expression<Func<ProductionData, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
		{
			// Unlike the PriceList and ProductTemplate repositories, the general FilterSet path
			// builds key expressions only, with no name condition.
			return GetPrimaryKeyExpressions(filterSet);
		}

		private IList<Expression<Func<ProductionData, bool>>> GetPredicateExpression(ProductionDataFilterSet productionDataFilterSet, CancellationToken cancellationToken)
		{
			IList<Expression<Func<ProductionData, bool>>> expressions = GetPredicateExpressionFolderPk<ProductionData>(productionDataFilterSet, false, cancellationToken);

			// Keeps records whose CanDataOid equals any Guid in CanDataPk, joined by Or; CanDataPk
			// {X, Y} matches data linked to X or to Y. The result is then attached to the folder
			// and key expressions through AttachToExpressionsAnd.
			var canDataPkPredicate = GetCollectionExpression(productionDataFilterSet.CanDataPk, (current, canDataPk) => current.Or(entity => entity.CanDataOid == canDataPk));
			AttachToExpressionsAnd(ref expressions, canDataPkPredicate);

			return expressions;
		}

		/// <inheritdoc/>
		protected override Expression<Func<ProductionData, object>>[] GetIncludesFull()
		{
			// Full reads also load the linked CanData entity.
			return new Expression<Func<ProductionData, object>>[] { pd => pd.CanData };
		}
	}
}
