/*
 * Exposes the WhiteBaseStrength field of the AttrStrengthZResult value as an
 * AttrResultCompoundDouble built by CalcDoubleResultCompound, and depends only on that watched
 * result attribute.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Z;

public class AttrStrengthZWhitebaseStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrStrengthZResult attrStrengthXResult;

    protected override void InitDependencies()
    {
        attrStrengthXResult = Context.GetOrCreateAttribute<AttrStrengthZResult>();
        WatchDependencyChanges(attrStrengthXResult);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        ColorStrengthResultDto strengthResult = attrStrengthXResult.Value;

        // NaN is kept if no Z result exists, so CalcDoubleResultCompound always receives a number
        // instead of a null dereference.
        var result = double.NaN;

        if (strengthResult is not null)
        {
            result = strengthResult.WhiteBaseStrength;
        }

        return CalcDoubleResultCompound(result);
    }
}
