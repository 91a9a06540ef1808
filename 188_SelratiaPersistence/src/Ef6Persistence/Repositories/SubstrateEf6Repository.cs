/*
 * Substrate repository built on the generic substrate-and-white-base sample repository, which
 * receives all injected services through the constructor. It keeps the base include set. It
 * filters by primary key and name after calling RemoveEmptyGuids on the filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.GenericRepository;
using Selratia.Persistence.Ef6Persistence.Repositories;
using LinqKit;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class SubstrateEf6Repository : GenericAbstractSampleForSubstrateAndWhitebaseEf6Repository<Substrate>, ISubstrateRepository
{
    public SubstrateEf6Repository(IEntityRepository<Substrate, Guid> entityRepository,
        ISpectrumConditionCache spectrumConditionCache,IReportSettingsRelationService<Substrate> reportSettingsRelationService,
        CounterIdEf6Repository counterIdEf6Repository, ICustomPropertyService customPropertyService,
        IUserDbConnection userDbConnection) : base(entityRepository,
        spectrumConditionCache, reportSettingsRelationService, counterIdEf6Repository, customPropertyService, userDbConnection)
    {
    }

    protected override Expression<Func<Substrate, object>>[] GetIncludes(SampleFilterSet filterSet)
    {
        // Copies the base includes into a new array without adding any, so the result matches
        // base.GetIncludes for the same filter.
        var result = new List<Expression<Func<Substrate, object>>>();
        result.AddRange(base.GetIncludes(filterSet));
        return result.ToArray();
    }

    protected override IList<Expression<Func<Substrate, bool>>> GetPredicateExpression(FilterSet filterSet, CancellationToken cancellationToken)
    {
        // Uses the same predicate setup as SlotEf6Repository's FilterSet override, but with no
        // Active filter.
        RemoveEmptyGuids(filterSet);
        return GetPrimaryKeyAndNameExpressions<Substrate>(filterSet);
    }
}
