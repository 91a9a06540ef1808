/*
 * Exposes the lowercase xDelta component of the same context's AttrDeltaXYZxy result as a compound
 * double, recalculated whenever that attribute changes.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;

public class AttrDeltaXLowercase : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrDeltaXYZxy? attribute;

    protected override void InitDependencies()
    {
        attribute = Context.GetOrCreateAttribute<AttrDeltaXYZxy>();
        WatchDependencyChanges(attribute);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // xDelta is a separate member from the DeltaX read by AttrDeltaX, although both come from
        // the same result.
        double value = attribute!.Value.xDelta;

        return CalcDoubleResultCompound(value);
    }
}
