/*
 * Feeds the XYZxy from AttrXYZxyOverBlack into the LabCh conversion of AttrLabChBase.
 * AttrLOverBlack, AttrAOverBlack, AttrBOverBlack, AttrCOverBlack and AttrHOverBlack each take one
 * component.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;

public class AttrLabChOverBlack(ICieCoordinateCalculator colorCoordinateCalculator) : AttrLabChBase(colorCoordinateCalculator)
{
    private AttrXYZxyOverBlack xyzOverBlack = null!;

    protected override void InitDependencies()
    {
        // The base call comes first so that the illuminant/observer dependency exists. Otherwise
        // every result would be null.
        base.InitDependencies();
        xyzOverBlack = Context.GetOrCreateAttribute<AttrXYZxyOverBlack>();
        WatchDependencyChanges(xyzOverBlack);
    }

    protected override IHasXYZxy GetXyz()
    {
        return xyzOverBlack.Value;
    }
}
