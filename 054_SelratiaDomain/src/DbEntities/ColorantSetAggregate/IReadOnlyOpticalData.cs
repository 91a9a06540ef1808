/*
 * Stored optical data that adds a Guid, two further parameter arrays and the concrete
 * SpectrumCondition entity.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public interface IReadOnlyOpticalData : IReadOnlyCommonOpticalData
{
    Guid Oid { get; }
    double[] Param3Array { get; }
    double[] Param4Array { get; }
    SpectrumCondition SpectrumCondition { get; }
}
