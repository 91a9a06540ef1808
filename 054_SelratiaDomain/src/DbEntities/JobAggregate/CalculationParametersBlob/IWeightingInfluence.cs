/*
 * Four flags whose counterparts appear as Get... methods on the sub calculation parameters
 * interface.
 */
namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

public interface IWeightingInfluence
{
    bool ShowMetamerism1 { get; }
    bool ShowMetamerism2 { get; }
    bool ShowMetamerism3 { get; }
    bool DisableContrastOptimization { get; }
}
