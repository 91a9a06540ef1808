/*
 * Supplies the raw SCE spectrum to AttrSpectrumBase, tagged as SpecularType.SPEX, so the shared
 * base logic can compute from it.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Attributes.AttributeImplementation._Spectrum;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Calculates the sce spectrum of a measurement.
/// </summary>
public class AttrSceSpectrum : AttrSpectrumBase
{
    private AttrRawSceSpectrum? attrRawSceSpectrum;

    public AttrSceSpectrum(ColibriSpectrumDtoCalculator colibriSpectrumDtoCalculator) : base(colibriSpectrumDtoCalculator)
    {
    }

    protected override void InitDependencies()
    {
        // Calling base first keeps the base class's own dependencies in place before the SCE
        // source is added.
        base.InitDependencies();

        attrRawSceSpectrum = Context.GetOrCreateAttribute<AttrRawSceSpectrum>();
        // add dependencies
        // To call CalculateValue when dependencies has changed
        WatchDependencyChanges(attrRawSceSpectrum);
    }

    protected override ReadOnlyColibriSpectrum? GetRawSpectrum()
    {
        // Returns null when no SCE data exists, so the base class gets no spectrum.
        return attrRawSceSpectrum?.Value is { } spectrum
                   ? new ReadOnlyColibriSpectrum(spectrum, SpecularType.SPEX)
                   : null;
    }
}
