/*
 * Exposes the ColorStrength field of the AttrStrengthYResult value as an AttrResultCompoundDouble
 * built by CalcDoubleResultCompound, with that result attribute as its only watched dependency.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Y;

public class AttrStrengthYColorStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    private AttrStrengthYResult attrStrengthXResult;

    protected override void InitDependencies()
    {
        attrStrengthXResult = Context.GetOrCreateAttribute<AttrStrengthYResult>();
        WatchDependencyChanges(attrStrengthXResult);
    }

    protected override AttrResultCompoundDouble CalculateValue()
    {
        ColorStrengthResultDto strengthResult = attrStrengthXResult.Value;

        // NaN is kept when the Y result is null, so a missing calculation still yields a compound
        // instead of a null dereference.
        var result = double.NaN;

        if (strengthResult is not null)
        {
            result = strengthResult.ColorStrength;
        }

        return CalcDoubleResultCompound(result);
    }
}
