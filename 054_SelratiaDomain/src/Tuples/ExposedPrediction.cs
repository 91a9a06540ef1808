/*
 * Pairs two delta sets, target versus exposed and unexposed versus exposed. Empty fills both with
 * the all-NaN placeholder.
 */
using Selratia.Domain.Constants.Attributes;

namespace Selratia.Domain.Tuples
{
    public record ExposedPrediction(ExposedPredictionDeltaCoordinates TargetVsExposed, ExposedPredictionDeltaCoordinates UnexposedVsExposed)
    {
        public static ExposedPrediction Empty()
        {
            return new ExposedPrediction(ExposedPredictionDeltaCoordinates.Empty(), ExposedPredictionDeltaCoordinates.Empty());
        }
    }
}
