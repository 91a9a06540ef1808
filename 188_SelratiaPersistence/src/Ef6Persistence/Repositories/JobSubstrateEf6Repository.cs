/*
 * Repository for JobSubstrate that filters only by primary key. In full mode it eager-loads the
 * substrate's Measurement together with its evaluations, metadata, data, color standard, recipe
 * ingredients and properties.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class JobSubstrateEf6Repository : Ef6RepositoryBase<JobSubstrate>, IJobSubstrateRepository
{
    #region c'tor

    public JobSubstrateEf6Repository(IEntityRepository<JobSubstrate, Guid> entityRepository) : base(entityRepository) { }

    #endregion c'tor

    #region Overrides of Ef6RepositoryBase<JobSubstrate>

    protected override System.Collections.Generic.IList<Expression<Func<JobSubstrate, bool>>>
        GetPredicateExpression(FilterSet filterSet, System.Threading.CancellationToken cancellationToken)
    {
        return GetPrimaryKeyExpressions(filterSet);
    }

    /// <summary>
    /// In the first path, nested Select calls make the include reach each evaluation's limits and
    /// each limit's CustomAttribute. The other paths follow single references from Measurement.
    /// </summary>
    protected override Expression<Func<JobSubstrate, object>>[] GetIncludesFull()
    {
        return new Expression<Func<JobSubstrate, object>>[]
               {
                   js =>
                       js
                           .Measurement
                           .JobMeasurementEvaluations
                           .Select(jme => jme
                                          .Limits
                                          .Select(l => l.CustomAttribute)),
                   js => js.Measurement.JobMeasurementMetaData,
                   js => js.Measurement.JobMeasurementData,
                   js => js.Measurement.ColorStandard,
                    js => js.Measurement.MeasurementRecipe.Ingredients,
                   js => js.Measurement.Properties
               };
    }

    #endregion Overrides of Ef6RepositoryBase<JobSubstrate>
}
