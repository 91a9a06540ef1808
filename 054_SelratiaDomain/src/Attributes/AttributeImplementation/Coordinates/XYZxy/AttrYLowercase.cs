/*
 * Publishes the lowercase y member of the AttrXYZxy value, which is a different member from the
 * uppercase Y used by AttrY. A null coordinate set becomes NaN before CalcDoubleResultCompound
 * wraps it.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Extensions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrYLowercase : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrXYZxy attrXyZxy;

    protected override void InitDependencies()
    {
        attrXyZxy = Context.GetOrCreateAttribute<AttrXYZxy>();

        WatchDependencyChanges(attrXyZxy);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        var y = attrXyZxy.Value?.y ?? double.NaN;
        return CalcDoubleResultCompound(y);
    }
}
