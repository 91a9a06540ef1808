/*
 * Absorbency toggle with a definition Guid and an optional factor.
 */
namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

public interface IReadOnlySubstrateAbsorbencyParameters
{
    bool GetUseAbsorbency();
    Guid GetAbsorbencyDefinitionOid();
    double? GetFactor();
}
