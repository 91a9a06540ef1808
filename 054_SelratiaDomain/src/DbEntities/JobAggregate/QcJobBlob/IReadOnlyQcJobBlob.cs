/*
 * Status filter string and five relative-mode flags, matching the same-named getters on the sub
 * calculation parameters interface.
 */
namespace Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;

public interface IReadOnlyQcJobBlob
{
    string GetFilterStandardStatus();
    bool GetStatusRelativeMode();
    bool GetDensityLambdaMaxRelativeMode();
    bool GetDensityDinRelativeMode();
    bool GetDensityIsoERelativeMode();
    bool GetDensityIsoTRelativeMode();
}
