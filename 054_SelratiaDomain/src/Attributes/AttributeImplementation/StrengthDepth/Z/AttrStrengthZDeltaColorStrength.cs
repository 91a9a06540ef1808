/*
 * Turns the DeltaColorStrength field of the AttrStrengthZResult value into an
 * AttrResultCompoundDouble via CalcDoubleResultCompound, and depends only on that watched result
 * attribute.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Z;

public class AttrStrengthZDeltaColorStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrStrengthZResult attrStrengthZResult;

    protected override void InitDependencies()
    {
        attrStrengthZResult = Context.GetOrCreateAttribute<AttrStrengthZResult>();
        WatchDependencyChanges(attrStrengthZResult);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        ColorStrengthResultDto strengthResult = attrStrengthZResult.Value;

        // NaN remains the value when no Z result exists, so the compound is still built rather
        // than failing on null.
        var result = double.NaN;

        if (strengthResult is not null)
        {
            result = strengthResult.DeltaColorStrength;
        }

        return CalcDoubleResultCompound(result);
    }
}
