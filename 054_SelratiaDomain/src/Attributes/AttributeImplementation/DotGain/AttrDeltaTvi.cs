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
        // The result stays NaN when there is no target attribute or no sample TVI result.
        if (attrTargetTvi != null && sampleAttrTviValue?.Value != null)
        {
            // The sample TVI result has been checked for null above.
            var sampleValue = sampleAttrTviValue!.Value!.Value;
            var targetValue = attrTargetTvi.Value;
            deltaTvi = sampleValue - targetValue;
        }

        return CalcDoubleResultCompound(deltaTvi);
    }
}
