using Selratia.Compute.Entities;

namespace Selratia.Compute.Services.Colorimetry.AstmE2022;

/// <summary>
/// Factory class for generating tristimulus weighting factors tables based on ASTM E2022 standard.
/// </summary>
public static class TristimulusWeightingFactorsTableFactory
{
    /// <summary>
    /// Bandpass correction type.
    /// </summary>
    public enum BandpassCorrectionType
    {
        /// <summary>
        /// Three-point bandpass correction V1.
        /// </summary>
        ThreeV1,
        
        /// <summary>
        /// Three-point bandpass correction V2.
        /// </summary>
        ThreeV2,
        
        /// <summary>
        /// Five-point bandpass correction.
        /// </summary>
        Five,
    }

    /// <summary>
    /// Observer type.
    /// </summary>
    public enum ObserverType
    {
        /// <summary>
        /// 2-degree standard observer (CIE 1931).
        /// </summary>
        TwoDegree,
        
        /// <summary>
        /// 10-degree standard observer (CIE 1964).
        /// </summary>
        TenDegree,
    }

    /// <summary>
    /// Represents the wavelength range for the tristimulus weighting factors table.
    /// </summary>
    public record TableRange
    {
        /// <summary>
        /// Start wavelength in nanometers.
        /// </summary>
        public int StartWavelength { get; init; } = 360;

        /// <summary>
        /// End wavelength in nanometers.
        /// </summary>
        public int EndWavelength { get; init; } = 780;
        
        /// <summary>
        /// Step size in nanometers.
        /// </summary>
        public int StepSize { get; init; } = 10;
    }

    /// <summary>
    /// Tristimulus weighting factors table for all three channels (X, Y, Z).
    /// </summary>
    public record Table
    {
        /// <summary>
        /// X channel weighting factors.
        /// </summary>
        public required TristimulusWeightingFactors X { get; init; }
        
        /// <summary>
        /// Y channel weighting factors.
        /// </summary>
        public required TristimulusWeightingFactors Y { get; init; }
        
        /// <summary>
        /// Z channel weighting factors.
        /// </summary>
        public required TristimulusWeightingFactors Z { get; init; }
    }
    
    
    /// <summary>
    /// Creates a tristimulus weighting factors table for each channel based on the provided illuminant spectral power distribution (SPD),
    /// observer type, and optional bandpass correction settings.
    /// </summary>
    /// <remarks>
    /// Only supports illuminant SPD sampled at 1nm or 5nm intervals.
    /// </remarks>
    /// <param name="illuminantSpd">Spectrum of the user-defined illuminant (SPD).</param>
    /// <param name="observerType">The type of standard observer (e.g., 2-degree or 10-degree) used to generate the table.</param>
    /// <param name="range">Wavelength range and step size for the table. If not specified, default range of 360-780nm with 10nm steps will be used.</param>
    /// <param name="applyBandpassCorrection">Indicates whether to apply bandpass correction to the weighting factors of all channels. Defaults to <c>false</c>.
    /// Bandpass correction factors are benefitial when the <paramref name="range"/> StepSize is large (e.g., 10 nm or 20 nm).
    /// </param>
    /// <param name="bandpassType">The type of bandpass correction to apply. Defaults to <see cref="BandpassCorrectionType.ThreeV1"/>.</param>
    /// <returns>
    /// A <see cref="Table"/> object containing tristimulus weighting factors for each spectrum channel (X, Y, Z).
    /// The white point Y = 100 by definition. 
    /// </returns>
    /// <exception cref="ArgumentException">Thrown when the illuminantSpd step size is not 1 or 5.</exception>
    public static Table CreateUserTable(
        DiscreteSpectrum illuminantSpd,
        ObserverType observerType,
        TableRange? range = default,
        bool applyBandpassCorrection = false,
        BandpassCorrectionType bandpassType = BandpassCorrectionType.ThreeV1)
    {
        // Only 1 and 5 are accepted because a 5 nm spectrum is converted to 1 nm below with
        // Sprague, and MultiplyWith needs the illuminant step to be a multiple of the 1 nm CMF
        // step.
        if (illuminantSpd.Step is not (1 or 5))
            throw new ArgumentException("must have interval 1nm or 5nm", nameof(illuminantSpd));
        
        // Defaults to 360 to 780 at 10 nm.
        range ??= new TableRange();
        
        Func<int, BandpassCorrectionMatrix>? bandpassCorrection = null;
        if (applyBandpassCorrection)
        {
            // Holds a factory that receives the row count, so each channel builds its own
            // correction matrix of matching size.
            Func<int, BandpassCorrectionMatrix> t = bandpassType switch
            {
                BandpassCorrectionType.ThreeV1 => BandpassCorrectionMatrix.Create3V1,
                BandpassCorrectionType.ThreeV2 => BandpassCorrectionMatrix.Create3V2,
                BandpassCorrectionType.Five => BandpassCorrectionMatrix.Create5,
                _ => throw new ArgumentOutOfRangeException(nameof(bandpassType), "Invalid bandpass correction type.")
            };
            bandpassCorrection = t;
        }

        (DiscreteSpectrum, DiscreteSpectrum, DiscreteSpectrum) cmfTables = observerType switch
        {
            ObserverType.TwoDegree => ColorMatchingFunctionsTables1nm.CIE_1931_2deg,
            ObserverType.TenDegree => ColorMatchingFunctionsTables1nm.CIE_1964_10deg,
            _ => throw new ArgumentOutOfRangeException(nameof(observerType), "Invalid observer type.")
        };
        
        var (cieXSpd, cieYSpd, cieZSpd) = cmfTables;

        // Trimming must happen before the refinement, so Sprague runs on the table range;
        // wavelengths outside the supplied data are filled by edge values.
        illuminantSpd = illuminantSpd.AdjustRange(range.StartWavelength, range.EndWavelength);
        // A 5 nm input becomes 1 nm so the products below line up sample for sample with the 1 nm
        // CMFs.
        if (illuminantSpd.Step == 5)
            illuminantSpd = Numerics.SpragueInterpolation.Interpolate(illuminantSpd);
        
        // Factory AstmE2022/Table  illuminant SPD X CMF
        var tSpd = illuminantSpd.MultiplyWith(cieYSpd);
        // Normalises so the Y weights sum to 100 before bandpass correction and interval
        // interpolation, which can move the final white point off exactly 100; a zero illuminant
        // over the range gives an infinite k.
        var k = 100.0 / tSpd.SumOfValues;
        
        // All three channels share the same k, range and correction, so their white points stay
        // comparable with Y.
        var table = new Table
        {
            X = new TristimulusWeightingFactors(illuminantSpd.MultiplyWith(cieXSpd), range.StepSize, k, bandpassCorrection),
            Y = new TristimulusWeightingFactors(tSpd, range.StepSize, k, bandpassCorrection),
            Z = new TristimulusWeightingFactors(illuminantSpd.MultiplyWith(cieZSpd), range.StepSize, k, bandpassCorrection)
        };
        
        return table;
    }
}
