/*
 * Reads the real breakdown level from the print metadata attribute of the current target context
 * and watches that context for changes. Any missing link in the chain yields double.NaN rather
 * than null.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrTargetBreakdownLevel : AttributeCore<double>, IJobMeasEvalAttr
{
    private AttrTargetContext? attrTargetContext;

    protected override void InitDependencies()
    {
        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }

    protected override double CalculateValue()
    {
        return attrTargetContext.Value?.GetOrCreateAttribute<AttrJobMeasMetaDataPrint>()?.Value?.GetRealBreakdownLevel()
               ?? double.NaN;
    }
}
