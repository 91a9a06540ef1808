/*
 * Applies the LabCh conversion of AttrLabChBase to the XYZxy supplied by AttrXYZxySce.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;

public class AttrLabChSce(ICieCoordinateCalculator colorCoordinateCalculator) : AttrLabChBase(colorCoordinateCalculator)
{
    private AttrXYZxySce xyzSce = null!;

    protected override void InitDependencies()
    {
        // The base call registers the illuminant/observer first. Skipping it would make every
        // computed value null.
        base.InitDependencies();
        xyzSce = Context.GetOrCreateAttribute<AttrXYZxySce>();
        WatchDependencyChanges(xyzSce);
    }


    protected override IHasXYZxy GetXyz()
    {
        return xyzSce.Value;
    }
}
