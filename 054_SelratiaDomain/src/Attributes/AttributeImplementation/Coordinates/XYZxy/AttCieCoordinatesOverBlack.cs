/*
 * Supplies the over-black spectrum to the shared CIE coordinate calculation in
 * AttrCieCoordinatesDtoBase, which combines it with the standard illuminant and observer.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttCieCoordinatesOverBlack : AttrCieCoordinatesDtoBase {
    private AttrSpectrumOverBlack attrSpectrumOverBlack = null!;

    public AttCieCoordinatesOverBlack( CieColorCoordinateBaseCalculator colorCoordinateCalculator ) : base( colorCoordinateCalculator ) { }

    protected override void InitDependencies() {
        // The base registers the illuminant, observer and facts-condition watches; without this
        // call those changes would not trigger recalculation.
        base.InitDependencies();
        attrSpectrumOverBlack = Context.GetOrCreateAttribute<AttrSpectrumOverBlack>();
        WatchDependencyChanges( attrSpectrumOverBlack );
    }

    protected override SpectrumDto? GetSpectrumData() {
        return attrSpectrumOverBlack?.Value?.SpectrumDto;
    }
}
