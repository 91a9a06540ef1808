/*
 * Exposes the context's substrate context as an attribute value and recalculates whenever the
 * context's SubstrateContext property changes.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation;

public class AttrSubstrateContext : AttributeCore<IJobMeasEvalContext>, IJobMeasEvalAttr
{
    protected override void InitDependencies()
    {
        // Watches a property of the context itself rather than another attribute, because the
        // value is read directly from the context.
        WatchPropertyChanges(Context, nameof(IHasSubstrateContext.SubstrateContext));
    }

    protected override IJobMeasEvalContext? CalculateValue()
    {
        var targetContextProvider = GetTargetContextProvider();
        return targetContextProvider.SubstrateContext;
    }

    private IHasSubstrateContext GetTargetContextProvider()
    {
        return this.GetTypedContextWithCheck<IHasSubstrateContext>();
    }
}
