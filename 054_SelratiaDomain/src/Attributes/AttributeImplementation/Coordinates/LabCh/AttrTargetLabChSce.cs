/*
 * Applies the LabCh conversion of AttrLabChBase to the target XYZxy supplied by
 * AttrTargetXYZxySce.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;

public class AttrTargetLabChSce(ICieCoordinateCalculator colorCoordinateCalculator) : AttrLabChBase(colorCoordinateCalculator)
{
    private AttrTargetXYZxySce attrTargetXyzSce = null!;
    protected override void InitDependencies()
    {
        // The base call registers the illuminant/observer first. Skipping it would make every
        // computed value null.
        base.InitDependencies();
        attrTargetXyzSce = Context.GetOrCreateAttribute<AttrTargetXYZxySce>();
        WatchDependencyChanges(attrTargetXyzSce);
    }
    
    protected override IHasXYZxy GetXyz()
    {
        return attrTargetXyzSce.Value;
    }
}
