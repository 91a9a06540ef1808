/*
 * Looks up the process color index of the current target from its print metadata, recalculating
 * whenever the watched AttrTargetContext changes.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrTargetProcessColorIndex : AttributeCore<ProcessColorIndex>, IJobMeasEvalAttr
{
    private AttrTargetContext attrTargetContext;
    
    protected override void InitDependencies()
    {
        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }

    protected override ProcessColorIndex CalculateValue()
    {
        // Any missing link, including a target context that is not an IAttributeContext, collapses
        // to default(ProcessColorIndexEnum), the enum's zero value, before the lookup.
        return ProcessColorIndex.GetFromEnumOrDefault((attrTargetContext.Value as IAttributeContext)?.GetOrCreateAttribute<AttrJobMeasMetaDataPrint>()?.Value
            ?.ProcessColorIndex ?? default(ProcessColorIndexEnum));
    }
}
