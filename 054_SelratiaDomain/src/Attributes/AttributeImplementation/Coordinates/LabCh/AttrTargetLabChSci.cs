/*
 * Applies the LabCh conversion of AttrLabChBase to the target XYZxy supplied by
 * AttrTargetXYZxySci.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;

public class AttrTargetLabChSci(ICieCoordinateCalculator colorCoordinateCalculator) : AttrLabChBase(colorCoordinateCalculator)
{
    private AttrTargetXYZxySci attrTargetXyzSci;
    protected override void InitDependencies()
    {
        // The base call registers the illuminant/observer first. Skipping it would make every
        // computed value null.
        base.InitDependencies();
        attrTargetXyzSci = Context.GetOrCreateAttribute<AttrTargetXYZxySci>();
        WatchDependencyChanges(attrTargetXyzSci);
    }
    
    protected override IHasXYZxy GetXyz()
    {
        return attrTargetXyzSci.Value;
    }
}
