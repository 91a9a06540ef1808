/*
 * Sample repository that reuses the generic sample repository's queries and changes only which
 * navigation paths are eagerly loaded. The primary constructor hands every dependency straight to
 * GenericSampleEf6Repository<Sample>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.GenericRepository;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

/// <summary>
/// This class declares no fields, so the constructor parameters are used only by the base
/// constructor call.
/// </summary>
public class SampleEf6Repository(IEntityRepository<Sample, Guid> entityRepository,
                                 GenericAbstractSampleForSubstrateAndWhitebaseEf6Repository<AbstractSample> genericAbstractSampleForSubstrateAndWhitebaseEf6Repository,
                                 ISpectrumConditionCache spectrumConditionCache,
                                 IReportSettingsRelationService<Sample> reportSettingsRelationService,
                                 CounterIdEf6Repository counterIdEf6Repository,
                                 ICustomPropertyService customPropertyService,
                                 IUserDbConnection userDbConnection)
    : GenericSampleEf6Repository<Sample>(entityRepository, genericAbstractSampleForSubstrateAndWhitebaseEf6Repository, spectrumConditionCache, reportSettingsRelationService, counterIdEf6Repository, customPropertyService, userDbConnection), ISampleRepository
{
    /// <summary>
    /// The full load joins the solid-recipe, breakdown and measurement includes into one array in
    /// that order; all three helpers come from the base class.
    /// </summary>
    protected override Expression<Func<Sample, object>>[] GetIncludesFull()
    {
        var includeExpressions = new List<Expression<Func<Sample, object>>>();
        includeExpressions.AddRange(GetIncludesSolidRecipe());
        includeExpressions.AddRange(GetIncludesBreakdowns());
        includeExpressions.AddRange(GetIncludesForMeasurements());

        return includeExpressions.ToArray();
    }

    /// <summary>
    /// Returns a new empty list, so the limits include set adds no navigation paths for Sample.
    /// </summary>
    protected override IList<Expression<Func<Sample, object>>> GetIncludesLimits()
    {
        return new List<Expression<Func<Sample, object>>>();
    }
}
