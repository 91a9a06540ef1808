/*
 * Configures a Standard repository on top of the generic sample repository, whose constructor
 * receives every injected service unchanged. Its only behaviour of its own is choosing which
 * navigation properties are eager-loaded. The full include set combines the Limits path with the
 * recipe, breakdown, measurement and folder-sample paths from the other include helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Persistence.Ef6Persistence.GenericRepository;
using Selratia.Persistence.Ef6Persistence.Repositories;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class StandardEf6Repository : GenericSampleEf6Repository<Standard>, IStandardRepository
{
    public StandardEf6Repository(IEntityRepository<Standard, Guid> entityRepository,
        GenericAbstractSampleForSubstrateAndWhitebaseEf6Repository<AbstractSample>
            genericAbstractSampleForSubstrateAndWhitebaseEf6Repository,
        ISpectrumConditionCache spectrumConditionCache, IReportSettingsRelationService<Standard> reportSettingsRelationService,
        CounterIdEf6Repository counterIdEf6Repository, ICustomPropertyService customPropertyService,
        IUserDbConnection userDbConnection) : base(entityRepository,
        genericAbstractSampleForSubstrateAndWhitebaseEf6Repository, spectrumConditionCache,
        reportSettingsRelationService, counterIdEf6Repository, customPropertyService, userDbConnection)
    {
    }

    protected override Expression<Func<Standard, object>>[] GetIncludesFull()
    {
        // The order of the AddRange calls sets the order of the include paths in the returned
        // array, with Limits first.
        var result = new List<Expression<Func<Standard, object>>>();
        result.AddRange(GetIncludesLimits());

        result.AddRange(GetIncludesSolidRecipe());
        result.AddRange(GetIncludesBreakdowns());
        result.AddRange(GetIncludesForMeasurements());
        result.AddRange(GetIncludesForFolderSamples());

        return result.ToArray();
    }

    /// <summary>
    /// Generic over any Standard subtype, so derived repositories can get the Limits path typed for
    /// their own entity. The Standard constraint is what lets s.Limits compile.
    /// </summary>
    internal static IList<Expression<Func<TEntity2, object>>> GetIncludesLimits<TEntity2>()
        where TEntity2 : Standard
    {
        var result = new List<Expression<Func<TEntity2, object>>>();

        result.Add(s => s.Limits);

        return result;
    }

    protected override IList<Expression<Func<Standard, object>>> GetIncludesLimits()
    {
        // Closes the generic helper over Standard for this repository's own include set.
        return GetIncludesLimits<Standard>();
    }
}
