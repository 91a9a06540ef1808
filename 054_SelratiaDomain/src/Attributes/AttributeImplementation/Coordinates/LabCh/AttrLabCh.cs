/*
 * Feeds the XYZxy from AttrXYZxy into the LabCh conversion of AttrLabChBase. AttrL, AttrA, AttrB,
 * AttrC and AttrH each read one component of the result.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;

public class AttrLabCh(ICieCoordinateCalculator colorCoordinateCalculator) : AttrLabChBase(colorCoordinateCalculator)
{
    private AttrXYZxy attrXyz = null!;

    protected override void InitDependencies()
    {
        // The base call comes first so that the illuminant/observer dependency is set. Without it,
        // CalculateValue would always return null.
        base.InitDependencies();
        attrXyz = Context.GetOrCreateAttribute<AttrXYZxy>();
        WatchDependencyChanges(attrXyz);
    }


    protected override IHasXYZxy GetXyz()
    {
        return attrXyz.Value;
    }
}
