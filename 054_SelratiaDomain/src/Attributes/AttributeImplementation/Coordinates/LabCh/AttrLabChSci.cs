/*
 * Applies the LabCh conversion of AttrLabChBase to the XYZxy supplied by AttrXYZxySci.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;

public class AttrLabChSci(ICieCoordinateCalculator colorCoordinateCalculator) : AttrLabChBase(colorCoordinateCalculator)
{
    private AttrXYZxySci xyzSci = null!;
    
    protected override void InitDependencies()
    {
        // The base call registers the illuminant/observer first. Skipping it would make every
        // computed value null.
        base.InitDependencies();
        xyzSci = Context.GetOrCreateAttribute<AttrXYZxySci>();
        WatchDependencyChanges(xyzSci);
    }
    
    protected override IHasXYZxy GetXyz()
    {
        return xyzSci.Value;
    }

}
