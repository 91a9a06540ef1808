/*
 * Turns the DeltaWhiteBaseStrength field of the AttrStrengthXResult value into an
 * AttrResultCompoundDouble via CalcDoubleResultCompound, and watches that result attribute as its
 * only dependency.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.X;

public class AttrStrengthXDeltaWhitebaseStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrStrengthXResult attrStrengthXResult;

    protected override void InitDependencies()
    {
        attrStrengthXResult = Context.GetOrCreateAttribute<AttrStrengthXResult>();
        WatchDependencyChanges(attrStrengthXResult);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        ColorStrengthResultDto strengthResult = attrStrengthXResult.Value;

        // A null X result leaves NaN here, so CalcDoubleResultCompound still gets a value instead
        // of a null dereference.
        var result = double.NaN;

        if (strengthResult is not null)
        {
            result = strengthResult.DeltaWhiteBaseStrength;
        }

        return CalcDoubleResultCompound(result);
    }
}
