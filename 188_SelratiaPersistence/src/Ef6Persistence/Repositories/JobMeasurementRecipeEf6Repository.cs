/*
 * Serves JobMeasurementRecipe entities from the injected entity repository. It filters only by
 * primary key and, in the full include set, loads each recipe's Ingredients collection with it.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using System;
using System.Linq.Expressions;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
	public class JobMeasurementRecipeEf6Repository : Ef6RepositoryBase<JobMeasurementRecipe>, IJobMeasurementRecipeRepository
	{
		public JobMeasurementRecipeEf6Repository(IEntityRepository<JobMeasurementRecipe, Guid> entityRepository)
			: base(entityRepository) { }

		/// <summary>
		/// No recipe-specific filter fields are added here, so filtering stops at the base class's
		/// primary-key expressions.
		/// </summary>
		protected override System.Collections.Generic.IList<System.Linq.Expressions.Expression<System.Func<JobMeasurementRecipe, bool>>> GetPredicateExpression(FilterSet filterSet, System.Threading.CancellationToken cancellationToken)
			=> base.GetPrimaryKeyExpressions(filterSet);

		protected override Expression<Func<JobMeasurementRecipe, object>>[] GetIncludesFull() => new Expression<Func<JobMeasurementRecipe, object>>[]
		{
			rm => rm.Ingredients
		};
	}
}
