/*
 * Exposes the DeltaL component of the same context's AttrDeltaELabCh result as a compound double,
 * recalculated whenever that attribute changes.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

public class AttrDeltaL : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrDeltaELabCh? attrDeltaELabCh;
    protected override void InitDependencies()
    {
        attrDeltaELabCh = Context.GetOrCreateAttribute<AttrDeltaELabCh>();
        WatchDependencyChanges(attrDeltaELabCh);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // DeltaL keeps its sign here; AttrWeightedDeltaL applies Math.Abs to this value.
        double value = attrDeltaELabCh!.Value.DeltaL;

        return CalcDoubleResultCompound(value);
    }
}
