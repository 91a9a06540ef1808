/*
 * Carries colour-difference weighting factors for one recipe result. It hands them out only for
 * the matching difference formula and replaces invalid values with 1.
 */
using System;

using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Domain.DbModelFragments.SpectralPrediction;

public class LibraryRecipeCalculationParametersDto {
    public Guid ResultOid { get; set; }

    public DELTA_TYPE DeltaType { get; set; }

    public double K1 { get; set; } = 1d;
    public double K2 { get; set; } = 1d;
    public double K3 { get; set; } = 1d;

    /// <summary>
    /// Example: E2000 with K1=2, K2=0, K3=NaN gives (2, 1, 1). Any other DeltaType gives (1, 1, 1)
    /// whatever is stored.
    /// </summary>
    public (double K1, double K2, double K3) GetDeltaE00Factors() {
        if (DeltaType != DELTA_TYPE.E2000) {
            return (1d, 1d, 1d);
        }

        return (
            ValidOrDefault(K1),
            ValidOrDefault(K2),
            ValidOrDefault(K3));
    }

    public (double K1, double K2) GetCmcFactors() {
        if (DeltaType != DELTA_TYPE.CMC) {
            return (1d, 1d);
        }

        return (
            ValidOrDefault(K1),
            ValidOrDefault(K2));
    }

    /// <summary>
    /// Rejects NaN, infinities, zero and negatives.
    /// </summary>
    private static double ValidOrDefault(double value, double defaultValue = 1d) {
        return !double.IsNaN(value) && !double.IsInfinity(value) && value > 0d ? value : defaultValue;
    }
}
