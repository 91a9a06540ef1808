/*
 * Wraps the Tvi number of the watched TVI result in a double result compound.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.DotGain;

public class AttrTviValue : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    AttrTviResult? attrTviResult;

    protected override void InitDependencies()
    {
        attrTviResult = Context.GetOrCreateAttribute<AttrTviResult>();
        WatchDependencyChanges(attrTviResult);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // The null-forgiving operators suppress warnings only. A missing TVI result, or a field
        // that InitDependencies never set, throws here instead of giving NaN.
        var tvi = attrTviResult!.Value!.Tvi;
        return CalcDoubleResultCompound(tvi);
    }
}
