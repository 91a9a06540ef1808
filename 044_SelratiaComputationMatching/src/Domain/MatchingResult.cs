/*
 * Carries one matching outcome: cost, recipe code, dosage, thickness, the fitted and measured
 * spectra, and per-ingredient amounts. Two derived flags report which over-black data is present.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Domain;

public class MatchingResult
{
    public required decimal Cost { get; init; }

    public required int RecipeCode { get; init; }

    public required double Dosage { get; init; }
    
    public required double Thickness { get; init; }

    public required double[] ColorSpectrumFit { get; init; }

    public required double[]? ContrastSpectrumFit { get; init; }

    public required double[] ColorSpectrum { get; init; }

    public required double? Contrast { get; init; }
    
    public required MeasurementType MeasurementType { get; init; }

    public required List<Ingredient> Ingredients { get; init; }
    
    /// <summary>
    /// True only for non-transmission measurements whose contrast fit spectrum is non-null and
    /// non-empty.
    /// </summary>
    public bool HasOverBlackFit => MeasurementType != MeasurementType.TRANSMISSION &&
                                   ContrastSpectrumFit is { Length: > 0 };

    /// <summary>
    /// Also true when the measurement was taken over white and black, even without a fit.
    /// </summary>
    public bool HasOverBlackSpectrum => HasOverBlackFit || MeasurementType == MeasurementType.REMISSION_OVER_WHITE_AND_BLACK;

    public class Ingredient
    {
        public required Guid Oid { get; init; }

        public required int Index { get; init; }

        public required bool IsMandatory { get; init; }

        public required decimal Price { get; init; }

        public required double Density { get; init; }

        public required int ExpertRating { get; init; }

        public required double Amount { get; init; }
        
        public required double Addition { get; init; }
        
        public required double Concentration { get; init; }
        
        public required bool IsFixed { get; init; }
    }
}
