/*
 * Supplies the Entity Framework 6 eager-loading paths for master standards on top of the generic
 * sample repository, which receives every constructor service unchanged. Each override builds a
 * list of include expressions and hands it back for the base class to apply to its queries. The
 * dependent-sample paths sit in one static method, so both the filtered load and the full load
 * share them.
 */
using System;
using System.Linq;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Ef6Persistence.GenericRepository;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class MasterStandardEf6Repository(
    EntityEf6Repository<MasterStandard, Guid> entityRepository,
    GenericAbstractSampleForSubstrateAndWhitebaseEf6Repository<AbstractSample> genericAbstractSampleForSubstrateAndWhitebaseEf6Repository,
    ISpectrumConditionCache spectrumConditionCache,
    IReportSettingsRelationService<MasterStandard> reportSettingsRelationService,
    CounterIdEf6Repository counterIdEf6Repository,
    ICustomPropertyService customPropertyService,
    IUserDbConnection userDbConnection)
    : GenericSampleEf6Repository<MasterStandard>(entityRepository, genericAbstractSampleForSubstrateAndWhitebaseEf6Repository, spectrumConditionCache, reportSettingsRelationService, counterIdEf6Repository, customPropertyService, userDbConnection), IMasterStandardRepository
{
    /// <summary>
    /// Keeps whatever the base class includes for this filter set, then adds the dependent paths no
    /// matter what the filter holds, so filtered searches also load dependents.
    /// </summary>
    protected override Expression<Func<MasterStandard, object>>[] GetIncludes(Selratia.Domain.EntitySearchParameters.SampleFilterSet filterSet)
    {
        var includes = new List<Expression<Func<MasterStandard, object>>>();
        includes.AddRange(base.GetIncludes(filterSet));

        includes.AddRange(GetIncludesDependents());

        return includes.ToArray();
    }

    /// <summary>
    /// Builds the full graph without calling the base version, combining the limit, dependent,
    /// solid recipe, breakdown and measurement paths into one array.
    /// </summary>
    protected override Expression<Func<MasterStandard, object>>[] GetIncludesFull()
    {
        var includes = new List<Expression<Func<MasterStandard, object>>>();
        includes.AddRange(GetIncludesLimits());
        includes.AddRange(GetIncludesDependents());
        includes.AddRange(GetIncludesSolidRecipe());
        includes.AddRange(GetIncludesBreakdowns());
        includes.AddRange(GetIncludesForMeasurements());
        return includes.ToArray();
    }

    /// <summary>
    /// The paths go one navigation deeper at a time, through dependents, their measurements and
    /// spectra over white, down to the spectrum conditions of both the over-white and over-black
    /// spectra. It is static and internal, so other code in the assembly can reuse it without an
    /// instance.
    /// </summary>
    internal static IList<Expression<Func<MasterStandard, object>>> GetIncludesDependents()
    {
        var includes = new List<Expression<Func<MasterStandard, object>>>();
        includes.Add(s => s.Dependents);
        includes.Add(s => s.Dependents.Select(d => d.SolidRecipes));
        includes.Add(s => s.Dependents.Select(d => d.Measurements));
        includes.Add(s => s.Dependents.Select(d => d.Measurements.Select(m => m.SpectraOverWhite)));
        includes.Add(s => s.Dependents.Select(d => d.Measurements.Select(m => m.SpectraOverWhite.Select(sow => sow.SpectrumCondition))));

        includes.Add(s => s.Dependents.Select(d => d.Measurements.Select(m => m.SpectraOverWhite.Select(sow => sow.OverblackSpectrum))));
        includes.Add(s => s.Dependents.Select(d => d.Measurements.Select(m => m.SpectraOverWhite.Select(sow => sow.OverblackSpectrum).Select(obs => obs.SpectrumCondition))));

        return includes;
    }

    /// <summary>
    /// Delegates to the generic helper in StandardEf6Repository, closed over MasterStandard, so the
    /// limit paths come from that shared helper.
    /// </summary>
    protected override IList<Expression<Func<MasterStandard, object>>> GetIncludesLimits()
    {
        return StandardEf6Repository.GetIncludesLimits<MasterStandard>();
    }
}
