/*
 * Supplies the target spectrum's SpectrumDto to AttrXYZxyBase after the base has registered its
 * own dependencies. AttrTargetSpectrum is watched so that a target change recalculates.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrTargetXYZxy : AttrXYZxyBase {
    private AttrTargetSpectrum attrTargetSpectrum = null!;

    public AttrTargetXYZxy( CieColorCoordinateBaseCalculator colorCoordinateCalculator ) : base( colorCoordinateCalculator ) { }

    protected override void InitDependencies() {
        base.InitDependencies();
        attrTargetSpectrum = Context.GetOrCreateAttribute<AttrTargetSpectrum>();
        WatchDependencyChanges( attrTargetSpectrum );
    }

    protected override SpectrumDto? GetSpectrumData() {
        // A target spectrum attribute without a value yields a null spectrum.
        return attrTargetSpectrum!.Value?.SpectrumDto;
    }
}
