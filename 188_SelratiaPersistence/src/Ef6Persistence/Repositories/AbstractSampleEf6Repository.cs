/*
 * Repository for abstract samples that reuses the generic sample base and passes every
 * collaborator to it unchanged through the constructor. Its only own logic decides what is loaded
 * with an entity. Full loads include just the measurement paths from the base, and the limits
 * include set is empty.
 */
namespace Selratia.Persistence.Ef6Persistence.Repositories;

using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.GenericRepository;

public class AbstractSampleEf6Repository : GenericAbstractSampleForSampleStandardEtcEf6Repository<AbstractSample>
{
    public AbstractSampleEf6Repository(
        IEntityRepository<AbstractSample, Guid> entityRepository,
        GenericAbstractSampleForSubstrateAndWhitebaseEf6Repository<AbstractSample> genericAbstractSampleForSubstrateAndWhitebaseEf6Repository,
        ISpectrumConditionCache spectrumConditionCache,
        IReportSettingsRelationService<AbstractSample> reportSettingsRelationService,
        CounterIdEf6Repository counterIdEf6Repository,
        ICustomPropertyService customPropertyService,
        IUserDbConnection userDbConnection) : base(
            entityRepository,
            genericAbstractSampleForSubstrateAndWhitebaseEf6Repository,
            spectrumConditionCache,
            reportSettingsRelationService,
            counterIdEf6Repository,
            customPropertyService,
            userDbConnection)
    {
    }

    protected override Expression<Func<AbstractSample, object>>[] GetIncludesFull()
    {
        // The full include set consists solely of the base's measurement paths, copied into a new
        // array on each call.
        var expressions = new List<Expression<Func<AbstractSample, object>>>();
        expressions.AddRange(this.GetIncludesForMeasurements());
        return expressions.ToArray();
    }

    protected override IList<Expression<Func<AbstractSample, object>>> GetIncludesLimits()
    {
        // A new empty list is returned on every call, so no limit-related navigations are added
        // for this type.
        return new List<Expression<Func<AbstractSample, object>>>();
    }
}
