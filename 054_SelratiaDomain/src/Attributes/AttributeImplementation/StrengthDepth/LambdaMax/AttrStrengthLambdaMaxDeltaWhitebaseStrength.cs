/*
 * Copies DeltaWhiteBaseStrength from the AttrStrengthLambdaMaxResult DTO into a compound double
 * result, giving that one field its own LimitAttribute alongside the other readers of the same
 * result.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaMax
{
    public class AttrStrengthLambdaMaxDeltaWhitebaseStrength : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthLambdaMaxResult attrStrengthLambdaMaxResult;

        protected override void InitDependencies()
        {
            // Must be assigned before CalculateValue runs, because that method reads it without a
            // null check.
            attrStrengthLambdaMaxResult = Context.GetOrCreateAttribute<AttrStrengthLambdaMaxResult>();

            WatchDependencyChanges(attrStrengthLambdaMaxResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthLambdaMaxResult.Value;
            // This default is kept when Value is null, so a missing result surfaces as NaN.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                doubleVal = strengthResultDto.DeltaWhiteBaseStrength;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
