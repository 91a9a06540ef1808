using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

/// <summary>
/// This is the white point, that has been chromatically-adapted to its corresponding
/// D50 or D65 white point in the CIE L*a*b* color space.
/// </summary>
public class AttrWhitePoint : AttributeCore<XYZxyDto>, IJobMeasEvalAttr
{
    /// <summary>
    /// The white point for the current illuminant and observer. It is null until that value exists.
    /// </summary>
    private AttrIlluminantObserver? attrIlluminantObserver;
    private ICieCoordinateCalculator cieCoordinateCalculator;

    public AttrWhitePoint(ICieCoordinateCalculator cieCoordinateCalculator)
    {
        this.cieCoordinateCalculator = cieCoordinateCalculator;
    }

    protected override void InitDependencies()
    {
        attrIlluminantObserver = Context.GetOrCreateAttribute<AttrIlluminantObserver>();
        WatchDependencyChanges(attrIlluminantObserver);
    }

    protected override XYZxyDto? CalculateValue()
    {
        var illuminantObserver = attrIlluminantObserver?.Value;

        if (illuminantObserver is null)
        {
            return null;
        }

        var whitePoint = cieCoordinateCalculator.GetWhitePoint(illuminantObserver);
        return whitePoint;
    }
}
