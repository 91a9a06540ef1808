/*
 * Sort weighting with a mode plus one double weight each for delta E, contrast, three metamerism
 * indices, cost and the expert system.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

public interface IReadOnlySortWeight
{
    SORT_WEIGHT_MODE GetMode();
    double GetDeltaE();
    double GetContrast();
    double GetMetamerismIndex1();
    double GetMetamerismIndex2();
    double GetMetamerismIndex3();
    double GetCost();
    double GetExpertSystem();
}
