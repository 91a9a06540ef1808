/*
 * Turns the lightness L of AttrLabCh into an AttrResultCompoundDouble through
 * CalcDoubleResultCompound, which it inherits from LimitAttribute.
 */
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;

public class AttrL : LimitAttribute<AttrResultCompoundDouble>,IJobMeasEvalAttr
{
    private AttrLabCh attrLabCh = null!;

    protected override void InitDependencies()
    {
        attrLabCh = Context.GetOrCreateAttribute<AttrLabCh>();
        WatchDependencyChanges(attrLabCh);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        // A missing LabCh value becomes NaN, and NaN is still passed to CalcDoubleResultCompound
        // rather than skipped.
        var doubleValue = attrLabCh.Value?.L ?? double.NaN;
        return CalcDoubleResultCompound(doubleValue);
    }
}
