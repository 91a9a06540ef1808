/*
 * Exposes the Percent of this context's AttrTviResult as a plain double, and watches that
 * attribute so its changes are tracked.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.DotGain;

public class AttrTviBreakdownLevelPercent : AttributeCore<double>, IJobMeasEvalAttr
{
    private AttrTviResult attrTvi;

    protected override void InitDependencies()
    {
        attrTvi = Context.GetOrCreateAttribute<AttrTviResult>();
        WatchDependencyChanges(attrTvi);
    }

    protected override double CalculateValue()
    {
        return attrTvi.Value.Percent;
    }
}
