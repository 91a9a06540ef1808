/*
 * Bundles the inputs for a color-strength computation into one immutable object and replaces each
 * missing input with a default while it is built. Spectra fall back to default spectra sized by
 * TargetSpectrumFormat, the Saunderson flag falls back to false and the numeric settings to -1.
 * The sample kind falls back to ColorimetrySampleType.DEFAULT and the depth level to
 * ColorDepthLevel.AUTO. Only the light source has no fallback.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Architecture;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations;

public class ColorStrengthParameters : IColorStrengthParameters
{
    /// <summary>
    /// Copies another parameter set through the main constructor, so the light check and all
    /// fallbacks run again on the copied values.
    /// </summary>
    public ColorStrengthParameters(IColorStrengthParameters parameters)
        : this(parameters.StdSpectrum, parameters.SampleSpectrum, parameters.WhiteBaseSpectrum,
               parameters.TargetColorDepthLevel, parameters.SampleKind, parameters.DoSaundersonCorrection, parameters.UserWavelength, parameters.Light,
               parameters.StdConcentration, parameters.StdThickness, parameters.SampleConcentration, parameters.SampleThickness)
    {
    }

    /// <summary>
    /// Its ValuesCount sets the length of the default standard, sample and white-base spectra
    /// created in the constructor.
    /// </summary>
    internal static readonly SpectrumFormat TargetSpectrumFormat = SpectrumFormat.R4001031;

    public ColorStrengthParameters(ReadOnlyColibriSpectrum? stdSpectrum, ReadOnlyColibriSpectrum? sampleSpectrum, ReadOnlyColibriSpectrum? whiteBaseSpectrum, IColorDepthLevel? targetColorDepthLevel,
        SeSampleKind? sampleKind, bool? doSaundersonCorrection, int? userWavelength, ILight light, double? stdConcentration, double? stdThickness, double? sampleConcentration,
        double? sampleThickness)
    {
        // Light is checked first because, unlike every other argument, it has no default to
        // substitute.
        Check.ArgumentNullCheck(light, nameof(light), ".ctor");

        StdSpectrum = stdSpectrum ?? Constants.CreateDefaultReadOnlyColibriSpectrum(0, TargetSpectrumFormat.ValuesCount);
        SampleSpectrum = sampleSpectrum ?? Constants.CreateDefaultReadOnlyColibriSpectrum(0, TargetSpectrumFormat.ValuesCount);
        WhiteBaseSpectrum = whiteBaseSpectrum ?? Constants.DefaultWhitebaseReadOnlyColibriSpectrum(TargetSpectrumFormat.ValuesCount);
        TargetColorDepthLevel = targetColorDepthLevel;
        SampleKind = sampleKind ?? ColorimetrySampleType.DEFAULT.SE_SampleKind;
        DoSaundersonCorrection = doSaundersonCorrection ?? false;
        // A null wavelength, concentration or thickness becomes -1, so these properties hold -1
        // rather than null when the caller gave nothing.
        UserWavelength = userWavelength ?? -1;
        Light = light;
        StdConcentration = stdConcentration ?? -1;
        StdThickness = stdThickness ?? -1;
        SampleConcentration = sampleConcentration ?? -1;
        SampleThickness = sampleThickness ?? -1;
        // Overwrites the value assigned a few lines above, this time with ColorDepthLevel.AUTO in
        // place of null.
        TargetColorDepthLevel = targetColorDepthLevel ?? ColorDepthLevel.AUTO;
    }
    public ReadOnlyColibriSpectrum StdSpectrum { get; }
    public ReadOnlyColibriSpectrum SampleSpectrum { get; }
    public ReadOnlyColibriSpectrum WhiteBaseSpectrum { get; }
    public IColorDepthLevel TargetColorDepthLevel { get; }
    public SeSampleKind SampleKind { get; }
    public bool DoSaundersonCorrection { get; }
    public int UserWavelength { get; }
    public ILight Light { get; }
    public double StdConcentration { get; }
    public double StdThickness { get; }
    public double SampleConcentration { get; }
    public double SampleThickness { get; }
}
