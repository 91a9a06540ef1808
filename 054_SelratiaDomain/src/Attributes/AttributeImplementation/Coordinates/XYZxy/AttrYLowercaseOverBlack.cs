/*
 * Exposes the lowercase y of the over-black CIE coordinates as a plain double. It is recomputed
 * when AttrXYZxyOverBlack changes, without the compound result wrapping used by AttrYLowercase.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrYLowercaseOverBlack : AttributeCore<double>, IJobMeasEvalAttr
{
    private AttrXYZxyOverBlack attrXyzOverBlack;

    protected override void InitDependencies()
    {
        attrXyzOverBlack = Context.GetOrCreateAttribute<AttrXYZxyOverBlack>();

        WatchDependencyChanges(attrXyzOverBlack);
    }

    protected override double CalculateValue()
    {
        // Yields NaN when the over-black coordinates are null.
        return attrXyzOverBlack.Value?.y ?? double.NaN;
    }
}
