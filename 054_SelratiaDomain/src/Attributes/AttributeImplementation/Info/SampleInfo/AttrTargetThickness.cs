/*
 * Reads the thickness of the sample in the watched target context rather than its own context. A
 * missing thickness gives NaN, and a null target context value is passed on unchecked.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.AttributeContextImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;

public class AttrTargetThickness : AttributeCore<double>, IJobMeasEvalAttr
{
    AttrTargetContext attrTargetContext;

    protected override void InitDependencies()
    {
        attrTargetContext = Context.GetOrCreateAttribute<AttrTargetContext>();
        WatchDependencyChanges(attrTargetContext);
    }

    protected override double CalculateValue() =>
        GetTypedContextWithCheck<IHasThicknessAndConcentration>(attrTargetContext.Value!).Thickness ?? double.NaN;
}
