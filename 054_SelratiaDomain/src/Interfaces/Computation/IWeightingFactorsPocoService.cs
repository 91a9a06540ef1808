/*
 * Declares copying weighting and filter settings into CalculationParameters, and building a
 * WeightingFactorsPoco from a sort mode, four weights and metamerism and contrast flags. It also
 * declares conversion between ranking N and R values.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;

namespace Selratia.Domain.Interfaces.Computation;

public interface IWeightingFactorsPocoService
{
    void SetRecipeWeighting(IWeighting weighting, CalculationParameters calculationParameters);
    void SetRecipeFilters(IFiltering sequentialGroup, CalculationParameters calculationParameters);

    WeightingFactorsPoco CreateWeightingFactorsPoco(SORT_WEIGHT_MODE mode, double deltaEWeighting, double contrastWeighting,
        double metamerismWeighting, double costWeighting, bool showMetamerism1, bool showMetamerism2,
        bool showMetamerism3, bool disableContrastOptimization);

    /// <summary>
    /// GetRankingNValue takes a default value, while GetRankingRValue has no such parameter.
    /// </summary>
    double GetRankingNValue(double rValue, double defaultValue);
    double GetRankingRValue(double nValue);
}
