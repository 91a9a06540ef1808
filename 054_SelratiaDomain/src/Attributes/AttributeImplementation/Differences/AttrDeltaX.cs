/*
 * Exposes the DeltaX component of the same context's AttrDeltaXYZxy result as a compound double,
 * recalculated whenever that attribute changes.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

public class AttrDeltaX : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrDeltaXYZxy? attribute;

    protected override void InitDependencies()
    {
        attribute = Context.GetOrCreateAttribute<AttrDeltaXYZxy>();
        WatchDependencyChanges(attribute);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // When AttrDeltaXYZxy falls back to its empty result, this component comes from NaN input
        // coordinates.
        double value = attribute!.Value.DeltaX;

        return CalcDoubleResultCompound(value);
    }
}
