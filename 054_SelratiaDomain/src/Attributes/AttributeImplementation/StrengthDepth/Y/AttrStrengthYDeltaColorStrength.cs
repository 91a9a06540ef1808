/*
 * Turns the DeltaColorStrength field of the AttrStrengthYResult value into an
 * AttrResultCompoundDouble via CalcDoubleResultCompound, and depends only on that watched result
 * attribute.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Y;

public class AttrStrengthYDeltaColorStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrStrengthYResult attrStrengthYResult;

    protected override void InitDependencies()
    {
        attrStrengthYResult = Context.GetOrCreateAttribute<AttrStrengthYResult>();
        WatchDependencyChanges(attrStrengthYResult);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        ColorStrengthResultDto strengthResult = attrStrengthYResult.Value;

        // NaN remains the value when no Y result exists, so the compound is still built rather
        // than failing on null.
        var result = double.NaN;

        if (strengthResult is not null)
        {
            result = strengthResult.DeltaColorStrength;
        }

        return CalcDoubleResultCompound(result);
    }
}
