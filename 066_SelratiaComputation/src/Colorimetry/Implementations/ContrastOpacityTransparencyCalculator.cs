/*
 * Derives hiding and see-through measures from a coating measured over a white backing and over a
 * black backing. Contrast takes the color difference between the two Lab/LCh readings. The opacity
 * paths turn each spectrum into tristimulus Y under illuminant C and the 2° observer, then pass
 * both Y values to static formulas. Transparency works from given XYZ values plus a substrate Y.
 * The injected calculators and spectrum helper are only read, so an instance keeps no state that
 * changes between calls.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations;

public class ContrastOpacityTransparencyCalculator : IContrastOpacityTransparencyCalculator
{
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IColorDifferenceCalculator colorDifferenceCalculator;
    private readonly ISpectrumHelper spectrumHelper;

    public ContrastOpacityTransparencyCalculator(IColorDifferenceCalculator colorDifferenceCalculator,
        IColorCoordinateCalculator colorCoordinateCalculator, ISpectrumHelper spectrumHelper)
    {
        this.colorDifferenceCalculator = colorDifferenceCalculator;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.spectrumHelper = spectrumHelper;
    }

    /// <summary>
    /// Returns DeltaE from DeltaLabCH between the two readings, or NaN if either reading is null.
    /// </summary>
    public double Contrast(IColorCoordLabCh overWhite, IColorCoordLabCh overBlack)
    {
        return overWhite is not null && overBlack is not null
            ? colorDifferenceCalculator.DeltaLabCH(overWhite, overBlack).DeltaE
            : double.NaN;
    }

    /// <summary>
    /// Null wrappers or null spectral arrays return NaN before any conversion takes place.
    /// </summary>
    public double Opacity(OverwhiteSpectrum overwhite, OverblackSpectrum overblack)
    {
        if (overwhite is null || overblack is null) return double.NaN;
        if (overwhite.SpectralData is null || overblack.SpectralData is null) return double.NaN;

        return Opacity(overwhite.SpectralData, overblack.SpectralData);
    }

    public double Opacity(double[] overwhiteSpectralData, double[] overblackSpectralData)
    {
        // Both spectra are converted to SpectrumFormat.NewDefaultMaxRange first, so the two Y
        // values come from the same format, illuminant and observer.
        double yWhite = colorCoordinateCalculator.XYZxyFromSpectrum(
            spectrumHelper.ConvertSpectrumFormat(overwhiteSpectralData, SpectrumFormat.NewDefaultMaxRange),
            StdIlluminant.C, StdObserver.TwoDegree, BandpassCorrectedState.Unknown).Y;
        double yBlack = colorCoordinateCalculator.XYZxyFromSpectrum(
            spectrumHelper.ConvertSpectrumFormat(overblackSpectralData, SpectrumFormat.NewDefaultMaxRange),
            StdIlluminant.C, StdObserver.TwoDegree, BandpassCorrectedState.Unknown).Y;
        return Opacity(yWhite, yBlack);
    }

    /// <summary>
    /// Opacity in percent is yBlack / yWhite × 100, so yWhite 80 and yBlack 72 give 90. The result
    /// is NaN when NotEqual does not treat yWhite as different from zero.
    /// </summary>
    internal static double Opacity(double yWhite, double yBlack)
    {
        return yWhite.NotEqual(0)
            ? yBlack / yWhite * 100.0
            : double.NaN;
    }
    public double InverseOpacity(double[] overwhiteSpectralData, double[] overblackSpectralData)
    {
        double yWhite = colorCoordinateCalculator.XYZxyFromSpectrum(
            spectrumHelper.ConvertSpectrumFormat(overwhiteSpectralData, SpectrumFormat.NewDefaultMaxRange),
            StdIlluminant.C, StdObserver.TwoDegree, BandpassCorrectedState.Unknown).Y;
        double yBlack = colorCoordinateCalculator.XYZxyFromSpectrum(
            spectrumHelper.ConvertSpectrumFormat(overblackSpectralData, SpectrumFormat.NewDefaultMaxRange),
            StdIlluminant.C, StdObserver.TwoDegree, BandpassCorrectedState.Unknown).Y;
        return InverseOpacity(yWhite, yBlack);
    }

    /// <summary>
    /// Complement of opacity: yWhite 80 and yBlack 72 give 100 − 90 = 10. A NaN opacity is returned
    /// as NaN.
    /// </summary>
    internal static double InverseOpacity(double yWhite, double yBlack)
    {
        double opa = Opacity(yWhite, yBlack);
        if (double.IsNaN(opa)) return double.NaN;

        return 100.0 - opa;
    }

    public double Transparency(IColorCoordXYZxy overWhite, IColorCoordXYZxy overBlack, IColorCoordXYZxy substrate)
    {
        double yWhite = overWhite.Y;
        double yBlack = overBlack.Y;
        double ySubstrate = substrate.Y;
        return TransparencyDin53147(yWhite, yBlack, ySubstrate);
    }

    /// <summary>
    /// Computes sqrt((yWhite − yBlack) × (10000 / ySubstrate − yBlack)). For example, yWhite 80,
    /// yBlack 60 and ySubstrate 90 give sqrt(20 × 51.11) ≈ 31.97.
    /// </summary>
    private static double TransparencyDin53147(double yWhite, double yBlack, double ySubstrate)
    {
        // A substrate Y within 1E-7 of zero would make 10000 / ySubstrate explode, so NaN is
        // returned instead. A negative product under the root also gives NaN through Math.Sqrt.
        if (Math.Abs(ySubstrate) > 1E-7)
        {
            return Math.Sqrt((yWhite - yBlack) * (10000d / ySubstrate - yBlack));
        }

        return double.NaN;
    }
}
