/*
 * Exposes the DeltaH component of the same context's AttrDeltaELabCh result as a compound double,
 * recalculated whenever that attribute changes.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

// ReSharper disable CheckNamespace
namespace Selratia.Domain.Attributes.AttributeImplementation.Differences;
// ReSharper restore CheckNamespace

public class AttrDeltaH : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrDeltaELabCh? attrDeltaELabCh;

    protected override void InitDependencies()
    {
        attrDeltaELabCh = Context.GetOrCreateAttribute<AttrDeltaELabCh>();
        WatchDependencyChanges(attrDeltaELabCh);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // The null-forgiving access assumes InitDependencies has assigned the field before the
        // first calculation.
        double value = attrDeltaELabCh!.Value.DeltaH;

        return CalcDoubleResultCompound(value);
    }
}
