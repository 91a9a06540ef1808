/*
 * Exposes the uppercase Y of the over-black CIE coordinates as a plain double. It is recomputed
 * when AttrXYZxyOverBlack changes, unlike AttrY, which wraps its value in a compound result.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Extensions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrYOverBlack : AttributeCore<double>, IJobMeasEvalAttr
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
        return attrXyzOverBlack.Value?.Y ?? double.NaN;
    }
}
