/*
 * Read-only optical record holding six double arrays, together with the engine model, a volumetric
 * flag and a spectrum condition that carries its own Guid identifier.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate;

public interface IReadOnlyCommonOpticalData
{
    double[] OmegaArray { get; }
    double[] TauArray { get; }
    double[] BrArray { get; }
    double[] Param0Array { get; }
    double[] Param1Array { get; }
    double[] Param2Array { get; }
    ScientificEngineModel ScientificEngineModel { get; }
    bool Volumetric { get; }

    IReadonlyCommonSpectrumConditionWithOid ReadonlyCommonSpectrumConditionWithOid { get; }
}
