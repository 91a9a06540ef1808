/*
 * Wraps the ColorCorrectionFactor of the AttrStrengthLambdaUserResult value as a compound double.
 * InitDependencies wires in the result attribute, and CalculateValue reads it on each call.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaUser
{
    public class AttrStrengthLambdaUserCorrectionFactor : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrStrengthLambdaUserResult attrStrengthLambdaUserResult;

        protected override void InitDependencies()
        {
            // CalculateValue reads this field without a guard, so it must be set here first.
            attrStrengthLambdaUserResult = Context.GetOrCreateAttribute<AttrStrengthLambdaUserResult>();

            WatchDependencyChanges(attrStrengthLambdaUserResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            ColorStrengthResultDto? strengthResultDto = attrStrengthLambdaUserResult.Value;
            // Left as NaN when Value is null, which keeps a missing result apart from a real
            // factor of 0.
            double doubleVal = double.NaN;
            if (strengthResultDto != null)
            {
                doubleVal = strengthResultDto.ColorCorrectionFactor;
            }
            return CalcDoubleResultCompound(doubleVal);
        }
    }
}
