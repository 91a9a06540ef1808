/*
 * Supplies the SCI target spectrum's SpectrumDto to AttrXYZxyBase after the base dependencies are
 * registered. AttrTargetSciSpectrum is watched so that its changes recalculate.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrTargetXYZxySci : AttrXYZxyBase {
    private AttrTargetSciSpectrum attrTargetSciSpectrum = null!;

    public AttrTargetXYZxySci( CieColorCoordinateBaseCalculator colorCoordinateCalculator ) : base( colorCoordinateCalculator ) { }

    protected override void InitDependencies() {
        base.InitDependencies();
        attrTargetSciSpectrum = Context.GetOrCreateAttribute<AttrTargetSciSpectrum>();
        WatchDependencyChanges( attrTargetSciSpectrum );
    }

    protected override SpectrumDto? GetSpectrumData() {
        // A SCI target spectrum attribute without a value yields a null spectrum.
        return attrTargetSciSpectrum!.Value?.SpectrumDto;
    }
}
