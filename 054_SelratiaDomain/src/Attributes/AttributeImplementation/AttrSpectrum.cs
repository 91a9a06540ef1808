/*
 * Supplies the raw measured spectrum to AttrSpectrumBase, tagged with the measurement's specular
 * type, so the shared base logic can compute from it. InitDependencies resolves the raw spectrum,
 * specular type and geometry type from the same context. Of these, only the raw spectrum is
 * registered as a watched dependency, while the specular type is read when GetRawSpectrum runs.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;
using Selratia.Domain.Attributes.AttributeImplementation.Info;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Extensions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Domain.Attributes.AttributeImplementation._Spectrum;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// Calculates the spectrum of a measurement.
/// </summary>
public class AttrSpectrum : AttrSpectrumBase
{
    private AttrRawSpectrum? attrRawSpectrum;
    private AttrSpecularType? attrSpecularType;
    private AttrGeometryType? attrGeometryType;

    public AttrSpectrum(ColibriSpectrumDtoCalculator colibriSpectrumDtoCalculator) : base(colibriSpectrumDtoCalculator)
    {
    }

    protected override void InitDependencies()
    {
        // Calling base first keeps the base class's own dependencies in place before the raw
        // spectrum source is added.
        base.InitDependencies();

        attrRawSpectrum = Context.GetOrCreateAttribute<AttrRawSpectrum>();
        attrSpecularType = Context.GetOrCreateAttribute<AttrSpecularType>();
        attrGeometryType = Context.GetOrCreateAttribute<AttrGeometryType>();
        // add dependencies
        // To call CalculateValue when dependencies has changed
        WatchDependencyChanges(attrRawSpectrum);
    }

    protected override ReadOnlyColibriSpectrum? GetRawSpectrum()
    {
        // Without raw values there is no spectrum, and the base class gets null.
        if (attrRawSpectrum?.Value == null)
        {
            return null;
        }

        // A missing specular type falls back to Wildcard, so the spectrum is still produced, just
        // without a specific SCI or SCE tag.
        global::Selratia.Spectrometer.Abstractions.Constants.SpecularType specType = attrSpecularType?.Value ?? global::Selratia.Spectrometer.Abstractions.Constants.SpecularType.Wildcard;

        return new ReadOnlyColibriSpectrum(attrRawSpectrum.Value, specType);
    }
}
