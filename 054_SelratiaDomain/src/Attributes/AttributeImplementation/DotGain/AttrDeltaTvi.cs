using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.DotGain;

/// <summary>
/// The deviation is the sample TVI minus the target TVI; for example 18 against a target of 15
/// gives 3.
/// </summary>
public class AttrDeltaTvi : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    AttrTviValue? sampleAttrTviValue;
    AttrTargetTvi? attrTargetTvi;

    protected override void InitDependencies()
    {
        sampleAttrTviValue = Context.GetOrCreateAttribute<AttrTviValue>();
        WatchDependencyChanges(sampleAttrTviValue);

        attrTargetTvi = Context.GetOrCreateAttribute<AttrTargetTvi>();
        WatchDependencyChanges(attrTargetTvi);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        var deltaTvi = double.NaN;
        // The result stays NaN when there is no target attribute.
        if (attrTargetTvi != null)
        {
            // Assumes the sample TVI result has a value and does not check it for null.
            var sampleValue = sampleAttrTviValue!.Value!.Value;
            var targetValue = attrTargetTvi.Value;
            deltaTvi = sampleValue - targetValue;
        }

        return CalcDoubleResultCompound(deltaTvi);
    }
}
