using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Computation.Matching.Calculation
{
    /// <summary>
    /// Maps sort-weight settings between two ranking scales and builds weighting factors for recipe
    /// ranking. The N scale runs from 0 to 10, and R = 10^(N/3.3) runs from 1 to about 1072.
    /// SetRecipeWeighting stores N values taken from the stored R values.
    /// CreateWeightingFactorsPoco turns N values back into R factors, or derives them from a sort
    /// mode. It then damps factors for hidden metamerism indices and disabled contrast
    /// optimization.
    /// </summary>
    public class WeightingFactorsPocoService(IColibriLoggerSingleton logger) : IWeightingFactorsPocoService
    {
        public void SetRecipeWeighting(IWeighting weighting, CalculationParameters calculationParameters)
        {
            // With no SortWeight the weighting object is left unchanged and only an error is
            // logged.
            if (calculationParameters.SortWeight == null)
            {
                logger.Error("'CalculationParameters.SortWeight' was null.");
                return;
            }

            weighting.SortWeightMode = calculationParameters.SortWeight.Mode;

            // R values outside the valid range fall back to the default N values of 7, 10, 8 and
            // 5, and every result is rounded to 4 decimals.
            var contrastWeighting = GetRankingNValue(calculationParameters.SortWeight.Contrast, 7);
            weighting.ContrastWeighting = Math.Round(contrastWeighting, 4);

            var deltaEWeighting = GetRankingNValue(calculationParameters.SortWeight.DeltaE, 10);
            weighting.DeltaEWeighting = Math.Round(deltaEWeighting, 4);

            var metamerismWeighting = GetRankingNValue(calculationParameters.SortWeight.MetamerismIndex1, 8);
            weighting.MetamerismWeighting = Math.Round(metamerismWeighting, 4);

            var costWeighting = GetRankingNValue(calculationParameters.SortWeight.Cost, 5);
            weighting.CostWeighting = Math.Round(costWeighting, 4);
        }

        /// <summary>
        /// Copies the contrast, delta E and metamerism limits onto the filter group without
        /// checking them.
        /// </summary>
        public void SetRecipeFilters(IFiltering sequentialGroup, CalculationParameters calculationParameters)
        {
            sequentialGroup.ContrastLower = calculationParameters.ContrastLowerLimit;
            sequentialGroup.ContrastUpper = calculationParameters.ContrastUpperLimit;
            sequentialGroup.DeltaELimit = calculationParameters.MaxDeltaE;
            sequentialGroup.Metamerism1Limit = calculationParameters.MaxMi1;
            sequentialGroup.Metamerism2Limit = calculationParameters.MaxMi2;
        }

        public WeightingFactorsPoco CreateWeightingFactorsPoco(
            SORT_WEIGHT_MODE mode,
            double deltaEWeighting,
            double contrastWeighting,
            double metamerismWeighting,
            double costWeighting,
            bool showMetamerism1,
            bool showMetamerism2,
            bool showMetamerism3,
            bool disableContrastOptimization
        )
        {
            var wfPoco = new WeightingFactorsPoco { Mode = mode };

            // For non-negative modes the explicit weighting arguments are ignored. Instead, the
            // factors start from the new object's own values and are scaled by mode. Mode 0 gives
            // quality multiplier 2.25 and cost multiplier 0.25, mode 5 gives 1.25 for both, and
            // mode 10 gives 0.25 and 2.25.
            if ((int)wfPoco.Mode >= 0)
            {
                var contrastMultiplier = ((10 - (int)wfPoco.Mode) / 5.0) + 0.25;
                var costMultiplier = ((int)wfPoco.Mode / 5.0) + 0.25;

                wfPoco.DeltaEWeightingFactor *= contrastMultiplier;
                wfPoco.ContrastWeightingFactor *= contrastMultiplier;
                wfPoco.Metamerism1WeightingFactor *= contrastMultiplier;
                wfPoco.Metamerism2WeightingFactor *= contrastMultiplier;
                wfPoco.Metamerism3WeightingFactor *= contrastMultiplier;
                wfPoco.CostWeightingFactor *= costMultiplier;
            }
            else
            {
                // Negative modes use the caller's N weightings converted to R; metamerism indices
                // 2 and 3 get a third and a sixth of index 1.
                wfPoco.DeltaEWeightingFactor = GetRankingRValue(deltaEWeighting);
                wfPoco.ContrastWeightingFactor = GetRankingRValue(contrastWeighting);

                var metamerismWeightingFactor = GetRankingRValue(metamerismWeighting);
                wfPoco.Metamerism1WeightingFactor = metamerismWeightingFactor;
                wfPoco.Metamerism2WeightingFactor = metamerismWeightingFactor / 3.0;
                wfPoco.Metamerism3WeightingFactor = metamerismWeightingFactor / 6.0;

                wfPoco.CostWeightingFactor = GetRankingRValue(costWeighting);
            }

            // Each hidden metamerism index keeps a tenth of its factor rather than being dropped.
            if (!showMetamerism1)
            {
                wfPoco.Metamerism1WeightingFactor /= 10;
            }

            if (!showMetamerism2)
            {
                wfPoco.Metamerism2WeightingFactor /= 10;
            }

            if (!showMetamerism3)
            {
                wfPoco.Metamerism3WeightingFactor /= 10;
            }
            
            if (disableContrastOptimization)
            {
                // Disabling contrast optimization cuts the contrast factor to a hundredth.
                wfPoco.ContrastWeightingFactor /= 100;
            }

            return wfPoco;
        }

        public double GetRankingNValue(double rValue, double defaultValue)
        {
            // Accepts only R in (0, R(10)], about (0, 1072]; anything else, including zero,
            // returns the default. For example, R = 100 gives N = 3.3 × 2 = 6.6.
            if (rValue <= 0 || rValue > GetRankingRValue(10))
            {
                return defaultValue;
            }

            var nValue = 3.3 * Math.Log10(rValue);
            nValue = Math.Min(10, nValue);
            nValue = Math.Max(0, nValue);

            return nValue;
        }

        public double GetRankingRValue(double nValue)
        {
            // N is clamped to [0, 10] first, so N = 6.6 gives R = 100, N = 0 gives 1, and N = 15
            // gives the same value as N = 10.
            nValue = Math.Min(10, nValue);
            nValue = Math.Max(0, nValue);
            var rValue = Math.Pow(10, nValue / 3.3);
            return rValue;
        }
    }
}
