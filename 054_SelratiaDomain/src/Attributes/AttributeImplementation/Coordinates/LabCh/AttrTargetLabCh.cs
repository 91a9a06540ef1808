/*
 * Applies the LabCh conversion of AttrLabChBase to the target XYZxy supplied by AttrTargetXYZxy.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;

public class AttrTargetLabCh(ICieCoordinateCalculator colorCoordinateCalculator) : AttrLabChBase(colorCoordinateCalculator)
{
    private AttrTargetXYZxy attrTargetXyz = null!;
    protected override void InitDependencies()
    {
        // The base call registers the illuminant/observer first. Skipping it would make every
        // computed value null.
        base.InitDependencies();
        attrTargetXyz = Context.GetOrCreateAttribute<AttrTargetXYZxy>();
        WatchDependencyChanges(attrTargetXyz);
    }
    
    protected override IHasXYZxy GetXyz()
    {
        return attrTargetXyz.Value;
    }
}
