/*
 * Supplies the measured spectrum from AttrSpectrum to AttrXYZxyBase. AttrX and AttrXLowercase read
 * their single coordinates from this attribute.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrXYZxy : AttrXYZxyBase {
    private AttrSpectrum attrSpectrum = null!;

    public AttrXYZxy( CieColorCoordinateBaseCalculator colorCoordinateCalculator ) : base( colorCoordinateCalculator ) { }

    protected override void InitDependencies() {
        base.InitDependencies();
        attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
        WatchDependencyChanges( attrSpectrum );
    }

    protected override SpectrumDto? GetSpectrumData() {
        // A spectrum attribute without a value gives a null spectrum.
        return attrSpectrum.Value?.SpectrumDto;
    }
}
