/*
 * Publishes the uppercase Y member of the AttrXYZxy value, recomputed when that value changes. A
 * null coordinate set becomes NaN before it is wrapped by CalcDoubleResultCompound from the
 * LimitAttribute base.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Extensions;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.XYZxy;

public class AttrY : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrXYZxy attrXyZxy;

    protected override void InitDependencies()
    {
        attrXyZxy = Context.GetOrCreateAttribute<AttrXYZxy>();

        WatchDependencyChanges(attrXyZxy);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        var y = attrXyZxy.Value?.Y ?? double.NaN;
        return CalcDoubleResultCompound(y);
    }
}
