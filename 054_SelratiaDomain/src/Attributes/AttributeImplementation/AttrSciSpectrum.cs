/*
 * Supplies the raw SCI spectrum to AttrSpectrumBase, tagged as SpecularType.SPIN, so the shared
 * base logic can compute from it.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Attributes.AttributeImplementation._Spectrum;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Calculates the sci spectrum of a measurement.
/// </summary>
public class AttrSciSpectrum : AttrSpectrumBase
{
    private AttrRawSciSpectrum? attrRawSciSpectrum;

    public AttrSciSpectrum(ColibriSpectrumDtoCalculator colibriSpectrumDtoCalculator) : base(colibriSpectrumDtoCalculator)
    {
    }

    protected override void InitDependencies()
    {
        // Calling base first keeps the base class's own dependencies in place before the SCI
        // source is added.
        base.InitDependencies();

        attrRawSciSpectrum = Context.GetOrCreateAttribute<AttrRawSciSpectrum>();
        // add dependencies
        // To call CalculateValue when dependencies has changed
        WatchDependencyChanges(attrRawSciSpectrum);
    }

    protected override ReadOnlyColibriSpectrum? GetRawSpectrum()
    {
        // Returns null when no SCI data exists, so the base class gets no spectrum.
        return attrRawSciSpectrum?.Value is { } spectrum
                   ? new ReadOnlyColibriSpectrum(spectrum, SpecularType.SPIN)
                   : null;
    }
}
