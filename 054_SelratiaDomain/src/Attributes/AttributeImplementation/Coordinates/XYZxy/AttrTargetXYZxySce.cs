/*
 * Supplies the SCE target spectrum's SpectrumDto to AttrXYZxyBase after the base dependencies are
 * registered. AttrTargetSceSpectrum is watched so that its changes recalculate.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrTargetXYZxySce : AttrXYZxyBase {
    private AttrTargetSceSpectrum attrTargetSceSpectrum = null!;

    public AttrTargetXYZxySce( CieColorCoordinateBaseCalculator colorCoordinateCalculator ) : base( colorCoordinateCalculator ) { }

    protected override void InitDependencies() {
        base.InitDependencies();
        attrTargetSceSpectrum = Context.GetOrCreateAttribute<AttrTargetSceSpectrum>();
        WatchDependencyChanges( attrTargetSceSpectrum );
    }

    protected override SpectrumDto? GetSpectrumData() {
        // A SCE target spectrum attribute without a value yields a null spectrum.
        return attrTargetSceSpectrum!.Value?.SpectrumDto;
    }
}
