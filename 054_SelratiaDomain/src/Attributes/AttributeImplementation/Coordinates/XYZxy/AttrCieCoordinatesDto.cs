/*
 * Supplies the measured spectrum from AttrSpectrum to the coordinate calculation in
 * AttrCieCoordinatesDtoBase.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrCieCoordinatesDto : AttrCieCoordinatesDtoBase {
    private AttrSpectrum attrSpectrum = null!;

    public AttrCieCoordinatesDto( CieColorCoordinateBaseCalculator colorCoordinateCalculator ) : base( colorCoordinateCalculator ) { }

    protected override void InitDependencies() {
        // The base watches are registered first, then the spectrum watch is added, so either kind
        // of change recalculates.
        base.InitDependencies();
        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        WatchDependencyChanges( attrSpectrum );
    }

    protected override SpectrumDto? GetSpectrumData() {
        // A spectrum attribute without a value returns null, which the base passes straight to the
        // calculator.
        return attrSpectrum?.Value?.SpectrumDto;
    }
}
