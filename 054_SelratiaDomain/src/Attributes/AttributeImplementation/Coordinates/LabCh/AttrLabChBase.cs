/*
 * Converts a Yxy colour to LabChDto under the current illuminant and observer. Each subclass
 * chooses, through GetXyz, which XYZxy attribute supplies the input. Subclasses override
 * InitDependencies, call the base version first, and then get and watch their own XYZ attribute.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;

public abstract class AttrLabChBase : AttributeCore<LabChDto>, IJobMeasEvalAttr
{
    private AttrIlluminantObserver attrIlluminantObserver = null!;
    ICieCoordinateCalculator? cieCoordinateCalculator;

    /// <summary>
    /// Called on every CalculateValue. It returns the subclass's source value, which may be null.
    /// </summary>
    protected abstract IHasXYZxy GetXyz();
    
    protected AttrLabChBase(ICieCoordinateCalculator colorCoordinateCalculator)
    {
        cieCoordinateCalculator = colorCoordinateCalculator;
    }
    
    protected override void InitDependencies()
    {
        attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
        WatchDependencyChanges(attrIlluminantObserver); 
    }

    protected override LabChDto CalculateValue()
    {
        var xyz = GetXyz();
        var illuminantObserver = attrIlluminantObserver?.Value;
        // If either input is missing the result is null, which the component attributes then map
        // to NaN or, in the DIN99 chain, leave unguarded.
        if (xyz is null || illuminantObserver is null) return null!;
        // Passes luminance Y, then chromaticity x and y, then the illuminant/observer.
        return cieCoordinateCalculator!.LabChFromYxy(xyz.Y, xyz.x, xyz.y, illuminantObserver!);
    }
}
